/*
 * Creates the custom categories manager when the window initializes. It hands the manager a
 * repository holding the custom tab's scroll viewer, the shared tab control and tab item, the
 * toggle panel, the counter, the personal and shared header panels, the two category images, and
 * the three context-menu items. It also passes the dialog functions the manager uses to ask and
 * inform the user. Its only other job is to pass the manager's custom selection count to the
 * activation controller.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile
{
    class Welcome_PredictionProfile_PredictionCategories_Custom_Controller : AbsMainWindowController
    {
        private CustomCategoriesManager Manager { get; set; }

        internal override void WireOnInitialization()
        {
            // The two image entries take each image's Source value as it is at initialization, not
            // the Image controls themselves.
            Manager = CustomCategoriesManager.Create(new Core.Managers.Categories.CustomCategoriesUIRepository()
            {
                ResourceContainer = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_ScrollViewer,
                AllCategories_TabControl = W.Welcome_PredictionProfile_PredictionCategories_EntireTabControl,
                Custom_TabItem = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_EntireTabItem,

                Custom_Panel = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_TogglesPanel,

                Custom_Counter = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_SelectedCounter,

                PersonalCategories_HeaderPanel = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_PersonalCategories_HeaderPanel,
                SharedCategories_HeaderPanel = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_SharedCategories_HeaderPanel,

                PersonalCategory_ImageSource = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_PersonalCategories_CategoryImage.Source,
                SharedCategory_ImageSource = W.Welcome_PredictionProfile_PredictionCategories_CustomCategories_SharedCategories_CategoryImage.Source,

                ContextMenu = W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_EntireContextMenu,
                
                ContextMenuItem_ShareCategory = W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_ShareCategoryWithMyNetwork_MenuItem,
                ContextMenuItem_StopSharingCategory = W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_StopSharingThisCategory_MenuItem,
                ContextMenuItem_DeleteCategory = W.Welcome_PredictionProfile_PredictionCategories_ContextMenu_DeleteCategory_MenuItem,

                YesNoDialog = InfoDialogWindow.YesNo,
                InfoDialog = InfoDialogWindow.Info,
            });
        }

        /// <summary>
        /// This delegates to the manager, which is null until WireOnInitialization has run. The
        /// Next button adds this value to the built-in count.
        /// </summary>
        public int HowManyCustomCategoriesSelected()
        {
            return Manager.HowManyCustomCategoriesSelected();
        }
        internal override void WireOnLoaded()
        {

        }

        internal override void WireOnClosed()
        {
        }
    }
}
