/*
 * Lists the shop's ProductData entries as element 1; slot 1 of the two-slot Type[][] table names
 * ProductData for that list, and slot 0 stays null.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(514259289)]
    public class ShopSettings : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(ProductData))]
        public List<ProductData> products;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(ProductData) }
            };
        }
    }
}
