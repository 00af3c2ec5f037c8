/*
 * Wires navigation buttons in the prediction-profile screens. Two create-custom-category buttons
 * both switch to the create-category tab. The finalization step's create-a-new-category button
 * sends the wizard back to its Import panel and resets the scanning data through the other
 * controllers.
 */
using System.Windows;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    internal class CreatePredictionCategory_Misc_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            W.PredictionProfile_PredictionCategories_CreateCustomCategory_Button.Click +=
                (sender, args) =>
                {
                    W.PredictionProfile_CreatePredictionCategory_TabItem.IsSelected = true;
                }; 
            
            W.PredictionProfile_PredictionCategories_CustomCategories_PersonalCategories_HeaderPanel_CreateCustomCategoryButton.Click +=
                (sender, args) =>
                {
                    W.PredictionProfile_CreatePredictionCategory_TabItem.IsSelected = true;
                };
            
            W.PredictionProfile_CreatePredictionCategory_Finalization_CreateANewCategory.Click +=
                (sender, args) =>
                {
                    // Uses the same reset pair that the finalize controller runs after a
                    // successful import, so both ways of starting over leave the wizard in the
                    // same state.
                    W.GetController<CreatePredictionCategory_Panels_Controller>().SetPanelsMode(CreationPredictionCategoryPanelsMode.Import);
                    W.GetController<CreatePredictionCategory_Scanning_Controller>().InitializeScanningData();
                };
        }

        internal override void WireOnClosed()
        {
        }
    }
}
