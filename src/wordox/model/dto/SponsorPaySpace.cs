/*
 * Describes one SponsorPaySpace entry: a name, current and max counters, a rewarded count and
 * item, and an enabled flag. Six scalar elements leave the seven-slot table all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class SponsorPaySpace : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string name;
        [ClosElement(2)]
        public int current;
        [ClosElement(3)]
        public int max;
        [ClosElement(4)]
        public int rewardedCount;
        [ClosElement(5)]
        public string rewardedItem;
        [ClosElement(6)]
        public bool enabled;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[7][];
        }
    }
}
