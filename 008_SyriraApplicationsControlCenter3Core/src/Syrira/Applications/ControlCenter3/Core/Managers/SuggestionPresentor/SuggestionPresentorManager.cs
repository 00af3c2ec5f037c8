using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Infra.CommonUtilities;
using System;
using System.ServiceModel;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor
{
    /// <summary>
    /// Opens the endpoint through which the engine sends suggestions to draw, and passes each one to
    /// the handlers that SuggestionPresentorController (WPF library) registers for the window.
    /// </summary>
    public class SuggestionPresentorManager
    {
        #region Singleton

        public static volatile SuggestionPresentorManager Instance = new SuggestionPresentorManager();

        private SuggestionPresentorManager()
        {
        }

        #endregion Singleton

        #region Members

        /// <summary>
        /// Gets each request as it arrives, on a service thread; a null request means hide.
        /// </summary>
        public Action<SuggestionPresentorRequest> SuggestionRequestHandler { get; set; }

        public Action SoundNotificationRequestHandler { get; set; }

        readonly object HostLock = new object();
        ServiceHost Host;

        #endregion Members

        #region Lifetime

        /// <summary>
        /// The net.tcp address the engine sends to, from the setting SyriraSuggestionPresentorNetTcpAddress.
        /// </summary>
        public static string NetTcpAddress()
        {
            return SyriraSettings.Read("SyriraSuggestionPresentorNetTcpAddress", "net.tcp://localhost:47312/Syrira/SuggestionPresentor");
        }

        public void Start()
        {
            lock (HostLock)
            {
                if (Host != null)
                    return;
                var host = new ServiceHost(new SuggestionPresentorService());
                host.AddServiceEndpoint(typeof(ISuggestionPresentorService), new NetTcpBinding(SecurityMode.None), NetTcpAddress());
                host.Open();
                Host = host;
            }
        }

        public void Shutdown()
        {
            lock (HostLock)
            {
                if (Host == null)
                    return;
                try
                {
                    Host.Close();
                }
                catch (Exception)
                {
                    Host.Abort();
                }
                Host = null;
            }
        }

        #endregion Lifetime
    }
}
