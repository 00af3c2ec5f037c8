namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// The visual category of a notification; it also tells which of the three main notification
    /// switches of the preferences governs it.
    /// </summary>
    public enum NotificationType
    {
        System,
        SystemNotification,
        ChromeExtensionUpdated,
        Feature,
        TimeAward,
        InviteAward,
        Top10RankPromotion,
    }
}
