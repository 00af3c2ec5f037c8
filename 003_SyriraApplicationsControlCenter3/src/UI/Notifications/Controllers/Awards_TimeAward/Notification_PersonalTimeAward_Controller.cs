/*
 * Fills the time-award notification in the shared window W. Initialization marks W with the
 * TimeAward type and makes its time-award panel the active one. Once loaded, the controller wires
 * the dashboard button, writes the time gained for the level, and hides the promotion text. The
 * button closes the notification by opening the control center with the dashboard tab selected.
 * Nothing happens on close.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.MVP.Backend;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_TimeAward
{
    class Notification_PersonalTimeAward_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.TimeAward);
            W.SetActiveStackPanel(W.TimeAward_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            WireDataToNotification();
        }

        void WireDataToNotification()
        {
            WireOpenDashboard();
            WireTimeGained();
            WireSyriraerLevel();
        }

        void WireOpenDashboard()
        {
            W.TimeAward_OpenMyDasboardButton.Click += (sender, args) =>
            {
                // The dashboard tab is selected through a callback given to the close-and-open
                // call rather than being set directly here.
                W.CloseNotificationByOpeningControlCenterOnASpecificTabItem(Main, () => { Main.MainTab_Dashboard_TabItem.IsSelected = true; });

            };
        }

        void WireSyriraerLevel()
        {
            // Always collapsed, so this notification never shows a promotion line.
            W.TimeAward_NewPromotedEntireTextBlock.Visibility = Visibility.Collapsed;
           
           
        }

        void WireTimeGained()
        {
            int iTotalMinutesGainedForLevel = PersonalStatisticsManager.Instance.Dashboard.SyriraerLevel_MinutesGainedForLevel;
            // Under one hour's worth of minutes the count is shown in minutes, with a singular
            // unit only for exactly one: 1 gives "1 MINUTE" and 0 gives "0 MINUTES".
            if (iTotalMinutesGainedForLevel < Constants.c_iMinutesInAnHour)
            {
                string strMinute = iTotalMinutesGainedForLevel != 1 ? "MINUTES" : "MINUTE";

                W.TimeAward_TimeGainedValueAndUnits.Text = "{0} {1}".SafeFormat(iTotalMinutesGainedForLevel, strMinute);
            }
            else
            {
                // Integer division drops leftover minutes, so with a constant of 60, 150 minutes
                // shows as "2 HOURS".
                int iTotalHourGainedForLevel = iTotalMinutesGainedForLevel / Constants.c_iMinutesInAnHour;

                string strHour = iTotalHourGainedForLevel != 1 ? "HOURS" : "HOUR";

                W.TimeAward_TimeGainedValueAndUnits.Text = "{0} {1}".SafeFormat(iTotalHourGainedForLevel, strHour);
            }
        }

        internal override void WireOnClosed()
        {

        }
    }
}
