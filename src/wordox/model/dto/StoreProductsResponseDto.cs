/*
 * Returns the store catalogue split into five ProductDto lists (products, ruby, coins, jokers,
 * features), one DeluxeVersionDto and a version string. Every list holds the same ProductDto type,
 * so the same entry repeats in each list's slot of the Type[][] table.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(1317417817)]
    public class StoreProductsResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> products;
        [ClosElement(2), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> ruby;
        [ClosElement(3), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> coins;
        [ClosElement(4), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> jokers;
        [ClosElement(5), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> features;
        [ClosElement(6)]
        public DeluxeVersionDto deluxe;
        [ClosElement(7)]
        public string version;

        /// <summary>
        /// Eight slots cover elements 1–7: slots 1–5 name ProductDto, while slot 6 (deluxe) and
        /// slot 7 (version) stay null because only lists get entries.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(ProductDto) },
                new Type[] { typeof(ProductDto) },
                new Type[] { typeof(ProductDto) },
                new Type[] { typeof(ProductDto) },
                new Type[] { typeof(ProductDto) },
                null,
                null
            };
        }
    }
}
