/*
 * Facts about a game: its id, board configuration, total points, type, locale and bet, both
 * players, the viewer's index and owner flag, the previous game, the room, the creation time and
 * the skips available.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class GameInfo : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long id;

        [ClosElement(2)]
        public ConfigurationDto boardConfig;

        [ClosElement(3)]
        public int totalPoints;

        [ClosElement(4)]
        public GameTypeDto type;

        [ClosElement(5)]
        public string locale;

        [ClosElement(6)]
        public BetInfo bet;

        [ClosElement(7)]
        public PlayerInfoDto player1;

        [ClosElement(8)]
        public PlayerInfoDto player2;

        [ClosElement(9)]
        public int playerIndex;

        [ClosElement(10)]
        public bool owner;

        [ClosElement(11)]
        public long previousGameId;

        [ClosElement(12)]
        public string roomId;

        [ClosElement(13)]
        public long creationUnixTimestamp;

        [ClosElement(14)]
        public int amountSkipAvailable;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Fifteen slots for elements 0 to 14, all null because no field is a list or
            // interface. GameDataWithReplayResponseDto holds this object as element 1.
            return new Type[15][];
        }
    }
}
