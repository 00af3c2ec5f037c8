/*
 * Whenever the scheduler manager raises a notification by name, passes the main window and that
 * name to NotificationWindow.ShowNotification, routed through CrossThreadExecute because it
 * creates UI.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers._06_Notifications
{
    using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
    using Syrira.Applications.ControlCenter3.UI.UI.Notifications;
    using Syrira.Infra.PortableLibrary.GraphicsExtensions;

    internal class Notifications_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            Notifications_Scheduler_Manager.Instance.PresentNotificationEvent += (name) => W.CrossThreadExecute(() => NotificationWindow.ShowNotification(W, name));
        }

        internal override void WireOnClosed()
        {
        }
    }
}
