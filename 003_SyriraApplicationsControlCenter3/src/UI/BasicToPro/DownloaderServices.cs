/*
 * Downloads release metadata from the online service and returns the installer link matching the
 * OS bitness, or null when the download, content check or parsing fails.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using System;
using System.Net;

namespace Syrira.Applications.ControlCenter3.UI.UI.BasicToPro
{
	public static class DownloaderServices
	{
		public static string ProVersionUrl()
		{
			try
			{
				using (var wc = new WebClient())
				{
					var plainVersionResponse = SyriraOnlineServicesClient.AddressOf("releases/files/__NEWCOMERS__");
					var firstContact = wc.DownloadString(plainVersionResponse);

					if (firstContact.WithStringContent())
					{
						SyriraApplicationVersionEntry newVersion = firstContact.JsonDeserialize<SyriraApplicationVersionEntry>();
						if (newVersion != null)
						{
							// Checks the operating system rather than the process, so a 32-bit
							// process on 64-bit Windows still gets the X64 link.
							return Environment.Is64BitOperatingSystem 
								? newVersion.X64InstallerUrl
								: newVersion.X86InstallerUrl;
						}
					}
				}
			}
			catch { }
			// Reached on any exception or when no usable entry was parsed.
			return null;
		}
	}
}
