using System.Collections.Generic;

namespace Syrira.Data.ConfigurationDB.CustomMade
{
    /// <summary>
    /// The release manifest: the newest version, what it brings and where its installers are (an
    /// address relative to the online services' base address, or a full one).
    /// </summary>
    public class SyriraApplicationVersionEntry
    {
        public double Version { get; set; }
        public List<string> NewFeatures { get; set; }
        public string X64InstallerUrl { get; set; }
        public string X86InstallerUrl { get; set; }
    }
}
