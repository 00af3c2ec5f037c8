using System;
using System.ServiceProcess;

using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Conditions
{
	/// <summary>
	/// The Control Center only shows and edits what the central service holds, so it does not start
	/// without it.
	/// </summary>
	internal class CentralServiceIsRunning_Condition
	{
		#region Fields

		internal static volatile CentralServiceIsRunning_Condition Instance = new CentralServiceIsRunning_Condition();

		/// <summary>
		/// The name the central service's installer gives the Windows service.
		/// </summary>
		private const String CentralServiceName = "Syrira Service";

		#endregion

		#region Construction

		private CentralServiceIsRunning_Condition() { }

		#endregion

		#region Internal Methods

		/// <summary>
		/// True refuses the start: the user is told why and the application shuts down.
		/// </summary>
		internal Boolean IsCentralServiceNotRunning(App app)
		{
			if (IsCentralServiceRunning()) return false;

			InfoDialogWindow.Info("The Syrira service is not running. Start the \"" + CentralServiceName + "\" service and open Syrira again.");
			app.Shutdown();
			return true;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A service that is not installed throws on its status, and counts as not running.
		/// </summary>
		private static Boolean IsCentralServiceRunning()
		{
			try
			{
				using (var service = new ServiceController(CentralServiceName))
				{
					return service.Status == ServiceControllerStatus.Running;
				}
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		#endregion
	}
}
