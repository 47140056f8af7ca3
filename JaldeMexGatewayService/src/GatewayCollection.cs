using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using System.IO;

using System.Management;
using JaldeMex.GatewayService.ServiceControl;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Utility class to help manage the gateway collection.
    /// </summary>
    public static class GatewayCollection
    {
        /// <summary>
        /// Global Property Changed event
        /// </summary>
        public static event PropertyChangedEventHandler GlobalPropertyChanged = delegate { };
        
        /// <summary>
        /// The global configuration information.
        /// </summary>
        /// <param name="propertyName"></param>
        public static void OnGlobalPropertyChanged(string propertyName)
        {
            // The event is initialised with an empty delegate, so invoking it without subscribers
            // never throws.
            GlobalPropertyChanged(typeof(GatewayCollection), new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gateways is created and hooked up before any other member can touch it, so every later
        /// Add runs the path resolution.
        /// </summary>
        static GatewayCollection()
        {
            // Create a new collection of Gateway Sources
            Gateways = new ObservableCollection<GatewaySource>();

            // Add bindings to this new object
            Gateways.CollectionChanged += Gateways_CollectionChanged;

        }

        private static CurrentGateway currentGateway = null;

        /// <summary>
        /// This is the currently active Gateway Service and it's corresponding settings.
        /// </summary>
        public static CurrentGateway CurrentGateway
        {
            get
            {
                // Resolved once and cached; after that the getter returns the cached object until
                // the setter or CheckCurrentGateway replaces it.
                if (currentGateway == null)
                {
                    currentGateway = new CurrentGateway();
                    //need to read the service's binary path, not the SCM's binary path, because there is the case:
                    //for the old ICE service the service registered in the SCM
                    //is not the real service it runs, which is ComponentRouter.
                    string serviceBinaryPath = JaldeMex.GatewayService.ServiceControl.ServiceMonitorManaged.GetServicePath(Configuration.ServiceSettings.GatewayServiceName);
                    // An empty path leaves a CurrentGateway with every field unset rather than
                    // null.
                    if (!String.IsNullOrEmpty(serviceBinaryPath))
                    {
                        currentGateway.Path = serviceBinaryPath;
                        foreach (GatewaySource gs in Gateways)
                        {
                            // Compared without case, as CheckCurrentGateway does.
                            if (String.Compare(serviceBinaryPath, gs.Path, true) == 0)
                            {
                                currentGateway.Name = gs.Name;
                                currentGateway.Suggested = gs.Suggested;
                                currentGateway.IsGatewaySwitch = false;
                                currentGateway.Status = ServiceMonitor.QueryServiceStatus(Configuration.ServiceSettings.GatewayServiceName).ToString();
                                // Reads the driver configuration from the folder that holds the
                                // service binary.
                                currentGateway.GatewayConfiguration = GatewayConfigurationServices.GetConfiguration(Path.GetDirectoryName(currentGateway.Path));
                                OnGlobalPropertyChanged("CurrentGateway");
                                return currentGateway;
                            }
                        }

                        // No known source matched the registered binary, so it is recorded as an
                        // unknown gateway with no driver configuration.
                        currentGateway.Name = "Unknown Service";
                        currentGateway.Suggested = false;
                        currentGateway.IsGatewaySwitch = false;
                        currentGateway.Status = ServiceMonitor.QueryServiceStatus(Configuration.ServiceSettings.GatewayServiceName).ToString();
                        currentGateway.GatewayConfiguration = null; 
                        OnGlobalPropertyChanged("CurrentGateway");
                        // Called after currentGateway is assigned, so its reads of CurrentGateway
                        // hit the cache instead of recursing.
                        AddUnknownServiceToConfiguration();
                       
                    }
                }
                return currentGateway;                
                
            }

            set {
                currentGateway = value; 
                OnGlobalPropertyChanged("CurrentGateway");
            
            }
        }
        /// <summary>
        /// Get updated copy of CurrentGateway;
        /// </summary>
        public static void CheckCurrentGateway()
        {
            try
            {
                // Any exception in this method, including a null ServiceSettings, is swallowed and
                // leaves CurrentGateway as it was.
                string serviceBinaryPath = JaldeMex.GatewayService.ServiceControl.ServiceMonitorManaged.GetServicePath(Configuration.ServiceSettings.GatewayServiceName);
                if (string.IsNullOrEmpty(serviceBinaryPath))
                {
                    // Goes through the setter, so subscribers are told the gateway is gone.
                    CurrentGateway = null;
                    return;
                }
                bool isKnownGateway = false;
                foreach (GatewaySource gs in Gateways)
                {
                    if (String.Compare(serviceBinaryPath, gs.Path, true) == 0)
                    {
                        isKnownGateway = true;
                        // When several sources share the path, the last match wins.
                        CurrentGateway = new CurrentGateway
                        {
                            Name = gs.Name,
                            Suggested = gs.Suggested,
                            IsGatewaySwitch = !(CurrentGateway != null
                                               && String.Compare(serviceBinaryPath, CurrentGateway.Path, true) == 0),
                            Path = gs.Path,
                            Installed = gs.Installed,
                            Status = ServiceMonitor.QueryServiceStatus(Configuration.ServiceSettings.GatewayServiceName).ToString(),
                            GatewayConfiguration = GatewayConfigurationServices.GetConfiguration(Path.GetDirectoryName(serviceBinaryPath))
                        };
                    }
                }
                // A binary that no known source matches drops the cached gateway, so the getter
                // call below records it as an unknown gateway.
                if (!isKnownGateway)
                {
                    currentGateway = null;
                }
                CurrentGateway checkedGateway = CurrentGateway;
              
            }
            catch (Exception)
            {
            }
            
            
        }

        /// <summary>
        /// List of Gateways to choose from, settings per gateway are stored in the config file.
        /// </summary>
        public static ObservableCollection<GatewaySource> Gateways { get; set; }


        /// <summary>
        /// Adds unknown ICE Gateway to the configuration file, then adds it to the list of gateways.
        /// </summary>
        private static void AddUnknownServiceToConfiguration()
        {
            // Registers the unknown binary as a FileSystem source so the next load recognises it
            // by folder and executable.
            FileSystem fs = new FileSystem();

            fs.Installed = true;
            fs.Suggested = false;
            fs.Name = CurrentGateway.Name;
            fs.Folder = Path.GetDirectoryName(CurrentGateway.Path);
            fs.Executable = Path.GetFileName(CurrentGateway.Path);
            // Adding to settings also adds this source to Gateways through the settings handler.
            Configuration.settings.Add(fs);

            // Written before the Add below, so the file holds only the FileSystem entry.
            Configuration.WriteConfiguration();

            // The list gets the current gateway as a second entry.
            GatewayCollection.Gateways.Add(CurrentGateway);
        }

       
    
        public static void GetRunningGateway()
        {
        }
        public static string GetCurrentRunningCODESYSV3Gateway
        {
            get
            {
                return ServiceMonitor.QueryServiceConfig(Configuration.ServiceSettings.GatewayServiceName);
            }
        }

        private static void Gateways_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            
            // Only additions are resolved; removals and replacements leave paths as they are.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {

                // Try to fetch the path if it's missing from the gateways that might 
                // be auto detected. Those missing path can be used in the user interface
                int i = Gateways.Count - 1;

            
                // IsAssignableFrom on the runtime type matches the exact type or its base types,
                // so a subclass of SearchKey would not pass.
                Type tp = Gateways[i].GetType();

                #region Check RegistryKeys to locate settings


                if (tp.IsAssignableFrom(typeof(SearchKey)))
                {

                    try
                    {
                        // Begin of the registry key to check for software gateways.
                        RegistryKey rk = Registry.LocalMachine;

                        // Try to locate the registry keys:
                        foreach (string strSubKeyName in rk.OpenSubKey(((SearchKey)Gateways[i]).KeyName).GetSubKeyNames())
                        {


                            // Open the found registry key with the keys Subkeys.
                            RegistryKey rkSub = rk.OpenSubKey(((SearchKey)Gateways[i]).KeyName + "\\" + strSubKeyName);

                            // Get the value of the subkey
                            string strSoftDescription = (string)rkSub.GetValue(((SearchKey)Gateways[i]).KeySearchAttribute);


                            // If the search for the DisplayName was a success:
                            if (!String.IsNullOrEmpty(strSoftDescription))
                            {

                                // Does the DisplayName contain the search string ??
                                if (strSoftDescription.Contains(((SearchKey)Gateways[i]).KeySearchAttributeValue))
                                {

                                    // Get the InstallationLocation value
                                    string strInstallPath = (string)rkSub.GetValue(((SearchKey)Gateways[i]).KeyValue);

                                    // Append the correct drive and installation folder.
                                    if (String.IsNullOrEmpty(strInstallPath))
                                    {
                                        // The first matching entry ends the search even without an
                                        // install location, so later entries are never tried.
                                        break;
                                    }
                                    // Appends to the existing Path rather than replacing it, so a
                                    // path already present, for example from a reload, is
                                    // extended.
                                    Gateways[i].Path += strInstallPath;
                                    // Append the folder name.
                                    if (!String.IsNullOrEmpty(((SearchKey)Gateways[i]).Folder))
                                    {
                                        Gateways[i].Path = Path.Combine(Gateways[i].Path, ((SearchKey)Gateways[i]).Folder);
                                    }

                                    //Append the executable name to the path.
                                    if (String.IsNullOrEmpty(((SearchKey)Gateways[i]).Executable))
                                    {
                                        break;
                                    }
                                    Gateways[i].Path = Path.Combine(Gateways[i].Path, ((SearchKey)Gateways[i]).Executable);
                                    // Stops at the first match, so only one installation is used
                                    // when several entries contain the search value.
                                    break;
                                }

                            }
                        }

                    }
                    catch (Exception)
                    {
                    }
                }

                // Legacy services located here 
                if (tp.IsAssignableFrom(typeof(ConstantKey)))
                {

                    try
                    {
                        // Begin of the registry key to check for legacy services

                        Gateways[i].Path += Microsoft.Win32.Registry.GetValue(((ConstantKey)Gateways[i]).KeyName, ((ConstantKey)Gateways[i]).KeyValue, null);

                        // Append the folder name.
                        if (!String.IsNullOrEmpty(Gateways[i].Path))
                        {
                            if (!String.IsNullOrEmpty(((ConstantKey)Gateways[i]).Folder))
                            {
                                Gateways[i].Path = Path.Combine(Gateways[i].Path, ((ConstantKey)Gateways[i]).Folder);
                            }

                            //Append the executable name to the path.
                            if (!String.IsNullOrEmpty(((ConstantKey)Gateways[i]).Executable))
                            {
                                Gateways[i].Path = Path.Combine(Gateways[i].Path, ((ConstantKey)Gateways[i]).Executable);
                            }
                        }

                    }
                    catch (Exception)
                    {
                    }
                }


                #endregion
                
                #region Check FileSystem

                if (tp.IsAssignableFrom(typeof(FileSystem)))
                {

                    try
                    {
                        // Get a path based special folder like: C:\Program Files
                        if (!String.IsNullOrEmpty(((FileSystem)Gateways[i]).SpecialFolder))
                        {
                            // The name must match an Environment.SpecialFolder member exactly;
                            // otherwise Enum.Parse throws and the rest of this block is skipped.
                            Environment.SpecialFolder specialFolder = (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), ((FileSystem)Gateways[i]).SpecialFolder);
                            Gateways[i].Path += Environment.GetFolderPath(specialFolder);
                        }

                        // Append the folder name.
                        if (!String.IsNullOrEmpty(((FileSystem)Gateways[i]).Folder))
                        {
                            if (!String.IsNullOrEmpty(Gateways[i].Path))
                            {
                                Gateways[i].Path = Path.Combine(Gateways[i].Path, ((FileSystem)Gateways[i]).Folder);
                            }
                            else
                            {
                                // Without a special folder, Folder alone is used, as a full path
                                // or relative to the working directory.
                                Gateways[i].Path = ((FileSystem)Gateways[i]).Folder;
                            }
                        }
                        //Append the executable name to the path.
                        Gateways[i].Path = Path.Combine(Gateways[i].Path, ((FileSystem)Gateways[i]).Executable);
                    }
                    catch (Exception)
                    {
                        
                    }

                }

                #endregion
    

                // Installed reflects only that the resolved file exists, not that the service is
                // registered or running.
                Gateways[i].Installed = (!String.IsNullOrEmpty(Gateways[i].Path) && File.Exists(Gateways[i].Path));
            }

        }



    }
}
