/*
 * Reports availableAdsCoins and availableAdsJokers counts plus rewardCoins and rewardJokers
 * amounts; four int elements leave a five-slot, all-null Type[][] table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(1232252869)]
    public class UnityAdsListResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int availableAdsCoins;
        [ClosElement(2)]
        public int availableAdsJokers;
        [ClosElement(3)]
        public int rewardCoins;
        [ClosElement(4)]
        public int rewardJokers;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[5][];
        }
    }
}
