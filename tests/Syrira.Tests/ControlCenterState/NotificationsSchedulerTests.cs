using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Syrira.Tests.ControlCenterState
{
    public class NotificationsSchedulerTests
    {
        public NotificationsSchedulerTests()
        {
            Assert.NotNull(TestDataFolder.Root);
        }

        /// <summary>
        /// Runs one on-demand cycle of a scheduler of its own, as the tray's shortcut asks for it, and
        /// gives the kinds it presented. The last registration marks the end of the cycle.
        /// </summary>
        private static List<NotificationName> RunOnDemandCycle(Action<Notifications_Scheduler_Manager> registerMore = null)
        {
            var scheduler = (Notifications_Scheduler_Manager)Activator.CreateInstance(typeof(Notifications_Scheduler_Manager), true);
            registerMore?.Invoke(scheduler);
            var cycleEnded = new ManualResetEventSlim();
            scheduler.RegisterNotification(NotificationName.YourAllSet, NotificationType.System, () => { cycleEnded.Set(); return false; });

            var presented = new List<NotificationName>();
            scheduler.PresentNotificationEvent += name => { lock (presented) presented.Add(name); };
            scheduler.RequestOnDemandNotificationsCycle();
            Assert.True(cycleEnded.Wait(TimeSpan.FromSeconds(10)));
            return presented;
        }

        /// <summary>
        /// A promotion into the top ranks is presented once, is read back by its notification, and
        /// is not presented again by the next cycle.
        /// </summary>
        [Fact]
        public void RankPromotionIsPresentedOnceWithItsRanks()
        {
            Notifications_State_Manager.Instance.ReportOrganisationRank(40);
            Notifications_State_Manager.Instance.ReportOrganisationRank(7);

            Assert.Contains(NotificationName.L4B_RankPromotion, RunOnDemandCycle());
            var state = Notifications_State_Manager.Instance.Get_L4B_RankPromotion_State();
            Assert.Equal(7, state.CurrentRank);
            Assert.Equal(40, state.PreviousRank);
            Assert.DoesNotContain(NotificationName.L4B_RankPromotion, RunOnDemandCycle());
        }

        /// <summary>
        /// A kind whose condition holds is skipped while the user switched it off, or switched off
        /// its category in the main notification settings.
        /// </summary>
        [Fact]
        public void SwitchedOffKindOrCategoryIsNotPresented()
        {
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.L4B_NewSharedCategories, false);
            Notifications_State_Manager.Instance.ReportUnseenSharedCategories(3);
            Assert.DoesNotContain(NotificationName.L4B_NewSharedCategories, RunOnDemandCycle());

            Action<Notifications_Scheduler_Manager> alwaysDue = scheduler => scheduler.RegisterNotification(NotificationName.BusinessEdition_License_Expired, NotificationType.InviteAward, () => true);
            var master = ConfigManager.Instance.Master;
            master.Notifications_MainSettings_EnableAchievementNotifications = false;
            ConfigManager.Instance.UpdateMaster(master);
            try
            {
                Assert.DoesNotContain(NotificationName.BusinessEdition_License_Expired, RunOnDemandCycle(alwaysDue));
            }
            finally
            {
                master.Notifications_MainSettings_EnableAchievementNotifications = true;
                ConfigManager.Instance.UpdateMaster(master);
            }
            Assert.Contains(NotificationName.BusinessEdition_License_Expired, RunOnDemandCycle(alwaysDue));
            // Shown just now, so even a condition that holds waits for the minimum time.
            Assert.DoesNotContain(NotificationName.BusinessEdition_License_Expired, RunOnDemandCycle(alwaysDue));
        }
    }
}
