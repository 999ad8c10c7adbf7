/*
 * A game event giving the x and y of an activated star; both are ints, so the three-slot Type[][]
 * table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class StarActivatedDto : ClosObfuscationHelper, GameEventDto
    {
        [ClosElement(1)]
        public int x;
        [ClosElement(2)]
        public int y;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
