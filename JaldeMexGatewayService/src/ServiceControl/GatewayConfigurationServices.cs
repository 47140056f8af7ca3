using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.GatewayService.ServiceControl.GatewayConfigFile;

namespace JaldeMex.GatewayService.ServiceControl
{
    /// <summary>
    /// Reads and writes the driver configuration in the Gateway.ini file of a gateway's folder.
    /// </summary>
    public static class GatewayConfigurationServices
    {
        private const string GatewayIniFileName = "Gateway.ini";

        /// <summary>
        /// The configuration of the gateway in that folder; null when the folder has no Gateway.ini.
        /// The drivers are handed out as plain DeviceDriver objects, as WCF carries them.
        /// </summary>
        public static GatewayConfiguration GetConfiguration(string gatewayFolder)
        {
            string fileName = Path.Combine(gatewayFolder, GatewayIniFileName);
            if (!File.Exists(fileName))
            {
                return null;
            }

            IniFile iniFile = new IniFile(fileName);
            List<DeviceDriver> drivers = DeviceDriverFactory.SupportedDeviceDriverIDs
                .Select(id => DeviceDriverFactory.CreateGatewayConfigurationDeviceDriver(id, iniFile)).ToList();
            // An unrecognised gateway is taken for the shared-memory one.
            if (!drivers.Any(driver => driver.Exists))
            {
                drivers.Add(new SharedMemoryGatewayDeviceDriver(iniFile));
            }

            GatewayConfiguration configuration = new GatewayConfiguration();
            configuration.DeviceDrivers = drivers.Select(driver => new DeviceDriver
            {
                ID = driver.ID,
                DisplayedName = driver.DisplayedName,
                Category = driver.Category,
                Enabled = driver.Enabled,
                Exists = driver.Exists,
                ComPort = driver.ComPort,
                CheckWithPortNames = driver.CheckWithPortNames
            }).ToList();
            configuration.EthernetInterfaces = new EthernetInterfacesDriver(iniFile).EthernetInterfaces;

            if (iniFile.ReadSection("CmpRouter") != null)
            {
                int numberOfSubnets, enableParallelRouting;
                int.TryParse(iniFile.ReadValue("CmpRouter", "0.NumSubnets"), out numberOfSubnets);
                int.TryParse(iniFile.ReadValue("CmpRouter", "0.EnableParallelRouting"), out enableParallelRouting);
                configuration.ComponentRouter = new Router { NumberOfSubnets = numberOfSubnets, EnableParallelRouting = enableParallelRouting };
            }

            Version version;
            if (Version.TryParse(iniFile.ReadValue("Gateway", "Version"), out version))
            {
                configuration.Version = version;
            }

            return configuration;
        }

        /// <summary>
        /// Writes the drivers' state, the Ethernet interfaces and parallel routing back to the
        /// Gateway.ini file in that folder. Each received driver is matched by ID to the driver made
        /// from the file, whose setters write the sections.
        /// </summary>
        public static void SetConfiguration(string gatewayFolder, GatewayConfiguration gatewayConfiguration)
        {
            IniFile iniFile = new IniFile(Path.Combine(gatewayFolder, GatewayIniFileName));

            foreach (DeviceDriver received in gatewayConfiguration.DeviceDrivers ?? new List<DeviceDriver>())
            {
                DeviceDriver driver = received.ID == "SharedMemory"
                    ? new SharedMemoryGatewayDeviceDriver(iniFile)
                    : DeviceDriverFactory.CreateGatewayConfigurationDeviceDriver(received.ID, iniFile);
                if (driver != null)
                {
                    driver.ComPort = received.ComPort;
                    driver.CheckWithPortNames = received.CheckWithPortNames;
                    driver.Enabled = received.Enabled;
                }
            }

            if (gatewayConfiguration.EthernetInterfaces != null && iniFile.ReadSection("CmpBlkDrvUdp") != null)
            {
                new EthernetInterfacesDriver(iniFile).EthernetInterfaces = gatewayConfiguration.EthernetInterfaces;
            }

            if (gatewayConfiguration.ComponentRouter != null && iniFile.ReadSection("CmpRouter") != null)
            {
                iniFile.WriteValue("CmpRouter", "0.EnableParallelRouting", gatewayConfiguration.ComponentRouter.EnableParallelRouting.ToString());
            }
        }
    }
}
