/*
 * Starts and stops the application's background managers together with the main window.
 * WireOnInitialization initializes the configuration first, because the steps after it read the
 * edition, the privacy version and the invite settings from it. The network sync and network
 * statistics managers start only for the EW edition. A deep link runs only after the stored
 * privacy policy version matches the expected one. WireOnClosed calls Shutdown, which stops the
 * managers in its own fixed order.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Privacy;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Addin;
using Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Adapter.Controller2;


namespace Syrira.Applications.ControlCenter3.UI.Controllers._00_Components
{
    internal class Preload_Components_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            // Has to run first, since the edition check and UserAcceptedPrivacyPolicy both read
            // ConfigManager.
            ConfigManager.Instance.Initialize();
            PersonalStatisticsManager.Instance.Start();
            BackgroundTasksManager.Instance.Start();

            // Only the EW edition starts network syncing and network statistics; other editions
            // skip both.
            if (ConfigManager.Instance.Edition == SyriraEditionType.EW)
            {
                NetworkSyncManager.Instance.Start();
                NetworkStatisticsManager.Instance.Initialize();
            }

            // The licensing sync runs after the optional network managers are set up and before
            // the managers after it are started.
            SyriraLicensingManager.Instance.Sync();
            SuggestionPresentorManager.Instance.Start();
            TrayProgressBarManager.Instance.Start();
            SignalsFileSystemWatcher.Instance.Start();
            OfficeAddinsProtectorManager.Instance.Start();
            VersionDetailsDownloaderManager.Instance.Start();
            Notifications_Scheduler_Manager.Instance.Start();
            InviteStatusSyncManager.Instance.Start();
            PrivacyIndicatorManager.Instance.EnsurePrivacyFlag();
            ChromeExtensionManager.Instance.Start();

            // The deep link is skipped entirely unless the privacy policy check passes.
            if (UserAcceptedPrivacyPolicy())
            {
                DeepLinkManager.Instance.RunDeepLink(runSilentOnly: false);
            }
        }

        internal override void WireOnLoaded()
        {

        }

        internal override void WireOnClosed()
        {
            // Closing the window is what stops the managers.
            this.Shutdown();
        }

        private bool UserAcceptedPrivacyPolicy()
        {
            int userAcceptedPrivacyPolicyVersion = ConfigManager.Instance.Master.Meta_LastAgreedPrivacyPolicyVersion;
            // Needs an exact match, so any other stored version, lower or higher, counts as not
            // accepted.
            int latestPrivacyPolicyVersion = 20200406;
            return userAcceptedPrivacyPolicyVersion == latestPrivacyPolicyVersion;
        }

        internal void Shutdown()
        {
            // NetworkSyncManager is shut down here even when the edition never started it.
            VersionDetailsDownloaderManager.Instance.Shutdown();
            Notifications_Scheduler_Manager.Instance.Shutdown();
            ChromeExtensionManager.Instance.Shutdown();
            OfficeAddinsProtectorManager.Instance.Shutdown();
            SignalsFileSystemWatcher.Instance.Shutdown();
            TrayProgressBarManager.Instance.Shutdown();
            BackgroundTasksManager.Instance.Shutdown();
            NetworkSyncManager.Instance.Shutdown();
            PersonalStatisticsManager.Instance.Shutdown();
            AdapterController2.Instance.Shutdown();
            SuggestionPresentorManager.Instance.Shutdown();
        }
    }
}
