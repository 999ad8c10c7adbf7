/*
 * Describes a store product: price, quantity, currency, offered amount, virtual flag, type, name
 * and stopAdsDuration. Through items, a product can nest further ProductDto instances, so the type
 * refers to itself.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class ProductDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string id;
        [ClosElement(2)]
        public float price;
        [ClosElement(3)]
        public int quantity;
        [ClosElement(4)]
        public string currency;
        [ClosElement(5)]
        public int offered;
        [ClosElement(6)]
        public bool isVirtual;
        [ClosElement(7)]
        public string type;
        /// <summary>
        /// The code sets no limit on how deep items can nest.
        /// </summary>
        [ClosElement(8), ClosPossibleTypes(typeof(ProductDto))]
        public List<ProductDto> items;
        [ClosElement(9)]
        public string name;
        [ClosElement(10)]
        public int stopAdsDuration;

        /// <summary>
        /// Eleven slots cover elements 1–10; only slot 8 is set, naming ProductDto as the element
        /// type of items.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null, null, null, null, null, null, null, null,
                new Type[] { typeof(ProductDto) },
                null, null
            };
        }
    }
}
