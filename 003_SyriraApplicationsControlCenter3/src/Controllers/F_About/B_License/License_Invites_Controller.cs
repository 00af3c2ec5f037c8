/*
 * Runs the invite panel at the bottom of the license page. When the invite feature is turned off,
 * the panel is swapped for a coming-soon panel and nothing is wired. Otherwise the email box is
 * wrapped in a masking behaviour, and Enter or the send button runs SendInvite. SendInvite checks
 * the typed address in a fixed order before it opens the personal-details dialog that sends the
 * invite. Two more buttons open a learn-more webpage and an invite-status window.
 */
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Invitations;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;
using System.Windows.Input;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License
{
    internal class License_Invites_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Set by WireInviteMaskedTextBox; SendInvite reads the address through it, so it has to
        /// exist before any send can run.
        /// </summary>
        private MaskedTextBoxBehaviour MaskedEmailAddress {get;set;}

        internal override void WireOnInitialization()
        {

        }

        internal override void WireOnLoaded()
        {
            // Hide the entire panel when the invite feature is disabled.
            if (!InviteCenterManager.Instance.IsInviteFeatureEnabled())
            {
                // Returning here leaves every handler unwired, so SendInvite cannot be reached
                // while the feature is off.
                HideInvitePanel();
                return;
            }

            WireInviteMaskedTextBox();
            WireMainInviteButton();
            WireRestOfButtons();
        }



        //////////////////////
        /// INVITE PANEL UI
        //////////////////////

        // TextBox Email -> Masked -> UNMasked
        private void WireInviteMaskedTextBox()
        {
            // The wrapped text is read through GetText rather than straight from the TextBox.
            this.MaskedEmailAddress = MaskedTextBoxBehaviour.Create(W.License_BottomBox_InvitePanel_Email);
            W.License_BottomBox_InvitePanel_Email.PreviewKeyDown += (sender, args) =>
            {
                if (args.Key == Key.Return)
                {
                    SendInvite();
                    // Marking the key handled keeps Enter from being processed any further by the
                    // text box.
                    args.Handled = true;
                }
            };
        }

        // Button Send Invites
        private void WireMainInviteButton()
        {
            W.License_BottomBox_InvitePanel_SendInvites_Button.Click += (sender, args) => this.SendInvite();
        }


        private void SendInvite()
        {
            // When the invite limit has been reached, the user is stopped before the address is
            // even looked at.
            if (InviteCenterManager.Instance.HowManyInvitesLeftToSubmit() == 0)
            {
                InfoDialogWindow.Info("You exceeded the maximum available invites");
                return;
            }

            string originalEmail = this.MaskedEmailAddress.GetText();
            // Later checks and the dialog use the normalized address. An address that is empty
            // after normalizing is treated as nothing typed.
            string email = originalEmail.NormalizeEmail();

            // No text entered
            if(email.IsNullOrEmpty())
            {
                InfoDialogWindow.Info("Please type a valid email address.");
                W.License_BottomBox_InvitePanel_Email.Focus();
                return;
            }

            // Not a valid email address chars format
            if(!InviteExtensions.IsValidEmailAddress(email))
            {
                // Selecting the text and focusing the box lets the user type over the rejected
                // address at once.
                InfoDialogWindow.Info("The email address '{0}' is invalid.".SafeFormat(email));
                this.MaskedEmailAddress.TextBox.SelectAll();
                this.MaskedEmailAddress.TextBox.Focus();
                return;
            }

            // User wrote his/her own address
            if(email.IgnoreCaseEquals(ConfigManager.Instance.Invites.UserEmailAddress))
            {
                // The user's own address gets the same "invalid" message as a badly formed one.
                // The comparison ignores case.
                InfoDialogWindow.Info("The email address '{0}' is invalid.".SafeFormat(email));
                this.MaskedEmailAddress.TextBox.SelectAll();
                this.MaskedEmailAddress.TextBox.Focus();
                return;
            }

            // Already invited
            if(InviteCenterManager.Instance.IsEmailAlreadyInvited(email))
            {
                // Checking the invite history here stops the same address from being invited
                // twice.
                InfoDialogWindow.Info("The email address '{0}' was already invited.".SafeFormat(email));
                this.MaskedEmailAddress.TextBox.SelectAll();
                this.MaskedEmailAddress.TextBox.Focus();
                return;
            }

            // User the dialog to setup their personal details
            if (InvitePersonalDetailsWindow.CreateAndShowWindow(W, emailAddressesToInvite: email.ToOneItemList()) /*Was the Invite sent?*/) 
            {
                // Mask the invited email -> prevent double-submit
                this.MaskedEmailAddress.InitToMaskedState();
                // Runs only when the dialog reports that the invite was sent, after the box has
                // been masked.
                W.License_BottomBox_InvitePanel_Email.Focus();

                // Congratulate on
                if (InviteCenterManager.Instance.HowManyInvitesLeftToSubmit() > 0)
                {
                    // After the last invite there is no encouragement message, because the count
                    // left is then zero.
                    InfoDialogWindow.Info("Well done! Send more invites to earn more free days!");
                }
            }
        }


        private void WireRestOfButtons()
        {
            W.License_BottomBox_InvitePanel_SubHeader_LearnMore.Click += (sender, args) => SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.InviteFriendLearnMore);
            W.License_BottomBox_InvitePanel_InviteStatus_Button.Click += (sender, args)=>
            {
                // Asks for a fresh status sync and then opens the status window.
                InviteStatusSyncManager.Instance.RunSyncOnDemand();
                InviteStatusWindow.CreateAndShowWindow(W);
            };
        }


        private void HideInvitePanel()
        {
            // Only swaps which panel is visible; no handlers are attached in this path.
            W.License_BottomBox_InvitePanel.Visibility = Visibility.Collapsed;
            W.License_BottomBox_ComingSoonEntirePanel.Visibility = Visibility.Visible;
        }



        internal override void WireOnClosed()
        {
        }
    }
}
