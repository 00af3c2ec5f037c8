/*
 * Drives the system notification that offers a newer Syrira version, moving it from a download
 * state to an install state. On load, up to three feature lines and the button captions are filled
 * from VersionDetailsDownloaderManager's NewVersionData, and the click handlers are attached.
 * Clicking download hides the notification while SetupFileDownloaderManager fetches the setup. Its
 * first callback switches the headers and buttons to the install pair and shows the notification
 * again, and its second callback closes it. Install launches the setup path the downloader last
 * recorded, and closing cancels any active download.
 */
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Data.ConfigurationDB.CustomMade;
using System.Windows;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_NewVersionAvailable
{
    internal class Notification_NewVersionAvailable_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.System);
            W.SetActiveStackPanel(W.NewVersionAvailable_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            WireFeatureBenefits();
            WireButtons();
        }

        private void WireButtons()
        {
            // Resets both header and button pairs to the download state; the install pair only
            // appears after the first download callback runs.
            W.NewVersionAvailable_DownloadHeader.Visibility = Visibility.Visible;
            W.NewVersionAvailable_InstallHeader.Visibility = Visibility.Collapsed;

            W.NewVersionAvailable_DownloadNewVersion_Button.Visibility = Visibility.Visible;
            W.NewVersionAvailable_InstallNewVersion_Button.Visibility = Visibility.Collapsed;

            // Fallback caption, kept when NewVersionData returns null.
            W.NewVersionAvailable_DownloadNewVersion_Button.Content = "Upgrade Syrira";
            var newVersion = VersionDetailsDownloaderManager.Instance.NewVersionData();
            if (newVersion != null) {
                var version = newVersion.Version;
                // Version formatted with two decimals, so 8.1 shows as "Upgrade to Syrira 8.10".
                W.NewVersionAvailable_DownloadNewVersion_Button.Content = "Upgrade to Syrira {0:0.00}".SafeFormat(version);
                W.NewVersionAvailable_InstallNewVersion_Button.Content = "Install";
            }

            W.NewVersionAvailable_DownloadNewVersion_Button.Click += (sender, args) =>
            {
                // Stays hidden until a download callback either makes it Visible again or closes
                // it.
                W.Visibility = Visibility.Hidden;
                SetupFileDownloaderManager.Instance.Async_DownloadLatestSyriraVersion(
                s =>
                {
                    // The download finishes asynchronously, so the control changes go through
                    // CrossThreadExecute rather than being made directly from the callback.
                    W.CrossThreadExecute(() =>
                    {
                        W.NewVersionAvailable_DownloadNewVersion_Button.Visibility = Visibility.Collapsed;
                        W.NewVersionAvailable_InstallNewVersion_Button.Visibility = Visibility.Visible;

                        W.NewVersionAvailable_DownloadHeader.Visibility = Visibility.Collapsed;
                        W.NewVersionAvailable_InstallHeader.Visibility = Visibility.Visible;
                        W.Visibility = Visibility.Visible;
                    });
                },
                () =>
                {
                    W.Close();
                }
                );
            };

            W.NewVersionAvailable_InstallNewVersion_Button.Click += (o, eventArgs) =>
            {
                // The path is read at click time, so it is the setup fetched by the earlier
                // download step.
                var setupPath = SetupFileDownloaderManager.Instance.LastDownloaded_SetupPath;
                SyriraExecutableLauncher.Instance.LaunchSyriraSetupFile(setupPath);
                W.Close();
            };
        }

        private void WireFeatureBenefits()
        {
            // Cleared first so that slots without a matching feature stay blank.
            W.NewVersionAvailable_NewVersionFeature_1.Text = string.Empty;
            W.NewVersionAvailable_NewVersionFeature_2.Text = string.Empty;
            W.NewVersionAvailable_NewVersionFeature_3.Text = string.Empty;

            var lastVersion = VersionDetailsDownloaderManager.Instance.NewVersionData();
            if (lastVersion == null) return;
            if (lastVersion.NewFeatures.IsNullOrEmpty()) return;
            // Fills the slots in order and ignores anything past the third; with two features,
            // slots 1 and 2 get trimmed text and slot 3 stays empty.
            if (lastVersion.NewFeatures.SafeCount() >= 1) { W.NewVersionAvailable_NewVersionFeature_1.Text = lastVersion.NewFeatures[0].SafeTrim(); }
            if (lastVersion.NewFeatures.SafeCount() >= 2) { W.NewVersionAvailable_NewVersionFeature_2.Text = lastVersion.NewFeatures[1].SafeTrim(); }
            if (lastVersion.NewFeatures.SafeCount() >= 3) { W.NewVersionAvailable_NewVersionFeature_3.Text = lastVersion.NewFeatures[2].SafeTrim(); }
        }

        internal override void WireOnClosed()
        {
            // Runs for every close, including the one from the install button and the second
            // download callback, and asks the downloader to stop any transfer still active.
            SetupFileDownloaderManager.Instance.CancelActiveDownload();
        }
    }
}
