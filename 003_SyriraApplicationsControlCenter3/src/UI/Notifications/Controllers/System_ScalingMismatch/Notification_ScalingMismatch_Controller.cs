/*
 * Shows a system notification about a scaling mismatch. Initialization sets the System type and
 * its stack panel, and loading wires the help button to open the ScalingMismatch Syrira webpage
 * and then close W. Closing needs no cleanup.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_ScalingMismatch
{
  internal class Notification_ScalingMismatch_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
      W.SetNoficationType (Core.Managers.Notifications.NotificationType.System);
      W.SetActiveStackPanel (W.ScalingMismatch_EntireStackPanel);
    }

    internal override void WireOnLoaded ()
    {
      WireButtons ();
    }

    private void WireButtons ()  
    {
      // Unlike the other help buttons, this one does not reopen the control center; it only opens
      // the page and closes W.
      W.ScalingMismatch_ShowMeHowToSolveThis_Button.Click += (sender, args) => 
      {
        SyriraWebpageLauncher.Instance.OpenSyriraWebpage (SyriraWebpage.ScalingMismatch); 
        W.Close ();
      };
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
