namespace Syrira.Corpus.Common.UserCategories
{
    /// <summary>
    /// What a custom category keeps of the documents it is made from; the values are the Tags of the
    /// profile toggles in the category wizard.
    /// </summary>
    public enum CustomCategoryType
    {
        /// <summary>
        /// Every word the documents use.
        /// </summary>
        Vocabulary = 1,

        /// <summary>
        /// Only the words the documents use again and again.
        /// </summary>
        Trending = 2,

        /// <summary>
        /// Every word and every sentence.
        /// </summary>
        Comprehensive = 3
    }
}
