/*
 * Fills the license page's two top boxes with the fixed text and visibility settings of the Basic
 * edition and wires two upgrade buttons. WireOnLoaded calls the top-left wiring and then the
 * top-right wiring. Nothing is read from a licensing manager, so every value shown comes from the
 * literals below. One button opens the upgrade webpage and the other opens the basic-to-pro window
 * with the main window as its owner.
 */
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.BasicToPro;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.A_Basic
{
    /// <summary>
    /// Reaches the main window's controls through W, which is inherited from
    /// AbsMainWindowController.
    /// </summary>
    internal class License_BasicEdition_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            WireTopLeftBox();
            WireTopRightBox();
        }



        //////////////////////
        /// TOP LEFT BOX
        //////////////////////

        private void WireTopLeftBox()
        {
            // Of the two license-time panels, only the valid panel stays visible, and its progress
            // bar is set to a full 100.
            W.License_TopLeftBox_LicenseTime_InviteExtraDaysEarned_WrappingPanel.Visibility = Visibility.Collapsed;
            W.License_TopLeftBox_SyriraEditionName.Text = "Syrira Basic Edition";
            W.License_TopLeftBox_LicenseeName.Text = "Free License";
            W.License_TopLeftBox_NumberOfDevices.Text = "1 Device";

            W.License_TopLeftBox_LicenseTime_LicenseExpired_EntirePanel.Visibility = Visibility.Collapsed;
            W.License_TopLeftBox_LicenseTime_LicenseIsValid_EntirePanel.Visibility = Visibility.Visible;
            W.License_TopLeftBox_LicenseTime_LicenseIsValid_UpperLine.Text = "This License is Limited to";
            W.License_TopLeftBox_LicenseTime_LicenseIsValid_ProgressBar.Value = 100;
            W.License_TopLeftBox_LicenseTime_LicenseIsValid_BottomLine.Text = "TelneRen";

            // The Basic edition has no serial number to import, so that button is hidden and the
            // action button is turned into an upgrade link.
            W.License_TopLeftBox_ImportSerialNumber_Button.Visibility = Visibility.Collapsed;
            W.License_TopLeftBox_LicenseAction_Button.Content = "Upgrade Syrira";
            // The handler is added with +=, so each call of WireTopLeftBox adds another handler to
            // the same button.
            W.License_TopLeftBox_LicenseAction_Button.Click += (sender, args) => SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.UpgradeToPro);
        }





        //////////////////////
        /// TOP RIGHT BOX
        //////////////////////

        private void WireTopRightBox()
        {
            // Of the three borders in the top-right box, only the upgrade-to-pro border is shown.
            W.License_TopRightBox_UpgradeToProEdition_EntireBorder.Visibility = Visibility.Visible;
            W.License_TopRightBox_UpgradePlansPanel_EntireBorder.Visibility = Visibility.Collapsed;
            W.License_TopRightBox_AggregatedTimeGraph_EntireBorder.Visibility = Visibility.Collapsed;
            // Passes W so that the new window is tied to the main window.
            W.License_TopRightBox_UpgradeToProEdition_GetSyriraPro_Button.Click += (sender, args) => BasicToProWindow.CreateAndShowWindow(W);

        }

        internal override void WireOnClosed()
        {

        }
    }
}
