/*
 * Carries gateway service notifications from their source to any number of subscribers through
 * static events. Each EventArgs class wraps one payload and hands it back through a getter. Each
 * publish method on PublishNotification wraps its payload and raises the matching event with a
 * null sender, and does nothing when no handler is attached. PublishNotificationEvent works
 * differently: it runs every subscriber of a given delegate on the thread pool instead of on the
 * caller's thread.
 */
using JaldeMex.GatewayService;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace JaldeMex.GatewayServiceConsole
{
    #region EVENTARGS

    // CurrentGateway EVENTARGS
    public class CurrentGatewayChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Kept as given, including null; ServiceDiscovery publishes null when the service goes
        /// offline or cannot be reached.
        /// </summary>
        private CurrentGateway gateway;

        public CurrentGatewayChangedEventArgs(CurrentGateway gateway)
        {
            this.gateway = gateway;
        }

        public CurrentGateway GetGateway()
        {
            return gateway;
        }
    }

    // RecheckSettings EVENTARGS
    public class RecheckSettingsChangedEventArgs : EventArgs
    {
        private bool recheckEnabled;
        private int recheckInterval;

        public RecheckSettingsChangedEventArgs(bool recheckEnabled, int recheckInterval)
        {
            this.recheckEnabled = recheckEnabled;
            this.recheckInterval = recheckInterval;
        }

        public bool IsRecheckEnabled()
        {
            return recheckEnabled;
        }

        public int RecheckInterval()
        {
            return recheckInterval;
        }

    }

    // GatewaySourceCollection EVENTARGS
    public class GatewaySourceCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The collection reference itself is passed on, so subscribers see the same instance the
        /// publisher passed in.
        /// </summary>
        private ObservableCollection<GatewaySource> installedGatewayCollection;

        public GatewaySourceCollectionChangedEventArgs(ObservableCollection<GatewaySource> installedGatewayCollection)
        {
            this.installedGatewayCollection = installedGatewayCollection;
        }

        public ObservableCollection<GatewaySource> GetGatewayCollection()
        {
            return installedGatewayCollection;
        }
    }
    #endregion

    #region PUBLISHERS
    public static class PublishNotification
    {
        // CurrentGateway events
        public static event CurrentGatewayEventHandler currentGatewayEventHandler;
        /// <summary>
        /// Copying the event into a local before the null test means a subscriber that unsubscribes
        /// on another thread between the test and the call cannot cause a NullReferenceException.
        /// Handlers run synchronously on the publisher's thread.
        /// </summary>
        public static void CurrentGatewayChanged(CurrentGateway gateway) { var handler = currentGatewayEventHandler; if (handler != null) { handler(null, new CurrentGatewayChangedEventArgs(gateway)); } }

        // RecheckSettings events
        public static event RecheckSettingsEventHandler currentRecheckSettingsEventHandler;
        public static void RecheckSettingsChanged(bool recheckEnabled, int recheckInterval) 
        {
            var handler = currentRecheckSettingsEventHandler;
            if (handler != null)
            {
                handler(null, new RecheckSettingsChangedEventArgs(recheckEnabled, recheckInterval));
            } 
        }

        // GatewaySourceCollection events
        public static event GatewaySourceCollectionEventHandler currentGatewayCollectionEventHandler;
        public static void GatewaySourceCollectionChanged(ObservableCollection<GatewaySource> installedGatewayCollection) 
        {
            var handler = currentGatewayCollectionEventHandler;
            if (handler != null)
            {
                handler(null, new GatewaySourceCollectionChangedEventArgs(installedGatewayCollection));
            }
        }

        /// <summary>
        /// PublishNotificationEvent runs the ActionPublisherEvent passed as a delegate async.
        /// The publishNotificationEvent The Action should be a secondary step, not 
        /// modifing the code reacting to the driving event.
        /// </summary>
        public static void PublishNotificationEvent(Action<string> notification, string address)
        {
            // Splitting the multicast delegate lets each subscriber run as its own pool work item,
            // so a slow or throwing one does not hold back the rest, and the order in which they
            // run is not fixed. notification must not be null, or GetInvocationList throws before
            // anything is queued.
            var delegates = notification.GetInvocationList();
            var queueDelegate = new WaitCallback(state =>
            {
                // Each queued state is one entry of the invocation list of an Action<string>, so
                // this cast does not yield null, and every entry receives the same captured
                // address.
                var action = state as Action<string>;
                try
                {
                    action(address);
                }
                catch (Exception)
                {
                    // A throwing subscriber must not end the process from a pool thread.
                }
            });

            foreach (var del in delegates)
            {
                ThreadPool.QueueUserWorkItem(queueDelegate, del);
            }
        }

    }
    #endregion
}
