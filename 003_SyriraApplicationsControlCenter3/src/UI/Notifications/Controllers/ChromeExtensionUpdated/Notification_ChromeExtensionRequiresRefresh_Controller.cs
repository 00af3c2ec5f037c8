/*
 * Shows a system notification saying the Chrome extension was installed. Initialization selects
 * the extension-updated panel. On load, the heading text is replaced and the new-extension text
 * block is hidden, and closing needs no cleanup.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Chrome;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.EW.Core.Chrome;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.ChromeExtensionUpdated
{
    internal class Notification_ChromeExtensionRequiresRefresh_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.SystemNotification);
            W.SetActiveStackPanel(W.ChromeExtensionUpdated_EntireStackPanel);
        }
        internal override void WireOnLoaded()
        {
            WireChromeExtensionVersion();
        }
        private void WireChromeExtensionVersion()
        {
            W.ChromeExtensionUpdated_UpperBlueMessage.Text = "Chrome Extension Installed!";
            // Hidden keeps the block's layout space, unlike Collapsed, so the panel keeps its
            // size.
            W.ChromeExtensionUpdated_NewExtensionTextBlock.Visibility = Visibility.Hidden;
        }
        internal override void WireOnClosed()
        {
            //No-op
        }
    }
}
