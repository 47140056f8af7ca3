using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpBlkDrvCom" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpBlkDrvComSectionEntries : SectionEntriesBase
    {
        /// <summary>
        /// Every line is kept as a COM entry, valid or not, so a rewrite keeps all lines.
        /// </summary>
        public CmpBlkDrvComSectionEntries(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                SectionEntries.Add(new CmpBlkDrvComEntry(line.Replace("\r", "")));
            }
        }
    }
}
