namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	///   Entry from a gateway configuration section.
	/// </summary>
	public interface IEntry
	{
		/// <value>Gets or sets a value indicating whether this instance is comment.</value>
		bool IsComment { get; set; }

		/// <value>Gets a value indicating whether this instance is valid.</value>
		bool IsValid { get; }

		/// <summary>
		///   Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		///   A <see cref="System.String"/> that represents this instance.
		/// </returns>
		string ToString();

		/// <value>Gets or sets the value.</value>
		string Value { get; set; }

		/// <value>Gets or sets the key.</value>
		string Key { get; set; }

		/// <value>Gets a value indicating whether this instance is a subsection marker.Subsection marker example: [CmpBlkDrvCom Com]; Com is a subsection marker.</value>
		bool IsSubSectionMarker { get; }
	}
}
