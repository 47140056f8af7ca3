using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpBlkDrvBulkUsb" section of the Gateway.ini file:
    /// each line an index.key=value entry, sub-sections marked by ";#" lines.
    /// </summary>
    public class CmpBlkDrvBulkUsbSectionEntries : SectionEntriesBase
    {
        public CmpBlkDrvBulkUsbSectionEntries(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                SectionEntries.Add(new EntryBase(line.Replace("\r", ""), 2, 1, 0));
            }
        }
    }
}
