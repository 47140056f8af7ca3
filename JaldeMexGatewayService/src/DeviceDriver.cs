using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Device driver object.
    /// </summary>
    [DataContract]
    public class DeviceDriver
    {
        /// <summary>
        /// /// Device Driver ID
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// /// Device Driver DisplayedName
        /// </summary>
        [DataMember]
        public string DisplayedName { get; set; }

        /// <summary>
        /// /// Device Driver Category
        /// </summary>
        [DataMember]
        public string Category { get; set; }
        /// <summary>
        /// /// Device Driver Enabled
        /// </summary>
        [DataMember]
        public virtual bool Enabled { get; set; }


        /// <summary>
        /// Set from outside this class; no code here assigns it.
        /// </summary>
        [DataMember]
        public bool Exists { get; set; }

        /// <summary>
        /// COM port used by this driver.
        /// </summary>
        [DataMember]
        public string ComPort { get; set; }


        /// <summary>
        /// Port names to check with for this driver.
        /// </summary>
        [DataMember]
        public List<string> CheckWithPortNames { get; set; }
    }
}
