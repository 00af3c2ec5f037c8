using System;

namespace Syrira.Model.EW.Core.Chrome
{
    /// <summary>
    /// What the Chrome extension reports about the pages it works in, as JSON in the data folder's
    /// Chrome folder (ChromeExtensionReport.json).
    /// </summary>
    public class ChromeExtensionReport
    {
        /// <summary>
        /// Whether the mail page offers its own completions, which compete with the predictions.
        /// </summary>
        public bool GmailSmartComposeConflictDetected { get; set; }
        public DateTime ReportedUtc { get; set; }
    }
}
