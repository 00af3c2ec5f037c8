/*
 * Brings the main window to the front when the signals file watcher reports a request for this
 * running control center instance to maximize itself.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._05_AutoWindowsRestore
{
    using Syrira.Applications.ControlCenter3.Core.Extensions;
    using Syrira.Applications.TelneRen2.Artifacts;
    using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
    using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
    using Syrira.Infra.PortableLibrary.GraphicsExtensions;

    internal class AutoWindowsRestore_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            // Wired during initialization, so a request can arrive before the window has loaded;
            // the IsLoaded check drops such requests rather than queueing them.
            SignalsFileSystemWatcher.Instance.RequestedTheCurrentInstanceOfControlCenterToMaximizeItself += () => W.CrossThreadExecute(() =>
            {
                if (W.IsLoaded)
                {
                    W.BringToFront();
                }
            });
        }

        internal override void WireOnLoaded()
        {
        }

        internal override void WireOnClosed()
        {
        }
    }
}
