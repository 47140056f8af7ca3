using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Serialized by XmlSerializer as part of the configuration file; all public read/write
    /// properties are written.
    /// </summary>
    [Serializable]
    public class ServiceSettings : INotifyPropertyChanged
    {

        /// <summary>
        /// Enable / Disable status of the auto-recheck feature.
        /// </summary>
       
        private bool enableRecheck;

        /// <summary>
        /// Used everywhere to query the service control manager; no notification, so changing it
        /// does not rewrite the file.
        /// </summary>
        public string GatewayServiceName { get; set; }

        /// <summary>
        /// Enable / Disable status of the auto-recheck feature.
        /// </summary>
        public bool EnableRecheck {
            get
            {
                return enableRecheck;
            }
            set
            {
                // Notifies even when the value does not change, so every assignment rewrites the
                // configuration file.
                enableRecheck = value;
                NotifyPropertyChanged("EnableRecheck");
            }
        }

        /// <summary>
        /// Defines the interval at which the recheck process should happen.
        /// </summary>
        private int recheckTimeSpan;
        /// <summary>
        /// The unit is not fixed by this class.
        /// </summary>
        public int RecheckTimeSpan {
            get
            {
                return recheckTimeSpan;
            }
            set
            {
                // Notifies on every assignment, including to the same value, which triggers a file
                // write.
                recheckTimeSpan = value;
                NotifyPropertyChanged("RecheckTimeSpan");
            }
        }

        /// <summary>
        /// Last active gateway that was detected or forced.
        /// </summary>
        private string lastActiveGateway;
        /// <summary>
        /// Read and written as a plain string.
        /// </summary>
        public string LastActiveGateway {
            get
            {
                return lastActiveGateway;
            }
            set
            {
                // Notifies on every assignment, which triggers a file write.
                lastActiveGateway = value;
                NotifyPropertyChanged("LastActiveGateway");
            }
        }



        /// <summary>
        /// Plain auto-property; changing it does not trigger a file write.
        /// </summary>
        public string GatewayProcessName { get; set; }

        /// <summary>
        /// Change in status notification
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //Notify Change in status notification
        private void NotifyPropertyChanged(string property)
        {
            // The null check skips the event until Configuration subscribes after loading, so
            // deserialization does not write the file.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Time in seconds to wait for a CODESYS Service to respond to a Configuration Request (aka notify).
        /// </summary>
        public uint WinXPServicePollingInterval { get; set; }


    }
}
