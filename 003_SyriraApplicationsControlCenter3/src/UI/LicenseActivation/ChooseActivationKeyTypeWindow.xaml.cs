/*
 * Lets the user choose between activating a license by serial key or by invite code, or open an
 * info webpage for either choice. The constructor adjusts the borders, enables closing with Escape
 * and wires the corner X. The four choice buttons are wired only when Loaded fires. Each choice
 * first sets this window's opacity to 0, then opens a webpage or a follow-up dialog, then closes
 * the window. CreateAndShow sets MainWindow before showing the window modally, and the serial-key
 * path needs it to hide and dim controls on the main window.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.LicenseActivation
{
    /// <summary>
    /// Interaction logic for ChooseActivationKeyTypeWindow.xaml
    /// </summary>
    public partial class ChooseActivationKeyTypeWindow : Window
    {
        #region Members
        /// <summary>
        /// Set by CreateAndShow; the serial-key handler dereferences it after a successful
        /// activation, so a window built with the bare constructor needs it assigned before that
        /// button is clicked.
        /// </summary>
        public MainWindow MainWindow { get; set; }
        #endregion

        #region Constructor and Event Wiring
        public ChooseActivationKeyTypeWindow()
        {
            InitializeComponent();
            this.UpdateWindowBordersBasedOnActivation();
            this.CloseWindowBasedOnPressingTriggerKeys(escape: true);

            #region Close the window by the button or by the "Escape" key 
            CornerXButton.Click += (s, a) =>
            {
                Close();
            };
            #endregion

            this.Loaded += (sender, args) =>
            {
                WireButtons();
            };
        }
        #endregion

        #region Wire webpage's elements
        private void WireButtons()
        {
            LifetimeLicense_LearnMore_Button.Click += (sender, args) =>
            {
                // Opacity 0 hides this window at once while the browser or the next dialog takes
                // over; the Close at the end of the handler then removes it.
                this.Opacity = 0;
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.License_Activation_By_SerialNumber_Info);
                // Marking the click handled stops it from routing further before the window
                // closes.
                args.Handled = true; Close();
            };

            InviteCode_LearnMore_Button.Click += (sender, args) =>
            {
                this.Opacity = 0;
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.License_Activation_By_InviteCode_Info);
                args.Handled = true; Close();
            };

            LifetimeLicense_Button.Click += (sender, args) =>
            {
                this.Opacity = 0;
                // Blocks until the serial-key dialog closes; only an explicit true counts as
                // success, so false or null leaves the main window unchanged and just closes this
                // one.
                var result = LicenseKey_LicenseActivationWindow.ShowDialogBasedOnSerialKey();

                if (result == true)
                {
                    MainWindow.License_TopLeftBox_LicenseAction_Button.Visibility = Visibility.Hidden;
                    MainWindow.License_TopLeftBox_ImportSerialNumber_Button.Visibility = Visibility.Hidden;

                    //Lifetime-License activated!
                    if (SyriraLicensingManager.Instance.IsPerpetualLicense())
                    {
                        // For a perpetual license, the invite panel stops taking clicks and is
                        // dimmed to 30% opacity, while the serial-number buttons above are already
                        // hidden.
                        MainWindow.License_BottomBox_InvitePanel.IsHitTestVisible = false;
                        MainWindow.License_BottomBox_InvitePanel.Opacity = 0.30;
                    }
                }

                Close();
            };

            InviteCode_Button.Click += (sender, args) =>
            {
                #region Normal behavior
                this.Opacity = 0;
                // The configuration flag allows one invite code per machine. When it is set, only
                // an info message appears and the invite dialog is not opened.
                bool isAlreadyActivated = Core.Managers.Configuration.ConfigManager.Instance.Invites.InviteCode_IsActivatedByTheUser;
                if (isAlreadyActivated)
                {
                    InfoDialogWindow.Info("You already used an invite code on this machine");
                }
                else
                {
                    InviteKey_ActivationWindow.ShowDialogBasedOnInviteCode();
                }
                Close();
                #endregion
            };

        }
        #endregion

        #region Statics
        /// <summary>
        /// ShowDialog returns only after the window closes; the object initializer assigns
        /// MainWindow before any button handler can run.
        /// </summary>
        public static void CreateAndShow(MainWindow mainWindow)
        {
            new ChooseActivationKeyTypeWindow() { MainWindow = mainWindow }.ShowDialog();
        }
        #endregion
    }
}
