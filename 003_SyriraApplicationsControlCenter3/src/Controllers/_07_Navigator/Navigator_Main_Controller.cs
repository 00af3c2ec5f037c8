/*
 * Keeps the breadcrumb label at the top of the main window in step with the tab item that has
 * focus. Each tab's GotFocus handler passes a section name to SetNavigator, plus a page name for
 * every tab except the dashboard. SetNavigator writes them into Navigator_ContentLabel.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._07_Navigator
{
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.D_ImportSettings;
    using Syrira.Infra.CommonExtensions;
    using System.Windows;

    internal class Navigator_Main_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            // GotFocus is a routed event, so focus moving to a control inside a tab item also
            // raises it on that item and applies its breadcrumb again.
            W.MainTab_Dashboard_TabItem.GotFocus += (sender, args) => SetNavigator("Dashboard");
            W.ProductivityMetrics_MyRank_TabItem.GotFocus += (sender, args) => SetNavigator("Productivity Metrics", "My Rank");
            W.ProductivityMetrics_PersonalMetrics_TabItem.GotFocus += (sender, args) => SetNavigator("Productivity Metrics", "Personal Metrics");
            W.ProductivityMetrics_NetworkStatistics_TabItem.GotFocus += (sender, args) => SetNavigator("Productivity Metrics", "Network Statistics");
            W.PredictionProfile_PredictionLanguages_TabItem.GotFocus += (sender, args) => SetNavigator("Prediction Profile", "Languages");
            W.PredictionProfile_PredictionCategories_TabItem.GotFocus += (sender, args) => SetNavigator("Prediction Profile", "Categories");
            W.PredictionProfile_CreatePredictionCategory_TabItem.GotFocus += (sender, args) => SetNavigator("Prediction Profile", "Create Category");
            W.PredictionProfile_ImportSettings_TabItem.GotFocus += (sender, args) => SetNavigator("Prediction Profile", "Import Settings");
            W.Preferences_Interaction_TabItem.GotFocus += (sender, args) => SetNavigator("Preferences", "Interaction");
            W.Preferences_Applications_TabItem.GotFocus += (sender, args) => SetNavigator("Preferences", "Applications");
            W.Preferences_Prediction_TabItem.GotFocus += (sender, args) => SetNavigator("Preferences", "Prediction");
            W.Preferences_Notifications_TabItem.GotFocus += (sender, args) => SetNavigator("Preferences", "Notifications");
            W.Preferences_General_TabItem.GotFocus += (sender, args) => SetNavigator("Preferences", "General");
            // The edition is read when the tab gets focus, not when the handler is wired, so the
            // label shows whatever ConfigManager reports at that moment, for example "About >
            // Enterprise Edition".
            W.About_About_TabItem.GotFocus += (sender, args) => SetNavigator("About", "{0} Edition".SafeFormat(ConfigManager.Instance.Edition));
            W.About_License_TabItem.GotFocus += (sender, args) => SetNavigator("About", "License");
        }

        private void SetNavigator(string l1, string l2 = null)
        {
            // With a page name, ("Prediction Profile", "Languages") gives "Prediction Profile >
            // Languages". When l2 fails WithStringContent, as in the Dashboard call that omits it,
            // only l1 is shown.
            if (l2.WithStringContent())
            {
                W.Navigator_ContentLabel.Text = "{0} > {1}".SafeFormat(l1, l2);
            }
            else
            {
                W.Navigator_ContentLabel.Text = "{0}".SafeFormat(l1);
            }
        }

        internal override void WireOnClosed()
        {
        }
    }
}
