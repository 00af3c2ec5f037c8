/*
 * Creates the built-in categories manager when the window initializes. It hands the manager a
 * repository that pairs each of the eight built-in groups with its toggle panel and its
 * selected-count label in the main window, with the categories border as the resource container.
 * Its only other job is to pass the manager's selected count on to callers such as the activation
 * controller's Next check.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Categories;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile
{
    class Welcome_PredictionProfile_PredictionCategories_BuiltInCategories_Controller : AbsMainWindowController
    {
        /// <summary>
        /// This stays null until WireOnInitialization runs, so HowManyBuiltInCategoriesSelected
        /// must not be called before then.
        /// </summary>
        private BuiltInCategoriesManager Manager { get; set; }

        internal override void WireOnInitialization()
        {
            // Every group needs both a panel and a counter, and each pair must point at the same
            // group's controls. If a panel is swapped with another group's panel, the count shown
            // under one heading will describe the toggles under another.
            Manager = BuiltInCategoriesManager.Create(new BuiltInCategoriesUIRepository()
            {
                ResourceContainer = W.Welcome_PredictionProfile_PredictionCategories_CategoriesBorder,

                Technology_Panel = W.Welcome_PredictionProfile_PredictionCategories_Technology_TogglesPanel,
                Technology_Counter = W.Welcome_PredictionProfile_PredictionCategories_Technology_SelectedCounter,

                Industries_Panel = W.Welcome_PredictionProfile_PredictionCategories_Industries_TogglesPanel,
                Industries_Counter = W.Welcome_PredictionProfile_PredictionCategories_Industries_SelectedCounter,

                BusinessAndFinance_Panel = W.Welcome_PredictionProfile_PredictionCategories_BusinessAndFinance_TogglesPanel,
                BusinessAndFinance_Counter = W.Welcome_PredictionProfile_PredictionCategories_BusinessAndFinance_SelectedCounter,

                LawAndGovernment_Panel = W.Welcome_PredictionProfile_PredictionCategories_LawAndGovernment_TogglesPanel,
                LawAndGovernment_Counter = W.Welcome_PredictionProfile_PredictionCategories_LawAndGovernment_SelectedCounter,

                Academic_Panel = W.Welcome_PredictionProfile_PredictionCategories_Academic_TogglesPanel,
                Academic_Counter = W.Welcome_PredictionProfile_PredictionCategories_Academic_SelectedCounter,
                
                ArtsAndEntertainment_Panel = W.Welcome_PredictionProfile_PredictionCategories_ArtsAndEntertainment_TogglesPanel,
                ArtsAndEntertainment_Counter = W.Welcome_PredictionProfile_PredictionCategories_ArtsAndEntertainment_SelectedCounter,
                
                Sports_Panel = W.Welcome_PredictionProfile_PredictionCategories_Sports_TogglesPanels,
                Sports_Counter = W.Welcome_PredictionProfile_PredictionCategories_Sports_SelectedCounter,
                
                MedicalAndHealth_Panel = W.Welcome_PredictionProfile_PredictionCategories_MedicalAndHealth_TogglesPanel,
                MedicalAndHealth_Counter = W.Welcome_PredictionProfile_PredictionCategories_MedicalAndHealth_SelectedCounter,

            });
        }

        /// <summary>
        /// This delegates to the manager, and the Next button adds the result to the custom count
        /// before comparing the total against three.
        /// </summary>
        public int HowManyBuiltInCategoriesSelected()
        {
            return Manager.HowManyBuiltInCategoriesSelected();
        }
        internal override void WireOnLoaded()
        {
        }

        internal override void WireOnClosed()
        {
        }
    }
}
