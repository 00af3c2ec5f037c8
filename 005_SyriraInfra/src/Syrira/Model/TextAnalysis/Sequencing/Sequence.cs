namespace Syrira.Model.TextAnalysis.Sequencing
{
    /// <summary>
    /// A phrase the user typed, with how often it was seen.
    /// </summary>
    public class Sequence
    {
        public string Text { get; set; }

        public int Frequency { get; set; }
    }
}
