using Syrira.Infra.CommonUtilities;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Anywhere
{
    /// <summary>
    /// The Auto-on history of Anywhere: the sessions the engine keeps, one file each, in the data
    /// folder's AnywhereAutoOnSessions folder, to switch Anywhere on again where it was used before.
    /// </summary>
    public class AnywhereVisualSessionManager
    {
        #region Singleton

        public static volatile AnywhereVisualSessionManager Instance = new AnywhereVisualSessionManager();

        private AnywhereVisualSessionManager()
        {
        }

        #endregion Singleton

        public void DeleteAutoOnSessionsCache()
        {
            foreach (var session in Directory.GetFiles(SyriraPathExtensions.DataFolder("AnywhereAutoOnSessions")))
                File.Delete(session);
        }
    }
}
