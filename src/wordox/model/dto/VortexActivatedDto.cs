/*
 * A game event giving the x and y of an activated vortex; with two int elements its three-slot
 * Type[][] table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class VortexActivatedDto : ClosObfuscationHelper, GameEventDto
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
