/*
 * Chooses what the dashboard's center circle shows: a welcome panel with a launcher button while
 * no time has been gained yet, otherwise the user-metrics panel. SyncPresentation makes the choice
 * once on load and again on every statistics update. The launcher button's click handler is kept
 * in a field so each refresh can swap it instead of stacking another one.
 */
using System.Diagnostics;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    internal class Dashboard_YourAllSet_Controller : AbsMainWindowController
    {
        /// <summary>
        /// The handler currently attached to the launcher button, or null before the welcome panel
        /// is first shown; the exact delegate is needed to detach it later.
        /// </summary>
        RoutedEventHandler mLauncherClickHandler;

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            SyncPresentation();
            WireSyncOnChanges();
        }

        void WireSyncOnChanges()
        {
            // Subscribed once per load; each update reruns SyncPresentation through
            // W.CrossThreadExecute.
            PersonalStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(()=>
            { 
                SyncPresentation();
            });};
        }

        void SyncPresentation()
        {
            if (HasTheUserNeverUsedSyrira())
            {
                ShowYourAllSetInMainCircle();
            }
            else
            {
                ShowUserMetricsInMainCircle();
            }
        }

        /// <summary>
        /// A missing dashboard record and a record with zero seconds gained both count as no use;
        /// any nonzero value shows the metrics panel.
        /// </summary>
        bool HasTheUserNeverUsedSyrira()
        {
            if (PersonalStatisticsManager.Instance.Dashboard == null)
            {
                return true;
            }

            if (PersonalStatisticsManager.Instance.Dashboard.TimeGainedInSeconds == 0)
            {
                return true;
            }

            return false;
        }

        void ShowUserMetricsInMainCircle()
        {
            W.Dashboard_CenterCircle_UserMetrics_Button.Visibility = Visibility.Visible;
            W.Dashboard_CenterCircle_YourAllSet_Button.Visibility = Visibility.Collapsed;
        }

        void ShowYourAllSetInMainCircle()
        {
            W.Dashboard_CenterCircle_UserMetrics_Button.Visibility = Visibility.Collapsed;
            W.Dashboard_CenterCircle_YourAllSet_Button.Visibility = Visibility.Visible;
            if (ConfigManager.Instance.Edition == SyriraEditionType.Basic)
            {
                W.Dashboard_CenterCircle_YourAllSet_OpenApplicationText.Text = "Open Telneren and start typing";
            }
            else
            {
                W.Dashboard_CenterCircle_YourAllSet_OpenApplicationText.Text = "Open an application and start typing";
            }

            // Without detaching first, each statistics update would add another handler, and one
            // click would start a launch once per refresh.
            if (mLauncherClickHandler != null)
            {
                W.Dashboard_CenterCircle_YourAllSet_LauncherButton.Click -= mLauncherClickHandler;
            }

            // Word is offered only outside the basic edition and only when it is installed. Every
            // other case falls back to Telneren.
            if (ConfigManager.Instance.Edition != SyriraEditionType.Basic && SyriraMetadataFinder.Instance.Apps_IsWordInstalled())
            {
                W.Dashboard_CenterCircle_YourAllSet_LauncherButton.Content = "Launch Microsoft Word";
                mLauncherClickHandler = (sender, args) =>
                    Process.Start("winword");
            }
            else
            {
                W.Dashboard_CenterCircle_YourAllSet_LauncherButton.Content = "Launch Telneren";
                mLauncherClickHandler = (sender, args) =>
                    SyriraExecutableLauncher.Instance.LaunchTelneRen();
            }
            // Attached after both branches, so exactly one launcher handler is live whichever
            // branch ran.
            W.Dashboard_CenterCircle_YourAllSet_LauncherButton.Click += mLauncherClickHandler;
        }

        internal override void WireOnClosed()
        {

        }
    }
}
