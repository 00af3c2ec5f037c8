/*
 * Runs the welcome tutorial. StartTutorial shows the tutorial tab, plays up to three
 * predictive-typing text animations one after another, and then plays the Anywhere activation
 * sequence. Each stage starts from the completion callback of the stage before it. The Essentials
 * edition stops after the first screen and skips the Anywhere animations. Progress is written to
 * the master configuration through MarkCompleted. The tutorial ends by calling StartSyriraing on
 * the start-syriraing controller, either when the Anywhere stage finishes or when the user clicks
 * the bottom action button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.Tutorial;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.C_StartSyriraing;
using Syrira.Data.ConfigurationDB;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.B_Tutorial
{
    /// <summary>
    /// Controller attached to the main window through W. Of its three wiring overrides, only
    /// WireOnLoaded does any work.
    /// </summary>
    internal class Welcome_Tutorial_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        /// <summary>
        /// Lets the user end the tutorial from the Anywhere screen's bottom button. This records
        /// Completed rather than AnywhereCompleted, then hands off straight away.
        /// </summary>
        internal override void WireOnLoaded()
        {
            this.W.Welcome_Tutorial_Anywhere_BottomActionButton.Click += (sender, args) =>
            {
                // Disabling the button and removing hit testing means a second click cannot run
                // MarkCompleted and StartSyriraing again.
                this.W.Welcome_Tutorial_Anywhere_BottomActionButton.IsEnabled = false;
                this.W.Welcome_Tutorial_Anywhere_BottomActionButton.IsHitTestVisible = false;

                this.MarkCompleted(TutorialCompletionMode.Completed);
                this.FadeOutToStartSyriraingTab(0.25);
            };
        }

        /// <summary>
        /// Entry point of the tutorial. Control passes through nested callbacks: predictive typing,
        /// then EssentialsCompleted is saved, then Anywhere, then AnywhereCompleted is saved and
        /// the tutorial hands off.
        /// </summary>
        public void StartTutorial()
        {
            // syrira tutorial
            this.W.GetController<Welcome_UpdateUI_Controller>().SetActiveWelcomeTab(this.W.Welcome_Tutorial_EntireTabItem);

            this.PredictiveTyping_Tutorial(() =>
            {
                // Saving here keeps the predictive-typing progress even if the Anywhere stage is
                // never finished.
                this.MarkCompleted(TutorialCompletionMode.EssentialsCompleted);

                this.Anywhere_Tutorial(() =>
                {
                    // Once the sequence has finished, the bottom button stops taking clicks, so
                    // its handler cannot start the hand-off a second time.
                    this.W.Welcome_Tutorial_Anywhere_BottomActionButton.IsHitTestVisible = false;

                    PostInstallationExperienceMonitor.Instance.Tutorial_CompletedAnywhereStage();
                    this.MarkCompleted(TutorialCompletionMode.AnywhereCompleted);

                    this.FadeOutToStartSyriraingTab(1.5);
                });
            });
        }

        /// <summary>
        /// Keeps the larger of the stored byte and the byte value of the new mode, so a call never
        /// lowers saved progress. For example, if the stored value is 3 and the mode casts to 1, 3
        /// is kept. For Essentials the result is then capped at EssentialsCompleted, and the
        /// updated master is saved through UpdateMaster.
        /// </summary>
        private void MarkCompleted(TutorialCompletionMode mode)
        {
            var master = ConfigManager.Instance.Master;

            var mode2 = Math.Max(master.Meta_TutorialCompletionMode, (byte)mode);
            if (ConfigManager.Instance.Edition == SyriraEditionType.Essentials) mode2 = Math.Min(mode2, (byte)TutorialCompletionMode.EssentialsCompleted);
            master.Meta_TutorialCompletionMode = mode2;
            
            ConfigManager.Instance.UpdateMaster(master, false);
        }

        /// <summary>
        /// Hands over to the start-syriraing controller by calling StartSyriraing.
        /// </summary>
        private void FadeOutToStartSyriraingTab(double fadeTimeInSeconds)
        {
            this.W.GetController<Welcome_StartSyriraing_Controller>().StartSyriraing();
        }

        #region Core

        /// <summary>
        /// Plays the predictive-typing screens in order and calls completed once. For Essentials,
        /// completed runs after screen 1. Otherwise it runs after screen 3.
        /// </summary>
        private void PredictiveTyping_Tutorial(Action completed)
        {
            // Shows the predictions panel and hides the Anywhere panel, since the two stages share
            // the tutorial tab.
            this.W.Welcome_Tutorial_AcceptingPredictionsTutorial_StackPanel.Visibility = Visibility.Visible;
            this.W.Welcome_Tutorial_AnywhereActivation_StackPanel.Visibility = Visibility.Collapsed;

            // All three managers are created up front, but each one starts only from the callback
            // of the one before it. For Essentials, m2 and m3 are created but never started. The
            // Tab-key image and the helper texts are shared by all three repositories. The caret,
            // delay, typewriter and suggestion blocks belong to each screen.
            var m1 = TextMotion_01_WelcomeToNextGeneration_Manager.Create(new TextMotionRepository
            {
                Window = this.W,

                Caret = this.W.Welcome_Tutorial_Screen1_Caret,
                DelayBlock = this.W.Welcome_Tutorial_Screen1_DelayBlock,

                HelperImage_TabKey = this.W.Welcome_Tutorial_TabKey_Image,
                HelperText_PressTabToAccept_Predictions = this.W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = this.W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = this.W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,

                TypeBlock1 = this.W.Welcome_Tutorial_Screen1_TypewriterBlock_v1,
                TypeBlock2 = this.W.Welcome_Tutorial_Screen1_TypewriterBlock_v2,
                TypeBlock3 = this.W.Welcome_Tutorial_Screen1_TypewriterBlock_v3,

                SuggestBlock1 = this.W.Welcome_Tutorial_Screen1_SuggestionBlock_v1,
                SuggestBlock2 = this.W.Welcome_Tutorial_Screen1_SuggestionBlock_v2,
                SuggestBlock3 = this.W.Welcome_Tutorial_Screen1_SuggestionBlock_v3,
            });

            var m2 = TextMotion_02_OverTimeLearningTypingPatterns_Manager.Create(new TextMotionRepository
            {
                Window = this.W,

                Caret = this.W.Welcome_Tutorial_Screen2_Caret,
                DelayBlock = this.W.Welcome_Tutorial_Screen2_DelayBlock,

                HelperImage_TabKey = this.W.Welcome_Tutorial_TabKey_Image,
                HelperText_PressTabToAccept_Predictions = this.W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = this.W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = this.W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,

                TypeBlock1 = this.W.Welcome_Tutorial_Screen2_TypewriterBlock_v1,
                TypeBlock2 = this.W.Welcome_Tutorial_Screen2_TypewriterBlock_v2,
                TypeBlock3 = this.W.Welcome_Tutorial_Screen2_TypewriterBlock_v3,

                SuggestBlock1 = this.W.Welcome_Tutorial_Screen2_SuggestionBlock_v1,
                SuggestBlock2 = this.W.Welcome_Tutorial_Screen2_SuggestionBlock_v2,
                SuggestBlock3 = this.W.Welcome_Tutorial_Screen2_SuggestionBlock_v3,
            });

            var m3 = TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager.Create(new TextMotionRepository
            {
                Window = this.W,

                Caret = this.W.Welcome_Tutorial_Screen3_Caret,
                DelayBlock = this.W.Welcome_Tutorial_Screen3_DelayBlock,

                HelperImage_TabKey = this.W.Welcome_Tutorial_TabKey_Image,
                HelperText_PressTabToAccept_Predictions = this.W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = this.W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = this.W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,

                TypeBlock1 = this.W.Welcome_Tutorial_Screen3_TypewriterBlock_v1,
                TypeBlock2 = this.W.Welcome_Tutorial_Screen3_TypewriterBlock_v2,
                TypeBlock3 = this.W.Welcome_Tutorial_Screen3_TypewriterBlock_v3,

                SuggestBlock1 = this.W.Welcome_Tutorial_Screen3_SuggestionBlock_v1,
                SuggestBlock2 = this.W.Welcome_Tutorial_Screen3_SuggestionBlock_v2,
                SuggestBlock3 = this.W.Welcome_Tutorial_Screen3_SuggestionBlock_v3
            });

            // Only the panel of the screen being animated is visible. SetActiveScreenPanel is
            // called again before each later StartMotion.
            this.SetActiveScreenPanel(this.W.Welcome_Tutorial_Screen1_EntireStackPanel);
            m1.StartMotion(() =>
            {
                // The monitor is notified once per finished screen: one time for Essentials and
                // three times otherwise.
                PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();

                // Essentials ends the predictive-typing stage after the first screen.
                if (ConfigManager.Instance.Edition == SyriraEditionType.Essentials)
                {
                    completed();
                    return;
                }

                this.SetActiveScreenPanel(this.W.Welcome_Tutorial_Screen2_EntireStackPanel);
                m2.StartMotion(() =>
                {
                    PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();

                    this.SetActiveScreenPanel(this.W.Welcome_Tutorial_Screen3_EntireStackPanel);
                    m3.StartMotion(() =>
                    {
                        PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();

                        completed();
                    });
                });
            });
        }

        /// <summary>
        /// Builds the Anywhere animation pieces and runs them through Anywhere_Tutorial_Manager,
        /// which receives the completed callback. For Essentials, completed is called straight away
        /// and no Anywhere UI is shown.
        /// </summary>
        private void Anywhere_Tutorial(Action completed)
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.Essentials)
            {
                completed();
                return;
            }

            // Swaps the visible panel from predictions to Anywhere activation on the same tab.
            this.W.Welcome_Tutorial_AcceptingPredictionsTutorial_StackPanel.Visibility = Visibility.Collapsed;
            this.W.Welcome_Tutorial_AnywhereActivation_StackPanel.Visibility = Visibility.Visible;

            // The top sentence runner and the bottom sentence runner each get their own delay
            // block and text blocks. Both are handed to the manager below.
            var nativeAppsSentence = SentenceMotionRunner.Create(
                SentenceSpeed.Slow,
                this.W.Welcome_Tutorial_Anywhere_TopBox_DelayBlock,
                this.W.Welcome_Tutorial_Anywhere_TopBox_SyriraWill_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_TopBox_Automatically_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_TopBox_OfferPredictionsInNativeApps_TextBlock);

            var anywhereSentence = SentenceMotionRunner.Create(
                SentenceSpeed.Slow,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_DelayBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_InOtherApplications_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_HoldTheAltKey_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_And_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_Click_TextBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_And_OnTheTargetInputField_TextBlock);

            var predTypingMotion = SingleTextMotionManager.Create(
                this.W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_YouCanEnjoyPredictiveTypingIn,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_AnyAppilcation,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_DelayBlock,
                this.W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_Caret,
                this.W,
                false);

            // The repository groups the window, both sentence runners, the borders, the canvas and
            // the typing motion. Run hands completed on to the manager, which decides when it
            // fires.
            Anywhere_Tutorial_Manager.Create(new AnywhereMotionRepository
            {
                ListenerWindow = this.W,
                NativeApps_Sentence = nativeAppsSentence,
                NativeApps_WrapPanel = this.W.Welcome_Tutorial_Anywhere_TopBox_NativeApps_WrapPanel,

                DelayBlock = this.W.Welcome_Tutorial_AnywhereActivation_GlobalDelayBlock,

                Anywhere_EntireBottomBorderBox = this.W.Welcome_Tutorial_Anywhere_BottomBox_EntireBorder,
                Anywhere_Sentence = anywhereSentence,
                Anywhere_AltClickPromptBorder = this.W.Welcome_Tutorial_Anywhere_BottomBox_SyriraAnywhereBorder_UserPrompt_InnerBorder,
                Anywhere_AltClickWrappingCanvas = this.W.Welcome_Tutorial_Anywhere_BottomBox_SyriraAnywhereBorder_UserPrompt_WrappingCanvas,
                Anywhere_PredictiveTypingBorder = this.W.Welcome_Tutorial_Anywhere_BottomBox_PredictiveTypingBorder,
                PredictiveTypingMotion = predTypingMotion
            }).Run(completed);
        }

        #region SetActiveScreenPanel

        /// <summary>
        /// Walks the screens container and makes only the given panel Visible while collapsing
        /// every other child. If no child matches, all of them end up collapsed.
        /// </summary>
        private void SetActiveScreenPanel(StackPanel activeStackPanel)
        {
            foreach (var uiElement in this.W.Welcome_Tutorial_Screens_StackPanelContainer.Children)
            {
                var stackPanel = uiElement as StackPanel;
                if (stackPanel == activeStackPanel) stackPanel.Visibility = Visibility.Visible;
                else stackPanel.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #endregion

        internal override void WireOnClosed()
        {
        }
    }
}
