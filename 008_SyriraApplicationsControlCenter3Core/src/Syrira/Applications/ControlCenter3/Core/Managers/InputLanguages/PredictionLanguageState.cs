namespace Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages
{
    /// <summary>
    /// One of the system's input languages, as the prediction settings see it.
    /// </summary>
    public class PredictionLanguageState
    {
        public string Language3Iso { get; set; }
        public string LanguageFriendlyName { get; set; }

        /// <summary>
        /// Whether the prediction engine can predict in this language.
        /// </summary>
        public bool IsSupported { get; set; }

        /// <summary>
        /// Whether the user chose to predict in this language.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
