/*
 * Reads the startup arguments into one shared instance. "/s" asks for a minimized start, and an
 * argument ending in ".l4c" is kept as a license file to import. Three switches instead create a
 * cross-app signal and shut the app down. Arguments are read in order, and the first signalling
 * switch ends the loop.
 */
using System;
using System.Linq;
using System.Windows;

using Syrira.Applications.ControlCenter3.UI.Startup.Conditions;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using Syrira.Adapter.CentralWcfConnector.Clients;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Initializers
{
	internal class CommandLineArguments_Initializer
	{
		#region Fields

		internal static volatile CommandLineArguments_Initializer Instance = new CommandLineArguments_Initializer();

		#endregion

		#region Construction

        private CommandLineArguments_Initializer() { }

		#endregion

		#region Internal Properties

		internal Boolean ShouldStartMinimized { get; set; }

		internal String LicenseFileToImport { get; set; } = null;

		#endregion

		#region Internal Methods

		internal void Initialize(App app, StartupEventArgs e)
		{
            // With no arguments this returns before ShouldStartMinimized is reset, so the property
            // keeps its earlier value.
            if (e.Args.IsNullOrEmpty()) return;

            ShouldStartMinimized = false;

			foreach (var arg in e.Args)
			{
				if (arg.IgnoreCaseEquals("/s")) ShouldStartMinimized = true;
				if (HandleSignallingArguments(app, arg)) return;
                // This check is case-sensitive, and a later ".l4c" argument replaces an earlier
                // one.
                if (arg.EndsWith(".l4c") == true) LicenseFileToImport = arg;
			}
		}

		#endregion

		#region Private methods

		private static Boolean HandleSignallingArguments(App app, String arg)
		{
			if (arg.IgnoreCaseEquals("/u_backup"))
			{
				CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation);
				app.Shutdown();
				return true;
			}

            // Because && short-circuits, the WCF version lookup runs only while another instance
            // is running and the argument starts with a lowercase "/offline".
            if (ControlCenterAlreadyRunning_Condition.Instance.IsControlCenterAlreadyRunning(app) == true && arg.StartsWith("/offline") == true && arg.IgnoreCaseEquals("/offline_{0}".SafeFormat(GetOfflineActivationCode())))
			{
				CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestOfflineActivation);
				app.Shutdown();
				return true;
			}


			if (arg.IgnoreCaseEquals("/u_deactivate"))
			{
				CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation);
                app.Shutdown();
                return true;
			}

			return false;
		}

		private static Int32 GetOfflineActivationCode()
		{
			// The version is scaled by 100 and squared, and the digits of its string are reversed
			// and hashed; Math.Abs drops any minus sign.
			var version = AdapterPeripheralsWcfClient.Instance.GetVersionInformation().Syrira_VersionNumber * 100d;
			return Math.Abs(new String((version * version).ToString().Reverse().ToArray()).ToDeterministicHash());
		}

        #endregion
	}
}
