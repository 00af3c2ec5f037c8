using Syrira.Applications.ControlCenter3.Core.Managers;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Syrira.Tests.ControlCenterData
{
    /// <summary>
    /// The manager is started as the window's preload does, over a statistics file each test writes.
    /// </summary>
    public class PersonalStatisticsTests
    {
        /// <summary>
        /// The file sits under the test data root, so the user's real statistics are never read.
        /// </summary>
        private static readonly string StatisticsFile = Path.Combine(TestDataFolder.Root, "Statistics", PersonalStatisticsManager.StatisticsFileName);

        private static string Day(int daysAgo)
        {
            // Dates are counted back from today, so the 7- and 30-day windows give the same
            // results on any run date.
            return DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static void WriteStatistics(params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StatisticsFile));
            // Each call replaces the whole file, always with the header first.
            File.WriteAllLines(StatisticsFile, new[] { "Date,ApplicationId,Language,TypingSeconds,KeystrokesTyped,KeystrokesPredicted,WordsTyped,SpellingCorrections" }.Concat(lines));
        }

        private static void StartOverTheFile()
        {
            // Start reads the file. The figures stay readable after Shutdown.
            PersonalStatisticsManager.Instance.Start();
            PersonalStatisticsManager.Instance.Shutdown();
        }

        private static void WriteThreeDaysOfTyping()
        {
            WriteStatistics(
                Day(0) + ",1,eng,600,3000,1000,500,5",
                Day(1) + ",2,fra,300,1000,1000,200,2",
                Day(60) + ",1,eng,1200,6000,3000,1000,10",
                "half written line,1");
        }

        [Fact]
        public void Dashboard_SumsTheRecordedTyping_WithTheTimeGainedAtTheUsersPace()
        {
            WriteThreeDaysOfTyping();
            StartOverTheFile();

            var dashboard = PersonalStatisticsManager.Instance.Dashboard;
            // 1000 of 3000 keystrokes in 600 s saves 200 s, 1000 of 1000 in 300 s saves 300 s, 3000 of 6000 in 1200 s saves 600 s.
            Assert.Equal(1100, dashboard.TimeGainedInSeconds, 6);
            // Only today's 200 s and yesterday's 300 s fall within 30 days. The row from 60 days
            // ago is left out.
            Assert.Equal(500, dashboard.TimeGainedLast30DaysInSeconds, 6);
            Assert.Equal(5000, dashboard.KeystrokesPredicted);
            // The 5000 predicted keystrokes are divided by the 10000 typed plus the 5000
            // predicted, giving 33.3 %.
            Assert.Equal(100.0 * 5000 / 15000, dashboard.TypingEfficiency, 6);
            // 1700 words in (600+300+1200)/60 = 35 minutes.
            Assert.Equal(1700 / 35.0, dashboard.WordsPerMinute, 6);
            // 18 minutes gained passes the 15 minutes of level 2 but not the 30 of level 3.
            Assert.Equal(2, dashboard.SyriraerLevel_LevelValue);
            Assert.Equal(15, dashboard.SyriraerLevel_MinutesGainedForLevel);
            var firstMonth = DateTime.Today.AddDays(-60);
            // There is one point per calendar month, from the oldest row's month through this
            // month inclusive.
            Assert.Equal((DateTime.Today.Year - firstMonth.Year) * 12 + DateTime.Today.Month - firstMonth.Month + 1, dashboard.AggregatedTimeGainedGraph.DataPoints.Count);
            Assert.Equal(1100, dashboard.AggregatedTimeGainedGraph.DataPoints.Sum(e => e.Value), 6);
            // Each language is listed once, in order, although English has two rows.
            Assert.Equal(new[] { "eng", "fra" }, PersonalStatisticsManager.Instance.GetActiveLanguages());
        }

        [Fact]
        public void QueryAndExport_KeepOnlyTheSelectedApplicationDaysAndLanguage()
        {
            WriteThreeDaysOfTyping();
            StartOverTheFile();

            // Application 1, the last 7 days, English: this selects today's row alone.
            var response = PersonalStatisticsManager.Instance.Query(1, 7, "eng");
            Assert.Equal(200, response.Metric_TimeGained_InSeconds, 6);
            // 1000 predicted out of 3000 typed plus 1000 predicted gives 25 %. 500 words in 10
            // minutes gives 50 per minute.
            Assert.Equal(25, response.Metric_TypingEfficiency, 6);
            Assert.Equal(1000, response.Metric_KeystrokesPredicted);
            Assert.Equal(5, response.Metric_SpellingCorrections);
            Assert.Equal(50, response.Metric_WordsPerMinute, 6);
            // The 600 s come from the only day with typing, giving 10 minutes rather than an
            // average over 7 days.
            Assert.Equal(10, response.Metric_DailyTypingTime_InMinutes, 6);
            // There is one point for each of the 7 days, with today last.
            Assert.Equal(7, response.Graph_TimeGained_InSeconds.DataPoints.Count);
            Assert.Equal(200, response.Graph_TimeGained_InSeconds.DataPoints.Last().Value, 6);
            // Zero, zero and an empty language apply no filter, so all three rows give 1100 s.
            Assert.Equal(1100, PersonalStatisticsManager.Instance.Query(0, 0, "").Metric_TimeGained_InSeconds, 6);

            var csv = PersonalStatisticsManager.Instance.Export(1, 7, "eng").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // A header plus one line per day.
            Assert.Equal(8, csv.Length);
            Assert.Equal(DateTime.Today.ToString("dd/MM", CultureInfo.InvariantCulture) + ",200,25,1000,5,50,10", csv.Last());
        }

        [Fact]
        public void UnknownFiltersAndEmptyStatistics_GiveZerosNoChartAndNothingToExport()
        {
            WriteThreeDaysOfTyping();
            StartOverTheFile();
            // An application with no rows gives no points at all, not seven zero days.
            var unknownApplication = PersonalStatisticsManager.Instance.Query(99, 7, "");
            Assert.Equal(0, unknownApplication.Metric_TimeGained_InSeconds);
            Assert.Empty(unknownApplication.Graph_TimeGained_InSeconds.DataPoints);
            Assert.Equal(0, PersonalStatisticsManager.Instance.Query(0, 0, "deu").Metric_KeystrokesPredicted);
            // With no rows the export is empty, not even a header.
            Assert.Equal(string.Empty, PersonalStatisticsManager.Instance.Export(99, 30, ""));

            // A missing file still starts, at level 1 with no languages.
            File.Delete(StatisticsFile);
            StartOverTheFile();
            var dashboard = PersonalStatisticsManager.Instance.Dashboard;
            Assert.Equal(0, dashboard.TimeGainedInSeconds);
            Assert.Equal(0, dashboard.TypingEfficiency);
            Assert.Equal(1, dashboard.SyriraerLevel_LevelValue);
            Assert.Empty(dashboard.AggregatedTimeGainedGraph.DataPoints);
            Assert.Empty(PersonalStatisticsManager.Instance.GetActiveLanguages());
        }

        [Fact]
        public void OnDemandSync_RaisesStatisticsUpdated_WhenTheEngineWroteNewTyping()
        {
            WriteStatistics(Day(0) + ",1,eng,60,100,50,10,0");
            StartOverTheFile();
            using (var updated = new ManualResetEventSlim())
            {
                Action onUpdated = () => updated.Set();
                PersonalStatisticsManager.Instance.StatisticsUpdated += onUpdated;
                try
                {
                    // The old row is kept and a new one adds 100 predicted keystrokes, for 50 +
                    // 100 = 150.
                    WriteStatistics(Day(0) + ",1,eng,60,100,50,10,0", Day(0) + ",1,eng,60,100,100,10,0");
                    PersonalStatisticsManager.Instance.OnDemandSync();
                    // The event may be raised on another thread, so the test waits for it.
                    Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
                }
                finally
                {
                    PersonalStatisticsManager.Instance.StatisticsUpdated -= onUpdated;
                }
            }
            Assert.Equal(150, PersonalStatisticsManager.Instance.Dashboard.KeystrokesPredicted);
        }
    }
}
