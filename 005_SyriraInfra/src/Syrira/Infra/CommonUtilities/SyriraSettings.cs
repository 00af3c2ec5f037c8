using System;
using System.Configuration;

namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The installation's settings: a key of the program's appSettings, else an environment variable
    /// of the same name, else the default the caller gives.
    /// </summary>
    public static class SyriraSettings
    {
        public static string Read(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? Environment.GetEnvironmentVariable(key) ?? defaultValue;
        }
    }
}
