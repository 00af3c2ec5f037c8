/*
 * Shows a throttled warning notification when the Business license has expired or when more
 * devices are active than seats allowed. The check runs once on load and again each time the
 * licensing manager reports synced data. Two properties carry state from one check to the next:
 * the last devices/seats pair shown and the last time a warning was shown. Both gate repeats, so
 * the same warning comes back only after the hour interval has passed or when the device count
 * changes.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications;
using Syrira.Infra.CommonExtensions;
using System;
using System.Windows;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.C_Business
{
    internal class License_BusinessEdition_LicenseWarningNotification_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Holds the "activated/allowed" pair last warned about, or null once the device count is
        /// back within the seats.
        /// </summary>
        private String LastDataPresented { get; set; } // "x/y"
        private DateTime LastTimePresented { get; set; }

        internal override void WireOnInitialization()
        {

        }



        internal override void WireOnLoaded()
        {
            // Free Trial / Licensed Time Expired 
            // Licensed Seats Overused 
            SyriraLicensingManager.Instance.SyncedLicensingData += () => W.CrossThreadExecute(() => ShowLicenseWarningNotificationIfNeeded());
            // Runs the check right away as well, so a problem that already exists at load is
            // reported without waiting for the next sync.
            ShowLicenseWarningNotificationIfNeeded();
        }

        private void ShowLicenseWarningNotificationIfNeeded(double hoursBetweenLicenseWarningNotifications = 6)
        {
            //Show licensing in no-more than 'hoursBetweenLicenseWarningNotifications' hours interval

            if (SyriraLicensingManager.Instance.HasLicenseExpired())
            {
                // An expired license is warned about at most once per interval, 6 hours by
                // default, whatever the device counts are.
                if (LastTimePresented.RelativeToNow().TotalHours > hoursBetweenLicenseWarningNotifications)
                {
                    LastTimePresented = DateTime.Now;
                    Notifications_IO_Manager.Instance.MarkNotificationShown(NotificationName.BusinessEdition_License_Expired);
                    NotificationWindow.ShowNotification(W, NotificationName.BusinessEdition_License_Expired);
                }
            }
            else
            {
                // Many Seats
                int activatedDevices = NetworkStatisticsManager.Instance.ActivatedDevices();

                // Zero activated devices is treated as data not yet available, and the saved state
                // is left as it is.
                if (activatedDevices == 0)
                {
                    // Data Unavailable
                    return;
                }

                int allowedSeats = SyriraLicensingManager.Instance.AllowedNumberOfDevices();
                if (activatedDevices <= allowedSeats)
                {
                    LastDataPresented = null;
                    // Clearing the pair and moving the time 30 days back lets the next overuse
                    // pass both gates and show at once.
                    LastTimePresented = DateTime.Today - TimeSpan.FromDays(30);
                    return;
                }
                else
                {
                    string dataPresentedIndicator = "{0}/{1}".SafeFormat(activatedDevices, allowedSeats);

                    // Shows the warning when the pair has changed, for example from "6/5" to
                    // "7/5", even inside the interval; an unchanged pair waits until the interval
                    // has passed.
                    if(LastDataPresented != dataPresentedIndicator || LastTimePresented.RelativeToNow().TotalHours > hoursBetweenLicenseWarningNotifications)
                    {
                        LastDataPresented = dataPresentedIndicator;
                        LastTimePresented = DateTime.Now;
                        Notifications_IO_Manager.Instance.MarkNotificationShown(NotificationName.BusinessEdition_License_Expired);
                        NotificationWindow.ShowNotification(W, NotificationName.BusinessEdition_License_Expired);
                    }
                }
            }
        }


        internal override void WireOnClosed()
        {

        }
    }
}
