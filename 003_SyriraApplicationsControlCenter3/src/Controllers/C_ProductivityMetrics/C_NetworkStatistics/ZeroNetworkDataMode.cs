/*
 * Two modes for the network statistics controllers: SyncRequired and EmptyData.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.C_NetworkStatistics
{
    public enum ZeroNetworkDataMode
    {
        SyncRequired,
        EmptyData
    }
}
