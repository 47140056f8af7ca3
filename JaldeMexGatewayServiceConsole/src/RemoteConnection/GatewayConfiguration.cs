/*
 * Carries the gateway's settings; MaxNumberOfBridges is read-only and always 2.
 */
namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    internal class GatewayConfiguration
    {
        public int MaxNumberOfBridges { get; } = 2;

        public GatewayConfiguration()
        {
        }
    }
}
