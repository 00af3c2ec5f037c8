namespace Syrira.Infra.Auditing
{
    /// <summary>
    /// The part of the suite that writes a log line.
    /// </summary>
    public enum LogEntity
    {
        LocalWindowsService,
    }

    /// <summary>
    /// How important a log line is.
    /// </summary>
    public enum LogLevel
    {
        Info,
    }

    /// <summary>
    /// The stage of its life the writer is in when it logs.
    /// </summary>
    public enum LogProcess
    {
        Start,
        Running,
    }
}
