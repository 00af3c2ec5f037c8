using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom
{
    /// <summary>
    /// The custom categories tab: the user's categories from the custom categories folder, the
    /// personal ones under the personal header and the shared ones under the shared header, one
    /// toggle each; the selection is kept in the prediction profile, and the context menu shares,
    /// stops sharing or deletes the category it was opened on.
    /// </summary>
    public class CustomCategoriesManager
    {
        #region Members

        CustomCategoriesUIRepository Repository { get; set; }

        /// <summary>
        /// The category toggle the context menu was last opened on; null when it was opened
        /// elsewhere. It stays set after the menu closes, since a menu item's Click comes later.
        /// </summary>
        ToggleButton ContextMenuTarget { get; set; }

        /// <summary>
        /// The toggle under a right click in the custom panel, taken as the target when the menu
        /// opens.
        /// </summary>
        ToggleButton PendingContextMenuTarget { get; set; }

        #endregion Members

        private CustomCategoriesManager()
        {
        }

        #region Public interface

        public static CustomCategoriesManager Create(CustomCategoriesUIRepository repository)
        {
            var manager = new CustomCategoriesManager { Repository = repository };
            manager.WireContextMenu();
            manager.RefreshCustomCategories();
            return manager;
        }

        public int HowManyCustomCategoriesSelected()
        {
            return CategoryToggles().Count(e => e.IsChecked == true);
        }

        /// <summary>
        /// Rebuilds the toggles from the categories folder, after a category was made or changed.
        /// </summary>
        public void RefreshCustomCategories()
        {
            var selected = new HashSet<string>(SavedSelection());
            var categories = CustomCategoryDirectoryServices.Instance.ListCategories();
            var panel = Repository.Custom_Panel;

            panel.Children.Clear();
            panel.Children.Add(Repository.PersonalCategories_HeaderPanel);
            AddToggles(categories.Where(e => !e.IsShared), Repository.PersonalCategory_ImageSource, selected);
            panel.Children.Add(Repository.SharedCategories_HeaderPanel);
            AddToggles(categories.Where(e => e.IsShared), Repository.SharedCategory_ImageSource, selected);

            // Categories deleted outside the Control Center leave the saved selection too.
            var existing = categories.Select(e => e.Name).ToList();
            if (selected.Any(e => !existing.Contains(e)))
            {
                SaveSelection();
            }
            UpdateCounter();
        }

        #endregion Public interface

        #region Toggles

        void AddToggles(IEnumerable<CustomCategory> categories, ImageSource imageSource, HashSet<string> selected)
        {
            foreach (var category in categories)
            {
                var content = new StackPanel { Orientation = Orientation.Horizontal };
                content.Children.Add(new Image { Source = imageSource, Height = 16, Margin = new Thickness(0, 0, 4, 0) });
                content.Children.Add(new TextBlock { Text = category.Name });
                var toggle = CategoryToggleBuilder.BuildCategoryToggle(Repository.ResourceContainer, category.Name, content, selected.Contains(category.Name));
                // Wired after IsChecked is set, so building the tab saves nothing.
                toggle.Checked += (sender, args) => SaveSelection();
                toggle.Unchecked += (sender, args) => SaveSelection();
                Repository.Custom_Panel.Children.Add(toggle);
            }
        }

        IEnumerable<ToggleButton> CategoryToggles()
        {
            return Repository.Custom_Panel.Children.OfType<ToggleButton>();
        }

        List<string> SavedSelection()
        {
            return ConfigManager.Instance.PredictionProfile.CustomCategories_SelectedCategories_ListOfStrings.JsonDeserialize<List<string>>()
                   ?? new List<string>();
        }

        void SaveSelection()
        {
            var profile = ConfigManager.Instance.PredictionProfile;
            profile.CustomCategories_SelectedCategories_ListOfStrings =
                CategoryToggles().Where(e => e.IsChecked == true).Select(e => (string)e.Tag).ToList().JsonSerialize();
            ConfigManager.Instance.UpdatePredictionProfile(profile);
            UpdateCounter();
        }

        void UpdateCounter()
        {
            var count = HowManyCustomCategoriesSelected();
            Repository.Custom_Counter.Text = count > 0 ? "({0})".SafeFormat(count) : string.Empty;
        }

        #endregion Toggles

        #region Context menu

        void WireContextMenu()
        {
            // The menu belongs to the whole categories area; a right click inside the custom panel
            // passes through it on its way up, naming the toggle under the mouse.
            Repository.Custom_Panel.ContextMenuOpening += (sender, args) =>
            {
                PendingContextMenuTarget = ToggleAncestor(args.OriginalSource as DependencyObject);
            };
            Repository.ContextMenu.Opened += (sender, args) =>
            {
                ContextMenuTarget = PendingContextMenuTarget;
                PendingContextMenuTarget = null;
                var target = Repository.Custom_TabItem.IsSelected ? ContextMenuTarget : null;
                var isShared = target != null && IsShared((string)target.Tag);
                Repository.ContextMenuItem_ShareCategory.Visibility = target != null && !isShared ? Visibility.Visible : Visibility.Collapsed;
                Repository.ContextMenuItem_StopSharingCategory.Visibility = target != null && isShared ? Visibility.Visible : Visibility.Collapsed;
                Repository.ContextMenuItem_DeleteCategory.Visibility = target != null ? Visibility.Visible : Visibility.Collapsed;
            };

            Repository.ContextMenuItem_ShareCategory.Click += (sender, args) => SetShared(true);
            Repository.ContextMenuItem_StopSharingCategory.Click += (sender, args) => SetShared(false);
            Repository.ContextMenuItem_DeleteCategory.Click += (sender, args) => DeleteTarget();
        }

        ToggleButton ToggleAncestor(DependencyObject element)
        {
            while (element != null && !(element is ToggleButton toggle && toggle.Parent == Repository.Custom_Panel))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as ToggleButton;
        }

        static bool IsShared(string name)
        {
            return CustomCategoryDirectoryServices.Instance.ListCategories().Any(e => e.Name == name && e.IsShared);
        }

        void SetShared(bool isShared)
        {
            var name = (string)ContextMenuTarget?.Tag;
            if (name == null)
            {
                return;
            }
            CustomCategoryDirectoryServices.Instance.SetCategoryShared(name, isShared);
            RefreshCustomCategories();
            Repository.InfoDialog(isShared
                ? "The category '{0}' is now shared with your network.".SafeFormat(name)
                : "The category '{0}' is no longer shared with your network.".SafeFormat(name));
        }

        void DeleteTarget()
        {
            var name = (string)ContextMenuTarget?.Tag;
            if (name == null || !Repository.YesNoDialog("Delete the category '{0}'? This cannot be undone.".SafeFormat(name)))
            {
                return;
            }
            CustomCategoryDirectoryServices.Instance.DeleteCategory(name);
            RefreshCustomCategories();
        }

        #endregion Context menu
    }
}
