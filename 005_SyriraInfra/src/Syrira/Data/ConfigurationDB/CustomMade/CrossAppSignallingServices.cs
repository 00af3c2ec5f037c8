using Syrira.Infra.CommonUtilities;
using System;
using System.IO;

namespace Syrira.Data.ConfigurationDB.CustomMade
{
    /// <summary>
    /// Lets one process of the Control Center ask the running one to do something: a signal is a
    /// file of that name in the signals folder, which the running copy watches.
    /// </summary>
    public class CrossAppSignallingServices
    {
        public static volatile CrossAppSignallingServices Instance = new CrossAppSignallingServices();

        #region Signals

        public const string Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself = "RequestTheCurrentInstanceOfControlCenterToMaximizeItself.signal";
        public const string Signal_RequestOfflineActivation = "RequestOfflineActivation.signal";
        public const string Signal_RequestToRunBackupBeforeUninstallation = "RequestToRunBackupBeforeUninstallation.signal";
        public const string Signal_RequestToRemoveLicenseActivationBeforeUninstallation = "RequestToRemoveLicenseActivationBeforeUninstallation.signal";

        #endregion Signals

        private CrossAppSignallingServices()
        {
        }

        /// <summary>
        /// Writes the signal file anew; its content is the time of the request, so a signal raised
        /// again while its file is still there changes it and is seen again.
        /// </summary>
        public void CreateSignal(string signal)
        {
            File.WriteAllText(SignalFilePath(signal), DateTime.UtcNow.Ticks + " " + Guid.NewGuid().ToString("N"));
        }

        public void DeleteSignal(string signal)
        {
            File.Delete(SignalFilePath(signal));
        }

        private static string SignalFilePath(string signal)
        {
            return Path.Combine(SyriraPathExtensions.SignalsFolder(), signal);
        }
    }
}
