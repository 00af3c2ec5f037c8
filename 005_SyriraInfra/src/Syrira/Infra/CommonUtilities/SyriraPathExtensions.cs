using System;
using System.Collections.Generic;
using System.IO;

namespace Syrira.Infra.CommonUtilities
{
    public static class SyriraPathExtensions
    {
        /// <summary>
        /// The root of every data folder, from the setting SyriraDataRoot; tests and tries point it
        /// at a folder of their own.
        /// </summary>
        public static string DataRootFolder { get; set; } = SyriraSettings.Read("SyriraDataRoot",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Syrira"));

        /// <summary>
        /// A folder under the data root, created when missing.
        /// </summary>
        public static string DataFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(DataRootFolder, name)).FullName;
        }

        /// <summary>
        /// Where each configuration section is kept, as a JSON file named after its record type.
        /// </summary>
        public static string ConfigurationFolder()
        {
            return DataFolder("Configuration");
        }

        /// <summary>
        /// Where the configuration sections are backed up, so that a reinstallation can restore them.
        /// </summary>
        public static string ConfigurationBackupFolder()
        {
            return DataFolder("ConfigurationBackup");
        }

        /// <summary>
        /// Where one process of the Control Center leaves signal files for another.
        /// </summary>
        public static string SignalsFolder()
        {
            return DataFolder("Signals");
        }

        public static string DatabaseFullPath(SyriraDatabase database)
        {
            return Path.Combine(DataFolder("Databases"), database + ".db");
        }

        public static string SyriraLinkDBExportFullFilePath()
        {
            return Path.Combine(DataFolder("Exports"), "LinkDatabase.export");
        }

        /// <summary>
        /// Files of the folder, and of its subfolders when asked, skipping the subfolders it may not
        /// read (the Documents folder holds such junctions on Windows).
        /// </summary>
        public static List<string> SafeEnumerateFiles(string folder, string pattern, bool includeSubfolders = true)
        {
            var files = new List<string>();
            var folders = new Stack<string>(new[] { folder });
            while (folders.Count > 0)
            {
                var current = folders.Pop();
                try
                {
                    files.AddRange(Directory.GetFiles(current, pattern));
                    if (includeSubfolders)
                        foreach (var subfolder in Directory.GetDirectories(current))
                            folders.Push(subfolder);
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return files;
        }
    }
}
