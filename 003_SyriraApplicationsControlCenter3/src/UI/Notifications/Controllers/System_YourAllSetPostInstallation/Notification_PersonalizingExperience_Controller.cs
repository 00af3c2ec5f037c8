/*
 * Shows a system notification with a progress bar that fills from 0 to 100 on a timer and then
 * closes itself. The bar advances by elapsed time alone.
 */
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_YourAllSetPostInstallation
{
    internal class Notification_PersonalizingExperience_Controller : AbsNotificationController
    {
         internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.System);
            W.SetActiveStackPanel(W.PersonalizingExperience_EntireStackPanel);
        }

        internal override void WireOnLoaded()
        {
            W.PersonalizingExperience_ProgressBar.Value = 0;
            WireBehaviour();
        }

        private void WireBehaviour()
        {
            // The loop runs on a pool thread so that Thread.Sleep does not block the UI thread;
            // each control change is wrapped in CrossThreadExecute.
            ThreadPool.QueueUserWorkItem(state =>
            {
                W.CrossThreadExecute(() =>
               {
                   W.PersonalizingExperience_ProgressBar.Value = 0;
               });

                const int Max = 100;
                for (int i = 1; i <= Max; i++)
                {
                    W.CrossThreadExecute(() =>
                    {
                        W.PersonalizingExperience_ProgressBar.Value = i;
                    });
                    // 100 steps of 200 ms each make the bar take about 20 seconds before the
                    // notification closes.
                    Thread.Sleep(200);
                }

                W.CrossThreadExecute(() =>
                {
                    W.Close();
                });
            });
        }

        internal override void WireOnClosed()
        {
        }
    }
}
