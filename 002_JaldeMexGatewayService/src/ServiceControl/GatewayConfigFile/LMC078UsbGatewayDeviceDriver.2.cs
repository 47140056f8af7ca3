using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
	                 Justification = "Reviewed.")]
	public class LMC078UsbGatewayDeviceDriver : DeviceDriver
	{
		private const string KeyName = "XX8USB";
		private readonly IniFile gatewayConfigFile;
		private readonly CmpBlkDrvComSectionEntries cmpBlkDrvComSection;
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
			if(gatewayConfigFile == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("iniFile", "'iniFile' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			this.gatewayConfigFile = gatewayConfigFile;

			ID = "LMC078_USB";
			DisplayedName = LMC078UsbGatewayDeviceDriverResources.DisplayedName;
			Category = "USB";

			string cmpBlkDrvComSectionContents = this.gatewayConfigFile.ReadSection("CmpBlkDrvCom");
			if(cmpBlkDrvComSectionContents != null)
			{
				cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(cmpBlkDrvComSectionContents);

				keyName = KeyName;
				// Falls back to the entry named Com0 only when no XX8USB entry exists at all,
				// whether commented or not, and a Com0 entry does.
				if(cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, false) == null &&
				   cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", "Com0", false) != null)
				{
					keyName = "Com0";
				}

				// Exists ignores comment state. Enabled counts only an uncommented entry.
				Exists = cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, false) != null;
				base.Enabled = cmpBlkDrvComSection.GetSubSectionByKeyValuePair("Name", keyName, true) != null;
			}

			CheckWithPortNames = new List<string>();

			string sysComEntries = this.gatewayConfigFile.ReadSection("SysCom");
			if(sysComEntries != null)
			{
				SysComEntries APortSysCom = new SysComEntries(sysComEntries);
				foreach(IEntry sysComEntry in APortSysCom.SectionEntries)
				{
					if (sysComEntry.IsValid && sysComEntry.Key.Equals("CheckWithPortName", StringComparison.OrdinalIgnoreCase))
					{
						CheckWithPortNames.Add(sysComEntry.Value);
					}
				}
			}

			// Snapshot of the names as read from the file, kept separate from the editable
			// CheckWithPortNames list.
			InitialCheckWithPortNames = new List<string>(CheckWithPortNames);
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
				// CmpBlkDrvCom
				string cmpBlkDrvComSectionContents = gatewayConfigFile.ReadSection("CmpBlkDrvCom");
				// Without CmpBlkDrvCom nothing is written and the state is left as it was.
				if(cmpBlkDrvComSectionContents == null)
				{
					return;
				}

				CmpBlkDrvComSectionEntries cmpBlkDrvComSection = new CmpBlkDrvComSectionEntries(cmpBlkDrvComSectionContents);
				if(value)
				{
					cmpBlkDrvComSection.Uncomment("Name", keyName, true);
				}
				else
				{
					cmpBlkDrvComSection.Comment("Name", keyName, true);
				}
				gatewayConfigFile.WriteSection("CmpBlkDrvCom", cmpBlkDrvComSection.ToString());

				// CmpRouter
				string cmpRouterSectionContents = gatewayConfigFile.ReadSection("CmpRouter");
				if(cmpRouterSectionContents != null)
				{
					CmpRouterSectionEntries cmpRouterSection = new CmpRouterSectionEntries(cmpRouterSectionContents);
					if(value)
					{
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
				if(sysComSectionContents != null)
				{
					SysComEntries sysCom = new SysComEntries(sysComSectionContents);
					if(value)
					{
						if (this.CheckWithPortNames != null && this.CheckWithPortNames.Count > 0)
						{
							// The first configured port name is written to index 0. When no names
							// are configured, the default name "USB Serial Port" is used instead.
							sysCom.UncommentAndSetValue("CheckWithPortName", 0, this.CheckWithPortNames[0]);
							sysCom.Uncomment("CheckWithPortName", this.CheckWithPortNames[0], true);
						}
						else
						{
							sysCom.Uncomment("CheckWithPortName", "USB Serial Port", true);
						}
						// there is secondary check 
						sysCom.Uncomment("CheckWithPortName", "Serial Port, USB Multi-function Cable", true);
					}
					else
					{
						if (this.CheckWithPortNames != null && this.CheckWithPortNames.Count > 0)
						{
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
					gatewayConfigFile.WriteSection("SysCom", sysCom.ToString());
				}

				// internal state
				base.Enabled = value;
			}
		}

	} // class
}
