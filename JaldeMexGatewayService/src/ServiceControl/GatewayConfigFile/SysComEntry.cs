namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	///   Represents one entry from [SysCom] section.
	/// </summary>
	public class SysComEntry : EntryBase
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="SysComEntry"/> class.
		/// </summary>
		/// <param name="content">Content of section line.</param>
		public SysComEntry(string content)
			: base(content, 3, 1, 2)
		{
		}
	}
}
