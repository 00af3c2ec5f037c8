namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    /// <summary>
    /// The unit of an encoded time value; the names are shown to the user as they are, so they are
    /// plural.
    /// </summary>
    public enum TimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
