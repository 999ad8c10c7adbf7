using System;

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Flags to select the statistics to collect.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        /// <summary>
        /// Each flag is a single bit and combines with |; All is 0xFF, covering these three and
        /// every unused bit.
        /// </summary>
        Connections = 0x01,
        Cache = 0x02,
        Cookies = 0x04,
        All = 0xFF
    }
}
