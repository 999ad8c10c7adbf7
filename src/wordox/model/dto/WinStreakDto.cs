/*
 * Holds the max and current win streak as ints in elements 1 and 2, with an all-null three-slot
 * Type[][] table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class WinStreakDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int max;
        [ClosElement(2)]
        public int current;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
