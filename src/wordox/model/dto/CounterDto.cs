/*
 * Holds four integer statistics, min, max, count and sum, as elements 1 to 4, and the table has
 * five null slots with index 0 unused.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class CounterDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int min;

        [ClosElement(2)]
        public int max;

        [ClosElement(3)]
        public int count;

        [ClosElement(4)]
        public int sum;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[5][];
        }
    }
}
