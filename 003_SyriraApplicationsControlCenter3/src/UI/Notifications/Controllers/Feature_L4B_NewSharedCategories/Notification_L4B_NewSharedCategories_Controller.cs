/*
 * Fills and wires a feature notification about newly shared categories. Initialization sets the
 * Feature type and its stack panel. Loading writes the unseen-category count and makes the update
 * button reopen the control center on the custom categories tab. A missing state or a count of
 * zero hides W instead.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Feature_L4B_NewSharedCategories
{
  internal class Notification_L4B_NewSharedCategories_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
      W.SetNoficationType (Core.Managers.Notifications.NotificationType.Feature);
      W.SetActiveStackPanel (W.L4B_NewCategories_EntireStackPanel);
    }

    internal override void WireOnLoaded ()
    {
      WireSharedCategoriesCount ();
      // This runs even when the previous step hid W, so the button is wired in every case.
      WireButtons ();
    }

    private void WireButtons ()
    {
      W.L4B_NewCategories_UpdateYourPredictionProfile_Button.Click += (sender, args) =>
      {
        W.CloseNotificationByOpeningControlCenterOnASpecificTabItem (Main,
          () =>
          {
            // Tabs are selected from the outermost to the innermost: Prediction Profile, then
            // Prediction Categories, then Custom Categories.
            Main.MainTab_PredictionProfile_TabItem.IsSelected = true;
            Main.PredictionProfile_PredictionCategories_TabItem.IsSelected = true;
            Main.PredictionProfile_PredictionCategories_CustomCategories_EntireTabItem.IsSelected = true;
          }); 
      };
    }

    private void WireSharedCategoriesCount ()
    {
      var state = Notifications_State_Manager.Instance.Get_L4B_NewSharedCategories_State ();

      // A count of zero is treated like a missing state, because there would be no new categories
      // to announce.
      if (state == null ||
          state.LastUnseenCategoriesCount == 0)
      {
        W.Visibility = Visibility.Hidden;
        return;
      }

      // The count is shown as a bare number, so 4 is shown as "4".
      W.L4B_NewCategories_NewSharedCategoriesCount.Text = "{0}".SafeFormat (state.LastUnseenCategoriesCount);
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
