/*
 * Drives the dashboard's center circle. The upper part shows total time gained and the gain over
 * the last 30 days; the lower part shows a rank with the licensed entity name in the
 * IDGULP_PERSONAL edition, or a user level in other editions. The whole panel stays collapsed from
 * initialization until the first SyncCenterCircle on load makes it visible. Updates from the
 * statistics and licensing managers pass through CrossThreadExecute before any control is touched.
 * Both buttons jump to the matching productivity-metrics tabs, and the user-metrics button also
 * requests a fresh statistics sync.
 */
using System;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Corpus.Common;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard.C_CenterCircle
{
    class Dashboard_CenterCircle_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            W.Dashboard_CenterCircle_EntireStackPanel.Visibility = Visibility.Collapsed;
        }

        internal override void WireOnLoaded()
        {
            WireExternalTriggersToUpdateCenterCircle();
            WireCenterCircleButtonClick();

            SyncCenterCircle();
        }

        void WireExternalTriggersToUpdateCenterCircle()
        {
            // Personal statistics touch the upper time element, and the user level in editions
            // that show it; the rank element waits for network or licensing events.
            PersonalStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(SyncCenterCircle_UpperElement_TimeGained); };


            // The edition is read once, at wiring time, and the handlers chosen here stay
            // subscribed for the controller's lifetime.
            if (ConfigManager.Instance.Edition == SyriraEditionType.IDGULP_PERSONAL)
            {
                NetworkStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(SyncCenterCircle); };
                SyriraLicensingManager.Instance.SyncedLicensingData += () => { W.CrossThreadExecute(SyncCenterCircle); };
            }
            else
            {
                PersonalStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(SyncCenterCircle_SyriraerLevel); };
            }
        }

        void WireCenterCircleButtonClick()
        {
            // Requests a statistics sync, then selects the sub-tab first, then its parent, then
            // the main tab, so the main tab opens already showing time-gained metrics.
            W.Dashboard_CenterCircle_UserMetrics_Button.Click += (sender, args) =>
            {
                PersonalStatisticsManager.Instance.OnDemandSync();
                W.PersonalMetrics_EdgeMetrics_TimeGained_TabItem.IsSelected = true;
                W.ProductivityMetrics_PersonalMetrics_TabItem.IsSelected = true;
                W.MainTab_ProductivityMetrics_TabItem.IsSelected = true;
            };


            if (ConfigManager.Instance.Edition == SyriraEditionType.IDGULP_PERSONAL)
            {
                // Only the personal edition gets a rank button handler; marking the event handled
                // stops the click from reaching enclosing elements on the routed path.
                W.Dashboard_CenterCircle_MyRank_Button.Click += (sender, args) =>
                {
                    W.ProductivityMetrics_MyRank_TabItem.IsSelected = true;
                    W.MainTab_ProductivityMetrics_TabItem.IsSelected = true;
                    args.Handled = true;
                };
            }
        }

        void SyncCenterCircle()
        {
            W.Dashboard_CenterCircle_EntireStackPanel.Visibility = Visibility.Visible;
            SyncCenterCircle_UpperElement_TimeGained();
            SyncCenterCircle_LowerElement_UserAchievementData();
        }

        /// <summary>
        /// Each amount becomes a value and unit pair through EncodeTimeValueUpToHours and is shown
        /// with two decimals. The unit is upper-cased for the main figure and lower-cased for the
        /// monthly one.
        /// </summary>
        void SyncCenterCircle_UpperElement_TimeGained()
        {
            var dashboard = PersonalStatisticsManager.Instance.Dashboard;

            var entireAmount = dashboard.TimeGainedInSeconds.EncodeTimeValueUpToHours();
            W.Dashboard_CenterCircle_MainTimeGained_Value.Text = "{0:0.00}".SafeFormat(entireAmount.TimeValue);
            W.Dashboard_CenterCircle_MainTimeGained_Unit.Text = $"{entireAmount.Unit}".ToUpper();
            // Every sync resets the size to 22, so a later switch away from seconds undoes the
            // smaller size of 21 set below.
            W.Dashboard_CenterCircle_MainTimeGained_UnitAndGained.FontSize = 22;

            if (entireAmount.Unit == TimeUnit.Seconds)
                W.Dashboard_CenterCircle_MainTimeGained_UnitAndGained.FontSize = 21;


            var lastMonthAmount = dashboard.TimeGainedLast30DaysInSeconds.EncodeTimeValueUpToHours();
            W.Dashboard_CenterCircle_LastMonthGain_Value.Text = "(+{0:0.00}".SafeFormat(lastMonthAmount.TimeValue);
            W.Dashboard_CenterCircle_LastMonthGain_Unit.Text = $"{lastMonthAmount.Unit}".ToLower();

            // With no time gained at all, the monthly figure is overwritten with a bare "(+0"
            // instead of the formatted "(+0.00".
            if (dashboard.TimeGainedInSeconds == 0)
                W.Dashboard_CenterCircle_LastMonthGain_Value.Text = "(+0";
        }

        /// <summary>
        /// Chooses the lower element by edition: rank for IDGULP_PERSONAL, level otherwise. Each
        /// path shows its own button and collapses the other.
        /// </summary>
        void SyncCenterCircle_LowerElement_UserAchievementData()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.IDGULP_PERSONAL)
            {
                SyncCenterCircle_MyRank();
                return;
            }

            SyncCenterCircle_SyriraerLevel();
        }

        void SyncCenterCircle_SyriraerLevel()
        {
            var dashboard = PersonalStatisticsManager.Instance.Dashboard;

            W.Dashboard_CenterCircle_MyRank_Button.Visibility = Visibility.Collapsed;
            W.Dashboard_CenterCircle_SyriraerLevel_Button.Visibility = Visibility.Visible;
            W.Dashboard_CenterCircle_SyriraerLevel_Button_LevelValue.Text = "#{0}".SafeFormat(dashboard.SyriraerLevel_LevelValue);
        }

        /// <summary>
        /// Three guards run in order: no available data, no last sync, and missing or empty ranking
        /// data. Each one collapses both buttons and leaves the circle without a lower element.
        /// </summary>
        void SyncCenterCircle_MyRank()
        {
            if (NetworkStatisticsManager.Instance.IsDataAvailable() == false)
            {
                HideRankData();
                return;
            }

            var lastSync = NetworkStatisticsManager.Instance.LastSync();
            if (lastSync == null)
            {
                HideRankData();
                return;
            }


            var rankData = NetworkStatisticsManager.Instance.RankingData();
            if (rankData == null || rankData.HasEmptyData())
            {
                HideRankData();
                return;
            }

            {
                var licensedEntityName = SyriraLicensingManager.Instance.GetLicensedEntityName();
                var adjustedEntityName = SmartTextLengthPresentationServices.SmartAdjustText(licensedEntityName, 1.3, 1, 16);

                W.Dashboard_CenterCircle_SyriraerLevel_Button.Visibility = Visibility.Collapsed;
                W.Dashboard_CenterCircle_MyRank_Button.Visibility = Visibility.Visible;
                // The rank is shown with a leading "#", for example rank 7 appears as "#7".
                W.Dashboard_CenterCircle_MyRank_Button_RankValue.Text = "#{0}".SafeFormat(rankData.MyRank.Rank);
                W.Dashboard_CenterCircle_MyRank_Button_OrganizationName.Text = adjustedEntityName;
            }
        }

        /// <summary>
        /// Collapses both lower buttons; the time part above is left as it is.
        /// </summary>
        void HideRankData()
        {
            W.Dashboard_CenterCircle_MyRank_Button.Visibility = Visibility.Collapsed;
            W.Dashboard_CenterCircle_SyriraerLevel_Button.Visibility = Visibility.Collapsed;
        }

        internal override void WireOnClosed() { }
    }
}
