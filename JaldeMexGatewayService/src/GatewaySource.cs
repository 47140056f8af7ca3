using System;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Abstract class defining a Gateway from which the different out of the box
    /// gateways will derive.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(FileSystem))]
    [KnownType(typeof(ConstantKey))]
    [KnownType(typeof(SearchKey))]
    [KnownType(typeof(CurrentGateway))]
    public abstract class GatewaySource 
    {
        /*Public property to refer to the service.*/
        [DataMember]
        public string Name { get; set; }
        /*Path to the service*/
        [XmlIgnore]
        [DataMember]        
        public string Path { get; set; }
        /*Returns true if the resource is present on disk.*/
        [XmlIgnore]
        [DataMember]
        public Boolean Installed { get; set; }
        /*True if this gateway should be suggested to the user.*/
        [DataMember]
        public Boolean Suggested { get; set; }
        /// <summary>
        /// Not used by either equality comparer.
        /// </summary>
        [DataMember]
        public String Dependency { get; set; }
    }
}
