using System.Runtime.Serialization;

namespace Syrira.Adapter.CentralWcfConnector.Contracts
{
    [DataContract]
    public class VersionInformation
    {
        /// <summary>
        /// Major and minor version of the central service, e.g. 3.1.
        /// </summary>
        [DataMember]
        public double Syrira_VersionNumber { get; set; }
    }
}
