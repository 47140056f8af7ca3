using System.ServiceModel;

namespace JaldeMex.GatewayService
{
	/// <summary>
	///   Gateway service callback interface for clients.
	/// </summary>
	[ServiceContract(Namespace = "www.vendor.example/GatewayServiceCallback")]
	public interface IGatewayServiceCallback
	{
		/// <summary>
		///   Current gateway source and state.
		/// </summary>
		/// <param name="gateway">The gateway.</param>
		[OperationContract(IsOneWay = true)]
		void CurrentGateway(CurrentGateway gateway);

		/// <summary>
		///   Recheck settings.
		/// </summary>
		/// <param name="recheckEnabled">if set to <c>true</c> recheck is enabled.</param>
		/// <param name="recheckInterval">The recheck interval in seconds.</param>
		[OperationContract(IsOneWay = true)]
		void RecheckSettings(bool recheckEnabled, int recheckInterval);

		/// <summary>
		///   Installed gateway collection.
		/// </summary>
		/// <param name="installedGatewayCollection">The installed gateway collection.</param>
		[OperationContract(IsOneWay = true)]
		void GatewaySourceCollection(System.Collections.ObjectModel.ObservableCollection<GatewaySource> installedGatewayCollection);
	}
}
