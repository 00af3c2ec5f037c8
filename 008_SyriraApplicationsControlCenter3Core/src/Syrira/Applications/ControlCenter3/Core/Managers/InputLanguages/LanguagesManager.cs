using Microsoft.Win32;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages
{
    /// <summary>
    /// Sets the system's input languages against the languages the engine supports and the ones the
    /// user selected in the prediction profile, and tells when the system's list changed.
    /// </summary>
    public class LanguagesManager
    {
        #region Singleton

        public static volatile LanguagesManager Instance = new LanguagesManager();

        private LanguagesManager()
        {
        }

        #endregion Singleton

        #region Constants

        /// <summary>
        /// The languages the prediction engine predicts in, as three-letter codes.
        /// </summary>
        static readonly string[] SupportedLanguages3Iso = { "eng", "fra", "deu", "spa", "ita", "por", "nld", "heb" };

        #endregion Constants

        #region Members

        public event Action DetectedExternalAdditionOrRemovalOfInputLanguages;

        readonly object SyncLock = new object();
        HashSet<string> LastSyncedInputLanguages;

        #endregion Members

        #region Languages

        /// <summary>
        /// Every input language of the system; a supported language the user never chose either way
        /// counts as selected, since adding it to the system says the user types in it.
        /// </summary>
        public List<PredictionLanguageState> GetLanguagesState()
        {
            var selection = ConfigManager.Instance.PredictionProfile.SelectedLanguages_DictionaryBetweenStringAndBool
                .JsonDeserialize<Dictionary<string, bool>>() ?? new Dictionary<string, bool>();

            return InputLanguages3Iso().Select(lang =>
            {
                var isSupported = SupportedLanguages3Iso.Contains(lang);
                bool isSelected;
                if (!selection.TryGetValue(lang, out isSelected))
                    isSelected = isSupported;
                return new PredictionLanguageState
                {
                    Language3Iso = lang,
                    LanguageFriendlyName = lang.ConvertToFullNamedLanguage(),
                    IsSupported = isSupported,
                    IsSelected = isSupported && isSelected,
                };
            }).ToList();
        }

        /// <summary>
        /// The supported languages the system doesn't have yet, which the user may add.
        /// </summary>
        public IEnumerable<string> GetSupportedLanguages3IsoList()
        {
            return SupportedLanguages3Iso.Except(InputLanguages3Iso()).ToList();
        }

        /// <summary>
        /// Reads the system's list again and raises DetectedExternalAdditionOrRemovalOfInputLanguages
        /// when it differs from the list of the last sync; the first sync only records it.
        /// </summary>
        public void SyncLanguagesState()
        {
            var inputLanguages = new HashSet<string>(InputLanguages3Iso());
            bool changed;
            lock (SyncLock)
            {
                changed = LastSyncedInputLanguages != null && !LastSyncedInputLanguages.SetEquals(inputLanguages);
                LastSyncedInputLanguages = inputLanguages;
            }

            if (changed)
                DetectedExternalAdditionOrRemovalOfInputLanguages?.Invoke();
        }

        /// <summary>
        /// The three-letter codes of the keyboard layouts the user preloads: each value of the
        /// registry key (setting SyriraInputLanguagesRegistryKey, under the current user) is a
        /// layout whose low four hex digits are the language identifier.
        /// </summary>
        static List<string> InputLanguages3Iso()
        {
            var languages = new List<string>();
            using (var key = Registry.CurrentUser.OpenSubKey(SyriraSettings.Read("SyriraInputLanguagesRegistryKey", @"Keyboard Layout\Preload")))
            {
                if (key == null)
                    return languages;

                foreach (var valueName in key.GetValueNames().OrderBy(e => e, StringComparer.Ordinal))
                {
                    var layout = key.GetValue(valueName) as string;
                    int languageId;
                    if (layout == null || layout.Length < 4
                        || !int.TryParse(layout.Substring(layout.Length - 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out languageId))
                        continue;
                    try
                    {
                        var lang = new CultureInfo(languageId).ThreeLetterISOLanguageName;
                        if (!languages.Contains(lang))
                            languages.Add(lang);
                    }
                    catch (CultureNotFoundException)
                    {
                        // A layout of a language this system has no culture for can't be named, and
                        // no supported language is among those.
                    }
                }
            }
            return languages;
        }

        #endregion Languages
    }
}
