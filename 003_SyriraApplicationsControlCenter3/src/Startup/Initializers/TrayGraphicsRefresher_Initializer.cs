using System;
using System.Runtime.InteropServices;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Initializers
{
	/// <summary>
	/// A copy of the Control Center that ended without removing its tray icon leaves a dead icon
	/// behind until the mouse passes over it. Before this copy adds its own icon, the pointer's
	/// passage is simulated over the whole notification area, in the taskbar and in its overflow
	/// panel, so the taskbar drops the icons of processes that are gone.
	/// </summary>
	internal class TrayGraphicsRefresher_Initializer
	{
		#region Fields

		internal static volatile TrayGraphicsRefresher_Initializer Instance = new TrayGraphicsRefresher_Initializer();

		private const UInt32 WM_MOUSEMOVE = 0x0200;

		#endregion

		#region Win32

		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			public Int32 Left, Top, Right, Bottom;
		}

		[DllImport("user32.dll")]
		private static extern IntPtr FindWindow(String className, String windowName);

		[DllImport("user32.dll")]
		private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, String className, String windowName);

		[DllImport("user32.dll")]
		private static extern Boolean GetClientRect(IntPtr window, out RECT rect);

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr window, UInt32 message, IntPtr wParam, IntPtr lParam);

		#endregion

		#region Construction

		private TrayGraphicsRefresher_Initializer() { }

		#endregion

		#region Internal Methods

		internal void Initialize()
		{
			// A shell without these windows gives null handles, and there is nothing to refresh.
			var notificationArea = FindWindowEx(FindWindowEx(FindWindow("Shell_TrayWnd", null), IntPtr.Zero, "TrayNotifyWnd", null), IntPtr.Zero, "SysPager", null);
			MovePointerOverIcons(FindWindowEx(notificationArea, IntPtr.Zero, "ToolbarWindow32", null));

			var overflowPanel = FindWindow("NotifyIconOverflowWindow", null);
			MovePointerOverIcons(FindWindowEx(overflowPanel, IntPtr.Zero, "ToolbarWindow32", null));
		}

		#endregion

		#region Private Methods

		private static void MovePointerOverIcons(IntPtr toolbar)
		{
			if (toolbar == IntPtr.Zero || !GetClientRect(toolbar, out RECT area)) return;

			for (Int32 x = 0; x < area.Right; x += 5)
			{
				for (Int32 y = 0; y < area.Bottom; y += 5)
				{
					SendMessage(toolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) + x));
				}
			}
		}

		#endregion
	}
}
