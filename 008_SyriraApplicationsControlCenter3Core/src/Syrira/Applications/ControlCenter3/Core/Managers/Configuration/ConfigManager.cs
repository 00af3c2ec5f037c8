using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Configuration
{
    /// <summary>
    /// Keeps the sections of the configuration. Each section is one cached instance, saved as JSON
    /// named after its record type in the configuration folder, and optionally also in the backup
    /// folder that a reinstallation restores from.
    /// </summary>
    public class ConfigManager
    {
        public static volatile ConfigManager Instance = new ConfigManager();

        private readonly object sectionsLock = new object();

        private ConfigManager()
        {
        }

        #region Installation

        /// <summary>
        /// The edition the installer wrote in the setting SyriraEdition.
        /// </summary>
        public SyriraEditionType Edition { get; private set; } = ReadInstallationSetting("SyriraEdition", SyriraEditionType.Basic);

        /// <summary>
        /// The brand the installer wrote in the setting SyriraBrand.
        /// </summary>
        public SyriraBrandType Brand { get; private set; } = ReadInstallationSetting("SyriraBrand", SyriraBrandType.Syrira);

        private static T ReadInstallationSetting<T>(string key, T defaultValue) where T : struct
        {
            T value;
            return Enum.TryParse(SyriraSettings.Read(key, defaultValue.ToString()), true, out value) ? value : defaultValue;
        }

        #endregion Installation

        #region Sections

        private V2_Configuration_Master master;
        private V2_Configuration_Interface interfaceSection;
        private V2_Configuration_Anywhere anywhere;
        private V2_Configuration_PredictionProfile predictionProfile;
        private V2_Configuration_Invites invites;
        private V2_Configuration_Version version;

        public V2_Configuration_Master Master { get { return Cached(ref master); } }
        public V2_Configuration_Interface Interface { get { return Cached(ref interfaceSection); } }
        public V2_Configuration_Anywhere Anywhere { get { return Cached(ref anywhere); } }
        public V2_Configuration_PredictionProfile PredictionProfile { get { return Cached(ref predictionProfile); } }
        public V2_Configuration_Invites Invites { get { return Cached(ref invites); } }
        public V2_Configuration_Version Version { get { return Cached(ref version); } }

        public event Action<V2_Configuration_Master> OnConfigUpdate_Master;
        public event Action<V2_Configuration_Interface> OnConfigUpdate_Interface;
        public event Action<V2_Configuration_Anywhere> OnConfigUpdate_Anywhere;

        /// <summary>
        /// Reads the installation's settings and every section from the configuration folder.
        /// </summary>
        public void Initialize()
        {
            Edition = ReadInstallationSetting("SyriraEdition", SyriraEditionType.Basic);
            Brand = ReadInstallationSetting("SyriraBrand", SyriraBrandType.Syrira);

            lock (sectionsLock)
            {
                master = Load<V2_Configuration_Master>(SyriraPathExtensions.ConfigurationFolder());
                interfaceSection = Load<V2_Configuration_Interface>(SyriraPathExtensions.ConfigurationFolder());
                anywhere = Load<V2_Configuration_Anywhere>(SyriraPathExtensions.ConfigurationFolder());
                predictionProfile = Load<V2_Configuration_PredictionProfile>(SyriraPathExtensions.ConfigurationFolder());
                invites = Load<V2_Configuration_Invites>(SyriraPathExtensions.ConfigurationFolder());
                version = Load<V2_Configuration_Version>(SyriraPathExtensions.ConfigurationFolder());
            }
        }

        #endregion Sections

        #region Updates

        /// <summary>
        /// Saves the master section; the master RDB is the backup a reinstallation restores, so
        /// passing false keeps passing states (tutorial progress, the live linkage) out of it.
        /// </summary>
        public void UpdateMaster(V2_Configuration_Master master, bool writeThisInstanceOfMasterToMasterRDB = true)
        {
            Save(ref this.master, master, writeThisInstanceOfMasterToMasterRDB);
            OnConfigUpdate_Master?.Invoke(master);
        }

        public void UpdateInterface(V2_Configuration_Interface interfaceSettings, bool shouldBackup = true)
        {
            Save(ref interfaceSection, interfaceSettings, shouldBackup);
            OnConfigUpdate_Interface?.Invoke(interfaceSettings);
        }

        public void UpdateAnywhere(V2_Configuration_Anywhere anywhere, bool shouldBackup = true)
        {
            Save(ref this.anywhere, anywhere, shouldBackup);
            OnConfigUpdate_Anywhere?.Invoke(anywhere);
        }

        public void UpdatePredictionProfile(V2_Configuration_PredictionProfile predictionProfile, bool shouldBackup = true)
        {
            Save(ref this.predictionProfile, predictionProfile, shouldBackup);
        }

        /// <summary>
        /// Saves the version section, which only the post-installation and Chrome extension managers write.
        /// </summary>
        internal void UpdateVersion(V2_Configuration_Version version)
        {
            Save(ref this.version, version, false);
        }

        /// <summary>
        /// Writes every section to the backup folder, as asked before an uninstallation.
        /// </summary>
        public void BackupAllSections()
        {
            var folder = SyriraPathExtensions.ConfigurationBackupFolder();
            lock (sectionsLock)
            {
                Write(folder, Master);
                Write(folder, Interface);
                Write(folder, Anywhere);
                Write(folder, PredictionProfile);
                Write(folder, Invites);
                Write(folder, Version);
            }
        }

        #endregion Updates

        #region Files

        private T Cached<T>(ref T section) where T : class, new()
        {
            lock (sectionsLock)
            {
                return section ?? (section = Load<T>(SyriraPathExtensions.ConfigurationFolder()));
            }
        }

        private void Save<T>(ref T cachedSection, T section, bool alsoToBackup) where T : class
        {
            lock (sectionsLock)
            {
                cachedSection = section;
                Write(SyriraPathExtensions.ConfigurationFolder(), section);
                if (alsoToBackup)
                    Write(SyriraPathExtensions.ConfigurationBackupFolder(), section);
            }
        }

        /// <summary>
        /// The section kept in the folder; a missing or unreadable file gives the fresh installation's values.
        /// </summary>
        internal static T Load<T>(string folder) where T : class, new()
        {
            var path = SectionPath(folder, typeof(T));
            return (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<T>() : null) ?? new T();
        }

        internal static void Write(string folder, object section)
        {
            File.WriteAllText(SectionPath(folder, section.GetType()), section.JsonSerialize());
        }

        internal static string SectionPath(string folder, Type sectionType)
        {
            return Path.Combine(folder, sectionType.Name + ".json");
        }

        #endregion Files
    }
}
