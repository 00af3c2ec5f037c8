using Syrira.Infra.CommonUtilities;
using System.ServiceModel;

namespace Syrira.Adapter.CentralWcfConnector
{
    /// <summary>
    /// Where the central service listens and how it is spoken to; the service and its clients both
    /// read the same settings, so they meet at the same address.
    /// </summary>
    public static class CentralServiceEndpoints
    {
        /// <summary>
        /// The net.tcp address the Control Center calls, from the setting SyriraCentralServiceNetTcpAddress.
        /// </summary>
        public static string NetTcpAddress()
        {
            return SyriraSettings.Read("SyriraCentralServiceNetTcpAddress", "net.tcp://localhost:47310/Syrira/Central");
        }

        /// <summary>
        /// The HTTP address of the web management interface, from the setting SyriraCentralServiceHttpAddress.
        /// </summary>
        public static string HttpAddress()
        {
            return SyriraSettings.Read("SyriraCentralServiceHttpAddress", "http://localhost:47311/Syrira/Central");
        }

        /// <summary>
        /// Transport without security: the service is reached on this machine only.
        /// </summary>
        public static NetTcpBinding NetTcpBinding()
        {
            return new NetTcpBinding(SecurityMode.None);
        }
    }
}
