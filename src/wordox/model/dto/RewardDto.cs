/*
 * Describes a reward by id, coin count, joker count and type string; none is a list, so its
 * five-slot Type[][] table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class RewardDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long id;
        [ClosElement(2)]
        public int coins;
        [ClosElement(3)]
        public int jokers;
        [ClosElement(4)]
        public string type;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[5][];
        }
    }
}
