using System.Runtime.Serialization;


namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Global Recheck Settings for the service.
    /// </summary>
    [DataContract]
    public class RecheckSettings
    {
        /// <summary>
        /// Enable / Disable status of the auto-recheck feature.
        /// </summary>
        [DataMember]
        public bool RecheckEnabled { get; set; }

        /// <summary>
        /// Defines the interval at which the recheck process should happen.
        /// </summary>
        [DataMember]
        public decimal RecheckRange { get; set; }
    }
}
