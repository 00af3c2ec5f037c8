using System;
using System.Threading;

using Syrira.Data.ConfigurationDB.CustomMade;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Conditions
{
	/// <summary>
	/// One Control Center per user session. The first copy holds a named mutex for its whole life; a
	/// later copy finds it taken, asks the first copy to come to the front and shuts down.
	/// </summary>
	internal class ControlCenterAlreadyRunning_Condition
	{
		#region Fields

		internal static volatile ControlCenterAlreadyRunning_Condition Instance = new ControlCenterAlreadyRunning_Condition();

		private const String SingleInstanceMutexName = @"Local\Syrira.Applications.ControlCenter3";

		private readonly Object CheckLock = new Object();

		/// <summary>
		/// Kept open so that the mutex stays taken while this copy runs.
		/// </summary>
		private Mutex SingleInstanceMutex;

		private Boolean? IsAnotherCopyRunning;

		#endregion

		#region Construction

		private ControlCenterAlreadyRunning_Condition() { }

		#endregion

		#region Internal Methods

		/// <summary>
		/// Asked several times in one start (by the command-line arguments and by the startup
		/// checks), so the mutex is taken once and every call gives the first answer; the other copy
		/// is signalled and this one shut down once only.
		/// </summary>
		internal Boolean IsControlCenterAlreadyRunning(App app)
		{
			lock (CheckLock)
			{
				if (IsAnotherCopyRunning.HasValue) return IsAnotherCopyRunning.Value;

				Boolean createdNew;
				SingleInstanceMutex = new Mutex(true, SingleInstanceMutexName, out createdNew);
				IsAnotherCopyRunning = !createdNew;

				if (IsAnotherCopyRunning.Value)
				{
					CrossAppSignallingServices.Instance.CreateSignal(CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself);
					app.Shutdown();
				}

				return IsAnotherCopyRunning.Value;
			}
		}

		#endregion
	}
}
