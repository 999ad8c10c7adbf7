/*
 * Records a score pair, the opponent's and the player's, together with the opponent's name,
 * picture URL and public id. Its five scalar elements give an all-null six-slot Type[][] table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class ScoreDto : ClosObfuscationHelper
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
        public string opponentPublicId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[6][];
        }
    }
}
