using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query
{
    /// <summary>
    /// Answers every licence question from what the licence server last granted in this run. Until
    /// the server grants a licence (and the stand-in never does), the installation is an ended
    /// trial: expired, no days left, no device allowed.
    /// </summary>
    public class SyriraLicensingManager
    {
        public static volatile SyriraLicensingManager Instance = new SyriraLicensingManager();

        #region Members
        /// <summary>
        /// The licence-expiry notification is offered from this many days before the end.
        /// </summary>
        public const int DaysBeforeExpirationToWarn = 14;

        private volatile LicensingServerAnswer mGrant;
        private readonly object mDeviceIdentifierLock = new object();

        public event Action SyncedLicensingData;

        /// <summary>
        /// The reason the licence server gave for its last refusal, or why it could not be asked.
        /// </summary>
        public string LastRefusalReason { get; private set; }
        #endregion

        private SyriraLicensingManager()
        {
        }

        #region Sync
        /// <summary>
        /// Asks the licence server in the background, handing it the licence files queued for
        /// import, then raises SyncedLicensingData.
        /// </summary>
        public void Sync()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var queuedFiles = L4C_AutoLicenseImportManager.Instance.QueuedLicenseFiles();
                LicensingServerAnswer answer;
                if (Ask("licensing/sync", new LicensingServerRequest
                {
                    DeviceId = DeviceIdentifier(),
                    Edition = ConfigManager.Instance.Edition.ToString(),
                    ImportedLicenseFiles = queuedFiles.Select(e => Convert.ToBase64String(File.ReadAllBytes(e))).ToList()
                }, out answer))
                {
                    // The server has seen the queued files, whatever it answered.
                    L4C_AutoLicenseImportManager.Instance.RemoveFromQueue(queuedFiles);
                }
                SyncedLicensingData?.Invoke();
            });
        }

        /// <summary>
        /// Sends a key the user typed (serial key, nine-digit code or invite code) to the licence server.
        /// </summary>
        public LicenseActivationResult Activate(LicenseActivationKind kind, string key)
        {
            LicensingServerAnswer answer;
            Ask("licensing/activate", new LicensingServerRequest { DeviceId = DeviceIdentifier(), ActivationKind = kind.ToString(), Key = key }, out answer);
            SyncedLicensingData?.Invoke();
            return new LicenseActivationResult(answer);
        }

        /// <summary>
        /// Without a connection a key can't be checked: it is kept until the licence server
        /// confirms it, which RetroactiveActivationConfirmationManager asks when it starts.
        /// </summary>
        public LicenseActivationResult ActivateOffline(LicenseActivationKind kind, string key)
        {
            File.WriteAllText(PendingOfflineActivationPath(), kind + Environment.NewLine + key);
            return new LicenseActivationResult(null)
            {
                Reason = "Your key will be checked by the licence server as soon as this computer is online."
            };
        }

        /// <summary>
        /// Asks the licence server to confirm the key kept by an offline activation; the key is
        /// dropped once the server answered.
        /// </summary>
        public LicenseActivationResult ConfirmPendingOfflineActivation()
        {
            var path = PendingOfflineActivationPath();
            if (!File.Exists(path))
                return null;

            var lines = File.ReadAllLines(path);
            LicensingServerAnswer answer;
            if (Ask("licensing/confirm", new LicensingServerRequest { DeviceId = DeviceIdentifier(), ActivationKind = lines.FirstOrDefault(), Key = lines.ElementAtOrDefault(1) }, out answer))
                File.Delete(path);
            SyncedLicensingData?.Invoke();
            return new LicenseActivationResult(answer);
        }

        /// <summary>
        /// Gives this device's activation back to the licence server, as asked before an uninstallation.
        /// IsActivated of the result tells whether the server granted the release.
        /// </summary>
        public LicenseActivationResult ReleaseActivation()
        {
            LicensingServerAnswer answer;
            Ask("licensing/release", new LicensingServerRequest { DeviceId = DeviceIdentifier() }, out answer);
            return new LicenseActivationResult(answer);
        }

        /// <summary>
        /// A grant is kept only while the server grants; a refusal withdraws it. When the server
        /// can't be reached the state stays as it was, and the reason says why.
        /// </summary>
        private bool Ask(string path, LicensingServerRequest request, out LicensingServerAnswer answer)
        {
            string error;
            if (!SyriraOnlineServicesClient.TryPost(path, request, out answer, out error))
            {
                LastRefusalReason = error;
                return false;
            }

            mGrant = answer.Granted && path != "licensing/release" ? answer : null;
            LastRefusalReason = answer.Granted ? null : answer.Reason;
            return true;
        }
        #endregion

        #region Queries
        public bool IsInTrialMode()
        {
            var grant = mGrant;
            return grant == null || grant.IsTrial;
        }

        public bool IsPerpetualLicense()
        {
            var grant = mGrant;
            return grant != null && grant.IsPerpetual;
        }

        public string GetLicensedEntityName()
        {
            return mGrant?.Licensee;
        }

        public bool HasLicenseExpired()
        {
            var grant = mGrant;
            return grant == null || (!grant.IsPerpetual && grant.ExpirationDate < DateTime.Now);
        }

        /// <summary>
        /// Without a grant nothing was licensed, so the licence ends today.
        /// </summary>
        public DateTime ExpirationDate()
        {
            return mGrant?.ExpirationDate ?? DateTime.Today;
        }

        public int DaysRemaining()
        {
            return HasLicenseExpired() ? 0 : Math.Max(0, (ExpirationDate().Date - DateTime.Today).Days);
        }

        /// <summary>
        /// The share of the licence's time that has passed, 0 to 100.
        /// </summary>
        public double LicenseTimeProgressPercentage()
        {
            var grant = mGrant;
            if (grant == null || HasLicenseExpired())
                return 100;
            if (grant.IsPerpetual || grant.ExpirationDate <= grant.StartDate)
                return 0;
            var passed = (DateTime.Now - grant.StartDate).TotalSeconds / (grant.ExpirationDate - grant.StartDate).TotalSeconds;
            return Math.Max(0, Math.Min(100, passed * 100));
        }

        public int AllowedNumberOfDevices()
        {
            return mGrant?.AllowedDevices ?? 0;
        }

        /// <summary>
        /// Known only once the organisation's statistics tell how many devices are activated.
        /// </summary>
        public bool HasExceededAllowedNumberOfDevices()
        {
            var activatedDevices = NetworkStatisticsManager.Instance.ActivatedDevices();
            return activatedDevices > 0 && activatedDevices > AllowedNumberOfDevices();
        }
        #endregion

        #region Device
        /// <summary>
        /// Names this installation to the online services; made once and kept in the data folder.
        /// </summary>
        public string DeviceIdentifier()
        {
            lock (mDeviceIdentifierLock)
            {
                var path = Path.Combine(LicensingFolder(), "DeviceIdentifier.txt");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }

        internal static string LicensingFolder()
        {
            return SyriraPathExtensions.DataFolder("Licensing");
        }

        private static string PendingOfflineActivationPath()
        {
            return Path.Combine(LicensingFolder(), "PendingOfflineActivation.txt");
        }
        #endregion
    }
}
