/*
 * Declares the WCF duplex contract clients use to control the gateway service; the service answers
 * through IGatewayServiceCallback rather than return values, except for the two configuration
 * operations.
 */
using System.ServiceModel;
using JaldeMex.GatewayService;

namespace JaldeMex.GatewayServiceModel
{
	[ServiceContract(Namespace = "www.vendor.example/GatewayService",
	                 CallbackContract = typeof(IGatewayServiceCallback))]
	public interface IGatewayService
	{
		[OperationContract(IsOneWay = true)]
		void StartGateway();

		[OperationContract(IsOneWay = true)]
		void StopGateway();

		[OperationContract(IsOneWay = true)]
		void RestartGateway();

		[OperationContract(IsOneWay = true)]
		void SwitchGateway(string gatewaySourcePath);

		/// <summary>
		/// The interval is decimal here, while the callback's RecheckSettings reports it as int
		/// seconds.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void ChangeRecheckOptions(bool recheckEnabled, decimal recheckInterval);

		[OperationContract(IsOneWay = true)]
		void SubscribeForCallbackEvents();

		[OperationContract]
		void SetGatewayConfiguration(GatewayConfiguration gatewayConfiguration);

		[OperationContract]
		GatewayConfiguration GetGatewayConfiguration();
	} // interface
}
