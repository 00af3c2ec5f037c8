using System;
using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query
{
    public enum LicenseActivationKind
    {
        SerialKey,
        NineDigitCode,
        InviteCode
    }

    /// <summary>
    /// What the licence windows learn from an activation: whether it was granted, and if not, why.
    /// </summary>
    public class LicenseActivationResult
    {
        public bool IsActivated { get; set; }
        public bool IsKeyAlreadyInUse { get; set; }
        public string Reason { get; set; }

        internal LicenseActivationResult(LicensingServerAnswer answer)
        {
            IsActivated = answer != null && answer.Granted;
            IsKeyAlreadyInUse = answer != null && answer.KeyAlreadyInUse;
            Reason = answer != null ? answer.Reason : SyriraLicensingManager.Instance.LastRefusalReason;
        }
    }

    internal class LicensingServerRequest
    {
        public string DeviceId { get; set; }
        public string Edition { get; set; }
        public string ActivationKind { get; set; }
        public string Key { get; set; }
        public List<string> ImportedLicenseFiles { get; set; }
    }

    /// <summary>
    /// The licence server's answer: a refusal with its reason, or the licence it grants.
    /// </summary>
    internal class LicensingServerAnswer
    {
        public bool Granted { get; set; }
        public bool KeyAlreadyInUse { get; set; }
        public string Reason { get; set; }
        public string Licensee { get; set; }
        public bool IsTrial { get; set; }
        public bool IsPerpetual { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int AllowedDevices { get; set; }
    }
}
