namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// What is left of the nine-digit activation window: nothing opens it (the activation key
    /// chooser offers the lifetime key and the invite code), so only its flag stays.
    /// </summary>
    public static class NineDigit_LicenseActivationWindow
    {
        /// <summary>
        /// Set for the rest of the run when a second copy of the Control Center asks for offline
        /// activation.
        /// </summary>
        public static bool OnlineActivationDisabled { get; set; }
    }
}
