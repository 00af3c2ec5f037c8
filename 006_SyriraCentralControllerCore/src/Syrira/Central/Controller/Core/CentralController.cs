using Syrira.Adapter.CentralWcfConnector;
using Syrira.Adapter.CentralWcfConnector.Contracts;
using Syrira.Central.Controller.Core.Services;
using System;
using System.ServiceModel;

namespace Syrira.Central.Controller.Core
{
    /// <summary>
    /// Hosts the central services: on net.tcp for the Control Center and on HTTP for the web
    /// management interface, at the addresses of the settings.
    /// </summary>
    public class CentralController
    {
        #region Singleton

        public static volatile CentralController Instance = new CentralController();

        private CentralController()
        {
        }

        #endregion Singleton

        #region Members

        private readonly object ServiceHostLock = new object();
        private ServiceHost PeripheralsServiceHost;

        #endregion Members

        #region Start and stop

        /// <summary>
        /// Returns once the services listen; an address that cannot be opened (e.g. one already taken)
        /// throws, and nothing is left listening.
        /// </summary>
        public void Initialize(bool hostControlCenterServices, bool hostWebManagementInterface)
        {
            lock (ServiceHostLock)
            {
                var host = new ServiceHost(typeof(PeripheralsWcfService));
                if (hostControlCenterServices)
                    host.AddServiceEndpoint(typeof(IPeripheralsWcfService), CentralServiceEndpoints.NetTcpBinding(), CentralServiceEndpoints.NetTcpAddress());
                if (hostWebManagementInterface)
                    host.AddServiceEndpoint(typeof(IPeripheralsWcfService), new BasicHttpBinding(), CentralServiceEndpoints.HttpAddress());

                try
                {
                    host.Open();
                }
                catch (Exception)
                {
                    // The endpoints opened before the failing one are released too.
                    host.Abort();
                    throw;
                }
                PeripheralsServiceHost = host;
            }
        }

        /// <summary>
        /// Stops listening on every address.
        /// </summary>
        public void Shutdown()
        {
            lock (ServiceHostLock)
            {
                if (PeripheralsServiceHost == null)
                    return;
                try
                {
                    PeripheralsServiceHost.Close();
                }
                catch (Exception)
                {
                    PeripheralsServiceHost.Abort();
                }
                PeripheralsServiceHost = null;
            }
        }

        #endregion Start and stop
    }
}
