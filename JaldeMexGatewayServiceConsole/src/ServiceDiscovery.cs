/*
 * Finds the gateway service on this machine through WS-Discovery over UDP and keeps a duplex
 * named-pipe channel to it, passing the service's callbacks on to PublishNotification. The address
 * comes from online and offline announcements received by the host that
 * CreateAnnouncementServiceHost builds, or from an active probe in DiscoverService. Every
 * assignment to Address raises GlobalPropertyChanged. Its handler rebuilds the channel factory
 * when the address is non-null and otherwise publishes a null current gateway. Opening the factory
 * creates the channel and subscribes for callbacks. A faulted or closed channel triggers the same
 * rebuild, and the command methods call through whichever channel is current.
 */
using JaldeMex.GatewayService;
using JaldeMex.GatewayServiceModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using System.Threading;


namespace JaldeMex.GatewayServiceConsole
{
    // Class to receive the service host callbacks
    public class Callback : IGatewayServiceCallback
    {
        #region Services callbacks handling
        /// <summary>
        /// Each callback goes straight to the matching PublishNotification event, so its
        /// subscribers run on whatever thread delivers the callback.
        /// </summary>
        public void CurrentGateway(CurrentGateway gateway)
        {
            PublishNotification.CurrentGatewayChanged(gateway);
        }

        public void RecheckSettings(bool recheckEnabled, int recheckInterval)
        {
            PublishNotification.RecheckSettingsChanged(recheckEnabled, recheckInterval);
        }

        public void GatewaySourceCollection(ObservableCollection<GatewaySource> installedGatewayCollection)
        {
            PublishNotification.GatewaySourceCollectionChanged(installedGatewayCollection);            
        }
        #endregion
    }

    public static class ServiceDiscovery
    {
        // Internal service discovery information
        static event PropertyChangedEventHandler GlobalPropertyChanged = delegate { };
        /// <summary>
        /// GlobalPropertyChanged starts with an empty delegate, so this call never meets a null
        /// event. The sender is the EndpointAddress type, because there is no instance to pass.
        /// </summary>
        static void OnGlobalPropertyChanged(string propertyName)
        {
            GlobalPropertyChanged(typeof(EndpointAddress), new PropertyChangedEventArgs(propertyName));
        }
        static EndpointAddress address = null;
        static EndpointAddress Address
        {
            get
            {
                return address;
            }
            set
            {
                // The event fires on every assignment, even of the same address, so a repeated
                // online announcement rebuilds the connection again.
                address = value;
                OnGlobalPropertyChanged("EndpointAddress");
            }
        }
        static Callback callback = null;
        static Callback Callback
        {
            get
            {
                if (callback == null)
                {
                    callback = new Callback();
                }
                return callback;
            }
        }
        /// <summary>
        /// Built once around the single Callback instance; every rebuilt factory reuses it, so
        /// callbacks keep reaching the same object across reconnects.
        /// </summary>
        static InstanceContext instanceContext = null;
        static InstanceContext InstanceContext
        {
            get
            {
                if (instanceContext == null)
                {
                    instanceContext = new InstanceContext(Callback);
                }
                return instanceContext;
            }
        }
        static DuplexChannelFactory<IGatewayService> duplexFactory = null;
        static DuplexChannelFactory<IGatewayService> DuplexFactory
        {
            get
            {
                return duplexFactory;
            }
            set
            {
                duplexFactory = value;
            }
        }
        static IGatewayService channel = null;
        static NetNamedPipeBinding binding = null;
        /// <summary>
        /// Serializes CreateCommunicationToServiceHost, which can be entered from announcement,
        /// fault and close handlers.
        /// </summary>
        static readonly object sync = new object();

        static ServiceDiscovery()
        {
            address = null;
            callback = null;
            instanceContext = null;
            duplexFactory = null;
            channel = null;
            binding = null;
            // Wiring the handler here ties every Address assignment to either a reconnect or a
            // null notification.
            GlobalPropertyChanged += ServiceDiscovery_EndpointAddressChanged;
            CreateAnnouncementServiceHost();//hosting announcement service listening
        }

