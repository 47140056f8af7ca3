using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;
using System.IO;
using System.Xml;

using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Configuration class that load and manage the configuration used by
    /// the service.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Configuration file name.
        /// </summary>
        private const string CONFIGURATION_FILE_NAME = "GatewayService.config";
        
        /// <summary>
        /// Configuration file path
        /// </summary>
        public static string configurationFile;

        /// <summary>
        /// Collection of GatewaySources and Service Settings in one collection
        /// </summary>
        public static ObservableCollection<Object> settings;

        /// <summary>
        /// Container for the Gateway Service settings;
        /// </summary>
        public static ServiceSettings serviceSettings = null;
        /// <summary>
        /// XMLWriter settingsas used for creating the configuration file.
        /// </summary>
        private static XmlWriterSettings xmlWriterSettings;

        /// <summary>
        /// Serializer that loads and saves the content of the configuration
        /// file.
        /// </summary>
        private static GenericSerializer genericSerializer;

       /// <summary>
        /// Gateway Service Settings
        /// </summary>
        public static ServiceSettings ServiceSettings
        {
            // Returns whatever the settings collection last assigned; stays null when the
            // configuration file holds no ServiceSettings entry, and callers that read
            // GatewayServiceName from it then throw.
            get
            {
                return serviceSettings;
            }
            set
            {

                // Replacing the object does not move the PropertyChanged subscription made in the
                // static constructor, so changes on a later instance are not written back to disk.
                serviceSettings = value;
                OnGlobalPropertyChanged("ServiceSettings");
            }

        }
        /* Custom event handler that is triggered when a global property is chnaged */
        private static event PropertyChangedEventHandler GlobalPropertyChanged = delegate { };
        
        private static void OnGlobalPropertyChanged(string propertyName)
        {
            GlobalPropertyChanged(typeof(Configuration), new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initializes the configuration and loads the settings from the
        /// configuration file on disk.
        /// </summary>
        static Configuration()
        {
            // The file is looked up next to the executable, not in the working directory, so a
            // service started by the service control manager still finds it.
            configurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,CONFIGURATION_FILE_NAME);
            
            // Create a new container to receive the settings.

            settings = new ObservableCollection<object>();

            // The handler is attached before the file is read, because ReadXml adds every loaded
            // object through this collection and the handler is what fills Gateways and
            // ServiceSettings.
            settings.CollectionChanged += settings_CollectionChanged;


            // Indented output keeps the configuration file readable by hand; the same settings are
            // reused for every write.
            xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent=true;
            // Create the serializer we will use to deserialize / serialize the
            // content of the configuration file.
            genericSerializer = new GenericSerializer();

            // Open the configuration file and load the data.
            using (XmlReader reader = XmlReader.Create(configurationFile))
            {
                // A missing or malformed file throws here, inside the static constructor, which
                // leaves the whole Configuration type unusable for the rest of the process.
                genericSerializer.ReadXml(reader);
            }
            
            // Listen on changes on the global properties.
            GlobalPropertyChanged += HandleGlobalPropertyChanged;

            // Listen on changes of our settings
            if (ServiceSettings != null)
            {
                // Subscribed only after loading, so the loading itself does not trigger a write;
                // from then on every setting change rewrites the whole file.
                ServiceSettings.PropertyChanged += ServiceSettings_PropertyChanged;
            }
            
        }
        /// <summary>
        /// Writes the current settings to the configuration file.
        /// </summary>
        public static void WriteConfiguration()
        {
            // Rewrites the file from the full settings collection each time, so gateway sources
            // and service settings are always saved together.
            if (genericSerializer != null && !string.IsNullOrEmpty(configurationFile))
            {
                // Save the content of the configuration file. It is written in memory first, so a
                // failure leaves the file on disk as it was.
                MemoryStream buffer = new MemoryStream();
                using (XmlWriter writer = XmlWriter.Create(buffer,xmlWriterSettings))
                {
                    genericSerializer.WriteXml(writer);
                }
                File.WriteAllBytes(configurationFile, buffer.ToArray());
            }
        }

        //this method is called when a property of the service settings changes
        static void ServiceSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Persists immediately on every property change; several changes in a row produce
            // several full writes.
            WriteConfiguration();
        }

        /// <summary>
        /// The global configuration information.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Specific Event values</param>
        static void HandleGlobalPropertyChanged(object sender, PropertyChangedEventArgs e)
        {



            // Only the ServiceSettings name is recognised, and even that case takes no action.
            switch (e.PropertyName)
            {
                case "ServiceSettings":
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Global Setting Collection Changed
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Specific Event values</param>
        static void settings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            
            // NewItems is null for Remove, Reset and Move actions, so anything but adding to
            // settings throws here.
            foreach (Object o in e.NewItems)
            {
                
                // Get this objects type
                Type TypeToCheck = o.GetType();

                // Check for a GatewaySource
                if (TypeToCheck.IsAssignableFrom(typeof(FileSystem)) || 
                   TypeToCheck.IsAssignableFrom(typeof(SearchKey)) ||  TypeToCheck.IsAssignableFrom(typeof(ConstantKey)))
                {
                    // Loaded gateway sources are forwarded to GatewayCollection, whose own handler
                    // then resolves their Path and Installed values.
                    GatewayCollection.Gateways.Add((GatewaySource)o);

                }
                // Check for a Service Settings update
                if (TypeToCheck.IsAssignableFrom(typeof(ServiceSettings)))
                {
                    // When several ServiceSettings entries are loaded, the last one wins.
                    ServiceSettings = (ServiceSettings)o;
                }

            }
        }
    }
}
