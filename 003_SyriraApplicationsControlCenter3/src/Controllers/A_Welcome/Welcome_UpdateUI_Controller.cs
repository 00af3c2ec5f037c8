/*
 * Switches the main window between welcome mode and activated mode, and marks which welcome step
 * is current. Initialization picks the mode from whether the setup manager reports activation.
 * Welcome mode dims the other main tabs and makes them ignore input, shows and selects the Welcome
 * tab, collapses the Dashboard tab and the navigator, and brings the window to the front.
 * Activated mode undoes that and selects the Dashboard instead. The start controller calls
 * SwitchToActivatedMode once activation finishes, and the welcome controllers call
 * SetActiveWelcomeTab to highlight their step.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Activation;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.B_Tutorial;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.C_StartSyriraing;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome
{
    class Welcome_UpdateUI_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            // Any state other than activated leads to welcome mode, which keeps the user inside
            // the welcome flow.
            if (!SyriraSetupManager.Instance.IsSyriraActivated())
            {
                SwitchToWelcomeMode();

                return;
            }
            SwitchToActivatedMode();
        }
        internal override void WireOnLoaded()
        {

        }

        internal void SwitchToWelcomeMode()
        {
            // The Welcome tab is left out of the dimming loop, so its own opacity and hit testing
            // are never changed here.
            foreach (var item in W.MainTabControl.Items)
            {
                var tabItem = item as TabItem;
                if (tabItem == null)
                    continue;

                if (tabItem != W.MainTab_Welcome_TabItem)
                {
                    // At 0.05 opacity, with hit testing off, the other tabs stay barely visible
                    // and ignore clicks.
                    tabItem.Opacity = 0.05;
                    tabItem.IsHitTestVisible = false;
                }
            }

            W.MainTab_Welcome_TabItem.Visibility = Visibility.Visible;
            W.MainTab_Dashboard_TabItem.Visibility = Visibility.Collapsed;
            W.MainTab_Welcome_TabItem.IsSelected = true;
            W.Navigator_EntireStackPanel.Visibility = Visibility.Collapsed;

            W.BringToFront();
        }

        /// <summary>
        /// Every tab except Welcome is restored to full opacity with hit testing on, whatever state
        /// it had before. The Welcome tab is collapsed rather than dimmed.
        /// </summary>
        internal void SwitchToActivatedMode()
        {
            foreach (var item in W.MainTabControl.Items)
            {
                var tabItem = item as TabItem;
                if (tabItem == null)
                    continue;

                if (tabItem != W.MainTab_Welcome_TabItem)
                {
                    tabItem.Opacity = 1;
                    tabItem.IsHitTestVisible = true;
                }
            }

            W.MainTab_Welcome_TabItem.Visibility = Visibility.Collapsed;
            W.MainTab_Dashboard_TabItem.Visibility = Visibility.Visible;
            W.Navigator_EntireStackPanel.Visibility = Visibility.Visible;

            W.MainTab_Dashboard_TabItem.IsSelected = true;
        }

        /// <summary>
        /// Exactly one welcome step is highlighted and selected, and all the others drop to 0.1
        /// opacity and ignore input. If activeTabItem is not among the tab control's items, every
        /// step is dimmed and this method selects none.
        /// </summary>
        internal void SetActiveWelcomeTab(TabItem activeTabItem)
        {
            // This tab control holds every welcome step, including the start step that the start
            // controller passes in.
            foreach (var item in W.Welcome_PredictionProfile_EntireTabControl.Items)
            {
                var tabItem = item as TabItem;
                if (tabItem == null)
                    continue;

                if (tabItem != activeTabItem)
                {
                    tabItem.Opacity = 0.1;
                    tabItem.IsHitTestVisible = false;
                }
                else
                {
                    tabItem.Opacity = 1;
                    tabItem.IsHitTestVisible = true;
                    tabItem.IsSelected = true;
                }
            }
        }
        internal override void WireOnClosed()
        {
        }
    }
}
