using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Syrira.Corpus.Common.UserCategories
{
    /// <summary>
    /// The custom categories folder: scans the user's documents as the import settings say, makes a
    /// category of what it found, and lists, shares and deletes the categories kept there.
    /// </summary>
    public class CustomCategoryDirectoryServices
    {
        #region Singleton

        public static volatile CustomCategoryDirectoryServices Instance = new CustomCategoryDirectoryServices();

        private CustomCategoryDirectoryServices()
        {
        }

        #endregion Singleton

        #region Constants

        /// <summary>
        /// The file types the import reads: Word documents, plain text and web pages.
        /// </summary>
        public static readonly string[] ReadableFileTypes = { "docx", "txt", "html" };

        /// <summary>
        /// A trending category keeps the words used at least this often.
        /// </summary>
        const int TrendingWordMinimumUses = 3;

        static readonly Regex WordPattern = new Regex(@"\p{L}[\p{L}\p{Mn}'\-]*");
        static readonly Regex SentenceEnd = new Regex(@"[.!?\r\n]+");
        static readonly Regex HtmlTag = new Regex(@"<[^>]*>");

        #endregion Constants

        #region Categories

        static string CategoriesFolder()
        {
            return SyriraPathExtensions.DataFolder("CustomCategories");
        }

        static string CategoryFilePath(string name)
        {
            return Path.Combine(CategoriesFolder(), name + ".json");
        }

        /// <summary>
        /// Whether a category of this name exists, whatever the letter case, since the file names
        /// that hold them don't tell case apart on Windows.
        /// </summary>
        public bool IsCategoryExists(string name)
        {
            return ListCategories().Any(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public List<CustomCategory> ListCategories()
        {
            return Directory.GetFiles(CategoriesFolder(), "*.json")
                .Select(e => File.ReadAllText(e).JsonDeserialize<CustomCategory>())
                .Where(e => e != null && e.Name != null)
                .OrderBy(e => e.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Makes a category of what the scan found, replacing one of the same name; gives false and
        /// writes nothing when the type keeps no word of it.
        /// </summary>
        public bool CreateCategory(string name, CustomCategoryType type, CustomCategoryImportState importState)
        {
            var words = type == CustomCategoryType.Trending
                ? importState.WordCounts.Where(e => e.Value >= TrendingWordMinimumUses).ToDictionary(e => e.Key, e => e.Value)
                : new Dictionary<string, int>(importState.WordCounts);
            if (words.Count == 0)
                return false;

            var existing = ListCategories().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
                File.Delete(CategoryFilePath(existing.Name));

            var category = new CustomCategory
            {
                Name = name,
                Type = type,
                Words = words,
                Sentences = type == CustomCategoryType.Comprehensive ? importState.Sentences.ToList() : null,
            };
            File.WriteAllText(CategoryFilePath(name), category.JsonSerialize());
            return true;
        }

        public void SetCategoryShared(string name, bool isShared)
        {
            var category = ListCategories().FirstOrDefault(e => e.Name == name);
            if (category == null)
                return;
            category.IsShared = isShared;
            File.WriteAllText(CategoryFilePath(name), category.JsonSerialize());
        }

        public void DeleteCategory(string name)
        {
            var path = CategoryFilePath(name);
            if (File.Exists(path))
                File.Delete(path);
        }

        #endregion Categories

        #region Scan

        /// <summary>
        /// Reads the documents of the chosen file types in the folders, as the import settings of
        /// the prediction profile limit them, counting files, sentences and words; onProgress gets
        /// the percentage of files read.
        /// </summary>
        public CustomCategoryImportState ScanFolders(IEnumerable<string> folders, V2_Configuration_PredictionProfile importSettings, Action<double> onProgress = null)
        {
            var fileTypes = importSettings.CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool.SafeSelectedFileTypeList()
                .Where(e => e.Value).Select(e => "." + e.Key.TrimStart('*', '.').ToLowerInvariant()).ToList();
            var oldestUse = importSettings.CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting
                ? DateTime.Now.AddDays(-importSettings.CreateNewCategory_ImportFileThatWereUsedXDaysAgo)
                : DateTime.MinValue;

            var files = folders.Where(Directory.Exists)
                .SelectMany(e => SyriraPathExtensions.SafeEnumerateFiles(e, "*", importSettings.CreateNewCategory_IncludeSubDirectories))
                .Select(e => new FileInfo(e))
                .Where(e => fileTypes.Contains(e.Extension.ToLowerInvariant()) && LastUse(e) >= oldestUse)
                .GroupBy(e => e.FullName).Select(e => e.First())
                .ToList();

            // Older versions of a file are copies of it under the same name elsewhere: only the one
            // used last is read.
            if (importSettings.CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile)
                files = files.GroupBy(e => e.Name.ToLowerInvariant()).Select(e => e.OrderByDescending(LastUse).First()).ToList();

            var state = new CustomCategoryImportState();
            var readContents = new HashSet<string>();
            for (var i = 0; i < files.Count; i++)
            {
                var text = ReadDocumentText(files[i]);
                // The same document saved under other names is read once when duplications are skipped.
                if (text != null && (!importSettings.CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile || readContents.Add(ContentHash(text))))
                    Learn(state, text);
                onProgress?.Invoke(100.0 * (i + 1) / files.Count);
            }
            return state;
        }

        static void Learn(CustomCategoryImportState state, string text)
        {
            state.UniqueExploredFilesCount++;
            foreach (var sentence in SentenceEnd.Split(text).Select(e => e.Trim()))
            {
                var words = WordPattern.Matches(sentence).Cast<Match>().Select(e => e.Value.ToLowerInvariant()).ToList();
                if (words.Count == 0)
                    continue;

                state.TotalSentencesToLearn++;
                state.Sentences.Add(sentence);
                foreach (var word in words)
                {
                    state.UniqueWordsSet.Add(word);
                    int uses;
                    state.WordCounts.TryGetValue(word, out uses);
                    state.WordCounts[word] = uses + 1;
                }
            }
        }

        /// <summary>
        /// The text of a document, or null when it can't be read (locked, damaged), which skips it.
        /// </summary>
        static string ReadDocumentText(FileInfo file)
        {
            try
            {
                switch (file.Extension.ToLowerInvariant())
                {
                    case ".docx":
                        // A Word document is a zip whose main part holds the text in w:t elements,
                        // one paragraph per w:p.
                        using (var archive = new ZipArchive(file.OpenRead(), ZipArchiveMode.Read))
                        using (var documentPart = archive.GetEntry("word/document.xml").Open())
                        {
                            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
                            return string.Join("\n", XDocument.Load(documentPart).Descendants(w + "p")
                                .Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))));
                        }
                    case ".html":
                        return HtmlTag.Replace(File.ReadAllText(file.FullName), "\n");
                    default:
                        return File.ReadAllText(file.FullName);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// When the file was last saved; the access time is not used, since reading a file, as this
        /// scan does, sets it.
        /// </summary>
        static DateTime LastUse(FileInfo file)
        {
            return file.LastWriteTime;
        }

        static string ContentHash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
            }
        }

        #endregion Scan
    }
}
