namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the entries of the "CmpBlkDrvShm" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpBlkDrvShmEntry : EntryBase
    {
        /// <summary>
        /// Keys look like index.key: two dotted parts, index first, key second.
        /// </summary>
        public CmpBlkDrvShmEntry(string content)
            : base(content, 2, 1, 0)
        { }
    }
}
