/*
 * Controls three toggle buttons that choose which keys accept predictions: Tab, Enter and Right
 * Arrow. It keeps at least one of them on and dims the label and keyboard image of any toggle that
 * is off. On load, the opacity handlers are attached first, then stored values are applied, then
 * the handlers that enforce the at-least-one rule and save. Each toggle therefore carries two
 * Checked and two Unchecked handlers, and WPF runs them in the order they were added. Saving
 * writes all three flags through UpdateInterface.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface
{
    class Preferences_Interface_KeyboardSettings_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            // Opacity handlers go on before Apply_DB_To_UI, so a toggle whose stored value differs
            // from its current state is dimmed or brightened as it loads. The saving handlers come
            // after, so loading does not start a save.
            WireKeyboardImageOpacity();
            Apply_DB_To_UI();
            WireToggleButtons();
        }

        void WireKeyboardImageOpacity()
        {
            // Checked shows the label and image at full opacity. Unchecked fades the label to 0.25
            // and the image further, to 0.15. The same pattern repeats for Enter and Right Arrow
            // below.
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton.Checked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton_TextBlock.Opacity = 1;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton_KeyboardImage.Opacity = 1;
            };
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton.Unchecked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton_TextBlock.Opacity = 0.25;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton_KeyboardImage.Opacity = 0.15;
            };

            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton.Checked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton_TextBlock.Opacity = 1;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton_KeyboardImage.Opacity = 1;
            };
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton.Unchecked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton_TextBlock.Opacity = 0.25;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton_KeyboardImage.Opacity = 0.15;
            };

            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton.Checked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton_TextBlock.Opacity = 1;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton_KeyboardImage.Opacity = 1;
            };
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton.Unchecked += (sender, args) =>
            {
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton_TextBlock.Opacity = 0.25;
                W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton_KeyboardImage.Opacity = 0.15;
            };
        }

        void Apply_DB_To_UI()
        {
            var settings = ConfigManager.Instance.Interface;

            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton.IsChecked = settings.AcceptPredictions_UsingTabKey;
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton.IsChecked = settings.AcceptPredictions_UsingEnterKey;
            W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton.IsChecked = settings.AcceptPredictions_UsingRightArrowKey;
        }

        void WireToggleButtons()
        {
            // Each event first enforces the at-least-one rule and then saves, so a save made from
            // these handlers never stores all three flags as false.
            ToggleButton[] toggles = { W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton,
                                       W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton,
                                       W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton
                                     };

            foreach (ToggleButton toggle in toggles)
            {
                toggle.Checked += (sender, args) =>
                {
                    EnsureOneToggleIsSelected(toggle);
                    Apply_UI_To_DB();
                };

                toggle.Unchecked += (sender, args) =>
                {
                    EnsureOneToggleIsSelected(toggle);
                    Apply_UI_To_DB();
                };
            }
        }

        /// <summary>
        /// Acts only when all three toggles are off. That can only follow an Unchecked event, since
        /// a toggle that raised Checked is itself on. The clicked toggle stays off, and the next
        /// one in the cycle Tab, Enter, Right Arrow, Tab is switched on instead.
        /// </summary>
        void EnsureOneToggleIsSelected(ToggleButton currentlyClickedToggle)
        {
            // make sure at least one of the 3 options is always clicked
            ToggleButton toggle1 = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton;
            ToggleButton toggle2 = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton;
            ToggleButton toggle3 = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton;

            if (!toggle1.IsChecked.Value && !toggle2.IsChecked.Value && !toggle3.IsChecked.Value)
            {
                // Example: Tab and Enter are off and the user turns off Right Arrow, so the third
                // branch sets Tab on. That raises Tab's Checked handlers, which brighten it and
                // save, before the outer handler saves again.
                if (toggle1 == currentlyClickedToggle)
                {
                    toggle2.IsChecked = true; 
                }
                else if (toggle2 == currentlyClickedToggle)
                {
                    toggle3.IsChecked = true;
                }
                else if (toggle3 == currentlyClickedToggle)
                {
                    toggle1.IsChecked = true; ;
                }
            }
        }

        void Apply_UI_To_DB()
        {
            // Overwrites the three key flags on the current interface settings and hands them to
            // UpdateInterface. Other fields go back with the values read here.
            var settings = ConfigManager.Instance.Interface;

            settings.AcceptPredictions_UsingTabKey = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingTAB_ToggleButton.IsChecked.Value;
            settings.AcceptPredictions_UsingEnterKey = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingENTER_ToggleButton.IsChecked.Value;
            settings.AcceptPredictions_UsingRightArrowKey = W.Preferences_Interaction_KeyboardSettings_AcceptPredictionsUsingRIGHTARROW_ToggleButton.IsChecked.Value;

            ConfigManager.Instance.UpdateInterface(settings);
        }
        internal override void WireOnClosed() { }
    }
}
