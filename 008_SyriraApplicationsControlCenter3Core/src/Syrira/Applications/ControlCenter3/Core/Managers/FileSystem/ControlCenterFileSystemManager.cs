using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.FileSystem
{
    /// <summary>
    /// Creates the Control Center's data folders before the signals and the command line use them.
    /// </summary>
    public class ControlCenterFileSystemManager
    {
        public static volatile ControlCenterFileSystemManager Instance = new ControlCenterFileSystemManager();

        private ControlCenterFileSystemManager()
        {
        }

        public void Initialize()
        {
            SyriraPathExtensions.ConfigurationFolder();
            SyriraPathExtensions.ConfigurationBackupFolder();
            SyriraPathExtensions.SignalsFolder();
            SyriraPathExtensions.DataFolder("Notifications");
        }
    }
}
