using Syrira.Infra.CommonUtilities;
using System.Collections.Generic;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Licensing
{
    /// <summary>
    /// Queues a licence file (.l4c) opened while the Control Center already runs; the running
    /// instance hands the queued files to the licence server with its next sync.
    /// </summary>
    public class L4C_AutoLicenseImportManager
    {
        public static volatile L4C_AutoLicenseImportManager Instance = new L4C_AutoLicenseImportManager();

        private L4C_AutoLicenseImportManager()
        {
        }

        /// <summary>
        /// The file is copied into the queue, since the one opened may be moved or deleted before
        /// the running instance syncs.
        /// </summary>
        public void MarkLicenseForImport(string path)
        {
            File.Copy(path, Path.Combine(QueueFolder(), Path.GetFileName(path)), true);
        }

        public List<string> QueuedLicenseFiles()
        {
            return new List<string>(Directory.GetFiles(QueueFolder(), "*.l4c"));
        }

        public void RemoveFromQueue(IEnumerable<string> files)
        {
            foreach (var file in files)
                File.Delete(file);
        }

        private static string QueueFolder()
        {
            return SyriraPathExtensions.DataFolder(Path.Combine("Licensing", "LicenseFilesToImport"));
        }
    }
}
