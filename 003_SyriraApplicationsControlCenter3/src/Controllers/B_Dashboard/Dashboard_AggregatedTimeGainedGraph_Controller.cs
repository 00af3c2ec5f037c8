/*
 * Fills the dashboard column chart of aggregated time gained from PersonalStatisticsManager's
 * Dashboard. On initialization the chart's design-time items and labels are cleared. On load the
 * chart is drawn once and is redrawn on every StatisticsUpdated event through CrossThreadExecute.
 * Without data points, a placeholder from EmptyGraphServices is drawn at 10% opacity with a
 * no-statistics notice. Otherwise one column per data point is plotted, in a single unit chosen
 * from the largest value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Wpf;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    class Dashboard_AggregatedTimeGainedGraph_Controller : AbsMainWindowController
    {
        #region [R1] External API

        internal override void WireOnInitialization()
        {
            EmptyDesignerGraph();
        }

        internal override void WireOnLoaded()
        {
            SyncGraph();
            PersonalStatisticsManager.Instance.StatisticsUpdated += () => { W.CrossThreadExecute(SyncGraph); };
        }

        internal override void WireOnClosed() { }

        #endregion




        #region [R1] Implementation

        void EmptyDesignerGraph()
        {
            W.Dashboard_AggregatedTimeGained_ValueSeries.Items.Clear();
            W.Dashboard_AggregatedTimeGained_DaysBackAxis.Labels = new List<string>();
        }

        void SyncGraph()
        {
            var dashboard = PersonalStatisticsManager.Instance.Dashboard;
            var plot = W.Dashboard_AggregatedTimeGained_EntireGraph;
            var axis = W.Dashboard_AggregatedTimeGained_DaysBackAxis;
            var columnSeries = W.Dashboard_AggregatedTimeGained_ValueSeries;

            // A null graph and an empty point list both take this placeholder path. The return
            // skips the scaling below, whose Max call needs at least one point.
            if (dashboard.AggregatedTimeGainedGraph == null || dashboard.AggregatedTimeGainedGraph.DataPoints.IsNullOrEmpty())
            {
                EmptyGraphServices.FillEmptyGraph_MonthlyTimeGainedDataPoints(plot, axis, columnSeries);
                plot.Opacity = 0.1;
                W.Dashboard_AggregatedTimeGained_NoStatisticsToPresentTextBlock.Visibility = Visibility.Visible;

                return;
            }


            var graph = dashboard.AggregatedTimeGainedGraph;
            var daysBackLabels = new List<string>();
            // Clearing first keeps repeated syncs from adding columns after those of the previous
            // sync.
            columnSeries.Items.Clear();


            // prepare global unit
            double globalConversionCoefficient;
            {
                // All columns share the unit picked for the largest value. AutoAdjustTimeGainUnits
                // writes the unit name into the header and returns a divisor; if it came back as
                // 60, a point of 1800 would be plotted as 30.
                var maxValue = graph.DataPoints.Max(e => e.Value);
                maxValue.AutoAdjustTimeGainUnits(u => { W.Dashboard_AggregatedTimeGained_TimeGainedUnitsHeader.Text = u; }, out globalConversionCoefficient);
            }

            foreach (var entry in graph.DataPoints)
            {
                daysBackLabels.Add(entry.Label);
                columnSeries.Items.Add(new ColumnItem(entry.Value / globalConversionCoefficient));
            }


            // style adjustments
            axis.AutoAdjustGapWidth(graph.DataPoints.SafeCount());
            // The label format is chosen from the unscaled maximum in seconds, not from the
            // divided column values.
            columnSeries.AdjustLabelFormatBasedOnTimeGainedInSeconds(graph.DataPoints.Max(e => e.Value));
            axis.Labels = daysBackLabels;


            // graph is fully sync - enable visibility
            plot.Opacity = 1.0;
            W.Dashboard_AggregatedTimeGained_NoStatisticsToPresentTextBlock.Visibility = Visibility.Collapsed;
            // Opacity and notice are restored here because an earlier sync may have left the
            // placeholder state. InvalidatePlot(true) redraws the chart with the new items.
            plot.InvalidatePlot(true);
        }

        #endregion
    }
}
