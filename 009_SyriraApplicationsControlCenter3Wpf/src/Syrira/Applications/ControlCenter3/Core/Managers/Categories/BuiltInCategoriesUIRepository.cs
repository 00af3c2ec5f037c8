using System.Windows;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    /// <summary>
    /// The elements of the built-in categories page: a toggles panel and a selected counter for
    /// each group, and the element whose resources style the toggles.
    /// </summary>
    public class BuiltInCategoriesUIRepository
    {
        public FrameworkElement ResourceContainer { get; set; }

        public Panel Technology_Panel { get; set; }
        public TextBlock Technology_Counter { get; set; }

        public Panel Industries_Panel { get; set; }
        public TextBlock Industries_Counter { get; set; }

        public Panel BusinessAndFinance_Panel { get; set; }
        public TextBlock BusinessAndFinance_Counter { get; set; }

        public Panel LawAndGovernment_Panel { get; set; }
        public TextBlock LawAndGovernment_Counter { get; set; }

        public Panel Academic_Panel { get; set; }
        public TextBlock Academic_Counter { get; set; }

        public Panel ArtsAndEntertainment_Panel { get; set; }
        public TextBlock ArtsAndEntertainment_Counter { get; set; }

        public Panel Sports_Panel { get; set; }
        public TextBlock Sports_Counter { get; set; }

        public Panel MedicalAndHealth_Panel { get; set; }
        public TextBlock MedicalAndHealth_Counter { get; set; }
    }
}
