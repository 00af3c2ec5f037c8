using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// The personal metrics of one application, time frame and language, with their charts.
    /// </summary>
    public class PersonalMetricsResponse
    {
        /// <summary>
        /// Each Metric_ value pairs with the Graph_ of the same name. Units follow the suffix:
        /// seconds for time gained and minutes for daily typing time.
        /// </summary>
        public double Metric_TimeGained_InSeconds { get; set; }
        public double Metric_TypingEfficiency { get; set; }
        public long Metric_KeystrokesPredicted { get; set; }
        public long Metric_SpellingCorrections { get; set; }
        public double Metric_WordsPerMinute { get; set; }
        public double Metric_DailyTypingTime_InMinutes { get; set; }

        public TimeBasedGraph Graph_TimeGained_InSeconds { get; set; }
        public TimeBasedGraph Graph_TypingEfficiency { get; set; }
        public TimeBasedGraph Graph_KeystrokesPredicted { get; set; }
        public TimeBasedGraph Graph_SpellingCorrections { get; set; }
        public TimeBasedGraph Graph_WordsPerMinute { get; set; }
        public TimeBasedGraph Graph_DailyTypingTime { get; set; }
    }
}
