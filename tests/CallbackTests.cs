/*
 * Runs the service and a subscribed client inside one process over a loopback NetTcp channel and
 * checks what the client is notified of. The test registers its own handlers on
 * PublishNotification's static events, and the client's Callback raises them. Each notification
 * becomes a short string in a concurrent queue, so the asserts can poll for it from the test
 * thread. The order matters: the service gets a current gateway before the client subscribes.
 * Teardown removes the handlers, because the events are static and shared with every other test in
 * the process.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using JaldeMex.GatewayService;
using JaldeMex.GatewayService.ServiceControl;
using JaldeMex.GatewayServiceConsole;
using JaldeMex.GatewayServiceModel;
using Xunit;

namespace GatewaySuite.Tests
{
    /// <summary>
    /// A subscribed client over WCF: GatewayService hosted in-process on NetTcp at 127.0.0.1 (Mono
    /// cannot open the clients' duplex named pipe), the console's Callback on the client side.
    /// </summary>
    [Collection("gateway service")]
    public class CallbackTests
    {
        private readonly GatewayFixture fixture;

        public CallbackTests(GatewayFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Subscriber_GetsTheStateAndEveryWatchedChange()
        {
            // Binding to port 0 lets the system choose a free port. The port is read back and the
            // listener stopped, which releases it for the ServiceHost to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var address = "net.tcp://127.0.0.1:" + port + "/GatewayService";
            var binding = new NetTcpBinding(SecurityMode.None);

            var received = new ConcurrentQueue<string>();
            // Each notification is turned into a string the asserts can match: "name:status" for a
            // gateway, such as "Gateway A:Running", or "none" when the gateway is null.
            CurrentGatewayEventHandler onGateway = (s, e) => received.Enqueue(e.GetGateway() == null ? "none" : e.GetGateway().Name + ":" + e.GetGateway().Status);
            RecheckSettingsEventHandler onRecheck = (s, e) => received.Enqueue("recheck:" + e.RecheckInterval());
            GatewaySourceCollectionEventHandler onCollection = (s, e) => received.Enqueue("sources:" + e.GetGatewayCollection().Count);
            PublishNotification.currentGatewayEventHandler += onGateway;
            PublishNotification.currentRecheckSettingsEventHandler += onRecheck;
            PublishNotification.currentGatewayCollectionEventHandler += onCollection;

            var service = new GatewayService();
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IGatewayService), binding, address);
            host.Open();
            var factory = new DuplexChannelFactory<IGatewayService>(new InstanceContext(new Callback()), binding, address);
            try
            {
                // Switching before subscribing gives the service a current gateway, which the
                // subscription then reports as "Gateway A:Running".
                service.SwitchGateway(fixture.GatewayPath("GatewayA"));
                IGatewayService channel = factory.CreateChannel();
                channel.SubscribeForCallbackEvents();

                // Subscribing delivers three notifications: the recheck interval from the loaded
                // settings, the source collection and the current gateway. Their order is not
                // asserted, so each is waited for separately.
                Assert.True(GatewayServiceTests.WaitFor(() => received.Contains("recheck:" + Configuration.ServiceSettings.RecheckTimeSpan)));
                Assert.True(GatewayServiceTests.WaitFor(() => received.Any(r => r.StartsWith("sources:"))));
                Assert.True(GatewayServiceTests.WaitFor(() => received.Contains("Gateway A:Running")));

                channel.StopGateway();
                Assert.True(GatewayServiceTests.WaitFor(() => received.Contains("Gateway A:Stopped")));
                // Reads the gateway's configuration through the same channel while the gateway is
                // stopped.
                Assert.Equal(1, channel.GetGatewayConfiguration().ComponentRouter.EnableParallelRouting);
                channel.StartGateway();
                // The "Running" notification from the subscription is still in the queue, so the
                // restart shows up only as a second occurrence.
                Assert.True(GatewayServiceTests.WaitFor(() => received.Count(r => r == "Gateway A:Running") >= 2));
            }
            finally
            {
                // The handlers are removed even when an assert fails; otherwise later tests would
                // keep filling this queue through the static events.
                PublishNotification.currentGatewayEventHandler -= onGateway;
                PublishNotification.currentRecheckSettingsEventHandler -= onRecheck;
                PublishNotification.currentGatewayCollectionEventHandler -= onCollection;
                // The client is aborted before the host, so no call is still pending when the
                // listeners close.
                factory.Abort();
                // Mono's NetTcp listener, aborted while open, can re-arm its accept on the stopped
                // socket and throw on a pool thread; closed first, it stays closed.
                foreach (var dispatcher in host.ChannelDispatchers) dispatcher.Listener.Close();
                // Abort rather than Close, so teardown does not wait on a channel a failed assert
                // may have left open.
                host.Abort();
            }
        }
    }
}
