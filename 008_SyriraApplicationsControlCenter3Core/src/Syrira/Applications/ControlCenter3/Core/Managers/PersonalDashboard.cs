using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// The overall figures the dashboard shows, over every application and language.
    /// </summary>
    public class PersonalDashboard
    {
        public double TimeGainedInSeconds { get; set; }
        public double TimeGainedLast30DaysInSeconds { get; set; }
        public double TypingEfficiency { get; set; }
        public long KeystrokesPredicted { get; set; }
        public double WordsPerMinute { get; set; }
        public int SyriraerLevel_LevelValue { get; set; }

        /// <summary>
        /// The minutes of time gained that the current level asks for.
        /// </summary>
        public int SyriraerLevel_MinutesGainedForLevel { get; set; }

        /// <summary>
        /// When the time gained reached the current level (the day, or the moment this run saw it), for
        /// the time award; null at level 1.
        /// </summary>
        internal DateTime? SyriraerLevel_ReachedUtc { get; set; }

        /// <summary>
        /// Time gained per month, up to the last twelve months.
        /// </summary>
        public TimeBasedGraph AggregatedTimeGainedGraph { get; set; }
    }
}
