/*
 * Describes one shop product by id, description, price, minimum version, an affect string and an
 * int value.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class ProductData : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string id;
        /// <summary>
        /// Element numbers follow the attributes, not field order; description is 6, so the
        /// returned table needs seven slots.
        /// </summary>
        [ClosElement(6)]
        public string description;
        [ClosElement(2)]
        public float price;
        [ClosElement(3)]
        public int versionMin;
        [ClosElement(4)]
        public string affect;
        [ClosElement(5)]
        public int value;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[7][];
        }
    }
}
