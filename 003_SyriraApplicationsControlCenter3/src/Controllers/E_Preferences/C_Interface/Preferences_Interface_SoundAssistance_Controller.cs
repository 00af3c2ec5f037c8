/*
 * Loads and saves the sound-assistance check box in the interface configuration. It also wires a
 * test button that plays the throttled notification sound, and a learn-more button. Nothing is
 * loaded or wired for the keyboard-only edition.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonUtilities;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface
{
    class Preferences_Interface_SoundAssistance_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.KeyboardOnly) return;
            // Loading comes before WireCheckBox, so filling the box does not fire a save.
            Apply_DB_To_UI();
            WireCheckBox();
            WireButtons();
        }

        void WireButtons()
        {
            W.Preferences_Interaction_SoundAssistance_TestSpeakers_Button.Click += (sender, args) =>
            {
                // Goes through NotificationSoundPlayer, so repeated test clicks within five
                // seconds of the last play stay silent.
                NotificationSoundPlayer.Instance.PlaySoundNotification();
            };

            W.Preferences_Interaction_SoundAssistance_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Notification_OfferSoundAssistanceWhenLowUsage);
            };
        }

        void WireCheckBox()
        {
             W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.Checked += (sender, args) => { Wire_UI_To_DB(); };
             W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.Unchecked += (sender, args) => { Wire_UI_To_DB(); };
        }

        void Wire_UI_To_DB()
        {
            var interfaceSettings = ConfigManager.Instance.Interface;

            // The flag is true only when the stored value and the box disagree. Example: the
            // stored value is false and the box was just ticked, so true is passed as
            // UpdateInterface's second argument. When the two already match, false is passed.
            bool isNewSyncValue = interfaceSettings.IsSoundAssistanceEnabled;
            bool isOldSyncValue = W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.IsChecked.Value;
            bool shouldSyncNecessary = !(isNewSyncValue == isOldSyncValue);

            interfaceSettings.IsSoundAssistanceEnabled = W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.IsChecked.Value;

            ConfigManager.Instance.UpdateInterface(interfaceSettings, shouldSyncNecessary);
        }

        void Apply_DB_To_UI()
        {
            var settings = ConfigManager.Instance.Interface;
            W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.IsChecked = settings.IsSoundAssistanceEnabled;
        }
        internal override void WireOnClosed() { }
    }

}
