using System.Linq;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// Activation with a nine-digit code, sent to the license server; while online activation is
    /// disabled the code is kept for the server to check later.
    /// </summary>
    public partial class NineDigit_LicenseActivationWindow : Window
    {
        /// <summary>
        /// Set for the rest of the run when a second copy of the Control Center asks for offline
        /// activation.
        /// </summary>
        public static bool OnlineActivationDisabled { get; set; }

        public NineDigit_LicenseActivationWindow()
        {
            InitializeComponent();

            OfflineActivationTextBlock.Visibility = OnlineActivationDisabled ? Visibility.Visible : Visibility.Collapsed;
            CornerXButton.Click += (sender, args) => Close();
            ActivateButton.Click += (sender, args) => ActivateNineDigitCode();
        }

        private void ActivateNineDigitCode()
        {
            // Spaces and dashes the user types to group the digits are not part of the code.
            var code = new string(NineDigitCodeTextBox.Text.Where(c => c != ' ' && c != '-').ToArray());
            if (code.Length != 9 || !code.All(char.IsDigit))
            {
                StatusTextBlock.Text = "Please type the nine digits of your activation code.";
                return;
            }

            var result = OnlineActivationDisabled
                ? SyriraLicensingManager.Instance.ActivateOffline(LicenseActivationKind.NineDigitCode, code)
                : SyriraLicensingManager.Instance.Activate(LicenseActivationKind.NineDigitCode, code);

            // Nothing waits on this window's result, so a granted code just closes it.
            if (result.IsActivated)
            {
                Close();
                return;
            }

            StatusTextBlock.Text = result.Reason;
        }
    }
}
