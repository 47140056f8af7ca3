/*
 * Parses the SysCom section into one SysComEntry per line and adds edits addressed by position
 * among entries that share a key. CommentAndSetValue counts the valid entries with the given key
 * regardless of IsComment, and on the offset-th one it sets both the value and the comment state.
 * Unlike the base Comment methods, it does not renumber.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public class SysComEntries : SectionEntriesBase
    {
        public SysComEntries(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            SectionEntries = new List<IEntry>();

            foreach (string line in content.Split('\n'))
            {
                SectionEntries.Add(new SysComEntry(line.Replace("\r", "")));
            }
        }

        public void UncommentAndSetValue(string key, int offset, string valueToSet)
        {
            this.CommentAndSetValue(key, offset, valueToSet, false);
        }

        public void Comment(string key, int offset, string valueToSet)
        {
            this.CommentAndSetValue(key, offset, valueToSet, true);
        }

        private void CommentAndSetValue(string key, int offset, string valueToSet, bool isCommented)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "'key' cannot be null.");
            }

            int offsetCounter = 0;
            foreach (IEntry entry in SectionEntries)
            {
                if (entry.IsValid)
                {
                    if (entry.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The offset is zero-based, so 0 edits the first matching line; an offset
                        // past the last match, or a negative one, changes nothing.
                        if (offsetCounter == offset)
                        {
                            entry.Value = valueToSet;
                            entry.IsComment = isCommented;
                            // Stops after a single edit, so later lines with the same key keep
                            // their state.
                            break;
                        }
                        else
                        {
                            offsetCounter++;
                        }
                    }
                }
            }
        }
    }
}
