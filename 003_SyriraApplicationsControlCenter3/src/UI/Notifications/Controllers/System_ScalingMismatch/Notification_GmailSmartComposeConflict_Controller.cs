/*
 * Shows a system notification about a Gmail Smart Compose conflict. Initialization sets the System
 * type and its stack panel, and loading wires the help button to open the matching Syrira webpage
 * and then close W. Closing needs no cleanup.
 */
using System.Windows;

using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_ScalingMismatch
{
  internal class Notification_GmailSmartComposeConflict_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
      W.SetNoficationType (Core.Managers.Notifications.NotificationType.System);
      W.SetActiveStackPanel (W.GmailSmartComposeConflict_EntireStackPanel);
    }

    internal override void WireOnLoaded ()
    {
      WireButtons ();
    }

    private void WireButtons ()  
    {
      // The webpage is opened before W is closed, and the button does not reopen the control
      // center.
      W.GmailSmartComposeConflict_ShowMeHowToSolveThis_Button.Click += (sender, args) => 
      {
        SyriraWebpageLauncher.Instance.OpenSyriraWebpage (SyriraWebpage.GmailSmartComposeConflict); 
        W.Close ();
      };
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
