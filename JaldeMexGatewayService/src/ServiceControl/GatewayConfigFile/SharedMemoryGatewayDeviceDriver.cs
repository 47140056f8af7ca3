using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// Implementation of the Control Win V3.1 device driver that uses a shared memory protocol
    /// </summary>
    /// <example>
    /// Driver=libdrvbasechimtrivb.so
    /// Enabled=0
    /// ID=SharedMemory
    /// Name="Control Win V3 (SharedMemory)"
    /// Category=SharedMemory
    /// </example>
    public class SharedMemoryGatewayDeviceDriver : DeviceDriver
    {
        // <remarks>
        // Remarks for generating AST document:
        // When no device driver class could be parsed or the Device driver id (ID) was not recognized, assume that this is a Control Win V3.1 gateway.
        // Control Win V3.1 gateways are affected by the following requirements:
        // [SC_01802020] :
        // SysCom Messaging
        // Installation tool shall enable adding/removing/uncommenting/commenting of SysCom entries
        // related to
        // • BlkDrvShm (0.name)
        // entries in SectionNames=SysCom (uncommenting as they are commented or vice-versa)
        // • IM_Central entries (entries starting with 21.)
        // entries in SectionNames=SysCom (uncommenting as they are commented or vice-versa).
        // [SC_01802026] :
        // Shared memory Gateway Router
        // Installation tool shall enable adding/removing/uncommenting/commenting of SysCom entries
        // related to
        // • CmpRouter driver with SectionName=Router (entries starting with 20.) entries in SectionNames=SysCom (uncommenting as they are commented or vice-versa )
        // • IM_Central entries (entries starting with 21.) entries in SectionNames=SysCom (uncommenting as they are commented or vice-versa)
        // [SC_01803002] :
        // Installation tool display all installed gateways
        // The installation tool shall enable the user to install / uninstall – Modical Control
        // Gateways. Supported gateways shall be :
        // </remarks>
        private const string KeyName = "BlkDrvShm";
        private readonly IniFile gatewayConfigFile;

        /// <summary>
        /// Enabled means an uncommented BaseName=BlkDrvShm entry in CmpBlkDrvShm; no sub-sections
        /// are used.
        /// </summary>
        public SharedMemoryGatewayDeviceDriver(IniFile gatewayConfigFile)
        {
            if (gatewayConfigFile == null)
            {
                throw new ArgumentNullException("iniFile", "'iniFile' cannot be null.");
            }

            this.gatewayConfigFile = gatewayConfigFile;

            this.ID = "SharedMemory";
            this.DisplayedName = "Control Win V3 (SharedMemory)";
            this.Category = "SharedMemory";

            // Read the "CmpBlkDrvShm" section of the Gateway.ini file
            string section = this.gatewayConfigFile.ReadSection("CmpBlkDrvShm");
            if (section != null)
            {
                CmpBlkDrvShmSectionEntries cmpBlkDrvShmSection = new CmpBlkDrvShmSectionEntries(section);
                // This first result is overwritten by the next line, so only the uncommented match
                // decides Enabled.
                base.Enabled = cmpBlkDrvShmSection.GetSubSectionByKeyValuePair("BaseName", KeyName, false) != null;
                base.Enabled = cmpBlkDrvShmSection.GetSubSectionByKeyValuePair("BaseName", KeyName, true) != null;
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            // Toggles both the shared-memory driver entry and the matching CmpRouter Interface
            // entry; either section may be missing and is then skipped.
            set
            {
                // Modify the section of the "CmpBlkDrvShm" driver in the Gateway.ini file
                string section = this.gatewayConfigFile.ReadSection("CmpBlkDrvShm");
                if (section != null)
                {
                    CmpBlkDrvShmSectionEntries cmpBlkDrvShmSection = new CmpBlkDrvShmSectionEntries(section);
                    if (value)
                    {
                        // Single-entry mode flips every line matching BaseName=BlkDrvShm and then
                        // renumbers each active entry with its own index.
                        cmpBlkDrvShmSection.Uncomment("BaseName", KeyName, false);
                    }
                    else
                    {
                        cmpBlkDrvShmSection.Comment("BaseName", KeyName, false);
                    }

                    this.gatewayConfigFile.WriteSection("CmpBlkDrvShm", cmpBlkDrvShmSection.ToString());
                }

                // Modify the section of the "CmpRouter" driver in the Gateway.ini file
                string cmpRouterSectionContents = this.gatewayConfigFile.ReadSection("CmpRouter");
                if (cmpRouterSectionContents != null)
                {
                    CmpRouterSectionEntries cmpRouterSection = new CmpRouterSectionEntries(cmpRouterSectionContents);
                    if (value)
                    {
                        cmpRouterSection.Uncomment("Interface", KeyName, false);
                    }
                    else
                    {
                        cmpRouterSection.Comment("Interface", KeyName, false);
                    }

                    this.gatewayConfigFile.WriteSection("CmpRouter", cmpRouterSection.ToString());
                }

                // The cached flag is set even when neither section exists.
                base.Enabled = value;
            }
        }
    }
}
