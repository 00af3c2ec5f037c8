using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The third typing screen: "And will gradually offer longer predictions", ending on a
    /// multi-word prediction.
    /// </summary>
    public class TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager
    {
        private readonly TextMotionPlayer player;

        private TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager(TextMotionRepository repository)
        {
            // A suggestion may hold spaces, since only the typed text is split. " lon" becomes "
            // longer predictions".
            this.player = new TextMotionPlayer(repository,
                new TextMotionStep("And will grad", "gradually", TextMotionSuggestionKind.Prediction),
                new TextMotionStep(" ofer", "offer", TextMotionSuggestionKind.SpellingCorrection),
                new TextMotionStep(" lon", "longer predictions", TextMotionSuggestionKind.MultiWordPrediction));
        }

        public static TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager Create(TextMotionRepository repository)
        {
            return new TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager(repository);
        }

        public void StartMotion(Action completed)
        {
            this.player.StartMotion(completed);
        }
    }
}
