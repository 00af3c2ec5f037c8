/*
 * Shows one of three license warnings inside a shared container. On load the checks run in a fixed
 * priority: an expired license comes first, then exceeding the allowed device count, and only
 * after both the about-to-expire message with an optional invite offer. Each case calls
 * SetLicenseActivePanel so that only its own stack panel is visible among the container's stack
 * panels, and it fills in the edition label. In the two renewal cases it also wires a button that
 * opens the edition's buy page and closes W.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_LicenseWarning
{
  internal class Notification_LicenseWarning_Controller : AbsNotificationController
  {
    internal override void WireOnInitialization ()
    {
      W.SetNoficationType (Core.Managers.Notifications.NotificationType.System);
      W.SetActiveStackPanel (W.LicenseWarning_EntireStackPanel);
    }

    internal override void WireOnLoaded ()
    {
      // Expiry is checked first, so a license that is expired and also over the device limit shows
      // only the expired panel.
      if (SyriraLicensingManager.Instance.HasLicenseExpired ())
      {
        SetLicenseExpired ();
        return;
      }
      
      if (SyriraLicensingManager.Instance.HasExceededAllowedNumberOfDevices ())
      {
        SetExceededMaxAllowedDevices ();
        return;
      }

      SetLicenseIsAboutToExpire ();
      SetInviteBottomOffering ();
    }

    private void SetInviteBottomOffering ()
    {
      // The invite panel is collapsed when the feature is off or the user can earn no more days.
      // Otherwise it is shown, and its button opens the About > License tab and fades in the
      // invite panel's border focus.
      if (InviteCenterManager.Instance.IsInviteFeatureEnabled () == false || 
          InviteCenterManager.Instance.HasTheUserReachedTheMaximumAmountOfDaysToEarn ())
      {
        W.LicenseWarning_LicenseIsAboutToExpire_InviteFriendsToExtendLicense_WrappingPanel.Visibility = Visibility.Collapsed;
        return;
      }

      W.LicenseWarning_LicenseIsAboutToExpire_InviteFriendsToExtendLicense_WrappingPanel.Visibility = Visibility.Visible;
      W.LicenseWarning_LicenseIsAboutToExpire_InviteFriendsToExtendLicense_Button.Click += (sender, args) =>
      {
        W.CloseNotificationByOpeningControlCenterOnASpecificTabItem (Main,
          () =>
          {
            Main.MainTab_About_TabItem.IsSelected = true;
            Main.About_License_TabItem.IsSelected = true;
            AnimationServices.FadeInForXSeconds (Main.License_BottomBox_InvitePanel_WhiteBorderFocus, 6, .5);
          });
      };
    }

    private void SetLicenseExpired ()
    {
      SetLicenseActivePanel (W.LicenseWarning_LicenseExpired_EntireStackPanel);

      W.LicenseWarning_LicenseExpired_Edition.Text = GetEdition ();

      W.LicenseWarning_LicenseExpired_RenewLicense_Button.Click += (sender, args) =>
      {
        OpenBuySyriraWebpage ();
        W.Close ();
      };
    }

    private void SetExceededMaxAllowedDevices()
    {
      SetLicenseActivePanel (W.LicenseWarning_MaxDevicesExceeded_EntireStackPanel);

      W.LicenseWarning_MaxDevicesExceeded_Edition.Text = GetEdition ();
      // Both counts come straight from the managers and are shown as bare numbers. No button is
      // wired in this case.
      W.LicenseWarning_MaxDevicesExceeded_ActivatedDeviceCount.Text = "{0}".SafeFormat (NetworkStatisticsManager.Instance.ActivatedDevices ());
      W.LicenseWarning_MaxDevicesExceeded_AllowedDeviceCount.Text = "{0}".SafeFormat(SyriraLicensingManager.Instance.AllowedNumberOfDevices());
    }

    private void SetLicenseIsAboutToExpire ()
    {
      SetLicenseActivePanel (W.LicenseWarning_LicenseIsAboutToExpire_EntireStackPanel);

      W.LicenseWarning_LicenseIsAboutToExpire_Edition.Text = GetEdition ();
      W.LicenseWarning_LicenseIsAboutToExpire_ExpireMessage.Text = GetExpireTimeMessage ();

      // Trial users see "Buy Syrira" and licensed users see "Renew Your License". The handler is
      // the same for both.
      W.LicenseWarning_LicenseIsAboutToExpire_RenewLicense_Button.Content = SyriraLicensingManager.Instance.IsInTrialMode () ? "Buy Syrira" : "Renew Your License";
      W.LicenseWarning_LicenseIsAboutToExpire_RenewLicense_Button.Click += (sender, args) =>
      {
        OpenBuySyriraWebpage ();
        W.Close ();
      };
    }

    private static void OpenBuySyriraWebpage ()
    {
      // Professional maps to the personal-edition buy page and Business to the business one. Basic
      // or any other edition opens no page, but the calling handlers still close W.
      var edition = ConfigManager.Instance.Edition;

      if (edition == SyriraEditionType.Professional)
        SyriraWebpageLauncher.Instance.OpenSyriraWebpage (SyriraWebpage.Buy_PersonalEdition_EveryTime);

      if (edition == SyriraEditionType.Business)
        SyriraWebpageLauncher.Instance.OpenSyriraWebpage (SyriraWebpage.Buy_BusinessEdition_EveryTime);
    }

    private string GetExpireTimeMessage ()
    {
      var trialMode = SyriraLicensingManager.Instance.IsInTrialMode ()
        ? "TRIAL" : "YOUR";

      // A date equal to today or zero days remaining gives, for example, "TRIAL LICENSE EXPIRES
      // TODAY". One day gives "YOUR LICENSE EXPIRES IN 1 DAY". Any other value, such as 5, gives
      // "YOUR LICENSE EXPIRES IN 5 DAYS".
      if (SyriraLicensingManager.Instance.ExpirationDate ().Date == DateTime.Today ||
          SyriraLicensingManager.Instance.DaysRemaining () == 0)

        return "{0} LICENSE EXPIRES TODAY".SafeFormat (trialMode);

      if (SyriraLicensingManager.Instance.DaysRemaining () == 1)
        return "{0} LICENSE EXPIRES IN 1 DAY".SafeFormat (trialMode);

      return "{0} LICENSE EXPIRES IN {1} DAYS".SafeFormat (trialMode, SyriraLicensingManager.Instance.DaysRemaining ());
    }

    private string GetEdition ()
    {
      var edition = ConfigManager.Instance.Edition;
      
      // Brand is checked before edition, so a DSA brand shows "Syrira DSA Edition" whatever the
      // edition is. An edition that matches none of the checks gives an empty label.
      if (ConfigManager.Instance.Brand == SyriraBrandType.DSA)
        return "Syrira DSA Edition";

      if (edition == SyriraEditionType.Business)
        return "Syrira for Business";

      if (edition == SyriraEditionType.Professional)
        return "Syrira Professional";

      if (edition == SyriraEditionType.Basic)
        return "Syrira Basic";

      return string.Empty;
    }

    private void SetLicenseActivePanel (StackPanel panel)
    {
      // Only StackPanel children are changed: the one matching the panel becomes Visible and the
      // others become Collapsed. Children of any other type keep their visibility.
      foreach (var child in W.LicenseWarning_StackPanelContainer.Children)
      {
        var asStackPanel = child as StackPanel;

        if (asStackPanel != null)
        {
          if (asStackPanel == panel)
            asStackPanel.Visibility = Visibility.Visible;
          else
            asStackPanel.Visibility = Visibility.Collapsed;
        }
      }
    }

    internal override void WireOnClosed ()
    {
    }
  }
}
