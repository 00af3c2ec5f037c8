/*
 * Handles a signal-file request for offline license activation. When the signals watcher raises
 * the request, the handler deletes the signal. It then marshals to the window's thread and, inside
 * SafeCodeRunner, disables online activation on both license activation windows and tells the
 * user. Only initialization wires anything; the loaded and closed hooks are empty.
 */
using System.Windows;

using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers._Modules_._12_OfflineActivationHandler
{
	internal class OfflineActivation_Main_Controller : AbsMainWindowController
	{
		internal override void WireOnInitialization()
		{
			SignalsFileSystemWatcher.Instance.RequestedOfflineLicenseActivation += () =>
			{
				CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestOfflineActivation);

				W.CrossThreadExecute(() =>
				{
					SafeCodeRunner.Run(() =>
					{
	                    // Both flags are set on the window classes, so either activation window
	                    // opened later skips online activation.
	                    LicenseKey_LicenseActivationWindow.OnlineActivationDisabled = true;
	                    NineDigit_LicenseActivationWindow.OnlineActivationDisabled = true;
	                    InfoDialogWindow.Info("Offline activation is now enabled");
					});
				});
			};
		}

		internal override void WireOnLoaded() { }

		internal override void WireOnClosed() { }
	}
}
