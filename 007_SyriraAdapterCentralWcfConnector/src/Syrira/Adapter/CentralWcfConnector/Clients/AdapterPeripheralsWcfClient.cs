using Syrira.Adapter.CentralWcfConnector.Contracts;
using System;
using System.ServiceModel;

namespace Syrira.Adapter.CentralWcfConnector.Clients
{
    /// <summary>
    /// Calls the central service over net.tcp. Each call opens a channel of its own and closes it, so
    /// a service restarted in between is reached again; a call the service cannot answer throws.
    /// </summary>
    public class AdapterPeripheralsWcfClient
    {
        #region Singleton

        public static volatile AdapterPeripheralsWcfClient Instance = new AdapterPeripheralsWcfClient();

        private AdapterPeripheralsWcfClient()
        {
        }

        #endregion Singleton

        #region Members

        private readonly object ChannelFactoryLock = new object();
        private ChannelFactory<IPeripheralsWcfService> ChannelFactory;

        #endregion Members

        #region Operations

        public VersionInformation GetVersionInformation()
        {
            return CallCentralService(service => service.GetVersionInformation());
        }

        public string Data_TopLinkedCategories()
        {
            return CallCentralService(service => service.Data_TopLinkedCategories());
        }

        public void Services_SyncCorpusWithLanguageSettings(bool forceResync)
        {
            CallCentralService(service => { service.Services_SyncCorpusWithLanguageSettings(forceResync); return true; });
        }

        public int Services_LearnFromDocuments(string[] documentPaths)
        {
            return CallCentralService(service => service.Services_LearnFromDocuments(documentPaths));
        }

        internal bool Services_UpdateUserDataPath(string userDataPath, bool allowReplacingRecordedPath)
        {
            return CallCentralService(service => service.Services_UpdateUserDataPath(userDataPath, allowReplacingRecordedPath));
        }

        #endregion Operations

        #region Channels

        private T CallCentralService<T>(Func<IPeripheralsWcfService, T> operation)
        {
            var channel = OpenedChannelFactory().CreateChannel();
            try
            {
                var result = operation(channel);
                ((IClientChannel)channel).Close();
                return result;
            }
            catch
            {
                // A failed channel cannot be closed gracefully, and the caller gets the failure.
                ((IClientChannel)channel).Abort();
                throw;
            }
        }

        private ChannelFactory<IPeripheralsWcfService> OpenedChannelFactory()
        {
            lock (ChannelFactoryLock)
            {
                // The address is read when the factory is made, so a factory closed or faulted is
                // replaced by one that reads the setting again.
                if (ChannelFactory == null || ChannelFactory.State == CommunicationState.Faulted || ChannelFactory.State == CommunicationState.Closed)
                {
                    ChannelFactory = new ChannelFactory<IPeripheralsWcfService>(CentralServiceEndpoints.NetTcpBinding(), new EndpointAddress(CentralServiceEndpoints.NetTcpAddress()));
                }
                return ChannelFactory;
            }
        }

        /// <summary>
        /// Closes the channel factory and every channel still open on it.
        /// </summary>
        internal void CloseChannels()
        {
            lock (ChannelFactoryLock)
            {
                if (ChannelFactory == null)
                    return;
                try
                {
                    ChannelFactory.Close();
                }
                catch (Exception)
                {
                    ChannelFactory.Abort();
                }
                ChannelFactory = null;
            }
        }

        #endregion Channels
    }
}
