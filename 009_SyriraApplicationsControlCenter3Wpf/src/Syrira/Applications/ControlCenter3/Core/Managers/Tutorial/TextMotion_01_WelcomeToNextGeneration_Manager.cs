using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The first typing screen: "Welcome to the next generation of typing", completed by word
    /// predictions only, so the first thing learnt is that Tab accepts.
    /// </summary>
    public class TextMotion_01_WelcomeToNextGeneration_Manager
    {
        private readonly TextMotionPlayer player;

        private TextMotion_01_WelcomeToNextGeneration_Manager(TextMotionRepository repository)
        {
            this.player = new TextMotionPlayer(repository,
                new TextMotionStep("Welc", "Welcome", TextMotionSuggestionKind.Prediction),
                new TextMotionStep(" to the nex", "next", TextMotionSuggestionKind.Prediction),
                new TextMotionStep(" generation of typ", "typing", TextMotionSuggestionKind.Prediction));
        }

        public static TextMotion_01_WelcomeToNextGeneration_Manager Create(TextMotionRepository repository)
        {
            return new TextMotion_01_WelcomeToNextGeneration_Manager(repository);
        }

        public void StartMotion(Action completed)
        {
            this.player.StartMotion(completed);
        }
    }
}
