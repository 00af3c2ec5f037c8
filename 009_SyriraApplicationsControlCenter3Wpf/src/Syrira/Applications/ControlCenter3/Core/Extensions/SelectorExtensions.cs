using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.Core.Extensions
{
    /// <summary>
    /// Reads and selects combo box items and toggles by their Tag, which the XAML sets to the
    /// value each item stands for.
    /// </summary>
    public static class SelectorExtensions
    {
        #region Public interface

        /// <summary>
        /// The selected item's Tag as an integer; throws when nothing is selected or the Tag is
        /// not an integer.
        /// </summary>
        public static int SelectedItemsTagValueAsInteger(this ComboBox comboBox)
        {
            return TagAsInteger(SelectedItemsTag(comboBox));
        }

        /// <summary>
        /// The toggle's own Tag as an integer; throws when it is not one.
        /// </summary>
        public static int SelectedItemsTagValueAsInteger(this ToggleButton toggle)
        {
            return TagAsInteger(toggle.Tag);
        }

        /// <summary>
        /// The selected item's Tag as text, empty when nothing is selected (the language box is
        /// rebuilt at times, and an empty language means all languages).
        /// </summary>
        public static string SelectedItemsTagValueAsString(this ComboBox comboBox)
        {
            return SelectedItemsTag(comboBox)?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The text the selected item shows, empty when nothing is selected.
        /// </summary>
        public static string SelectedItemString(this ComboBox comboBox)
        {
            var item = comboBox.SelectedItem;
            return ((item as ContentControl)?.Content ?? item)?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Selects the first item whose numeric Tag is within tolerance of the value; leaves the
        /// selection as it is when none is.
        /// </summary>
        public static void SelectItemMatchingTag(this ComboBox comboBox, double value, double tolerance)
        {
            foreach (var item in comboBox.Items)
            {
                var tag = (item as FrameworkElement)?.Tag;
                if (tag != null && double.TryParse(tag.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double tagValue)
                    && Math.Abs(tagValue - value) <= tolerance)
                {
                    comboBox.SelectedItem = item;
                    return;
                }
            }
        }

        #endregion Public interface

        #region Implementation

        static object SelectedItemsTag(ComboBox comboBox)
        {
            return (comboBox.SelectedItem as FrameworkElement)?.Tag;
        }

        static int TagAsInteger(object tag)
        {
            if (tag == null)
            {
                throw new FormatException("The item has no tag to read as an integer.");
            }
            return int.Parse(tag.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        #endregion Implementation
    }
}
