/*
 * Keeps the import-settings controls and the saved PredictionProfile in step, in both directions.
 * On load it wires a link from the create-category screen, copies the saved values into the
 * controls, and only then attaches change handlers. That order means loading never triggers a
 * save. Any later change rewrites every setting from the current control state and saves the
 * profile without a backup. File-type choices are stored as a JSON dictionary keyed by each
 * toggle's Tag string.
 */
using System.Collections.Generic;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using WindowDispatcherExtensions = Syrira.Infra.PortableLibrary.GraphicsExtensions.WindowDispatcherExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.D_ImportSettings
{
    internal class ImportSettings_Main_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            WireExternalLinksToImportSettings();
            // Must run before Wire_UIChanges; otherwise setting each control here would fire
            // Apply_UI_To_DB once per control.
            Apply_DB_To_UI();
            Wire_UIChanges();
        }

        private void WireExternalLinksToImportSettings()
        {
            W.PredictionProfile_CreatePredictionCategory_Import_ImportSettings_Button.Click +=
                (sender, args) => { W.PredictionProfile_ImportSettings_TabItem.IsSelected = true; };
        }

        private void Wire_UIChanges()
        {
            // The foreach casts every child to ToggleButton, so the panel must contain only
            // ToggleButtons or wiring throws.
            foreach (ToggleButton toggle in W.PredictionProfile_ImportSettings_FileTypesTogglesPanel.Children)
            {
                toggle.Checked += (sender, args) => Apply_UI_To_DB();
                toggle.Unchecked += (sender, args) => Apply_UI_To_DB();
            }

            new[]
            {
                W.PredictionProfile_ImportSettings_IncludeSubDirectories,
                W.PredictionProfile_ImportSettings_ShouldConsiderTimeFrame,
                W.PredictionProfile_ImportSettings_SkipDuplicationsOrOlderVersionsOfTheSameFile
            }.SafeToList().ForEach(c =>
            {
                c.Checked += (sender, args) => Apply_UI_To_DB();
                c.Unchecked += (sender, args) => Apply_UI_To_DB();
            });
            W.PredictionProfile_ImportSettings_TimeFrameInDaysAgo.SelectionChanged +=
                (sender, args) => Apply_UI_To_DB();
        }

        /// <summary>
        /// Saves a full snapshot every time. For example, unchecking one file type also writes the
        /// subdirectory, time-frame and duplicate settings as they stand.
        /// </summary>
        private void Apply_UI_To_DB()
        {
            var predictionProfile = ConfigManager.Instance.PredictionProfile;

            var toSave = new Dictionary<string, bool>();
            foreach (ToggleButton toggle in W.PredictionProfile_ImportSettings_FileTypesTogglesPanel.Children)
            {
                var str = toggle.Tag.ToString();
                // IsChecked.Value throws if a toggle is in the indeterminate (null) state, so
                // these toggles must stay two-state.
                var isActive = toggle.IsChecked.Value;
                toSave.SafeAddKey(str, isActive);
            }

            predictionProfile.CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool =
                toSave.JsonSerialize();

            predictionProfile.CreateNewCategory_IncludeSubDirectories =
                W.PredictionProfile_ImportSettings_IncludeSubDirectories.IsChecked.Value;
            predictionProfile.CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting =
                W.PredictionProfile_ImportSettings_ShouldConsiderTimeFrame.IsChecked.Value;

            // If the selected item's tag can't be read as an integer, the error is swallowed: the
            // stored days value stays as it was and the other fields are still saved.
            try
            {
                predictionProfile.CreateNewCategory_ImportFileThatWereUsedXDaysAgo =
                    W.PredictionProfile_ImportSettings_TimeFrameInDaysAgo.SelectedItemsTagValueAsInteger();
            }
            catch
            {
            }

            predictionProfile.CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile =
                W.PredictionProfile_ImportSettings_SkipDuplicationsOrOlderVersionsOfTheSameFile.IsChecked.Value;

            // Called on every single change, with shouldBackup false.
            ConfigManager.Instance.UpdatePredictionProfile(predictionProfile, shouldBackup: false);
        }

        private void Apply_DB_To_UI()
        {
            var predictionProfile = ConfigManager.Instance.PredictionProfile;

            // The stored JSON is turned back into a lookup, and each toggle is checked according
            // to the entry under its Tag string.
            var fileListDict = predictionProfile.CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool
                .SafeSelectedFileTypeList();
            foreach (ToggleButton toggle in W.PredictionProfile_ImportSettings_FileTypesTogglesPanel.Children)
            {
                var str = toggle.Tag.ToString();
                toggle.IsChecked = fileListDict.SafeGetValue(str);
            }

            // These assignments don't save anything, because the Checked and Unchecked handlers
            // are attached only after this method returns.
            W.PredictionProfile_ImportSettings_IncludeSubDirectories.IsChecked =
                predictionProfile.CreateNewCategory_IncludeSubDirectories;
            W.PredictionProfile_ImportSettings_ShouldConsiderTimeFrame.IsChecked =
                predictionProfile.CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting;

            try
            {
                // If no item can be selected for the stored days value, the error is swallowed and
                // the combo box keeps its current selection.
                W.PredictionProfile_ImportSettings_TimeFrameInDaysAgo.SelectItemMatchingTag(
                    predictionProfile.CreateNewCategory_ImportFileThatWereUsedXDaysAgo, 0.01);
            }
            catch
            {
            }

            W.PredictionProfile_ImportSettings_SkipDuplicationsOrOlderVersionsOfTheSameFile.IsChecked =
                predictionProfile.CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile;
        }

        internal override void WireOnClosed()
        {
        }
    }
}
