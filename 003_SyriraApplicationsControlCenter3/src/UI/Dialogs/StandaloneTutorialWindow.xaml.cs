/*
 * Runs an animated onboarding tutorial in this window. The tutorial has two parts: a
 * predictive-typing walkthrough of up to three screens, followed by a walkthrough of the
 * "anywhere" activation. Two static factories create the window, start a sequence when Loaded
 * fires and show it. Each stage hands off to the next through completion callbacks. Progress is
 * stored in the master configuration through MarkCompleted. In the Live edition only the first
 * typing screen plays, the anywhere stage is skipped and the stored mode is capped at 2. The flow
 * ends by fading the anywhere panel, raising a cross-app signal to maximize the control center,
 * and closing the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.Core.Managers.Tutorial;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Timers;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs {
    /// <summary>
    /// Interaction logic for StandaloneTutorialWindow.xaml
    /// </summary>
    public partial class StandaloneTutorialWindow : Window {

        /// <summary>
        /// Returns this same window instance; the tutorial code reaches its named XAML elements
        /// through W, so W.X and this.X are interchangeable.
        /// </summary>
        public StandaloneTutorialWindow W { get { return this; } }

        public StandaloneTutorialWindow() {
            this.InitializeComponent();
            
            this.UpdateWindowBordersBasedOnActivation();
            this.CloseWindowBasedOnPressingTriggerKeys();

            // The corner button's Click handler is attached only once Loaded fires, so the button
            // does nothing before the window has loaded.
            this.Loaded += (object sender, RoutedEventArgs args) => {
                CornerXButton.Click += (object s, RoutedEventArgs a) => {
                    this.Close();
                };
            };
        }

        /// <summary>
        /// Loaded is subscribed before Show so the full tutorial starts only after the window's
        /// elements exist. Show is non-modal and returns at once, so this method does not wait for
        /// the tutorial to end.
        /// </summary>
        internal static void CreateAndShow_FullTutorial() {
            StandaloneTutorialWindow w = new StandaloneTutorialWindow();
            w.Loaded += (object sender, RoutedEventArgs args) => {
                w.StartFullTutorial();
            };
            w.Show();
        }
        /// <summary>
        /// Same pattern as CreateAndShow_FullTutorial, but the loaded window runs only the anywhere
        /// stage.
        /// </summary>
        internal static void CreateAndShow_AnywhereTutorial() {
            StandaloneTutorialWindow w = new StandaloneTutorialWindow();
            w.Loaded += (object sender, RoutedEventArgs args) => {
                w.StartAnywhereTutorial();
            };
            w.Show();
        }

        /// <summary>
        /// The stages are chained as callbacks: predictive typing, then
        /// MarkCompleted(FullTutorial), then the anywhere stage, then the closing steps. In the
        /// Live edition Anywhere_Tutorial calls back immediately, so the fade applies to the
        /// anywhere panel that PredictiveTyping_Tutorial left collapsed, and the window then
        /// closes.
        /// </summary>
        private void StartFullTutorial() {
            this.PredictiveTyping_Tutorial(completed: () => {
                this.MarkCompleted(TutorialCompletionMode.FullTutorial);
                this.Anywhere_Tutorial(completed: () => {
                    PostInstallationExperienceMonitor.Instance.Tutorial_CompletedAnywhereStage();
                    this.MarkCompleted(TutorialCompletionMode.TutorialHasBeenAskedToGoBackAndShowAnywhereAgain);
                    // The signal is raised and the window closed only inside the fade's completion
                    // callback, so both happen after the 1.5 fade has run.
                    W.Welcome_Tutorial_AnywhereActivation_StackPanel.FadeOut(1.5,()=> {
                        CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself);
                        this.Close();
                    });

                });
                
            });
        }

        /// <summary>
        /// Runs the anywhere stage alone and then performs the same closing steps as the full
        /// tutorial: it notifies the monitor, records completion, fades out, signals and closes.
        /// </summary>
        private void StartAnywhereTutorial() {
            this.Anywhere_Tutorial(completed: () => {
                PostInstallationExperienceMonitor.Instance.Tutorial_CompletedAnywhereStage();
                this.MarkCompleted(TutorialCompletionMode.TutorialHasBeenAskedToGoBackAndShowAnywhereAgain);
                W.Welcome_Tutorial_AnywhereActivation_StackPanel.FadeOut(1.5, () => {
                    CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself);
                    this.Close();
                });
            });
        }

        /// <summary>
        /// Merges the new mode into the stored byte with Math.Max, so outside Live a call can only
        /// raise the stored value. In Live the result is then clamped to 2, which can lower a
        /// stored value above 2. Example: if the stored value is 1 and the mode casts to 3, the
        /// result is 3, or 2 in Live.
        /// </summary>
        private void MarkCompleted(TutorialCompletionMode mode) {
            var master = ConfigManager.Instance.Master;
            var computedMode = Math.Max(master.Meta_TutorialCompletionMode, (byte)mode);
            if(ConfigManager.Instance.Edition == Syrira.Infra.CommonUtilities.SyriraEditionType.Live) {
                computedMode = Math.Min(computedMode, (byte)2);
            }
            master.Meta_TutorialCompletionMode = computedMode;
            // The updated master is passed back with writeThisInstanceOfMasterToMasterRDB set to
            // false.
            ConfigManager.Instance.UpdateMaster(master, writeThisInstanceOfMasterToMasterRDB:false);
        }

        /// <summary>
        /// Shows the predictive-typing panel and hides the anywhere panel, then plays screen 1.
        /// Screens 2 and 3 follow unless the edition is Live. completed is invoked once, after the
        /// last screen that plays.
        /// </summary>
        private void PredictiveTyping_Tutorial(Action completed) {
            W.Welcome_Tutorial_AcceptingPredictionsTutorial_StackPanel.Visibility = Visibility.Visible;
            W.Welcome_Tutorial_AnywhereActivation_StackPanel.Visibility = Visibility.Collapsed;

            // Both key images start fully transparent. The Enter image is handed to the motion
            // managers only when Enter acceptance is enabled; otherwise they get null and the
            // image stays at opacity 0.
            Welcome_Tutorial_EnterKey_Image.Opacity = 0;
            Welcome_Tutorial_TabKey_Image.Opacity = 0;

            // The setting is read once here. It drives both the helper-text wording and whether
            // the Enter image is passed on.
            bool isEnterEnabled = ConfigManager.Instance.Interface.AcceptPredictions_UsingEnterKey;

            this.SetGraphicsBasedOnEnterIsEnabled(isEnterEnabled);

            // All three managers are built before any motion starts. They share the same key
            // images and helper text blocks, and each gets its own screen's caret, delay block and
            // three typewriter/suggestion block pairs.
            var motionManager_01 = TextMotion_01_WelcomeToNextGeneration_Manager.Create(new TextMotionRepository() {
                Window = W,
                Caret = W.Welcome_Tutorial_Screen1_Caret,
                DelayBlock = W.Welcome_Tutorial_Screen1_DelayBlock,
                HelperImage_TabKey = W.Welcome_Tutorial_TabKey_Image,
                HelperImage_EnterKey = isEnterEnabled ? W.Welcome_Tutorial_EnterKey_Image : null,
                HelperText_PressTabToAccept_Predictions = W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,
                TypeBlock1 = W.Welcome_Tutorial_Screen1_TypewriterBlock_v1,
                TypeBlock2 = W.Welcome_Tutorial_Screen1_TypewriterBlock_v2,
                TypeBlock3 = W.Welcome_Tutorial_Screen1_TypewriterBlock_v3,
                SuggestBlock1 = W.Welcome_Tutorial_Screen1_SuggestionBlock_v1,
                SuggestBlock2 = W.Welcome_Tutorial_Screen1_SuggestionBlock_v2,
                SuggestBlock3 = W.Welcome_Tutorial_Screen1_SuggestionBlock_v3,
            });

            var motionManager_02 = TextMotion_02_OverTimeLearningTypingPatterns_Manager.Create(new TextMotionRepository() {
                Window = W,
                Caret = W.Welcome_Tutorial_Screen2_Caret,
                DelayBlock = W.Welcome_Tutorial_Screen2_DelayBlock,
                HelperImage_TabKey = W.Welcome_Tutorial_TabKey_Image,
                HelperImage_EnterKey = isEnterEnabled ? W.Welcome_Tutorial_EnterKey_Image : null,
                HelperText_PressTabToAccept_Predictions = W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,
                TypeBlock1 = W.Welcome_Tutorial_Screen2_TypewriterBlock_v1,
                TypeBlock2 = W.Welcome_Tutorial_Screen2_TypewriterBlock_v2,
                TypeBlock3 = W.Welcome_Tutorial_Screen2_TypewriterBlock_v3,
                SuggestBlock1 = W.Welcome_Tutorial_Screen2_SuggestionBlock_v1,
                SuggestBlock2 = W.Welcome_Tutorial_Screen2_SuggestionBlock_v2,
                SuggestBlock3 = W.Welcome_Tutorial_Screen2_SuggestionBlock_v3,
            });

            var motionManager_03 = TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager.Create(new TextMotionRepository() {
                Window = W,
                Caret = W.Welcome_Tutorial_Screen3_Caret,
                DelayBlock = W.Welcome_Tutorial_Screen3_DelayBlock,
                HelperImage_TabKey = W.Welcome_Tutorial_TabKey_Image,
                HelperImage_EnterKey = isEnterEnabled ? W.Welcome_Tutorial_EnterKey_Image : null,
                HelperText_PressTabToAccept_Predictions = W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock,
                HelperText_PressTabToAccept_SpellingCorrections = W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock,
                HelperText_PressTabToAccept_MultiWordPredictions = W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock,
                TypeBlock1 = W.Welcome_Tutorial_Screen3_TypewriterBlock_v1,
                TypeBlock2 = W.Welcome_Tutorial_Screen3_TypewriterBlock_v2,
                TypeBlock3 = W.Welcome_Tutorial_Screen3_TypewriterBlock_v3,
                SuggestBlock1 = W.Welcome_Tutorial_Screen3_SuggestionBlock_v1,
                SuggestBlock2 = W.Welcome_Tutorial_Screen3_SuggestionBlock_v2,
                SuggestBlock3 = W.Welcome_Tutorial_Screen3_SuggestionBlock_v3,
            });

            // Each StartMotion callback marks a typing stage done and moves to the next screen, so
            // the monitor is notified once in Live and three times otherwise. Live skips screens 2
            // and 3 and calls completed after screen 1.
            this.SetActiveScreenPanel(W.Welcome_Tutorial_Screen1_EntireStackPanel);
            motionManager_01.StartMotion(() => {
                PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();
                if(ConfigManager.Instance.Edition == Syrira.Infra.CommonUtilities.SyriraEditionType.Live) {
                    completed();
                    return;
                }
                this.SetActiveScreenPanel(W.Welcome_Tutorial_Screen2_EntireStackPanel);
                motionManager_02.StartMotion(() => {
                    PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();
                    this.SetActiveScreenPanel(W.Welcome_Tutorial_Screen3_EntireStackPanel);
                    motionManager_03.StartMotion(() => {
                        PostInstallationExperienceMonitor.Instance.Tutorial_CompletedPredictiveTypingStage();
                        completed();
                    });
                });
            });
        }

        /// <summary>
        /// Rebuilds the inline content of the three helper text blocks. Clearing first keeps
        /// repeated calls from stacking runs. With Enter enabled the predictions line reads "Press
        /// Tab  OR  Enter to accept predictions"; without it, it reads "Press Tab to accept
        /// predictions".
        /// </summary>
        private void SetGraphicsBasedOnEnterIsEnabled(bool isEnterEnabled) {
            var textBlocks = new[] { W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock, W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock, W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock };
            if (isEnterEnabled) {
                foreach (var tb in textBlocks) {
                    tb.Inlines.Clear();
                    tb.Inlines.AddRange(new Inline[] {
                        new Run("Press  "),
                        new Run("Tab") {TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.Bold },
                        new Run("  OR  ") { FontWeight = System.Windows.FontWeights.Bold },
                        new Run("Enter"){ TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.Bold },
                    });
                }
            }
            else {
                foreach (var tb in textBlocks) {
                    tb.Inlines.Clear();
                    tb.Inlines.AddRange(new Inline[] {
                        new Run("Press "),
                        new Run("Tab") {TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.Bold }
                    });
                }
            }

            // The suffixes are appended after either branch has filled the blocks, so they always
            // follow the key names.
            W.Welcome_Tutorial_PressTabToAcceptPredictions_Helper_TextBlock.Inlines.Add(" to accept predictions");
            W.Welcome_Tutorial_PressTabToAcceptSpellingCorrections_Helper_TextBlock.Inlines.Add(" to accept spelling corrections");
            W.Welcome_Tutorial_PressTabToAcceptMultiWordPredictions_Helper_TextBlock.Inlines.Add(" to accept multi-word predictions");


        }

        /// <summary>
        /// Makes exactly one child of the screens container visible and collapses the rest. If the
        /// given panel is not a child, all screens end up collapsed. Every child is expected to be
        /// a StackPanel, because the as cast yields null for anything else.
        /// </summary>
        private void SetActiveScreenPanel(StackPanel activeStackPanel) {
            foreach (var o in W.Welcome_Tutorial_Screens_StackPanelContainer.Children) {
                var sp = o as StackPanel;
                if(sp == activeStackPanel) {
                    sp.Visibility = Visibility.Visible;
                }
                else {
                    sp.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// In the Live edition this stage calls completed at once and returns without showing the
        /// anywhere panel. Otherwise it swaps the two panels and builds three animations. Two
        /// sentence runners at Medium25 speed play the top and bottom word sequences, and a
        /// single-text motion runs with withOneCompleteRefresh false. All three go into one
        /// AnywhereMotionRepository, whose manager receives completed through Run.
        /// </summary>
        private void Anywhere_Tutorial(Action completed) {

            if (ConfigManager.Instance.Edition == Syrira.Infra.CommonUtilities.SyriraEditionType.Live) {
                completed();
                return;
            }


            W.Welcome_Tutorial_AcceptingPredictionsTutorial_StackPanel.Visibility = Visibility.Collapsed;
            W.Welcome_Tutorial_AnywhereActivation_StackPanel.Visibility = Visibility.Visible;

            // The words arrays give each runner its order of display: the top box's three text
            // blocks, then the bottom box's five.
            var sentenceMotionBlok = SentenceMotionRunner.Create(
                speed: SentenceSpeed.Medium25,
                delayBlock: W.Welcome_Tutorial_Anywhere_TopBox_DelayBlock,
                words: new[] {
                        W.Welcome_Tutorial_Anywhere_TopBox_SyriraWill_TextBlock,
                        W.Welcome_Tutorial_Anywhere_TopBox_Automatically_TextBlock,
                        W.Welcome_Tutorial_Anywhere_TopBox_OfferPredictionsInNativeApps_TextBlock
            });

            var sentenceMotionBlok2 = SentenceMotionRunner.Create(
                speed: SentenceSpeed.Medium25,
                delayBlock: W.Welcome_Tutorial_Anywhere_BottomBox_DelayBlock,
                words: new[] {
                        W.Welcome_Tutorial_Anywhere_BottomBox_InOtherApplications_TextBlock,
                        W.Welcome_Tutorial_Anywhere_BottomBox_HoldTheAltKey_TextBlock,
                        W.Welcome_Tutorial_Anywhere_BottomBox_And_TextBlock,
                        W.Welcome_Tutorial_Anywhere_BottomBox_Click_TextBlock,
                        W.Welcome_Tutorial_Anywhere_BottomBox_And_OnTheTargetInputField_TextBlock
            });

            var sentenceMotionBlok3 = SingleTextMotionManager.Create(
                W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_YouCanEnjoyPredictiveTypingIn,
                W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_AnyAppilcation,
                delayBlock: W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_DelayBlock,
                caret: W.Welcome_Tutorial_Anywhere_BottomBox_AnywhereActivated_Caret,
                listenerWindow: W,
                withOneCompleteRefresh:false
            );

            // The repository also carries the window as listener, the global delay block, and the
            // bottom box's borders and canvas. Run(completed) hands control to
            // Anywhere_Tutorial_Manager, so the callback fires only when that manager calls it.
            Anywhere_Tutorial_Manager.Create(new AnywhereMotionRepository() {
                ListenerWindow = W,
                NativeApps_Sentence = sentenceMotionBlok,
                NativeApps_WrapPanel = W.Welcome_Tutorial_Anywhere_TopBox_NativeApps_WrapPanel,
                DelayBlock = W.Welcome_Tutorial_AnywhereActivation_GlobalDelayBlock,
                Anywhere_EntireBottomBorderBox = W.Welcome_Tutorial_Anywhere_BottomBox_EntireBorder,
                Anywhere_Sentence = sentenceMotionBlok2,
                Anywhere_AltClickPromptBorder = W.Welcome_Tutorial_Anywhere_BottomBox_SyriraAnywhereBorder_UserPrompt_InnerBorder,
                Anywhere_AltClickWrappingCanvas = W.Welcome_Tutorial_Anywhere_BottomBox_SyriraAnywhereBorder_UserPrompt_WrappingCanvas,
                Anywhere_PredictiveTypingBorder = W.Welcome_Tutorial_Anywhere_BottomBox_PredictiveTypingBorder,
                PredictiveTypingMotion = sentenceMotionBlok3,
            }).Run(completed);
        }
    }
}
