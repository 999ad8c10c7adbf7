/*
 * Reports a player's inventory: joker, coin and ruby counts; flags for stop-ads, user stats,
 * friends stats and premium; and a stopAdsUntil long. All eight elements are scalars, so its
 * nine-slot Type[][] table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(3362247533)]
    public class UserInventoryResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int jokerCount;
        [ClosElement(2)]
        public int coinsCount;
        [ClosElement(3)]
        public int rubyCount;
        [ClosElement(4)]
        public bool stopAds;
        [ClosElement(5)]
        public bool userStats;
        [ClosElement(6)]
        public bool friendsStats;
        [ClosElement(7)]
        public bool premium;
        [ClosElement(8)]
        public long stopAdsUntil;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[9][];
        }
    }
}
