using Syrira.Applications.ControlCenter3.Core.Managers.Categories;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.B_Categories
{
    /// <summary>
    /// The custom categories of Prediction Profile > Categories: the same manager the welcome step
    /// uses, over the elements of this tab.
    /// </summary>
    internal class PredictionCategories_CustomCategories_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Kept so RefreshCustomCategories can reach the manager. It is null until
        /// WireOnInitialization has run.
        /// </summary>
        private CustomCategoriesManager Manager { get; set; }

        internal override void WireOnInitialization()
        {
            // Built once at initialization. The dialogs are passed as methods so the manager can
            // ask and inform the user. The two image sources are read from the window's images at
            // this moment.
            Manager = CustomCategoriesManager.Create(new CustomCategoriesUIRepository()
            {
                ResourceContainer = W.PredictionProfile_PredictionCategories_CustomCategories_ScrollViewer,
                AllCategories_TabControl = W.PredictionProfile_PredictionCategories_EntireTabControl,
                Custom_TabItem = W.PredictionProfile_PredictionCategories_CustomCategories_EntireTabItem,
                Custom_Panel = W.PredictionProfile_PredictionCategories_CustomCategories_TogglesPanel,
                Custom_Counter = W.PredictionProfile_PredictionCategories_CustomCategories_SelectedCounter,
                PersonalCategories_HeaderPanel = W.PredictionProfile_PredictionCategories_CustomCategories_PersonalCategories_HeaderPanel,
                SharedCategories_HeaderPanel = W.PredictionProfile_PredictionCategories_CustomCategories_SharedCategories_HeaderPanel,
                PersonalCategory_ImageSource = W.PredictionProfile_PredictionCategories_CustomCategories_PersonalCategories_CategoryImage.Source,
                SharedCategory_ImageSource = W.PredictionProfile_PredictionCategories_CustomCategories_SharedCategories_CategoryImage.Source,
                ContextMenu = W.PredictionProfile_PredictionCategories_ContextMenu_EntireContextMenu,
                ContextMenuItem_ShareCategory = W.PredictionProfile_PredictionCategories_ContextMenu_ShareCategoryWithMyNetwork_MenuItem,
                ContextMenuItem_StopSharingCategory = W.PredictionProfile_PredictionCategories_ContextMenu_StopSharingThisCategory_MenuItem,
                ContextMenuItem_DeleteCategory = W.PredictionProfile_PredictionCategories_ContextMenu_DeleteCategory_MenuItem,
                YesNoDialog = InfoDialogWindow.YesNo,
                InfoDialog = InfoDialogWindow.Info,
            });
        }

        /// <summary>
        /// Rebuilds the toggles from the custom categories on disk, so a category created by the
        /// wizard shows at once.
        /// </summary>
        internal void RefreshCustomCategories()
        {
            // Calling this before WireOnInitialization throws, since Manager is still null.
            Manager.RefreshCustomCategories();
        }

        internal override void WireOnLoaded()
        {
        }

        internal override void WireOnClosed()
        {
        }
    }
}
