using System;
using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics
{
    /// <summary>
    /// The organisation as the last sync described it.
    /// </summary>
    public class BusinessStatistixOutput_V2_NetworkData
    {
        public int ActiveUsers_Count { get; set; }
        public int ActivatedDevices { get; set; }
    }

    /// <summary>
    /// The user's rank, the rank just above it and the top rank; the last two are absent for the
    /// user ranked first.
    /// </summary>
    public class BusinessStatistixOutput_V2_RankData
    {
        public BusinessStatistixOutput_V2_RankDataEntry MyRank { get; set; }
        public BusinessStatistixOutput_V2_RankDataEntry NextRank { get; set; }
        public BusinessStatistixOutput_V2_RankDataEntry TopRank { get; set; }

        public bool HasEmptyData()
        {
            return MyRank == null || MyRank.IsEmpty();
        }
    }

    public class BusinessStatistixOutput_V2_RankDataEntry
    {
        public int Rank { get; set; }
        public double TimeGainedInSeconds { get; set; }
        public long KeystrokesPredicted { get; set; }

        /// <summary>
        /// Seconds gained in each month, keyed by the month's first day.
        /// </summary>
        public Dictionary<DateTime, int> MonthlyStatistics { get; set; }

        /// <summary>
        /// Ranks start at 1, so an entry without one holds no user.
        /// </summary>
        public bool IsEmpty()
        {
            return Rank < 1;
        }
    }

    public class LabelValueEntry
    {
        public string Label { get; set; }
        public double Value { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// What the organisation statistics service answers a sync with, and what the Control Center
    /// keeps of the last one.
    /// </summary>
    public class NetworkStatisticsSnapshot
    {
        public DateTime LastSync { get; set; }
        public BusinessStatistixOutput_V2_NetworkData NetworkData { get; set; }
        public BusinessStatistixOutput_V2_RankData RankingData { get; set; }
        public Dictionary<DateTime, int> OrganizationMonthlyStatistics { get; set; }

        /// <summary>
        /// The names of the categories the user's colleagues share.
        /// </summary>
        public List<string> OrganizationSharedCategories { get; set; }
    }
}
