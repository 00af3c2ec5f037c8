/*
 * Binds three interactivity toggles to the single active profile ID stored in the master
 * configuration. On load, the toggles are set from the stored ID and passed to
 * TogglesSingleSelector.Create, and then each toggle gets Checked and Unchecked handlers that
 * derive a profile from the toggles and save it. The toggles are filled before the save handlers
 * exist, so loading does not save. The VillagesEdition skips the page entirely.
 */
#region Usings

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonUtilities;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.B_Prediction
{
    internal class Preferences_Prediction_PredictionInteractivity_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            return;
        }

        /// <summary>
        /// Set once in WireSingleToggleSelection, after Apply_DB_To_UI has filled the toggles.
        /// </summary>
        private TogglesSingleSelector TogglesSelector { get; set; }

        internal override void WireOnLoaded()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.VillagesEdition)
                return;

            Apply_DB_To_UI();
            WireSingleToggleSelection();
            WireToggleCheckedBehaviour();
        }

        private void WireToggleCheckedBehaviour()
        {
            var toggles = new ToggleButton[]
            {
                W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle
                , W.Preferences_Prediction_PredictionInteractivity_FastTypist_Toggle
                , W.Preferences_Prediction_PredictionInteractivity_UltraFastTypist_Toggle
            };

            foreach (var toggle in toggles)
            {
                toggle.Checked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };

                toggle.Unchecked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };
            }
        }

        private void WireSingleToggleSelection()
        {
            TogglesSelector = TogglesSingleSelector.Create(new ToggleButton[]
            {
                W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle
                , W.Preferences_Prediction_PredictionInteractivity_FastTypist_Toggle
                , W.Preferences_Prediction_PredictionInteractivity_UltraFastTypist_Toggle
            });
        }


        private void Apply_DB_To_UI()
        {
            // configuration variables
            var profile_id = (SuggestionInteractionProfile)ConfigManager.Instance.Master.Prediction_PredictionInteractivity_ActiveProfileID;

            // reset selection
            W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle.IsChecked = false;
            W.Preferences_Prediction_PredictionInteractivity_FastTypist_Toggle.IsChecked = false;
            W.Preferences_Prediction_PredictionInteractivity_UltraFastTypist_Toggle.IsChecked = false;

            // update settings
            switch(profile_id)
            {
                case SuggestionInteractionProfile.AutomaticDetection:
                    W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle.IsChecked = true;
                    break;
                case SuggestionInteractionProfile.FastTypists:
                    W.Preferences_Prediction_PredictionInteractivity_FastTypist_Toggle.IsChecked = true;
                    break;
                case SuggestionInteractionProfile.UltraFastTypists:
                    W.Preferences_Prediction_PredictionInteractivity_UltraFastTypist_Toggle.IsChecked = true;
                    break;
                default:
                    W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Runs on every Checked and Unchecked event and reads all toggles at that moment rather
        /// than the one that fired, so the saved value depends only on the toggles' current state.
        /// </summary>
        private void Apply_UI_To_DB()
        {
            // configuration variables
            var master = ConfigManager.Instance.Master;

            // update settings
            var profile_id = GetActiveProfile();
            // The enum is narrowed to byte for storage, matching the cast back to the enum in
            // Apply_DB_To_UI.
            master.Prediction_PredictionInteractivity_ActiveProfileID = (byte)profile_id;

            // update master configuration
            ConfigManager.Instance.UpdateMaster(master);
        }

        /// <summary>
        /// Checks the toggles in a fixed priority order, and the first checked one wins. With
        /// FastTypist and UltraFastTypist both checked the result is FastTypists. With none checked
        /// it is AutomaticDetection, the same fallback Apply_DB_To_UI uses.
        /// </summary>
        private SuggestionInteractionProfile GetActiveProfile()
        {
            if (W.Preferences_Prediction_PredictionInteractivity_AutomaticDetection_Toggle.IsChecked.Value)
                return SuggestionInteractionProfile.AutomaticDetection;

            if (W.Preferences_Prediction_PredictionInteractivity_FastTypist_Toggle.IsChecked.Value)
                return SuggestionInteractionProfile.FastTypists;

            if (W.Preferences_Prediction_PredictionInteractivity_UltraFastTypist_Toggle.IsChecked.Value)
                return SuggestionInteractionProfile.UltraFastTypists;

            // shouldn't get here!
            return SuggestionInteractionProfile.AutomaticDetection;
        }

        internal override void WireOnClosed()
        {
            return;
        }
    }
}
