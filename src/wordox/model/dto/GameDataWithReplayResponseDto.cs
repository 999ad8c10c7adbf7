/*
 * A root response that pairs game info with an old state, a new state and the delta between them.
 * It also carries the player level, a joker ads amount and the post-play actions.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2678970837u)]
    public class GameDataWithReplayResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public GameInfo info;

        [ClosElement(2)]
        public OldGameState oldState;

        [ClosElement(3)]
        public NewGameState newState;

        [ClosElement(4)]
        public DeltaGameState delta;

        [ClosElement(5)]
        public int playerLevel;

        [ClosElement(6)]
        public int jokerAdsAmount;

        /// <summary>
        /// DisplayDictionaryRulesAction is the only type listed for the PostPlayAction items, and
        /// it is repeated at table index 7 to match element 7.
        /// </summary>
        [ClosPossibleTypes(new Type[] {typeof(DisplayDictionaryRulesAction)})]
        [ClosElement(7)]
        public List<PostPlayAction> postPlayAction;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Eight slots for indices 0 to 7. The four nested objects are single fixed types, so
            // their slots stay null.
            return new Type[][]
            {
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new Type[] {typeof(DisplayDictionaryRulesAction)}
            };
        }
    }
}
