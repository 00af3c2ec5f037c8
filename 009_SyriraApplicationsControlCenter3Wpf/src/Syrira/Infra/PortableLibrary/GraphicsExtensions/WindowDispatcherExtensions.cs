using System;
using System.Windows;

namespace Syrira.Infra.PortableLibrary.GraphicsExtensions
{
    public static class WindowDispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the element's UI thread and returns when it is done: directly when
        /// the caller is already on that thread, so nested calls don't wait on themselves.
        /// </summary>
        public static void CrossThreadExecute(this UIElement element, Action action)
        {
            if (element.Dispatcher.CheckAccess())
            {
                action();
                return;
            }
            element.Dispatcher.Invoke(action);
        }
    }
}
