using Syrira.Infra.CommonUtilities;
using System;
using System.Diagnostics;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Each name is the page's path on the website, so renaming a member changes the address it
    /// opens.
    /// </summary>
    public enum SyriraWebpage
    {
        Homepage,
        SyriraWebsite,
        Syrira4People,
        Pricing,
        BuyLicense,
        Buy_PersonalEdition_EveryTime,
        Buy_BusinessEdition_EveryTime,
        UpgradeToPro,
        ContactUs,
        MigrationGuide,
        License_Activation_By_SerialNumber_Info,
        License_Activation_By_InviteCode_Info,
        InviteFriendLearnMore,
        Anywhere_Learn,
        EnableExplorationMode,
        AutomaticPhrasePrediction,
        ChromeExtension,
        GmailSmartComposeConflict,
        ScalingMismatch,
        Notification_GmailConflict,
        Notification_WindowsDisplayScalingMismatch,
        Notification_OfferSoundAssistanceWhenLowUsage,
    }

    /// <summary>
    /// Opens a page of the Syrira website in the default browser; each page is the path named after
    /// it under the address of the setting SyriraWebsiteAddress.
    /// </summary>
    public class SyriraWebpageLauncher
    {
        public static volatile SyriraWebpageLauncher Instance = new SyriraWebpageLauncher();

        private SyriraWebpageLauncher()
        {
        }

        public void OpenSyriraWebpage(SyriraWebpage page)
        {
            // Shell execution opens the address in the default browser instead of trying to run it
            // as a program.
            Process.Start(new ProcessStartInfo(WebpageAddress(page).AbsoluteUri) { UseShellExecute = true });
        }

        private static Uri WebpageAddress(SyriraWebpage page)
        {
            // The base must end with "/": ".../website/" with Pricing gives ".../website/Pricing",
            // while ".../website" gives ".../Pricing".
            return new Uri(new Uri(SyriraSettings.Read("SyriraWebsiteAddress", "http://localhost:8490/website/")), page.ToString());
        }
    }
}
