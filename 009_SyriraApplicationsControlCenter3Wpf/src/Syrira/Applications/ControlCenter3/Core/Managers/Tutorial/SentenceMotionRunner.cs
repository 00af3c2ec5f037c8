using System;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// How fast a sentence reveals its words: <see cref="Slow"/> takes 0.6 s per word,
    /// <see cref="Medium25"/> 0.25 s.
    /// </summary>
    public enum SentenceSpeed
    {
        Slow,
        Medium25
    }

    /// <summary>
    /// Reveals the words of a sentence one after another, each fading in over its share of time.
    /// </summary>
    public class SentenceMotionRunner
    {
        private readonly double secondsPerWord;
        private readonly TextBlock delayBlock;
        private readonly TextBlock[] words;

        private SentenceMotionRunner(double secondsPerWord, TextBlock delayBlock, TextBlock[] words)
        {
            this.secondsPerWord = secondsPerWord;
            this.delayBlock = delayBlock;
            this.words = words;
        }

        public static SentenceMotionRunner Create(SentenceSpeed speed, TextBlock delayBlock, params TextBlock[] words)
        {
            return new SentenceMotionRunner(speed == SentenceSpeed.Slow ? 0.6 : 0.25, delayBlock, words);
        }

        /// <summary>
        /// Gives each word its text, hides them all, and after a pause of one word's time reveals
        /// them in order, then calls back.
        /// </summary>
        internal void Run(Action completed, params string[] texts)
        {
            for (int i = 0; i < this.words.Length; i++)
            {
                this.words[i].Text = texts[i];
                this.words[i].Opacity = 0;
            }
            this.delayBlock.FadeIn(this.secondsPerWord, () => this.RevealWord(0, completed));
        }

        private void RevealWord(int index, Action completed)
        {
            if (index == this.words.Length)
            {
                completed();
                return;
            }
            this.words[index].FadeIn(this.secondsPerWord, () => this.RevealWord(index + 1, completed));
        }
    }
}
