/*
 * Sets up the notification shown after the Chrome extension updates. Initialization marks the
 * shared window with the ChromeExtensionUpdated type and its panel. On load it writes a fixed
 * heading and the extension version string from the config manager, and closing needs no cleanup.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using System;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.ChromeExtensionUpdated
{
    class Notification_ChromeExtensionUpdated_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.ChromeExtensionUpdated);
            W.SetActiveStackPanel(W.ChromeExtensionUpdated_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            WireChromeExtensionVersion();
           
        }

        void WireChromeExtensionVersion()
        {
            W.ChromeExtensionUpdated_UpperBlueMessage.Text = "Chrome Extension Updated!";
            // The version is read once at load, so a later change is not reflected while the
            // notification stays open.
            W.ChromeExtensionUpdated_NewExtensionVersion.Text = ConfigManager.Instance.Version.ChromeExtension_VersionNumber;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
