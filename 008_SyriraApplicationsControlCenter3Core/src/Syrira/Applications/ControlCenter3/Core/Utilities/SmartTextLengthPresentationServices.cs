using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SmartTextLengthPresentationServices
    {
        /// <summary>
        /// Shortens a name to fit a small label. A text up to maximumLength * tolerance characters
        /// is kept whole; a longer one keeps its leading words while they fit in maximumLength
        /// (at least minimumWords of them), a single word longer than that is cut, and "..." marks
        /// what was left out. Null stays null.
        /// </summary>
        public static string SmartAdjustText(this string text, double tolerance, int minimumWords, int maximumLength)
        {
            if (text == null || text.Length <= maximumLength * tolerance)
            {
                return text;
            }

            var kept = new List<string>();
            var keptLength = 0;
            foreach (var word in text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var lengthWithWord = keptLength + (kept.Count > 0 ? 1 : 0) + word.Length;
                if (kept.Count >= minimumWords && lengthWithWord > maximumLength)
                {
                    break;
                }
                kept.Add(word);
                keptLength = lengthWithWord;
            }

            var shortened = string.Join(" ", kept);
            if (shortened.Length > maximumLength)
            {
                shortened = shortened.Substring(0, maximumLength);
            }
            return shortened + "...";
        }
    }
}
