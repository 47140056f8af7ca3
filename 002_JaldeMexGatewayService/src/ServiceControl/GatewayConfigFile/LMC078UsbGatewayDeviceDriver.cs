using System;
using System.Resources;
using System.ComponentModel;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// Implementation of the USB Gateway LMC078 device driver
    /// </summary>
    /// <example>
    ///   Driver=libdrvusb_tvda.so.1
    ///   Enabled=1
    ///   ID=LMC078_USB
    /// </example>
    public class LMC078UsbGatewayDeviceDriver : DeviceDriver
    {
        private readonly IniFile gatewayConfigFile;

        /// <summary>
        /// Enabled means an uncommented sub-section in the USB section with ID=LMC078_USB.
        /// </summary>
        public LMC078UsbGatewayDeviceDriver(IniFile gatewayConfigFile)
        {
            if (gatewayConfigFile == null)
            {
                throw new ArgumentNullException("gatewayConfigFile", "'gatewayConfigFile' cannot be null.");
            }

            this.gatewayConfigFile = gatewayConfigFile;

            this.ID = "LMC078_USB";
            this.DisplayedName = LMC078UsbGatewayDeviceDriverResources.DisplayedName;
            this.Category = "USB";

            // Read the "CmpBlkDrvUsb" section of the Gateway.ini file according to the documentation now. Only because of backwards compatibility, also "CmpBlkDrvLibu" is read.
            string sectionName = "CmpBlkDrvBulkUsb";
            string section = gatewayConfigFile.ReadSection(sectionName);
            if (section == null)
            {
                sectionName = "CmpBlkDrvLibu";
                section = gatewayConfigFile.ReadSection(sectionName);
            }

            if (section != null)
            {
                SectionEntriesBase cmpBlkDrvUsbSection;
                if (sectionName.Equals("CmpBlkDrvBulkUsb", StringComparison.OrdinalIgnoreCase))
                    cmpBlkDrvUsbSection = new CmpBlkDrvBulkUsbSectionEntries(section);
                else
                    cmpBlkDrvUsbSection = new CmpBlkDrvLibuSectionEntries(section);

                // When neither section exists, Enabled keeps the base default.
                this.Enabled = cmpBlkDrvUsbSection.GetSubSectionByKeyValuePair("ID", "LMC078_USB", true) != null;
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            // Comments or uncomments the whole sub-section containing ID=LMC078_USB, then
            // renumbers and writes back only the section that was found.
            set
            {
                // Write the "CmpBlkDrvUsb" section of the Gateway.ini file according to the documentation now. Only because of backwards compatibility, also "CmpBlkDrvLibu" is read.
                string sectionName = "CmpBlkDrvBulkUsb";
                string section = this.gatewayConfigFile.ReadSection(sectionName);

                if (section == null)
                {
                    sectionName = "CmpBlkDrvLibu";
                    section = gatewayConfigFile.ReadSection(sectionName);
                }

                if (section != null)
                {
                    SectionEntriesBase cmpBlkDrvUsbSection;
                    if (sectionName.Equals("CmpBlkDrvBulkUsb", StringComparison.OrdinalIgnoreCase))
                        cmpBlkDrvUsbSection = new CmpBlkDrvBulkUsbSectionEntries(section);
                    else
                        cmpBlkDrvUsbSection = new CmpBlkDrvLibuSectionEntries(section);
                    if (value)
                    {
                        cmpBlkDrvUsbSection.Uncomment("ID", "LMC078_USB", true);
                    }
                    else
                    {
                        cmpBlkDrvUsbSection.Comment("ID", "LMC078_USB", true);
                    }

                    this.gatewayConfigFile.WriteSection(sectionName, cmpBlkDrvUsbSection.ToString());
                }

                // The cached flag changes even when no section exists and nothing was written.
                base.Enabled = value;
            }
        }
    }
}
