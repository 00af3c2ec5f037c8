using System.Collections.Generic;

namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The Anywhere section of the shared configuration.
    /// </summary>
    public class V2_Configuration_Anywhere
    {
        public bool Anywhere_IsSyriraAnywhereEnabled { get; set; } = true;
        public bool Anywhere_IsAutoOnEnabled { get; set; } = true;
        public bool Anywhere_DisableSyriraAnywhereInSelectedApplications { get; set; }

        /// <summary>
        /// The process names, one per application, where Anywhere stays off while the option above is set.
        /// </summary>
        public List<string> Anywhere_SelectedApplicationsWhereSyriraAnywhereIsDisabled { get; set; } = new List<string>();
    }
}
