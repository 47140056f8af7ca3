/*
 * Defines event argument types. Two of them carry the monitor that raised a service change plus a
 * settable Stop flag. The third carries an old gateway name and a new gateway path as public
 * fields.
 */
using System;
using JaldeMex.GatewayService.ServiceControl;

namespace JaldeMex.GatewayService
{
	public class ServiceChangeArgs : EventArgs
	{
		private bool stop;
		private ServiceMonitor monitor;

		public ServiceChangeArgs(ServiceMonitor monitor)
		{
			this.monitor = monitor;
		}

		public ServiceMonitor Monitor
		{
			get { return monitor; }
		}

		/// <summary>
		/// Stop starts false and is the only member a handler can change.
		/// </summary>
		public bool Stop
		{
			get { return stop; }
			set { stop = value; }
		}
	}

	public class ManagedServiceChangeArgs : EventArgs
	{
		private bool stop;
		private ServiceMonitorManaged monitor;

		public ManagedServiceChangeArgs(ServiceMonitorManaged monitor)
		{
			this.monitor = monitor;
		}

		public ServiceMonitorManaged Monitor
		{
			get { return monitor; }
		}

		public bool Stop
		{
			get { return stop; }
			set { stop = value; }
		}
	}

	public class ServiceUninstalledEventArgs : EventArgs
	{
		/// <summary>
		/// Set by the constructor but left as writable public fields.
		/// </summary>
		public string oldGatewayName, newGatewayPath;
		
		public ServiceUninstalledEventArgs(string oldGatewayName, string newGatewayPath)
        {
            this.oldGatewayName = oldGatewayName;
            this.newGatewayPath = newGatewayPath;
        }
	}
}
