using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	///   Represents one entry from [Subnet] section.
	/// </summary>
	internal class SubnetEntry : EntryBase
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="SubnetEntry"/> class.
		/// </summary>
		/// <param name="content">The content.</param>
		internal SubnetEntry(string content)
			: base(content, 4, 3, 2)
		{
			// A subnet line needs at least four words, with "Subnet" second and "Interface"
			// fourth. Anything else is marked invalid.
			if(!IsValid ||
			   !LeftFromValueParts[1].Equals("Subnet", System.StringComparison.OrdinalIgnoreCase) ||
			   !LeftFromValueParts[3].Equals("Interface", System.StringComparison.OrdinalIgnoreCase))
			{
				IsValid = false;
			}
		}
	} // class
}
