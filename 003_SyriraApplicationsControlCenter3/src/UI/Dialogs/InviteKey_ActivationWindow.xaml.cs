using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// Activation with an invite code received from another user, sent to the license server.
    /// </summary>
    public partial class InviteKey_ActivationWindow : Window
    {
        private InviteKey_ActivationWindow()
        {
            InitializeComponent();

            CornerXButton.Click += (sender, args) => Close();
            ActivateButton.Click += (sender, args) => ActivateInviteCode();
        }

        /// <summary>
        /// True once the server granted the invite code.
        /// </summary>
        public static bool? ShowDialogBasedOnInviteCode()
        {
            return new InviteKey_ActivationWindow().ShowDialog();
        }

        private void ActivateInviteCode()
        {
            var code = InviteCodeTextBox.Text.Trim();
            if (code.Length == 0)
            {
                StatusTextBlock.Text = "Please type your invite code.";
                return;
            }

            var result = SyriraLicensingManager.Instance.Activate(LicenseActivationKind.InviteCode, code);
            if (result.IsActivated)
            {
                DialogResult = true;
                return;
            }

            StatusTextBlock.Text = result.Reason;
        }
    }
}
