/*
 * A root response with the starting view of a replayed game: total points, gain, each player's
 * name, picture, color, level and public id, the active player index, the viewer's index and the
 * viewer's rack.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(18977782u)]
    public class GameReplayStartStateResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int totalPoints;

        [ClosElement(2)]
        public int gain;

        [ClosElement(3)]
        public string player1Name;

        [ClosElement(4)]
        public string player1Picture;

        [ClosElement(5)]
        public string player1Color;

        [ClosElement(6)]
        public int player1EloLevel;

        [ClosElement(7)]
        public string player2Name;

        [ClosElement(8)]
        public string player2Picture;

        [ClosElement(9)]
        public string player2Color;

        [ClosElement(10)]
        public int player2EloLevel;

        [ClosElement(11)]
        public int playerIndex;

        [ClosElement(12)]
        public int activePlayerIndex;

        [ClosPossibleTypes(new Type[] {typeof(CharacterDto)})]
        [ClosElement(13)]
        public List<CharacterDto> rack;

        /// <summary>
        /// The two public ids come last, as elements 14 and 15 after the rack, so each player's
        /// fields are split across the numbering.
        /// </summary>
        [ClosElement(14)]
        public string player1PublicId;

        [ClosElement(15)]
        public string player2PublicId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Sixteen slots for elements 0 to 15. The only entry is CharacterDto at index 13, for
            // the rack, with thirteen nulls before it and two after.
            return new Type[][]
            {
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new Type[] {typeof(CharacterDto)},
                null,
                null
            };
        }
    }
}
