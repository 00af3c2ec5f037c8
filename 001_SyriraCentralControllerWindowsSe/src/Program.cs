using System;
using System.IO;
using System.ServiceProcess;

using Syrira.Central.Controller.WindowsService;

namespace Syrira.Central.Controller.WindowsService {
    static class Program {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main() {
            // Windows starts services with the system directory as the working directory, so
            // relative paths would resolve there; this points them at the executable's folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            ServiceBase.Run(new ServiceBase[] { new SyriraService() });
        }
    }
}
