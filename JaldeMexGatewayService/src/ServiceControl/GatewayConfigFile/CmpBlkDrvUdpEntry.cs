namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the entries of the "CmpBlkDrvUdp" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpBlkDrvUdpEntry : EntryBase
    {
        /// <summary>
        /// Keys look like a.index.key: three dotted parts, index at position 1, key at position 2.
        /// </summary>
        public CmpBlkDrvUdpEntry(string content)
            : base(content, 3, 2, 1)
        { }
    }
}
