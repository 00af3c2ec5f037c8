using System;
using System.Net;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Initializers
{
	/// <summary>
	/// A desktop process may open only two connections to one server by default, while the
	/// licensing, invitations, statistics and downloads reach the same online services at the same
	/// time; the limit is raised so none of them waits for another.
	/// </summary>
	internal class MaxConnectionLimit_Initializer
	{
		#region Fields

		internal static volatile MaxConnectionLimit_Initializer Instance = new MaxConnectionLimit_Initializer();

		private const Int32 ConnectionsPerServer = 16;

		#endregion

		#region Construction

		private MaxConnectionLimit_Initializer() { }

		#endregion

		#region Internal Methods

		internal void Initialize()
		{
			ServicePointManager.DefaultConnectionLimit = Math.Max(ServicePointManager.DefaultConnectionLimit, ConnectionsPerServer);
		}

		#endregion
	}
}
