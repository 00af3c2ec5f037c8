/*
 * Binds three interface check boxes to the interface configuration and wires two learn-more
 * buttons to help pages. For the keyboard-only edition, WireOnLoaded returns at once, so the boxes
 * keep their default state and no handler or button is wired. Otherwise, stored values are loaded
 * into the boxes before any handler is attached. From then on, each tick or untick saves all three
 * values at once through UpdateInterface.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonUtilities;
using System.Windows;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface
{
    class Preferences_Interface_AdvancedSettings_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.KeyboardOnly) return;
            // Apply_DB_To_UI comes before the check-box wiring so that loading stored values does
            // not raise a save.
            Apply_DB_To_UI();
            WireAdvancedSettingsCheckBoxes();
            WireButtons();
        }

        void WireButtons()
        {
            W.Preferences_Interaction_AdvancedSettings_EnableWishfulTab_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.EnableExplorationMode);
            };

            W.Preferences_Interaction_AdvancedSettings_UserCtrlShiftArrowInsteadOfCtrlArrowForNavigation_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.AutomaticPhrasePrediction);
            };
        }

        void WireAdvancedSettingsCheckBoxes()
        {
            // Both events of every box call the same save, which copies all three values whichever
            // one changed.
            CheckBox[] checkBoxes = { W.Preferences_Interaction_AdvancedSettings_EnableWishfulTab_CheckBox,
                                      W.Preferences_Interaction_AdvancedSettings_AlwaysAcceptPredictionsUsingRightArrow,
                                      W.Preferences_Interaction_AdvancedSettings_UserCtrlShiftArrowInsteadOfCtrlArrowForNavigation_CheckBox
                                    };

            foreach (CheckBox checkBox in checkBoxes)
            {
                checkBox.Checked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };

                checkBox.Unchecked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };
            }
        }

        void Apply_UI_To_DB()
        {
            // Reads the current interface settings, overwrites only these three fields and passes
            // the object to UpdateInterface. IsChecked.Value expects each box to be true or false,
            // not null.
            var settings = ConfigManager.Instance.Interface;

            settings.EnableWishfulTabTechnology = W.Preferences_Interaction_AdvancedSettings_EnableWishfulTab_CheckBox.IsChecked.Value;
            settings.AlwaysAcceptPredictionsUsingRightArrowInGmail = W.Preferences_Interaction_AdvancedSettings_AlwaysAcceptPredictionsUsingRightArrow.IsChecked.Value;
            settings.UseControlShiftArrowInsteafOfControlArrow = W.Preferences_Interaction_AdvancedSettings_UserCtrlShiftArrowInsteadOfCtrlArrowForNavigation_CheckBox.IsChecked.Value;

            ConfigManager.Instance.UpdateInterface(settings);
        }

        void Apply_DB_To_UI()
        {
            var settings = ConfigManager.Instance.Interface;

            W.Preferences_Interaction_AdvancedSettings_EnableWishfulTab_CheckBox.IsChecked = settings.EnableWishfulTabTechnology;
            W.Preferences_Interaction_AdvancedSettings_AlwaysAcceptPredictionsUsingRightArrow.IsChecked = settings.AlwaysAcceptPredictionsUsingRightArrowInGmail;
            W.Preferences_Interaction_AdvancedSettings_UserCtrlShiftArrowInsteadOfCtrlArrowForNavigation_CheckBox.IsChecked = settings.UseControlShiftArrowInsteafOfControlArrow;
        }

        internal override void WireOnClosed() { }
    }
}
