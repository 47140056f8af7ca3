using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// <para>Implementation of the M2xx Bluetooth device driver</para>
    /// <para>
    /// This is the Bluetooth driver on a Windows OS. For technical reasons we have a different setup for Windows and Linux.
    /// For non technical reasons we have different driver names, i.e. 'M2xx_Bluetooth' for Windows and 'M2xxUSB' for Linux.
    /// We are aware of the practical disadvantages of this design, it is simply the way it is implemented.
    /// </para>
    /// <para>
    /// To use this driver, the windows M242 XD driver has to be installed along with our API windows package. The exact driver
    /// names depend on the used Bluetooth USB stick. The two approved USB sticks for the 2.3 release are:
    /// <ul>
    /// <li> Asus USB-BT500: Bluetooth Device (RFCOMM Protocol TDI) </li>
    /// <li> LOGILINK BT0003: Bluetooth Generic Serial Port </li>
    /// </ul>
    /// </para>
    /// </summary>
    /// <remarks>
    /// As per [SC_01802029]
    /// SectionName = CmpBlkDrvCom.
    /// EntryName = com1 (com% count).
    /// EntryValue =  Port= ComPort.
    /// Standard entry line=  LogName=ComPort.
    /// 
    /// As per [SC_01803005]
    /// Installation tool shall add installed COM port name to CmpBlkDrvCom section
    /// and uncomment it.
    /// 
    /// As per design description 3.1.5.5.2 Behavioural description (M241BluetoothGatewayDeviceDriver):
    /// and I quote:
    /// "The design decisions has resulted in a somewhat double implementation as
    /// we have driver names in the gateway configuration files and in the GatewayConfiguration
    /// tool. This might look peculiar and could impose a risk in consistency but since we are
    /// limited by time we have to allow this approach."
    /// 
    /// 
    /// As per design description 3.1.5.3.2 Behavioural description (Generic dictionary based implementation):
    /// and I quote:
    /// "Some sections have sub sections. The reason for this is that some driver entries will
    /// fail if some required information is missing, e.g the COM driver (CmpBlkDrvCom) entry
    /// will fail if no Port entry is available. If it would have been one generic section it
    /// would have been impossible (very troublesome) to correctly renumber the entries. When
    /// a sub section is available it is easy to reorder the sections within each sub section."
    /// </remarks>
    public class M241BluetoothGatewayDeviceDriver : DeviceDriver
    {
        /// <summary>
        /// Both the COM sub-section Name and the CmpRouter Interface entry are looked up by this
        /// exact value, case ignored.
        /// </summary>
        private const string KeyName = "COM<1>";
        private readonly IniFile gatewayConfigFile;
        private readonly CmpBlkDrvComSectionEntries cmpBlkDrvComSection;

        public M241BluetoothGatewayDeviceDriver(IniFile gatewayConfigFile)
        {
            if (gatewayConfigFile == null)
            {
                throw new ArgumentNullException("iniFile", "'iniFile' cannot be null.");
            }

            this.gatewayConfigFile = gatewayConfigFile;

            this.ID = "M2xx_Bluetooth";
            this.Category = "COM";
            this.DisplayedName = M241BluetoothGatewayDeviceDriverResources.DisplayedName;

            // Read the "CmpBlkDrvCom" section of the Gateway.ini file
            string section = this.gatewayConfigFile.ReadSection("CmpBlkDrvCom");
            if (section != null)
            {
                this.cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(section);
                // Exists counts commented sub-sections too; Enabled needs an uncommented one.
                this.Exists = this.cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", KeyName, false) != null;
                base.Enabled = this.cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", KeyName, true) != null;

                SubSectionInfo subSection = this.cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", KeyName, false);
                if (subSection != null)
                {
                    string comPort = this.GetComPortFromSubSection(subSection);
                    if (comPort != null)
                    {
                        this.ComPort = comPort;
                    }
                }
            }
        }

        private string GetComPortFromSubSection(SubSectionInfo subSection)
        {
            if (subSection == null)
            {
                throw new ArgumentNullException("subSection", "'subSection' cannot be null.");
            }

            // Positions are relative to StartIndex, so the sub-section must come from this same
            // entry list.
            for (int i = 0; i < subSection.Length; i++)
            {
                var entry = this.cmpBlkDrvComSection.SectionEntries[i + subSection.StartIndex];
                if (entry.IsValid && entry.Key != null && entry.Value != null)
                {
                    if (entry.Key.Equals("Port", StringComparison.OrdinalIgnoreCase))
                    {
                        return entry.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Updates only the first valid Port entry, and does nothing if there is none.
        /// </summary>
        private void SetComPortInSubSection(SectionEntriesBase section, SubSectionInfo subSection, string comPort)
        {
            if (subSection == null)
            {
                throw new ArgumentNullException("subSection", "'subSection' cannot be null.");
            }

            if (comPort == null)
            {
                throw new ArgumentNullException("comPort", "'comPort' cannot be null.");
            }

            for (int i = 0; i < subSection.Length; i++)
            {
                var entry = section.SectionEntries[i + subSection.StartIndex];
                if (entry.IsValid && entry.Key != null && entry.Value != null)
                {
                    if (entry.Key.Equals("Port", StringComparison.OrdinalIgnoreCase))
                    {
                        entry.Value = comPort;
                        return;
                    }
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            // Writes CmpBlkDrvCom first and then CmpRouter; both must change so the driver and its
            // router interface stay in step.
            set
            {
                string section = this.gatewayConfigFile.ReadSection("CmpBlkDrvCom");
                if (section == null)
                {
                    return;
                }

                CmpBlkDrvComSectionEntries cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(section);

                // The sub-section is located in the section parsed at construction but applied to
                // the freshly read copy, so the two must still have the same line layout.
                SubSectionInfo subSection = this.cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", KeyName, false);
                if (subSection != null)
                {
                    // ComPort must be non-null here, or SetComPortInSubSection throws.
                    this.SetComPortInSubSection(cmpBlkDrvComSection, subSection, ComPort);
                }

                if (value)
                {
                    cmpBlkDrvComSection.Uncomment("Name", KeyName, true);
                }
                else
                {
                    cmpBlkDrvComSection.Comment("Name", KeyName, true);
                }

                this.gatewayConfigFile.WriteSection("CmpBlkDrvCom", cmpBlkDrvComSection.ToString());

                string cmpRouterSectionContents = this.gatewayConfigFile.ReadSection("CmpRouter");
                if (cmpRouterSectionContents != null)
                {
                    CmpRouterSectionEntries cmpRouterSection = new CmpRouterSectionEntries(cmpRouterSectionContents);
                    if (value)
                    {
                        // The router interface is a single entry, not a sub-section.
                        cmpRouterSection.Uncomment("Interface", KeyName, false);
                    }
                    else
                    {
                        cmpRouterSection.Comment("Interface", KeyName, false);
                    }

                    this.gatewayConfigFile.WriteSection("CmpRouter", cmpRouterSection.ToString());
                }

                base.Enabled = value;
            }
        }
    }
}
