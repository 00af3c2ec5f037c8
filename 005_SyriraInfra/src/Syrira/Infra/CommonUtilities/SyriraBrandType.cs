namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The brand the installer set up: Syrira itself or a partner's brand of it.
    /// </summary>
    public enum SyriraBrandType
    {
        Syrira,
        DSA,
    }
}
