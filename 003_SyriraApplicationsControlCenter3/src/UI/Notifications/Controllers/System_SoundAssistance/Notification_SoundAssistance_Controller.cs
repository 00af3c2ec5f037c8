/*
 * Shows a system notification that offers sound assistance. Its button ticks the
 * play-sound-notifications checkbox in Main's preferences and then closes the notification, and
 * nothing is done on close.
 */
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_SoundAssistance
{
    internal class Notification_SoundAssistance_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.System);
            W.SetActiveStackPanel(W.SoundAssistance_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            WireButtons();
        }

        private void WireButtons()
        {
            W.SoundAssistance_ActivateSoundAssistance_Button.Click += (sender, args) =>
            {
                // Only ever sets IsChecked to true, so repeated clicks leave the option on and
                // never untick it.
                Main.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.IsChecked = true;
                W.Close();
            };
        }

        internal override void WireOnClosed()
        {
        }
    }
}
