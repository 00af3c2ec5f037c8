using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Infra.CommonUtilities;
using System.IO;
using Xunit;

namespace Syrira.Tests.ControlCenterState
{
    public class PostInstallationTests
    {
        public PostInstallationTests()
        {
            Assert.NotNull(TestDataFolder.Root);
        }

        /// <summary>
        /// The marker is written as the installer leaves it. The start must read it and delete it.
        /// </summary>
        private static PostInstallationScenario StartAfterInstalling(string installerMarker)
        {
            File.WriteAllText(SyriraPostInstallationManager.InstallationMarkerPath(), installerMarker);
            SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();
            Assert.True(SyriraPostInstallationManager.Instance.IsControlCenterAutoInitializated);
            // Deleting the marker keeps the next start from handling the same installation again.
            Assert.False(File.Exists(SyriraPostInstallationManager.InstallationMarkerPath()));
            return SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario;
        }

        /// <summary>
        /// A reinstallation after an uninstallation gets back the backed-up configuration; then each
        /// later installation is told from the one the configuration last saw.
        /// </summary>
        [Fact]
        public void EachInstallationIsDetectedAgainstTheStoredConfiguration()
        {
            // The uninstallation left only the backup behind.
            File.WriteAllText(Path.Combine(SyriraPathExtensions.ConfigurationFolder(), "V2_Configuration_Version.json"), "{}");
            // Only the backup holds the invites, so the user name can come back only by restoring
            // it.
            File.WriteAllText(Path.Combine(SyriraPathExtensions.ConfigurationBackupFolder(), "V2_Configuration_Invites.json"), "{\"UserFullName\":\"Restored User\"}");
            // The singleton re-reads the files, so it sees the empty version section.
            ConfigManager.Instance.Initialize();

            // With no installed version the install counts as fresh, and the backup is restored.
            Assert.Equal(PostInstallationScenario.FreshInstall, StartAfterInstalling("{\"VersionNumber\":3.0,\"IsTrialInstallation\":true}"));
            Assert.Equal("Restored User", ConfigManager.Instance.Invites.UserFullName);
            Assert.Equal(3.0, ConfigManager.Instance.Version.Syrira_InstalledVersionNumber);

            // A move from a trial 3.0 to a full 3.1 counts as an upgrade from trial. A later full
            // version counts as a plain upgrade.
            Assert.Equal(PostInstallationScenario.UpgradeFromTrial, StartAfterInstalling("{\"VersionNumber\":3.1,\"IsTrialInstallation\":false}"));
            Assert.Equal(PostInstallationScenario.Upgrade, StartAfterInstalling("{\"VersionNumber\":3.2,\"IsTrialInstallation\":false}"));
            // With the flag set, the result is MarkedForForceOffer even at the version already
            // installed.
            Assert.Equal(PostInstallationScenario.MarkedForForceOffer, StartAfterInstalling("{\"VersionNumber\":3.2,\"MarkedForForceOffer\":true}"));
        }
    }
}
