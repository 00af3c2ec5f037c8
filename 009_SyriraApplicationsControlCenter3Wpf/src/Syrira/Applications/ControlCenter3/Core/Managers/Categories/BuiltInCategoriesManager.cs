using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    /// <summary>
    /// The built-in categories page: one toggle per category in its group's panel, a counter of
    /// the selected ones per group, and the selection kept in the prediction profile as the list
    /// of the selected names, which the dashboard and the start page read.
    /// </summary>
    public class BuiltInCategoriesManager
    {
        #region Catalogue

        /// <summary>
        /// The built-in categories of the corpus, by group.
        /// </summary>
        static readonly Dictionary<string, string[]> CategoriesByGroup = new Dictionary<string, string[]>
        {
            { "Technology", new[] { "Software Development", "Cloud Computing", "Cybersecurity", "Data Science", "Telecommunications", "Electronics" } },
            { "Industries", new[] { "Manufacturing", "Construction", "Energy", "Transportation", "Retail", "Agriculture" } },
            { "BusinessAndFinance", new[] { "Accounting", "Banking", "Investments", "Marketing", "Human Resources", "Insurance" } },
            { "LawAndGovernment", new[] { "Contracts", "Criminal Law", "Intellectual Property", "Public Administration", "Politics", "Taxation" } },
            { "Academic", new[] { "Mathematics", "Physics", "Chemistry", "Biology", "History", "Linguistics" } },
            { "ArtsAndEntertainment", new[] { "Music", "Film", "Literature", "Visual Arts", "Theatre", "Gaming" } },
            { "Sports", new[] { "Football", "Basketball", "Tennis", "Athletics", "Cycling", "Swimming" } },
            { "MedicalAndHealth", new[] { "Medicine", "Nursing", "Pharmacology", "Dentistry", "Nutrition", "Mental Health" } },
        };

        #endregion Catalogue

        #region Members

        BuiltInCategoriesUIRepository Repository { get; set; }

        /// <summary>
        /// Each group's name in the catalogue, its panel and its counter.
        /// </summary>
        List<(string Name, Panel Panel, TextBlock Counter)> Groups { get; set; }

        #endregion Members

        /// <summary>
        /// Only Create makes a manager, so Groups is always filled and the toggles built before any
        /// caller sees it.
        /// </summary>
        private BuiltInCategoriesManager()
        {
        }

        #region Public interface

        public static BuiltInCategoriesManager Create(BuiltInCategoriesUIRepository repository)
        {
            // Each group name here must be a key of CategoriesByGroup, or BuildToggles throws
            // KeyNotFoundException.
            var manager = new BuiltInCategoriesManager
            {
                Repository = repository,
                Groups = new List<(string, Panel, TextBlock)>
                {
                    ("Technology", repository.Technology_Panel, repository.Technology_Counter),
                    ("Industries", repository.Industries_Panel, repository.Industries_Counter),
                    ("BusinessAndFinance", repository.BusinessAndFinance_Panel, repository.BusinessAndFinance_Counter),
                    ("LawAndGovernment", repository.LawAndGovernment_Panel, repository.LawAndGovernment_Counter),
                    ("Academic", repository.Academic_Panel, repository.Academic_Counter),
                    ("ArtsAndEntertainment", repository.ArtsAndEntertainment_Panel, repository.ArtsAndEntertainment_Counter),
                    ("Sports", repository.Sports_Panel, repository.Sports_Counter),
                    ("MedicalAndHealth", repository.MedicalAndHealth_Panel, repository.MedicalAndHealth_Counter),
                }
            };
            // BuildToggles reads Repository and Groups, so it must run after both are set.
            manager.BuildToggles();
            return manager;
        }

        /// <summary>
        /// Counts the checked toggles, not the saved list: with six categories in each of eight
        /// groups the result ranges from 0 to 48.
        /// </summary>
        public int HowManyBuiltInCategoriesSelected()
        {
            return Groups.Sum(e => SelectedNames(e.Panel).Count());
        }

        #endregion Public interface

        #region Implementation

        void BuildToggles()
        {
            // When the saved list deserializes to null, no category starts selected. Saved names
            // missing from the catalogue get no toggle, so the next save drops them.
            var selected = new HashSet<string>(ConfigManager.Instance.PredictionProfile.BuiltInCategories_SelectedCategories_ListOfStrings
                .JsonDeserialize<List<string>>() ?? new List<string>());
            foreach (var group in Groups)
            {
                // Cleared so the panel holds only the toggles built here, as SelectedNames counts
                // every ToggleButton in it.
                group.Panel.Children.Clear();
                foreach (var name in CategoriesByGroup[group.Name])
                {
                    // The name serves as both Tag and content; the Tag is what gets saved.
                    var toggle = CategoryToggleBuilder.BuildCategoryToggle(Repository.ResourceContainer, name, name, selected.Contains(name));
                    // Wired after IsChecked is set, so building the page saves nothing.
                    toggle.Checked += (sender, args) => SaveSelection();
                    toggle.Unchecked += (sender, args) => SaveSelection();
                    group.Panel.Children.Add(toggle);
                }
            }
            UpdateCounters();
        }

        void SaveSelection()
        {
            var profile = ConfigManager.Instance.PredictionProfile;
            // The whole list is rewritten from the toggles on every change, in catalogue order,
            // never appended to.
            profile.BuiltInCategories_SelectedCategories_ListOfStrings = Groups.SelectMany(e => SelectedNames(e.Panel)).ToList().JsonSerialize();
            ConfigManager.Instance.UpdatePredictionProfile(profile);
            UpdateCounters();
        }

        void UpdateCounters()
        {
            foreach (var group in Groups)
            {
                var count = SelectedNames(group.Panel).Count();
                // Blank at zero; three selected shows "(3)".
                group.Counter.Text = count > 0 ? "({0})".SafeFormat(count) : string.Empty;
            }
        }

        static IEnumerable<string> SelectedNames(Panel panel)
        {
            // A null IsChecked counts as unselected. Every ToggleButton in the panel must carry a
            // string Tag, or the cast throws.
            return panel.Children.OfType<ToggleButton>().Where(e => e.IsChecked == true).Select(e => (string)e.Tag);
        }

        #endregion Implementation
    }
}
