/*
 * Keeps three advanced prediction check boxes in step with the master configuration, and opens a
 * help page from a learn-more button. On load, the stored values are pushed into the check boxes
 * first. Only then are the Checked and Unchecked handlers attached, so filling the UI does not
 * write the same values back. After that, every tick or untick rereads all three boxes and saves
 * them together through UpdateMaster. The class relies on its base for the W window reference and
 * on ConfigManager.Instance as the shared store.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.B_Prediction
{
    class Preferences_Prediction_AdvancedPredictionSettings_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            // Apply_DB_To_UI must run before WireAdvancedPredictionSettingsCheckBoxes. If it ran
            // after, setting IsChecked during loading could raise Checked and start a save.
            Apply_DB_To_UI();
            WireAdvancedPredictionSettingsCheckBoxes();
            WireLearnMoreButton();
        }

        void WireLearnMoreButton()
        {
            W.Preferences_Prediction_AdvancedPredictionSettings_OptimizeExperienceForPeopleWithDisabilities_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Syrira4People);
            };
        }

        void WireAdvancedPredictionSettingsCheckBoxes()
        {
            // The same two handlers go on each box, and they ignore which box changed, because
            // Apply_UI_To_DB copies all three every time.
            CheckBox[] checkBoxes = { W.Preferences_Prediction_AdvancedPredictionSettings_OptimizeExperienceForPeopleWithDisabilities_CheckBox,
                                      W.Preferences_Prediction_AdvancedPredictionSettings_OfferSpellingCorrectionsBasedOnTheUserVocabulary_CheckBox,
                                      W.Preferences_Prediction_AdvancedPredictionSettings_OfferUpperCaseCorrectionInTheBeginningOfTheSentence_CheckBox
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
            // Takes the current master settings, overwrites the three prediction fields and hands
            // the object back to UpdateMaster. Fields this controller does not touch go back with
            // the values read here. IsChecked.Value expects each box to hold true or false, not
            // the indeterminate null.
            var settings = ConfigManager.Instance.Master;

            settings.Prediction_Advanced_OptimizeForPeopleWithDisabilities = W.Preferences_Prediction_AdvancedPredictionSettings_OptimizeExperienceForPeopleWithDisabilities_CheckBox.IsChecked.Value;
            settings.Prediction_Advanced_OfferSpellingCorrectionsBasedOnUserVocabulary = W.Preferences_Prediction_AdvancedPredictionSettings_OfferSpellingCorrectionsBasedOnTheUserVocabulary_CheckBox.IsChecked.Value;
            settings.Prediction_Advanced_OfferUpperCaseCorrectionInTheBeginningOfSentences = W.Preferences_Prediction_AdvancedPredictionSettings_OfferUpperCaseCorrectionInTheBeginningOfTheSentence_CheckBox.IsChecked.Value;

            ConfigManager.Instance.UpdateMaster(settings);
        }

        void Apply_DB_To_UI()
        {
            var settings = ConfigManager.Instance.Master;

            W.Preferences_Prediction_AdvancedPredictionSettings_OptimizeExperienceForPeopleWithDisabilities_CheckBox.IsChecked = settings.Prediction_Advanced_OptimizeForPeopleWithDisabilities;
            W.Preferences_Prediction_AdvancedPredictionSettings_OfferSpellingCorrectionsBasedOnTheUserVocabulary_CheckBox.IsChecked = settings.Prediction_Advanced_OfferSpellingCorrectionsBasedOnUserVocabulary;
            W.Preferences_Prediction_AdvancedPredictionSettings_OfferUpperCaseCorrectionInTheBeginningOfTheSentence_CheckBox.IsChecked = settings.Prediction_Advanced_OfferUpperCaseCorrectionInTheBeginningOfSentences;
        }
        internal override void WireOnClosed() { }
    }
}
