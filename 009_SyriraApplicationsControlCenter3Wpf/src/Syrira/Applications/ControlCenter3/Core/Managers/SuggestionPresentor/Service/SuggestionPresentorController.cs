using System;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service
{
    /// <summary>
    /// Joins the suggestion presenter service to the suggestion window: the window registers its
    /// handlers here, and each request the service receives on its own thread is handed to them on
    /// the window's thread.
    /// </summary>
    public class SuggestionPresentorController
    {
        #region Singleton

        public static volatile SuggestionPresentorController Instance = new SuggestionPresentorController();

        private SuggestionPresentorController()
        {
            SuggestionPresentorManager.Instance.SuggestionRequestHandler = OnSuggestionRequest;
            SuggestionPresentorManager.Instance.SoundNotificationRequestHandler = OnSoundNotificationRequest;
        }

        #endregion Singleton

        #region Registered by the window

        public Window SuggestionWindow { get; set; }

        public Action<Out_SuggestionPresentorRequest> ShowSuggestionHandler { get; set; }

        public Action HideSuggestionHandler { get; set; }

        public Action SoundPlayerHandler { get; set; }

        #endregion Registered by the window

        #region Implementation

        /// <summary>
        /// Queued, not waited for, so the service thread goes back to the engine at once. Requests
        /// before a window registered are dropped: there is nothing to draw them on.
        /// </summary>
        void OnSuggestionRequest(SuggestionPresentorRequest request)
        {
            RunOnWindowThread(() =>
            {
                if (request == null)
                {
                    HideSuggestionHandler?.Invoke();
                    return;
                }
                ShowSuggestionHandler?.Invoke(new Out_SuggestionPresentorRequest(request));
            });
        }

        void OnSoundNotificationRequest()
        {
            RunOnWindowThread(() => SoundPlayerHandler?.Invoke());
        }

        void RunOnWindowThread(Action action)
        {
            var window = SuggestionWindow;
            window?.Dispatcher.BeginInvoke(action);
        }

        #endregion Implementation
    }
}
