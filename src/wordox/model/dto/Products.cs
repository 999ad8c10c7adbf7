/*
 * Wraps a list of ProductsPack as Clos element 1; in the two-slot Type[][] table, slot 1 names
 * ProductsPack for that list and slot 0 stays null.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class Products : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(ProductsPack))]
        public List<ProductsPack> products;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(ProductsPack) }
            };
        }
    }
}
