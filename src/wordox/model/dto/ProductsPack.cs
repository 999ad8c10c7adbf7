/*
 * Describes a purchasable pack with id, price, currency and version, plus an info list whose items
 * are declared as Consumable or NonConsumable.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(1196272061)]
    public class ProductsPack : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string id;
        [ClosElement(2)]
        public float price;
        [ClosElement(3)]
        public string currency;
        [ClosElement(4)]
        public int version;
        /// <summary>
        /// No element 5 exists, yet the returned table keeps a null slot for it so that slot 6
        /// lines up with info's element number.
        /// </summary>
        [ClosElement(6), ClosPossibleTypes(typeof(Consumable), typeof(NonConsumable))]
        public List<Product> info;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null, null, null, null, null, null,
                new Type[] { typeof(Consumable), typeof(NonConsumable) }
            };
        }
    }
}
