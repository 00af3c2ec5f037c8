using Microsoft.Win32;
using Syrira.Infra.CommonUtilities;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Addin
{
    /// <summary>
    /// Keeps the product's Office add-ins loading: Office switches off an add-in it found slow or
    /// failing, by lowering its load behaviour or listing it among its disabled items, and the
    /// predictions would then stop in those applications without the user knowing why.
    /// </summary>
    public class OfficeAddinsProtectorManager
    {
        #region Singleton

        public static volatile OfficeAddinsProtectorManager Instance = new OfficeAddinsProtectorManager();

        private OfficeAddinsProtectorManager()
        {
        }

        #endregion Singleton

        #region Constants

        /// <summary>
        /// The Office applications the product has an add-in for.
        /// </summary>
        static readonly string[] OfficeApplications = { "Word" };
        static readonly TimeSpan ProtectionInterval = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Load at startup: the value Office sets back to 2 (unloaded) when it switches an add-in off.
        /// </summary>
        const int LoadAtStartup = 3;
        const string AddinNameMark = "Syrira";

        #endregion Constants

        #region Members

        readonly object ProtectionLock = new object();
        Timer ProtectionTimer;

        #endregion Members

        #region Lifetime

        public void Start()
        {
            lock (ProtectionLock)
            {
                if (ProtectionTimer == null)
                    ProtectionTimer = new Timer(state => ProtectAddins(), null, TimeSpan.Zero, ProtectionInterval);
            }
        }

        public void Shutdown()
        {
            lock (ProtectionLock)
            {
                ProtectionTimer?.Dispose();
                ProtectionTimer = null;
            }
        }

        #endregion Lifetime

        #region Protection

        /// <summary>
        /// Under the Office key of the current user (setting SyriraOfficeRegistryKey): sets each of
        /// the product's add-ins, in &lt;application&gt;\Addins, back to load at startup, and removes
        /// the product's entries from every version's &lt;application&gt;\Resiliency\DisabledItems.
        /// </summary>
        void ProtectAddins()
        {
            lock (ProtectionLock)
            {
                using (var office = Registry.CurrentUser.OpenSubKey(SyriraSettings.Read("SyriraOfficeRegistryKey", @"Software\Microsoft\Office"), true))
                {
                    if (office == null)
                        return;

                    foreach (var application in OfficeApplications)
                    {
                        using (var addins = office.OpenSubKey(application + @"\Addins", true))
                        {
                            foreach (var addinName in addins?.GetSubKeyNames().Where(IsProductName) ?? Enumerable.Empty<string>())
                            {
                                using (var addin = addins.OpenSubKey(addinName, true))
                                {
                                    if (!Equals(addin.GetValue("LoadBehavior"), LoadAtStartup))
                                        addin.SetValue("LoadBehavior", LoadAtStartup, RegistryValueKind.DWord);
                                }
                            }
                        }

                        foreach (var officeVersion in office.GetSubKeyNames())
                        {
                            using (var disabledItems = office.OpenSubKey(officeVersion + @"\" + application + @"\Resiliency\DisabledItems", true))
                            {
                                // Each item is a binary record holding the add-in's path in UTF-16.
                                foreach (var item in disabledItems?.GetValueNames() ?? new string[0])
                                {
                                    var record = disabledItems.GetValue(item) as byte[];
                                    if (record != null && IsProductName(Encoding.Unicode.GetString(record)))
                                        disabledItems.DeleteValue(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        static bool IsProductName(string name)
        {
            return name.IndexOf(AddinNameMark, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion Protection
    }
}
