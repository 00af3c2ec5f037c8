using System.Collections.Generic;

namespace Syrira.Corpus.Common.UserCategories
{
    /// <summary>
    /// What a scan of the user's documents found, from which a category is then made.
    /// </summary>
    public class CustomCategoryImportState
    {
        public int UniqueExploredFilesCount { get; internal set; }
        public long TotalSentencesToLearn { get; internal set; }
        public HashSet<string> UniqueWordsSet { get; } = new HashSet<string>();

        internal Dictionary<string, int> WordCounts { get; } = new Dictionary<string, int>();
        internal List<string> Sentences { get; } = new List<string>();
    }
}
