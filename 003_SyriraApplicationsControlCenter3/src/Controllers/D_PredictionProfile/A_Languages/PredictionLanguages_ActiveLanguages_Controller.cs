/*
 * Keeps the prediction-language toggles in step with the language state reported by
 * LanguagesManager, and writes the user's choices into the prediction profile. On load it wires an
 * external-change listener and three sync triggers (a 15-minute background task, window
 * activation, and clicks on the languages tab), then draws the toggles once. Toggling a language
 * updates the stored selection, asks the peripherals service to resync the corpus, and relabels
 * the toggle. An external addition or removal of input languages redraws the toggles and rewrites
 * the stored selection from supported languages only.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.A_Languages
{
    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Extensions;
    using Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Infra.PortableLibrary.GraphicsExtensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    internal class PredictionLanguages_ActiveLanguages_Controller : AbsMainWindowController
    {
        private ControlCenterTask BackgroundLanguagesChangeTask { get; set; }

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            WireDetectionOfExternalChanges();
            WireIntelligentTriggeringForLanguagesChanges();

            SyncActiveLanguages();
        }

        private void WireIntelligentTriggeringForLanguagesChanges()
        {
            // Periodically sync the languages state
            BackgroundLanguagesChangeTask = new ControlCenterTask() { Action = () => LanguagesManager.Instance.SyncLanguagesState(), TaskName = ControlCenterTaskName.LanguagesChangeTask, Interval = TimeSpan.FromMinutes(15) };
            BackgroundTasksManager.Instance.RegisterTask(BackgroundLanguagesChangeTask);

            // Sync the languages state when control center is activated
            W.Activated += (sender, args) => LanguagesManager.Instance.SyncLanguagesState();

            // Sync the languages state when the user selects the languges settings page 
            var lastTimeSync = DateTime.Now;
            // lastTimeSync starts at the moment of wiring and is captured by the handler. A click
            // within 5 seconds of loading, or of the previous sync, does nothing, and the
            // timestamp only moves when a sync actually runs.
            W.PredictionProfile_PredictionLanguages_TabItem.MouseUp += (sender, args) =>
            {
                if (lastTimeSync.RelativeToNow().TotalSeconds > 5)
                {
                    LanguagesManager.Instance.SyncLanguagesState();
                    lastTimeSync = DateTime.Now;
                }
            };
        }

        private void WireDetectionOfExternalChanges()
        {
            LanguagesManager.Instance.DetectedExternalAdditionOrRemovalOfInputLanguages += () =>
            {
                // The handler's work goes through CrossThreadExecute because it rebuilds UI
                // elements of W.
                W.CrossThreadExecute(() =>
                {
                    // Sync the UI
                    SyncActiveLanguages();

                    // Reset settings that are no longer supported
                    var newState = LanguagesManager.Instance.GetLanguagesState().Where(e => e.IsSupported).OrderBy(e => e.LanguageFriendlyName).ToSafeList().SafeToDictionary(e => e.Language3Iso, e => e.IsSelected);
                    // The stored selection is replaced as a whole by the supported languages and
                    // their current IsSelected values, so entries for languages no longer
                    // supported drop out of the profile.
                    var predictionProfileConfig = ConfigManager.Instance.PredictionProfile;
                    predictionProfileConfig.SelectedLanguages_DictionaryBetweenStringAndBool = newState.JsonSerialize();
                    ConfigManager.Instance.UpdatePredictionProfile(predictionProfileConfig, false);

                    // Sync the corpus with the language settings
                    AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(false);
                });
            };
        }

        private void SyncActiveLanguages()
        {
            // Clearing first lets this run again after an external change without duplicating
            // toggles.
            W.Languages_PredictionLanguages_TogglesContainer.Children.Clear();
            var state = LanguagesManager.Instance.GetLanguagesState();
            // Supported languages come first, sorted by friendly name; the unsupported ones
            // follow, sorted the same way.
            var stateForActiveLanguages = state.Where(e => e.IsSupported).OrderBy(e => e.LanguageFriendlyName).ToSafeList();
            foreach (var language in stateForActiveLanguages)
            {
                var toggle = W.BuildLanguageToggle(language);
                // IsChecked was set inside BuildLanguageToggle before these handlers were
                // attached, so building a toggle does not write the config.
                toggle.Checked += (sender, args) => HandleLanguageActivationChanged(toggle, language, true);
                toggle.Unchecked += (sender, args) => HandleLanguageActivationChanged(toggle, language, false);
                W.Languages_PredictionLanguages_TogglesContainer.Children.Add(toggle);
            }

            var stateForUnsupportedLanguages = state.Where(e => !e.IsSupported).OrderBy(e => e.LanguageFriendlyName);
            // The unsupported count is the total minus the supported count. For example, 5 states
            // with 3 supported gives 2 greyed toggles, appended after the 3 active ones.
            var numberOfUnSupportedLanguages = (state.Count - stateForActiveLanguages.Count);
            if (numberOfUnSupportedLanguages > 0)
            {
                foreach (var language in stateForUnsupportedLanguages)
                {
                    // Unsupported toggles get no Checked or Unchecked handlers, which matches
                    // their disabled hit testing.
                    var toggle = W.BuildLanguageToggle(language);
                    W.Languages_PredictionLanguages_TogglesContainer.Children.Add(toggle);
                }
            }
        }

        private void HandleLanguageActivationChanged(ToggleButton toggle, PredictionLanguageState state, bool newValue)
        {
            // sync the changes to configuration
            var config = ConfigManager.Instance.PredictionProfile;
            // A null deserialization result is replaced by an empty dictionary, so the first
            // toggle in a fresh profile still records its language.
            var activeLanguages = config.SelectedLanguages_DictionaryBetweenStringAndBool.JsonDeserialize<Dictionary<string, bool>>();
            if (activeLanguages == null)
            {
                activeLanguages = new Dictionary<string, bool>();
            }
            var lang = state.Language3Iso;
            if (activeLanguages.ContainsKey(lang) == false)
            {
                activeLanguages.Add(lang, false);
            }
            activeLanguages[lang] = newValue;
            config.SelectedLanguages_DictionaryBetweenStringAndBool = activeLanguages.JsonSerialize();
            // The subtitle changes to Active or Disabled only after the config is saved and the
            // corpus resync is requested; the click has already flipped the toggle's checked
            // state.
            ConfigManager.Instance.UpdatePredictionProfile(config, false);

            // sync the corpus with the language settings
            AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(false);

            // update the ui
            toggle.SetLanguageToggleSubtitleText(newValue.LanguageActivationText());
        }

        internal override void WireOnClosed()
        {
        }
    }
}
