/*
 * Returns rewardedCoins and rewardedJokers counts as elements 1 and 2; its three-slot Type[][]
 * table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(811808596)]
    public class UnityAdsRewardResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int rewardedCoins;
        [ClosElement(2)]
        public int rewardedJokers;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    } 
}
