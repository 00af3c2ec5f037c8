/*
 * Drives the Next button on the prediction-profile welcome tab. On load it marks that tab as the
 * active welcome step and wires the button. A click passes two gates in order: first the
 * privacy-policy checkbox, then the combined count from the built-in and custom category
 * controllers, which asks for confirmation when fewer than three are selected. Once both pass, the
 * button is disabled, the deep link is force-run, and control goes to the start step if the stored
 * tutorial mode is anything but NotCompleted, or to the tutorial otherwise.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.B_Tutorial;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.C_StartSyriraing;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile
{
    class Welcome_PredictionProfile_Activation_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            SetPredictionProfileAsActiveTab();

            WireNextButton();
        }

        private void SetPredictionProfileAsActiveTab()
        {
            W.GetController<Welcome_UpdateUI_Controller>().SetActiveWelcomeTab(W.Welcome_PredictionProfile_EntireTabItem);
        }

        private void WireNextButton()
        {
            W.Welcome_PredictionProfile_PredictionProfile_Next_Button.Click += (sender, args) =>
            {
                // The privacy check runs first, so with the box unchecked the user never sees the
                // category dialog, and no category count is recorded.
                if (AcceptedPrivacyPolicy())
                {
                    if (AcceptedCategoriesSelectionCount())
                    {
                        // The button stops taking clicks from here on, and nothing in this file
                        // turns it back on. The deep link and the next step therefore run at most
                        // once from this button.
                        W.Welcome_PredictionProfile_PredictionProfile_Next_Button.IsEnabled = false;
                        W.Welcome_PredictionProfile_PredictionProfile_Next_Button.IsHitTestVisible = false;
                        
                        DeepLinkManager.Instance.RunDeepLink(forceRun: true);

                        if(HasTheUserAlreadyWentThroughTheTutorial())
                        {
                            W.GetController<Welcome_StartSyriraing_Controller>().StartSyriraing();

                            // Returning here keeps the tutorial from starting after the start step
                            // has begun.
                            return;
                        }

                        W.GetController<Welcome_Tutorial_Controller>().StartTutorial();
                    }
                }
            };
        }

        private bool HasTheUserAlreadyWentThroughTheTutorial()
        {
            // Only NotCompleted counts as not yet done, so every other stored mode skips the
            // tutorial.
            if (ConfigManager.Instance.Master.Meta_TutorialCompletionMode == (int)SyriraTutorialState.NotCompleted)
                return false;
            
            return true;
        }

        private bool AcceptedCategoriesSelectionCount()
        {
            int builtInCategoriesSelectedCount = W.GetController<Welcome_PredictionProfile_PredictionCategories_BuiltInCategories_Controller>().HowManyBuiltInCategoriesSelected();
            int customCategoriesSelectedCount = W.GetController<Welcome_PredictionProfile_PredictionCategories_Custom_Controller>().HowManyCustomCategoriesSelected();
            int categoriesSelectedTotalCount = builtInCategoriesSelectedCount + customCategoriesSelectedCount;

            // The count is built-in plus custom. For example, 2 built-in and 0 custom gives 2,
            // which shows the dialog, while 2 plus 1 gives 3 and goes straight on.
            if (categoriesSelectedTotalCount < 3)
            {
                bool userAccepts = InfoDialogWindow.YesNo("It is recommended to select at least 3 categories. Continue anyway?");
                if (userAccepts == false)
                {
                    return false;
                }
            }

            // The count is recorded on both paths: when the total is enough, and when the user
            // chose to continue with fewer than three.
            PostInstallationExperienceMonitor.Instance.SetCategoriesSelected(categoriesSelectedTotalCount);

            return true;
        }

        private bool AcceptedPrivacyPolicy()
        {
            if (W.Welcome_PredictionProfile_IAgreeToSyriraPrivacyPolicy_CheckBox.IsChecked.Value)
            {
                return true;
            }

            // Both the asterisk and the label are faded in to point at the unchecked box.
            // Returning false then ends the click with nothing else changed.
            W.Welcome_PredictionProfile_PrivacyPolicyMissing_Asterisk.FadeInForXSeconds(6, 0.5);
            W.Welcome_PredictionProfile_PrivacyPolicyMissing_Label.FadeInForXSeconds(6, 0.5);

            return false;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
