using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using JaldeMex.GatewayServiceModel;

namespace JaldeMex.GatewayServiceTrayApplication
{
    /// <summary>
    /// Implements the service discovery for the gateway
    /// </summary>
    public static class ServiceDiscovery
    {
        private static EndpointAddress address = null;

        // Occurs when the value of a property is changed.
        private static event PropertyChangedEventHandler GlobalPropertyChanged = (object sender, PropertyChangedEventArgs e) => { };

        /// <summary>
        /// Called when a global property changes.
        /// </summary>
        /// <param name="propertyName">The changed property</param>
        private static void OnGlobalPropertyChanged(string propertyName)
        {
            // The class is static, so the type is passed as sender instead of an instance.
            GlobalPropertyChanged(typeof(EndpointAddress), new PropertyChangedEventArgs(propertyName));
        }

        private static EndpointAddress Address
        {
            get { return address; }
            set
            {
                // Every assignment raises the change, even with the same value, so each matching
                // online announcement rebuilds the factory and channel.
                address=value;
                OnGlobalPropertyChanged("EndpointAddress");
            }
        }

        private static Callback callback = null;
        /// <summary>
        /// Created once and reused by every factory rebuild, so callbacks always arrive at the same
        /// Callback object.
        /// </summary>
        private static Callback Callback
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

        private static InstanceContext instanceContext = null;
        private static InstanceContext InstanceContext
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

        private static DuplexChannelFactory<IGatewayService> duplexFactory = null;
        private static DuplexChannelFactory<IGatewayService> DuplexFactory { get => duplexFactory; set => duplexFactory = value; }

        private static IGatewayService channel = null;

        private static readonly object sync = new object();

        /// <summary>
        /// Constructor of the ServiceDiscovery class
        /// </summary>
        static ServiceDiscovery()
        {
            // Subscribed in the static constructor so it is in place before any announcement or
            // discovery can assign Address.
            GlobalPropertyChanged += new PropertyChangedEventHandler(ServiceDiscovery_EndpointAddressChanged);

            CreateAnnouncementServiceHost();
        }

        /// <summary>
        /// Executed when the initial connection to communication to the host is done via a duplex connection
        /// </summary>
        /// <param name="sender">The one who has initiated the feedback of this function</param>
        /// <param name="e">Extended Event arguments</param>
        private static void DuplexFactory_Opened(object sender, EventArgs e)
        {
            try
            {
                // The handlers are detached before Abort so that closing the old channel does not
                // re-enter the reconnect path.
                if (channel != null)
                {
                    DetachChannelHandlers();
                    ((IClientChannel)channel).Abort();
                    channel = null;
                }

                channel = DuplexFactory.CreateChannel();

                if (channel != null)
                {
                    ((IClientChannel)channel).Faulted += ChannelFaulted;
                    ((IClientChannel)channel).Closed += ChannelClosed;

                    // Registers the duplex callback with the service so it can push the gateway,
                    // recheck and collection updates to Callback.
                    channel.SubscribeForCallbackEvents();                    
                }
            }
            catch (Exception)
            { 
            }
        }

        private static NetNamedPipeBinding binding = null;

        /// <summary>
        /// Removes the reconnect handlers from the current channel, so that aborting it starts no
        /// other rebuild.
        /// </summary>
        private static void DetachChannelHandlers()
        {
            if (channel != null)
            {
                ((IClientChannel)channel).Faulted -= ChannelFaulted;
                ((IClientChannel)channel).Closed -= ChannelClosed;
            }
        }

