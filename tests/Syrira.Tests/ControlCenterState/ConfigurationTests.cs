using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Syrira.Tests.ControlCenterState
{
    public class ConfigurationTests
    {
        public ConfigurationTests()
        {
            Assert.NotNull(TestDataFolder.Root);
        }

        private static ConfigManager FreshManager()
        {
            var manager = (ConfigManager)Activator.CreateInstance(typeof(ConfigManager), true);
            manager.Initialize();
            return manager;
        }

        /// <summary>
        /// The tray toggles the cached Anywhere section, then saves it: the change
        /// reaches the subscribers on the caller's thread and a later start reads it from the file.
        /// </summary>
        [Fact]
        public void UpdatedSectionIsRaisedSavedAndReadByTheNextStart()
        {
            V2_Configuration_Anywhere raised = null;
            int raisingThread = 0;
            Action<V2_Configuration_Anywhere> handler = anywhere => { raised = anywhere; raisingThread = Environment.CurrentManagedThreadId; };
            ConfigManager.Instance.OnConfigUpdate_Anywhere += handler;
            try
            {
                var c = ConfigManager.Instance.Anywhere;
                c.Anywhere_IsSyriraAnywhereEnabled = !c.Anywhere_IsSyriraAnywhereEnabled;
                var expected = c.Anywhere_IsSyriraAnywhereEnabled;
                ConfigManager.Instance.UpdateAnywhere(c, true);

                Assert.Same(c, raised);
                Assert.Equal(Environment.CurrentManagedThreadId, raisingThread);
                Assert.Equal(expected, FreshManager().Anywhere.Anywhere_IsSyriraAnywhereEnabled);
            }
            finally
            {
                ConfigManager.Instance.OnConfigUpdate_Anywhere -= handler;
            }
        }

        /// <summary>
        /// Only an update asked to reach the master RDB goes to the backup a reinstallation
        /// restores; the other is still saved for the next start.
        /// </summary>
        [Fact]
        public void MasterReachesTheBackupOnlyWhenAskedTo()
        {
            var backupPath = Path.Combine(SyriraPathExtensions.ConfigurationBackupFolder(), "V2_Configuration_Master.json");
            var master = ConfigManager.Instance.Master;

            master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble = "{\"kept-only-locally\":0.5}";
            ConfigManager.Instance.UpdateMaster(master, writeThisInstanceOfMasterToMasterRDB: false);
            Assert.False(File.Exists(backupPath) && File.ReadAllText(backupPath).Contains("kept-only-locally"));
            Assert.Equal(master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble, FreshManager().Master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble);

            master.Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble = "{\"backed-up\":0.5}";
            ConfigManager.Instance.UpdateMaster(master);
            Assert.Contains("backed-up", File.ReadAllText(backupPath));
        }

        /// <summary>
        /// A damaged section file gives the fresh installation's values instead of stopping the start;
        /// a fresh master section predicts in the four built-in applications.
        /// </summary>
        [Fact]
        public void DamagedSectionFileGivesFreshValues()
        {
            File.WriteAllText(Path.Combine(SyriraPathExtensions.ConfigurationFolder(), "V2_Configuration_Interface.json"), "{ not json");
            File.WriteAllText(Path.Combine(SyriraPathExtensions.ConfigurationFolder(), "V2_Configuration_Master.json"), "{ not json");
            var fresh = FreshManager();
            Assert.True(fresh.Interface.AcceptPredictions_UsingTabKey);
            Assert.False(fresh.Interface.IsSoundAssistanceEnabled);
            var applications = fresh.Master.Applications_BuiltInApplications_DictionaryBetweenIntAndBool.JsonDeserialize<Dictionary<int, bool>>();
            Assert.Equal(new[] { 1, 2, 3, 4 }, applications.Where(e => e.Value).Select(e => e.Key).OrderBy(e => e));
        }
    }
}
