/*
 * Fills and wires an invite-reward notification that reports how many invites were activated and
 * how many extra days the license gained. Initialization sets the notification type and shows the
 * license-extended panel. On load it attaches two button handlers and then writes counts from the
 * invite manager into text blocks. Both buttons close the notification by opening the control
 * center on its About > License tab; one then fades in the invite-panel highlight, and the other
 * opens the invite status window.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.UI.UI.Invitations;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Linq;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_TimeAward
{
    internal class Notification_InviteEarnedMoreDays_Controller : AbsNotificationController
    {
        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.SystemNotification);
            W.SetActiveStackPanel(W.YourLicenseGotExtended_EntireStackPanel);
        }
        internal override void WireOnLoaded()
        {
            WireDataToNotification();
        }
        private void WireDataToNotification()
        {
            WireButtons();
            WireData();
        }
        private void WireButtons()
        {
            W.YourLicenseGotExtended_InviteMoreFriends_Button.Click += (sender, args) =>
            {
                W.CloseNotificationByOpeningControlCenterOnASpecificTabItem(this.Main, () =>
                {
                    this.Main.MainTab_About_TabItem.IsSelected = true;
                    this.Main.About_License_TabItem.IsSelected = true;
                    // Runs after both tab items are selected, so the highlight starts on the
                    // License tab that is now showing.
                    AnimationServices.FadeInForXSeconds(this.Main.License_BottomBox_InvitePanel_WhiteBorderFocus, 6, 0.5);
                });
            };
            W.YourLicenseGotExtended_ViewInvitesStatus.Click += (sender, args) =>
            {
                W.CloseNotificationByOpeningControlCenterOnASpecificTabItem(this.Main, () =>
                {
                    this.Main.MainTab_About_TabItem.IsSelected = true;
                    this.Main.About_License_TabItem.IsSelected = true;
                }, () =>
                {
                    // Passed as a separate callback after the tab-selection one, so the status
                    // window is opened with the main window as its owner argument.
                    InviteStatusWindow.CreateAndShowWindow(this.Main);
                });

            };
        }
        private void WireData()
        {
            var inviteStatus = InviteCenterManager.Instance.ListAllInviteStatus();
            // A null or empty status list returns early, leaving all four text blocks as the XAML
            // defined them.
            if (inviteStatus.IsNullOrEmpty())
            {
                return;
            }

            // Example: three entries of which two are Activated give activatedCount 2 and
            // totalCount 3. Any other status value counts only toward the total.
            var activatedCount = inviteStatus.Count(e => e.Value == SyriraInviteStatus.Activated);
            var totalCount = inviteStatus.Count;

            W.YourLicenseGotExtended_ActivatedInvitesCount.Text = "{0}".SafeFormat(activatedCount);
            W.YourLicenseGotExtended_TotalInvitesCount.Text = "{0}".SafeFormat(totalCount);
            // A count of 2 or more gives "were"; 1 and 0 both give "was".
            W.YourLicenseGotExtended_WasOrWere.Text = (activatedCount > 1) ? "were" : "was";
            W.YourLicenseGotExtended_DaysExtended.Text = "{0}".SafeFormat(InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived());
        }

        #region Notification life cycle
        internal override void WireOnClosed()
        {
            //No-op
        }
        #endregion
    }
}
