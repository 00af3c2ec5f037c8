using System.Collections.Generic;
using Syrira.Applications.ControlCenter3.Core.Managers.CreateCategory;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    /// <summary>
    /// The scanning stage of the create-category wizard: the user picks a folder of documents, the
    /// scan runs with its progress shown, and its end moves the wizard to the final stage.
    /// </summary>
    internal class CreatePredictionCategory_Scanning_Controller : AbsMainWindowController
    {
        private List<string> ScannedFolders { get; set; } = new List<string>();

        /// <summary>
        /// Counts the scans started, so the end of a scan that was cleared meanwhile is ignored.
        /// </summary>
        private int ScanNumber { get; set; }

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            W.PredictionProfile_CreatePredictionCategory_Import_Scan_Button.Click += (sender, args) => StartScanning();
        }

        /// <summary>
        /// Forgets the folders and progress of the last scan; a scan still running then ends
        /// without moving the wizard on.
        /// </summary>
        internal void InitializeScanningData()
        {
            ScanNumber++;
            ScannedFolders = new List<string>();
            W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressPercentage.Text = string.Empty;
        }

        private void StartScanning()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = "Choose the folder of documents to learn from" })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                InitializeScanningData();
                ScannedFolders.Add(dialog.SelectedPath);
            }

            var scanNumber = ScanNumber;
            var panels = W.GetController<CreatePredictionCategory_Panels_Controller>();
            panels.SetPanelsMode(CreationPredictionCategoryPanelsMode.Scanning);

            CategoryCreationManager.Instance.Async_ScanFolders(W, ScannedFolders,
                percentage =>
                {
                    if (scanNumber == ScanNumber)
                    {
                        W.PredictionProfile_CreatePredictionCategory_Scanning_ProgressPercentage.Text = "{0:0}%".SafeFormat(percentage);
                    }
                },
                importState =>
                {
                    if (scanNumber == ScanNumber)
                    {
                        panels.SetPanelsMode(CreationPredictionCategoryPanelsMode.Finalizing);
                    }
                });
        }

        internal override void WireOnClosed()
        {
        }
    }
}
