/*
 * One game configuration, giving the game type, the maximum turn duration and the allowed bet ids.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    public class GameConfDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public GameTypeDto type;

        [ClosElement(2)]
        public int maxTurnDurationInSeconds;

        /// <summary>
        /// The list is element 3, so BetIdDto appears at index 3 of the table, after three nulls
        /// for indices 0 to 2.
        /// </summary>
        [ClosElement(3)]
        [ClosPossibleTypes(new Type[] {typeof(BetIdDto)})]
        public List<BetIdDto> betIds;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                null,
                null,
                new Type[] {typeof(BetIdDto)}
            };
        }
    }
}
