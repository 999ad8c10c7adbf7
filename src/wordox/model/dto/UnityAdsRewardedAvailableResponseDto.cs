/*
 * Reports a remainingTime long, rewarded coin and joker counts, and coin and joker ad amounts;
 * five scalar elements give a six-slot, all-null Type[][] table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(2601268030)]
    public class UnityAdsRewardedAvailableResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long remainingTime;
        [ClosElement(2)]
        public int rewardedCoins;
        [ClosElement(3)]
        public int rewardedJokers;
        [ClosElement(4)]
        public int amountAdsCoins;
        [ClosElement(5)]
        public int amountAdsJokers;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[6][];
        }
    }
}
