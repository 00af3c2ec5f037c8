using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Data.ConfigurationDB.CustomMade;
using System;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader
{
    /// <summary>
    /// Polls the release manifest of the online services and tells whether it names a version newer
    /// than the installed one.
    /// </summary>
    public class VersionDetailsDownloaderManager
    {
        public static volatile VersionDetailsDownloaderManager Instance = new VersionDetailsDownloaderManager();

        private static readonly TimeSpan PollInterval = TimeSpan.FromHours(6);
        private readonly object mTimerLock = new object();
        private Timer mTimer;
        private volatile SyriraApplicationVersionEntry mLatestVersion;

        private VersionDetailsDownloaderManager()
        {
        }

        #region Life cycle
        public void Start()
        {
            lock (mTimerLock)
            {
                if (mTimer == null)
                    mTimer = new Timer(_ => PollManifest(), null, TimeSpan.Zero, PollInterval);
            }
        }

        public void Shutdown()
        {
            lock (mTimerLock)
            {
                mTimer?.Dispose();
                mTimer = null;
            }
        }
        #endregion

        #region Versions
        /// <summary>
        /// The newest release when it is newer than the version the installer last recorded, else null.
        /// </summary>
        public SyriraApplicationVersionEntry NewVersionData()
        {
            var latest = mLatestVersion;
            return latest != null && latest.Version > ConfigManager.Instance.Version.Syrira_InstalledVersionNumber ? latest : null;
        }

        /// <summary>
        /// Reads the manifest; an unreachable server or an unreadable manifest keeps what the last
        /// poll brought.
        /// </summary>
        internal SyriraApplicationVersionEntry PollManifest()
        {
            SyriraApplicationVersionEntry latest;
            string error;
            if (SyriraOnlineServicesClient.TryGet("releases/manifest", out latest, out error))
                mLatestVersion = latest;
            return mLatestVersion;
        }
        #endregion
    }
}
