/*
 * Shows three notification-category toggles from the master configuration, labels each one Active
 * or Disabled, and saves them back when they change. It also wires three learn-more buttons to
 * help pages. Loading sets each toggle and its label directly, because no handler is attached yet
 * and a toggle whose value does not change raises no event. Once wired, every Checked or Unchecked
 * event first updates that toggle's label and then writes all three flags through UpdateMaster.
 * The label is found by walking a fixed layout inside each toggle's content, and it is left alone
 * if the layout differs.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.D_Notifications
{
    class Preferences_Notifications_NotificationSettings_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }
        internal override void WireOnLoaded()
        {
            // Loading runs before the toggles are wired, so it does not start a save.
            Apply_DB_To_UI();

            WireNotificationSettingsToggles();

            WireLearnMoreButtons();
        }

        void WireLearnMoreButtons()
        {
            W.Preferences_Notifications_CustomizeNotifications_GmailConflictNotification_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Notification_GmailConflict);
            };

            W.Preferences_Notifications_CustomizeNotifications_WindowsDisplayScalingMismatch_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Notification_WindowsDisplayScalingMismatch);
            };

            W.Preferences_Notifications_CustomizeNotifications_OfferSoundAssistanceWhenLowUsage_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Notification_OfferSoundAssistanceWhenLowUsage);
            };
        }

        void WireNotificationSettingsToggles()
        {
            ToggleButton[] toggles = { W.Preferences_Notifications_NotificationSettings_AchievementNotifications_ToggleButton,
                                       W.Preferences_Notifications_NotificationSettings_TipsAndFeatureNotifications_ToggleButton,
                                       W.Preferences_Notifications_NotificationSettings_EssentialSystemNotifications_ToggleButton
                                     };

            foreach (ToggleButton toggle in toggles)
            {
                toggle.Checked += (sender, args) =>
                {
                    // The label update comes before the save. Its text depends only on the new
                    // state passed in, not on the stored value.
                    SetToggleState(toggle, true);
                    Apply_UI_To_DB();
                };

                toggle.Unchecked += (sender, args) =>
                {
                    SetToggleState(toggle, false);
                    Apply_UI_To_DB();
                };
            }
        }

        /// <summary>
        /// Expects Content to be a StackPanel with exactly two children. Its second child must be a
        /// StackPanel with exactly two children, and the second of those is the status TextBlock.
        /// Any other shape makes the method return without changing anything.
        /// </summary>
        void SetToggleState(ToggleButton toggle, bool isActive)
        {
            StackPanel outerStackPanel = toggle.Content as StackPanel;

            if (outerStackPanel == null) { return; }
            if (outerStackPanel.Children.Count != 2) { return; }

            StackPanel innerStackPanel = outerStackPanel.Children[1] as StackPanel;

            if (innerStackPanel == null) { return; }
            if (innerStackPanel.Children.Count != 2) { return; } //StackPanel<TextBlock, TextBlock>

            TextBlock activeDisabledTextBlock = innerStackPanel.Children[1] as TextBlock;

            if (activeDisabledTextBlock == null) { return; }

            // Example: isActive false gives the text Disabled at opacity 0.5, and true gives
            // Active at full opacity 1.0.
            activeDisabledTextBlock.Text = isActive ? "Active" : "Disabled";
            activeDisabledTextBlock.Opacity = isActive ? 1.0 : 0.5;
        }

        void Apply_DB_To_UI()
        {
            var settings = ConfigManager.Instance.Master;

            W.Preferences_Notifications_NotificationSettings_AchievementNotifications_ToggleButton.IsChecked = settings.Notifications_MainSettings_EnableAchievementNotifications;
            // Each label is set right after its toggle's IsChecked value, since no handler is
            // attached yet to do it.
            SetToggleState(W.Preferences_Notifications_NotificationSettings_AchievementNotifications_ToggleButton, settings.Notifications_MainSettings_EnableAchievementNotifications);

            W.Preferences_Notifications_NotificationSettings_TipsAndFeatureNotifications_ToggleButton.IsChecked = settings.Notifications_MainSettings_EnableTipsAndFeatureNotifications;
            SetToggleState(W.Preferences_Notifications_NotificationSettings_TipsAndFeatureNotifications_ToggleButton, settings.Notifications_MainSettings_EnableTipsAndFeatureNotifications);

            W.Preferences_Notifications_NotificationSettings_EssentialSystemNotifications_ToggleButton.IsChecked = settings.Notifications_MainSettings_EnableEssentialSystemNotifications;
            SetToggleState(W.Preferences_Notifications_NotificationSettings_EssentialSystemNotifications_ToggleButton, settings.Notifications_MainSettings_EnableEssentialSystemNotifications);
        }

        void Apply_UI_To_DB()
        {
            // All three flags are copied on every change. Only these fields of the master settings
            // are overwritten before UpdateMaster.
            var settings = ConfigManager.Instance.Master;
            settings.Notifications_MainSettings_EnableAchievementNotifications = W.Preferences_Notifications_NotificationSettings_AchievementNotifications_ToggleButton.IsChecked.Value;
            settings.Notifications_MainSettings_EnableTipsAndFeatureNotifications = W.Preferences_Notifications_NotificationSettings_TipsAndFeatureNotifications_ToggleButton.IsChecked.Value;
            settings.Notifications_MainSettings_EnableEssentialSystemNotifications = W.Preferences_Notifications_NotificationSettings_EssentialSystemNotifications_ToggleButton.IsChecked.Value;

            ConfigManager.Instance.UpdateMaster(settings);
        }
        internal override void WireOnClosed() { }
    }
}
