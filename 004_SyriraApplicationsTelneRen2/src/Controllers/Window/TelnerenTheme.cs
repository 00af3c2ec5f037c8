namespace Syrira.Applications.TelneRen2.Controllers.Window
{
    /// <summary>
    /// Values start at 1, so default(TelnerenTheme) is 0, which names no theme.
    /// </summary>
    public enum TelnerenTheme
    {
        Bright = 1,
        Dark = 2
    }
}
