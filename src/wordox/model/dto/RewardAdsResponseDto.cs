/*
 * Reports coin and joker amounts as Clos elements 1 and 2; the three-slot Type[][] table holds
 * only nulls.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(2646308925)]
    public class RewardAdsResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int coinsAmount;
        [ClosElement(2)]
        public int jokersAmount;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    } 
}
