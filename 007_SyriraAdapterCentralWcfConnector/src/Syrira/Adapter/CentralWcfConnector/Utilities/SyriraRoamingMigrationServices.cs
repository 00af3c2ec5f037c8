using Syrira.Adapter.CentralWcfConnector.Clients;
using System;
using System.IO;

namespace Syrira.Adapter.CentralWcfConnector.Utilities
{
    /// <summary>
    /// Keeps the central service, which runs under its own account, told where the signed-in user's
    /// roaming data lives.
    /// </summary>
    public class SyriraRoamingMigrationServices
    {
        #region Singleton

        public static volatile SyriraRoamingMigrationServices Instance = new SyriraRoamingMigrationServices();

        private SyriraRoamingMigrationServices()
        {
        }

        #endregion Singleton

        /// <summary>
        /// Sends the user's data path to the central service, which records it when it holds none or
        /// holds this one; replacing a different recorded path (after the user's profile moved)
        /// changes the server's state and needs allowServerUpgrade. True when the path was recorded.
        /// </summary>
        public bool UpdateCentralWithUserPathIfNeeded(bool allowServerUpgrade)
        {
            var userDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syrira");
            return AdapterPeripheralsWcfClient.Instance.Services_UpdateUserDataPath(userDataPath, allowServerUpgrade);
        }
    }
}
