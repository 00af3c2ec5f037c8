using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.DeepLink
{
    /// <summary>
    /// Hands the user's recent Word documents to the central service, so the engine learns the
    /// user's writing from them; each document goes once, and again only after it was changed.
    /// </summary>
    public class DeepLinkManager
    {
        #region Singleton

        public static volatile DeepLinkManager Instance = new DeepLinkManager();

        private DeepLinkManager()
        {
        }

        #endregion Singleton

        #region Constants

        static readonly string[] WordDocumentPatterns = { "*.docx", "*.doc" };
        const int RecentDocumentsDays = 180;
        const int MostDocumentsPerRun = 500;

        /// <summary>
        /// How many documents the engine learns in a second, for the estimate shown before activation.
        /// </summary>
        const double DocumentsLearnedPerSecond = 4;

        #endregion Constants

        #region Members

        readonly object RunLock = new object();

        /// <summary>
        /// When documents were last handed to the central service to learn from.
        /// </summary>
        public DateTime? DocumentsLastHandedOverUtc { get; private set; }

        #endregion Members

        #region Deep link

        /// <summary>
        /// Hands over, in the background, the recent documents not handed over yet, or all of them
        /// with forceRun; runSilentOnly keeps the tray's progress bar out of it. A run while another
        /// runs does nothing.
        /// </summary>
        public void RunDeepLink(bool forceRun = false, bool runSilentOnly = false)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (!Monitor.TryEnter(RunLock))
                    return;
                try
                {
                    HandOverDocuments(forceRun, runSilentOnly);
                }
                catch (Exception)
                {
                    // The central service may not be up yet; the documents stay pending for the
                    // next run.
                }
                finally
                {
                    Monitor.Exit(RunLock);
                }
            });
        }

        /// <summary>
        /// How long the engine needs for the documents a run would hand over now.
        /// </summary>
        public int HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds()
        {
            return (int)Math.Ceiling(PendingDocuments(false).Count / DocumentsLearnedPerSecond);
        }

        void HandOverDocuments(bool forceRun, bool runSilentOnly)
        {
            var pending = PendingDocuments(forceRun);
            if (pending.Count == 0)
                return;

            if (!runSilentOnly)
                TrayProgressBarManager.Instance.ReportProgress(0, "Learning from your documents");
            // The bar is hidden again even when the central service can't be reached.
            try
            {
                AdapterPeripheralsWcfClient.Instance.Services_LearnFromDocuments(pending.Select(e => e.FullName).ToArray());

                var handed = HandedDocuments();
                foreach (var document in pending)
                    handed[document.FullName] = document.LastWriteTimeUtc;
                File.WriteAllText(HandedDocumentsFilePath(), handed.JsonSerialize());
                DocumentsLastHandedOverUtc = DateTime.UtcNow;
            }
            finally
            {
                if (!runSilentOnly)
                    TrayProgressBarManager.Instance.ReportCompleted();
            }
        }

        /// <summary>
        /// The Word documents saved in the last RecentDocumentsDays under the documents folder
        /// (setting SyriraDeepLinkDocumentsFolder, the user's Documents by default), newest first,
        /// less those handed over unchanged unless forceRun.
        /// </summary>
        List<FileInfo> PendingDocuments(bool forceRun)
        {
            var folder = SyriraSettings.Read("SyriraDeepLinkDocumentsFolder", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            if (!Directory.Exists(folder))
                return new List<FileInfo>();

            var handed = forceRun ? new Dictionary<string, DateTime>() : HandedDocuments();
            var oldest = DateTime.UtcNow.AddDays(-RecentDocumentsDays);
            // Windows matches "*.doc" against ".docx" names too, so each file is taken once.
            return WordDocumentPatterns.SelectMany(e => SyriraPathExtensions.SafeEnumerateFiles(folder, e)).Distinct()
                .Select(e => new FileInfo(e))
                .Where(e => e.LastWriteTimeUtc >= oldest && !e.Name.StartsWith("~$"))
                .Where(e => { DateTime handedVersion; return !handed.TryGetValue(e.FullName, out handedVersion) || handedVersion != e.LastWriteTimeUtc; })
                .OrderByDescending(e => e.LastWriteTimeUtc)
                .Take(MostDocumentsPerRun)
                .ToList();
        }

        static Dictionary<string, DateTime> HandedDocuments()
        {
            var path = HandedDocumentsFilePath();
            return (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<Dictionary<string, DateTime>>() : null) ?? new Dictionary<string, DateTime>();
        }

        static string HandedDocumentsFilePath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("DeepLink"), "HandedDocuments.json");
        }

        #endregion Deep link
    }
}
