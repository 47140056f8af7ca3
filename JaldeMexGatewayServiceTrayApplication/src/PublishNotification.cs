using System;
using System.Collections.ObjectModel;
using System.Threading;
using JaldeMex.GatewayService;

namespace JaldeMex.GatewayServiceTrayApplication
{
    /// <summary>
    /// Carries one gateway, which may be null when the local service has gone offline.
    /// </summary>
    public class CurrentGatewayChangedEventArgs : EventArgs
    {
        private CurrentGateway gateway;

        public CurrentGatewayChangedEventArgs(CurrentGateway gateway)
        {
            this.gateway = gateway;
        }

        // The GetGateway method is called to get the current gateway
        public CurrentGateway GetGateway()
        {
            return gateway;
        }
    }
    
    /// <summary>
    /// The values are passed through as the service sent them; the interval is not validated.
    /// </summary>
    public class RecheckSettingsChangedEventArgs : EventArgs
    {
        private bool recheckEnabled;
        private int recheckInterval;

        public RecheckSettingsChangedEventArgs(bool recheckEnabled, int recheckInterval)
        {
            this.recheckEnabled = recheckEnabled;
            this.recheckInterval = recheckInterval;
        }

        // The IsRecheckEnabled method is called to verify if the recheck is enabled
        public bool IsRecheckEnabled()
        {
            return recheckEnabled;
        }

        // The recheckInterval method is called to read the recheck time
        public int RecheckInterval()
        {
            return recheckInterval;
        }
    }

    public class GatewaySourceCollectionChangedEventArgs : EventArgs
    {
        private ObservableCollection<GatewaySource> installedGatewayCollection;

        public GatewaySourceCollectionChangedEventArgs(ObservableCollection<GatewaySource> installedGatewayCollection)
        {
            this.installedGatewayCollection = installedGatewayCollection;
        }

        // The GetGatewayCollection method is called to get the installed gateways
        public ObservableCollection<GatewaySource> GetGatewayCollection()
        {
            return installedGatewayCollection;
        }
    }

    /// <summary>
    /// Static hub between the WCF callback and the UI. Events are raised synchronously on the
    /// caller's thread with a null sender.
    /// </summary>
    public static class PublishNotification
    {
        ////////////////////////////////////
        // Events and dispatcher callback //
        ////////////////////////////////////

        public static event CurrentGatewayEventHandler currentGatewayEventHandler;

        // Notifies the subscribers that the current gateway has been changed
        public static void CurrentGatewayChanged(CurrentGateway gateway)
        {
            // With no subscriber, the notification is dropped, not queued for later.
            CurrentGatewayEventHandler handler = currentGatewayEventHandler;
            if (handler != null)
                handler(null, new CurrentGatewayChangedEventArgs(gateway));
        }

        // ------------------------------------------------------------------------------------

        public static event RecheckSettingsEventHandler currentRecheckSettingsEventHandler;

        // Notifies the subscribers that the recheck settings have been changed
        public static void RecheckSettingsChanged(bool recheckEnabled, int recheckInterval)
        {
            RecheckSettingsEventHandler handler = currentRecheckSettingsEventHandler;
            if (handler != null)
                handler(null, new RecheckSettingsChangedEventArgs(recheckEnabled, recheckInterval));
        }

        // ------------------------------------------------------------------------------------

        public static event GatewaySourceCollectionEventHandler currentGatewayCollectionEventHandler;

        // Notifies the subscribers that the installed gateway collection has been changed
        public static void GatewaySourceCollectionChanged(ObservableCollection<GatewaySource> installedGatewayCollection)
        {
            GatewaySourceCollectionEventHandler handler = currentGatewayCollectionEventHandler;
            if (handler != null)
                handler(null, new GatewaySourceCollectionChangedEventArgs(installedGatewayCollection));
        }
        
        /// <summary>
        /// Invokes every subscriber of the notification on the thread pool
        /// </summary>
        /// <param name="notification">The notification whose subscribers are invoked</param>
        /// <param name="address">The address passed to each subscriber</param>
        public static void PublishNotificationEvent(Action<string> notification, string address)
        {
            // The notification must not be null; a null value throws here before anything is
            // queued.
            Delegate[] notifications = notification.GetInvocationList();

            // Each queued state is one entry from the invocation list, so the cast yields a single
            // Action<string>.
            WaitCallback method = (Object state) =>
            {
                try
                {
                    (state as System.Action<string>)(address);
                }
                catch (Exception)
                {
                    // A throwing subscriber must not end the process from a pool thread.
                }
            };

            foreach (Delegate singleNotification in notifications)
            {
                // Each subscriber is queued separately, so they run on pool threads in no fixed
                // order. One slow subscriber does not hold up the others, and this method returns
                // before any of them has run.
                ThreadPool.QueueUserWorkItem(method, singleNotification);
            }

        }
    }
}
