using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The kinds of suggestion a typing screen offers; each has its own helper text.
    /// </summary>
    internal enum TextMotionSuggestionKind
    {
        Prediction,
        SpellingCorrection,
        MultiWordPrediction
    }

    /// <summary>
    /// One step of a typing screen: the letters typed into the step's type block, and the
    /// suggestion offered in its suggestion block, which replaces the last typed word when accepted.
    /// </summary>
    internal class TextMotionStep
    {
        internal readonly string Typed;
        internal readonly string Suggestion;
        internal readonly TextMotionSuggestionKind Kind;

        internal TextMotionStep(string typed, string suggestion, TextMotionSuggestionKind kind)
        {
            this.Typed = typed;
            this.Suggestion = suggestion;
            this.Kind = kind;
        }

        /// <summary>
        /// The typed text with its last, partly typed or misspelled word replaced by the suggestion.
        /// </summary>
        internal string AcceptedText()
        {
            return this.Typed.Substring(0, this.Typed.LastIndexOf(' ') + 1) + this.Suggestion;
        }
    }

    /// <summary>
    /// Plays the steps of one typing screen, one per type block: types the letters with the caret
    /// following, offers the suggestion with its helper text and key images, waits for Tab (or
    /// Enter when its image is given) on the window, accepts, and after the last step calls back.
    /// Every wait is a fade of the delay block, so all steps run on the window's thread.
    /// </summary>
    internal class TextMotionPlayer
    {
        #region Timings (seconds)

        private const double BeforeTyping = 0.8;
        private const double PerLetter = 0.07;
        private const double BeforeSuggestion = 0.3;
        private const double HelperFade = 0.3;
        private const double CaretBlink = 1.0;
        private const double BetweenSteps = 0.6;
        private const double BeforeCompleted = 1.2;

        #endregion

        private readonly TextMotionRepository repository;
        private readonly TextMotionStep[] steps;
        private readonly TextBlock[] typeBlocks;
        private readonly TextBlock[] suggestBlocks;
        private Action completed;

        /// <summary>
        /// The step whose suggestion waits for the accept key, or -1 while nothing waits, so key
        /// presses at other times pass through.
        /// </summary>
        private int waitingStepIndex = -1;

        internal TextMotionPlayer(TextMotionRepository repository, params TextMotionStep[] steps)
        {
            this.repository = repository;
            this.steps = steps;
            this.typeBlocks = new[] { repository.TypeBlock1, repository.TypeBlock2, repository.TypeBlock3 };
            this.suggestBlocks = new[] { repository.SuggestBlock1, repository.SuggestBlock2, repository.SuggestBlock3 };
        }

        #region Steps

        internal void StartMotion(Action completed)
        {
            this.completed = completed;
            foreach (var block in this.typeBlocks.Concat(this.suggestBlocks)) block.Text = "";
            this.HideHelpers();
            this.repository.Caret.StopBlinking();
            this.repository.Window.PreviewKeyDown += this.Window_PreviewKeyDown;
            this.repository.DelayBlock.FadeIn(BeforeTyping, () => this.TypeLetters(0, 1));
        }

        private void TypeLetters(int stepIndex, int letterCount)
        {
            var typed = this.steps[stepIndex].Typed;
            this.typeBlocks[stepIndex].Text = typed.Substring(0, letterCount);
            if (letterCount < typed.Length) this.repository.DelayBlock.FadeIn(PerLetter, () => this.TypeLetters(stepIndex, letterCount + 1));
            else this.repository.DelayBlock.FadeIn(BeforeSuggestion, () => this.OfferSuggestion(stepIndex));
        }

        private void OfferSuggestion(int stepIndex)
        {
            this.suggestBlocks[stepIndex].Text = this.steps[stepIndex].Suggestion;
            var helperText = this.HelperText(this.steps[stepIndex].Kind);
            helperText.Opacity = 0;
            helperText.Visibility = Visibility.Visible;
            helperText.FadeIn(HelperFade, () => { });
            if (this.repository.HelperImage_EnterKey != null) this.repository.HelperImage_EnterKey.FadeIn(HelperFade, () => { });
            this.repository.Caret.Blink(CaretBlink);
            // The key is awaited only once the helpers are fully shown, so no fade is still running
            // when the accepted step hides them.
            this.repository.HelperImage_TabKey.FadeIn(HelperFade, () => this.waitingStepIndex = stepIndex);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool isAcceptKey = e.Key == Key.Tab || (e.Key == Key.Enter && this.repository.HelperImage_EnterKey != null);
            if (this.waitingStepIndex < 0 || !isAcceptKey) return;
            // Handling the key keeps Tab from moving the focus while the screen uses it.
            e.Handled = true;
            this.AcceptSuggestion(this.waitingStepIndex);
        }

        private void AcceptSuggestion(int stepIndex)
        {
            this.waitingStepIndex = -1;
            this.typeBlocks[stepIndex].Text = this.steps[stepIndex].AcceptedText();
            this.suggestBlocks[stepIndex].Text = "";
            this.HideHelpers();
            this.repository.Caret.StopBlinking();
            if (stepIndex + 1 < this.steps.Length)
            {
                this.repository.DelayBlock.FadeIn(BetweenSteps, () => this.TypeLetters(stepIndex + 1, 1));
                return;
            }
            // The next screen's manager listens on the same window, so this one stops listening.
            this.repository.Window.PreviewKeyDown -= this.Window_PreviewKeyDown;
            this.repository.DelayBlock.FadeIn(BeforeCompleted, () => this.completed());
        }

        #endregion

        #region Helpers

        private TextBlock HelperText(TextMotionSuggestionKind kind)
        {
            switch (kind)
            {
                case TextMotionSuggestionKind.SpellingCorrection: return this.repository.HelperText_PressTabToAccept_SpellingCorrections;
                case TextMotionSuggestionKind.MultiWordPrediction: return this.repository.HelperText_PressTabToAccept_MultiWordPredictions;
                default: return this.repository.HelperText_PressTabToAccept_Predictions;
            }
        }

        /// <summary>
        /// Only the helper text of the offered suggestion shows, so the others are collapsed; the
        /// key images keep their place and are only made transparent.
        /// </summary>
        private void HideHelpers()
        {
            this.repository.HelperText_PressTabToAccept_Predictions.Visibility = Visibility.Collapsed;
            this.repository.HelperText_PressTabToAccept_SpellingCorrections.Visibility = Visibility.Collapsed;
            this.repository.HelperText_PressTabToAccept_MultiWordPredictions.Visibility = Visibility.Collapsed;
            this.repository.HelperImage_TabKey.Opacity = 0;
            if (this.repository.HelperImage_EnterKey != null) this.repository.HelperImage_EnterKey.Opacity = 0;
        }

        #endregion
    }
}
