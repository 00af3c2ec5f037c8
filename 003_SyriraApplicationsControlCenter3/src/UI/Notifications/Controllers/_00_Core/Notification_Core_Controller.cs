/*
 * Wires the corner buttons that notifications share. On load the close button closes W, and the
 * settings button closes it by reopening the control center on the Preferences > Notifications
 * tab. Initialization and closing do nothing here.
 */
using System.Windows;

using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers._00_Core
{
  internal class Notification_Core_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
    }

    internal override void WireOnLoaded ()
    {
      WireCornerCloseButton ();
      WireCornerSettingsButton ();
    }

    private void WireCornerSettingsButton ()
    {
      W.CornerSettingsButton.Click += (sender, args) =>
      {
        W.CloseNotificationByOpeningControlCenterOnASpecificTabItem (Main,
          () =>
          {
            // The main Preferences tab is selected first, then its nested Notifications tab.
            Main.MainTab_Preferences_TabItem.IsSelected = true;
            Main.Preferences_Notifications_TabItem.IsSelected = true;
          });
      };
    }

    private void WireCornerCloseButton ()
    {
      W.CornerCloseButton.Click += (sender, args) =>
      {
        W.Close ();
      };
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
