using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    /// <summary>
    /// Tells what the installer just did. The installer leaves PostInstallation.json in the
    /// Installation data folder; the first start after it compares that with the stored version
    /// section, restores a configuration backed up before an uninstallation on a fresh install,
    /// records the installation and removes the file.
    /// </summary>
    public class SyriraPostInstallationManager
    {
        public static volatile SyriraPostInstallationManager Instance = new SyriraPostInstallationManager();

        private SyriraPostInstallationManager()
        {
        }

        /// <summary>
        /// What the installer writes.
        /// </summary>
        private class InstallationMarker
        {
            public double VersionNumber { get; set; }
            public bool IsTrialInstallation { get; set; }
            public bool MarkedForForceOffer { get; set; }
        }

        /// <summary>
        /// The scenario of the installation this start followed; a start that follows none counts as
        /// the installation it runs on, first installed.
        /// </summary>
        public PostInstallationScenario LastDetectPostInstallationScenario { get; private set; } = PostInstallationScenario.FreshInstall;

        /// <summary>
        /// True when this start is the one the installer made, right after installing.
        /// </summary>
        public bool IsControlCenterAutoInitializated { get; private set; }

        public static string InstallationMarkerPath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Installation"), "PostInstallation.json");
        }

        public void RestoreAndSyncExternalConfigurationIfNeeded()
        {
            var markerPath = InstallationMarkerPath();
            var marker = File.Exists(markerPath) ? File.ReadAllText(markerPath).JsonDeserialize<InstallationMarker>() : null;
            if (marker == null)
                return;

            IsControlCenterAutoInitializated = true;
            var storedVersion = ConfigManager.Instance.Version;
            LastDetectPostInstallationScenario = DetectScenario(marker, storedVersion.Syrira_InstalledVersionNumber > 0, storedVersion.Syrira_IsTrialInstallation);

            if (LastDetectPostInstallationScenario == PostInstallationScenario.FreshInstall)
                RestoreBackedUpConfiguration();

            var version = ConfigManager.Instance.Version;
            version.Syrira_InstalledVersionNumber = marker.VersionNumber;
            version.Syrira_IsTrialInstallation = marker.IsTrialInstallation;
            ConfigManager.Instance.UpdateVersion(version);

            File.Delete(markerPath);
        }

        private static PostInstallationScenario DetectScenario(InstallationMarker marker, bool wasInstalledBefore, bool wasTrialInstallation)
        {
            if (marker.MarkedForForceOffer)
                return PostInstallationScenario.MarkedForForceOffer;
            if (!wasInstalledBefore)
                return PostInstallationScenario.FreshInstall;
            if (wasTrialInstallation && !marker.IsTrialInstallation)
                return PostInstallationScenario.UpgradeFromTrial;
            return PostInstallationScenario.Upgrade;
        }

        /// <summary>
        /// The sections saved before an uninstallation replace the fresh installation's values.
        /// </summary>
        private static void RestoreBackedUpConfiguration()
        {
            var backupFiles = Directory.GetFiles(SyriraPathExtensions.ConfigurationBackupFolder(), "*.json");
            if (backupFiles.Length == 0)
                return;

            foreach (var backupFile in backupFiles)
                File.Copy(backupFile, Path.Combine(SyriraPathExtensions.ConfigurationFolder(), Path.GetFileName(backupFile)), true);
            ConfigManager.Instance.Initialize();
        }
    }
}
