/*
 * A game event carrying one gain value as element 1, with a two-slot type table that is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class GainDto : ClosObfuscationHelper, GameEventDto
    {
        [ClosElement(1)]
        public int gain;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
