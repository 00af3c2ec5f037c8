using Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Data.ConfigurationDB.CustomMade;
using System;
using System.Threading;
using Xunit;

namespace Syrira.Tests.ControlCenterState
{
    public class SignalsAndBackgroundTasksTests
    {
        public SignalsAndBackgroundTasksTests()
        {
            Assert.NotNull(TestDataFolder.Root);
        }

        /// <summary>
        /// A second process asks for offline activation by a signal file; the running one hears it
        /// once, deletes it as its controller does, and hears the same request made again.
        /// </summary>
        [Fact]
        public void SignalWrittenByAnotherProcessRaisesItsEvent()
        {
            ControlCenterFileSystemManager.Instance.Initialize();
            int requests = 0;
            // An auto-reset event clears after each wait, so the second wait needs a second
            // raising.
            var heard = new AutoResetEvent(false);
            Action handler = () =>
            {
                Interlocked.Increment(ref requests);
                // The signal file is deleted in the handler, so the next request creates a new
                // file the watcher sees again.
                CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestOfflineActivation);
                heard.Set();
            };
            SignalsFileSystemWatcher.Instance.RequestedOfflineLicenseActivation += handler;
            SignalsFileSystemWatcher.Instance.Start();
            try
            {
                CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestOfflineActivation);
                Assert.True(heard.WaitOne(TimeSpan.FromSeconds(10)));
                CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestOfflineActivation);
                Assert.True(heard.WaitOne(TimeSpan.FromSeconds(10)));
                // The pause lets a duplicate event for one file be counted before checking for
                // exactly 2.
                Thread.Sleep(500);
                Assert.Equal(2, requests);
            }
            finally
            {
                // The watcher is stopped before unsubscribing, so no event arrives half-removed.
                SignalsFileSystemWatcher.Instance.Shutdown();
                SignalsFileSystemWatcher.Instance.RequestedOfflineLicenseActivation -= handler;
            }
        }

        /// <summary>
        /// A task registered before the start waits for it, runs every interval, and stops with the shutdown.
        /// </summary>
        [Fact]
        public void RegisteredTaskRunsEveryIntervalBetweenStartAndShutdown()
        {
            int runs = 0;
            var ranTwice = new ManualResetEventSlim();
            BackgroundTasksManager.Instance.RegisterTask(new ControlCenterTask()
            {
                TaskName = ControlCenterTaskName.LanguagesChangeTask,
                Interval = TimeSpan.FromMilliseconds(100),
                Action = () => { if (Interlocked.Increment(ref runs) == 2) ranTwice.Set(); },
            });
            // Three intervals pass with no run, because the task waits for Start.
            Thread.Sleep(300);
            Assert.Equal(0, runs);

            BackgroundTasksManager.Instance.Start();
            Assert.True(ranTwice.Wait(TimeSpan.FromSeconds(10)));
            BackgroundTasksManager.Instance.Shutdown();
            // This lets a run already underway finish before the count is taken.
            Thread.Sleep(200);
            var runsAtShutdown = runs;
            // Four more intervals pass, and none may run after Shutdown.
            Thread.Sleep(400);
            Assert.Equal(runsAtShutdown, runs);
        }
    }
}
