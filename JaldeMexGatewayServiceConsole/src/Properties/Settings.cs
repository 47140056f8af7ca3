/*
 * Default gives one shared settings instance, created once and passed through Synchronized for use
 * from several threads.
 */
namespace JaldeMex.GatewayServiceConsole.Properties
{
    /// <summary>
    /// The console's user settings.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }
    }
}
