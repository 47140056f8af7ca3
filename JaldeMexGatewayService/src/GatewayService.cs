using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Timers;
using JaldeMex.GatewayService.ServiceControl;
using JaldeMex.GatewayServiceModel;

namespace JaldeMex.GatewayService
{
	// A Windows service application that should only be installed on the service machine.
	// The background service (this) can:
	// * Monitor the status of the current gateway and report this to connected gateway service clients
	// * Install, start, stop and switch gateways locally on the machine
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class GatewayService : IGatewayService
	{
		/// <summary>
		/// Only one instance exists under InstanceContextMode.Single, so this one monitor watches
		/// the gateway service for every client.
		/// </summary>
		private ServiceMonitorManaged serviceMonitor;
		private static ObservableCollection<IGatewayServiceCallback> callbacks;
		private System.Timers.Timer timer;
		/// <summary>
		/// Guards callbacks. Notification tasks take it again to drop a client whose call failed.
		/// </summary>
		private static object sync = new object();

		private static ServiceSettings ServiceSettings { get { return Configuration.ServiceSettings; } }

		#region Service Monitoring

		/// <summary>
		/// A stored path that still exists on disk wins. The gateway is reinstalled if its service
		/// is gone, or switched back if a different path is installed. Otherwise the installed
		/// path, possibly empty, becomes the stored one.
		/// </summary>
		private void RestoreLastActiveGateway()
		{
			var lastGatewayPath = ServiceSettings.LastActiveGateway;
			var gatewayPath = ServiceMonitor.QueryServiceConfig(ServiceSettings.GatewayServiceName);

			if (!string.IsNullOrEmpty(lastGatewayPath) && File.Exists(lastGatewayPath))
			{
				// The gateway service appears to be deleted: reinstall the last active gateway and start it.
				// If another gateway is installed, switch back to the last active gateway.
				if (string.IsNullOrEmpty(gatewayPath))
                {
					ServiceMonitor.InstallAndStart(ServiceSettings.GatewayServiceName, ServiceSettings.GatewayServiceName, lastGatewayPath);
				}
				else if (string.Compare(gatewayPath, lastGatewayPath, true) != 0)
				{
					SwitchGateway(lastGatewayPath);
				}
			}
			else
			{
				// Reached when the stored path is empty or its file no longer exists.
				ServiceSettings.LastActiveGateway = gatewayPath;
			}
		}

        private void EnableTimer(int recheckTimeSpan)
        {
            // A span under one minute gives no valid interval, so the timer stays off.
            if(ServiceSettings.EnableRecheck && recheckTimeSpan > 0)
            {
                // The span is in minutes: 5 gives 300000 ms.
                timer.Interval = 60000 * recheckTimeSpan;
                timer.Enabled = true;
                timer.Start();
            }
        }

        private void DisableTimer()
        {
            if(timer.Enabled)
            {
                timer.Enabled = false;
                timer.Stop();
            }
        }

        /// <summary>
        /// Any change to the monitored service makes the collection re-evaluate which gateway is
        /// current.
        /// </summary>
        public void serviceMonitor_Changed(object sender, ManagedServiceChangeArgs e)
		{
			GatewayCollection.CheckCurrentGateway();
		}

		#endregion

		public GatewayService()
		{
			// Static, but rebuilt here, so it starts empty with each new service instance.
			callbacks = new ObservableCollection<IGatewayServiceCallback>();
			callbacks.CollectionChanged += CallbackCollectionChanged;

			// Instance context callbacks
			GatewayCollection.Gateways.CollectionChanged += Gateways_CollectionChanged;
			GatewayCollection.GlobalPropertyChanged += GatewayCollection_GlobalPropertyChanged;

			// The type GatewayService manages a GatewayService
			this.serviceMonitor = new ServiceMonitorManaged(ServiceSettings.GatewayServiceName);
			this.serviceMonitor.Changed += new ServiceMonitorManaged.ServiceChangeHandler(serviceMonitor_Changed);
			this.serviceMonitor.Start();

            // Must exist before EnableTimer below, which uses it without a null check.
            timer = new System.Timers.Timer();
            timer.Elapsed += timer_Elapsed;
            GC.KeepAlive(timer);

            // start timer event
            EnableTimer(ServiceSettings.RecheckTimeSpan);
        }

		private void GatewayCollection_GlobalPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The list is copied under the lock so tasks can remove failed clients without
			// changing the collection being enumerated.
			lock (sync)
			{
				// Notify all connected Gateway Interfaces
				foreach (var cb in new List<IGatewayServiceCallback>(callbacks))
				{
					// Each client is called on its own task so one slow or broken channel does not
					// delay the others. Any exception drops that client.
					Task.Factory.StartNew((o) =>
					{
						var callback = o as IGatewayServiceCallback;
						try 
						{ 
							callback.CurrentGateway(GatewayCollection.CurrentGateway);
						}
						catch (Exception) 
                        {
                            lock(sync)
                            {
                                callbacks.Remove(callback);
                            }
						}
					}, cb);
				}
			}
        }

		private void Gateways_CollectionChanged(object sender, EventArgs e)
		{
			// Same pattern as GatewayCollection_GlobalPropertyChanged. A client that fails to take
			// the list is unsubscribed.
			lock (sync)
			{
				// Notify all connected Gateway Interfaces
				foreach (var cb in new List<IGatewayServiceCallback>(callbacks))
				{
					Task.Factory.StartNew((o) =>
					{
						var callback = o as IGatewayServiceCallback;
						try { callback.GatewaySourceCollection(GatewayCollection.Gateways); }
						catch (Exception)
						{
                            lock(sync)
                            {
                                callbacks.Remove(callback);
                            }
						}
					}, cb);
				}
			}
		}

