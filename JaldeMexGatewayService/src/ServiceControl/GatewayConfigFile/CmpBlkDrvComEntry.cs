/*
 * Hands a section line's content to EntryBase with the fixed arguments 3, 2 and 1, adding no
 * members.
 */
namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	public class CmpBlkDrvComEntry : EntryBase
	{
		public CmpBlkDrvComEntry(string content) : base(content, 3, 2, 1)
		{
		}
	}
}
