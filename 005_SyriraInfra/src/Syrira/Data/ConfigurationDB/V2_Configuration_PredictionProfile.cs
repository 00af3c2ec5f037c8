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
    }
}
