using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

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

        /// <summary>
        /// The system's name as the language settings compare it ("Windows 10", "Windows 8.1"), else
        /// its full version text.
        /// </summary>
        public string Apps_WindowsVersion()
        {
            // Without a compatibility manifest the framework reports every system from Windows 8 on
            // as 6.2, so the release is read from the registry.
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key?.GetValue("CurrentMajorVersionNumber") is int major && major >= 10)
                    return "Windows 10";
                if (key?.GetValue("CurrentVersion") as string == "6.3")
                    return "Windows 8.1";
            }
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// True when the displays are scaled differently, which puts the suggestions shown over
        /// another application out of place on some of them.
        /// </summary>
        public bool Hardware_HasDisplayScalingMismatch()
        {
            var scalings = new HashSet<uint>();
            EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, (monitor, deviceContext, bounds, data) =>
            {
                uint dpiX, dpiY;
                if (GetDpiForMonitor(monitor, 0, out dpiX, out dpiY) == 0)
                    scalings.Add(dpiX);
                return true;
            }, IntPtr.Zero);
            return scalings.Count > 1;
        }

        private delegate bool MonitorEnumProc(IntPtr monitor, IntPtr deviceContext, IntPtr bounds, IntPtr data);

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayMonitors(IntPtr deviceContext, IntPtr clip, MonitorEnumProc callback, IntPtr data);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr monitor, int dpiType, out uint dpiX, out uint dpiY);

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
