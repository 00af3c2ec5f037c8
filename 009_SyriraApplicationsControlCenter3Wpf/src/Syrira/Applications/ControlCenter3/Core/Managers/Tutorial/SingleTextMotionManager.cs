using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// Types two texts letter by letter, the second after the first, and then lets the caret
    /// blink; with a complete refresh it clears both and types them once more from the start.
    /// </summary>
    public class SingleTextMotionManager
    {
        #region Timings (seconds)

        private const double PerLetter = 0.06;
        private const double BeforeRefresh = 1.0;
        private const double CaretBlink = 1.0;

        #endregion

        private readonly TextBlock first;
        private readonly TextBlock second;
        private readonly TextBlock delayBlock;
        private readonly Line caret;
        /// <summary>
        /// true replays the typing once; false never replays it.
        /// </summary>
        private readonly bool withOneCompleteRefresh;

        /// <summary>
        /// Set when the listener window closes, which ends the typing where it stands.
        /// </summary>
        private bool isListenerWindowClosed;

        private SingleTextMotionManager(TextBlock first, TextBlock second, TextBlock delayBlock, Line caret, Window listenerWindow, bool withOneCompleteRefresh)
        {
            this.first = first;
            this.second = second;
            this.delayBlock = delayBlock;
            this.caret = caret;
            this.withOneCompleteRefresh = withOneCompleteRefresh;
            listenerWindow.Closed += (sender, args) => this.isListenerWindowClosed = true;
        }

        public static SingleTextMotionManager Create(TextBlock first, TextBlock second, TextBlock delayBlock, Line caret, Window listenerWindow, bool withOneCompleteRefresh)
        {
            return new SingleTextMotionManager(first, second, delayBlock, caret, listenerWindow, withOneCompleteRefresh);
        }

        internal void Run(string firstText, string secondText, Action completed)
        {
            this.Play(firstText, secondText, this.withOneCompleteRefresh ? 1 : 0, completed);
        }

        private void Play(string firstText, string secondText, int refreshesLeft, Action completed)
        {
            // Cleared here so that a replay starts again from empty blocks.
            this.first.Text = "";
            this.second.Text = "";
            // The caret stays fully shown while typing and blinks only after the last replay.
            this.caret.StopBlinking();
            this.TypeLetters(this.first, firstText, 1, () => this.TypeLetters(this.second, secondText, 1, () =>
            {
                // refreshesLeft starts at 1 or 0, so there is never more than one replay.
                if (refreshesLeft > 0)
                {
                    this.delayBlock.FadeIn(BeforeRefresh, () => this.Play(firstText, secondText, refreshesLeft - 1, completed));
                    return;
                }
                this.caret.Blink(CaretBlink);
                completed();
            }));
        }

        private void TypeLetters(TextBlock block, string text, int letterCount, Action typed)
        {
            // Once the window is closed, nothing more is scheduled, so neither the caret blink nor
            // completed runs.
            if (this.isListenerWindowClosed) return;
            // text must not be empty, since typing starts at one letter. A 10-letter text takes 10
            // × 0.06 = 0.6 s.
            block.Text = text.Substring(0, letterCount);
            // The wait after the last letter also runs before typed is called.
            this.delayBlock.FadeIn(PerLetter, letterCount < text.Length ? () => this.TypeLetters(block, text, letterCount + 1, typed) : typed);
        }
    }
}
