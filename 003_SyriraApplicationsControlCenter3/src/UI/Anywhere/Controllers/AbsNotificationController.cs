namespace Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers
{
    using Syrira.Applications.ControlCenter3.UI.UI.Notifications;

    /// <summary>
    /// A controller attached to one notification window. The window calls the three wiring
    /// methods at the points of its life that their names give, as the main window does for its
    /// controllers.
    /// </summary>
    internal abstract class AbsNotificationController
    {
        internal NotificationWindow W { get; set; }

        /// <summary>
        /// The main window the notification leads back to; its tabs are selected from here.
        /// </summary>
        internal MainWindow Main { get; set; }

        internal abstract void WireOnInitialization();

        internal abstract void WireOnLoaded();

        internal abstract void WireOnClosed();
    }
}
