using Syrira.Infra.CommonUtilities;
using System;
using System.Diagnostics;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Starts the programs of the installation: the Telneren editor and a downloaded setup file.
    /// </summary>
    public class SyriraExecutableLauncher
    {
        public static volatile SyriraExecutableLauncher Instance = new SyriraExecutableLauncher();

        private SyriraExecutableLauncher()
        {
        }

        /// <summary>
        /// The installation folder, from the setting SyriraInstallationFolder; by default the
        /// Control Center's own folder, where the installer puts every program.
        /// </summary>
        private static string InstallationFolder()
        {
            return SyriraSettings.Read("SyriraInstallationFolder", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// The started editor (setting SyriraTelneRenExecutable, under the installation folder), or
        /// null when it is not installed.
        /// </summary>
        public Process LaunchTelneRen()
        {
            var path = Path.Combine(InstallationFolder(), SyriraSettings.Read("SyriraTelneRenExecutable", "Telneren.exe"));
            return File.Exists(path) ? Process.Start(path) : null;
        }

        public void LaunchSyriraSetupFile(string path)
        {
            Process.Start(path);
        }
    }
}
