namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    public enum PostInstallationScenario
    {
        FreshInstall,
        Upgrade,
        UpgradeFromTrial,
        MarkedForForceOffer,
    }
}