        /// <summary>
        /// Runs when the factory opens. Any previous channel loses its handlers before Abort,
        /// because Abort raises Closed and would otherwise start another rebuild. Exceptions here
        /// are swallowed and not reported.
        /// </summary>
        static void DuplexFactory_Opened(object sender, EventArgs e)
        {
            try
            {
                if(channel != null)
                {
                    DetachChannelHandlers();
                    ((IClientChannel)channel).Abort();
                    channel = null;
                }
                // Open the duplex communication channel to the service host
                channel = DuplexFactory.CreateChannel();
                if(channel != null)
                {
                    ((IClientChannel)channel).Faulted += new EventHandler(ChannelFaulted);
                    ((IClientChannel)channel).Closed += new EventHandler(ChannelClosed);
                    channel.SubscribeForCallbackEvents();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the reconnect handlers from the current channel, so that aborting it starts no
        /// other rebuild.
        /// </summary>
        static void DetachChannelHandlers()
        {
            // Delegates compare equal by target and method, so removing a newly built EventHandler
            // detaches the one added earlier.
            if (channel != null)
            {
                ((IClientChannel)channel).Faulted -= new EventHandler(ChannelFaulted);
                ((IClientChannel)channel).Closed -= new EventHandler(ChannelClosed);
            }
        }

        /// <summary>
        /// Rebuilds the factory and channel for whatever Address holds at that moment;
        /// ChannelClosed does the same.
        /// </summary>
        private static void ChannelFaulted(object sender, EventArgs e)
        {
            try
            {
                CreateCommunicationToServiceHost();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("GatewayManagementConsole ChannelFaulted error: " + ex.Message +
                    (ex.InnerException != null ? ": InnerException: " + ex.InnerException.Message : ""));
            }
        }

        private static void ChannelClosed(object sender, EventArgs e)
        {
            try
            {
                CreateCommunicationToServiceHost();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("GatewayManagementConsole ChannelFaulted error: " + ex.Message +
                    (ex.InnerException != null ? ": InnerException: " + ex.InnerException.Message : ""));
            }
        }

        /// <summary>
        /// A null Address means the service went offline or its announcement was never matched;
        /// subscribers then receive a null CurrentGateway.
        /// </summary>
        static void ServiceDiscovery_EndpointAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Address != null)
            {
                CreateCommunicationToServiceHost();
            }
            else
            {
                PublishNotification.CurrentGatewayChanged(null);
            }
        }
        
        /// <summary>
        /// Tries the call up to three times, pausing 500 ms after each failure. If the first call
        /// throws and the second succeeds, it returns after about 500 ms. Three failures, including
        /// those from a null channel, block for about 1.5 s and end silently. StartGateway,
        /// StopGateway, RestartGateway and SwitchGateway use the same loop.
        /// </summary>
        public static void ChangeRecheckSettings(bool enabled, decimal interval)
        {
            bool succeeded = false;
            int triesLeft = 3;
            while (!succeeded && triesLeft > 0)
            {
                triesLeft--;
                try
                {
                    channel.ChangeRecheckOptions(enabled, interval);
                    succeeded = true;
                }
                catch(Exception)
                {
                    Thread.Sleep(500);
                }
            }
        }
        
        public static void StartGateway()
        {
            bool succeeded = false;
            int triesLeft = 3;
            while (!succeeded && triesLeft > 0)
            {
                triesLeft--;
                try
                {
                    channel.StartGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(500);
                }
            }
        }
        
        public static void StopGateway()
        {
            bool succeeded = false;
            int triesLeft = 3;
            while (!succeeded && triesLeft > 0)
            {
                triesLeft--;
                try
                {
                    channel.StopGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public static void RestartGateway()
        {
            bool succeeded = false;
            int triesLeft = 3;
            while (!succeeded && triesLeft > 0)
            {
                triesLeft--;
                try
                {
                    channel.RestartGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public static void SwitchGateway(string fullGatewayPath)
        {
            bool succeeded = false;
            int triesLeft = 3;
            while (!succeeded && triesLeft > 0)
            {
                triesLeft--;
                try
                {
                    channel.SwitchGateway(fullGatewayPath);
                    succeeded = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Unlike the commands above, this call is not retried, and its exceptions reach the
        /// caller, including the one from a null channel.
        /// </summary>
        public static void SetGatewayConfiguration(GatewayConfiguration gatewayConfiguration)
        {
            channel.SetGatewayConfiguration(gatewayConfiguration);
        }

        public static GatewayConfiguration GetGatewayConfiguration()
        {
            return channel.GetGatewayConfiguration();
        }


        /// <summary>
        /// Aborting the old factory before replacing it keeps only one factory alive; its Opened
        /// handler and its channel's handlers are removed first so that neither the factory nor
        /// the aborted channel can rebuild the connection. One rebuild runs at a time.
        /// </summary>
        private static void CreateCommunicationToServiceHost()
        {
            // Create the service host factory
            lock (sync)
            {
                try
                {
                    // Close the old communication channel to the service host
                    if (duplexFactory != null)
                    {
                        duplexFactory.Opened -= new EventHandler(DuplexFactory_Opened);
                        DetachChannelHandlers();
                        duplexFactory.Abort();
                        duplexFactory = null;
                    }
                    duplexFactory = new DuplexChannelFactory<IGatewayService>(InstanceContext, Binding, Address);
                    duplexFactory.Opened += new EventHandler(DuplexFactory_Opened);
                    // Open raises Opened on this thread, so the channel is created and subscribed
                    // before the lock is released. Errors are swallowed, and the connection stays
                    // absent until the next Address assignment.
                    duplexFactory.Open();
                }
                catch (Exception e)
                {
                }
            }
        }

        private static NetNamedPipeBinding Binding
        {
            get
            {
                if (binding == null)
                {
                    binding = new NetNamedPipeBinding();
                    // TimeSpan.MaxValue keeps an idle session from being closed by the receive
                    // timeout, so a quiet service does not drop the channel.
                    binding.ReceiveTimeout = TimeSpan.MaxValue; //Try fix for service reinstantiation not triggered issue
                    // No transport security is applied to the pipe.
                    binding.Security.Mode = NetNamedPipeSecurityMode.None;
                }
                return binding;
            }
        }

        /// <summary>
        /// Probes actively instead of waiting for an announcement. Find blocks for up to 10 seconds
        /// and ends early once one endpoint answers. Only an endpoint whose host equals this
        /// machine's name, ignoring case, is taken, so a host given as localhost or as an IP
        /// address leaves Address as it was. Any failure is swallowed.
        /// </summary>
        public static void DiscoverService()
        {
            try
            {
                // Create a new discovery endpoint
                var discoveryEndpoint = new UdpDiscoveryEndpoint();
                // A multicast TTL of 0 keeps the probe packets on this host.
                discoveryEndpoint.TransportSettings.TimeToLive = 0;
                // Create a find criteria
                var findCriteria = new FindCriteria(typeof(IGatewayService))
                {
                    // Set the maximum number of endpoints
                    MaxResults = 1
                };
                // Find for this amount of time
                findCriteria.Duration = TimeSpan.FromSeconds(10);
                // Create the discovery proxy
                var discoveryClient = new DiscoveryClient(discoveryEndpoint);
                FindResponse findResponse;
                try
                {
                    // Find the service with the criteria
                    findResponse = discoveryClient.Find(findCriteria);
                }
                finally
                {
                    // Close the proxy, also after a failed find
                    discoveryClient.Close();
                }

                // Process the found endpoints
                foreach (var endpoint in findResponse.Endpoints)
                {
                    // Connect to the found service
                    if (String.Compare(endpoint.Address.Uri.Host, Environment.MachineName, true) == 0)
                    {
                        Address = endpoint.Address;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Builds the host but does not open it; the caller opens it and must close it, as Program
        /// does.
        /// </summary>
        public static ServiceHost CreateAnnouncementServiceHost()
        {
            // Create the services
            var service = new System.ServiceModel.Discovery.AnnouncementService();
            // Add the event handler for the online event
            service.OnlineAnnouncementReceived += OnOnlineEvent;
            // Add the event handler for the offline event
            service.OfflineAnnouncementReceived += OnOfflineEvent;
            // Create the endpoint
            var announcementEndpoint = new System.ServiceModel.Discovery.UdpAnnouncementEndpoint();
            announcementEndpoint.TransportSettings.TimeToLive = 0;
            // Create the host
            var host = new ServiceHost(service);
            // Add the endpoint to the host
            host.AddServiceEndpoint(announcementEndpoint);
            // Return the host
            return host;
        }

        // The event handler for the online event
        private static void OnOnlineEvent(object sender, System.ServiceModel.Discovery.AnnouncementEventArgs e)
        {
            try
            {
                // Process the endpoint contract types
                foreach (var contract in e.EndpointDiscoveryMetadata.ContractTypeNames)
                {
                    // Only the contract's local name is compared, not its namespace, and the host
                    // must equal this machine's name. A match sets Address, which rebuilds the
                    // connection.
                    if ((contract.Name.Equals(typeof(IGatewayService).Name))
                        && String.Compare(e.EndpointDiscoveryMetadata.Address.Uri.Host, Environment.MachineName, true) == 0
                        )
                    {
                        // Connect to the new service
                        Address = e.EndpointDiscoveryMetadata.Address;
                    }
                }
            }
            catch (Exception ed)
            {
            }
        }

        // The event handler for the offline event
        private static void OnOfflineEvent(object sender, System.ServiceModel.Discovery.AnnouncementEventArgs e)
        {
            try
            {
                // Process the endpoint contract types
                foreach (var contract in e.EndpointDiscoveryMetadata.ContractTypeNames)
                {
                    // A matching offline announcement clears Address, which publishes a null
                    // CurrentGateway; announcements from other hosts or contracts are ignored.
                    if ((contract.Name.Equals(typeof(IGatewayService).Name))
                        && String.Compare(e.EndpointDiscoveryMetadata.Address.Uri.Host, Environment.MachineName, true) == 0
                        )
                    {
                        // Disconnect from the service
                        Address = null;
                    }
                }
            }
            catch (Exception ed)
            {
            }
        }
    }
}
