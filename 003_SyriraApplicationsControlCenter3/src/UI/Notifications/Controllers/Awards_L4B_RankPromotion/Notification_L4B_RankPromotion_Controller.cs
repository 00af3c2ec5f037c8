/*
 * Fills and wires a rank-promotion notification. Initialization sets the Top10RankPromotion type
 * and the rank-promotion stack panel. Loading reads the stored promotion state, shows the new and
 * previous ranks or hides W when there is no state, and makes the statistics button reopen the
 * control center on the My Rank tab.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_L4B_RankPromotion
{
  internal class Notification_L4B_RankPromotion_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
      W.SetNoficationType (NotificationType.Top10RankPromotion);
      W.SetActiveStackPanel (W.L4B_RankPromotion_EntireStackPanel);
    }

    internal override void WireOnLoaded ()
    {
      WireDataToNotification ();
    }

    private void WireDataToNotification ()
    {
      WireRankingValues ();
      WireButtons ();
    }

    private void WireButtons ()
    {
      W.L4B_RankPromotion_SeeYourLatestStatistics_Button.Click += (sender, args) =>
      {
        W.CloseNotificationByOpeningControlCenterOnASpecificTabItem (Main,
          () =>
          {
            // The outer Productivity Metrics tab is selected before the nested My Rank tab.
            Main.MainTab_ProductivityMetrics_TabItem.IsSelected = true;
            Main.ProductivityMetrics_MyRank_TabItem.IsSelected = true;
          }); 
      };
    }

    private void WireRankingValues ()
    {
      var state = Notifications_State_Manager.Instance.Get_L4B_RankPromotion_State ();

      // With no stored promotion there is nothing to show, so W is hidden and the rank fields keep
      // their defaults.
      if (state == null)
      {
        W.Visibility = Visibility.Hidden;
        return;
      }

      // Ranks get a leading hash, so a CurrentRank of 3 is shown as "#3".
      W.L4B_RankPromotion_NewRank_Value.Text = "#{0}".SafeFormat (state.CurrentRank);
      W.L4B_RankPromotion_PreviousRank_Value.Text = "#{0}".SafeFormat (state.PreviousRank);
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
