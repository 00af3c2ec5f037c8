/*
 * Three modes for the create-category panels: Import, Scanning and Finalizing.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    public enum CreationPredictionCategoryPanelsMode
    {
        Import,
        Scanning,
        Finalizing
    }
}
