namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	///   Gateway configuration value with index. RS has indexed values, which can be accessed via this interface. Indexing starts from zero. 
	/// </summary>
	public interface IIndexedEntry : IEntry
	{
		/// <value>Gets or sets the index.</value>
		int Index { get; set; }
	}
}
