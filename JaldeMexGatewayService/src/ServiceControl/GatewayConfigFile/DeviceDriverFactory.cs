/*
 * Maps a driver ID from the gateway configuration to the matching device driver object, built over
 * the same IniFile. IDs are compared case-insensitively, and an unrecognized ID yields null rather
 * than an exception.
 */
using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public static class DeviceDriverFactory
    {
        public static readonly string[] SupportedDeviceDriverIDs = new string[] { "LMC078_USB", "M2xx_Bluetooth" };

        public static DeviceDriver CreateGatewayConfigurationDeviceDriver(string ID, IniFile gatewayConfiguration)
        {
            if(ID == null)
            {
                throw new ArgumentNullException("ID", "'ID' cannot be null.");
            }

            if(gatewayConfiguration == null)
            {
                throw new ArgumentNullException("gatewayConfiguration", "'gatewayConfiguration' cannot be null.");
            }

            // Slot order matters: SupportedDeviceDriverIDs[0] selects the USB driver and [1] the
            // Bluetooth driver, so "lmc078_usb" also returns the USB driver.
            if (ID.Equals(DeviceDriverFactory.SupportedDeviceDriverIDs[0], StringComparison.OrdinalIgnoreCase))
                return new LMC078UsbGatewayDeviceDriver(gatewayConfiguration);

            if (ID.Equals(DeviceDriverFactory.SupportedDeviceDriverIDs[1], StringComparison.OrdinalIgnoreCase))
                return new M241BluetoothGatewayDeviceDriver(gatewayConfiguration);

            return null;
        }
    }
}
