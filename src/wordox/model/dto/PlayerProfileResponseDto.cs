/*
 * Declares a Clos-mapped player profile: game and coin totals, head-to-head results, friendship
 * flags, level, score range, league cups and medals. Each public field is bound to a ClosElement
 * number, and the method below returns, indexed by element number, the types each list field may
 * hold.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(98473302)]
    public class PlayerProfileResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int nbWonGames;
        [ClosElement(2)]
        public int nbLostGames;
        [ClosElement(3)]
        public int nbWonCoins;
        [ClosElement(4)]
        public int nbFriends;
        [ClosElement(5)]
        public long createUnixTimestamp;
        [ClosElement(6)]
        public int nbWonGamesAgainstHim;
        [ClosElement(7)]
        public int nbLostGamesAgainstHim;
        [ClosElement(8)]
        public string opponentPictureUrl;
        [ClosElement(9)]
        public bool canBeFriends;
        [ClosElement(10)]
        public bool areAlreadyFriends;
        [ClosElement(11)]
        public int level;
        [ClosElement(12)]
        public int score;
        [ClosElement(13)]
        public int scoreMinRange;
        [ClosElement(14)]
        public int scoreMaxRange;
        [ClosElement(15), ClosPossibleTypes(typeof(LeagueCupDto))]
        public List<LeagueCupDto> leagueCups;
        [ClosElement(16)]
        public int leagueLevel;
        [ClosElement(17), ClosPossibleTypes(typeof(MedalDto))]
        public List<MedalDto> medals;

        /// <summary>
        /// Returns 18 slots, one more than the highest element number 17: slot 15 names
        /// LeagueCupDto and slot 17 names MedalDto, matching their ClosPossibleTypes, while the
        /// scalar fields and slot 0 stay null.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                new Type[] { typeof(LeagueCupDto) },
                null,
                new Type[] { typeof(MedalDto) }
            };
        }
    }
}
