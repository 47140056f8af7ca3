using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.GatewayDesigner
{
	/// <summary>
	///   Messages that can be sent to UI (Service control) to notify user about service actions results.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass",
	                 Justification = "Reviewed.")]
	public class GatewayMessages
	{
		/// <summary>
		///   Default initializer.
		/// </summary>
		public GatewayMessages()
		{
			ClearMessages();
		}

		/// <summary>
		///   Clears notifications.
		/// </summary>
		public void ClearMessages()
		{
			InstallError = false;
			// Resets every result to its neutral value, so that a message from an earlier action
			// is not reported again.
			ApplyNewSettingsResult = GatewayError.NoError;
			ApplyNewSettingsResultField1 = string.Empty;
			ApplyNewSettingsResultField2 = string.Empty;
			ApplyNewSettingsResultField3 = string.Empty;
		}

		/// <summary>
		///   Gets or sets a value indicating whether error occurred while trying to install or update gateway.
		/// </summary>
		/// <value>
		///   <c>true</c> if installation error occurred; otherwise, <c>false</c>.
		/// </value>
		public bool InstallError { get; set; }

		/// <summary>
		///   Returns new settings applied result (or error).
		/// </summary>
		/// <value>
		///   New settings applied result (or error).
		/// </value>
		public GatewayError ApplyNewSettingsResult { get; set; }

		/// <summary>
		/// Extra detail fields for ApplyNewSettingsResult. Each is reset to an empty string, never
		/// to null.
		/// </summary>
		public string ApplyNewSettingsResultField1 { get; set; }

		public string ApplyNewSettingsResultField2 { get; set; }

		public string ApplyNewSettingsResultField3 { get; set; }

	} // class
}
