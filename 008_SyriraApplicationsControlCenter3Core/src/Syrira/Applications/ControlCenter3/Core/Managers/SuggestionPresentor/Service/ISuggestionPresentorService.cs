using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using System.ServiceModel;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service
{
    /// <summary>
    /// What the engine sends the Control Center's suggestion presenter; one-way, so typing never
    /// waits for the drawing.
    /// </summary>
    [ServiceContract]
    public interface ISuggestionPresentorService
    {
        /// <summary>
        /// Shows the suggestion; a null request hides the one shown.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PresentSuggestion(SuggestionPresentorRequest request);

        /// <summary>
        /// Plays the sound that tells a user who asked for sound assistance that a suggestion is up.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PlaySoundNotification();
    }
}
