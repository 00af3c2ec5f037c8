using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// Decides which notifications are due: a cycle, periodic after Start or on demand,
    /// presents each registered kind whose condition holds, unless the user switched the kind or its
    /// category off or it was shown too recently. Events are raised on a pool thread.
    /// </summary>
    public class Notifications_Scheduler_Manager
    {
        public static volatile Notifications_Scheduler_Manager Instance = new Notifications_Scheduler_Manager();

        /// <summary>
        /// A kind is presented again only after this long, so a condition that stays true does not
        /// repeat the same notification at every cycle.
        /// </summary>
        public static readonly TimeSpan MinimumTimeBetweenTwoPresentationsOfTheSameKind = TimeSpan.FromHours(24);

        private readonly object cycleLock = new object();
        private readonly object runningCycleLock = new object();
        private readonly List<ScheduledNotification> scheduledNotifications = new List<ScheduledNotification>();
        private Timer cycleTimer;

        public event Action<NotificationName> PresentNotificationEvent;

        private class ScheduledNotification
        {
            public NotificationName Name;
            public NotificationType Type;
            public Func<bool> Condition;
        }

        private Notifications_Scheduler_Manager()
        {
            // One line per kind the scheduler decides. YourAllSet and BusinessEdition_License_Expired
            // are shown by their own callers.
            RegisterNotification(NotificationName.FromBasicToProfessional, NotificationType.Feature,
                () => ConfigManager.Instance.Edition == SyriraEditionType.Basic);
            RegisterNotification(NotificationName.L4B_RankPromotion, NotificationType.Top10RankPromotion,
                () => IsNotShownSince(NotificationName.L4B_RankPromotion, Notifications_State_Manager.Instance.Get_L4B_RankPromotion_State()?.ReportedUtc));
            RegisterNotification(NotificationName.L4B_NewSharedCategories, NotificationType.Feature,
                () => Notifications_State_Manager.Instance.Get_L4B_NewSharedCategories_State()?.LastUnseenCategoriesCount > 0
                    && IsNotShownSince(NotificationName.L4B_NewSharedCategories, Notifications_State_Manager.Instance.Get_L4B_NewSharedCategories_State().ReportedUtc));
            RegisterNotification(NotificationName.PersonalTimeAward, NotificationType.TimeAward,
                () => IsNotShownSince(NotificationName.PersonalTimeAward, PersonalStatisticsManager.Instance.Dashboard?.SyriraerLevel_ReachedUtc));
            RegisterNotification(NotificationName.OfferSoundWhenLowActivity, NotificationType.System,
                () => !ConfigManager.Instance.Interface.IsSoundAssistanceEnabled && PersonalStatisticsManager.Instance.IsPredictionUsageLow());
            RegisterNotification(NotificationName.ChromeExtensionMissing, NotificationType.SystemNotification,
                () => ChromeExtensionManager.Instance.State.IsChromeInstalled && !ChromeExtensionManager.Instance.State.IsExtensionInstalled);
            RegisterNotification(NotificationName.ChromeExtensionRequiresRefresh, NotificationType.SystemNotification,
                () => IsNotShownSince(NotificationName.ChromeExtensionRequiresRefresh, ChromeExtensionManager.Instance.State.ExtensionInstalledUtc));
            RegisterNotification(NotificationName.ChromeExtensionUpdated, NotificationType.ChromeExtensionUpdated,
                () => IsNotShownSince(NotificationName.ChromeExtensionUpdated, ChromeExtensionManager.Instance.State.ExtensionUpdatedUtc));
            RegisterNotification(NotificationName.GmailConflictWarning, NotificationType.System,
                () => IsNotShownSince(NotificationName.GmailConflictWarning, ChromeExtensionManager.Instance.State.GmailConflictReportedUtc));
            RegisterNotification(NotificationName.WindowsDisplayScalingMismatch, NotificationType.System,
                () => SyriraMetadataFinder.Instance.Hardware_HasDisplayScalingMismatch());
            RegisterNotification(NotificationName.PersonalizingExperience, NotificationType.System,
                () => IsNotShownSince(NotificationName.PersonalizingExperience, DeepLinkManager.Instance.DocumentsLastHandedOverUtc));
            RegisterNotification(NotificationName.LicenseAlmostExpired, NotificationType.System,
                () => !SyriraLicensingManager.Instance.HasLicenseExpired() && !SyriraLicensingManager.Instance.IsPerpetualLicense()
                    && SyriraLicensingManager.Instance.DaysRemaining() <= SyriraLicensingManager.DaysBeforeExpirationToWarn);
            RegisterNotification(NotificationName.NewSyriraVersionAvailable, NotificationType.System,
                () => VersionDetailsDownloaderManager.Instance.NewVersionData() != null);
            RegisterNotification(NotificationName.InviteOffering, NotificationType.InviteAward,
                () => InviteCenterManager.Instance.IsInviteFeatureEnabled() && InviteCenterManager.Instance.HowManyInvitesLeftToSubmit() > 0
                    && !InviteCenterManager.Instance.HasTheUserReachedTheMaximumAmountOfDaysToEarn());
            // Days earned are an award (its controller sits with the awards), whatever panel shows it.
            RegisterNotification(NotificationName.InviteEarnedMoreDays, NotificationType.InviteAward,
                () => IsNotShownSince(NotificationName.InviteEarnedMoreDays, InviteCenterManager.Instance.ExtraDaysLastEarnedUtc));
        }

        #region Public interface

        /// <summary>
        /// Adds a kind to the cycle: its category (the type it is shown with) and its condition.
        /// </summary>
        public void RegisterNotification(NotificationName name, NotificationType type, Func<bool> condition)
        {
            lock (cycleLock)
            {
                scheduledNotifications.Add(new ScheduledNotification() { Name = name, Type = type, Condition = condition });
            }
        }

        /// <summary>
        /// Runs a cycle every SyriraNotificationsCycleMinutes minutes (30 by default), the first one
        /// a minute after the start so the main window is up.
        /// </summary>
        public void Start()
        {
            var interval = TimeSpan.FromMinutes(double.Parse(SyriraSettings.Read("SyriraNotificationsCycleMinutes", "30")));
            lock (cycleLock)
            {
                cycleTimer?.Dispose();
                cycleTimer = new Timer(_ => RunNotificationsCycle(), null, TimeSpan.FromMinutes(1), interval);
            }
        }

        public void Shutdown()
        {
            lock (cycleLock)
            {
                cycleTimer?.Dispose();
                cycleTimer = null;
            }
        }

        public void RequestOnDemandNotificationsCycle()
        {
            ThreadPool.QueueUserWorkItem(_ => RunNotificationsCycle());
        }

        #endregion Public interface

        #region Cycle

        private void RunNotificationsCycle()
        {
            // A cycle that finds another running skips, so one kind is never presented twice at once.
            if (!Monitor.TryEnter(runningCycleLock))
                return;

            try
            {
                ScheduledNotification[] registered;
                lock (cycleLock)
                {
                    registered = scheduledNotifications.ToArray();
                }

                foreach (var scheduled in registered)
                {
                    if (!IsDue(scheduled))
                        continue;

                    Notifications_IO_Manager.Instance.MarkNotificationShown(scheduled.Name);
                    PresentNotificationEvent?.Invoke(scheduled.Name);
                }
            }
            finally
            {
                Monitor.Exit(runningCycleLock);
            }
        }

        private static bool IsDue(ScheduledNotification scheduled)
        {
            if (!Notifications_IO_Manager.Instance.IsNotificationEnabled(scheduled.Name) || !IsCategoryEnabled(scheduled.Type))
                return false;

            var lastShown = Notifications_IO_Manager.Instance.LastShownUtc(scheduled.Name);
            if (lastShown.HasValue && DateTime.UtcNow - lastShown.Value < MinimumTimeBetweenTwoPresentationsOfTheSameKind)
                return false;

            // A condition that fails to read its data is taken as not holding; the next cycle asks again.
            try
            {
                return scheduled.Condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The three main switches of the notification preferences, each governing the types of its category.
        /// </summary>
        private static bool IsCategoryEnabled(NotificationType type)
        {
            var master = ConfigManager.Instance.Master;
            switch (type)
            {
                case NotificationType.TimeAward:
                case NotificationType.InviteAward:
                case NotificationType.Top10RankPromotion:
                    return master.Notifications_MainSettings_EnableAchievementNotifications;
                case NotificationType.Feature:
                    return master.Notifications_MainSettings_EnableTipsAndFeatureNotifications;
                default:
                    return master.Notifications_MainSettings_EnableEssentialSystemNotifications;
            }
        }

        /// <summary>
        /// True when something was reported at the given time and the kind was not shown after it,
        /// so each report is presented once.
        /// </summary>
        private static bool IsNotShownSince(NotificationName name, DateTime? reportedUtc)
        {
            var lastShown = Notifications_IO_Manager.Instance.LastShownUtc(name);
            return reportedUtc.HasValue && (!lastShown.HasValue || lastShown.Value < reportedUtc.Value);
        }

        #endregion Cycle
    }
}
