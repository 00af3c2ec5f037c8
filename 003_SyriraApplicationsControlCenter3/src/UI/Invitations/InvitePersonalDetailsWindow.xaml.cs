/*
 * Collects the sender's full name and email address for an invitation, validates them, and submits
 * them together with a set of invitee addresses. CreateAndShowWindow builds a new window for each
 * call, stores the invitees as a HashSet, wires the window, shows it modally and returns whether
 * the submission succeeded. WireTextBoxes prefills the masked boxes from stored configuration. The
 * Send handler checks the fields in a fixed order and stops at the first problem with a status
 * message and focus, then calls InviteCenterManager. On success the button is disabled and the
 * window closes itself four seconds later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Invitations
{
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public partial class InvitePersonalDetailsWindow
    {
        //--------------------------------------------------------------------------------------------------------------
        // Private Properties
        //--------------------------------------------------------------------------------------------------------------
        private MainWindow MainWindow { get; set; }
        /// <summary>
        /// Both masks are created in WireTextBoxes and the Send handler reads the text through
        /// them, so WireTextBoxes must run before any click.
        /// </summary>
        private MaskedTextBoxBehaviour FullNameMask { get; set; }
        private MaskedTextBoxBehaviour EmailMask { get; set; }
        private HashSet<string> EmailAddressesToInvite { get; set; }

        /// <summary>
        /// CreateAndShowWindow reads this after the dialog closes; it stays false unless
        /// SendInvites returns true.
        /// </summary>
        internal bool WasInviteSubmittedSuccessfully { get; set; }

        //--------------------------------------------------------------------------------------------------------------
        // Ctor
        //--------------------------------------------------------------------------------------------------------------
        public InvitePersonalDetailsWindow()
        {
            InitializeComponent();
        }
        //--------------------------------------------------------------------------------------------------------------
        // Wiring
        //--------------------------------------------------------------------------------------------------------------
        private void WireEvents()
        {
            this.UpdateWindowBordersBasedOnActivation( );
            this.CloseWindowBasedOnPressingTriggerKeys( );

            CornerXButton.Click += (s, a) => { Close(); };

            WireTextBoxes();
            WireSendInviteButton();
            // Cleared after wiring so that no text shows before the first validation message.
            SendInvite_StatusLabel.Text = string.Empty;
        }
        private void WireSendInviteButton()
        {
            SendInvite_Button.Click += ( sender, args ) =>
            {
                //------------------------------------------------------------------------------------------
                // Validate interactions
                //------------------------------------------------------------------------------------------
                var fullName = FullNameMask.GetText().Trim();
                // The name is trimmed first, so input made only of spaces counts as empty.
                if ( fullName.IsNullOrEmpty() )
                {
                    SetStatusLabel( "Please fill in your full name" );
                    Sender_FullNameTextBox.Focus();
                    return;
                }
                if ( !fullName.IsValidFullName() )
                {
                    SetStatusLabel( "Please fill in a valid full name" );
                    Sender_FullNameTextBox.Focus();
                    return;
                }

                var email = EmailMask.GetText().Trim();
                if ( email.IsNullOrEmpty() )
                {
                    SetStatusLabel( "Please fill in your email address" );
                    Sender_EmailAddressTextBox.Focus();
                    return;
                }
                if ( !email.IsValidEmailAddress() )
                {
                    SetStatusLabel( "Please fill in a valid email address" );
                    Sender_EmailAddressTextBox.Focus();
                    return;
                }
                // The trimmed sender email is compared exactly against the invitee set, so a case
                // difference is not caught here.
                if ( EmailAddressesToInvite.Contains( email ) )
                {
                    SetStatusLabel( "Your email address cannot be on the list of emails to invite" );
                    Sender_EmailAddressTextBox.Focus();
                    return;
                }

                // IsChecked is a nullable bool and only an explicit false blocks here, so an
                // indeterminate (null) state passes.
                if ( IConfirmThatMyDetailsAreCorrect_CheckBox.IsChecked == false )
                {
                    AnimationServices.FadeInTextBlockForXSeconds( IConfirmThatMyDetailsAreCorrect_Asterisk, 6, 0.5 );
                    SetStatusLabel( "Please confirm that your invite details are correct." );
                    return;
                }

                //------------------------------------------------------------------------------------------
                // Submit
                //------------------------------------------------------------------------------------------
                if ( InviteCenterManager.Instance.SendInvites( fullName, email, EmailAddressesToInvite.ToArray(), SetStatusLabel ) )
                {
                    // SendInvites gets SetStatusLabel as its status callback; if it returns false,
                    // nothing below runs and the form stays enabled for another attempt.
                    WasInviteSubmittedSuccessfully = true;
                    
                    SendInvite_Button.Opacity = 0.3;
                    // Turning off hit testing stops further clicks, so the same invites cannot be
                    // sent again during the four-second wait before the window closes.
                    SendInvite_Button.IsHitTestVisible = false;
                    SendInvite_Button.Content = "Thank you!";
                    SetStatusLabel( "Invite Sent Successfully!" );
                    
                    ThreadPool.QueueUserWorkItem( (state) =>
                    {
                        // The sleep runs on a pool thread so the UI stays responsive. Close is
                        // routed back through CrossThreadExecute because a WPF window can only be
                        // closed from its own thread.
                        Thread.Sleep( TimeSpan.FromSeconds( 4 ) );
                        this.CrossThreadExecute( () => Close() );
                    } );
                }
            };
        }
        private void SetStatusLabel( string text )
        {
            // Setting opacity to 0 before the new text goes in makes each call restart the
            // fade-in, even when the same message repeats.
            SendInvite_StatusLabel.Opacity = 0;
            SendInvite_StatusLabel.Text = text;
            AnimationServices.FadeInTextBlockForXSeconds( SendInvite_StatusLabel, 6, 0.5 );
        }
        private void WireTextBoxes()
        {
            // Mask text boxes
            FullNameMask = MaskedTextBoxBehaviour.Create( Sender_FullNameTextBox );
            EmailMask = MaskedTextBoxBehaviour.Create( Sender_EmailAddressTextBox );

            // Set text from configuration
            var invite = ConfigManager.Instance.Invites;
            // Only stored values with content are applied, so empty configuration leaves the
            // masked boxes as they are.
            if ( invite.UserFullName.WithStringContent() ) FullNameMask.SetText( invite.UserFullName );
            if ( invite.UserEmailAddress.WithStringContent() ) EmailMask.SetText( invite.UserEmailAddress );

            // Take focus
            Sender_FullNameTextBox.Focus();
        }

        //--------------------------------------------------------------------------------------------------------------
        // Functions
        //--------------------------------------------------------------------------------------------------------------
        public static bool CreateAndShowWindow( MainWindow main, IEnumerable< string > emailAddressesToInvite )
        {
            // Each call creates a new window and copies the invitees here; a null collection would
            // make the HashSet constructor throw.
            var window = new InvitePersonalDetailsWindow
            {
                MainWindow = main,
                EmailAddressesToInvite = new HashSet< string >( emailAddressesToInvite ),
            };
            window.WireEvents( );

            // ShowDialog blocks until the window closes, whether by the corner X, the trigger keys
            // or the delayed close after a successful send, so the flag read next holds the final
            // result.
            window.ShowDialog( );
            return window.WasInviteSubmittedSuccessfully;
        }
    }
}
