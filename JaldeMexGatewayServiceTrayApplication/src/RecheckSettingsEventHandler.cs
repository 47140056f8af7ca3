/*
 * Declares the handler signature taking a source object and RecheckSettingsChangedEventArgs.
 */
namespace JaldeMex.GatewayServiceTrayApplication
{
    public delegate void RecheckSettingsEventHandler(object source, RecheckSettingsChangedEventArgs e);
}
