/*
 * Holds a player's three end-of-game statistics: longest word, played letters and stolen letters.
 * Both constructors go through init, which replaces any missing statistic with a new empty
 * GameStatsDto. The three getters therefore never return null, and callers can read the statistics
 * without checking.
 */
namespace wordox.model
{
    /// <summary>
    /// Class providing end game stats for a player
    /// </summary>
    public class EndGameStat
    {
        private wordox.model.dto.GameStatsDto _longestWordStats;
        private wordox.model.dto.GameStatsDto _playedLettersStats;
        private wordox.model.dto.GameStatsDto _stolenLettersStats;

        public EndGameStat(wordox.model.dto.GameStatsDto longestWordStats,
            wordox.model.dto.GameStatsDto playedLettersStats,
            wordox.model.dto.GameStatsDto stolenLettersStats)
        {
            init(longestWordStats, playedLettersStats, stolenLettersStats);
        }

        public EndGameStat()
        {
            init(null, null, null);
        }

        /// <summary>
        /// Stores the given statistics and replaces each null argument with its own new empty
        /// GameStatsDto.
        /// </summary>
        private void init(wordox.model.dto.GameStatsDto longestWordStats,
            wordox.model.dto.GameStatsDto playedLettersStats,
            wordox.model.dto.GameStatsDto stolenLettersStats)
        {
            this._longestWordStats = longestWordStats;
            this._playedLettersStats = playedLettersStats;
            this._stolenLettersStats = stolenLettersStats;
            if (this._longestWordStats == null)
            {
                this._longestWordStats = new global::wordox.model.dto.GameStatsDto();
            }

            if (this._playedLettersStats == null)
            {
                this._playedLettersStats = new global::wordox.model.dto.GameStatsDto();
            }

            if (this._stolenLettersStats == null)
            {
                this._stolenLettersStats = new global::wordox.model.dto.GameStatsDto();
            }
        }

        public wordox.model.dto.GameStatsDto longestWordStats
        {
            get { return this._longestWordStats; }
        }

        public wordox.model.dto.GameStatsDto playedLettersStats
        {
            get { return this._playedLettersStats; }
        }

        public wordox.model.dto.GameStatsDto stolenLettersStats
        {
            get { return this._stolenLettersStats; }
        }
    }
}
