/*
 * Exports the personal statistics for the current application, time frame and language selection
 * to a CSV file. A click reads the three selector tags and asks
 * PersonalStatisticsManager.Instance.Export for the text. If any text comes back, it stamps a
 * default filename and shows a save dialog before writing. Failures are reported in an info dialog
 * instead of being thrown.
 */
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.CommonExtensions;
using Microsoft.Win32;
using System;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.B_PersonalMetrics
{
    class PersonalMetrics_Export_Controller : AbsMainWindowController
    {
        /// <summary>
        /// One dialog is shared by all instances of this class; it starts in the user's Personal
        /// (Documents) folder and filters to .csv files.
        /// </summary>
        static readonly SaveFileDialog SaveFileDialog = new SaveFileDialog()
        {
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            DefaultExt = "csv",
            Filter = "Comma Separated Values (.csv)|*.csv",
        };

        internal override void WireOnInitialization()
        {

        }

        internal override void WireOnLoaded()
        {
            W.PersonalMetrics_TopSelectors_ExportButton.Click += (sender, args) =>
            {
                try
                {
                    var appId = W.PersonalMetrics_TopSelectors_Application_ComboBox.SelectedItemsTagValueAsInteger();
                    var filterType = W.PersonalMetrics_TopSelectors_TimeFrame_ComboBox.SelectedItemsTagValueAsInteger();
                    var language = W.PersonalMetrics_TopSelectors_Language_ComboBox.SelectedItemsTagValueAsString();

                    var statsBasedOnSelectors = PersonalStatisticsManager.Instance.Export(appId, filterType, language);

                    // A null or empty export ends here with a message, so no empty file is offered
                    // for saving.
                    if (statsBasedOnSelectors.IsNullOrEmpty())
                    {
                        InfoDialogWindow.Info("There is no data to export");
                        return;
                    }

                    // The name is set before every show, so each export proposes a fresh
                    // timestamped name instead of the last one used.
                    SmartSetDefaultFilename();

                    var result = SaveFileDialog.ShowDialog();
                    // ShowDialog returns a nullable bool; false or null means the dialog was
                    // cancelled, and nothing is written.
                    if (result == true)
                    {
                        // The inner catch keeps write failures apart from query failures, which
                        // fall to the outer catch with a different message.
                        try
                        {
                            statsBasedOnSelectors.WriteAllText(SaveFileDialog.FileName);
                        }
                        catch (Exception ex)
                        {
                            InfoDialogWindow.Info("Cannot save csv file. Reason: {0}".SafeFormat(ex.Message));
                        }
                    }
                }
                catch (Exception ex)
                {
                    InfoDialogWindow.Info("Error exporting data. Reason: {0}".SafeFormat(ex.Message));
                }
            };
        }

        private void SmartSetDefaultFilename()
        {
            // Local time as year, month and day, a dash, then hours, minutes and seconds, so the
            // proposed names sort by creation time.
            var currentDateTime = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            var filename = "Syrira.Statistics.Personal.{0}.csv".SafeFormat(currentDateTime);
            SaveFileDialog.FileName = filename;
        }

        internal override void WireOnClosed()
        {

        }
    }
}
