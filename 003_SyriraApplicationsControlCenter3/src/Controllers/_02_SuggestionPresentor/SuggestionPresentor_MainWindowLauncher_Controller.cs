namespace Syrira.Applications.ControlCenter3.UI.Controllers._02_SuggestionPresentor
{
    using Syrira.Applications.ControlCenter3.UI.UI.SuggestionPresentor;
    using System.Windows.Interop;

    /// <summary>
    /// Creates the suggestion overlay once the main window has loaded. Its constructor registers it
    /// with the suggestion presenter controller.
    /// </summary>
    internal class SuggestionPresentor_MainWindowLauncher_Controller : AbsMainWindowController
    {
        private SuggestionPresentorWindow SuggestionWindow { get; set; }

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            SuggestionWindow = new SuggestionPresentorWindow();

            // The window shows itself without activation at the first suggestion, which needs its
            // native handle; creating the handle here keeps it hidden until then.
            new WindowInteropHelper(SuggestionWindow).EnsureHandle();
        }

        internal override void WireOnClosed()
        {
        }
    }
}
