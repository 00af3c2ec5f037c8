/*
 * Makes the dashboard show the basic-edition promotional switch panel instead of the premium one.
 * It also turns each of its three switches into a trigger that snaps back off and opens the
 * BasicToProWindow.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.UI.Controllers;
using Syrira.Applications.ControlCenter3.UI.UI.BasicToPro;
using Syrira.Applications.ControlCenter3.UI.UI.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    internal class Dashboard_ToggleSwitches_Basic_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            Wire_BasicStackPanelVisibility();
            Wire_Toggles();
        }

        void Wire_Toggles()
        {
            var toggles = new ToggleSwitch[]
            {
                W.Dashboard_Switches_SyriraBasicPromo1_Toggle,
                W.Dashboard_Switches_SyriraBasicPromo2_Toggle,
                W.Dashboard_Switches_SyriraBasicPromo3_Toggle
            };

            foreach (var toggle in toggles)
            {
                toggle.Checked += (RoutedEventHandler) ((sender, args) =>
                {
                    // Resetting the switch here keeps it from ever staying on; this raises
                    // Unchecked rather than Checked, so the handler is not re-entered. Each loop
                    // pass captures its own toggle, so every handler resets only its own switch.
                    toggle.IsChecked = false;
                    BasicToProWindow.CreateAndShowWindow(W);
                });
            }
        }

        void Wire_BasicStackPanelVisibility()
        {
            W.Dashboard_MasterSwitches_EntireSquareButton_BasicPromotionalSwitches_StackPanel.Visibility = Visibility.Visible;
            W.Dashboard_MasterSwitches_EntireSquareButton_PremiumSwitches_StackPanel.Visibility = Visibility.Collapsed;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
