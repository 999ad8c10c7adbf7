/*
 * A game event for the end of a game, giving the winner, a picture, the next game id, three stat
 * blocks, the next bet and gain, and the win and loss counts against the opponent.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class GameFinishedDto : ClosObfuscationHelper, GameEventDto
    {
        [ClosElement(1)]
        public int winner;

        [ClosElement(2)]
        public string pictureUrl;

        [ClosElement(3)]
        public long nextGameId;

        [ClosElement(4)]
        public GameStatsDto longestWordStats;

        [ClosElement(5)]
        public GameStatsDto playedLettersStats;

        [ClosElement(6)]
        public GameStatsDto stolenLettersStats;

        [ClosElement(7)]
        public int nextBet;

        [ClosElement(8)]
        public int nextGain;

        [ClosElement(9)]
        public int nbWonGamesAgainstHim;

        [ClosElement(10)]
        public int nbLostGamesAgainstHim;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Eleven null slots for elements 0 to 10, since the GameStatsDto fields are fixed
            // types and none needs a type list.
            return new Type[11][];
        }
    }
}
