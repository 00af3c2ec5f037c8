namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    /// <summary>
    /// A number of seconds expressed in the largest unit that keeps the value at least one.
    /// </summary>
    public class EncodedTimeValue
    {
        public double TimeValue { get; set; }
        public TimeUnit Unit { get; set; }
    }
}
