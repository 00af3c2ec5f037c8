namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The master section of the shared configuration: the general switches of the Control Center.
    /// The initial values are those of a fresh installation.
    /// </summary>
    public class V2_Configuration_Master
    {
        #region Meta

        public int Meta_LastAgreedPrivacyPolicyVersion { get; set; }

        /// <summary>
        /// The furthest tutorial stage reached, as a byte of the completion mode; 0 is not completed.
        /// </summary>
        public byte Meta_TutorialCompletionMode { get; set; }

        /// <summary>
        /// Set once the user finished the welcome steps and Syrira was activated for them.
        /// </summary>
        public bool Meta_IsSyriraActivated { get; set; }

        #endregion Meta

        #region Dashboard and general

        public bool Dashboard_MasterSwitch_PredictiveTyping { get; set; } = true;

        /// <summary>
        /// JSON of a Dictionary&lt;string, double&gt;: category to its linkage, as last shown.
        /// </summary>
        public string Dashboard_PersonalTypingTopics_DictionaryBetweenStringAndDouble { get; set; }

        public bool General_ShowProgressBarWhenRunningBackgroundTasks { get; set; } = true;

        #endregion Dashboard and general

        #region Applications and prediction

        /// <summary>
        /// JSON of a Dictionary&lt;int, bool&gt;: built-in application id to whether prediction runs there
        /// (1 Word, 2 Outlook, 3 PowerPoint, 4 Excel).
        /// </summary>
        public string Applications_BuiltInApplications_DictionaryBetweenIntAndBool { get; set; } = "{\"1\":true,\"2\":true,\"3\":true,\"4\":true}";

        public bool Prediction_Advanced_OptimizeForPeopleWithDisabilities { get; set; }
        public bool Prediction_Advanced_OfferSpellingCorrectionsBasedOnUserVocabulary { get; set; } = true;
        public bool Prediction_Advanced_OfferUpperCaseCorrectionInTheBeginningOfSentences { get; set; } = true;
        public bool Prediction_CoreServices_TextPrediction { get; set; } = true;
        public bool Prediction_CoreServices_SpellingCorrection { get; set; } = true;
        public bool Prediction_CoreServices_MultiWordPrediction { get; set; } = true;

        /// <summary>
        /// The active suggestion interaction profile, as a byte.
        /// </summary>
        public byte Prediction_PredictionInteractivity_ActiveProfileID { get; set; }

        #endregion Applications and prediction

        #region Notifications

        public bool Notifications_MainSettings_EnableAchievementNotifications { get; set; } = true;
        public bool Notifications_MainSettings_EnableTipsAndFeatureNotifications { get; set; } = true;
        public bool Notifications_MainSettings_EnableEssentialSystemNotifications { get; set; } = true;

        #endregion Notifications
    }
}
