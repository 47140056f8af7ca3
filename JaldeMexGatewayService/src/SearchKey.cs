using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// SearchKey Gateway that will locat its service using a search in
    /// the registry. Search is a conditional match using a string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SearchKey : GatewaySource
    {
        /*Registry key name where to find the entry*/
        [DataMember]
        public string KeyName { get; set; }
        /*Key attribute that should be fetch using KeySearchAttributeValue*/
        [DataMember]
        public string KeySearchAttribute { get; set; }
        /*This string is the value that must be present into the search attribute*/
        [DataMember]
        public string KeySearchAttributeValue { get; set; }
        /*This value is the one where we find the final content.*/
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
