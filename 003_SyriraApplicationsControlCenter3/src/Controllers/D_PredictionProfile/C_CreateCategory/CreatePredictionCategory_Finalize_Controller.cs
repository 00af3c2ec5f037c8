/*
 * Runs the last step of creating a custom prediction category. It shows a summary of the scanned
 * import data, takes a category name and one of three import profiles, and starts an asynchronous
 * import through CategoryCreationManager. WireOnLoaded must run before SwitchToFinalizationMode or
 * StartImportCategory, because it creates the masked-name behaviour and the toggle selector that
 * both of them use. The import takes three callbacks: the progress callback dims and locks the
 * import button, and the other two restore it through ResetImportButton. One of those two reports
 * an empty category and the other handles success. Every user message goes through SetStatusText.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Syrira.Applications.ControlCenter3.Core.Managers.CreateCategory;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.B_Categories;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
// ReSharper disable LocalizableElement

namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory
{
    internal class CreatePredictionCategory_Finalize_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        /// <summary>
        /// Wraps the category-name box and is set in WireOnLoaded; until then it is null.
        /// </summary>
        private MaskedTextBoxBehaviour MaskedBehaviour { get; set; }
        /// <summary>
        /// Built over the Vocabulary, Trending and Comprehensive toggles; in StartImportCategory
        /// the selected toggle's tag becomes the CustomCategoryType.
        /// </summary>
        private TogglesSingleSelector TogglesSelector { get; set; }

        /// <summary>
        /// Called when the wizard reaches this step: it refreshes the summary, resets the name box,
        /// makes Trending the default profile and puts focus on the name box.
        /// </summary>
        public void SwitchToFinalizationMode()
        {
            UpdateImportDataSummary();
            MaskedBehaviour.InitToMaskedState();
            W.PredictionProfile_CreatePredictionCategory_Finalization_Toggle_Trending.IsChecked = true;
            W.PredictionProfile_CreatePredictionCategory_Finalization_CategoryNameTextBox.Focus();
        }

        private void UpdateImportDataSummary()
        {
            // For example, an import state with 3 files, 120 sentences and 900 unique words shows
            // "(3 documents, 120 sentences, 900 unique words)".
            var state = CategoryCreationManager.Instance.GetImportState();
            W.PredictionProfile_CreatePredictionCategory_Finalization_ImportDataSummary.Text =
                "({0} documents, {1} sentences, {2} unique words)".SafeFormat(state.UniqueExploredFilesCount,
                    state.TotalSentencesToLearn,
                    state.UniqueWordsSet.SafeCount());
        }

        internal override void WireOnLoaded()
        {
            MaskedBehaviour =
                MaskedTextBoxBehaviour.Create(
                    W.PredictionProfile_CreatePredictionCategory_Finalization_CategoryNameTextBox);
            TogglesSelector =
                TogglesSingleSelector.Create(new[]
                {
                    W.PredictionProfile_CreatePredictionCategory_Finalization_Toggle_Vocabulary,
                    W.PredictionProfile_CreatePredictionCategory_Finalization_Toggle_Trending,
                    W.PredictionProfile_CreatePredictionCategory_Finalization_Toggle_Comprehensive
                });
            WireImportTriggers();
        }

        private void WireImportTriggers()
        {
            // Clicking the button and pressing Enter both lead to StartImportCategory, so its
            // checks cover both paths.
            W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Button.Click +=
                (sender, args) => StartImportCategory();

            var importButton = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Button;
            // Enter anywhere in the finalization step starts an import, not only in the name box,
            // but only while its import button shows and no import runs (the first progress
            // report makes the button unclickable until the import ends). The key is then handled,
            // so a focused import button doesn't click a second import.
            W.PreviewKeyDown += (sender, args) =>
            {
                if (args.Key == Key.Return && importButton.IsVisible && importButton.IsHitTestVisible)
                {
                    args.Handled = true;
                    StartImportCategory();
                }
            };
        }

        private void StartImportCategory()
        {
            var categoryNameInUi = MaskedBehaviour.GetText();
            // An empty name stops here; it shows a message and returns focus to the box before any
            // other check runs.
            if (categoryNameInUi.IsNullOrEmpty())
            {
                SetStatusText("Please enter a category name");
                W.PredictionProfile_CreatePredictionCategory_Finalization_CategoryNameTextBox.Focus();
                return;
            }

            // The name is rejected rather than cleaned up: if EnsureCategoryValidFilename changes
            // it in any way, the user sees the allowed-characters message and nothing is imported.
            var filteredCategoryName = categoryNameInUi.EnsureCategoryValidFilename();
            if (categoryNameInUi != filteredCategoryName)
            {
                SetStatusText(
                    "Category name can contain only letters, dashes, digits and spaces, for example 'Customer Presentations 2020'");
                return;
            }

            // For a name that already exists, the user is asked Yes/No. No cancels, and Yes goes
            // on to import under the same name.
            if (CustomCategoryDirectoryServices.Instance.IsCategoryExists(filteredCategoryName) &&
                !InfoDialogWindow.YesNo("Category name '{0}' already exists. Override existing category?".SafeFormat(
                    filteredCategoryName)))
            {
                return;
            }

            var selectedToggle = TogglesSelector.GetSelectedToggle();
            if (selectedToggle == null)
            {
                SetStatusText("Please select one of the import profiles.");
                return;
            }

            // Each profile toggle's Tag must hold the integer value of its CustomCategoryType,
            // because the tag is cast straight to the enum.
            var profile = (CustomCategoryType) selectedToggle.SelectedItemsTagValueAsInteger();

            var importButton = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Button;
            var buttonTextBlock = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Text;
            // The label is read before the first progress report overwrites it, so both ending
            // callbacks can put it back.
            var originalText = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Text.Text;

            CategoryCreationManager.Instance.Async_ImportAsNewCategory(W, filteredCategoryName, profile, percentage =>
                {
                    // Every progress report locks and dims the button, and this also stops the
                    // Enter handler from starting a second import. For example, 8 is shown as
                    // "Creating Category 8.0% ...".
                    importButton.IsHitTestVisible = false;
                    importButton.Opacity = 0.6;
                    buttonTextBlock.Text = "Creating Category {0:0.0}% ...".SafeFormat(percentage);
                },
                () =>
                {
                    SetStatusText(
                        "This profile creates an empty category. Please try to import using the 'Vocabulary' or 'Comprehensive' profile");
                    // Selects Vocabulary so a retry uses a different profile than the one that
                    // produced an empty category.
                    W.PredictionProfile_CreatePredictionCategory_Finalization_Toggle_Vocabulary.IsChecked = true;
                    ResetImportButton(originalText);
                },
                () =>
                {
                    InfoDialogWindow.Info(
                        "Congratulations! Your new category was created successfully and will now appear in your custom categories list.");

                    // After success the button is restored, the custom list is refreshed, and the
                    // wizard is reset to its Import panel with fresh scanning data for the next
                    // category.
                    ResetImportButton(originalText);
                    W.GetController<PredictionCategories_CustomCategories_Controller>().RefreshCustomCategories();
                    W.GetController<CreatePredictionCategory_Panels_Controller>()
                        .SetPanelsMode(CreationPredictionCategoryPanelsMode.Import);
                    W.GetController<CreatePredictionCategory_Scanning_Controller>().InitializeScanningData();

                    // Selects the outer categories tab first and then its custom-categories tab,
                    // so the new category is in view.
                    W.PredictionProfile_PredictionCategories_TabItem.IsSelected = true;
                    W.PredictionProfile_PredictionCategories_CustomCategories_EntireTabItem.IsSelected = true;
                });
        }

        /// <summary>
        /// Undoes everything the progress callback set: click handling, opacity and the button
        /// text.
        /// </summary>
        private void ResetImportButton(string originalText)
        {
            var importButton = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Button;
            var buttonTextBlock = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_Text;
            importButton.IsHitTestVisible = true;
            importButton.Opacity = 1;
            buttonTextBlock.Text = originalText;
        }

        /// <summary>
        /// Opacity is set to 0 before the text changes, so each new message fades in from
        /// transparent even if an earlier one is still visible.
        /// </summary>
        private void SetStatusText(string s)
        {
            var label = W.PredictionProfile_CreatePredictionCategory_Finalization_ImportAsCategory_StatusTextBlock;
            label.Visibility = Visibility.Visible;
            label.Opacity = 0;
            label.Text = s;
            label.FadeInForXSeconds(6, 0.5);
        }

        internal override void WireOnClosed()
        {
        }
    }
}
