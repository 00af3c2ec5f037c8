using System;
using System.Windows;
using System.Windows.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SmartWindowMinimizedLoader
    {
        /// <summary>
        /// Call before the window's Show: the window is still shown, minimized and out of the
        /// taskbar, so it loads and its Loaded handlers wire the tray icon; right after loading it
        /// is hidden, leaving only the tray icon. It stays minimized while hidden; BringToFront
        /// shows it and restores it to normal.
        /// </summary>
        public static void LoadWindowAsMinimizedToTray(Window window)
        {
            var showInTaskbar = window.ShowInTaskbar;
            window.ShowInTaskbar = false;
            window.WindowState = WindowState.Minimized;
            RoutedEventHandler onLoaded = null;
            onLoaded = (sender, args) =>
            {
                window.Loaded -= onLoaded;
                // Queued, so every other Loaded handler runs before the window is hidden.
                window.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    window.Hide();
                    window.ShowInTaskbar = showInTaskbar;
                }));
            };
            window.Loaded += onLoaded;
        }
    }
}
