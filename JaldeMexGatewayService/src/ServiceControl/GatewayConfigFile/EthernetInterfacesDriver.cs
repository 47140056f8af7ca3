using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class serves as the Ethernet interface list management for TVDA V1.2 and above system.
    /// Versions above TVDA Version 1.2 provide a special feature: 
    /// An Ethernet port can be opened and closed for communication with TVDs. Each
    /// network adapter can register with the IM for provision of services for the smart device
    /// applications. TVDs can dynamically connect to server applications running on the IM
    /// by any one or more network connections. The server may or may not always work on all of
    /// the adapters. So there will be provision to enable the server for working for certain network
    /// adapters which are called Non-Scanned IP Address and disable for certain network adapters. The
    /// network adapters used in this mode are listed under the Scanned IP Address list. A flag will
    /// have to be set with the port list item for enabling and disabling the IP address.
    /// </summary>
    public class EthernetInterfacesDriver
    {
        /// <summary>
        /// Manages the ipaddress entries of the CmpBlkDrvUdp section: enabled adapters are
        /// uncommented lines, disabled ones are commented.
        /// </summary>
        private readonly IniFile gatewayConfigFile;
        private readonly CmpBlkDrvUdpSectionEntries cmpBlkDrvUdpSection;
        private List<EthernetInterface> ethernetInterfaces;

        /************************************************************************************
         *  Example of a section in a TVDA Gateway.ini file starting from Version 1.2:
         *
         *  [CmpBlkDrvUdp]
         *  ;Maximum number of adapters to open. If not specified, all available 
         *  ;adapters will be opened up to the maximum number (DEF_MAXDRVINTFS)
         *  ;If there are more adapters detected than specified here, all will be listed
         *  ;below for subsequent runs, but only the first "MaxInterfaces" adapters will be opened
         *  ;MaxInterfaces=1
         *
         *  ;Scanning for new adapters is implemented as follows:
         *  ;ScanPeriod: Adapters will be scanned every N seconds
         *  ;WriteToRegistry: If 1, changes to the adapter list will be written to the registry. This
         *  ; might be a security concern for some large corporate systems, so this capability can be
         *  ; disabled through the parameter.
         *  ;The parameters below should not be adjusted normally
         *  Port=1505
         *  ScanPeriod=300
         *  WriteToRegistry=0
         *  Protocol=UEE
         *
         *  [#Scanned IP Addresses]
         *  ;Local IP addresses that we attempt to open - the end of this list is NULL terminated
         *  ;Do not adjust any entries in this section!
         *
         *  ipaddress0=127.0.0.1
         *  ipaddress1=NULL
         ************************************************************************************/

        /// <summary>
        /// This constructor expects a reference to the object that will be used for manipulating the Gateway.ini file
        /// (instance of the class JaldeMex.GatewayService.ServiceControl.GatewayConfigFile.IniFile).
        /// The construction will sucessfully created only if the "CmpBlkDrvUdp" sectionis available in the Gateway.ini file.
        /// </summary>
        public EthernetInterfacesDriver(IniFile gatewayConfigFile)
        {
            if (gatewayConfigFile == null)
            {
                throw new ArgumentNullException("gatewayConfigFile", "'gatewayConfigFile' cannot be null.");
            }

            this.gatewayConfigFile = gatewayConfigFile;
            this.ethernetInterfaces = new List<EthernetInterface>();

            // Read the "CmpBlkDrvUdp" section of the Gateway.ini fiel
            string section = this.gatewayConfigFile.ReadSection("CmpBlkDrvUdp");
            // Without the section, the interface list stays empty and MaxInterfaces stays 0; a
            // later write would then fail on the null section.
            if (section != null)
            {
                this.cmpBlkDrvUdpSection = new CmpBlkDrvUdpSectionEntries(section);

                // Initializes the ethernetInterfaces list with data contained in the section
                InitializeEthernetInterfaces();

                InitializeMaxInterfaces();
            }
        }

        private void InitializeMaxInterfaces()
        {
            this.MaxInterfaces = -1;
            string sMaxInterfaces = this.gatewayConfigFile.ReadValue("CmpBlkDrvUdp", "MaxInterfaces");

            if (!String.IsNullOrWhiteSpace(sMaxInterfaces))
            {
                // int.Parse throws for a non-numeric value, which makes the constructor fail.
                this.MaxInterfaces = int.Parse(sMaxInterfaces);
            }
        }

        /// <summary>
        /// The marker ";# Scanned IP Addresses" (case ignored) that starts the adapter lines, on
        /// the read and the write side alike.
        /// </summary>
        private static bool IsScannedAdaptersMarker(IEntry entry)
        {
            return entry.IsSubSectionMarker && entry.ToString().Equals(";# Scanned IP Addresses", StringComparison.OrdinalIgnoreCase);
        }

        private void InitializeEthernetInterfaces()
        {
            this.ethernetInterfaces.Clear();

            bool isScannedAdapters = false;
            foreach (IEntry entry in this.cmpBlkDrvUdpSection.SectionEntries)
            {
                // Only entries after the exact marker text ";# Scanned IP Addresses" (case
                // ignored) count as adapters.
                if (IsScannedAdaptersMarker(entry))
                {
                    isScannedAdapters = true;
                    continue;
                }

                if (entry.IsValid)
                {
                    if (isScannedAdapters)
                    {
                        if (entry.Key.Equals("ipaddress", StringComparison.OrdinalIgnoreCase))
                        {
                            // A commented ipaddress line is read as a disabled adapter.
                            this.ethernetInterfaces.Add(new EthernetInterface(entry.Value, !entry.IsComment));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the list back positionally onto the existing ipaddress lines; adapters beyond the
        /// existing line count are dropped, no lines are added, and lines beyond the list are
        /// commented out.
        /// </summary>
        private void WriteEthernetInterfaces()
        {
            int lastDefinedIndex = -1;
            bool hasEnabledAdapters = false;
            int newMaxIndex = 0;

            bool isScannedAdapters = false;
            int numberOfAdaptersWritten = 0;
            int index = 0;
            foreach (IEntry entry in this.cmpBlkDrvUdpSection.SectionEntries)
            {
                // Only the Scanned IP Addresses marker switches to adapter mode, as on the read side.
                if (IsScannedAdaptersMarker(entry))
                {
                    isScannedAdapters = true;
                    continue;
                }

                // Tracks the last index used before the adapter list so enabled adapters are
                // numbered after it.
                if (entry is IIndexedEntry && entry.IsValid && !isScannedAdapters)
                {
                    lastDefinedIndex = ((IIndexedEntry)entry).Index;
                    newMaxIndex = lastDefinedIndex + 1;
                }

                if (entry.IsValid)
                {
                    if (isScannedAdapters)
                    {
                        if (entry.Key.Equals("ipaddress", StringComparison.OrdinalIgnoreCase)
                            && index < this.ethernetInterfaces.Count)
                        {
                            entry.Value = this.ethernetInterfaces[index].IpAddress;
                            entry.IsComment = !this.ethernetInterfaces[index].Enabled;
                            if (entry is IIndexedEntry && !entry.IsComment)
                            {
                                ((IIndexedEntry)entry).Index = lastDefinedIndex + numberOfAdaptersWritten + 1;
                                numberOfAdaptersWritten++;
                            }

                            if (this.ethernetInterfaces[index].Enabled)
                            {
                                hasEnabledAdapters = true;
                                newMaxIndex++;
                            }

                            index++;
                        }
                        else if (entry.Key.Equals("ipaddress", StringComparison.OrdinalIgnoreCase))
                        {
                            // An adapter beyond the assigned list is disabled.
                            entry.IsComment = true;
                        }
                    }
                }
            }

            // Equals one past the last pre-list index plus the enabled adapters: 3 + 3 = 6 in the
            // example above.
            this.MaxInterfaces = newMaxIndex;
            foreach (IEntry entry in this.cmpBlkDrvUdpSection.SectionEntries)
            {
                if (entry.IsValid && entry is KeyValueEntry)
                {
                    if (entry.Key.Equals("MaxInterfaces", StringComparison.OrdinalIgnoreCase))
                    {
                        entry.Value = newMaxIndex.ToString();
                        // MaxInterfaces is commented out when no adapter is enabled.
                        entry.IsComment = !hasEnabledAdapters;
                    }
                }
            }

            this.gatewayConfigFile.WriteSection("CmpBlkDrvUdp", this.cmpBlkDrvUdpSection.ToString());
        }

        public List<EthernetInterface> EthernetInterfaces
        {
            get
            {
                return this.ethernetInterfaces;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "'value' cannot be null.");
                }

                this.ethernetInterfaces = value;
                // Assigning the list immediately rewrites the INI section; changing items in the
                // returned list writes nothing.
                WriteEthernetInterfaces();
            }
        }

        public int MaxInterfaces { get; set; }
    }
}
