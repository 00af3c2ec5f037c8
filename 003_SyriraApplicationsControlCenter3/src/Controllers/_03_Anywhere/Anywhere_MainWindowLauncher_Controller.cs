/*
 * Opens the Anywhere window once the main window has loaded, except in the Enterprise edition.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._03_Anywhere
{
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.UI.UI.Anywhere;
    using Syrira.Infra.CommonUtilities;

    internal class Anywhere_MainWindowLauncher_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Set only on load in editions other than Enterprise; WireOnClosed leaves it untouched.
        /// </summary>
        private AnywhereWindow SyriraAnywhereWindow { get; set; }

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            // Enterprise edition never creates the Anywhere window, so SyriraAnywhereWindow stays
            // null there.
            if (ConfigManager.Instance.Edition == SyriraEditionType.Enterprise) return;

            SyriraAnywhereWindow = new AnywhereWindow();
            SyriraAnywhereWindow.Show();
        }

        internal override void WireOnClosed()
        {
        }
    }
}
