using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Syrira.Tests.OnlineServices
{
    public class VersionDownloadTests : IClassFixture<OnlineServicesStandIn>
    {
        private readonly OnlineServicesStandIn mStandIn;
        /// <summary>
        /// 3 * 1024 * 1024 bytes is 3072 KiB, the size the progress reports below expect.
        /// </summary>
        private readonly byte[] mInstaller = new byte[3 * 1024 * 1024];

        public VersionDownloadTests(OnlineServicesStandIn standIn)
        {
            mStandIn = standIn;
            OnlineServicesStandIn.UseAddress(standIn.Address);
            // The fixed seed gives the same bytes on every run. The varied content makes the
            // byte-by-byte comparison meaningful.
            new Random(7).NextBytes(mInstaller);
            File.WriteAllBytes(Path.Combine(standIn.ReleasesFolder, "SyriraSetup.exe"), mInstaller);
            // 99.5 is above the installed 3.2 set below, so a new version is offered.
            WriteManifest(99.5);
            ConfigManager.Instance.Version.Syrira_InstalledVersionNumber = 3.2;
        }

        private void WriteManifest(double version)
        {
            // Invariant culture writes 99.5 with a dot. A comma decimal separator would make the
            // JSON invalid.
            File.WriteAllText(Path.Combine(mStandIn.ReleasesFolder, "manifest.json"),
                "{\"Version\":" + version.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"NewFeatures\":[\"Faster\",\"Smarter\"],"
                + "\"X64InstallerUrl\":\"releases/files/SyriraSetup.exe\",\"X86InstallerUrl\":\"releases/files/SyriraSetup.exe\"}");
        }

        /// <summary>
        /// Counts the callbacks posted to it. The base Post queues each one to the thread pool, so
        /// they still run.
        /// </summary>
        private class PostCountingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback callback, object state)
            {
                Interlocked.Increment(ref Posts);
                base.Post(callback, state);
            }
        }

        private static string SetupFile(string name)
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Setup"), name);
        }

        [Fact]
        public void NewerManifestIsFoundAndItsInstallerDownloadedWithProgress()
        {
            VersionDetailsDownloaderManager.Instance.Start();
            OnlineServicesStandIn.WaitUntil(() => VersionDetailsDownloaderManager.Instance.NewVersionData() != null);
            // Shut down before reading, so no later poll can change the data under the assertions.
            VersionDetailsDownloaderManager.Instance.Shutdown();
            var newVersion = VersionDetailsDownloaderManager.Instance.NewVersionData();
            Assert.Equal(99.5, newVersion.Version);
            Assert.Equal("Smarter", newVersion.NewFeatures[1]);

            // The scheduler offers the new version.
            var presented = new ManualResetEventSlim();
            // Other notifications may be presented during the cycle. Only this one sets the event.
            Action<NotificationName> onPresent = e => { if (e == NotificationName.NewSyriraVersionAvailable) presented.Set(); };
            Notifications_Scheduler_Manager.Instance.PresentNotificationEvent += onPresent;
            Notifications_Scheduler_Manager.Instance.RequestOnDemandNotificationsCycle();
            Assert.True(presented.Wait(TimeSpan.FromSeconds(20)));
            Notifications_Scheduler_Manager.Instance.PresentNotificationEvent -= onPresent;

            SetupFileDownloadProgress lastProgress = null;
            string downloaded = null;
            var errors = 0;
            // The URL is relative to the service address, which is the one this test points at.
            SetupFileDownloaderManager.Instance.Async_DownloadSyriraVersion(url: newVersion.X64InstallerUrl,
                progressCallback: e => lastProgress = e, completedCallback: e => downloaded = e, errorCallback: () => errors++);
            // Callbacks arrive on other threads. The wait ends on either completion or an error.
            OnlineServicesStandIn.WaitUntil(() => downloaded != null || errors > 0);

            Assert.Equal(0, errors);
            Assert.Equal(mInstaller, File.ReadAllBytes(downloaded));
            Assert.Equal(SetupFile("SyriraSetup.exe"), downloaded);
            Assert.Equal(SetupFileDownloaderManager.Instance.LastDownloaded_SetupPath, downloaded);
            // 3 MiB reported as 3072 KiB, both as the total and as the amount downloaded at the
            // end.
            Assert.Equal(3072, lastProgress.TotalDownloadSizeInKiB);
            Assert.Equal(3072, lastProgress.AlreadyDownloadedSizeInKiB);
        }

        [Fact]
        public void CancelledDownloadLeavesNoFileAndCallsNothingBack()
        {
            // A copy under its own name, so this download's files never clash with SyriraSetup.exe
            // from the other test.
            File.Copy(Path.Combine(mStandIn.ReleasesFolder, "SyriraSetup.exe"), Path.Combine(mStandIn.ReleasesFolder, "Cancelled.exe"), true);
            var calledBack = false;
            var progressed = new ManualResetEventSlim();
            SetupFileDownloaderManager.Instance.Async_DownloadSyriraVersion("releases/files/Cancelled.exe",
                e => { SetupFileDownloaderManager.Instance.CancelActiveDownload(); progressed.Set(); },
                e => calledBack = true, () => calledBack = true);

            Assert.True(progressed.Wait(TimeSpan.FromSeconds(20)));
            // The partial ".part" file is removed once the download is cancelled.
            OnlineServicesStandIn.WaitUntil(() => !File.Exists(SetupFile("Cancelled.exe.part")));
            // A short pause gives a late completed or error callback time to set the flag.
            Thread.Sleep(200);
            Assert.False(File.Exists(SetupFile("Cancelled.exe")));
            Assert.False(calledBack);
        }

        [Fact]
        public void InstalledVersionInTheManifestOffersNothingAndFailedDownloadsCallTheErrorBack()
        {
            WriteManifest(3.2);
            VersionDetailsDownloaderManager.Instance.Start();
            // A manifest equal to the installed 3.2 leaves no new version data.
            OnlineServicesStandIn.WaitUntil(() => VersionDetailsDownloaderManager.Instance.NewVersionData() == null);
            VersionDetailsDownloaderManager.Instance.Shutdown();

            string downloaded = null;
            var errors = 0;
            // The error comes on the caller's context, where the new-version notification closes its window.
            var callersContext = new PostCountingContext();
            var previousContext = SynchronizationContext.Current;
            // Set only around the call, so the download picks up this context when it starts. It
            // is restored right after, leaving the thread as it was.
            SynchronizationContext.SetSynchronizationContext(callersContext);
            SetupFileDownloaderManager.Instance.Async_DownloadSyriraVersion("releases/files/Missing.exe", e => { }, e => downloaded = e, () => errors++);
            SynchronizationContext.SetSynchronizationContext(previousContext);
            OnlineServicesStandIn.WaitUntil(() => errors == 1);
            // Exactly one post, the error callback, sent back through the captured context.
            Assert.Equal(1, callersContext.Posts);
            Assert.False(File.Exists(SetupFile("Missing.exe")));
            Assert.Null(downloaded);
        }
    }
}
