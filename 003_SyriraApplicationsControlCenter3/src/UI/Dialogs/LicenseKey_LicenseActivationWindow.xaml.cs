using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.UI.UI.LicenseActivation;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// Activation with a license key (serial key), sent to the license server; while online
    /// activation is disabled the key is kept for the server to check later.
    /// </summary>
    public partial class LicenseKey_LicenseActivationWindow : Window
    {
        /// <summary>
        /// Set for the rest of the run when a second copy of the Control Center asks for offline
        /// activation.
        /// </summary>
        public static bool OnlineActivationDisabled { get; set; }

        private bool WasKeyRefusedAsAlreadyInUse { get; set; }

        private LicenseKey_LicenseActivationWindow()
        {
            InitializeComponent();

            OfflineActivationTextBlock.Visibility = OnlineActivationDisabled ? Visibility.Visible : Visibility.Collapsed;
            CornerXButton.Click += (sender, args) => Close();
            ActivateButton.Click += (sender, args) => ActivateLicenseKey();
        }

        /// <summary>
        /// True once the server granted the key; false or null otherwise. A key the server
        /// refuses as already in use leads to the window that explains what to do, after this one
        /// has closed.
        /// </summary>
        public static bool? ShowDialogBasedOnSerialKey()
        {
            var window = new LicenseKey_LicenseActivationWindow();
            var result = window.ShowDialog();

            if (window.WasKeyRefusedAsAlreadyInUse)
                LicenseAlreadyActivatedWindow.CreateAndShow();

            return result;
        }

        private void ActivateLicenseKey()
        {
            var key = LicenseKeyTextBox.Text.Trim();
            if (key.Length == 0)
            {
                StatusTextBlock.Text = "Please type your license key.";
                return;
            }

            var result = OnlineActivationDisabled
                ? SyriraLicensingManager.Instance.ActivateOffline(LicenseActivationKind.SerialKey, key)
                : SyriraLicensingManager.Instance.Activate(LicenseActivationKind.SerialKey, key);

            if (result.IsActivated)
            {
                DialogResult = true;
                return;
            }

            if (result.IsKeyAlreadyInUse)
            {
                WasKeyRefusedAsAlreadyInUse = true;
                DialogResult = false;
                return;
            }

            StatusTextBlock.Text = result.Reason;
        }
    }
}
