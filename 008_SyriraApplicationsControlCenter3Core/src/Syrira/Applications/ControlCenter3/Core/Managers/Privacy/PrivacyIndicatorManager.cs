using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonUtilities;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Privacy
{
    /// <summary>
    /// Keeps the privacy flag that the other Syrira components read without the Control Center's
    /// configuration: PrivacyPolicyAgreed.flag in the Privacy data folder, holding the agreed
    /// privacy-policy version, present only while the user has agreed to one.
    /// </summary>
    public class PrivacyIndicatorManager
    {
        public static volatile PrivacyIndicatorManager Instance = new PrivacyIndicatorManager();

        private PrivacyIndicatorManager()
        {
        }

        private static string PrivacyFlagPath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Privacy"), "PrivacyPolicyAgreed.flag");
        }

        public void EnsurePrivacyFlag()
        {
            var agreedVersion = ConfigManager.Instance.Master.Meta_LastAgreedPrivacyPolicyVersion;
            if (agreedVersion > 0)
                File.WriteAllText(PrivacyFlagPath(), agreedVersion.ToString());
            else
                File.Delete(PrivacyFlagPath());
        }
    }
}
