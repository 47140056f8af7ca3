/*
 * Exposes the LMC078 USB gateway driver as a DeviceDriver whose Enabled state is read from and
 * written to the Gateway.ini file. The constructor looks in CmpBlkDrvCom for a sub-section named
 * by keyName to set Exists and Enabled, and records the CheckWithPortName values from SysCom. If a
 * USB section exists, Enabled is then replaced by whether an active ID=LMC078_USB sub-section is
 * present there. The Enabled setter re-reads each section before editing, so it works on the
 * file's current contents, and it writes every changed section back before updating the cached
 * state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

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
    /// <remarks>
    /// Where the file has a USB section ("CmpBlkDrvBulkUsb", or "CmpBlkDrvLibu" in older files), the
    /// driver is read and toggled through the sub-section holding ID=LMC078_USB there; otherwise
    /// through the CmpBlkDrvCom sub-section named XX8USB (or Com0), CmpRouter and SysCom.
    /// </remarks>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
                     Justification = "Reviewed.")]
    public class LMC078UsbGatewayDeviceDriver : DeviceDriver
    {
        /// <summary>
        /// Preferred CmpBlkDrvCom sub-section name; the constructor falls back to "Com0" only when
        /// this name is absent.
        /// </summary>
        private const string KeyName = "XX8USB";
        private readonly IniFile gatewayConfigFile;
        private readonly CmpBlkDrvComSectionEntries cmpBlkDrvComSection;
        /// <summary>
        /// Name actually used for the CmpBlkDrvCom sub-section and for the CmpRouter Interface
        /// entries; it is fixed at construction.
        /// </summary>
        private readonly string keyName;

        /// <summary>
        /// Port names to check as they were read from the configuration file.
        /// </summary>
        private List<string> InitialCheckWithPortNames = null;

        /// <summary>
        ///   Initializes a new instance of the <see cref="LMC078UsbGatewayDeviceDriver"/> class.
        /// </summary>
        /// <param name="gatewayConfigFile">The gateway config file.</param>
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

            string cmpBlkDrvComSectionContents = this.gatewayConfigFile.ReadSection("CmpBlkDrvCom");
            if (cmpBlkDrvComSectionContents != null)
            {
                cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(cmpBlkDrvComSectionContents);

                keyName = KeyName;
                // Example: a file with a "Name=Com0" sub-section but no "Name=XX8USB" one uses
                // Com0; with both, or with neither, XX8USB is kept. Commented sub-sections count
                // in this test.
                if (cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, false) == null &&
                    cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", "Com0", false) != null)
                {
                    keyName = "Com0";
                }

                // Exists accepts a commented sub-section, while Enabled requires the Name entry to
                // be uncommented.
                Exists = cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, false) != null;
                base.Enabled = cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, true) != null;
            }

            CheckWithPortNames = new List<string>();

            string sysComEntries = this.gatewayConfigFile.ReadSection("SysCom");
            if (sysComEntries != null)
            {
                SysComEntries sysComSection = new SysComEntries(sysComEntries);
                foreach (IEntry sysComEntry in sysComSection.SectionEntries)
                {
                    // IsComment is not checked, so commented lines that parse as valid are
                    // collected too. File order is kept, which makes index 0 the first such line.
                    if (sysComEntry.IsValid && sysComEntry.Key.Equals("CheckWithPortName", StringComparison.OrdinalIgnoreCase))
                    {
                        CheckWithPortNames.Add(sysComEntry.Value);
                    }
                }
            }

            InitialCheckWithPortNames = new List<string>(CheckWithPortNames);

            string sectionName;
            SectionEntriesBase cmpBlkDrvUsbSection = this.ReadUsbSection(out sectionName);
            if (cmpBlkDrvUsbSection != null)
            {
                // When a USB section exists it decides Enabled and overrides the CmpBlkDrvCom
                // result; Exists still comes from CmpBlkDrvCom only.
                base.Enabled = cmpBlkDrvUsbSection.GetSubSectionByKeyValuePair("ID", "LMC078_USB", true) != null;
            }
        }

        /// <summary>
        /// Reads the "CmpBlkDrvBulkUsb" section of the Gateway.ini file according to the documentation. Only because of
        /// backwards compatibility, also "CmpBlkDrvLibu" is read. Null when the file has neither.
        /// </summary>
        private SectionEntriesBase ReadUsbSection(out string sectionName)
        {
            // CmpBlkDrvBulkUsb is tried first, so a file that has both sections is read and
            // written through CmpBlkDrvBulkUsb.
            sectionName = "CmpBlkDrvBulkUsb";
            string section = this.gatewayConfigFile.ReadSection(sectionName);
            if (section != null)
            {
                return new CmpBlkDrvBulkUsbSectionEntries(section);
            }

            sectionName = "CmpBlkDrvLibu";
            section = this.gatewayConfigFile.ReadSection(sectionName);
            return section != null ? new CmpBlkDrvLibuSectionEntries(section) : null;
        }

        /// <summary>
        ///   Gets or sets a value indicating whether gateway is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gateway is enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                string sectionName;
                // Read fresh on every set, so the edit applies to the file's current text.
                SectionEntriesBase cmpBlkDrvUsbSection = this.ReadUsbSection(out sectionName);
                if (cmpBlkDrvUsbSection != null)
                {
                    if (value)
                    {
                        // In sub-section mode every valid entry in the block holding
                        // ID=LMC078_USB, except the marker, is toggled; the indices are then
                        // renumbered block by block.
                        cmpBlkDrvUsbSection.Uncomment("ID", "LMC078_USB", true);
                    }
                    else
                    {
                        cmpBlkDrvUsbSection.Comment("ID", "LMC078_USB", true);
                    }

                    // Written back under the name it was read from, so an older file keeps its
                    // CmpBlkDrvLibu section.
                    this.gatewayConfigFile.WriteSection(sectionName, cmpBlkDrvUsbSection.ToString());
                    base.Enabled = value;
                    // On this path CmpBlkDrvCom, CmpRouter and SysCom are left unchanged.
                    return;
                }

                // CmpBlkDrvCom
                string cmpBlkDrvComSectionContents = gatewayConfigFile.ReadSection("CmpBlkDrvCom");
                if (cmpBlkDrvComSectionContents == null)
                {
                    // Without a CmpBlkDrvCom section nothing is written, and the cached Enabled
                    // keeps its old value.
                    return;
                }

                CmpBlkDrvComSectionEntries cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(cmpBlkDrvComSectionContents);
                if (value)
                {
                    // Toggles the whole sub-section whose Name equals keyName, either XX8USB or
                    // Com0.
                    cmpBlkDrvComSection.Uncomment("Name", keyName, true);
                }
                else
                {
                    cmpBlkDrvComSection.Comment("Name", keyName, true);
                }
                gatewayConfigFile.WriteSection("CmpBlkDrvCom", cmpBlkDrvComSection.ToString());

                // CmpRouter
                string cmpRouterSectionContents = gatewayConfigFile.ReadSection("CmpRouter");
                if (cmpRouterSectionContents != null)
                {
                    CmpRouterSectionEntries cmpRouterSection = new CmpRouterSectionEntries(cmpRouterSectionContents);
                    if (value)
                    {
                        // Because hasSubSections is false, each CmpRouter entry with Interface
                        // equal to keyName is toggled on its own. The entries are then renumbered
                        // one by one, and the 0.NumSubnets line is rewritten with the count of
                        // active subnets.
                        cmpRouterSection.Uncomment("Interface", keyName, false);
                    }
                    else
                    {
                        cmpRouterSection.Comment("Interface", keyName, false);
                    }
                    gatewayConfigFile.WriteSection("CmpRouter", cmpRouterSection.ToString());
                }

                // SysCom
                string sysComSectionContents = gatewayConfigFile.ReadSection("SysCom");
                if (sysComSectionContents != null)
                {
                    SysComEntries sysCom = new SysComEntries(sysComSectionContents);
                    if (value)
                    {
                        // When names were recorded, the first CheckWithPortName line is given the
                        // first recorded name and toggled; then the block around the first line
                        // carrying that value is toggled as well.
                        if (this.CheckWithPortNames != null && this.CheckWithPortNames.Count > 0)
                        {
                            sysCom.UncommentAndSetValue("CheckWithPortName", 0, this.CheckWithPortNames[0]);
                            // Sub-section mode uncomments the whole block around the first line
                            // valued CheckWithPortNames[0] and renumbers SysCom; the call above
                            // renumbers nothing.
                            sysCom.Uncomment("CheckWithPortName", this.CheckWithPortNames[0], true);
                        }
                        else
                        {
                            // With no names recorded, the block holding the literal "USB Serial
                            // Port" value is uncommented instead.
                            sysCom.Uncomment("CheckWithPortName", "USB Serial Port", true);
                        }
                        // there is secondary check 
                        sysCom.Uncomment("CheckWithPortName", "Serial Port, USB Multi-function Cable", true);
                    }
                    else
                    {
                        if (this.CheckWithPortNames != null && this.CheckWithPortNames.Count > 0)
                        {
                            // Mirrors the enable path: the first CheckWithPortName line is set to
                            // the first recorded name and commented, and then its block is
                            // commented.
                            sysCom.Comment("CheckWithPortName", 0, this.CheckWithPortNames[0]);
                            sysCom.Comment("CheckWithPortName", this.CheckWithPortNames[0], true);
                        }
                        else
                        {
                            sysCom.Comment("CheckWithPortName", "USB Serial Port", true);
                        }
                        // there is secondary check 
                        sysCom.Comment("CheckWithPortName", "Serial Port, USB Multi-function Cable", true);
                    }
                    // SysCom is written only when the section was present; a missing SysCom
                    // section is skipped without error.
                    gatewayConfigFile.WriteSection("SysCom", sysCom.ToString());
                }

                // internal state
                base.Enabled = value;
            }
        }
    } // class
}
