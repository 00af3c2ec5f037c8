namespace Syrira.Applications.ControlCenter3.Core.Managers.Configuration
{
    /// <summary>
    /// The tutorial's stored progress before any stage is done (Master.Meta_TutorialCompletionMode).
    /// </summary>
    public enum SyriraTutorialState : byte
    {
        NotCompleted = 0,
    }

    /// <summary>
    /// The tutorial stages reached, stored as a byte that only rises, so the values rise with progress.
    /// </summary>
    public enum TutorialCompletionMode : byte
    {
        EssentialsCompleted = 1,
        FullTutorial = 2,
        AnywhereCompleted = 3,
        Completed = 4,
        TutorialHasBeenAskedToGoBackAndShowAnywhereAgain = 5,
    }

    /// <summary>
    /// How suggestions adapt to the typing speed (Master.Prediction_PredictionInteractivity_ActiveProfileID).
    /// </summary>
    public enum SuggestionInteractionProfile : byte
    {
        AutomaticDetection = 0,
        FastTypists = 1,
        UltraFastTypists = 2,
    }
}
