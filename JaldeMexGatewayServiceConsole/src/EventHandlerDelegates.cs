namespace JaldeMex.GatewayServiceConsole
{
   /// <summary>
   /// Handles a change of the current gateway.
   /// </summary>
   public delegate void CurrentGatewayEventHandler(object source, CurrentGatewayChangedEventArgs e);

   /// <summary>
   /// Handles a change of the gateway source collection.
   /// </summary>
   public delegate void GatewaySourceCollectionEventHandler(object source, GatewaySourceCollectionChangedEventArgs e);

   /// <summary>
   /// Handles a request to recheck the settings.
   /// </summary>
   public delegate void RecheckSettingsEventHandler(object source, RecheckSettingsChangedEventArgs e);
}
