using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Central.Controller.Core;
using Syrira.Infra.CommonExtensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Syrira.Tests.ControlCenterData
{
    public class DeepLinkAndChromeTests
    {
        private static bool WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void DeepLink_HandsTheRecentWordDocumentsToTheCentralService_OnceUntilTheyChange()
        {
            var documents = Path.Combine(TestDataFolder.Root, "DeepLinkDocuments");
            Directory.CreateDirectory(Path.Combine(documents, "Reports"));
            var recent = new[] { Path.Combine(documents, "letter.docx"), Path.Combine(documents, "Reports", "q3.docx") };
            foreach (var path in recent)
                File.WriteAllText(path, "document");
            File.WriteAllText(Path.Combine(documents, "~$letter.docx"), "lock file");
            File.WriteAllText(Path.Combine(documents, "notes.txt"), "not a Word document");
            File.WriteAllText(Path.Combine(documents, "old.docx"), "old");
            File.SetLastWriteTime(Path.Combine(documents, "old.docx"), DateTime.Now.AddDays(-200));
            Environment.SetEnvironmentVariable("SyriraDeepLinkDocumentsFolder", documents);

            CentralController.Instance.Initialize(true, false);
            try
            {
                Assert.Equal(1, DeepLinkManager.Instance.HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds());
                DeepLinkManager.Instance.RunDeepLink(runSilentOnly: false);
                var learned = Path.Combine(TestDataFolder.Root, "Central", "LearnedDocuments.json");
                Assert.True(WaitUntil(() => DeepLinkManager.Instance.HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds() == 0));
                Assert.Equal(recent.OrderBy(e => e), File.ReadAllText(learned).JsonDeserialize<Dictionary<string, DateTime>>().Keys.OrderBy(e => e));

                File.SetLastWriteTime(recent[0], DateTime.Now.AddMinutes(1));
                Assert.Equal(1, DeepLinkManager.Instance.HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds());
            }
            finally
            {
                CentralController.Instance.Shutdown();
                Environment.SetEnvironmentVariable("SyriraDeepLinkDocumentsFolder", null);
            }
        }

        /// <summary>
        /// The manager checks as it starts, in the background.
        /// </summary>
        private static bool CheckedUntil(Func<bool> condition)
        {
            ChromeExtensionManager.Instance.Start();
            try
            {
                return WaitUntil(condition);
            }
            finally
            {
                ChromeExtensionManager.Instance.Shutdown();
            }
        }

        [Fact]
        public void AnUpdatedChromeExtension_IsStoredInTheConfiguration_AndTheSchedulerPresentsIt()
        {
            var userData = Path.Combine(TestDataFolder.Root, "ChromeUserData");
            Action<string> installVersion = version =>
            {
                var folder = Path.Combine(userData, "Default", "Extensions", "syriraextensionid", version + "_0");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "manifest.json"), "{\"name\":\"Syrira Predictions\",\"version\":\"" + version + "\"}");
            };
            Directory.CreateDirectory(Path.Combine(userData, "Default", "Extensions"));
            Environment.SetEnvironmentVariable("SyriraChromeUserDataFolder", userData);
            var presented = new BlockingCollection<NotificationName>();
            Action<NotificationName> onPresent = name => presented.Add(name);
            Notifications_Scheduler_Manager.Instance.PresentNotificationEvent += onPresent;
            try
            {
                Assert.True(CheckedUntil(() => ChromeExtensionManager.Instance.State.IsChromeInstalled));
                Assert.False(ChromeExtensionManager.Instance.State.IsExtensionInstalled);

                installVersion("1.0");
                Assert.True(CheckedUntil(() => ChromeExtensionManager.Instance.State.ExtensionInstalledUtc.HasValue));
                Assert.Null(ChromeExtensionManager.Instance.State.ExtensionUpdatedUtc);

                Directory.Delete(Path.Combine(userData, "Default", "Extensions", "syriraextensionid", "1.0_0"), true);
                installVersion("1.1");
                Assert.True(CheckedUntil(() => ChromeExtensionManager.Instance.State.ExtensionUpdatedUtc.HasValue));
                Assert.Equal("1.1", ConfigManager.Instance.Version.ChromeExtension_VersionNumber);

                // The other kinds are switched off for the cycle, so it marks none of them shown for
                // the tests of the scheduler.
                var switchedOff = Enum.GetValues(typeof(NotificationName)).Cast<NotificationName>()
                    .Where(e => e != NotificationName.ChromeExtensionUpdated && Notifications_IO_Manager.Instance.IsNotificationEnabled(e)).ToList();
                switchedOff.ForEach(e => Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(e, false));
                try
                {
                    Notifications_Scheduler_Manager.Instance.RequestOnDemandNotificationsCycle();
                    NotificationName name;
                    Assert.True(presented.TryTake(out name, TimeSpan.FromSeconds(20)));
                    Assert.Equal(NotificationName.ChromeExtensionUpdated, name);
                }
                finally
                {
                    switchedOff.ForEach(e => Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(e, true));
                }
            }
            finally
            {
                Notifications_Scheduler_Manager.Instance.PresentNotificationEvent -= onPresent;
                Environment.SetEnvironmentVariable("SyriraChromeUserDataFolder", null);
            }
        }
    }
}
