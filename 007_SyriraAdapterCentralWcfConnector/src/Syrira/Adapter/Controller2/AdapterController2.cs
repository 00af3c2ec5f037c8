using Syrira.Adapter.CentralWcfConnector.Clients;

namespace Syrira.Adapter.Controller2
{
    /// <summary>
    /// The Control Center's side of its connection to the central service.
    /// </summary>
    public class AdapterController2
    {
        #region Singleton

        public static volatile AdapterController2 Instance = new AdapterController2();

        private AdapterController2()
        {
        }

        #endregion Singleton

        /// <summary>
        /// Closes the clients' channels to the central service; a later call opens new ones.
        /// </summary>
        public void Shutdown()
        {
            AdapterPeripheralsWcfClient.Instance.CloseChannels();
        }
    }
}
