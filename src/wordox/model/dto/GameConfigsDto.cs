/*
 * A root response that groups the bet configurations and the game configurations.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2977272928u)]
    public class GameConfigsDto : ClosObfuscationHelper
    {
        /// <summary>
        /// Element 1 pairs with table slot 1 and element 2 with slot 2, as the array below shows.
        /// </summary>
        [ClosPossibleTypes(new Type[] {typeof(BetConfDto)})]
        [ClosElement(1)]
        public List<BetConfDto> betConfs;

        [ClosPossibleTypes(new Type[] {typeof(GameConfDto)})]
        [ClosElement(2)]
        public List<GameConfDto> gameConfs;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Three slots, with each list's item type at the index of its element number.
            return new Type[][]
            {
                null,
                new Type[] {typeof(BetConfDto)},
                new Type[] {typeof(GameConfDto)}
            };
        }
    }
}
