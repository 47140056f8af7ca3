namespace JaldeMex.GatewayDesigner
{
	/// <summary>
	///   Result of applying new gateway settings.
	/// </summary>
	public enum GatewayError
	{
		NoError
	}
}
