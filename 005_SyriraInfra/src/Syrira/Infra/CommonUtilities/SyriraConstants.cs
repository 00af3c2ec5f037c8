namespace Syrira.Infra.CommonUtilities
{
    public static class SyriraConstants
    {
        /// <summary>
        /// The first argument the link-database exporter must be started with.
        /// </summary>
        public static string EpActivation()
        {
            return "SYRIRA_LINK_EXPORT";
        }

        /// <summary>
        /// The password of the link database.
        /// </summary>
        public static string LinkActivation()
        {
            return "SYRIRA_LINK_DATABASE";
        }
    }
}
