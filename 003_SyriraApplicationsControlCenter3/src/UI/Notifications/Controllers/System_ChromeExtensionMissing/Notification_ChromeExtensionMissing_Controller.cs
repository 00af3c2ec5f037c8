/*
 * Shows a system notification that the Chrome extension is missing. It has one button that opens
 * the extension webpage and then closes the notification. The button is wired in WireOnLoaded, and
 * WireOnClosed needs no cleanup.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Chrome;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.EW.Core.Chrome;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_ChromeExtensionMissing
{
    internal class Notification_ChromeExtensionMissing_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.SystemNotification);
            W.SetActiveStackPanel(W.ChromeExtensionMissing_EntireStackPanel);
        }
        internal override void WireOnLoaded()
        {
            WireButtons();
        }
        private void WireButtons()
        {
            W.ChromeExtensionMissing_AddChromeExtensionButton.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.ChromeExtension);
                // Closing comes straight after the launch call, so the notification does not stay
                // open once the user has acted on it.
                W.Close();
            };
        }
        internal override void WireOnClosed()
        {
            //No-op
        }
    }
}
