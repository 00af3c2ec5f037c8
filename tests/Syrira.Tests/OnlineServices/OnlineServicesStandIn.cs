using Newtonsoft.Json;
using SyriraOnlineServices;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Syrira.Tests.OnlineServices
{
    /// <summary>
    /// Starts the online services stand-in on a free localhost port, with a releases folder of its
    /// own, and points the Control Center's setting at it. One per test class.
    /// </summary>
    public sealed class OnlineServicesStandIn : IDisposable
    {
        public readonly string ReleasesFolder = Directory.CreateDirectory(Path.Combine(TestDataFolder.Root, "Releases", Guid.NewGuid().ToString("N"))).FullName;
        public readonly string Address;
        private readonly OnlineServicesHost mHost;

        public OnlineServicesStandIn()
        {
            var port = FreePort();
            Address = "http://localhost:" + port + "/";
            mHost = new OnlineServicesHost(port, ReleasesFolder);
            mHost.Start();
            UseAddress(Address);
        }

        public void Dispose()
        {
            mHost.Stop();
        }

        /// <summary>
        /// The setting is read at each request, so a test can point it elsewhere and back.
        /// </summary>
        public static void UseAddress(string address)
        {
            Environment.SetEnvironmentVariable("SyriraOnlineServicesAddress", address);
        }

        /// <summary>
        /// An address where nothing listens.
        /// </summary>
        public static string UnreachableAddress()
        {
            return "http://localhost:" + FreePort() + "/";
        }

        /// <summary>
        /// Posts as another device or the invitee's side would.
        /// </summary>
        public string Post(string path, object request)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                try { return client.UploadString(Address + path, JsonConvert.SerializeObject(request)); }
                catch (WebException ex) when (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                        return reader.ReadToEnd();
                }
            }
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("The condition did not hold in time.");
                Thread.Sleep(50);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
