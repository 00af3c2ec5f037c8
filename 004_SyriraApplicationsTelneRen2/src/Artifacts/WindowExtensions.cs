/*
 * Extension methods for WPF windows: one shows, restores and focuses a window on its UI thread,
 * and two attach handlers that dim the border while the window is inactive or close it on Escape
 * or Enter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrira.Applications.TelneRen2.Artifacts
{
	public static class WindowExtensions
	{
		public static void BringToFront(this Window window)
		{
			// Queued with BeginInvoke, so callers on any thread are accepted and the work runs
			// later.
			window.Dispatcher.BeginInvoke(new Action(() =>
				{
					if (!window.IsVisible)
					{
						window.Show();
					}
					if (window.WindowState == WindowState.Minimized)
					{
						window.WindowState = WindowState.Normal;
					}

					window.Activate();
					// Toggling Topmost lifts the window above others without leaving it pinned.
					window.Topmost = true;
					window.Topmost = false;
					window.Focus();
				}
			));
		}


		public static void UpdateWindowBordersBasedOnActivation(this Window window)
		{
			// Captured once here, so each later activation restores this brush.
			Brush originalBrush = window.BorderBrush;
			window.Deactivated += (sender, eventArgs) =>
			{
				window.BorderBrush = new SolidColorBrush(Color.FromArgb(128, 99, 99, 99));
			};
			window.Activated += (sender, eventArgs) =>
			{
				window.BorderBrush = originalBrush;
			};
		}


		public static void CloseWindowBasedOnPressingTriggerKeys(this Window window, bool escape = true, bool enter = true)
		{
			window.PreviewKeyDown += (_, eventArgs) =>
			{
				if (escape && eventArgs.Key == Key.Escape)
				{
					window.Close();
					// Each key closes the window only if its flag is true.
					return;
				}
				if (enter && eventArgs.Key == Key.Return)
				{
					window.Close();
				}
			};
		}
	}
}
