/*
 * A product entry with a quantity and a name. Unlike the other classes here, its numbering starts
 * at element 0, so the two-slot table covers both fields exactly.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class Consumable : ClosObfuscationHelper, Product
    {
        [ClosElement(0)]
        public int quantity;

        [ClosElement(1)]
        public string name;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
