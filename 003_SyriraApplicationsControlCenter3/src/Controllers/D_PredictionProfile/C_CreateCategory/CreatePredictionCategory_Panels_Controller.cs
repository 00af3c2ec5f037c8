using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    /// <summary>
    /// Shows the one panel of the create-category wizard that matches its stage.
    /// </summary>
    internal class CreatePredictionCategory_Panels_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            SetPanelsMode(CreationPredictionCategoryPanelsMode.Import);
        }

        /// <summary>
        /// Panels that are not shown are collapsed, which also stops the scanning animation.
        /// Reaching the final stage refreshes the finalization panel from the scan.
        /// </summary>
        internal void SetPanelsMode(CreationPredictionCategoryPanelsMode mode)
        {
            W.PredictionProfile_CreatePredictionCategory_Import_EntirePanel.Visibility = VisibleWhen(mode == CreationPredictionCategoryPanelsMode.Import);
            W.PredictionProfile_CreatePredictionCategory_Scanning_EntirePanel.Visibility = VisibleWhen(mode == CreationPredictionCategoryPanelsMode.Scanning);
            W.PredictionProfile_CreatePredictionCategory_Finalization_EntirePanel.Visibility = VisibleWhen(mode == CreationPredictionCategoryPanelsMode.Finalizing);

            if (mode == CreationPredictionCategoryPanelsMode.Finalizing)
            {
                W.GetController<CreatePredictionCategory_Finalize_Controller>().SwitchToFinalizationMode();
            }
        }

        private static Visibility VisibleWhen(bool isShown)
        {
            return isShown ? Visibility.Visible : Visibility.Collapsed;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
