namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// One value per kind of notification the Control Center shows.
    /// </summary>
    public enum NotificationName
    {
        /// <summary>
        /// These values key the per-kind state kept on disk, so renaming or reordering them may
        /// detach a kind from what was stored for it.
        /// </summary>
        YourAllSet,
        PersonalizingExperience,
        LicenseAlmostExpired,
        BusinessEdition_License_Expired,
        OfferSoundWhenLowActivity,
        GmailConflictWarning,
        WindowsDisplayScalingMismatch,
        NewSyriraVersionAvailable,
        ChromeExtensionMissing,
        ChromeExtensionRequiresRefresh,
        ChromeExtensionUpdated,
        FromBasicToProfessional,
        L4B_RankPromotion,
        L4B_NewSharedCategories,
        InviteOffering,
        InviteEarnedMoreDays,
        PersonalTimeAward,
    }
}
