/*
 * Defines two choices; DontOfferFilename comes first, so it is 0 and the enum's default value.
 */
namespace Syrira.Applications.TelneRen2.Controllers.Document.Extensions
{
    public enum SaveFileDialogFilePrompt
    {
        DontOfferFilename,
        OfferFilename
    }
}