        /// <summary>
        /// This also runs from RestoreLastActiveGateway through SwitchGateway, which turns the
        /// timer off while it works.
        /// </summary>
        public void timer_Elapsed(object sender, ElapsedEventArgs e)
         {
             RestoreLastActiveGateway();
         }

         /// <summary>
         /// Starts the active gateway service on the local machine.
         /// </summary>
         public void StartGateway()
		{
			// Failures are swallowed, so the caller gets no sign the start did not happen.
			try
			{
				ServiceMonitor.StartService(ServiceSettings.GatewayServiceName);
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Stops the active gateway service on the local machine.
		/// </summary>
		public void StopGateway()
		{
			try
			{
				ServiceMonitor.StopService(ServiceSettings.GatewayServiceName);
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Restarts the active gateway service on the local machine.
		/// </summary>
		public void RestartGateway()
		{
			try
			{
				ServiceMonitor.RestartService(ServiceSettings.GatewayServiceName);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reinstalls the gateway service from the given path, then starts it. Errors are
		/// swallowed.
		/// </summary>
		public void SwitchGateway(string gatewaySourcePath)
		{
			try
			{	
				DisableTimer();
				// Stop the timer first so that it won't trigger a check while reinstalling. 
				// After reinstalling, enable the timer again.
				ServiceMonitorManaged.SwitchService(ServiceSettings.GatewayServiceName, gatewaySourcePath);
				// Start the new gateway service
				ServiceMonitor.StartService(ServiceSettings.GatewayServiceName);
			}
			catch (Exception)
			{
			}
			finally
			{
				// Enabled again even when the switch or the start failed.
				EnableTimer(ServiceSettings.RecheckTimeSpan);
			}
		}

        /// <summary>
        /// Takes in user input and enables or disables recheck settings along with the no. of minutes that the
        /// recheck should be done.
        /// </summary>
        public void ChangeRecheckOptions(bool activateRecheck, decimal recheckRange)
        {
            try
            {
                // If conversion below throws, EnableRecheck is already saved and the timer stays
                // off.
                DisableTimer();
                ServiceSettings.EnableRecheck = activateRecheck;
                // Convert.ToInt32 rounds decimals to the nearest even: 2.5 gives 2, 3.5 gives 4. A
                // value outside int range throws.
                ServiceSettings.RecheckTimeSpan = Convert.ToInt32(recheckRange);
                EnableTimer(ServiceSettings.RecheckTimeSpan);
            }
            catch(Exception)
            {
            }
        }

		/// <summary>
		/// A newly added client first receives the full current state: current gateway, recheck
		/// settings, then gateway list. Here a failure is ignored and the client is kept.
		/// </summary>
		void CallbackCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (IGatewayServiceCallback callback in e.NewItems)
				{
					Task.Factory.StartNew((o) =>
					{
						try
						{
							callback.CurrentGateway(GatewayCollection.CurrentGateway);
                            callback.RecheckSettings(ServiceSettings.EnableRecheck, ServiceSettings.RecheckTimeSpan);
							callback.GatewaySourceCollection(GatewayCollection.Gateways);
						}
						catch (Exception) { }
					}, callback);
				}
			}
		}

		/// <summary>
		/// Subscribe to all Gateway Service events (Install, Uninstall, StateChanged). Remove subscription when the client is disconnected.
		/// </summary>
		public void SubscribeForCallbackEvents()
		{
			try
			{
				lock (sync)
				{
					// OperationContext.Current is only set during a WCF call. Outside one, this
					// throws and is ignored.
					var callback = OperationContext.Current.GetCallbackChannel<IGatewayServiceCallback>();
					// Raises CallbackCollectionChanged synchronously while sync is still held.
					callbacks.Add(callback);
				}
			}
			catch (Exception)
			{ }
		}

		public void SetGatewayConfiguration(GatewayConfiguration gatewayConfiguration)
		{
			if (gatewayConfiguration == null)
			{
				throw new ArgumentNullException("gatewayConfiguration", "'gatewayConfiguration' cannot be null.");
			}
			if (GatewayCollection.CurrentGateway == null)
			{
				throw new InvalidOperationException("'GatewayCollection.CurrentGateway' cannot be null.");
			}
			if (GatewayCollection.CurrentGateway.Path == null)
			{
				throw new InvalidOperationException("'GatewayCollection.CurrentGateway.Path' cannot be null.");
			}
			// Configuration lives in the folder of the current gateway's file: "dir\gw.exe" gives
			// "dir".
			GatewayConfigurationServices.SetConfiguration(Path.GetDirectoryName(GatewayCollection.CurrentGateway.Path), gatewayConfiguration);
		}
		
		public GatewayConfiguration GetGatewayConfiguration()
		{
			if (GatewayCollection.CurrentGateway == null)
			{
				throw new InvalidOperationException("'GatewayCollection.CurrentGateway' cannot be null.");
			}
			if (GatewayCollection.CurrentGateway.Path == null)
			{
				throw new InvalidOperationException("'GatewayCollection.CurrentGateway.Path' cannot be null.");
			}
			return GatewayConfigurationServices.GetConfiguration(Path.GetDirectoryName(GatewayCollection.CurrentGateway.Path));
		}
	}
}
