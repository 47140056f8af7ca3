/*
 * Parses the CmpBlkDrvUdp section text into one entry per line. Each line is first read as a
 * three-part dotted indexed entry. If that fails but the line is a plain key=value pair, the
 * key/value entry is used instead; otherwise the invalid indexed entry is kept, so its text is
 * written back verbatim.
 */
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpBlkDrvUdp" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpBlkDrvUdpSectionEntries : SectionEntriesBase
    {
        public CmpBlkDrvUdpSectionEntries(string content)
        {
            if (content == null)
            {
                throw new System.ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                // Example: "Port=1505" has only one dotted part before the '=', so it is invalid
                // here and is replaced by a KeyValueEntry below.
                IEntry cmpBlkDrvUdpEntry = new CmpBlkDrvUdpEntry(line.Replace("\r", ""));
                if (!cmpBlkDrvUdpEntry.IsValid)
                {
                    IEntry entry = new KeyValueEntry(line.Replace("\r", ""));

                    if (entry.IsValid)
                    {
                        cmpBlkDrvUdpEntry = entry;
                    }
                }

                SectionEntries.Add(cmpBlkDrvUdpEntry);
            }
        }
    }
}
