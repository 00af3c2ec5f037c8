namespace Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef
{
    /// <summary>
    /// The office programs the suite has an adapter for.
    /// </summary>
    public enum AdapterName
    {
        Word,
    }
}
