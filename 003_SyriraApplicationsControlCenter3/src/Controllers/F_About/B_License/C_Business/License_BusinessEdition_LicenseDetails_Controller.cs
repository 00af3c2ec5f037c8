/*
 * Shows the Business edition license in the top-left box: the licensee name, whether the license
 * is valid or expired, the days left, the expiry date and how many devices are in use against the
 * seats allowed. SyncLicenseDetails reads everything from SyriraLicensingManager and
 * NetworkStatisticsManager and runs once on load. It runs again whenever the licensing manager
 * raises SyncedLicensingData, marshalled onto the window's thread. The device check runs after the
 * expiration check and can replace its panel when too many devices are active.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.UI.UI.LicenseActivation;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.C_Business
{
    internal class License_BusinessEdition_LicenseDetails_Controller : AbsMainWindowController
    {
        internal override void WireOnLoaded()
        {
            // The handler is subscribed before the first sync, so a licensing sync that finishes
            // during load still refreshes the box.
            WireLicenseDetailsChanged();
            WireImportSerialNumber();
            SyncLicenseDetails();
        }

        /// <summary>
        /// The key-type window hides this button itself once a key has been activated.
        /// </summary>
        private void WireImportSerialNumber()
        {
            W.License_TopLeftBox_ImportSerialNumber_Button.Click += (sender, args) => ChooseActivationKeyTypeWindow.CreateAndShow(W);
        }



        private void WireLicenseDetailsChanged()
        {
            // The event can be raised off the UI thread, so CrossThreadExecute is used to run the
            // update on the window's thread.
            SyriraLicensingManager.Instance.SyncedLicensingData += () => W.CrossThreadExecute(this.SyncLicenseDetails);
        }



        internal void SyncLicenseDetails()
        {
            W.License_TopLeftBox_LicenseTime_InviteExtraDaysEarned_WrappingPanel.Visibility = Visibility.Collapsed;
            W.License_TopLeftBox_SyriraEditionName.Text = "Syrira Business Edition";
            // A trial license shows "Trial License" in place of the licensed entity's name.
            W.License_TopLeftBox_LicenseeName.Text = SyriraLicensingManager.Instance.IsInTrialMode() ? "Trial License" : "Licensed to '{0}'".SafeFormat(SyriraLicensingManager.Instance.GetLicensedEntityName());

            // License Expiration Status
            if (SyriraLicensingManager.Instance.HasLicenseExpired())
            {
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_EntirePanel.Visibility = Visibility.Collapsed;
                W.License_TopLeftBox_LicenseTime_LicenseExpired_EntirePanel.Visibility = Visibility.Visible;
                W.License_TopLeftBox_LicenseTime_LicenseExpired_UpperLine.Text = "License Expired";
                // The "d" format prints the short date pattern of the current culture.
                W.License_TopLeftBox_LicenseTime_LicenseExpired_BottomLine.Text = "Expired On {0}".SafeFormat(SyriraLicensingManager.Instance.ExpirationDate().ToString("d"));
                W.License_TopLeftBox_LicenseTime_LicenseExpired_ProgressBar.Value = 0;
            }
            else // Valid
            {
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_EntirePanel.Visibility = Visibility.Visible;
                W.License_TopLeftBox_LicenseTime_LicenseExpired_EntirePanel.Visibility = Visibility.Collapsed;

                int daysRemaining = SyriraLicensingManager.Instance.DaysRemaining();
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_UpperLine.Text = "{0} Days Remaining".SafeFormat(daysRemaining);
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_BottomLine.Text = "Expires On {0}".SafeFormat(SyriraLicensingManager.Instance.ExpirationDate().ToString("d"));
                // The bar shows the time that is left. For example, if 30 percent of the license
                // time has passed, the bar is set to 70.
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_ProgressBar.Value = 100 - SyriraLicensingManager.Instance.LicenseTimeProgressPercentage();
            }

            // Device Usage Status
            bool crossedDevicesLimit;
            // This block runs after the expiry block and overrides it. If the seat limit is
            // crossed, the expired panel is shown with "Exceeded Max Devices" even when the
            // license is still valid in time.
            W.License_TopLeftBox_NumberOfDevices.Text = BuildNumberOfDevicesString(out crossedDevicesLimit);
            if (crossedDevicesLimit)
            {
                W.License_TopLeftBox_LicenseTime_LicenseIsValid_EntirePanel.Visibility = Visibility.Collapsed;
                W.License_TopLeftBox_LicenseTime_LicenseExpired_EntirePanel.Visibility = Visibility.Visible;
                W.License_TopLeftBox_LicenseTime_LicenseExpired_UpperLine.Text = "Exceeded Max Devices";
                W.License_TopLeftBox_LicenseTime_LicenseExpired_ProgressBar.Value = 0;
                // Only the bottom line's wording depends on expiry; the panel and the bar are the
                // same in both cases.
                if (SyriraLicensingManager.Instance.HasLicenseExpired())
                {
                    W.License_TopLeftBox_LicenseTime_LicenseExpired_BottomLine.Text = "Expired On {0}".SafeFormat(SyriraLicensingManager.Instance.ExpirationDate().ToString("d"));
                }
                else
                {
                    W.License_TopLeftBox_LicenseTime_LicenseExpired_BottomLine.Text = "Expires On {0}".SafeFormat(SyriraLicensingManager.Instance.ExpirationDate().ToString("d"));
                }
            }
        }

        /// <summary>
        /// Builds the device text. With 5 allowed seats and 0 activated devices it returns "5
        /// Devices" and the flag stays false. With 7 activated devices it returns "7 Activated / 5
        /// Allowed Devices" and the flag is true. The singular "Device" is used only when exactly
        /// one seat is allowed.
        /// </summary>
        private string BuildNumberOfDevicesString(out bool crossedDevicesLimit)
        {
            crossedDevicesLimit = false;

            int allowedSeats = SyriraLicensingManager.Instance.AllowedNumberOfDevices();
            int activatedDevices = NetworkStatisticsManager.Instance.ActivatedDevices();
            string seatDeviceText = allowedSeats == 1 ? "Device" : "Devices";
            // Zero activated devices never sets the crossed flag; only the number of allowed seats
            // is shown.
            if (activatedDevices == 0)
            {
                return "{0} {1}".SafeFormat(allowedSeats, seatDeviceText);
            }
            else
            {
                // A device count equal to the number of seats is not counted as crossing the
                // limit.
                crossedDevicesLimit = activatedDevices > allowedSeats;
                return "{0} Activated / {1} Allowed {2}".SafeFormat(activatedDevices, allowedSeats, seatDeviceText);
            }
        }


        internal override void WireOnClosed()
        {

        }
    }
}
