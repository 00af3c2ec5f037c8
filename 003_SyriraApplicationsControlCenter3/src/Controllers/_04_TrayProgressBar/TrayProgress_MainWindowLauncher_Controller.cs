/*
 * Shows background-task progress in a separate tray progress window. The window is created during
 * initialization and fed by TrayProgressBarManager events. Progress is ignored until another
 * controller sets ProgressVisibilityEnabled; after that, the master config decides whether
 * progress is shown or the window is hidden.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._04_TrayProgressBar
{
    using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
    using Syrira.Applications.ControlCenter3.UI.UI.TrayProgressBar;
    using Syrira.Infra.PortableLibrary.GraphicsExtensions;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

    internal class TrayProgress_MainWindowLauncher_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Defaults to false; the post-load components controller sets it to true just before
        /// initializing the uninstallation manager.
        /// </summary>
        internal bool ProgressVisibilityEnabled { get; set; }

        private TrayProgressBarWindow ProgressWindow { get; set; }

        internal override void WireOnInitialization()
        {
            ProgressWindow = new TrayProgressBarWindow();

            TrayProgressBarManager.Instance.ProgressChanged += (args) =>
            {
                if (ProgressVisibilityEnabled == false) return;
                if (ConfigManager.Instance.Master.General_ShowProgressBarWhenRunningBackgroundTasks == true)
                {
                    ProgressWindow.SetProgress(args.ProgressPercentageValue, args.ProgressLabelString);
                }
                else
                {
                    ProgressWindow.HideIfNotHided();
                }
            };

            // Completion hides the window without checking ProgressVisibilityEnabled or the config
            // setting.
            TrayProgressBarManager.Instance.ProgressCompleted += ProgressWindow.HideIfNotHided;
        }

        internal override void WireOnLoaded()
        {
        }

        internal override void WireOnClosed()
        {
        }
    }
}
