/*
 * Keeps the language selector listing the languages that the personal statistics report as active.
 * It subscribes to the manager's StatisticsUpdated event on initialization and syncs once on load.
 * Each sync fetches the active languages and compares them with a cached set; only when a new one
 * appears does it rebuild the combo box through W.CrossThreadExecute, with an "All Languages"
 * entry first. While rebuilding it raises IsUpdatingFiltrations, which the data presenter reads to
 * skip querying during the resulting selection changes.
 */
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.B_PersonalMetrics
{
    class PersonalMetrics_Filtrations_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Languages currently listed in the combo box, not counting the All Languages entry; used
        /// only to decide whether a rebuild is needed.
        /// </summary>
        HashSet<string> Cached_ActiveLanguages { get; set; } = new HashSet<string>();

        public bool IsUpdatingFiltrations { get; set; }

        internal override void WireOnInitialization()
        {
            PersonalStatisticsManager.Instance.StatisticsUpdated += SyncActiveLanguages;
        }

        internal void SyncActiveLanguages()
        {
            var newLanguages = PersonalStatisticsManager.Instance.GetActiveLanguages();
            // A null or empty list leaves the current entries and selection untouched.
            if (newLanguages.IsNullOrEmpty())
            {
                return;
            }

            //Is there a need to update???
            if (!AreThereNewLanguages(newLanguages))
            {
                return;
            }

            W.CrossThreadExecute(() =>
            {
                // Raised before Items.Clear so the SelectionChanged events fired by the rebuild
                // find it set, and reset after the block.
                IsUpdatingFiltrations = true;
                SafeCodeRunner.Run(() =>
                {
                    Cached_ActiveLanguages.Clear();

                    var languageComboBox = W.PersonalMetrics_TopSelectors_Language_ComboBox;
                    // The selected tag is saved before clearing. With a new list of en and fr and
                    // fr selected earlier, fr lands at index 1 + 1 = 2, because All Languages sits
                    // at 0.
                    var bkpSelectedLanguage = (languageComboBox.SelectedItem as ComboBoxItem)?.Tag as string;
                    languageComboBox.Items.Clear();
                    languageComboBox.Items.Add(new ComboBoxItem() { Tag = string.Empty, Content = "All Languages" });
                    foreach (var lang in newLanguages)
                    {
                        languageComboBox.Items.Add(new ComboBoxItem() { Tag = lang, Content = lang.ConvertToFullNamedLanguage() });
                        Cached_ActiveLanguages.Add(lang);
                    }
                    // The earlier language is selected again at its new index, or "All Languages"
                    // at index 0 when nothing or a language no longer listed was selected.
                    languageComboBox.SelectedIndex = System.Math.Max(0, newLanguages.IndexOf(bkpSelectedLanguage) + 1);
                });
                IsUpdatingFiltrations = false;
            });
        }

        /// <summary>
        /// Returns true when any language in the new list is missing from the cache. A language
        /// that only disappears, with none added, returns false, and the list is left as it is.
        /// </summary>
        private bool AreThereNewLanguages(List<string> newLanguages)
        {
            if (Cached_ActiveLanguages.IsNullOrEmpty() && newLanguages.IsNullOrEmpty())
            {
                return false;
            }
            if (Cached_ActiveLanguages.IsNullOrEmpty() && newLanguages.SafeAny())
            {
                return true;
            }

            foreach (var newLanguage in newLanguages)
            {
                if (!Cached_ActiveLanguages.Contains(newLanguage))
                {
                    return true;
                }
            }
            return false;
        }

        internal override void WireOnLoaded()
        {
            // Initial fill when the window loads, independent of the update event.
            SyncActiveLanguages();
        }

        internal override void WireOnClosed()
        {

        }
    }
}
