using Syrira.Applications.ControlCenter3.Core.Managers.Categories;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.B_Categories
{
    /// <summary>
    /// The built-in categories of Prediction Profile > Categories: the same manager the welcome step
    /// uses, over the elements of this tab.
    /// </summary>
    internal class PredictionCategories_BuiltInCategories_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            // Built once. Each time the tab is shown, a new manager is created over these same
            // elements.
            var repository = new BuiltInCategoriesUIRepository()
            {
                ResourceContainer = W.PredictionProfile_PredictionCategories_CategoriesBorder,
                Technology_Panel = W.PredictionProfile_PredictionCategories_Technology_TogglesPanel,
                Technology_Counter = W.PredictionProfile_PredictionCategories_Technology_SelectedCounter,
                Industries_Panel = W.PredictionProfile_PredictionCategories_Industries_TogglesPanel,
                Industries_Counter = W.PredictionProfile_PredictionCategories_Industries_SelectedCounter,
                BusinessAndFinance_Panel = W.PredictionProfile_PredictionCategories_BusinessAndFinance_TogglesPanel,
                BusinessAndFinance_Counter = W.PredictionProfile_PredictionCategories_BusinessAndFinance_SelectedCounter,
                LawAndGovernment_Panel = W.PredictionProfile_PredictionCategories_LawAndGovernment_TogglesPanel,
                LawAndGovernment_Counter = W.PredictionProfile_PredictionCategories_LawAndGovernment_SelectedCounter,
                Academic_Panel = W.PredictionProfile_PredictionCategories_Academic_TogglesPanel,
                Academic_Counter = W.PredictionProfile_PredictionCategories_Academic_SelectedCounter,
                ArtsAndEntertainment_Panel = W.PredictionProfile_PredictionCategories_ArtsAndEntertainment_TogglesPanel,
                ArtsAndEntertainment_Counter = W.PredictionProfile_PredictionCategories_ArtsAndEntertainment_SelectedCounter,
                Sports_Panel = W.PredictionProfile_PredictionCategories_Sports_TogglesPanel,
                Sports_Counter = W.PredictionProfile_PredictionCategories_Sports_SelectedCounter,
                MedicalAndHealth_Panel = W.PredictionProfile_PredictionCategories_MedicalAndHealth_TogglesPanel,
                MedicalAndHealth_Counter = W.PredictionProfile_PredictionCategories_MedicalAndHealth_SelectedCounter,
            };

            // The welcome step's own toggles change the selection too, so the toggles are built from
            // the saved selection each time the tab is shown.
            W.PredictionProfile_PredictionCategories_EntireTabControl.IsVisibleChanged += (sender, args) =>
            {
                // IsVisibleChanged also fires when the tab is hidden, and only becoming visible
                // rebuilds. A selection changed elsewhere while the tab was hidden therefore shows
                // on the next visit.
                if ((bool)args.NewValue)
                    BuiltInCategoriesManager.Create(repository);
            };
        }

        /// <summary>
        /// Nothing to wire here, because the toggles are built when the tab is first shown, not on
        /// load.
        /// </summary>
        internal override void WireOnLoaded()
        {
        }

        /// <summary>
        /// Nothing to release: the handler on the tab lives as long as the window.
        /// </summary>
        internal override void WireOnClosed()
        {
        }
    }
}
