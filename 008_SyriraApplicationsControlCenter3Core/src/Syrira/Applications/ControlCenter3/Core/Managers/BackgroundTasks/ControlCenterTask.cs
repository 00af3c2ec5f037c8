using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    public enum ControlCenterTaskName
    {
        LanguagesChangeTask,
    }

    /// <summary>
    /// Work the background tasks manager runs every Interval.
    /// </summary>
    public class ControlCenterTask
    {
        public ControlCenterTaskName TaskName { get; set; }
        public Action Action { get; set; }
        public TimeSpan Interval { get; set; }
    }
}
