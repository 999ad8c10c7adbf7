/*
 * A game event that grants coins and jokers as elements 1 and 2, with a three-slot type table that
 * is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class GameRewardDto : ClosObfuscationHelper, GameEventDto
    {
        [ClosElement(1)]
        public int coins;

        [ClosElement(2)]
        public int jokers;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
