/*
 * Maps five check boxes to the enabled state of five named notifications held by
 * Notifications_IO_Manager. The boxes are filled from storage first and only then given handlers,
 * so the initial load writes nothing back. After that, any tick or untick writes the state of all
 * five notifications, not just the one that changed, each through its own
 * SetNotificationEnabledStatus call. The pairing of box and NotificationName is written out once
 * per direction, and the two lists must stay in agreement.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using System.Windows.Controls;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.D_Notifications
{
    class Preferences_Notifications_CustomizeNotifications_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            // Must come before Wire_CheckBoxChanges. Otherwise each assignment that changes a box
            // would raise Checked or Unchecked and rewrite all five statuses.
            Sync_Storage_To_UI();

            Wire_CheckBoxChanges();
        }
        private void Wire_CheckBoxChanges()
        {
            // The order of this array does not matter, since the handlers ignore which box fired.
            CheckBox[] checkBoxes = new CheckBox[] {
                W.Preferences_Notifications_CustomizeNotifications_GmailConflictNotification_CheckBox,
                W.Preferences_Notifications_CustomizeNotifications_WindowsDisplayScalingMismatch_CheckBox,
                W.Preferences_Notifications_CustomizeNotifications_NewVersionNotifications_CheckBox,
                W.Preferences_Notifications_CustomizeNotifications_LicenseExpirationNotifications_CheckBox,
                W.Preferences_Notifications_CustomizeNotifications_OfferSoundAssistanceWhenLowUsage_CheckBox
            };
            foreach (CheckBox toggle in checkBoxes)
            {
                toggle.Checked += (sender, args) =>
                {
                    Sync_UI_To_Storage();

                };

                toggle.Unchecked += (sender, args) =>
                {
                    Sync_UI_To_Storage();
                };
            }
        }

        void Sync_UI_To_Storage()
        {
            // One call per notification on every change. IsChecked.Value expects each box to be
            // true or false, not null.
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.OfferSoundWhenLowActivity, W.Preferences_Notifications_CustomizeNotifications_OfferSoundAssistanceWhenLowUsage_CheckBox.IsChecked.Value);
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.GmailConflictWarning, W.Preferences_Notifications_CustomizeNotifications_GmailConflictNotification_CheckBox.IsChecked.Value);
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.WindowsDisplayScalingMismatch, W.Preferences_Notifications_CustomizeNotifications_WindowsDisplayScalingMismatch_CheckBox.IsChecked.Value);
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.NewSyriraVersionAvailable, W.Preferences_Notifications_CustomizeNotifications_NewVersionNotifications_CheckBox.IsChecked.Value);
            Notifications_IO_Manager.Instance.SetNotificationEnabledStatus(NotificationName.LicenseAlmostExpired, W.Preferences_Notifications_CustomizeNotifications_LicenseExpirationNotifications_CheckBox.IsChecked.Value);
        }

        void Sync_Storage_To_UI()
        {
            // Each box takes the status that IsNotificationEnabled returns for its own
            // notification name.
            W.Preferences_Notifications_CustomizeNotifications_OfferSoundAssistanceWhenLowUsage_CheckBox.IsChecked = Notifications_IO_Manager.Instance.IsNotificationEnabled(NotificationName.OfferSoundWhenLowActivity);
            W.Preferences_Notifications_CustomizeNotifications_GmailConflictNotification_CheckBox.IsChecked = Notifications_IO_Manager.Instance.IsNotificationEnabled(NotificationName.GmailConflictWarning);
            W.Preferences_Notifications_CustomizeNotifications_WindowsDisplayScalingMismatch_CheckBox.IsChecked = Notifications_IO_Manager.Instance.IsNotificationEnabled(NotificationName.WindowsDisplayScalingMismatch);
            W.Preferences_Notifications_CustomizeNotifications_NewVersionNotifications_CheckBox.IsChecked = Notifications_IO_Manager.Instance.IsNotificationEnabled(NotificationName.NewSyriraVersionAvailable);
            W.Preferences_Notifications_CustomizeNotifications_LicenseExpirationNotifications_CheckBox.IsChecked = Notifications_IO_Manager.Instance.IsNotificationEnabled(NotificationName.LicenseAlmostExpired);
        }

        internal override void WireOnClosed() { }
    }
}
