/*
 * Drives the Business edition's top-right box, a column chart of aggregated statistics from
 * NetworkStatisticsManager. On load only the graph border is shown, a handler is subscribed to
 * StatisticsUpdated, and RunSync is called once. RunSync draws the real graph when data exists and
 * is not empty. Otherwise it draws a dimmed placeholder graph under a "no statistics" text. Both
 * paths write to the same plot, axis and series controls, so each redraw replaces what the
 * previous one drew.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using OxyPlot.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ColumnSeries = OxyPlot.Wpf.ColumnSeries;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.C_Business
{
    internal class License_BusinessEdition_NetworkStatistics_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {

        }

        internal override void WireOnLoaded()
        {
            ShowRelevantTopRightBox();
            // Updates can come from another thread, so the redraw is marshalled through
            // CrossThreadExecute.
            NetworkStatisticsManager.Instance.StatisticsUpdated += () => W.CrossThreadExecute(RunSync);
            RunSync();
        }

        private void ShowRelevantTopRightBox()
        {
            W.License_TopRightBox_UpgradeToProEdition_EntireBorder.Visibility = Visibility.Collapsed;
            W.License_TopRightBox_UpgradePlansPanel_EntireBorder.Visibility = Visibility.Collapsed;
            W.License_TopRightBox_AggregatedTimeGraph_EntireBorder.Visibility = Visibility.Visible;
        }

        private void RunSync()
        {
            if(!NetworkStatisticsManager.Instance.IsDataAvailable())
            {
                SetUI_NoStatisticsToPresent();
                return;
            }

            // The result is checked for null or empty because the graph method below calls Max,
            // which throws on an empty list.
            var rawGraph = NetworkStatisticsManager.Instance.BuildAggregatedMonthlyStatisticsGraph(8);
            if(rawGraph.IsNullOrEmpty())
            {
                SetUI_NoStatisticsToPresent();
                return;
            }
            else
            {
            SetUI_EternityGraph(rawGraph);
            }
        }

        /// <summary>
        /// Requires a non-empty list. It clears the series, adds one column per entry in date
        /// order, and sets the axis labels in the same order, so the label at index i belongs to
        /// bar i.
        /// </summary>
        private void SetUI_EternityGraph(List<LabelValueEntry> graph)
        {
            W.License_TopRightBox_AggregatedTimeGained_EntireGraph.Opacity = 1;
            W.License_TopRightBox_AggregatedTimeGained_NoStatisticsToPresentTextBlock.Visibility = Visibility.Collapsed;

            Plot plot = W.License_TopRightBox_AggregatedTimeGained_EntireGraph;
            CategoryAxis axis = W.License_TopRightBox_AggregatedTimeGained_DaysBackAxis;
            ColumnSeries series = W.License_TopRightBox_AggregatedTimeGained_ValueSeries;

            List<String> labels = new List<string>();

            series.Items.Clear();

            // The largest raw value picks the time unit written into the units header, and scale
            // is the divisor that the unit needs.
            double maxValue = graph.Max(e => e.Value);
            double scale;
            OxyPlotPrecisionExtensions.AutoAdjustTimeGainUnits(
                maxValue, 
                (u) => W.License_TopRightBox_AggregatedTimeGained_TimeGainedUnitsHeader.Text = u,
                out scale);
    
            // Each value is divided by scale, so all the bars are in the unit named in the header.
            foreach (var e in graph.OrderBy(e => e.Date))
            {
                labels.Add(e.Label);
                var barData = new OxyPlot.Series.ColumnItem(e.Value / scale);
                series.Items.Add(barData);
            }

            // The label format is chosen from the unscaled maximum, not from the scaled column
            // values.
            OxyPlotPrecisionExtensions.AdjustLabelFormatBasedOnTimeGainedInSeconds(series, maxValue);

            axis.Labels = labels;

            // Opacity is set back to 1 because the no-statistics path dims the same plot to 0.1.
            plot.Opacity = 1;

            // Passing true to InvalidatePlot makes OxyPlot update its data from the changed series
            // before it redraws.
            plot.InvalidatePlot(true);
        }


        private void SetUI_NoStatisticsToPresent()
        {
            EmptyGraphServices.FillEmptyGraph_MonthlyTimeGainedDataPoints(
                W.License_TopRightBox_AggregatedTimeGained_EntireGraph,
                W.License_TopRightBox_AggregatedTimeGained_DaysBackAxis,
                W.License_TopRightBox_AggregatedTimeGained_ValueSeries);

            // Dims the placeholder columns so the "no statistics" text in front of them can be
            // read.
            W.License_TopRightBox_AggregatedTimeGained_EntireGraph.Opacity = 0.1;
            W.License_TopRightBox_AggregatedTimeGained_NoStatisticsToPresentTextBlock.Visibility = Visibility.Visible;
        }

        internal override void WireOnClosed()
        {


        }
    }
}
