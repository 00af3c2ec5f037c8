/*
 * Defines two choices; ShowDialogAnyway comes first, so it is 0 and the default value.
 */
namespace Syrira.Applications.TelneRen2.Controllers.Document
{
    public enum SavingDocumentMode
    {
        ShowDialogAnyway,
        ShowDialogOnlyIfNeeded,
    }
}
