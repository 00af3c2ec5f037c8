using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Corpus.Common.UserCategories;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Collaboration
{
    /// <summary>
    /// Sends the user's statistics to the organisation statistics service and hands the
    /// organisation's answer (ranks, size, monthly totals) to NetworkStatisticsManager; hourly
    /// after Start, and whenever asked.
    /// </summary>
    public class NetworkSyncManager
    {
        public static volatile NetworkSyncManager Instance = new NetworkSyncManager();

        #region Members
        private static readonly TimeSpan SyncInterval = TimeSpan.FromHours(1);
        private readonly object mTimerLock = new object();
        private Timer mTimer;
        /// <summary>
        /// 1 while a sync runs and 0 otherwise; it is only changed through Interlocked.
        /// </summary>
        private int mIsSyncing;

        public event Action<double> OnSyncProgress;
        public event Action OnSyncCompleted;

        /// <summary>
        /// Only syncs asked with reportErrors tell what went wrong; the periodic ones stay silent.
        /// </summary>
        public event Action<string> OnDemandSyncError;
        #endregion

        private NetworkSyncManager()
        {
        }

        #region Life cycle
        public void Start()
        {
            lock (mTimerLock)
            {
                if (mTimer == null)
                    mTimer = new Timer(_ => Sync(false), null, TimeSpan.Zero, SyncInterval);
            }
        }

        public void Shutdown()
        {
            lock (mTimerLock)
            {
                mTimer?.Dispose();
                mTimer = null;
            }
        }

        public void SyncOnDemand(bool reportErrors)
        {
            // Runs on the thread pool, so the caller never waits for the service.
            ThreadPool.QueueUserWorkItem(_ => Sync(reportErrors));
        }
        #endregion

        #region Sync
        /// <summary>
        /// One sync at a time: a request while one runs is dropped, since it would send the same.
        /// </summary>
        private void Sync(bool reportErrors)
        {
            // Claims the flag atomically. A dropped request returns here without raising
            // OnSyncCompleted.
            if (Interlocked.CompareExchange(ref mIsSyncing, 1, 0) != 0)
                return;
            try
            {
                OnSyncProgress?.Invoke(10);
                string error;
                var dashboard = PersonalStatisticsManager.Instance.Dashboard;
                if (dashboard == null)
                    error = "Your statistics are not loaded yet; please try again in a minute.";
                else
                {
                    var request = new NetworkSyncRequest
                    {
                        Organization = SyriraLicensingManager.Instance.GetLicensedEntityName() ?? string.Empty,
                        UserId = SyriraLicensingManager.Instance.DeviceIdentifier(),
                        TimeGainedInSeconds = dashboard.TimeGainedInSeconds,
                        KeystrokesPredicted = dashboard.KeystrokesPredicted,
                        MonthlyStatistics = new Dictionary<DateTime, int>(),
                        SharedCategories = CustomCategoryDirectoryServices.Instance.ListCategories().Where(e => e.IsShared).Select(e => e.Name).ToList()
                    };
                    // The dashboard labels its monthly columns "MMM yy".
                    foreach (var month in dashboard.AggregatedTimeGainedGraph?.DataPoints ?? new List<Graphing.TimeBasedGraphDataPoint>())
                        request.MonthlyStatistics[DateTime.ParseExact(month.Label, "MMM yy", CultureInfo.InvariantCulture)] = (int)month.Value;
                    OnSyncProgress?.Invoke(40);

                    NetworkStatisticsSnapshot answer;
                    if (SyriraOnlineServicesClient.TryPost("organization/sync", request, out answer, out error))
                    {
                        if (answer.RankingData == null || answer.NetworkData == null)
                            error = "The organisation statistics service gave an incomplete answer.";
                        else
                        {
                            OnSyncProgress?.Invoke(80);
                            // Stamped locally, in local time rather than UTC.
                            answer.LastSync = DateTime.Now;
                            NetworkStatisticsManager.Instance.Update(answer);
                            OnSyncProgress?.Invoke(100);
                        }
                    }
                }

                // The error may come from TryPost as well as from the checks above.
                if (error != null && reportErrors)
                    OnDemandSyncError?.Invoke(error);
            }
            finally
            {
                // The flag is cleared before OnSyncCompleted, so a handler of that event can start
                // the next sync.
                Interlocked.Exchange(ref mIsSyncing, 0);
                OnSyncCompleted?.Invoke();
            }
        }

        private class NetworkSyncRequest
        {
            public string Organization { get; set; }
            public string UserId { get; set; }
            public double TimeGainedInSeconds { get; set; }
            public long KeystrokesPredicted { get; set; }
            public Dictionary<DateTime, int> MonthlyStatistics { get; set; }
            public List<string> SharedCategories { get; set; }
        }
        #endregion
    }
}
