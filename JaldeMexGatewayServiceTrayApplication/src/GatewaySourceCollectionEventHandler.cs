/*
 * Declares the handler signature taking a source object and
 * GatewaySourceCollectionChangedEventArgs.
 */
namespace JaldeMex.GatewayServiceTrayApplication
{
    public delegate void GatewaySourceCollectionEventHandler(object source, GatewaySourceCollectionChangedEventArgs e);
}
