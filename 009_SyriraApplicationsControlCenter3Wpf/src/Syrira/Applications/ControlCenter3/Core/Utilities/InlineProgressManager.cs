using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Shows that a button's work is running: while it runs on a pool thread the button takes no
    /// clicks and its text reads the progress text with a growing row of dots; afterwards the
    /// button gets back the text and state it had.
    /// </summary>
    public class InlineProgressManager
    {
        #region Properties

        Window Window { get; set; }

        Button Button { get; set; }

        TextBlock ButtonTextBlock { get; set; }

        /// <summary>
        /// The text shown while the work runs, before the dots.
        /// </summary>
        string ProgressText { get; set; }

        #endregion Properties

        private InlineProgressManager()
        {
        }

        public static InlineProgressManager Create(Window window, Button button, TextBlock buttonTextBlock, string originalButtonText)
        {
            return new InlineProgressManager
            {
                Window = window,
                Button = button,
                ButtonTextBlock = buttonTextBlock,
                ProgressText = originalButtonText
            };
        }

        /// <summary>
        /// Call on the UI thread; returns at once and runs the work on the thread pool.
        /// </summary>
        public void ThreadPoolExecute(Action work)
        {
            var textBefore = ButtonTextBlock.Text;
            var dots = 0;
            Button.IsHitTestVisible = false;
            ButtonTextBlock.Text = ProgressText;
            // This constructor starts the timer.
            var timer = new DispatcherTimer(TimeSpan.FromSeconds(0.5), DispatcherPriority.Normal, (sender, args) =>
            {
                dots = (dots + 1) % 4;
                ButtonTextBlock.Text = ProgressText + new string('.', dots);
            }, Window.Dispatcher);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    work();
                }
                finally
                {
                    Window.CrossThreadExecute(() =>
                    {
                        timer.Stop();
                        ButtonTextBlock.Text = textBefore;
                        Button.IsHitTestVisible = true;
                    });
                }
            });
        }
    }
}
