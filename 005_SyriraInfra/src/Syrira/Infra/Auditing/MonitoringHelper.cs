using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Syrira.Infra.Auditing
{
    /// <summary>
    /// Writes the log lines of one part of the suite through the loggers the process switched on.
    /// </summary>
    public class MonitoringHelper
    {
        #region Logger switches

        private static readonly object WriteLock = new object();
        private static volatile bool ConsoleLoggerEnabled;
        private static volatile bool FileLoggerEnabled;
        private static volatile bool TraceLoggerEnabled;

        /// <summary>
        /// Switches the process's loggers on or off: the console, a log file under the data folder's
        /// Logs folder, and the diagnostics trace listeners.
        /// </summary>
        public static void SetLoggers(bool logToConsole, bool logToFile, bool logToTrace)
        {
            ConsoleLoggerEnabled = logToConsole;
            FileLoggerEnabled = logToFile;
            TraceLoggerEnabled = logToTrace;
        }

        #endregion Logger switches

        #region Members

        private readonly LogEntity Entity;
        private readonly LogLevel Level;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Only keeps the entity and level: callers build the helper in field initializers, before
        /// any logger is switched on.
        /// </summary>
        public static MonitoringHelper Build(LogEntity entity, LogLevel level)
        {
            return new MonitoringHelper(entity, level);
        }

        private MonitoringHelper(LogEntity entity, LogLevel level)
        {
            Entity = entity;
            Level = level;
        }

        #endregion Constructors

        #region Writing

        /// <summary>
        /// Writes an info line.
        /// </summary>
        public void I(LogProcess process, string format, params object[] args)
        {
            Write(LogLevel.Info, process, format.SafeFormat(args));
        }

        private void Write(LogLevel level, LogProcess process, string message)
        {
            // A line below the level this helper was built with is not written.
            if (level < Level)
                return;

            var line = "{0} [{1}] {2}/{3}: {4}".SafeFormat(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), level, Entity, process, message);
            lock (WriteLock)
            {
                if (ConsoleLoggerEnabled)
                    Console.WriteLine(line);
                if (FileLoggerEnabled)
                    File.AppendAllText(LogFilePath(), line + Environment.NewLine);
                if (TraceLoggerEnabled)
                    Trace.WriteLine(line);
            }
        }

        /// <summary>
        /// One log file per entity, so the service and the other parts never write the same file.
        /// </summary>
        private string LogFilePath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Logs"), Entity + ".log");
        }

        #endregion Writing
    }
}
