/*
 * A root element for one opponent row in friend stats, holding the opponent's name, picture and
 * level, both scores and a public id.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(239510724u)]
    public class FriendsStatsListItemDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string opponentName;

        [ClosElement(2)]
        public string opponentPictureUrl;

        [ClosElement(3)]
        public int opponentScore;

        [ClosElement(4)]
        public int playerScore;

        [ClosElement(5)]
        public string publicId;

        [ClosElement(6)]
        public int opponentLevel;

        /// <summary>
        /// Seven null slots for elements 0 to 6, and opponentLevel at element 6 sets that length.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[7][];
        }
    }
}
