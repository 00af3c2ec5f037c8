using Syrira.Adapter.CentralWcfConnector.Contracts;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Syrira.Central.Controller.Core.Services
{
    /// <summary>
    /// Stand-in for the prediction engine behind the central services, which is not rebuilt: the
    /// service answers from its own data in the data folder's Central folder (its version, the corpus
    /// languages it last synced, the linked categories the engine left there, the user's data path).
    /// </summary>
    public class PeripheralsWcfService : IPeripheralsWcfService
    {
        #region Central data

        // Calls run on several threads at once; the files they read and then rewrite are guarded.
        private static readonly object CentralDataLock = new object();

        private static string CentralDataFilePath(string fileName)
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Central"), fileName);
        }

        private static string ReadTextIfExists(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        #endregion Central data

        #region Operations

        public VersionInformation GetVersionInformation()
        {
            var version = typeof(PeripheralsWcfService).Assembly.GetName().Version;
            return new VersionInformation { Syrira_VersionNumber = double.Parse(version.Major + "." + version.Minor, CultureInfo.InvariantCulture) };
        }

        public string Data_TopLinkedCategories()
        {
            var linkedCategories = ReadTextIfExists(CentralDataFilePath("TopLinkedCategories.json")).JsonDeserialize<Dictionary<string, double>>();
            return (linkedCategories ?? new Dictionary<string, double>()).JsonSerialize();
        }

        /// <summary>
        /// The stand-in records the selection whether or not it changed, so forceResync changes nothing.
        /// </summary>
        public void Services_SyncCorpusWithLanguageSettings(bool forceResync)
        {
            var predictionProfile = ReadTextIfExists(Path.Combine(SyriraPathExtensions.ConfigurationFolder(), nameof(V2_Configuration_PredictionProfile) + ".json")).JsonDeserialize<V2_Configuration_PredictionProfile>();
            var languages = predictionProfile?.SelectedLanguages_DictionaryBetweenStringAndBool.JsonDeserialize<Dictionary<string, bool>>() ?? new Dictionary<string, bool>();
            var selectedLanguages = languages.Where(e => e.Value).Select(e => e.Key).OrderBy(e => e, StringComparer.Ordinal).ToList();

            lock (CentralDataLock)
            {
                File.WriteAllText(CentralDataFilePath("CorpusLanguages.json"), selectedLanguages.JsonSerialize());
            }
        }

        public bool Services_UpdateUserDataPath(string userDataPath, bool allowReplacingRecordedPath)
        {
            lock (CentralDataLock)
            {
                var userDataPathFilePath = CentralDataFilePath("UserDataPath.txt");
                var recordedUserDataPath = ReadTextIfExists(userDataPathFilePath);
                if (recordedUserDataPath == userDataPath)
                    return true;
                if (!string.IsNullOrEmpty(recordedUserDataPath) && !allowReplacingRecordedPath)
                    return false;
                File.WriteAllText(userDataPathFilePath, userDataPath);
                return true;
            }
        }

        /// <summary>
        /// The engine's learning is not rebuilt: the documents are recorded, each with when it was
        /// handed over, in LearnedDocuments.json.
        /// </summary>
        public int Services_LearnFromDocuments(string[] documentPaths)
        {
            lock (CentralDataLock)
            {
                var learnedDocumentsFilePath = CentralDataFilePath("LearnedDocuments.json");
                var learnedDocuments = ReadTextIfExists(learnedDocumentsFilePath).JsonDeserialize<Dictionary<string, DateTime>>() ?? new Dictionary<string, DateTime>();
                var documents = (documentPaths ?? new string[0]).Where(File.Exists).ToList();
                foreach (var document in documents)
                    learnedDocuments[document] = DateTime.Now;
                File.WriteAllText(learnedDocumentsFilePath, learnedDocuments.JsonSerialize());
                return documents.Count;
            }
        }

        #endregion Operations
    }
}
