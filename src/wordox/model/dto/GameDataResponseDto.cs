/*
 * A root response describing a game as one player sees it: the board configuration and letters,
 * the rack, both players, the play state, timing, the bet and skip data. Only three of its 23
 * elements are lists or interfaces, and the returned table names their concrete types at indices
 * 4, 9 and 12. Every other slot is null, and the table length of 24 is the highest element number
 * plus one.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(519094626u)]
    public class GameDataResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long id;

        [ClosElement(2)]
        public ConfigurationDto configuration;

        [ClosElement(3)]
        public int totalPoints;

        /// <summary>
        /// The rack is element 4, so CharacterDto also sits at table index 4.
        /// </summary>
        [ClosElement(4)]
        [ClosPossibleTypes(new Type[] { typeof(CharacterDto)})]
        public List<CharacterDto> rack;

        [ClosElement(5)]
        public int activePlayer;

        [ClosElement(6)]
        public int playerIndex;

        [ClosElement(7)]
        public PlayerAttributesDto player1;

        [ClosElement(8)]
        public PlayerAttributesDto player2;

        [ClosElement(9)]
        [ClosPossibleTypes(new Type[] { typeof(BoardLetterDto)})]
        public List<BoardLetterDto> board;

        [ClosElement(10)]
        public GameTypeDto type;

        [ClosElement(11)]
        public string locale;

        /// <summary>
        /// playState is typed by PlayStateDto, so its two concrete state classes are listed both
        /// here and at table index 12.
        /// </summary>
        [ClosElement(12)]
        [ClosPossibleTypes(new Type[] {typeof(WaitingForJokerOrSkipStateDto), typeof(PlayingStateDto)})]
        public PlayStateDto playState;

        [ClosElement(13)]
        public int version;

        [ClosElement(14)]
        public BoardMessageDto boardMessage;

        [ClosElement(15)]
        public bool owner;

        [ClosElement(16)]
        public bool accepted;

        [ClosElement(17)]
        public long playMoveTimeLimitUtcUnixTimestamp;

        [ClosElement(18)]
        public int betPrice;

        [ClosElement(19)]
        public int betGain;

        [ClosElement(20)]
        public GameStateDto state;

        [ClosElement(21)]
        public string roomId;

        [ClosElement(22)]
        public long creationUnixTimestamp;

        [ClosElement(23)]
        public int amountSkipAvailable;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // As a check, board is element 9, so BoardLetterDto comes after four nulls for indices
            // 5 to 8. Adding an element 24 would need a 25th slot.
            return new Type[][]
            {
                null,
                null,
                null,
                null,
                new Type[] {typeof(CharacterDto)},
                null,
                null,
                null,
                null,
                new Type[] {typeof(BoardLetterDto)},
                null,
                null,
                new Type[] {typeof(WaitingForJokerOrSkipStateDto), typeof(PlayingStateDto)},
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
                null
            };
        }
    }
}
