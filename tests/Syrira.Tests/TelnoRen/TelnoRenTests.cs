using LiteDB;
using Newtonsoft.Json.Linq;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.TextAnalysis.Sequencing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using TelnoRen;
using TelnoRen.Helper;
using Xunit;

namespace Syrira.Tests.TelnoRen
{
    /// <summary>
    /// The exporter keeps one link-database singleton per process, so its tests share one data folder
    /// and run one after another.
    /// </summary>
    [Collection("TelnoRen")]
    public class TelnoRenTests
    {
        private static readonly string ExportPath;

        static TelnoRenTests()
        {
            // Reading Root runs the TestDataFolder initializer first, so the export and database
            // paths below fall under the test folder.
            var root = TestDataFolder.Root;
            ExportPath = SyriraPathExtensions.SyriraLinkDBExportFullFilePath();
            // Opened with the same password the exporter opens it with. With another password, the
            // last test shows, reads give null.
            using (var database = new LiteDatabase("filename = {0}; password = {1}".SafeFormat(SyriraPathExtensions.DatabaseFullPath(SyriraDatabase.LinkDatabase), SyriraConstants.LinkActivation())))
            {
                // S_ collections of _DepS become Item1 and W_ collections of _DepW become Item2 of
                // a slot. Frequencies 2 and 9 are inserted out of order, so the export must sort
                // them.
                Fill(database, "S_1_en_TRND", new _DepS { Text = "good morning", Frequency = 2 }, new _DepS { Text = "see you soon", Frequency = 9 });
                Fill(database, "W_1_en_TRND", new _DepW { Text = "hello", Frequency = 5 });
                Fill(database, "W_4_en_TRND", new _DepW { Text = "rare", Frequency = 1 }, new _DepW { Text = "often", Frequency = 7 });
                Fill(database, "S_2_fr_TRND", new _DepS { Text = "bonne nuit", Frequency = 3 });
            }
        }

        private static void Fill<T>(LiteDatabase database, string collection, params T[] rows)
        {
            var items = database.GetCollection<T>(collection);
            foreach (var row in rows)
            {
                // T has no constraint, so Guid is set through reflection. Each row gets its own
                // value.
                typeof(T).GetProperty("Guid").SetValue(row, Guid.NewGuid());
                items.Insert(row);
            }
        }

        private static JObject ReadExport()
        {
            var bytes = File.ReadAllBytes(ExportPath);
            // Layout read back: salt, then a 16-byte IV, then the AES cipher text of UTF-8 JSON.
            var salt = bytes.Take(JsonCacheExtensions.SaltLength).ToArray();
            using (var keyDerivation = new Rfc2898DeriveBytes("EXPORT_PASSWORD_PLACEHOLDER", salt, JsonCacheExtensions.KeyDerivationIterations))
            using (var aes = Aes.Create())
            {
                // A 32-byte key, so AES-256.
                aes.Key = keyDerivation.GetBytes(32);
                aes.IV = bytes.Skip(salt.Length).Take(16).ToArray();
                var cipher = bytes.Skip(salt.Length + 16).ToArray();
                // Aes defaults to CBC with PKCS7 padding, which TransformFinalBlock removes.
                var plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                return JObject.Parse(Encoding.UTF8.GetString(plain));
            }
        }

        [Fact]
        public void Main_ExportsEachLanguagesSlotsHighestFrequencyFirst()
        {
            // Deleted first, so the read below sees this run's export and not one left by another
            // test.
            File.Delete(ExportPath);
            // Both languages go in one comma-separated argument. ArgChk refuses a third argument.
            TelnoRenRunner.Main(new[] { SyriraConstants.EpActivation(), "en,fr" });

            var entries = (JObject)ReadExport()["Entries"];
            // Only slots 1 and 4 have English rows. Slot 2 exists for French alone.
            Assert.Equal(new[] { "1", "4" }, ((JObject)entries["en"]).Properties().Select(p => p.Name));
            // Frequency 9 before 2: highest first.
            Assert.Equal(new[] { "see you soon", "good morning" }, entries["en"]["1"]["Item1"].Select(e => (string)e["Text"]));
            Assert.Equal(new[] { "hello" }, entries["en"]["1"]["Item2"].Select(e => (string)e["Text"]));
            Assert.Equal(new[] { "often", "rare" }, entries["en"]["4"]["Item2"].Select(e => (string)e["Text"]));
            Assert.Equal("bonne nuit", (string)entries["fr"]["2"]["Item1"][0]["Text"]);
        }

        [Fact]
        public void ArgChk_AcceptsOnlyTheActivationValueWithALanguageList()
        {
            List<string> languages;
            Assert.False(((string[])null).ArgChk(out languages));
            Assert.False(new string[0].ArgChk(out languages));
            Assert.False(new[] { SyriraConstants.EpActivation(), "en", "fr" }.ArgChk(out languages));
            // The activation value is matched with case, so its lower-case form is refused.
            Assert.False(new[] { SyriraConstants.EpActivation().ToLowerInvariant(), "en" }.ArgChk(out languages));
            // After a refusal the out list is null.
            Assert.Null(languages);

            Assert.True(new[] { SyriraConstants.EpActivation(), "en,fr" }.ArgChk(out languages));
            Assert.Equal(new[] { "en", "fr" }, languages);
        }

        [Fact]
        public void Feed_SkipsAnEmptySlotAndKeepsTheFirstFeedOfASlot()
        {
            var data = new TelnoRenData();
            // Feed and Exp are private, so they are called through reflection.
            var feed = typeof(TelnoRenData).GetMethod("Feed", BindingFlags.NonPublic | BindingFlags.Instance);
            var first = new List<Word> { new Word { Text = "first" } };

            // An empty list creates no entry at all.
            feed.Invoke(data, new object[] { "en", 1, null, new List<Word>() });
            Assert.True(data.IsEmpty());

            feed.Invoke(data, new object[] { "en", 1, null, first });
            feed.Invoke(data, new object[] { "en", 1, null, new List<Word> { new Word { Text = "second" } } });
            // The same reference as the first feed, so the second feed of slot 1 was ignored.
            Assert.Same(first, data.Entries["en"][1].Item2);
        }

        [Fact]
        public void Exp_LeavesAnOldExportUntouchedWhenEmpty()
        {
            File.WriteAllText(ExportPath, "old");
            // Exporting empty data writes nothing, so the old file stays.
            typeof(TelnoRenData).GetMethod("Exp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new TelnoRenData(), null);
            Assert.Equal("old", File.ReadAllText(ExportPath));
            File.Delete(ExportPath);
        }

        [Fact]
        public void Wrapper_AnswersNullWhenTheDatabaseCannotBeOpened()
        {
            var wrapperType = typeof(TelnoRenData).Assembly.GetType("TelnoRen.Helper._DepLDB_Wrp");
            var wrapper = wrapperType.GetMethod("Crt", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { SyriraPathExtensions.DatabaseFullPath(SyriraDatabase.LinkDatabase), "not the password" });
            var extensions = typeof(TelnoRenData).Assembly.GetType("TelnoRen.Helper._DepExt");

            // The 10 is cast to object, so the array is inferred as object[] for Invoke.
            var words = extensions.GetMethod("TW", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { wrapper, "W_1_en_TRND", (object)10 });

            // A database that cannot be opened gives null rather than an exception.
            Assert.Null(words);
        }
    }
}
