using System;
using System.Collections.Generic;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    /// <summary>
    /// Runs each registered task's action every interval on a pool thread, from Start to Shutdown.
    /// A task registered before Start waits for it; one registered after starts at once.
    /// </summary>
    public class BackgroundTasksManager
    {
        public static volatile BackgroundTasksManager Instance = new BackgroundTasksManager();

        private readonly object tasksLock = new object();
        private readonly Dictionary<ControlCenterTask, Timer> tasks = new Dictionary<ControlCenterTask, Timer>();
        private bool isStarted;

        private BackgroundTasksManager()
        {
        }

        public void Start()
        {
            lock (tasksLock)
            {
                isStarted = true;
                foreach (var task in new List<ControlCenterTask>(tasks.Keys))
                    tasks[task] = ScheduleTask(task);
            }
        }

        public void Shutdown()
        {
            lock (tasksLock)
            {
                isStarted = false;
                foreach (var timer in tasks.Values)
                    timer?.Dispose();
                tasks.Clear();
            }
        }

        public void RegisterTask(ControlCenterTask task)
        {
            lock (tasksLock)
            {
                if (tasks.ContainsKey(task))
                    return;
                tasks[task] = isStarted ? ScheduleTask(task) : null;
            }
        }

        /// <summary>
        /// The first run comes after one interval, since whoever registers a task has just done the work.
        /// A failing run is dropped so the next one still comes.
        /// </summary>
        private static Timer ScheduleTask(ControlCenterTask task)
        {
            return new Timer(_ =>
            {
                try
                {
                    task.Action();
                }
                catch (Exception)
                {
                }
            }, null, task.Interval, task.Interval);
        }
    }
}
