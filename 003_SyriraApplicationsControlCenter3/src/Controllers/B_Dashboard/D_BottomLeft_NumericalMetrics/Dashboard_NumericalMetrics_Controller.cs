/*
 * Shows three overall typing figures on the dashboard and turns four square buttons into shortcuts
 * to the matching personal-metrics tabs. The figures are read from PersonalStatisticsManager's
 * Dashboard once on load and again on every StatisticsUpdated event, marshalled through
 * CrossThreadExecute. Each shortcut first requests an on-demand statistics sync and then selects
 * its target tab chain.
 */
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard.D_BottomLeft_NumericalMetrics
{
    class Dashboard_NumericalMetrics_Controller : AbsMainWindowController
    {
        #region [R1] External API

        internal override void WireOnInitialization() { }

        internal override void WireOnLoaded()
        {
            Wire_StatisticsUpdated();
            Wire_Buttons();

            Sync_NumericalMetrics();
        }

        void Wire_StatisticsUpdated()
        {
            PersonalStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(Sync_NumericalMetrics); };
        }

        internal override void WireOnClosed() { }

        #endregion



        #region [R1] Implementation

        /// <summary>
        /// Efficiency is shown with two decimals and a percent sign, so 87.456 becomes "87.46%".
        /// Predicted keystrokes are shown unformatted, and words per minute get two decimals.
        /// </summary>
        void Sync_NumericalMetrics()
        {
            var dashboard = PersonalStatisticsManager.Instance.Dashboard;

            W.Dashboard_OverallMetrics_TypingEfficiency_Value.Text = "{0:0.00}%".SafeFormat(dashboard.TypingEfficiency);
            W.Dashboard_OverallMetrics_KeystrokesPredicted_Value.Text = "{0}".SafeFormat(dashboard.KeystrokesPredicted);
            W.Dashboard_OverallMetrics_WordsPerMinute_Value.Text = "{0:0.00}".SafeFormat(dashboard.WordsPerMinute);
        }




        void Wire_Buttons()
        {
            W.Dashboard_AggregatedTimeGained_EntireSquareButton.Click += (sender, args) => { RefreshStatisticsAndShowPersonMetricTabItem(W.PersonalMetrics_EdgeMetrics_TimeGained_TabItem); };
            W.Dashboard_OverallMetrics_TypingEfficiency_Button.Click += (sender, args) => { RefreshStatisticsAndShowPersonMetricTabItem(W.PersonalMetrics_EdgeMetrics_TypingEfficiency_TabItem); };
            W.Dashboard_OverallMetrics_KeystrokesPredicted_Button.Click += (sender, args) => { RefreshStatisticsAndShowPersonMetricTabItem(W.PersonalMetrics_EdgeMetrics_KeystrokesPredicted_TabItem); };
            W.Dashboard_OverallMetrics_WordsPerMinute_Button.Click += (sender, args) => { RefreshStatisticsAndShowPersonMetricTabItem(W.PersonalMetrics_EdgeMetrics_WordsPerMinute_TabItem); };
        }

        /// <summary>
        /// The given metric tab is selected before the personal-metrics tab and the main
        /// productivity tab, so the main tab opens on the requested metric.
        /// </summary>
        void RefreshStatisticsAndShowPersonMetricTabItem(TabItem tabItem)
        {
            PersonalStatisticsManager.Instance.OnDemandSync();

            tabItem.IsSelected = true;
            W.ProductivityMetrics_PersonalMetrics_TabItem.IsSelected = true;
            W.MainTab_ProductivityMetrics_TabItem.IsSelected = true;
        }

        #endregion
    }
}
