/*
 * Shows the user's standing in the network statistics: rank and network size in a main circle,
 * rank cards for self, next and top entries in a tab control, and a monthly graph for whichever
 * card is selected. SyncRankingData is the single entry point and runs on load and whenever
 * network statistics or licensing data change. It either resets everything to a faded placeholder
 * state through ZeroRankingData, or caches the three data pieces and presents them. The
 * tab-selection handler reads the same cached values later, and the closing extension turns
 * monthly seconds into scaled columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers;
using Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.A_MyRank;
using Syrira.Corpus.Common;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using OxyPlot.Wpf;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.A_MyRank
{
    internal class MyOrganization_MyRank_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Serializes SyncRankingData, so the availability checks, cache writes and presentation
        /// run as one unit for callers that enter at the same time.
        /// </summary>
        object mSyncLock = new object();
        /// <summary>
        /// Written only after every check in SyncRankingData passes, so they never hold a partial
        /// sync; a later failed sync zeroes the view but leaves these at their previous values.
        /// </summary>
        DateTime Cached_LastSync { get; set; }
        BusinessStatistixOutput_V2_NetworkData Cached_NetworkData { get; set; }
        BusinessStatistixOutput_V2_RankData Cached_RankingData { get; set; }

        internal override void WireOnInitialization()
        {
            // Zeroing here puts every control into the not-synced placeholder state before any
            // data is presented.
            ZeroRankingData();
            WireNewDataAvailable();
        }

        void WireNewDataAvailable()
        {
            NetworkStatisticsManager.Instance.StatisticsUpdated += ()=>{ W.CrossThreadExecute(SyncRankingData); };
            SyriraLicensingManager.Instance.SyncedLicensingData += ()=>{ W.CrossThreadExecute(SyncRankingData); };
        }

        /// <summary>
        /// Serves both as the initial state and as the fallback whenever data is missing. It also
        /// resets the main-circle sync underline and progress bar, the same controls the sync-now
        /// controller changes during a sync.
        /// </summary>
        void ZeroRankingData()
        {
            W.MyOrganization_MyRank_MainCircle_MyRank_EntireTextBox.Visibility = Visibility.Hidden;
            W.MyOrganization_MyRank_MainCircle_NetworkSize.Text = "Only Me";

            W.MyOrganization_MyRank_MainCircle_LastSync_EntireTextBox.Visibility = Visibility.Collapsed;
            W.MyOrganization_MyRank_MainCircle_NotSyncedYetTextBlock.Visibility = Visibility.Visible;
            W.MyOrganization_MyRank_MainCircle_SyncNow_Underline.Visibility = Visibility.Visible;
            W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Visibility = Visibility.Hidden;

            W.MyOrganization_MyRank_RightRankData_EntireTabControl.Opacity = 0.04;
            W.MyOrganization_MyRank_RightRankData_RequiredNetworkSync_StackPanel.Visibility = Visibility.Visible;

            W.MyOrganization_MyRank_RightGraph_TitleTextBox.Opacity = 0.05;
            W.MyOrganization_MyRank_RightGraph_EntireGraph.FillEmptyGraph_MonthlyTimeGainedDataPoints(W.MyOrganization_MyRank_RightGraph_DaysBackAxis, W.MyOrganization_MyRank_RightGraph_ValueSeries);
            W.MyOrganization_MyRank_RightGraph_EntireGraph.Opacity = 0.05;
            W.MyOrganization_MyRank_RightGraph_RequiredNetworkSync_StackPanel.Visibility = Visibility.Visible;
            W.MyOrganization_MyRank_RightGraph_NoStatisticsToPresent_StackPanel.Visibility = Visibility.Collapsed;

            W.MyOrganization_MyRank_RightRankData_MyRank_Winner_EntirePanel.Visibility = Visibility.Collapsed;
        }

        internal override void WireOnLoaded()
        {
            // Wiring the tab handler before the first sync means a tab change made by
            // Present_SelectMyRank_TabItem already redraws the graph.
            WireEdgeTabBehaviour();
            SyncRankingData();
        }

        void SyncRankingData()
        {
            lock (mSyncLock)
            {
                if (!NetworkStatisticsManager.Instance.IsDataAvailable())
                {
                    ZeroRankingData();
                    return;
                }

                var lastSync = NetworkStatisticsManager.Instance.LastSync();
                var networkData = NetworkStatisticsManager.Instance.NetworkData();
                var rankingData = NetworkStatisticsManager.Instance.RankingData();

                // lastSync is nullable and must have a value; any missing piece, or ranking data
                // that reports itself empty, zeroes the view instead of presenting partial
                // numbers.
                if(lastSync == null || networkData == null || rankingData==null || rankingData.HasEmptyData())
                {
                    ZeroRankingData();
                    return;
                }

                Cached_LastSync = lastSync.Value;
                Cached_NetworkData = networkData;
                Cached_RankingData = rankingData;

                // The cache is filled first because all three present methods read the cached
                // values, not these locals.
                Present_MainCircle_Data();
                Present_EdgeMetrics_Data();
                Present_SelectMyRank_TabItem();
            }
        }

        void Present_MainCircle_Data()
        {
            W.MyOrganization_MyRank_MainCircle_MyRank_EntireTextBox.Visibility = Visibility.Visible;
            W.MyOrganization_MyRank_MainCircle_MyRank_Value.Text = "#{0}".SafeFormat(Cached_RankingData.MyRank.Rank);
            W.MyOrganization_MyRank_MainCircle_NetworkSize.Text = "{0} Users".SafeFormat(Cached_NetworkData.ActiveUsers_Count);

            W.MyOrganization_MyRank_MainCircle_LastSync_EntireTextBox.Visibility = Visibility.Visible;
            W.MyOrganization_MyRank_MainCircle_NotSyncedYetTextBlock.Visibility = Visibility.Collapsed;

            // Example: a sync 10 minutes ago encodes as 10 Minutes and shows "Just Now"; at 40
            // minutes it shows "40", the unit's enum name and "Ago". Any other unit takes the
            // second branch whatever its value.
            var howLongAgo = Cached_LastSync.RelativeToNow().TotalSeconds.EncodeTimeValueUpToDays();
            if (howLongAgo.Unit == TimeUnit.Minutes && howLongAgo.TimeValue < 25 )
            {
                W.MyOrganization_MyRank_MainCircle_LastSync_Value.Text = "Just Now";
                W.MyOrganization_MyRank_MainCircle_LastSync_Unit.Text = string.Empty;
                W.MyOrganization_MyRank_MainCircle_LastSync_Ago.Text = string.Empty;
            }
            else
            {
                // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4
                // before the cast to int.
                W.MyOrganization_MyRank_MainCircle_LastSync_Value.Text = "{0}".SafeFormat((int) Math.Round(howLongAgo.TimeValue));
                W.MyOrganization_MyRank_MainCircle_LastSync_Unit.Text = howLongAgo.Unit.ToString();
                W.MyOrganization_MyRank_MainCircle_LastSync_Ago.Text = "Ago";
            }
        }

        void Present_EdgeMetrics_Data()
        {
            W.MyOrganization_MyRank_RightRankData_EntireTabControl.Opacity = 1;
            W.MyOrganization_MyRank_RightRankData_RequiredNetworkSync_StackPanel.Visibility = Visibility.Collapsed;

            W.MyOrganization_MyRank_RightGraph_TitleTextBox.Opacity = 1;
            W.MyOrganization_MyRank_RightGraph_EntireGraph.Opacity = 1;
            W.MyOrganization_MyRank_RightGraph_RequiredNetworkSync_StackPanel.Visibility = Visibility.Collapsed;
            W.MyOrganization_MyRank_RightGraph_NoStatisticsToPresent_StackPanel.Visibility = Visibility.Collapsed;

            var myRank = Cached_RankingData.MyRank;
            W.MyOrganization_MyRank_RightRankData_MyRank_RankValue.Text = "#{0}".SafeFormat(myRank.Rank);
            // The self card encodes time up to hours, not up to days as the main circle does, and
            // prints two decimals.
            var myRankTimeGained = myRank.TimeGainedInSeconds.EncodeTimeValueUpToHours();
            W.MyOrganization_MyRank_RightRankData_MyRank_TimeGained_Value.Text = "{0:0.00}".SafeFormat(myRankTimeGained.TimeValue);
            W.MyOrganization_MyRank_RightRankData_MyRank_TimeGained_Unit.Text = myRankTimeGained.Unit.ToString();
            W.MyOrganization_MyRank_RightRankData_MyRank_KeystrokesPredicted_Value.Text = "{0}".SafeFormat(myRank.KeystrokesPredicted);

            // Drawn here directly because Present_SelectMyRank_TabItem raises no SelectionChanged
            // when the self tab is already selected, so the tab handler would not redraw the
            // graph.
            ShowGraphData(myRank);

            // Collapsed first, so a previous sync's winner panel disappears once the user is no
            // longer first or the network has fewer than two users.
            W.MyOrganization_MyRank_RightRankData_MyRank_Winner_EntirePanel.Visibility = Visibility.Collapsed;
            if (Cached_RankingData.MyRank.Rank == 1)
            {
                if ( Cached_NetworkData!=null && Cached_NetworkData.ActiveUsers_Count>=2)
                {
                    W.MyOrganization_MyRank_RightRankData_MyRank_Winner_EntirePanel.Visibility = Visibility.Visible;

                    // Example: 2 active users leave 1 other, so the singular "colleague" and
                    // "follows" are used; 5 users leave 4, with "colleagues" and "follow".
                    var networkSizeMinusMyself = Cached_NetworkData.ActiveUsers_Count - 1;
                    W.MyOrganization_MyRank_RightRankData_MyRank_Winner_ColleaguesLabel.Text = (networkSizeMinusMyself == 1) ? "colleague" : "colleagues";
                    W.MyOrganization_MyRank_RightRankData_MyRank_Winner_FollowLabel.Text = (networkSizeMinusMyself == 1) ? "follows" : "follow";
                    W.MyOrganization_MyRank_RightRankData_MyRank_Winner_NetworkSizeMinusMyself.Text = "{0}".SafeFormat(networkSizeMinusMyself);

                    var organizationName = SyriraLicensingManager.Instance.GetLicensedEntityName().SmartAdjustText(1.3, 1, 16);
                    // A blank licensed-entity name, after SmartAdjustText, falls back to a generic
                    // phrase so the sentence still reads.
                    if (organizationName.IsNullOrEmpty())
                    {
                        organizationName = "your organization";
                    }
                    W.MyOrganization_MyRank_RightRankData_MyRank_Winner_OrganizationName.Text = organizationName;
                }
            }

            var nextRank = Cached_RankingData.NextRank;
            // A first-ranked user has nobody ahead, so the next and top tabs hide together; both
            // also hide when the next entry is missing or empty, even if a top entry exists.
            // Opacity 0 with hit testing off keeps the tab items in the control but makes them
            // unclickable.
            if (Cached_RankingData.MyRank.Rank == 1 || nextRank == null || nextRank.IsEmpty())
            {
                W.MyOrganization_MyRank_RightRankData_NextRank_EntireTabItem.Opacity = 0;
                W.MyOrganization_MyRank_RightRankData_NextRank_EntireTabItem.IsHitTestVisible = false;
                W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.Opacity = 0;
                W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.IsHitTestVisible = false;
            }
            else
            {
                W.MyOrganization_MyRank_RightRankData_NextRank_EntireTabItem.Opacity = 1;
                W.MyOrganization_MyRank_RightRankData_NextRank_EntireTabItem.IsHitTestVisible = true;
                W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.Opacity = 1;
                W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.IsHitTestVisible = true;

                W.MyOrganization_MyRank_RightRankData_NextRank_RankValue.Text = "#{0}".SafeFormat(nextRank.Rank);
                var nextRankTimeGained = nextRank.TimeGainedInSeconds.EncodeTimeValueUpToHours();
                W.MyOrganization_MyRank_RightRankData_NextRank_TimeGained_Value.Text = "{0:0.00}".SafeFormat(nextRankTimeGained.TimeValue);
                W.MyOrganization_MyRank_RightRankData_NextRank_TimeGained_Unit.Text = nextRankTimeGained.Unit.ToString();
                W.MyOrganization_MyRank_RightRankData_NextRank_KeystrokesPredicted_Value.Text = "{0}".SafeFormat(nextRank.KeystrokesPredicted);

                var topRank = Cached_RankingData.TopRank;
                // The top tab is shown only when its entry is present and non-empty; otherwise it
                // stays hidden while the next tab remains visible.
                if (Cached_RankingData.MyRank.Rank == 1 || topRank == null || topRank.IsEmpty())
                {
                    W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.Opacity = 0;
                    W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.IsHitTestVisible = false;
                }
                else
                {
                    W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.Opacity = 1;
                    W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.IsHitTestVisible = true;

                    var topRankTimeGained = topRank.TimeGainedInSeconds.EncodeTimeValueUpToHours();
                    W.MyOrganization_MyRank_RightRankData_TopRank_TimeGained_Value.Text = "{0:0.00}".SafeFormat(topRankTimeGained.TimeValue);
                    W.MyOrganization_MyRank_RightRankData_TopRank_TimeGained_Unit.Text = topRankTimeGained.Unit.ToString();
                    W.MyOrganization_MyRank_RightRankData_TopRank_KeystrokesPredicted_Value.Text = "{0}".SafeFormat(topRank.KeystrokesPredicted);
                }
            }
        }

        void Present_SelectMyRank_TabItem()
        {
            W.MyOrganization_MyRank_RightRankData_MyRank_EntireTabItem.IsSelected = true;
        }

        void WireEdgeTabBehaviour()
        {
            // The checks run in the order top, next, self, and the entry of the selected tab is
            // used; if that entry is null or empty, rankData stays null and ShowGraphData shows
            // the empty state.
            W.MyOrganization_MyRank_RightRankData_EntireTabControl.SelectionChanged += (SelectionChangedEventHandler) ((sender, args) =>
            {
                BusinessStatistixOutput_V2_RankDataEntry rankData = null;

                if (W.MyOrganization_MyRank_RightRankData_TopRank_EntireTabItem.IsSelected)
                {
                    if (Cached_RankingData.TopRank != null && !Cached_RankingData.TopRank.IsEmpty())
                    {
                        rankData = Cached_RankingData.TopRank;
                    }
                }

                if (W.MyOrganization_MyRank_RightRankData_NextRank_EntireTabItem.IsSelected)
                {
                    if (Cached_RankingData.NextRank != null && !Cached_RankingData.NextRank.IsEmpty())
                    {
                        rankData = Cached_RankingData.NextRank;
                    }
                }

                if (W.MyOrganization_MyRank_RightRankData_MyRank_EntireTabItem.IsSelected)
                {
                    if (Cached_RankingData.MyRank != null && !Cached_RankingData.MyRank.IsEmpty())
                    {
                        rankData = Cached_RankingData.MyRank;
                    }
                }
                
                ShowGraphData(rankData);
            });
        }

        void ShowGraphData(BusinessStatistixOutput_V2_RankDataEntry rankData)
        {
            // A missing entry and an entry without monthly statistics both fall to the faded
            // empty-graph state. This keeps the no-data case away from
            // FillMonthlyGraphAsMinutesGained, whose Max call needs at least one point.
            if (rankData == null || rankData.MonthlyStatistics.IsNullOrEmpty())
            {
                W.MyOrganization_MyRank_RightGraph_ActiveRankValue.Text = string.Empty;

                W.MyOrganization_MyRank_RightGraph_TitleTextBox.Opacity = 0.05;
                W.MyOrganization_MyRank_RightGraph_EntireGraph.FillEmptyGraph_MonthlyTimeGainedDataPoints(W.MyOrganization_MyRank_RightGraph_DaysBackAxis, W.MyOrganization_MyRank_RightGraph_ValueSeries);
                W.MyOrganization_MyRank_RightGraph_EntireGraph.Opacity = 0.05;
                W.MyOrganization_MyRank_RightGraph_NoStatisticsToPresent_StackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                W.MyOrganization_MyRank_RightGraph_ActiveRankValue.Text = "#{0}".SafeFormat(rankData.Rank);
                W.MyOrganization_MyRank_RightGraph_TitleTextBox.Opacity = 1;
                W.MyOrganization_MyRank_RightGraph_NoStatisticsToPresent_StackPanel.Visibility = Visibility.Collapsed;

                // Sorting by the DateTime key first means SafeLast(12) works on months in
                // chronological order.
                var statisticsData = rankData.MonthlyStatistics
                     .OrderBy(e => e.Key)
                     .SafeLast(12);

                W.MyOrganization_MyRank_RightGraph_EntireGraph.FillMonthlyGraphAsMinutesGained(W.MyOrganization_MyRank_RightGraph_DaysBackAxis, W.MyOrganization_MyRank_RightGraph_ValueSeries, W.MyOrganization_MyRank_RightGraph_TimeGainedUnitsHeader, statisticsData);
            }
        }

        internal override void WireOnClosed()
        {
        }
    }

    /// <summary>
    /// Plots monthly time-gained values onto an OxyPlot column chart with matching category labels.
    /// </summary>
    public static class MyOrganizationGraphingExtensions
    {
        /// <summary>
        /// dataPoints must hold at least one entry, since Enumerable.Max throws on an empty
        /// sequence. The series items are cleared and the axis labels replaced, so each call
        /// redraws from scratch.
        /// </summary>
        public static void FillMonthlyGraphAsMinutesGained(this Plot plot, CategoryAxis daysBack, ColumnSeries values, System.Windows.Documents.Run timeGainedHeader, IEnumerable<KeyValuePair<DateTime, int>> dataPoints)
        {
            var labels = new List<string>();

            values.Items.Clear();
            double maxBaitsGained = dataPoints.Max(e => e.Value);
            // Given the largest value, AutoAdjustTimeGainUnits writes the chosen unit into the
            // header through the callback and returns the divisor that every column is scaled by.
            maxBaitsGained.AutoAdjustTimeGainUnits(u => timeGainedHeader.Text = "({0})".SafeFormat(u), out double dividingMagnitudeBy);

            foreach (var dataPoint in dataPoints)
            {
                labels.Add(dataPoint.Key.ToFriendlyLabel_Months());
                // The int value is divided by a double, so nothing is truncated: with a divisor of
                // 60, 90 seconds plots as 1.5.
                values.Items.Add(new OxyPlot.Series.ColumnItem(dataPoint.Value / dividingMagnitudeBy));
            }
            // The label format is chosen from the unscaled maximum, not from the divided values.
            values.AdjustLabelFormatBasedOnTimeGainedInSeconds(maxBaitsGained);
                
            // Each loop pass adds one label and one column, so labels line up with columns by
            // index.
            daysBack.Labels = labels;
            plot.Opacity = 1;
            plot.InvalidatePlot(true);
        }
    }
}
