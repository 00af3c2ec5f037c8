using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    /// <summary>
    /// The elements of the custom categories tab, its context menu, and the dialogs the manager
    /// asks and tells the user through.
    /// </summary>
    public class CustomCategoriesUIRepository
    {
        public FrameworkElement ResourceContainer { get; set; }
        public TabControl AllCategories_TabControl { get; set; }
        public TabItem Custom_TabItem { get; set; }

        /// <summary>
        /// Holds the two header panels, each followed by its categories' toggles.
        /// </summary>
        public Panel Custom_Panel { get; set; }
        public TextBlock Custom_Counter { get; set; }

        public Panel PersonalCategories_HeaderPanel { get; set; }
        public Panel SharedCategories_HeaderPanel { get; set; }
        public ImageSource PersonalCategory_ImageSource { get; set; }
        public ImageSource SharedCategory_ImageSource { get; set; }

        public ContextMenu ContextMenu { get; set; }
        public MenuItem ContextMenuItem_ShareCategory { get; set; }
        public MenuItem ContextMenuItem_StopSharingCategory { get; set; }
        public MenuItem ContextMenuItem_DeleteCategory { get; set; }

        public Func<string, bool> YesNoDialog { get; set; }
        public Action<string> InfoDialog { get; set; }
    }
}
