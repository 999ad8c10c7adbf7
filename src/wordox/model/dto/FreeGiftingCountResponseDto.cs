/*
 * A root response holding one gift count as element 1, with a two-slot type table that lists
 * nothing.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(392863221u)]
    public class FreeGiftingCountResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int count;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
