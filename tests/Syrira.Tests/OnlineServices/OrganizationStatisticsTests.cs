using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Syrira.Tests.OnlineServices
{
    public class OrganizationStatisticsTests : IClassFixture<OnlineServicesStandIn>
    {
        private readonly OnlineServicesStandIn mStandIn;
        private static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public OrganizationStatisticsTests(OnlineServicesStandIn standIn)
        {
            mStandIn = standIn;
            OnlineServicesStandIn.UseAddress(standIn.Address);

            // Today 600 seconds gained: 600 of 1000 keystrokes predicted over 1000 seconds of typing.
            File.WriteAllText(Path.Combine(SyriraPathExtensions.DataFolder("Statistics"), PersonalStatisticsManager.StatisticsFileName),
                DateTime.Today.ToString("yyyy-MM-dd") + ",1,eng,1000,1000,600,200,0\n");
            PersonalStatisticsManager.Instance.Start();
            PersonalStatisticsManager.Instance.Shutdown();
        }

        /// <summary>
        /// Runs an on-demand sync and gives the error it reported, if any.
        /// </summary>
        private static string SyncOnDemand(bool reportErrors = true)
        {
            string error = null;
            using (var completed = new ManualResetEventSlim())
            {
                Action onCompleted = () => completed.Set();
                Action<string> onError = e => error = e;
                NetworkSyncManager.Instance.OnSyncCompleted += onCompleted;
                NetworkSyncManager.Instance.OnDemandSyncError += onError;
                NetworkSyncManager.Instance.SyncOnDemand(reportErrors);
                Assert.True(completed.Wait(TimeSpan.FromSeconds(20)));
                NetworkSyncManager.Instance.OnSyncCompleted -= onCompleted;
                NetworkSyncManager.Instance.OnDemandSyncError -= onError;
            }
            return error;
        }

        /// <summary>
        /// The organisation's answer reaches the rank and metrics screens, the notifications and the
        /// next start; the figures themselves are the service's.
        /// </summary>
        [Fact]
        public void SyncHandsTheOrganisationsAnswerToTheStatisticsScreensAndNotifications()
        {
            mStandIn.Post("organization/sync", new
            {
                UserId = Guid.NewGuid().ToString("N"),
                TimeGainedInSeconds = 5000,
                SharedCategories = new[] { "Contracts" },
                MonthlyStatistics = new Dictionary<DateTime, int> { { ThisMonth, 5000 } }
            });

            var progress = new List<double>();
            Action<double> onProgress = e => { lock (progress) progress.Add(e); };
            NetworkSyncManager.Instance.OnSyncProgress += onProgress;
            Assert.Null(SyncOnDemand());
            NetworkSyncManager.Instance.OnSyncProgress -= onProgress;
            Assert.Equal(100, progress.Last());

            // The user's own time gained, read from the statistics file, is what was sent.
            var statistics = NetworkStatisticsManager.Instance;
            Assert.Equal(600, statistics.RankingData().MyRank.TimeGainedInSeconds, 3);
            Assert.Equal(1, Notifications_State_Manager.Instance.Get_L4B_NewSharedCategories_State().LastUnseenCategoriesCount);

            // Months the organisation has no statistics for are charted as 0.
            var graph = statistics.BuildAggregatedMonthlyStatisticsGraph(8);
            Assert.Equal(8, graph.Count);
            Assert.Equal(ThisMonth, graph.Last().Date);
            Assert.True(graph.Last().Value > 0);
            Assert.Equal(0, graph.First().Value);

            // What the last sync brought is there again after a restart.
            var rank = statistics.RankingData().MyRank.Rank;
            statistics.Initialize();
            Assert.Equal(rank, statistics.RankingData().MyRank.Rank);
            Assert.NotNull(statistics.LastSync());
        }

        [Fact]
        public void FailedSyncsKeepTheLastStatisticsAndOnlyOnDemandOnesTellWhy()
        {
            Assert.Null(SyncOnDemand());
            var lastSync = NetworkStatisticsManager.Instance.LastSync();

            OnlineServicesStandIn.UseAddress(OnlineServicesStandIn.UnreachableAddress());
            Assert.Contains("can't be reached", SyncOnDemand());
            Assert.Null(SyncOnDemand(reportErrors: false));

            // A service answering with something else than statistics: the releases folder serves
            // its file "sync" for organization/sync under this base address.
            File.WriteAllText(Path.Combine(mStandIn.ReleasesFolder, "sync"), "<html>not statistics</html>");
            OnlineServicesStandIn.UseAddress(mStandIn.Address + "releases/files/");
            Assert.Contains("can't be read", SyncOnDemand());

            File.WriteAllText(Path.Combine(mStandIn.ReleasesFolder, "sync"), "{}");
            Assert.Contains("incomplete", SyncOnDemand());

            Assert.Equal(lastSync, NetworkStatisticsManager.Instance.LastSync());
            Assert.True(NetworkStatisticsManager.Instance.IsDataAvailable());
        }
    }
}
