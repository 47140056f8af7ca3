using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpBlkDrvShm" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpBlkDrvShmSectionEntries : SectionEntriesBase
    {
        /// <summary>
        /// Every line is kept, valid or not, so ToString rewrites the section with its comments and
        /// blank lines in the same order.
        /// </summary>
        public CmpBlkDrvShmSectionEntries(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                SectionEntries.Add(new CmpBlkDrvShmEntry(line.Replace("\r", "")));
            }
        }
    }
}
