using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.LAM;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace Syrira.Tests.OnlineServices
{
    /// <summary>
    /// xUnit builds one fixture for the whole class and shares it across its tests, but it runs
    /// this constructor again for each test.
    /// </summary>
    public class LicensingTests : IClassFixture<OnlineServicesStandIn>
    {
        /// <summary>
        /// Created once per test run under the shared data root. Each queued licence file gets a
        /// fresh name, so files from earlier tests never collide.
        /// </summary>
        private static readonly string mTempFolder = Directory.CreateDirectory(Path.Combine(TestDataFolder.Root, "LicenceFiles")).FullName;
        private readonly OnlineServicesStandIn mStandIn;

        public LicensingTests(OnlineServicesStandIn standIn)
        {
            mStandIn = standIn;
            // Set again for every test, because another test class may have left the variable
            // pointing at its own fixture or at an unreachable address.
            OnlineServicesStandIn.UseAddress(standIn.Address);
        }

        private static void SyncAndWait()
        {
            using (var synced = new ManualResetEventSlim())
            {
                // The handler is subscribed before Sync is called, so a sync that finishes at once
                // still sets the event.
                Action onSynced = () => synced.Set();
                SyriraLicensingManager.Instance.SyncedLicensingData += onSynced;
                SyriraLicensingManager.Instance.Sync();
                // Waits at most 20 seconds. A sync that never reports fails the test instead of
                // hanging it.
                Assert.True(synced.Wait(TimeSpan.FromSeconds(20)));
                SyriraLicensingManager.Instance.SyncedLicensingData -= onSynced;
            }
        }

        private static string QueueLicenseFile()
        {
            var file = Path.Combine(mTempFolder, Guid.NewGuid().ToString("N") + ".l4c");
            File.WriteAllText(file, "licence file");
            L4C_AutoLicenseImportManager.Instance.MarkLicenseForImport(file);
            return Path.GetFileName(file);
        }

        [Fact]
        public void RefusedSyncHandsOverTheQueuedLicenceFileAndLeavesTheManagerUnlicensed()
        {
            QueueLicenseFile();
            SyncAndWait();

            var licensing = SyriraLicensingManager.Instance;
            // The queue is empty although the server refused the licence, so the file was handed
            // over anyway.
            Assert.Empty(L4C_AutoLicenseImportManager.Instance.QueuedLicenseFiles());
            Assert.Contains("grants no licence", licensing.LastRefusalReason);
            Assert.True(licensing.HasLicenseExpired());
        }

        [Fact]
        public void ActivationsAreRefusedAndAKeyOfAnotherDeviceIsTold()
        {
            var key = Guid.NewGuid().ToString("N");
            var fresh = SyriraLicensingManager.Instance.Activate(LicenseActivationKind.SerialKey, key);
            Assert.False(fresh.IsActivated);
            Assert.False(fresh.IsKeyAlreadyInUse);
            // The reason names the endpoint path, which ties the refusal to the licensing/activate
            // answer.
            Assert.Contains("licensing/activate", fresh.Reason);

            var usedKey = Guid.NewGuid().ToString("N");
            // The same key is registered from another device first, so the second activation sees
            // it as already in use. A fresh Guid keeps the key unique to this test.
            mStandIn.Post("licensing/activate", new { DeviceId = "another device", Key = usedKey });
            var used = SyriraLicensingManager.Instance.Activate(LicenseActivationKind.NineDigitCode, usedKey);
            Assert.False(used.IsActivated);
            Assert.True(used.IsKeyAlreadyInUse);
            Assert.True(SyriraLicensingManager.Instance.HasLicenseExpired());
        }

        [Fact]
        public void OfflineKeyIsKeptUntilTheServerAnswersItsConfirmation()
        {
            var pending = Path.Combine(SyriraPathExtensions.DataFolder("Licensing"), "PendingOfflineActivation.txt");
            Assert.False(SyriraLicensingManager.Instance.ActivateOffline(LicenseActivationKind.SerialKey, "OFFLINE-KEY").IsActivated);
            Assert.True(File.Exists(pending));

            RetroactiveActivationConfirmationManager.Instance.Start();
            // The pending file going away is the only sign that the confirmation was answered.
            // WaitUntil throws after 20 seconds.
            OnlineServicesStandIn.WaitUntil(() => !File.Exists(pending));
            Assert.True(SyriraLicensingManager.Instance.HasLicenseExpired());
        }

        [Fact]
        public void UninstallSignalsBackUpTheConfigurationAndReleaseTheActivationWithProgress()
        {
            var labels = new List<string>();
            // Progress can be raised on another thread, so the list is locked both here and where
            // it is read.
            Action<TrayProgressChangedArgs> onProgress = e => { lock (labels) labels.Add(e.ProgressLabelString); };
            TrayProgressBarManager.Instance.Start();
            TrayProgressBarManager.Instance.ProgressChanged += onProgress;
            // The watcher and the uninstallation manager must run before the signals are created,
            // or the signal files are never picked up.
            SignalsFileSystemWatcher.Instance.Start();
            UninstallationManager.Instance.Initialize();
            var signals = SyriraPathExtensions.SignalsFolder();

            CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation);
            // A handled signal file is deleted, and the wait below watches for that.
            OnlineServicesStandIn.WaitUntil(() => !File.Exists(Path.Combine(signals, CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation)));
            Assert.True(File.Exists(Path.Combine(SyriraPathExtensions.ConfigurationBackupFolder(), "V2_Configuration_Master.json")));

            CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation);
            OnlineServicesStandIn.WaitUntil(() => !File.Exists(Path.Combine(signals, CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation)));
            // Unsubscribed before the assertions, so no labels are added while the list is read.
            TrayProgressBarManager.Instance.ProgressChanged -= onProgress;
            lock (labels)
            {
                Assert.Contains("Your settings are backed up", labels);
                Assert.Contains(labels, e => e.Contains("licensing/release"));
            }
        }
    }
}
