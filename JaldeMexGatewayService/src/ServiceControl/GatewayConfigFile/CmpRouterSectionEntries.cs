using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    /// <summary>
    /// This class represents the section entries of the "CmpRouter" section of the Gateway.ini file
    /// of TVDA Version 1.2 and above.
    /// </summary>
    public class CmpRouterSectionEntries : SectionEntriesBase
    {
        public CmpRouterSectionEntries(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                SectionEntries.Add(new SubnetEntry(line.Replace("\r", "")));
            }
        }

        /// <summary>
        /// After renumbering, the NumSubnets line is rewritten to the count of active valid
        /// entries.
        /// </summary>
        protected override void Renumber(bool hasSubSections)
        {
            base.Renumber(hasSubSections);

            // Renumber the subnets, which can be disabled or enabled
            int numOfSubNet = 0;
            foreach (IEntry entry in this.SectionEntries)
            {
                if (entry.IsValid && !entry.IsComment)
                {
                    numOfSubNet++;
                }
            }

            for (int i = 0; i < this.SectionEntries.Count; i++)
            {
                IEntry entry = this.SectionEntries[i];
                // NumSubnets is matched through invalid entries only, since "0.NumSubnets=" does
                // not parse as a subnet entry; it is replaced by a new line, so spacing is lost.
                if (!entry.IsValid && entry.ToString().ToLowerInvariant().StartsWith("0.numsubnets="))
                {
                    this.SectionEntries[i] = new SubnetEntry("0.NumSubnets=" + numOfSubNet);
                }
            }
        }
    }
}
