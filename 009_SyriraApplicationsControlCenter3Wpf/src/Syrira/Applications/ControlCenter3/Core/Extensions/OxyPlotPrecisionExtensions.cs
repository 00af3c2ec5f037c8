using System;
using OxyPlot.Wpf;
using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;

namespace Syrira.Applications.ControlCenter3.Core.Extensions
{
    /// <summary>
    /// Scales the time-gained charts: one unit for all columns, chosen from the largest value, and
    /// a label format and column spacing that suit it.
    /// </summary>
    public static class OxyPlotPrecisionExtensions
    {
        #region Public interface

        /// <summary>
        /// Reports the unit's name (Seconds, Minutes or Hours) and gives the divisor that turns
        /// seconds into it: 90 seconds give Minutes and 60.
        /// </summary>
        public static void AutoAdjustTimeGainUnits(this double maxValueInSeconds, Action<string> setUnitsHeader, out double scale)
        {
            var unit = maxValueInSeconds.EncodeTimeValueUpToHours().Unit;
            setUnitsHeader(unit.ToString());
            scale = SecondsIn(unit);
        }

        /// <summary>
        /// Columns below ten in the chosen unit show one decimal, larger ones whole numbers.
        /// </summary>
        public static void AdjustLabelFormatBasedOnTimeGainedInSeconds(this ColumnSeries series, double maxValueInSeconds)
        {
            var encoded = maxValueInSeconds.EncodeTimeValueUpToHours();
            series.LabelFormatString = encoded.TimeValue < 10 ? "{0:0.0}" : "{0:0}";
        }

        /// <summary>
        /// Keeps the columns about as wide as twelve columns would be, so a few points don't make
        /// wide slabs: the gap grows as the points get fewer.
        /// </summary>
        public static void AutoAdjustGapWidth(this CategoryAxis axis, int pointCount)
        {
            axis.GapWidth = Math.Max(0.5, 18.0 / Math.Max(1, pointCount) - 1);
        }

        #endregion Public interface

        #region Implementation

        static double SecondsIn(TimeUnit unit)
        {
            switch (unit)
            {
                case TimeUnit.Days:
                    return 24 * 60 * 60;
                case TimeUnit.Hours:
                    return 60 * 60;
                case TimeUnit.Minutes:
                    return 60;
                default:
                    return 1;
            }
        }

        #endregion Implementation
    }
}
