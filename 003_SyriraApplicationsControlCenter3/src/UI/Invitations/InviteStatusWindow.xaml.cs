/*
 * Shows a read-only summary of the user's invitations: headline counts plus one row for each
 * invited address. CreateAndShowWindow creates a new window each time, wires the close buttons,
 * fills the data once through WireData and then shows the window modally, so nothing refreshes
 * while it is open. WireData takes the counts and the address-to-status map from
 * InviteCenterManager. It then either dims the list and shows a "no invites" message, or rebuilds
 * the rows with InviteStatusUIBuilder.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Invitations
{
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public partial class InviteStatusWindow
    {
        //--------------------------------------------------------------------------------------------------------------
        // Private Properties
        //--------------------------------------------------------------------------------------------------------------
        private MainWindow MainWindow { get; set; }
        //--------------------------------------------------------------------------------------------------------------
        // Ctor
        //--------------------------------------------------------------------------------------------------------------
        public InviteStatusWindow()
        {
            InitializeComponent();
        }
        //--------------------------------------------------------------------------------------------------------------
        // Wiring
        //--------------------------------------------------------------------------------------------------------------
        private void WireEvents()
        {
            this.UpdateWindowBordersBasedOnActivation();
            this.CloseWindowBasedOnPressingTriggerKeys();

            CornerXButton.Click += (s, a) => { this.Close(); };
            CloseWindowButton.Click += (s, a) => { this.Close(); };
        }
        /// <summary>
        /// Runs once for each window, after the XAML has loaded, and overwrites the placeholder
        /// text and rows; the days figure excludes already registered users because
        /// includeAlreadyRegisteredUsers is false.
        /// </summary>
        private void WireData()
        {
            //----------------------------------------------------------------------------------------------------------
            // Top stats
            //----------------------------------------------------------------------------------------------------------
            TopStats_DaysEarned_User.Text = "{0}".SafeFormat( InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived( includeAlreadyRegisteredUsers : false ) );
            // The values 180 and 8 are fixed in code and shown next to the user's own figures in
            // the fields labelled as maximums; they are not read from InviteCenterManager.
            TopStats_DaysEarned_Max .Text = "{0}".SafeFormat( 180 );
            TopStats_InvitesSent_User.Text = "{0}".SafeFormat( InviteCenterManager.Instance.HowManyInvitesSent() );
            TopStats_InvitesSent_Max .Text = "{0}".SafeFormat( 8 );

            //----------------------------------------------------------------------------------------------------------
            // Build list of invites
            //----------------------------------------------------------------------------------------------------------
            var list = InviteCenterManager.Instance.ListAllInviteStatus();

            //----------------------------------------------------------------------------------------------------------
            // Prepare states
            //----------------------------------------------------------------------------------------------------------
            // If none, show message
            if ( list.IsNullOrEmpty() )
            {
                // For a null or empty list, the list area is disabled, made unclickable and
                // dimmed, and the message is shown. Returning early skips row building, so the
                // stack panel keeps the children declared in the XAML.
                Invites_ScrollViewer.CanContentScroll = false;
                Invites_ScrollViewer.IsHitTestVisible = false;
                InviteStatus_EntireStackPanel.IsEnabled = false;
                InviteStatus_EntireStackPanel.IsHitTestVisible = false;
                InviteStatus_EntireStackPanel.Opacity = 0.3;
                NoInvitesSentTextBox.Visibility = Visibility.Visible; 
                return;
            }

            // Otherwise, show all
            Invites_ScrollViewer.CanContentScroll = true;
            // Both branches set every flag explicitly, so the final look does not depend on the
            // defaults in the XAML.
            Invites_ScrollViewer.IsHitTestVisible = true;
            InviteStatus_EntireStackPanel.IsEnabled = true;
            InviteStatus_EntireStackPanel.IsHitTestVisible = true;
            InviteStatus_EntireStackPanel.Opacity = 1;
            NoInvitesSentTextBox.Visibility = Visibility.Collapsed; 

            //----------------------------------------------------------------------------------------------------------
            // Build invites
            //----------------------------------------------------------------------------------------------------------
            InviteStatus_EntireStackPanel.Children.Clear();
            // Children are cleared just before this loop so that only built rows remain; the rows
            // are sorted by invite value with that type's default comparer, highest first.
            foreach ( var item in list.OrderByDescending( e => e.Value ) )
            {
                var email = item.Key;
                var invite = item.Value;
                InviteStatus_EntireStackPanel.Children.Add( InviteStatusUIBuilder.BuildUI( this, email, invite ) );
            }
        }

        //--------------------------------------------------------------------------------------------------------------
        // Functions
        //--------------------------------------------------------------------------------------------------------------
        public static void CreateAndShowWindow( MainWindow main )
        {
            // The data is filled in before ShowDialog because ShowDialog blocks until the window
            // closes, and nothing updates the window after that.
            var window = new InviteStatusWindow { MainWindow = main };
            window.WireEvents();
            window.WireData();

            window.ShowDialog();
        }
    }
}
