namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The interface section of the shared configuration: how suggestions are accepted and announced.
    /// </summary>
    public class V2_Configuration_Interface
    {
        public bool EnableWishfulTabTechnology { get; set; } = true;
        public bool AlwaysAcceptPredictionsUsingRightArrowInGmail { get; set; }
        public bool UseControlShiftArrowInsteafOfControlArrow { get; set; }
        public bool AcceptPredictions_UsingTabKey { get; set; } = true;
        public bool AcceptPredictions_UsingEnterKey { get; set; }
        public bool AcceptPredictions_UsingRightArrowKey { get; set; }
        public bool IsSoundAssistanceEnabled { get; set; }
    }
}
