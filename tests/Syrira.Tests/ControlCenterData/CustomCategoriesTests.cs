using Syrira.Corpus.Common.UserCategories;
using Syrira.Data.ConfigurationDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using Syrira.Infra.CommonExtensions;
using Xunit;

namespace Syrira.Tests.ControlCenterData
{
    public class CustomCategoriesTests
    {
        private static string DocumentsFolder()
        {
            var folder = Path.Combine(TestDataFolder.Root, "Documents", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Old"));
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "Quarterly revenue grew. Revenue grew again!\nThe board met.");
            File.WriteAllText(Path.Combine(folder, "image.png"), "not a document");
            using (var docx = ZipFile.Open(Path.Combine(folder, "Old", "report.docx"), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(docx.CreateEntry("word/document.xml").Open()))
            {
                writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                    + "<w:p><w:r><w:t>Revenue </w:t></w:r><w:r><w:t>forecast</w:t></w:r></w:p></w:body></w:document>");
            }
            return folder;
        }

        private static V2_Configuration_PredictionProfile ImportSettings(bool includeSubDirectories)
        {
            return new V2_Configuration_PredictionProfile
            {
                CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool = new Dictionary<string, bool> { { "txt", true }, { "docx", true }, { "html", false } }.JsonSerialize(),
                CreateNewCategory_IncludeSubDirectories = includeSubDirectories,
            };
        }

        [Fact]
        public void ImportingAFolder_CountsWhatItHolds_AndCreatesTheCategory()
        {
            var name = "Finance " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var state = CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { DocumentsFolder() }, ImportSettings(true));

            Assert.Equal(2, state.UniqueExploredFilesCount);
            Assert.Equal(4, state.TotalSentencesToLearn);
            Assert.Equal(new[] { "again", "board", "forecast", "grew", "met", "quarterly", "revenue", "the" }, state.UniqueWordsSet.OrderBy(e => e));

            Assert.False(CustomCategoryDirectoryServices.Instance.IsCategoryExists(name));
            Assert.True(CustomCategoryDirectoryServices.Instance.CreateCategory(name, CustomCategoryType.Trending, state));
            Assert.True(CustomCategoryDirectoryServices.Instance.IsCategoryExists(name.ToUpperInvariant()));
            var category = CustomCategoryDirectoryServices.Instance.ListCategories().Single(e => e.Name == name);
            // Only "revenue", used three times, is trending.
            Assert.Equal(new[] { "revenue" }, category.Words.Keys);
        }

        [Fact]
        public void ImportBranches_SettingsLimitTheScan_AnEmptyProfileWritesNothing_AndAnExistingNameIsReplaced()
        {
            var folder = DocumentsFolder();
            File.Copy(Path.Combine(folder, "notes.txt"), Path.Combine(folder, "Old", "notes.txt"));
            File.SetLastWriteTime(Path.Combine(folder, "Old", "notes.txt"), DateTime.Now.AddDays(-400));
            Assert.Equal(3, CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { folder }, new V2_Configuration_PredictionProfile { CreateNewCategory_IncludeSubDirectories = true, CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile = false }).UniqueExploredFilesCount);
            var settings = ImportSettings(true);
            Assert.Equal(2, CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { folder }, settings).UniqueExploredFilesCount);
            settings.CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting = true;
            settings.CreateNewCategory_ImportFileThatWereUsedXDaysAgo = 30;
            File.SetLastWriteTime(Path.Combine(folder, "Old", "report.docx"), DateTime.Now.AddDays(-31));
            var recentOnly = CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { folder }, settings);
            Assert.Equal(1, recentOnly.UniqueExploredFilesCount);

            var topFolderOnly = CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { folder }, ImportSettings(false));
            var name = "Board " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.False(CustomCategoryDirectoryServices.Instance.CreateCategory(name, CustomCategoryType.Trending, topFolderOnly));
            Assert.False(CustomCategoryDirectoryServices.Instance.IsCategoryExists(name));

            Assert.True(CustomCategoryDirectoryServices.Instance.CreateCategory(name, CustomCategoryType.Vocabulary, topFolderOnly));
            Assert.True(CustomCategoryDirectoryServices.Instance.CreateCategory(name.ToLowerInvariant(), CustomCategoryType.Comprehensive, topFolderOnly));
            var category = CustomCategoryDirectoryServices.Instance.ListCategories().Single(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            Assert.Equal(CustomCategoryType.Comprehensive, category.Type);
            Assert.Equal(3, category.Sentences.Count);

        }

        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, uint mode);

        [DllImport("libc")]
        private static extern int setfsuid(uint fsuid);

        /// <summary>
        /// A subfolder the user may not read is skipped and the rest is still read. Root reads every
        /// folder, so the scan runs with this thread's file-system user set to "nobody".
        /// </summary>
        [Fact]
        public void ScanSkipsASubfolderItMayNotRead()
        {
            var folder = DocumentsFolder();
            var locked = Directory.CreateDirectory(Path.Combine(folder, "Locked")).FullName;
            File.WriteAllText(Path.Combine(locked, "secret.txt"), "Hidden words.");
            Assert.Equal(0, chmod(locked, 0));
            setfsuid(65534);
            try
            {
                Assert.Equal(2, CustomCategoryDirectoryServices.Instance.ScanFolders(new[] { folder }, ImportSettings(true)).UniqueExploredFilesCount);
            }
            finally
            {
                setfsuid(0);
                chmod(locked, Convert.ToUInt32("755", 8));
            }
        }
    }
}
