/*
 * Span of section entries: the index of the first entry and the entry count.
 */
namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public class SubSectionInfo
    {
        public int StartIndex { get; set; }

        public int Length { get; set; }
    }
}
