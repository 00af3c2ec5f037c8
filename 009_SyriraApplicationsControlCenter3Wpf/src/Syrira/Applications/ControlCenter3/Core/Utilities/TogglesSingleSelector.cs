using System.Linq;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Keeps at most one of a group of toggles checked, like radio buttons: checking one unchecks
    /// the others, and clicking the checked one leaves it checked. Setting IsChecked from code is
    /// not blocked, so a caller may clear the group before checking the one it loads.
    /// </summary>
    public class TogglesSingleSelector
    {
        ToggleButton[] Toggles { get; set; }

        private TogglesSingleSelector()
        {
        }

        public static TogglesSingleSelector Create(ToggleButton[] toggles)
        {
            var selector = new TogglesSingleSelector { Toggles = toggles };
            foreach (var toggle in toggles)
            {
                var current = toggle;
                current.Checked += (sender, args) =>
                {
                    foreach (var other in selector.Toggles.Where(t => t != current))
                    {
                        other.IsChecked = false;
                    }
                };
                // Click comes only from the user, after the toggle has changed its state.
                current.Click += (sender, args) =>
                {
                    if (current.IsChecked != true)
                    {
                        current.IsChecked = true;
                    }
                };
            }
            return selector;
        }

        /// <summary>
        /// The checked toggle, or null when none is.
        /// </summary>
        public ToggleButton GetSelectedToggle()
        {
            return Toggles.FirstOrDefault(t => t.IsChecked == true);
        }
    }
}
