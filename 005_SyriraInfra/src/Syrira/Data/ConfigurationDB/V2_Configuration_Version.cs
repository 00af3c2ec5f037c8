namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The version section of the shared configuration: versions of the installed components.
    /// </summary>
    public class V2_Configuration_Version
    {
        public string ChromeExtension_VersionNumber { get; set; }

        /// <summary>
        /// The installation this configuration last saw, as the installer described it; 0 when none.
        /// </summary>
        public double Syrira_InstalledVersionNumber { get; set; }
        public bool Syrira_IsTrialInstallation { get; set; }
    }
}
