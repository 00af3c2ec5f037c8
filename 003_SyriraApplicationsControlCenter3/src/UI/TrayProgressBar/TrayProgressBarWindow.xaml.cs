using System;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.TrayProgressBar
{
    /// <summary>
    /// A small bar above the tray that shows the progress of the background work. Progress comes
    /// from the workers' threads, so each call goes through the window's own dispatcher.
    /// </summary>
    public partial class TrayProgressBarWindow : Window
    {
        public TrayProgressBarWindow()
        {
            InitializeComponent();
            this.SizeChanged += (sender, args) =>
            {
                this.Left = SystemParameters.WorkArea.Right - this.ActualWidth - 10;
                this.Top = SystemParameters.WorkArea.Bottom - this.ActualHeight - 10;
            };
        }

        /// <summary>
        /// Shows the window if it is hidden.
        /// </summary>
        public void SetProgress(double percentage, string label)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ProgressBar.Value = percentage;
                ProgressLabelTextBlock.Text = label;
                if (!IsVisible) Show();
            }));
        }

        public void HideIfNotHided()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsVisible) Hide();
            }));
        }
    }
}
