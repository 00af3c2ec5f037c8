using System.Collections.Generic;

namespace Syrira.Corpus.Common.UserCategories
{
    /// <summary>
    /// A category the user made from documents, kept as JSON in the custom categories folder.
    /// </summary>
    public class CustomCategory
    {
        public string Name { get; set; }
        public CustomCategoryType Type { get; set; }
        public bool IsShared { get; set; }

        /// <summary>
        /// Each word in lower case with how often the documents use it.
        /// </summary>
        public Dictionary<string, int> Words { get; set; }

        /// <summary>
        /// The sentences themselves, kept by the comprehensive type only.
        /// </summary>
        public List<string> Sentences { get; set; }
    }
}
