/*
 * Holds an IP address string and an enabled flag for one Ethernet interface.
 */
using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	public class EthernetInterface 
	{
		/// <summary>
		/// Leaves IpAddress null, which the other constructor refuses to accept.
		/// </summary>
		public EthernetInterface()
		{
		}

		public EthernetInterface(string ipAddress, bool enabled)
		{
			if (ipAddress == null)
				throw new ArgumentNullException("ipAddress", "'ipAddress' cannot be null.");

			IpAddress = ipAddress;
			Enabled = enabled;
		}

		public bool Enabled { get; set; }

		public string IpAddress { get; set; }
	}
}
