using Microsoft.Win32;
using System;

namespace Syrira.Infra.CommonUtilities.Metadata
{
    /// <summary>
    /// Facts about the machine and its applications, read from the operating system.
    /// </summary>
    public class SyriraMetadataFinder
    {
        public static volatile SyriraMetadataFinder Instance = new SyriraMetadataFinder();

        private SyriraMetadataFinder()
        {
        }

        public string Apps_WindowsVersion()
        {
            return Environment.OSVersion.VersionString;
        }

        public int Hardware_CPU_NumberOfLogicalProcessors()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// The word processor registers its automation class when installed; where there is no
        /// registry of classes the answer is no.
        /// </summary>
        public bool Apps_IsWordInstalled()
        {
            using (var key = Registry.ClassesRoot.OpenSubKey("Word.Application"))
            {
                return key != null;
            }
        }
    }
}
