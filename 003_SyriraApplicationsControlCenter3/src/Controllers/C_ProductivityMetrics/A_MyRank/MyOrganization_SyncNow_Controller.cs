/*
 * Lets the user start an on-demand network sync from four buttons and mirrors its progress on the
 * main circle's sync button. The sync manager's progress, completion and error events each update
 * the view through W.CrossThreadExecute. Progress disables the button and swaps its underline for
 * a progress bar, completion restores both, and an error opens an info dialog.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.A_MyRank;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.A_MyRank
{
    internal class MyOrganization_SyncNow_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            WireSyncGraphics();
            // The first three buttons sit in the rank view itself, and each requests the same sync
            // with the same argument.
            W.MyOrganization_MyRank_MainCircle_SyncNow_Button.Click += (sender, args) => { NetworkSyncManager.Instance.SyncOnDemand(true); };
            W.MyOrganization_MyRank_RightGraph_RequiredNetworkSync_SyncNow_Button.Click += (sender, args) => { NetworkSyncManager.Instance.SyncOnDemand(true); };
            W.MyOrganization_MyRank_RightRankData_RequiredNetworkSync_SyncNow_Button.Click += (sender, args) => { NetworkSyncManager.Instance.SyncOnDemand(true); };
            // This button lives on another view, so it switches to the rank tab first, where the
            // progress and the refreshed rank appear.
            W.MyOrganization_NetworkStatistics_RequiredNetworkSync_SyncNow_Button.Click += (sender, args) => { W.ProductivityMetrics_MyRank_TabItem.IsSelected = true; NetworkSyncManager.Instance.SyncOnDemand(true); };
        }

        void WireSyncGraphics()
        {
            NetworkSyncManager.Instance.OnSyncProgress += value =>
                W.CrossThreadExecute(() =>
                {
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.Opacity = 0.7;
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.Content = "Syncing...";
                    // Hit testing is turned off while syncing, so the main button cannot start
                    // another sync mid-progress; the other three buttons are not blocked here.
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.IsHitTestVisible = false;
                    // The visibility checks write only when a change is needed, since this handler
                    // runs on every progress report.
                    if (W.MyOrganization_MyRank_MainCircle_SyncNow_Underline.Visibility == Visibility.Visible)
                    {
                        W.MyOrganization_MyRank_MainCircle_SyncNow_Underline.Visibility = Visibility.Hidden;
                    }
                    W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Value = value;
                    if (W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Visibility != Visibility.Visible)
                    {
                        W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Visibility = Visibility.Visible;
                    }
                });

            NetworkSyncManager.Instance.OnSyncCompleted += () =>
                W.CrossThreadExecute(() =>
                {
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.Opacity = 1;
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.Content = "Sync Now";
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Button.IsHitTestVisible = true;
                    // Progress is reset to 0 so the next sync starts its bar from empty.
                    W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Value = 0;
                    W.MyOrganization_MyRank_MainCircle_SyncNow_Underline.Visibility = Visibility.Visible;
                    W.MyOrganization_MyRank_MainCircle_SyncNow_ProgressBar.Visibility = Visibility.Hidden;
                });


            NetworkSyncManager.Instance.OnDemandSyncError += err => W.CrossThreadExecute(() => InfoDialogWindow.Info(err));
        }

        internal override void WireOnClosed()
        {
        }
    }
}
