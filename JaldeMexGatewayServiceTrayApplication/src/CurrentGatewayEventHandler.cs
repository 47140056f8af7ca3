/*
 * Declares the handler signature taking a source object and CurrentGatewayChangedEventArgs.
 */
namespace JaldeMex.GatewayServiceTrayApplication
{
    public delegate void CurrentGatewayEventHandler(object source, CurrentGatewayChangedEventArgs e);
}
