using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Chrome
{
    /// <summary>
    /// What the last check found of the browser and the extension, for the Chrome notifications.
    /// </summary>
    public class ChromeExtensionState
    {
        public bool IsChromeInstalled { get; set; }
        public bool IsExtensionInstalled { get; set; }
        public string ExtensionVersion { get; set; }

        /// <summary>
        /// When this run found the extension installed with no version stored before, and when it
        /// found a new version.
        /// </summary>
        public DateTime? ExtensionInstalledUtc { get; set; }
        public DateTime? ExtensionUpdatedUtc { get; set; }

        /// <summary>
        /// When the extension last reported the mail page's completions competing with predictions.
        /// </summary>
        public DateTime? GmailConflictReportedUtc { get; set; }
    }
}
