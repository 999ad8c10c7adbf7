/*
 * Pairs one integer stat value with an opponent's name, picture URL and public id; with no list
 * fields, its five-slot Type[][] table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class PlayerStatDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string opponentName;
        [ClosElement(2)]
        public string opponentPictureUrl;
        [ClosElement(3)]
        public int value;
        [ClosElement(4)]
        public string opponentPublicId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[5][];
        }
    }
}
