using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The second typing screen: "Over time, learning your typing patterns", with two spelling
    /// corrections and a word prediction.
    /// </summary>
    public class TextMotion_02_OverTimeLearningTypingPatterns_Manager
    {
        private readonly TextMotionPlayer player;

        private TextMotion_02_OverTimeLearningTypingPatterns_Manager(TextMotionRepository repository)
        {
            // Only the text after the last space is replaced: "Over tiem" becomes "Over time", and
            // ", lerning" becomes ", learning".
            this.player = new TextMotionPlayer(repository,
                new TextMotionStep("Over tiem", "time", TextMotionSuggestionKind.SpellingCorrection),
                new TextMotionStep(", lerning", "learning", TextMotionSuggestionKind.SpellingCorrection),
                new TextMotionStep(" your typing pat", "patterns", TextMotionSuggestionKind.Prediction));
        }

        public static TextMotion_02_OverTimeLearningTypingPatterns_Manager Create(TextMotionRepository repository)
        {
            return new TextMotion_02_OverTimeLearningTypingPatterns_Manager(repository);
        }

        public void StartMotion(Action completed)
        {
            this.player.StartMotion(completed);
        }
    }
}
