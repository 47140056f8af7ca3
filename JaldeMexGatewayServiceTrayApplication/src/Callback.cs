using System.Collections.ObjectModel;
using JaldeMex.GatewayService;
using JaldeMex.GatewayServiceModel;

namespace JaldeMex.GatewayServiceTrayApplication
{
    // The service provides this interface that the clients must implement.
    public class Callback : IGatewayServiceCallback
    {
        // Is called if the current gateway has been changed
        public void CurrentGateway(CurrentGateway gateway)
        {
            // ServiceDiscovery raises the same notification with null when the service goes
            // offline, so subscribers must accept a null gateway.
            PublishNotification.CurrentGatewayChanged(gateway);
        }

        // Is called if the settings for rechecking the state gateway was changed
        public void RecheckSettings(bool recheckEnabled, int recheckInterval)
        {
            // The interval is passed on unchanged, with no range check.
            PublishNotification.RecheckSettingsChanged(recheckEnabled, recheckInterval);
        }

        // Is called if the gatewayCollection has been changed
        public void GatewaySourceCollection(ObservableCollection<GatewaySource> installedGatewayCollection)
        {
            // The received collection instance is handed on as is, so all subscribers share it.
            PublishNotification.GatewaySourceCollectionChanged(installedGatewayCollection);
        }
    }
}
