/*
 * Contract for controllers bound to a NetworkStatisticsExportWindow through W, with
 * initialization, loaded and closed wiring hooks.
 */
using Syrira.Applications.ControlCenter3.UI.UI.NetworkStatisticsExport;

namespace Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers
{
    public interface INetworkStatisticsExportController
    {
        NetworkStatisticsExportWindow W { get; set; }

        void WireOnInitialization();
        void WireOnLoaded();
        void WireOnClosed();
    }
}
