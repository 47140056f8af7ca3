/*
 * Checks the WCF host built for the gateway service: its named-pipe endpoint, its discovery
 * settings, and how the hosting Service's Start and Stop treat hosts that do or do not open. These
 * tests sit in the "gateway service" collection, so they do not run alongside the service tests
 * that share the fixture.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using JaldeMex.GatewayServiceHosting;
using JaldeMex.GatewayServiceModel;
using Xunit;

namespace GatewaySuite.Tests
{
    [Collection("gateway service")]
    public class HostTests
    {
        [Fact]
        public void CreateServiceHost_HasThePipeEndpointAndTtl0Discovery()
        {
            ServiceHost host = ServiceHostConfiguration.CreateServiceHost();

            ServiceEndpoint endpoint = host.Description.Endpoints.Single(e => e.Contract.ContractType == typeof(IGatewayService));
            var binding = Assert.IsType<NetNamedPipeBinding>(endpoint.Binding);
            Assert.Equal(NetNamedPipeSecurityMode.None, binding.Security.Mode);
            Assert.Equal(TimeSpan.MaxValue, binding.ReceiveTimeout);
            Assert.Equal("net.pipe", endpoint.Address.Uri.Scheme);
            Assert.Equal(Environment.MachineName, endpoint.Address.Uri.Host, StringComparer.OrdinalIgnoreCase);

            var announcement = host.Description.Behaviors.Find<ServiceDiscoveryBehavior>().AnnouncementEndpoints.Single();
            // A multicast time-to-live of 0 keeps discovery and announcement traffic on the local
            // host.
            Assert.Equal(0, Assert.IsType<UdpAnnouncementEndpoint>(announcement).TransportSettings.TimeToLive);
            Assert.Equal(0, host.Description.Endpoints.OfType<UdpDiscoveryEndpoint>().Single().TransportSettings.TimeToLive);
        }

        [Fact]
        public void Start_WithAHostThatNeverOpens_FailsAfterItsAttempts()
        {
            // Mono opens neither the pipe at the machine's name nor the announcement, so each of
            // the 24 attempts fails, 5 s apart.
            Assert.ThrowsAny<Exception>(() => new Service().Start());
        }

        [Fact]
        public void Stop_ClosesAHostThatOpenedAndIgnoresOneThatDidNot()
        {
            // Stop on a Service whose host never opened returns without throwing.
            new Service().Stop();

            // Mono opens a named-pipe listener only at localhost, and a host that announces not at all,
            // so the host that Stop closes here is CreateServiceHost's with those two changed.
            ServiceHost host = ServiceHostConfiguration.CreateServiceHost();
            ServiceEndpoint endpoint = host.Description.Endpoints.Single(e => e.Contract.ContractType == typeof(IGatewayService));
            // Only the listen address moves to localhost; the endpoint address stays at the
            // machine name.
            endpoint.ListenUri = new UriBuilder(endpoint.ListenUri) { Host = "localhost" }.Uri;
            host.Description.Behaviors.Find<ServiceDiscoveryBehavior>().AnnouncementEndpoints.Clear();
            host.Open();
            var service = new Service();
            // Reflection writes the private "host" field so Stop acts on this opened host.
            typeof(Service).GetField("host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, host);

            service.Stop();

            Assert.Equal(CommunicationState.Closed, host.State);
        }
    }
}
