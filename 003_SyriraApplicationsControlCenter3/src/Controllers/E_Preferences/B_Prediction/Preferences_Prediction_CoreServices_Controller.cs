/*
 * Wires three core prediction toggles to boolean fields of the master configuration, in every
 * edition. WireToggle sets each toggle from its reader, styles its state text, and then hooks
 * Checked and Unchecked to restyle the toggle and call the shared Apply_UI_To_DB. Apply_UI_To_DB
 * copies the toggles back and saves the master configuration. Setting IsChecked before the
 * handlers are attached keeps the initial load from saving.
 */
#region Usings

using Syrira.Infra.CommonUtilities;

using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.B_Prediction
{
    internal class Preferences_Prediction_CoreServices_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            return;
        }

        internal override void WireOnLoaded()
        {
            WireToggle(W.Preferences_Prediction_CorePredictionServices_TextPrediction_Toggle
                    , () => ConfigManager.Instance.Master.Prediction_CoreServices_TextPrediction
                    , Apply_UI_To_DB);
            WireToggle(W.Preferences_Prediction_CorePredictionServices_SpellingCorrection_Toggle
                    , () => ConfigManager.Instance.Master.Prediction_CoreServices_SpellingCorrection
                    , Apply_UI_To_DB);
            WireToggle(W.Preferences_Prediction_CorePredictionServices_MultiWordPrediction_Toggle
                    , () => ConfigManager.Instance.Master.Prediction_CoreServices_MultiWordPrediction
                    , Apply_UI_To_DB);
        }


        /// <summary>
        /// Each call writes the toggles from the UI, whichever one changed. In the VillagesEdition
        /// the multi-word field is left as stored, so that toggle can change on screen, but the
        /// change is not saved.
        /// </summary>
        private void Apply_UI_To_DB()
        {
            // configuration variables
            var master = ConfigManager.Instance.Master;

            // update settings
            master.Prediction_CoreServices_TextPrediction = W.Preferences_Prediction_CorePredictionServices_TextPrediction_Toggle.IsChecked.Value;
            master.Prediction_CoreServices_SpellingCorrection = W.Preferences_Prediction_CorePredictionServices_SpellingCorrection_Toggle.IsChecked.Value;

            // the villages edition can't control this toggle
            if(ConfigManager.Instance.Edition != SyriraEditionType.VillagesEdition)
                master.Prediction_CoreServices_MultiWordPrediction = W.Preferences_Prediction_CorePredictionServices_MultiWordPrediction_Toggle.IsChecked.Value;

            // update master configuration
            ConfigManager.Instance.UpdateMaster(master);
        }


        /// <summary>
        /// reader is called only once, at wiring time, so later configuration changes don't move
        /// the toggle. On each event, updater runs after the state text has been restyled.
        /// </summary>
        private void WireToggle(ToggleButton toggle
            , Func<bool> reader, Action updater)
        {
            toggle.IsChecked = reader();

            SetToggleState(toggle, toggle.IsChecked.Value);

            toggle.Checked += (sender, args) =>
            {
                SetToggleState(toggle, true);
                updater();
            };

            toggle.Unchecked += (sender, args) =>
            {
                SetToggleState(toggle, false);
                updater();
            };
        }


        /// <summary>
        /// Expects a fixed content shape: a two-child StackPanel whose second child is a two-child
        /// StackPanel whose second child is a TextBlock. On any other shape it returns silently and
        /// leaves the toggle unstyled. Active text is shown at full opacity and Disabled at half.
        /// </summary>
        private static void SetToggleState(ToggleButton toggle, bool isActive)
        {
            // try to get the toggle content
            if (!(toggle.Content is StackPanel content))
                return;
            if (content.Children.Count != 2)
                return;
            if (!(content.Children[1] is StackPanel title_and_state))
                return;
            if (title_and_state.Children.Count != 2)
                return;
            if (!(title_and_state.Children[1] is TextBlock state_tb))
                return;

            // set opacity
            state_tb.Text = isActive ? "Active" : "Disabled";
            state_tb.Opacity = isActive ? 1 : 0.5;
        }


        internal override void WireOnClosed()
        {
            return;
        }
    }
}
