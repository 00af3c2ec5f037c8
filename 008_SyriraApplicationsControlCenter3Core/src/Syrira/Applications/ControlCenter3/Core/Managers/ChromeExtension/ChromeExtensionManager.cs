using Newtonsoft.Json.Linq;
using Syrira.Applications.ControlCenter3.Core.Managers.Chrome;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.EW.Core.Chrome;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension
{
    /// <summary>
    /// Looks for the product's extension in the browser's profiles, keeps its version in the
    /// configuration, and keeps what the Chrome notifications are decided from.
    /// </summary>
    public class ChromeExtensionManager
    {
        #region Singleton

        public static volatile ChromeExtensionManager Instance = new ChromeExtensionManager();

        private ChromeExtensionManager()
        {
        }

        #endregion Singleton

        #region Members

        static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Replaced whole at the end of each check and never changed in place, so a reader sees one
        /// check's findings together.
        /// </summary>
        public ChromeExtensionState State { get; private set; } = new ChromeExtensionState();

        readonly object CheckLock = new object();
        Timer CheckTimer;

        #endregion Members

        #region Lifetime

        public void Start()
        {
            lock (CheckLock)
            {
                // Calling Start twice keeps one timer. The first check runs at once, then every
                // CheckInterval (10 minutes).
                if (CheckTimer == null)
                    CheckTimer = new Timer(state => CheckExtension(), null, TimeSpan.Zero, CheckInterval);
            }
        }

        public void Shutdown()
        {
            lock (CheckLock)
            {
                CheckTimer?.Dispose();
                CheckTimer = null;
            }
        }

        #endregion Lifetime

        #region Detection

        /// <summary>
        /// Finds the extension in the user data folder (setting SyriraChromeUserDataFolder): the one
        /// whose manifest names the product, in any profile. A version other than the stored one is
        /// stored, and marks the extension installed (none stored before) or updated.
        /// </summary>
        void CheckExtension()
        {
            // Timer callbacks can overlap when a scan is slow; the lock runs checks one at a time
            // and keeps them apart from Start and Shutdown.
            lock (CheckLock)
            {
                var userDataFolder = SyriraSettings.Read("SyriraChromeUserDataFolder",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data"));
                // The dates carry over from the previous state, and only a version change below
                // moves them.
                var state = new ChromeExtensionState
                {
                    IsChromeInstalled = Directory.Exists(userDataFolder),
                    ExtensionInstalledUtc = State.ExtensionInstalledUtc,
                    ExtensionUpdatedUtc = State.ExtensionUpdatedUtc,
                };

                if (state.IsChromeInstalled)
                {
                    // Profiles hold Extensions\<id>\<version>\manifest.json.
                    state.ExtensionVersion = Directory.GetDirectories(userDataFolder)
                        .Select(profile => Path.Combine(profile, "Extensions"))
                        .Where(Directory.Exists)
                        .SelectMany(e => Directory.GetFiles(e, "manifest.json", SearchOption.AllDirectories))
                        .Select(e => File.ReadAllText(e).JsonDeserialize<JObject>())
                        .Where(e => e != null && ((string)e["name"] ?? string.Empty).IndexOf("Syrira", StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(e => (string)e["version"])
                        .OrderByDescending(e => e, StringComparer.Ordinal)
                        .FirstOrDefault();
                    state.IsExtensionInstalled = state.ExtensionVersion != null;
                }

                var version = ConfigManager.Instance.Version;
                // A missing extension never clears the stored version, so removing the extension
                // and installing the same version again marks nothing.
                if (state.IsExtensionInstalled && state.ExtensionVersion != version.ChromeExtension_VersionNumber)
                {
                    // No stored version means a first installation; any stored version means an
                    // update.
                    if (version.ChromeExtension_VersionNumber == null)
                        state.ExtensionInstalledUtc = DateTime.UtcNow;
                    else
                        state.ExtensionUpdatedUtc = DateTime.UtcNow;
                    version.ChromeExtension_VersionNumber = state.ExtensionVersion;
                    ConfigManager.Instance.UpdateVersion(version);
                }

                var reportPath = Path.Combine(SyriraPathExtensions.DataFolder("Chrome"), "ChromeExtensionReport.json");
                var report = File.Exists(reportPath) ? File.ReadAllText(reportPath).JsonDeserialize<ChromeExtensionReport>() : null;
                // Not carried over like the other dates, so the date is dropped once the report no
                // longer says a conflict was detected.
                if (report != null && report.GmailSmartComposeConflictDetected)
                    state.GmailConflictReportedUtc = report.ReportedUtc;

                State = state;
            }
        }

        #endregion Detection
    }
}
