using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// FileSystem Gateway that will locat its service on disk using a path+executable
    /// model.
    /// </summary>
    [Serializable]
    [DataContract]
   
    public class FileSystem : GatewaySource
    {
        /*Optional special folder path. This folder can be created by 
         * calling System.Environment.GetFolderPath. Thanks to this
         * feature, folders such as the localized "Program Files" folder
         * can be described.*/
        [DataMember]
        public string SpecialFolder { get; set; }
        /*Path to the service's folder*/
        [DataMember]
        public string Folder { get; set; }
        /*Path to the service's executable.*/
        [DataMember]
        public string Executable { get; set; }
    }
}
