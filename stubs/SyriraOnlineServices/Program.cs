// Stand-in for the product's online services, which can't be had here: the licence server (it
// refuses every request, with a reason), the invitation service, the organisation statistics
// service and the release server. It listens on http://localhost:<port>/ and speaks JSON.
//   mono SyriraOnlineServices.exe <port> [releases folder]
// The releases folder holds manifest.json (the newest version, its new features and its installer
// addresses) and the installer files it names.
using System;
using System.Threading;

namespace SyriraOnlineServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: SyriraOnlineServices.exe <port> [releases folder]");
                return 1;
            }

            var host = new OnlineServicesHost(port, args.Length > 1 ? args[1] : null);
            host.Start();
            Console.WriteLine("Syrira online services stand-in listening on http://localhost:{0}/", port);

            // Runs until the process is ended; no console input is needed, so it also runs detached.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
