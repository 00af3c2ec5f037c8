using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Data.ConfigurationDB.CustomMade;

namespace Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder
{
    /// <summary>
    /// Does what the uninstaller asks the running Control Center through its two signals (sent by
    /// "/u_backup" and "/u_deactivate"): back up the configuration that a later installation
    /// restores, and give this device's licence activation back. Each signal is deleted when its
    /// work is done, which tells the uninstaller to go on.
    /// </summary>
    public class UninstallationManager
    {
        public static volatile UninstallationManager Instance = new UninstallationManager();

        private readonly object mInitializeLock = new object();
        private bool mIsInitialized;

        private UninstallationManager()
        {
        }

        public void Initialize()
        {
            lock (mInitializeLock)
            {
                if (mIsInitialized)
                    return;
                mIsInitialized = true;
                SignalsFileSystemWatcher.Instance.RequestedToRunBackupBeforeUninstallation += BackupConfigurationBeforeUninstallation;
                SignalsFileSystemWatcher.Instance.RequestedToRemoveLicenseActivationBeforeUninstallation += RemoveLicenseActivationBeforeUninstallation;
            }
        }

        /// <summary>
        /// The backup goes where SyriraPostInstallationManager restores from.
        /// </summary>
        private void BackupConfigurationBeforeUninstallation()
        {
            TrayProgressBarManager.Instance.ReportProgress(10, "Backing up your settings");
            ConfigManager.Instance.BackupAllSections();
            TrayProgressBarManager.Instance.ReportProgress(100, "Your settings are backed up");
            CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation);
            TrayProgressBarManager.Instance.ReportCompleted();
        }

        private void RemoveLicenseActivationBeforeUninstallation()
        {
            TrayProgressBarManager.Instance.ReportProgress(10, "Releasing this device's licence activation");
            var result = SyriraLicensingManager.Instance.ReleaseActivation();
            TrayProgressBarManager.Instance.ReportProgress(100, result.IsActivated ? "The licence activation is released" : result.Reason);
            CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation);
            TrayProgressBarManager.Instance.ReportCompleted();
        }
    }
}
