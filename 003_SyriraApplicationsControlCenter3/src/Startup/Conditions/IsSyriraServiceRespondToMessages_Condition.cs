using System;

using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Conditions
{
	/// <summary>
	/// A running service may still be starting or stuck; the Control Center starts only when the
	/// service answers a call.
	/// </summary>
	internal class IsSyriraServiceRespondToMessages_Condition
	{
		#region Fields

		internal static volatile IsSyriraServiceRespondToMessages_Condition Instance = new IsSyriraServiceRespondToMessages_Condition();

		#endregion

		#region Construction

		private IsSyriraServiceRespondToMessages_Condition() { }

		#endregion

		#region Internal Methods

		/// <summary>
		/// False refuses the start: the user is told why and the application shuts down.
		/// </summary>
		internal Boolean IsSyriraServiceRespondToMessages(App app)
		{
			if (DoesCentralServiceAnswer()) return true;

			InfoDialogWindow.Info("The Syrira service does not respond. Restart the service and open Syrira again.");
			app.Shutdown();
			return false;
		}

		#endregion

		#region Private Methods

		private static Boolean DoesCentralServiceAnswer()
		{
			try
			{
				return AdapterPeripheralsWcfClient.Instance.GetVersionInformation() != null;
			}
			catch (Exception)
			{
				return false;
			}
		}

		#endregion
	}
}
