using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using System.ServiceModel;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service
{
    /// <summary>
    /// Hands what the engine sends to the handlers the WPF side registered with the manager.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class SuggestionPresentorService : ISuggestionPresentorService
    {
        public void PresentSuggestion(SuggestionPresentorRequest request)
        {
            SuggestionPresentorManager.Instance.SuggestionRequestHandler?.Invoke(request);
        }

        public void PlaySoundNotification()
        {
            SuggestionPresentorManager.Instance.SoundNotificationRequestHandler?.Invoke();
        }
    }
}
