/*
 * Holds a score and a star count as Clos elements 1 and 2; no field is a list, so the three-slot
 * Type[][] table stays all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class PlayerScoreDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int score;
        [ClosElement(2)]
        public int star;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
