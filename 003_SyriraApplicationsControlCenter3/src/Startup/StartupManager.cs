/*
 * Runs the UI application's startup sequence through one shared instance. Start stores the App and
 * startup arguments, runs the initializers, then checks the startup conditions and returns without
 * creating a window if any check fails. After the checks pass, it syncs post-installation
 * configuration, initializes languages and builds the main window, whose closing shuts the
 * application down. The window is loaded minimized to the tray when the command line asks for it,
 * or when the product is activated after an upgrade from trial, in which case a notification is
 * also shown.
 */
using H.NotifyIcon;
using Syrira.Adapter.CentralWcfConnector.Utilities;
using Syrira.Applications.ControlCenter3.Core.Managers.Activation;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Startup.Conditions;
using Syrira.Applications.ControlCenter3.UI.Startup.Initializers;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications;
using Syrira.Infra.CommonExtensions;
using System.Windows;


namespace Syrira.Applications.ControlCenter3.UI.Startup
{
	public class StartupManager
	{
		#region Members

		private App Application
		{
			get;
			set;
		}

		private StartupEventArgs StartupEventArgs
		{
			get;
			set;
		}

		#endregion Members

		#region Singletone

		private StartupManager()
		{
		}

		/// <summary>
		/// Created when the type is first used; the private constructor keeps this as the only
		/// instance.
		/// </summary>
		public static volatile StartupManager Instance = new StartupManager();


		#endregion Singletone

		#region Public interface

		public void Start(App app, StartupEventArgs startupEventArgs)
		{
			// Initialize the startup manager
			this.Application = app;
			this.StartupEventArgs = startupEventArgs;
			// Must run before the checks and before ShouldStartMinimized is read, because it
			// parses the command-line arguments that both depend on.
			this.Initialize();

			// Make sure it is okay to start the app

			if (!this.AreStartupConditionsValid())
			{
				return;
			}

			SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();
			DetectedLanguages_Initializer.Instance.Initialize();

			// Create and prepare the main window
			var mainWindow = new MainWindow
			{
				Application = app
			};

			// Closing the main window ends the whole application, not just the window.
			mainWindow.Closed += (sender, args) =>
			{
				this.Application.Shutdown();
			};

			if (CommandLineArguments_Initializer.Instance.ShouldStartMinimized)
			{
				SmartWindowMinimizedLoader.LoadWindowAsMinimizedToTray(mainWindow);
			}
			else if (SyriraSetupManager.Instance.IsSyriraActivated() && SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario == PostInstallationScenario.UpgradeFromTrial)
			{
				SmartWindowMinimizedLoader.LoadWindowAsMinimizedToTray(mainWindow);
				NotificationWindow.System_YourAllSet(mainWindow);
			}

			// Reached in every branch, so the window is shown even after a minimized loader has
			// run.
			mainWindow.Show();
		}

		#endregion Public interface

		#region Helpers

		private void Initialize()
		{
			ServerCertificate_Initializer.Instance.Initialize();
			MaxConnectionLimit_Initializer.Instance.Initialize();
			TrayGraphicsRefresher_Initializer.Instance.Initialize();

			ControlCenterFileSystemManager.Instance.Initialize();
			CommandLineArguments_Initializer.Instance.Initialize(this.Application, this.StartupEventArgs);

			// The license is queued only when a file path has content and another instance is
			// already running; this instance then stops at the running-instance check in
			// AreStartupConditionsValid.
			if (CommandLineArguments_Initializer.Instance.LicenseFileToImport.WithStringContent() && ControlCenterAlreadyRunning_Condition.Instance.IsControlCenterAlreadyRunning(this.Application))
			{
				L4C_AutoLicenseImportManager.Instance.MarkLicenseForImport(CommandLineArguments_Initializer.Instance.LicenseFileToImport);
			}
		}

		private bool AreStartupConditionsValid()
		{
			// The checks stop at the first failure, so the roaming path update runs only when all
			// three pass.
			if (CentralServiceIsRunning_Condition.Instance.IsCentralServiceNotRunning(this.Application))
			{
				return false;
			}

			if (ControlCenterAlreadyRunning_Condition.Instance.IsControlCenterAlreadyRunning(this.Application))
			{
				return false;
			}

			if (!IsSyriraServiceRespondToMessages_Condition.Instance.IsSyriraServiceRespondToMessages(this.Application))
			{
				return false;
			}

			SyriraRoamingMigrationServices.Instance.UpdateCentralWithUserPathIfNeeded(allowServerUpgrade: false);

			return true;
		}

		#endregion Helpers
	}
}
