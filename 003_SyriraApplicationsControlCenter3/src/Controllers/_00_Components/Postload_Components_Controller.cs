/*
 * Starts post-load services once the main window has loaded: a licensing sync, the retroactive
 * activation confirmation manager, and the uninstallation manager.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._00_Components
{
    using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
    using Syrira.Applications.ControlCenter3.Core.Managers.LAM;
    using Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder;
    using Syrira.Applications.ControlCenter3.UI.Controllers._04_TrayProgressBar;

    internal class Postload_Components_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            // sync licensing
            SyriraLicensingManager.Instance.Sync();

            // follow the retroactive activation confirmation
            RetroactiveActivationConfirmationManager.Instance.Start();

            // initialize the uninstallation manager
            W.GetController<TrayProgress_MainWindowLauncher_Controller>().ProgressVisibilityEnabled = true;
            // Progress visibility on the tray progress controller is switched on before the
            // uninstallation manager initializes; until then that controller ignores every
            // progress change.
            UninstallationManager.Instance.Initialize();
        }

        internal override void WireOnClosed()
        {
        }
    }
}
