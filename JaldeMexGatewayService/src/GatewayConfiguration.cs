/*
 * Holds one gateway's configuration as data contract members: its device drivers, version, router
 * settings and Ethernet interfaces, plus a lookup of a driver by its ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.GatewayService.ServiceControl.GatewayConfigFile;

namespace JaldeMex.GatewayService
{
    [DataContract]
    public class GatewayConfiguration
    {
        /// <summary>
        /// Deivce Driver Collection
        /// </summary>
        [DataMember]
        public List<DeviceDriver> DeviceDrivers { get; set; }

        [DataMember]
        public System.Version Version { get; set; }

        [DataMember]
        public JaldeMex.GatewayService.Router ComponentRouter { get; set; }


        [DataMember]
        public List<EthernetInterface> EthernetInterfaces { get; set; }


        /// <summary>
        /// Gets Device Driver by ID;
        /// </summary>
        /// <param name="driverID"></param>
        /// <returns></returns>
        public DeviceDriver GetDeviceDriverByID(string driverID)
        {

            // Drivers are scanned in list order, and the first whose ID equals driverID exactly,
            // case-sensitive, is returned; a null DeviceDrivers list throws.
            foreach (DeviceDriver dd in DeviceDrivers)
            {
                if (dd.ID.Equals(driverID))
                  return dd;
            }
            // Null when no driver matches, including when the list is empty.
            return null;
            
        }
    }
        
}
