/*
 * Connects the tray icon and its context menu to the main window `W` and to the configuration
 * singleton. All handlers are attached in `WireOnLoaded`. Left-clicking the icon or choosing an
 * open item shows the window. Edition decides whether the two toggle items appear. The toggles
 * flip configuration flags, persist them and refresh their labels. Closing the window is normally
 * turned into hiding it, unless a shared flag lets the `Closing` handler pass the close through.
 * The icon image is recomputed from edition and the predictive-typing switch.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonUtilities;
using System.Windows;
using System.Windows.Input;

namespace Syrira.Applications.ControlCenter3.UI.Controllers._01_Tray
{
    internal class Tray_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Toggle labels: "Pause" while the feature is on, "Activate" while it is off.
        /// </summary>
        private const string Pause_Token = "Pause";
        private const string Activate_Token = "Activate";

        /// <summary>
        /// Read by the `Closing` handler: true lets the window really close, false turns closing
        /// into hiding. Most key presses and every mouse release inside the window reset it to
        /// false, so a stale true does not outlive unrelated input.
        /// </summary>
        private bool UserExplicitlyWantsToCloseControlCenter { get; set; }

        internal override void WireOnInitialization()
        {
        }

        internal void CloseControlCenter()
        {
            // Set before `Close` so the `Closing` handler does not cancel and hide instead.
            UserExplicitlyWantsToCloseControlCenter = true;
            W.Close();
        }

        internal override void WireOnLoaded()
        {
            Wire_HidingAndClosingWindow();
            Wire_OpenControlCenter();
            Wire_UpdateToggleTextBoxes();
            // Sets the starting icon; after this only the predictive-typing toggle resyncs it.
            SyncTrayIcon();
        }

        private void Wire_UpdateToggleTextBoxes()
        {
            W.Tray_LaunchTelneren_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
            {
                SyriraExecutableLauncher.Instance.LaunchTelneRen();
            };
            // Regular edition collapses both toggle items and attaches none of their handlers.
            if (ConfigManager.Instance.Edition == SyriraEditionType.Regular)
            {
                W.Tray_SyriraAnywhereToggle_MenuItem.Visibility = Visibility.Collapsed;
                W.Tray_PredictiveTypingToggle_MenuItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Labels are refreshed on each right-click so they match configuration changed
                // elsewhere before the menu appears.
                W.Tray_EntireContextMenu.TrayRightMouseUp += delegate (object sender, RoutedEventArgs args)
                {
                    W.Tray_SyriraAnywhereToggle_MenuItem_PauseActivateTextBlock.Text = (ConfigManager.Instance.Anywhere.Anywhere_IsSyriraAnywhereEnabled ? Pause_Token : Activate_Token);
                    W.Tray_PredictiveTypingToggle_MenuItem_PauseActivateTextBlock.Text = (ConfigManager.Instance.Master.Dashboard_MasterSwitch_PredictiveTyping ? Pause_Token : Activate_Token);
                };

                W.Tray_SyriraAnywhereToggle_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
                {
                    var c = ConfigManager.Instance.Anywhere;
                    // Example: enabled true becomes false, the label then reads "Activate", and
                    // the changed object is passed to `UpdateAnywhere`.
                    c.Anywhere_IsSyriraAnywhereEnabled = !c.Anywhere_IsSyriraAnywhereEnabled;
                    W.Tray_SyriraAnywhereToggle_MenuItem_PauseActivateTextBlock.Text = (ConfigManager.Instance.Anywhere.Anywhere_IsSyriraAnywhereEnabled ? Pause_Token : Activate_Token);
                    ConfigManager.Instance.UpdateAnywhere(c, true);
                };

                W.Tray_PredictiveTypingToggle_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
                {
                    var c = ConfigManager.Instance.Master;
                    c.Dashboard_MasterSwitch_PredictiveTyping = !c.Dashboard_MasterSwitch_PredictiveTyping;
                    W.Tray_PredictiveTypingToggle_MenuItem_PauseActivateTextBlock.Text = (ConfigManager.Instance.Master.Dashboard_MasterSwitch_PredictiveTyping ? Pause_Token : Activate_Token);
                    ConfigManager.Instance.UpdateMaster(c, true);

                    // Only this toggle resyncs the icon, because `SyncTrayIcon` depends on the
                    // predictive-typing switch and edition alone.
                    SyncTrayIcon();
                };
            }
        }

        internal void SyncTrayIcon()
        {
            // Four icons: Business edition uses the Business pair and every other edition the
            // Regular pair, then the predictive-typing switch picks Active or Disabled.
            if (ConfigManager.Instance.Edition == SyriraEditionType.Business)
            {
                if (ConfigManager.Instance.Master.Dashboard_MasterSwitch_PredictiveTyping)
                {
                    W.Tray_EntireContextMenu.IconSource = W.Tray_Business_Active_IconSource.Source;
                }
                else
                {
                    W.Tray_EntireContextMenu.IconSource = W.Tray_Business_Disabled_IconSource.Source;
                }
            }
            else if (ConfigManager.Instance.Master.Dashboard_MasterSwitch_PredictiveTyping)
            {
                W.Tray_EntireContextMenu.IconSource = W.Tray_Regular_Active_IconSource.Source;
            }
            else
            {
                W.Tray_EntireContextMenu.IconSource = W.Tray_Regular_Disabled_IconSource.Source;
            }
        }
        
        private void Wire_OpenControlCenter()
        {
            W.Tray_EntireContextMenu.TrayLeftMouseUp += delegate(object sender, RoutedEventArgs args)
            {
                W.BringToFront();
            };

            W.Tray_OpenControlCenter_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
            {
                W.BringToFront();
            };

            W.Tray_OpenPreferences_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
            {
                // The tab is selected before showing so the window opens on Preferences.
                W.MainTab_Preferences_TabItem.IsSelected = true;
                W.BringToFront();
            };
        }

        private void Wire_HidingAndClosingWindow()
        {
            W.PreviewKeyDown += delegate (object sender, KeyEventArgs args)
            {
                // Ctrl+Shift+N, checked with the left modifier keys only, requests an on-demand
                // notifications cycle and leaves the close flag unchanged.
                if (args.Key == Key.N && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift))
                {
                    Notifications_Scheduler_Manager.Instance.RequestOnDemandNotificationsCycle();
                }
                else if (args.Key == Key.System && (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)))
                {
                    // WPF reports Alt key combinations as `Key.System`, so for example Alt+F4 sets
                    // the flag and the window truly closes.
                    UserExplicitlyWantsToCloseControlCenter = true;
                }
                else
                {
                    // Any other key clears the flag, cancelling an earlier Alt press.
                    UserExplicitlyWantsToCloseControlCenter = false;
                }
            };
            W.PreviewMouseUp += delegate (object sender, MouseButtonEventArgs args)
            {
                // Any mouse button release inside the window also clears the flag.
                UserExplicitlyWantsToCloseControlCenter = false;
            };

            W.Closing += delegate (object sender, System.ComponentModel.CancelEventArgs args)
            {
                if (!UserExplicitlyWantsToCloseControlCenter)
                {
                    // Cancelling and hiding keeps the process and tray icon alive, so the tray
                    // items can show the window again.
                    args.Cancel = true;
                    W.Hide();
                }
            };

            W.Tray_Exit_MenuItem.Click += delegate (object sender, RoutedEventArgs args)
            {
                // Same sequence as `CloseControlCenter`: the flag must be set before `Close` for
                // the exit to succeed.
                UserExplicitlyWantsToCloseControlCenter = true;
                W.Close();
            };
        }

        internal override void WireOnClosed()
        {
        }
    }
}
