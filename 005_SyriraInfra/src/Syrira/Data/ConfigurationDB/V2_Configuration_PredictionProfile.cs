namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The prediction-profile section of the shared configuration, kept by the Control Center and read
    /// by the central service.
    /// </summary>
    public class V2_Configuration_PredictionProfile
    {
        /// <summary>
        /// JSON of a Dictionary&lt;string, bool&gt;: three-letter language code to whether it is selected.
        /// </summary>
        public string SelectedLanguages_DictionaryBetweenStringAndBool { get; set; }

        /// <summary>
        /// JSON of a List&lt;string&gt;: the built-in categories the user selected.
        /// </summary>
        public string BuiltInCategories_SelectedCategories_ListOfStrings { get; set; }

        /// <summary>
        /// JSON of a List&lt;string&gt;: the custom categories the user selected.
        /// </summary>
        public string CustomCategories_SelectedCategories_ListOfStrings { get; set; }

        #region Creating a category from the user's files

        /// <summary>
        /// JSON of a Dictionary&lt;string, bool&gt;: file type to whether it is imported.
        /// </summary>
        public string CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool { get; set; }
        public bool CreateNewCategory_IncludeSubDirectories { get; set; } = true;
        public bool CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting { get; set; }
        public int CreateNewCategory_ImportFileThatWereUsedXDaysAgo { get; set; } = 365;
        public bool CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile { get; set; } = true;

        #endregion Creating a category from the user's files
    }
}
