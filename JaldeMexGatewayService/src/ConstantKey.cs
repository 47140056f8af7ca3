using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// ConstantKey Gateway that will locat its service using a constant key
    /// in the registry.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConstantKey : GatewaySource
    {
        /*Regsitry key name where to find the entry*/
        [DataMember]
        public string KeyName { get; set; }
        /*Expected key value*/
        [DataMember]
        public string KeyValue { get; set; }
        /*Path to the service's folder*/
        [DataMember]
        public string Folder { get; set; }
        /*Path to the service's executable.*/
        [DataMember]
        public string Executable { get; set; }
    }
}
