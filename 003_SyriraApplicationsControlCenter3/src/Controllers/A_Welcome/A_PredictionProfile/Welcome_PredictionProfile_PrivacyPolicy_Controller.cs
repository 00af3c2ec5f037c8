/*
 * Makes the privacy-policy link button record the click with the post-installation monitor and
 * then open the privacy policy window.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile
{
    class Welcome_PredictionProfile_PrivacyPolicy_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            W.Welcome_PredictionProfile_IAgreeToSyriraPrivacyPolicy_OpenPrivacyPolicy_Button.Click += (sender, args) =>
            {
                // The click is recorded before the window opens, so it is logged even if opening
                // the window fails.
                PostInstallationExperienceMonitor.Instance.MarkClickedOnPrivacyPolicy();
                LegalInformationWindow.PrivacyPolicy();
            };
        }

        internal override void WireOnClosed()
        {
        }
    }
}
