namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The edition the installer set up; its name is shown to the user as it is written.
    /// </summary>
    public enum SyriraEditionType
    {
        Basic,
        Essentials,
        Professional,
        Regular,
        Live,
        KeyboardOnly,
        Education,
        Business,
        Enterprise,
        EnterpriseEdition,
        EW,
        VillagesEdition,
        IDGULP_PERSONAL,
    }
}
