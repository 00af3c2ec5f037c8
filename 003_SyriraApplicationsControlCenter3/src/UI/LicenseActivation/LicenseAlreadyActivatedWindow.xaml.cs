/*
 * A modal dialog that tells the user the license is already activated and offers ways forward.
 * Buying is reachable from both a label and a button, and there are also a migration-guide label
 * and a contact button. Each action opens its web page through the shared launcher singleton and
 * then closes the dialog. The corner X closes it without opening a page.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.LicenseActivation
{
    public partial class LicenseAlreadyActivatedWindow : Window
    {
        public LicenseAlreadyActivatedWindow()
        {
            // Must run first: it assigns the named controls such as CornerXButton that the later
            // wiring attaches handlers to.
            InitializeComponent();

            this.UpdateWindowBordersBasedOnActivation();
            this.CloseWindowBasedOnPressingTriggerKeys(escape: true);

            CornerXButton.Click += (s, a) =>
            {
                Close();
            };

            WireButtons();
        }

        public static void CreateAndShow()
        {
            LicenseAlreadyActivatedWindow window = new LicenseAlreadyActivatedWindow();

            // ShowDialog blocks the caller until the dialog closes, and the window instance is not
            // handed back.
            window.ShowDialog();
        }

        void WireButtons()
        {
            BuyLicenseLabel.MouseLeftButtonUp += (sender, args) =>
            {
                BuySyriraPro();
            };

            BuyNewLicenseButton.Click += (sender, args) =>
            {
                BuySyriraPro();
            };

            MigrationGuideLabel.MouseLeftButtonUp += (sender, args) =>
            {
                OpenMigrationGuide();
            };

            ContactUsForHelpButton.Click += (sender, args) =>
            {
                ContactUs();
            };
        }


        void ContactUs()
        {
            SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.ContactUs);
            Close();
        }

        void OpenMigrationGuide()
        {
            SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.MigrationGuide);
            Close();
        }

        /// <summary>
        /// Reached from both BuyLicenseLabel and BuyNewLicenseButton, so both entry points behave
        /// the same.
        /// </summary>
        void BuySyriraPro()
        {
            SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.BuyLicense);
            Close();
        }
    }
}
