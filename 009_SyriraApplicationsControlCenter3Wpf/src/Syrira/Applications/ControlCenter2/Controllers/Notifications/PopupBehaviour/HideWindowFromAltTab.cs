using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Syrira.Applications.ControlCenter2.Controllers.Notifications.PopupBehaviour
{
    public static class HideWindowFromAltTab
    {
        #region Win32

        const int GWL_EXSTYLE = -20;
        const int WS_EX_TOOLWINDOW = 0x00000080;
        const int WS_EX_APPWINDOW = 0x00040000;

        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        #endregion Win32

        /// <summary>
        /// Marks the window as a tool window, which Alt+Tab and the taskbar don't list. Callers
        /// call it from the constructor, before the window has a handle, so the handle is created
        /// here rather than waiting for the window to be shown.
        /// </summary>
        public static void HideFromAppearInAltTabUsingWin32Api(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).EnsureHandle();
            int extendedStyle = GetWindowLong(handle, GWL_EXSTYLE);
            SetWindowLong(handle, GWL_EXSTYLE, (extendedStyle | WS_EX_TOOLWINDOW) & ~WS_EX_APPWINDOW);
        }
    }
}
