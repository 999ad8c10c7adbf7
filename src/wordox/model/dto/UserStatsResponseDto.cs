/*
 * Carries a player's full statistics: win, loss and coin totals, best scores, per-opponent
 * records, play counters, a global win streak, level, score range, league cups and medals. Single
 * nested objects such as ScoreDto, PlayerStatDto, WinStreakDto and CounterDto sit in plain
 * elements, while the two lists carry ClosPossibleTypes and a matching entry in the Type[][]
 * table.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(2381221322)]
    public class UserStatsResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int nbWonGames;
        [ClosElement(2)]
        public int nbLostGames;
        [ClosElement(3)]
        public int nbWonCoins;
        /// <summary>
        /// bestScore and bestDeltaScore reuse ScoreDto; elements 6–13 and 21 each hold one
        /// PlayerStatDto that names an opponent and a value.
        /// </summary>
        [ClosElement(4)]
        public ScoreDto bestScore;
        [ClosElement(5)]
        public ScoreDto bestDeltaScore;
        [ClosElement(6)]
        public PlayerStatDto bestWinStreak;
        [ClosElement(7)]
        public PlayerStatDto favoriteOpponent;
        [ClosElement(8)]
        public PlayerStatDto favoriteVictim;
        [ClosElement(9)]
        public PlayerStatDto bestStollenPoints;
        [ClosElement(10)]
        public PlayerStatDto bestShot;
        [ClosElement(11)]
        public PlayerStatDto longestWordInAGame;
        [ClosElement(12)]
        public PlayerStatDto maxPlayedLettersInAGame;
        [ClosElement(13)]
        public PlayerStatDto maxStolenLettersInAGame;
        [ClosElement(14)]
        public int nbPlayedAnagram;
        [ClosElement(15)]
        public int nbPlayedNineLetter;
        [ClosElement(16)]
        public long lastPlayedDate;
        [ClosElement(17)]
        public WinStreakDto globalWinStreak;
        [ClosElement(18)]
        public CounterDto wordsCounter;
        [ClosElement(19)]
        public CounterDto scoresCounter;
        [ClosElement(20)]
        public int nbWonCoinsOfTheWeek;
        [ClosElement(21)]
        public PlayerStatDto worseOpponent;
        [ClosElement(22)]
        public int level;
        [ClosElement(23)]
        public int score;
        [ClosElement(24)]
        public int scoreMinRange;
        [ClosElement(25)]
        public int scoreMaxRange;
        [ClosElement(26), ClosPossibleTypes(typeof(LeagueCupDto))]
        public List<LeagueCupDto> leagueCups;
        [ClosElement(27)]
        public int leagueLevel;
        [ClosElement(28), ClosPossibleTypes(typeof(MedalDto))]
        public List<MedalDto> medals;

        /// <summary>
        /// Twenty-nine slots cover elements 1–28: the 26 leading nulls fill slots 0–25, slot 26
        /// names LeagueCupDto, slot 27 (leagueLevel) is null and slot 28 names MedalDto. Nested
        /// single objects get no entry.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null,
                new Type[] { typeof(LeagueCupDto) },
                null,
                new Type[] { typeof(MedalDto) }
            };
        }
    }
}
