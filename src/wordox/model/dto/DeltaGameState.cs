/*
 * Describes what changed in a game step: pending letters, newly drawn letters, stolen letters and
 * a list of game events. The element numbers skip 3 and 4, but the returned table still reserves
 * those indices, so its length is the highest element number plus one, which is 7.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;

namespace wordox.model.dto
{
    public class DeltaGameState : ClosObfuscationHelper
    {
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(LetterDto)})]
        public List<LetterDto> pendingLetters;

        [ClosElement(2)]
        [ClosPossibleTypes(new Type[] {typeof(CharacterDto)})]
        public List<CharacterDto> newLetters;

        [ClosElement(5)]
        [ClosPossibleTypes(new Type[] {typeof(LetterDto)})]
        public List<LetterDto> stolenLetters;

        /// <summary>
        /// Events are held through the GameEventDto interface. Seven concrete classes may appear,
        /// and the same seven sit in table slot 6 in the same order.
        /// </summary>
        [ClosElement(6)]
        [ClosPossibleTypes(new Type[] {typeof(BoardResetedDto), typeof(RackResetedDto), typeof(VortexActivatedDto), typeof(StarActivatedDto), typeof(GameFinishedDto), typeof(GainDto), typeof(GameRewardDto)})]
        public List<GameEventDto> events;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Indices 1 and 5 both name LetterDto, for pendingLetters and stolenLetters, and index
            // 2 names CharacterDto for newLetters. Indices 0, 3 and 4 stay null.
            return new Type[][]
            {
                null,
                new Type[] {typeof(LetterDto)},
                new Type[] {typeof(CharacterDto)},
                null,
                null,
                new Type[] {typeof(LetterDto)},
                new Type[] {typeof(BoardResetedDto), typeof(RackResetedDto), typeof(VortexActivatedDto), typeof(StarActivatedDto), typeof(GameFinishedDto), typeof(GainDto), typeof(GameRewardDto)}
            };
        }
    }
}
