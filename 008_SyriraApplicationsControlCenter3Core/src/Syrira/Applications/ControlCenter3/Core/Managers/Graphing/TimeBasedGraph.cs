using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    /// <summary>
    /// The columns of a chart over time, oldest first.
    /// </summary>
    public class TimeBasedGraph
    {
        public List<TimeBasedGraphDataPoint> DataPoints { get; set; } = new List<TimeBasedGraphDataPoint>();
    }

    public class TimeBasedGraphDataPoint
    {
        public string Label { get; set; }
        public double Value { get; set; }
    }
}
