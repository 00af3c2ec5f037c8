namespace Syrira.Model.TextAnalysis.Sequencing
{
    /// <summary>
    /// A word the user typed, with how often it was seen.
    /// </summary>
    public class Word
    {
        public string Text { get; set; }

        public int Frequency { get; set; }
    }
}
