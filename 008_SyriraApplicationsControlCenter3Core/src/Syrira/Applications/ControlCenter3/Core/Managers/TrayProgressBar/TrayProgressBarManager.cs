using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar
{
    public class TrayProgressChangedArgs
    {
        /// <summary>
        /// From 0 to 100.
        /// </summary>
        public double ProgressPercentageValue { get; set; }
        public string ProgressLabelString { get; set; }
    }

    /// <summary>
    /// Where long work (the deep link, the uninstallation) reports its progress for the tray's
    /// progress bar. Between Start and Shutdown reports raise the events on the reporter's thread;
    /// outside it they are dropped, since no window shows them.
    /// </summary>
    public class TrayProgressBarManager
    {
        public static volatile TrayProgressBarManager Instance = new TrayProgressBarManager();

        private volatile bool isStarted;

        private TrayProgressBarManager()
        {
        }

        public event Action<TrayProgressChangedArgs> ProgressChanged;
        public event Action ProgressCompleted;

        public void Start()
        {
            isStarted = true;
        }

        public void Shutdown()
        {
            isStarted = false;
        }

        public void ReportProgress(double progressPercentageValue, string progressLabelString)
        {
            if (isStarted)
                ProgressChanged?.Invoke(new TrayProgressChangedArgs() { ProgressPercentageValue = progressPercentageValue, ProgressLabelString = progressLabelString });
        }

        public void ReportCompleted()
        {
            if (isStarted)
                ProgressCompleted?.Invoke();
        }
    }
}
