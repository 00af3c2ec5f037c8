using System.Windows;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    /// <summary>
    /// Builds the toggle of one category, shared by the built-in and custom category pages.
    /// </summary>
    public static class CategoryToggleBuilder
    {
        /// <summary>
        /// Toggles take the style named SyriraCategoryToggle when the page's resources hold one.
        /// </summary>
        public const string CategoryToggleStyleKey = "SyriraCategoryToggle";

        public static ToggleButton BuildCategoryToggle(FrameworkElement resourceContainer, string categoryName, object content, bool isSelected)
        {
            var toggle = new ToggleButton
            {
                Tag = categoryName,
                Content = content,
                IsChecked = isSelected,
                Margin = new Thickness(4)
            };
            if (resourceContainer?.TryFindResource(CategoryToggleStyleKey) is Style style)
            {
                toggle.Style = style;
            }
            return toggle;
        }
    }
}
