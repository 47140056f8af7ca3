using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// This class derviers from the GatewaySource and provides some
    /// additional information related to its status and confguration.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CurrentGateway : GatewaySource, INotifyPropertyChanged
    {
        /// <summary>
        /// Complete path to the Gateway's command (exe etc)
        /// </summary>
        [DataMember(Name = "Path")]
        public string path;

        /// <summary>
        /// Gateway Strategy Status
        /// </summary>
        [DataMember(Name = "Status")]
        public string status;


        /// <summary>
        /// Gateway Configuration Settings
        /// </summary>
        [DataMember(Name = "GatewayConfiguration")]
        GatewayConfiguration gatewayConfiguration;
        /// <summary>
        /// True if this service is a switch.
        /// </summary>
        [DataMember]
        public bool IsGatewaySwitch { get; set; }

        /*Path property that notifies on properties changes */
        public string Path
        {
            // Hides the inherited Path, so code holding a GatewaySource reference bypasses this
            // field and its notification.
            get
            {
                return path;
            }
            set
            {
               
                // Throws on null, so Path can never be set to null here.
                if (!value.Equals(path))
                {
                    path = value;
                    NotifyPropertyChanged("Path");
                }

                
            }
        }

        public string Status
        {
            get
            {
                return status;
            }
            set
            {

                // Throws on null; the status is expected to be a non-null string.
                if (!value.Equals(status))
                {
                    status = value;
                    NotifyPropertyChanged("Status");
                }


            }
        }

        public GatewayConfiguration GatewayConfiguration
        {
            get
            {
                return gatewayConfiguration;
            }
            set
            {

                // The static object.Equals accepts null on either side, so clearing the
                // configuration works.
                if (!Equals(value, gatewayConfiguration))
                {
                    gatewayConfiguration = value;
                    NotifyPropertyChanged("GatewayConfiguration");
                }


            }
        }
        


        // Declare the PropertyChanged event whioch should occur when the below properties change
        public event PropertyChangedEventHandler PropertyChanged;
        // NotifyPropertyChanged will raise the PropertyChanged event, passing the source property that is changing as a string. 
        public void NotifyPropertyChanged(string property)
        {
 
            // Copying the handler to a local first would avoid a race with unsubscription on
            // another thread.
            if (PropertyChanged != null)
            {
        
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }

        }//End of Notify Property Changed


    }
}
