using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// Shows a legal text the user is asked to agree to.
    /// </summary>
    public partial class LegalInformationWindow : Window
    {
        /// <summary>
        /// The text names the policy version that the main window's start compares with the
        /// version the user last agreed to.
        /// </summary>
        private const string PrivacyPolicyText =
            "Syrira Privacy Policy, version 20200406\n\n" +
            "Syrira learns your typing patterns to offer predictions. What it learns, your typing statistics " +
            "and your settings are kept in Syrira's data folder on this computer.\n\n" +
            "Syrira contacts its online services only for what you ask of it: licence activation and checks, " +
            "invitations you send, new version details and, in organisation editions, the typing statistics " +
            "your organisation collects.";

        private LegalInformationWindow(string text)
        {
            InitializeComponent();
            LegalTextBlock.Text = text;
            CloseButton.Click += (sender, args) => Close();
        }

        public static void PrivacyPolicy()
        {
            new LegalInformationWindow(PrivacyPolicyText).ShowDialog();
        }
    }
}
