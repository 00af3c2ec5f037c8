/*
 * Shows an "all set" system notification after installation or upgrade and, in some cases,
 * launches an application while a progress bar fills. WireOnLoaded resets the bar and branches on
 * the configured edition. Basic launches TelneRen through the executable launcher; any other
 * edition launches the Word adapter executable, and only if that file exists. On an upgrade, or
 * when the Word executable is missing, only the messages change and the notification stays open.
 * Otherwise a thread-pool loop fills the bar, starts the application halfway, brings its window
 * forward and finally closes the notification.
 */
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_YourAllSetPostInstallation
{
    internal class Notification_YourAllSet_Controller : AbsNotificationController
    {
        /// <summary>
        /// Win32 call used to bring the launched application's main window in front once it is
        /// ready for input.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        internal override void WireOnInitialization()
        {
            W.SetNoficationType(NotificationType.SystemNotification);
            W.SetActiveStackPanel(W.YourAllSet_EntireStackPanel);
        }
        internal override void WireOnLoaded()
        {
            W.YourAllSet_StartingProgressBar.Value = 0;
            // Only Basic takes the TelneRen path; every other edition value goes to the premium
            // path.
            if (ConfigManager.Instance.Edition == SyriraEditionType.Basic)
            {
                WireSyriraBasicBehaviour();
            }
            else
            {
                WireSyriraPremiumEditionBehaviour();
            }
        }
        private void WireSyriraBasicBehaviour()
        {
            // Captured by the worker lambda; it makes the launch happen once, although the i > 50
            // test holds for every later step.
            bool started_telneren = false;

            if (SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario == PostInstallationScenario.Upgrade)
            {
                W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Collapsed;
                W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Visible;
                W.YourAllSet_StartingAppStackPanel.Visibility = Visibility.Hidden;
                return;
            }
            else //fresh install
            {
                W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Visible;
                W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Collapsed;
                W.YourAllSet_StartingApplication.Text = "Starting Telneren...";
            }

            // Runs on a thread-pool thread so the 70 ms sleeps and the wait on the launched
            // process do not block the UI thread; each control update goes through
            // CrossThreadExecute.
            ThreadPool.QueueUserWorkItem(((state) =>
            {
                W.CrossThreadExecute(() =>
                {
                    W.YourAllSet_StartingProgressBar.Value = 0;
                });

                // 100 steps of 70 ms take about 7 seconds in total, and up to 3 more while the
                // launched window appears. The launch happens at step 51, roughly 3.5 seconds in.
                for (int i = 1; i <= 100; i++)
                {
                    // First true at i = 51; the flag then keeps steps 52 to 100 from launching
                    // again.
                    if (i > 50 && started_telneren == false)
                    {
                        try
                        {
                            // Disposing the Process object only releases its handle and leaves the
                            // launched application running; a null result skips the wait.
                            using (var process = SyriraExecutableLauncher.Instance.LaunchTelneRen())
                            {
                                if (process != null)
                                {
                                    // The main window exists once the process first waits for input.
                                    process.WaitForInputIdle(3000);
                                    SetForegroundWindow(process.MainWindowHandle);
                                }
                            }
                        }
                        catch { }

                        // Set after the try, so a launch that throws is swallowed and not retried
                        // on later steps.
                        started_telneren = true;
                    }

                    W.CrossThreadExecute(() =>
                    {
                        W.YourAllSet_StartingProgressBar.Value = i;
                    });
                    ;
                    Thread.Sleep(70);
                }

                W.CrossThreadExecute(() =>
                {
                    // Queued after step 100, so on this path the notification closes whether the
                    // launch worked or not.
                    W.Close();
                });
            }));
        }
        private void WireSyriraPremiumEditionBehaviour()
        {
            // The path is resolved before the existence check; a missing file means no launch and
            // no progress loop, only the install or upgrade message.
            string wordExecutablePath = G3_OfficeMetadataUtility.GetOfficeAdapterExecutablePath(AdapterName.Word);

            if (wordExecutablePath.IsFileExists() == false)
            {
                W.YourAllSet_StartingAppStackPanel.Visibility = Visibility.Hidden;

                // Here only an explicit FreshInstall shows the fresh message, while the branch
                // below and the Basic path test for Upgrade, so any other scenario value counts as
                // fresh there.
                if (SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario == PostInstallationScenario.FreshInstall)
                {
                    W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Visible;
                    W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Collapsed;
                    W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Visible;
                }
            }
            else
            {

                bool startedMicrosoftWord = false;

                if (SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario == PostInstallationScenario.Upgrade)
                {
                    W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Collapsed;
                    W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Visible;
                    W.YourAllSet_StartingAppStackPanel.Visibility = Visibility.Hidden;
                    return;
                }
                else
                {
                    W.YourAllSet_FreshInstallMessage.Visibility = Visibility.Visible;
                    W.YourAllSet_PostUpgradeMessage.Visibility = Visibility.Collapsed;
                }

                ThreadPool.QueueUserWorkItem(((state) =>
                {
                    W.CrossThreadExecute(() =>
                    {
                        W.YourAllSet_StartingProgressBar.Value = 0;
                    });

                    for (int i = 1; i <= 100; i++)
                    {
                        if (i > 50 && startedMicrosoftWord == false)
                        {
                            try
                            {
                                // Process.Start can return null when no new process is started;
                                // the null check then skips the wait and the loop goes on.
                                using (var process = Process.Start(wordExecutablePath, "/w"))
                                {
                                    if (process != null)
                                    {
                                        process.WaitForInputIdle(3000);
                                        SetForegroundWindow(process.MainWindowHandle);
                                    }
                                }
                            }
                            catch { }

                            // Set even after a failed start, so Word is attempted only once per
                            // loop.
                            startedMicrosoftWord = true;
                        }

                        W.CrossThreadExecute(() =>
                        {
                            W.YourAllSet_StartingProgressBar.Value = i;
                        });
                        ;
                        Thread.Sleep(70);
                    }

                    W.CrossThreadExecute(() =>
                    {
                        W.Close();
                    });
                }));
            }
        }
        internal override void WireOnClosed()
        {
            //No-op
        }
    }
}
