namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpBlkDrvLibu" section of older Gateway.ini
    /// files, laid out as the "CmpBlkDrvBulkUsb" section.
    /// </summary>
    public class CmpBlkDrvLibuSectionEntries : CmpBlkDrvBulkUsbSectionEntries
    {
        public CmpBlkDrvLibuSectionEntries(string content)
            : base(content)
        {
        }
    }
}
