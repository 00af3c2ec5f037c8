/*
 * Shows the invite-friends offer as an InviteAward notification and wires its single button.
 * Clicking it closes the notification by opening the control center on the About > License tab,
 * then fades in the highlight around the invite panel. The button is wired in WireOnLoaded, and
 * WireOnClosed does nothing.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.UI.UI.Invitations;
using Syrira.Infra.CommonUtilities;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_TimeAward
{
    internal class Notification_InviteOffering_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.InviteAward);
            W.SetActiveStackPanel(W.InviteFriends_EntireStackPanel);
        }
        internal override void WireOnLoaded()
        {
            W.InviteFriends_GetTheBenefit_Button.Click += (sender, args) =>
            {
                // The callback selects the outer About tab before the inner License tab, so the
                // highlight starts on a panel that is visible.
                W.CloseNotificationByOpeningControlCenterOnASpecificTabItem(this.Main, () =>
                {
                    this.Main.MainTab_About_TabItem.IsSelected = true;
                    this.Main.About_License_TabItem.IsSelected = true;
                    AnimationServices.FadeInForXSeconds(this.Main.License_BottomBox_InvitePanel_WhiteBorderFocus, 6, 0.5);
                });
            };
        }
        #region Notification life cycle
        internal override void WireOnClosed()
        {
            //No-op
        }
        #endregion
    }
}
