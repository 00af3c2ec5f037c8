using Syrira.Adapter.CentralWcfConnector;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.Contracts;
using Syrira.Adapter.CentralWcfConnector.Utilities;
using Syrira.Central.Controller.Core;
using Syrira.Central.Controller.WindowsService;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using Xunit;

namespace Syrira.Tests.CentralService
{
    /// <summary>
    /// The central service listens on the addresses of its settings (their localhost defaults here),
    /// and each test that opens them closes them before it ends.
    /// </summary>
    public class CentralServiceTests
    {
        private static readonly string CentralFolder = Path.Combine(TestDataFolder.Root, "Central");

        private static void CallAsTheServiceHostDoes(ServiceBase service, string methodName, params object[] args)
        {
            typeof(ServiceBase).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        [Fact]
        public void ServiceStart_HostsTheCentralServicesForTheControlCenter_AndServiceStopClosesThem()
        {
            var service = new SyriraService();
            CallAsTheServiceHostDoes(service, "OnStart", new object[] { new string[0] });
            try
            {
                var version = typeof(CentralController).Assembly.GetName().Version;
                Assert.Equal(version.Major + version.Minor / 10d, AdapterPeripheralsWcfClient.Instance.GetVersionInformation().Syrira_VersionNumber);
                var webManagementInterface = new ChannelFactory<IPeripheralsWcfService>(new BasicHttpBinding(), CentralServiceEndpoints.HttpAddress());
                Assert.Equal(version.Major + version.Minor / 10d, webManagementInterface.CreateChannel().GetVersionInformation().Syrira_VersionNumber);
                webManagementInterface.Close();
                var log = File.ReadAllText(Path.Combine(TestDataFolder.Root, "Logs", "LocalWindowsService.log"));
                Assert.Contains("Starting Central Service", log);
                Assert.Contains("Central Service is UP & RUNNING!", log);

                // The Control Center's start tells the service where the user's data lives.
                File.Delete(Path.Combine(CentralFolder, "UserDataPath.txt"));
                Assert.True(SyriraRoamingMigrationServices.Instance.UpdateCentralWithUserPathIfNeeded(allowServerUpgrade: false));
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syrira"), File.ReadAllText(Path.Combine(CentralFolder, "UserDataPath.txt")));
            }
            finally
            {
                CallAsTheServiceHostDoes(service, "OnStop");
            }
            // Mono's net.tcp channel reports a refused connection as the socket's own exception.
            var failure = Record.Exception(() => AdapterPeripheralsWcfClient.Instance.GetVersionInformation());
            Assert.True(failure is CommunicationException || failure is SocketException, "" + failure);
        }

        [Fact]
        public void Initialize_ThrowsWhenAnAddressIsTaken_AndLeavesNoAddressOpen()
        {
            var netTcpPort = new Uri(CentralServiceEndpoints.NetTcpAddress()).Port;
            var httpPort = new Uri(CentralServiceEndpoints.HttpAddress()).Port;

            var taken = new TcpListener(IPAddress.Any, netTcpPort);
            taken.Start();
            try
            {
                Assert.ThrowsAny<Exception>(() => CentralController.Instance.Initialize(true, true));
            }
            finally
            {
                taken.Stop();
            }

            taken = new TcpListener(IPAddress.Any, httpPort);
            taken.Start();
            try
            {
                Assert.ThrowsAny<Exception>(() => CentralController.Instance.Initialize(true, true));
            }
            finally
            {
                taken.Stop();
            }
            // The net.tcp address opened before the HTTP one failed is free again.
            var free = new TcpListener(IPAddress.Any, netTcpPort);
            free.Start();
            free.Stop();
        }
    }
}
