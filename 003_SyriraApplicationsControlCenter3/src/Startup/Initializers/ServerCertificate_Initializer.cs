using System.Net;

namespace Syrira.Applications.ControlCenter3.UI.Startup.Initializers
{
	/// <summary>
	/// The online services present their server certificates over TLS 1.2, which the framework
	/// leaves off by default on older Windows; it is added to what the process offers. Certificate
	/// validation itself stays the framework's.
	/// </summary>
	internal class ServerCertificate_Initializer
	{
		#region Fields

		internal static volatile ServerCertificate_Initializer Instance = new ServerCertificate_Initializer();

		#endregion

		#region Construction

		private ServerCertificate_Initializer() { }

		#endregion

		#region Internal Methods

		internal void Initialize()
		{
			ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
		}

		#endregion
	}
}
