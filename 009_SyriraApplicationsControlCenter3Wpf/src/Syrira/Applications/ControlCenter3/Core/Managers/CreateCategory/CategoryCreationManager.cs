using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.CreateCategory
{
    /// <summary>
    /// The category wizard's work, off the UI thread: scanning the user's folders, then making a
    /// category of what the last scan found. Every callback runs on the owner window's thread.
    /// </summary>
    public class CategoryCreationManager
    {
        #region Singleton

        public static volatile CategoryCreationManager Instance = new CategoryCreationManager();

        private CategoryCreationManager()
        {
        }

        #endregion Singleton

        /// <summary>
        /// What the last scan found; empty before any scan.
        /// </summary>
        CustomCategoryImportState ImportState { get; set; } = new CustomCategoryImportState();

        #region Public interface

        public CustomCategoryImportState GetImportState()
        {
            return ImportState;
        }

        /// <summary>
        /// Scans the folders as the import settings of the prediction profile say, and keeps what
        /// it found for the import.
        /// </summary>
        public void Async_ScanFolders(Window owner, IEnumerable<string> folders, Action<double> progressCallback, Action<CustomCategoryImportState> completedCallback)
        {
            var importSettings = ConfigManager.Instance.PredictionProfile;
            ThreadPool.QueueUserWorkItem(state =>
            {
                var importState = CustomCategoryDirectoryServices.Instance.ScanFolders(folders, importSettings,
                    percentage => owner.CrossThreadExecute(() => progressCallback(percentage)));
                ImportState = importState;
                owner.CrossThreadExecute(() => completedCallback(importState));
            });
        }

        /// <summary>
        /// Makes a category of the last scan's findings, replacing one of the same name. When the
        /// chosen type keeps nothing of them (a trending category of rarely repeated words),
        /// nothing is written and emptyResultCallback runs instead of completedCallback.
        /// </summary>
        public void Async_ImportAsNewCategory(Window owner, string categoryName, CustomCategoryType categoryType, Action<double> progressCallback, Action emptyResultCallback, Action completedCallback)
        {
            var importState = ImportState;
            progressCallback(0);
            ThreadPool.QueueUserWorkItem(state =>
            {
                var created = CustomCategoryDirectoryServices.Instance.CreateCategory(categoryName, categoryType, importState);
                owner.CrossThreadExecute(() =>
                {
                    if (!created)
                    {
                        emptyResultCallback();
                        return;
                    }
                    progressCallback(100);
                    completedCallback();
                });
            });
        }

        #endregion Public interface
    }
}
