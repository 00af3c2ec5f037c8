/*
 * Shows a feature-type notification that promotes one of a fixed set of feature messages and
 * offers a button that opens the Syrira website and then closes. Setup runs in two steps:
 * WireOnInitialization sets the notification type and the active stack panel, and WireOnLoaded
 * fills the headline and attaches the button handler.
 */
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Infra.CommonExtensions;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using System.Linq;
using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Feature_Basic2Pro
{
    internal class Notification_FromBasicToProfessional_Controller : AbsNotificationController
    {
        /// <summary>
        /// Pool the headline text is picked from on each load.
        /// </summary>
        private static readonly List<string> FeatureMessages = new List<string>() { "AI-POWERED", "FULL SENTENCE" };

        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.Feature);
            W.SetActiveStackPanel(W.FromBasicToProfessional_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            WireSelectedFeature();
            WireButtons();
        }

        private void WireButtons()
        {
            W.FromBasicToProfessional_GetSyriraProfessional_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.SyriraWebsite);
                W.Close();
            };
        }

        private void WireSelectedFeature()
        {
            // The list is passed through RandomizeListItems and the first entry of the result
            // becomes the headline, so the feature shown can differ between loads.
            W.FromBasicToProfessional_MainFeature.Text = FeatureMessages.RandomizeListItems().First();
        }

        internal override void WireOnClosed()
        {
        }
    }
}
