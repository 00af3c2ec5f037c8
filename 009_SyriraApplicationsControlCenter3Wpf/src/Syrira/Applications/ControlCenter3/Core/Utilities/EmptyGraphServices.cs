using System;
using System.Collections.Generic;
using OxyPlot.Series;
using OxyPlot.Wpf;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class EmptyGraphServices
    {
        /// <summary>
        /// Draws a placeholder in place of a monthly time-gained chart with no data: one column for
        /// each of the last twelve months, rising, with no value written on them. The callers dim
        /// the plot and show their no-data notice over it.
        /// </summary>
        public static void FillEmptyGraph_MonthlyTimeGainedDataPoints(this Plot plot, CategoryAxis axis, ColumnSeries series)
        {
            const int months = 12;
            var labels = new List<string>();
            series.Items.Clear();
            for (int i = 0; i < months; i++)
            {
                labels.Add(DateTime.Now.AddMonths(i - months + 1).ToString("MMM"));
                series.Items.Add(new ColumnItem(i + 1));
            }
            series.LabelFormatString = string.Empty;
            axis.Labels = labels;
            plot.InvalidatePlot(true);
        }
    }
}
