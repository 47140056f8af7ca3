using System;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using JaldeMex.GatewayServiceModel;

namespace JaldeMex.GatewayServiceHosting
{
    /// <summary>
    /// Builds the WCF host of the gateway service the way its clients find and reach it: a duplex
    /// named-pipe endpoint on this machine's name, announced and discoverable over UDP multicast
    /// that stays on this machine (TimeToLive 0).
    /// </summary>
    public static class ServiceHostConfiguration
    {
        public static ServiceHost CreateServiceHost()
        {
            ServiceHost host = new ServiceHost(typeof(JaldeMex.GatewayService.GatewayService));

            // Set as both clients set theirs.
            NetNamedPipeBinding binding = new NetNamedPipeBinding();
            binding.Security.Mode = NetNamedPipeSecurityMode.None;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            // The clients accept only endpoints whose host is this machine's name.
            host.AddServiceEndpoint(typeof(IGatewayService), binding,
                                    "net.pipe://" + Environment.MachineName + "/JaldeMex/GatewayService");

            ServiceDiscoveryBehavior discoveryBehavior = new ServiceDiscoveryBehavior();
            UdpAnnouncementEndpoint announcementEndpoint = new UdpAnnouncementEndpoint();
            announcementEndpoint.TransportSettings.TimeToLive = 0;
            discoveryBehavior.AnnouncementEndpoints.Add(announcementEndpoint);
            host.Description.Behaviors.Add(discoveryBehavior);

            // Answers the clients' probe.
            UdpDiscoveryEndpoint discoveryEndpoint = new UdpDiscoveryEndpoint();
            discoveryEndpoint.TransportSettings.TimeToLive = 0;
            host.Description.Endpoints.Add(discoveryEndpoint);

            return host;
        }
    }
}
