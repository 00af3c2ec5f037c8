using System.ServiceModel;

namespace Syrira.Adapter.CentralWcfConnector.Contracts
{
    /// <summary>
    /// The central service's operations that the Control Center calls.
    /// </summary>
    [ServiceContract]
    public interface IPeripheralsWcfService
    {
        [OperationContract]
        VersionInformation GetVersionInformation();

        /// <summary>
        /// JSON of a Dictionary&lt;string, double&gt;: category to its linkage with the user's typing, in [-1, 1].
        /// </summary>
        [OperationContract]
        string Data_TopLinkedCategories();

        /// <summary>
        /// Makes the corpus languages the ones the prediction profile marks selected.
        /// </summary>
        [OperationContract]
        void Services_SyncCorpusWithLanguageSettings(bool forceResync);

        /// <summary>
        /// Records where the user's data lives; a path other than the one already recorded replaces
        /// it only when allowReplacingRecordedPath. True when the path was recorded.
        /// </summary>
        [OperationContract]
        bool Services_UpdateUserDataPath(string userDataPath, bool allowReplacingRecordedPath);

        /// <summary>
        /// Hands the engine the user's documents to learn from; gives how many it recorded.
        /// </summary>
        [OperationContract]
        int Services_LearnFromDocuments(string[] documentPaths);
    }
}
