/*
 * Fills the personal metrics view from one query result. The three top selectors (application,
 * time frame, language) are read, PersonalStatisticsManager.Instance.Query returns a response, its
 * summary values go to the edge text blocks, and one of its graphs is drawn in the center column
 * chart according to the selected edge tab. FullSync runs those three steps in order. It is
 * triggered on load, on every statistics update and on any selector change, while a tab change
 * only redraws the chart from the stored Response. Response is the only state shared between the
 * steps, and Run_Filtrations_Query skips querying while PersonalMetrics_Filtrations_Controller
 * rebuilds the language list, so the old Response is shown again.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Axis = OxyPlot.Axes;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.B_PersonalMetrics
{
    class PersonalMetrics_DataPresenter_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Latest query result, null until a query has returned one; both sync methods return
        /// without touching the view while it is null. It holds the summary metrics and every
        /// graph, so switching tabs needs no new query.
        /// </summary>
        PersonalMetricsResponse Response { get; set; }

        #region Wiring

        internal override void WireOnInitialization()
        {

        }

        internal override void WireOnLoaded()
        {
            // Fills the view once before any handler is attached, so it shows data without waiting
            // for the first event.
            FullSync();

            PersonalStatisticsManager.Instance.StatisticsUpdated += () =>
            {
                // The update event comes from the statistics manager rather than from a control,
                // so the refresh is routed through W.CrossThreadExecute before it touches any
                // control.
                W.CrossThreadExecute(() =>
                {
                    FullSync();
                });
            };

            // A change in any of the three selectors means different query parameters, so each one
            // calls FullSync.
            W.PersonalMetrics_TopSelectors_Application_ComboBox.SelectionChanged += (sender, args) =>
            {
                FullSync();
            };

            W.PersonalMetrics_TopSelectors_TimeFrame_ComboBox.SelectionChanged += (sender, args) =>
            {
                FullSync();
            };

            W.PersonalMetrics_TopSelectors_Language_ComboBox.SelectionChanged += (sender, args) =>
            {
                FullSync();
            };

            W.PersonalMetrics_EdgeMetrics_EntireTabControl.SelectionChanged += (sender, args) =>
            {
                // Switching edge tabs only picks another graph out of the current Response; no
                // query is run.
                Sync_MainGraph_BasedOnSelectedTabItem();
            };

            W.Dashboard_OverallMetrics_EntireSquareButton.Click += (sender, args) =>
            {
                // Navigates here from the dashboard by selecting the personal metrics tab inside
                // the productivity area, then the productivity main tab itself.
                W.ProductivityMetrics_PersonalMetrics_TabItem.IsSelected = true;
                W.MainTab_ProductivityMetrics_TabItem.IsSelected = true;
            };
        }
        #endregion

        internal override void WireOnClosed()
        {

        }

        private void FullSync()
        {
            // Order matters, because both sync steps read the Response this query sets.
            Run_Filtrations_Query();
            Sync_EdgeMetrics_BasedOnFiltration();
            Sync_MainGraph_BasedOnSelectedTabItem();
        }

        private void Run_Filtrations_Query()
        {
            //If the app components are updating the filtrations, we don't need to query the data
            var controller = W.GetController<PersonalMetrics_Filtrations_Controller>();
            // The filtrations controller sets this flag while it clears and refills the language
            // combo box, which raises SelectionChanged here. Returning keeps the previous
            // Response, so the syncs that follow redraw the old data instead of querying with a
            // half-built selection.
            if (controller.IsUpdatingFiltrations)
            {
                return;
            }

            // The Tags on the selected combo items carry the query parameters: integers for
            // application and time frame, and a string for language.
            var appId = W.PersonalMetrics_TopSelectors_Application_ComboBox.SelectedItemsTagValueAsInteger();
            var filterType = W.PersonalMetrics_TopSelectors_TimeFrame_ComboBox.SelectedItemsTagValueAsInteger();
            var language = W.PersonalMetrics_TopSelectors_Language_ComboBox.SelectedItemsTagValueAsString();

            // Replaces Response with whatever the manager returns, null included; the sync methods
            // then treat null as nothing to show.
            Response = PersonalStatisticsManager.Instance.Query(appId, filterType, language);
        }

        private void Sync_EdgeMetrics_BasedOnFiltration()
        {
            if (Response == null)
            {
                return;
            }

            // Time gained arrives in seconds and is turned into a value and unit pair, shown in
            // separate value and unit text blocks.
            var encodedTimeGained = Response.Metric_TimeGained_InSeconds.EncodeTimeValueUpToHours();

            W.PersonalMetrics_EdgeMetrics_TimeGained_Value.Text = "{0:0.00}".SafeFormat(encodedTimeGained.TimeValue);
            W.PersonalMetrics_EdgeMetrics_TimeGained_Unit.Text = encodedTimeGained.Unit.ToString();
            W.PersonalMetrics_EdgeMetrics_TypingEfficiency_Value.Text = "{0:0.00}%".SafeFormat(Response.Metric_TypingEfficiency);
            // Counts use a plain {0}, while rates and averages use fixed decimals. For example, a
            // words-per-minute value of 42.345 shows as 42.35, and daily typing time keeps one
            // decimal.
            W.PersonalMetrics_EdgeMetrics_KeystrokesPredicted_Value.Text = "{0}".SafeFormat(Response.Metric_KeystrokesPredicted);
            W.PersonalMetrics_EdgeMetrics_SpellingCorrections_Value.Text = "{0}".SafeFormat(Response.Metric_SpellingCorrections);
            W.PersonalMetrics_EdgeMetrics_WordsPerMinute_Value.Text = "{0:0.00}".SafeFormat(Response.Metric_WordsPerMinute);
            W.PersonalMetrics_EdgeMetrics_DailyAvgTypingTime_Value.Text = "{0:0.0}".SafeFormat(Response.Metric_DailyTypingTime_InMinutes);
        }

        private void Sync_MainGraph_BasedOnSelectedTabItem()
        {
            if (Response == null)
            {
                return;
            }

            //Always sync the selectors title
            W.PersonalMetrics_CenterGraph_Title_SelectorsTitle.Text = "{0}, {1}, {2}".SafeFormat(
                    W.PersonalMetrics_TopSelectors_Application_ComboBox.SelectedItemString(),
                    W.PersonalMetrics_TopSelectors_TimeFrame_ComboBox.SelectedItemString(),
                    W.PersonalMetrics_TopSelectors_Language_ComboBox.SelectedItemString()
                );

            // Each tab is tested by its own if, not else-if, and the matching branch sets the
            // metric title, series title, label format and data. With no matching tab selected,
            // only the selectors title changes.
            if (W.PersonalMetrics_EdgeMetrics_TimeGained_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Time Gained";
                // This branch leaves the series title and label format to FillTimeGainedGraph,
                // because both depend on the time unit picked from the data.
                FillTimeGainedGraph(Response.Graph_TimeGained_InSeconds);
            }
            if (W.PersonalMetrics_EdgeMetrics_TypingEfficiency_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Typing Efficiency";
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Typing Efficiency";
                W.PersonalMetrics_CenterGraph_ValueSeries.LabelFormatString = "{0:0.0}";
                FillGraph(Response.Graph_TypingEfficiency);
            }

            if (W.PersonalMetrics_EdgeMetrics_KeystrokesPredicted_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Keystrokes Predicted";
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Keystrokes Predicted";
                W.PersonalMetrics_CenterGraph_ValueSeries.LabelFormatString = "{0}";
                FillGraph(Response.Graph_KeystrokesPredicted);
            }

            if (W.PersonalMetrics_EdgeMetrics_SpellingCorrections_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Spelling Corrections";
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Spelling Corrections (Words)";
                W.PersonalMetrics_CenterGraph_ValueSeries.LabelFormatString = "{0}";
                FillGraph(Response.Graph_SpellingCorrections);
            }

            if (W.PersonalMetrics_EdgeMetrics_WordsPerMinute_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Words Per Minute";
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Words Per Minute (WPM)";
                W.PersonalMetrics_CenterGraph_ValueSeries.LabelFormatString = "{0:0.0}";
                FillGraph(Response.Graph_WordsPerMinute);
            }

            if (W.PersonalMetrics_EdgeMetrics_DailyAvgTypingTime_TabItem.IsSelected)
            {
                W.PersonalMetrics_CenterGraph_Title_MetricsTitle.Text = "Daily Typing Time (Average)";
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Daily Typing Time in Minutes (Average)";
                W.PersonalMetrics_CenterGraph_ValueSeries.LabelFormatString = "{0:0.0}";
                FillGraph(Response.Graph_DailyTypingTime);
            }
        }

        /// <summary>
        /// Rebuilds the shared column series and its category labels from a graph. Every metric
        /// except time gained is drawn through here with its values as given.
        /// </summary>
        private void FillGraph(TimeBasedGraph graph)
        {
            var plotter = W.PersonalMetrics_CenterGraph_EntireGraph;
            var yAxis = W.PersonalMetrics_CenterGraph_DaysBackAxis;
            var dataPoints = W.PersonalMetrics_CenterGraph_ValueSeries;

            // For a null or empty graph, the old columns and labels are cleared so nothing stale
            // stays on screen, and the no-data text is shown.
            if (graph == null || graph.DataPoints.IsNullOrEmpty())
            {
                yAxis.Labels = new List<string>();
                dataPoints.Items.Clear();
                plotter.InvalidatePlot(true);
                W.PersonalMetrics_CenterGraph_NoDataToPresentTextBlock.Visibility = Visibility.Visible;
                return;
            }

            var newLabels = new List<string>();

            dataPoints.Items.Clear();
            // Labels and columns are added in the same order, so label i names column i on the
            // category axis.
            foreach (var dataPoint in graph.DataPoints)
            {
                newLabels.Add(dataPoint.Label);
                dataPoints.Items.Add(new ColumnItem(dataPoint.Value));
            }

            yAxis.Labels = newLabels;
            W.PersonalMetrics_CenterGraph_NoDataToPresentTextBlock.Visibility = Visibility.Collapsed;
            // InvalidatePlot(true) makes OxyPlot reread the series items; without it the chart
            // keeps its previous drawing.
            plotter.InvalidatePlot(true);
        }

        /// <summary>
        /// Works like FillGraph, except the values arrive in seconds and are scaled to one unit
        /// chosen from the largest value.
        /// </summary>
        private void FillTimeGainedGraph(TimeBasedGraph graph)
        {
            var plotter = W.PersonalMetrics_CenterGraph_EntireGraph;
            var yAxis = W.PersonalMetrics_CenterGraph_DaysBackAxis;
            var dataPoints = W.PersonalMetrics_CenterGraph_ValueSeries;

            if (graph == null || graph.DataPoints.IsNullOrEmpty())
            {
                yAxis.Labels = new List<string>();
                dataPoints.Items.Clear();
                plotter.InvalidatePlot(true);
                W.PersonalMetrics_CenterGraph_NoDataToPresentTextBlock.Visibility = Visibility.Visible;
                return;
            }

            var newLabels = new List<string>();

            dataPoints.Items.Clear();

            double unit;
            // The maximum of the raw seconds picks the unit. AutoAdjustTimeGainUnits reports the
            // unit name through the callback, which goes into the series title, and returns the
            // divisor in unit.
            var max = graph.DataPoints.Max(e => e.Value);
            max.AutoAdjustTimeGainUnits((u) =>
            {
                W.PersonalMetrics_CenterGraph_ValueSeries.Title = "Time Gained in {0}".SafeFormat(u);
            }, out unit);
            foreach (var dataPoint in graph.DataPoints)
            {
                newLabels.Add(dataPoint.Label);
                // Each value is divided by that divisor; if unit came back as 60, a 90-second
                // point would be drawn as 1.5.
                dataPoints.Items.Add(new ColumnItem(dataPoint.Value / unit));
            }
            // The label format is also chosen from the raw maximum in seconds, not from the scaled
            // values.
            dataPoints.AdjustLabelFormatBasedOnTimeGainedInSeconds(max);

            yAxis.Labels = newLabels;
            W.PersonalMetrics_CenterGraph_NoDataToPresentTextBlock.Visibility = Visibility.Collapsed;
            plotter.InvalidatePlot(true);
        }
    }
}
