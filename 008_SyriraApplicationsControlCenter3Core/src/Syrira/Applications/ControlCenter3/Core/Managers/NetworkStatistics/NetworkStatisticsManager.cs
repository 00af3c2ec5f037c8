using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics
{
    /// <summary>
    /// Keeps what the last organisation sync brought (NetworkSyncManager hands it over), in memory
    /// and in the data folder, so it is there again after a restart.
    /// </summary>
    public class NetworkStatisticsManager
    {
        public static volatile NetworkStatisticsManager Instance = new NetworkStatisticsManager();

        private volatile NetworkStatisticsSnapshot mLastSync;

        public event Action StatisticsUpdated;

        private NetworkStatisticsManager()
        {
        }

        #region Life cycle
        public void Initialize()
        {
            var path = SnapshotPath();
            mLastSync = File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<NetworkStatisticsSnapshot>() : null;
            StatisticsUpdated?.Invoke();
        }

        /// <summary>
        /// Also tells the notifications the user's rank and how many categories colleagues shared
        /// since the last sync.
        /// </summary>
        internal void Update(NetworkStatisticsSnapshot snapshot)
        {
            var knownSharedCategories = mLastSync?.OrganizationSharedCategories ?? new List<string>();
            File.WriteAllText(SnapshotPath(), snapshot.JsonSerialize());
            mLastSync = snapshot;

            if (!snapshot.RankingData.HasEmptyData())
                Notifications_State_Manager.Instance.ReportOrganisationRank(snapshot.RankingData.MyRank.Rank);
            var newSharedCategories = (snapshot.OrganizationSharedCategories ?? new List<string>()).Except(knownSharedCategories).Count();
            if (newSharedCategories > 0)
                Notifications_State_Manager.Instance.ReportUnseenSharedCategories(newSharedCategories);
            StatisticsUpdated?.Invoke();
        }

        private static string SnapshotPath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("NetworkStatistics"), "LastSync.json");
        }
        #endregion

        #region Queries
        public bool IsDataAvailable()
        {
            return mLastSync != null;
        }

        public DateTime? LastSync()
        {
            return mLastSync?.LastSync;
        }

        public BusinessStatistixOutput_V2_NetworkData NetworkData()
        {
            return mLastSync?.NetworkData;
        }

        public BusinessStatistixOutput_V2_RankData RankingData()
        {
            return mLastSync?.RankingData;
        }

        /// <summary>
        /// 0 while no sync told how many devices the organisation activated.
        /// </summary>
        public int ActivatedDevices()
        {
            return mLastSync?.NetworkData?.ActivatedDevices ?? 0;
        }

        /// <summary>
        /// The organisation's seconds gained in each of the last months up to this one, oldest first;
        /// none when the organisation has no statistics.
        /// </summary>
        public List<LabelValueEntry> BuildAggregatedMonthlyStatisticsGraph(int months)
        {
            var monthly = mLastSync?.OrganizationMonthlyStatistics;
            if (monthly.IsNullOrEmpty())
                return new List<LabelValueEntry>();

            var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return Enumerable.Range(1 - months, months).Select(e => thisMonth.AddMonths(e)).Select(month =>
            {
                int seconds;
                monthly.TryGetValue(month, out seconds);
                return new LabelValueEntry { Date = month, Label = month.ToString("MMM yy", CultureInfo.InvariantCulture), Value = seconds };
            }).ToList();
        }
        #endregion
    }
}
