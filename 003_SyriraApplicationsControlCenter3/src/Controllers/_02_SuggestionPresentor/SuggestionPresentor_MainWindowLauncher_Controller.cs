namespace Syrira.Applications.ControlCenter3.UI.Controllers._02_SuggestionPresentor
{
    using Syrira.Applications.ControlCenter3.UI.UI.SuggestionPresentor;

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
        }

        internal override void WireOnClosed()
        {
        }
    }
}