        /// <summary>
        /// Executed when the duplex connection have failed
        /// </summary>
        /// <param name="sender">The one who has initiated the feedback of this function</param>
        /// <param name="e">Extended Event arguments</param>
        private static void ChannelFaulted(object sender, EventArgs e)
        {
            try
            {
                // Any fault rebuilds the whole factory against the current Address instead of
                // reusing the failed one.
                CreateCommunicationToServiceHost();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Executed when the duplex connection has been closed
        /// </summary>
        /// <param name="sender">The one who has initiated the feedback of this function</param>
        /// <param name="e">Extended Event arguments</param>
        private static void ChannelClosed(object sender, EventArgs e)
        {
            try
            {
                CreateCommunicationToServiceHost();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the communication to the service host; one rebuild runs at a time.
        /// </summary>
        private static void CreateCommunicationToServiceHost()
        {
            lock (sync)
            {
                try
                {
                    if (DuplexFactory != null)
                    {
                        // The old factory's Opened handler and its channel's handlers are detached
                        // first, so neither the aborted factory nor its aborted channel can
                        // rebuild the connection.
                        DuplexFactory.Opened -= DuplexFactory_Opened;
                        DetachChannelHandlers();
                        DuplexFactory.Abort();
                        DuplexFactory = null;
                    }

                    DuplexFactory = new DuplexChannelFactory<IGatewayService>(InstanceContext, Binding, Address);
                    // Attached before Open, so the channel is created and subscribed as soon as the
                    // factory is open.
                    DuplexFactory.Opened += DuplexFactory_Opened;
                    DuplexFactory.Open();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Executed when the endpoint address of the gateway service has been changed
        /// </summary>
        /// <param name="sender">The one who has initiated the feedback of this function</param>
        /// <param name="e">Extended Event arguments</param>
        private static void ServiceDiscovery_EndpointAddressChanged(object sender, PropertyChangedEventArgs e)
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
        /// Starts the gateway
        /// </summary>
        public static void StartGateway()
        {
            // At most three attempts, with a 500 ms sleep after each failure, including the last.
            // The calling thread can block about 1.5 s, and a final failure is dropped silently. A
            // null channel fails the same way and is retried.
            bool succeeded = false;
            Int32 counter = 3;
            while (!succeeded && (counter > 0))
            {
                counter--;
                try
                {
                    channel.StartGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Stops the gateway
        /// </summary>
        public static void StopGateway()
        {
            // Same three-attempt retry as StartGateway.
            bool succeeded = false;
            Int32 counter = 3;
            while (!succeeded && (counter > 0))
            {
                counter--;
                try
                {
                    channel.StopGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Restet the gateway
        /// </summary>
        public static void RestartGateway()
        {
            // Same three-attempt retry as StartGateway.
            bool succeeded = false;
            Int32 counter = 3;
            while (!succeeded && (counter > 0))
            {
                counter--;
                try
                {
                    channel.RestartGateway();
                    succeeded = true;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Switch the gateway
        /// </summary>
        public static void SwitchGateway(string fullGatewayPath)
        {
            // Same three-attempt retry as StartGateway; the path is forwarded unchecked.
            bool succeeded = false;
            Int32 counter = 3;
            while (!succeeded && (counter > 0))
            {
                counter--;
                try
                {
                    channel.SwitchGateway(fullGatewayPath);
                    succeeded = true;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Returns the binding
        /// </summary>
        private static NetNamedPipeBinding Binding
        {
            get
            {
                if (binding == null)
                {
                    binding = new NetNamedPipeBinding();
                    // MaxValue keeps the idle duplex session from being closed by the default
                    // ten-minute receive timeout.
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    binding.Security.Mode = NetNamedPipeSecurityMode.None;
                }
                return binding;
            }
        }

        /// <summary>
        /// Discovers the server on the local machine
        /// </summary>
        public static void DiscoverService()
        {
            try
            {
                UdpDiscoveryEndpoint discoveryEndpoint = new UdpDiscoveryEndpoint();
                discoveryEndpoint.TransportSettings.TimeToLive = 0; // Local machine only
                FindCriteria criteria = new FindCriteria(typeof(IGatewayService));
                criteria.MaxResults = 10;
                criteria.Duration = TimeSpan.FromSeconds(10);

                DiscoveryClient client = new DiscoveryClient(discoveryEndpoint);
                FindResponse response;
                try
                {
                    // Blocks until ten results arrive or the full ten seconds have passed.
                    response = client.Find(criteria);
                }
                finally
                {
                    client.Close();
                }
                // If several local endpoints answer, the last one wins, and each assignment
                // rebuilds the connection.
                foreach (EndpointDiscoveryMetadata endpoint in response.Endpoints)
                {
                    // Only the host name is compared, ignoring case, so an address using another
                    // name for this machine is not accepted.
                    int retHost = string.Compare(endpoint.Address.Uri.Host, Environment.MachineName, true); // true means ignore case in comparation
                    if (retHost == 0) // the gateway must be local
                    {
                        Address = endpoint.Address;
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The caller owns the returned host and must open and close it; the static constructor's
        /// call discards its host.
        /// </summary>
        public static ServiceHost CreateAnnouncementServiceHost()
        {
            AnnouncementService announcementService = new AnnouncementService();
            announcementService.OnlineAnnouncementReceived +=new EventHandler<AnnouncementEventArgs>(OnOnlineEvent);
            announcementService.OfflineAnnouncementReceived +=new EventHandler<AnnouncementEventArgs>(OnOfflineEvent);

            UdpAnnouncementEndpoint udpAnnouncementEndpoint = new UdpAnnouncementEndpoint();
            udpAnnouncementEndpoint.TransportSettings.TimeToLive = 0; // Local machine only

            ServiceHost announcementServiceHost = new ServiceHost(announcementService);
            announcementServiceHost.AddServiceEndpoint(udpAnnouncementEndpoint);
            return announcementServiceHost;
        }

        private static void OnOnlineEvent(object sender, AnnouncementEventArgs e)
        {
            try
            {
                // Only the contract's local name is compared, not its namespace. A match on any
                // listed contract sets the address.
                foreach(System.Xml.XmlQualifiedName name in e.EndpointDiscoveryMetadata.ContractTypeNames)
                {
                    int retHost = string.Compare(e.EndpointDiscoveryMetadata.Address.Uri.Host, Environment.MachineName, true); // true means ignore case in comparation
                    if ((name.Name.Equals(typeof(IGatewayService).Name)) && (retHost == 0)) // the gateway must be local
                    {
                        Address = e.EndpointDiscoveryMetadata.Address;
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        private static void OnOfflineEvent(object sender, AnnouncementEventArgs e)
        {
            try
            {
                foreach (System.Xml.XmlQualifiedName name in e.EndpointDiscoveryMetadata.ContractTypeNames)
                {
                    int retHost = string.Compare(e.EndpointDiscoveryMetadata.Address.Uri.Host, Environment.MachineName, true); // true means ignore case in comparation
                    if ((name.Name.Equals(typeof(IGatewayService).Name)) && (retHost == 0)) // the gateway must be local
                    {
                        // A null address only reports no current gateway to the UI; the existing
                        // channel and factory are left as they are.
                        Address = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
