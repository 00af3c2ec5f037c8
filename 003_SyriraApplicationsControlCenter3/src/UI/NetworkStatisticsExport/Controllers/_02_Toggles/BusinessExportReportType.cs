/*
 * The two business export report kinds: network productivity and user productivity.
 */
namespace Syrira.Applications.ControlCenter3.UI.UI.NetworkStatisticsExport.Controllers._02_Toggles
{
    public enum BusinessExportReportType
    {
        NetworkProductivityReport,
        UserProductivityReport
    }
}
