/*
 * Holds one section's lines as IEntry objects and edits them in place. It finds entries by key and
 * value, comments or uncomments them, and renumbers the indexed entries afterwards; ToString then
 * joins the lines back for writing. A sub-section is a run of lines that starts at a ";#" marker
 * line. When callers pass hasSubSections, a lookup widens from the matching line to its whole
 * block, and numbering advances per block instead of per line. Derived classes fill SectionEntries
 * from text in their constructors and may override Renumber, as CmpRouterSectionEntries does.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public class SectionEntriesBase
    {
        public List<IEntry> SectionEntries { get; set; }

        public virtual void Comment(string key, string value, bool hasSubSections)
        {
            this.Comment(key, value, hasSubSections, true);
        }

        public virtual void Uncomment(string key, string value, bool hasSubSections)
        {
            this.Comment(key, value, hasSubSections, false);
        }

        /// <summary>
        /// Called after every comment change, because the indices depend on which entries are
        /// active.
        /// </summary>
        protected virtual void Renumber(bool hasSubSections)
        {
            /************************************************************
            * Using RenumberWithStrategy_SubSections() is not going to work in scenarios where
            * the added driver is not preceded with a sub-section entry, e.g:
            * Section Entries:
            * 0 Name=IM01
            * 0 ID=LMC078_USB
            * 1 Name=IM02 
            * 1 ID=LMC078_USB
            * 
            * When renumbering this code would never be able to reset the numbering on the 
            * second "1 Name=IM02" because it doesn't know that the second number is separate 
            * driver section.
            ************************************************************/
            if (hasSubSections)
            {
                this.RenumberWithStrategy_SubSections();
                return;
            }

            this.RenumberWithStrategy_EachElement();
        }

        private void RenumberWithStrategy_EachElement()
        {
            int index = 0;
            // With one entry per index, each active valid entry gets the next number: active A,
            // commented B and active C give A=0 and C=1, while B keeps its old index.
            int expectedEntriesPerIndex = 1;
            int entriesOnCurrentIndex = 0;
            foreach (IEntry entry in this.SectionEntries)
            {
                if (entry.IsValid && !entry.IsComment)
                {
                    if (entriesOnCurrentIndex >= expectedEntriesPerIndex)
                    {
                        index++;
                        entriesOnCurrentIndex = 0;
                    }

                    entriesOnCurrentIndex++;

                    // An active entry without an index, such as a KeyValueEntry, still uses up a
                    // number, so the lines "0.X", "Port=1" and "2.Y" keep indices 0 and 2.
                    if (entry is IIndexedEntry)
                    {
                        ((IIndexedEntry)entry).Index = index;
                    }
                }
            }
        }

        private void RenumberWithStrategy_SubSections()
        {
            int index = 0;
            bool hasFoundEntriesOnIndex = false;
            for (int i = 0; i < this.SectionEntries.Count; i++)
            {
                IEntry entry = this.SectionEntries[i];
                // A later marker advances the index only if the block before it had an active
                // entry, so a fully commented block takes no number: blocks that are active,
                // commented and active get 0, none and 1.
                if ((i > 0 && entry.IsSubSectionMarker) && hasFoundEntriesOnIndex)
                {
                    index++;
                    hasFoundEntriesOnIndex = false;
                }
                else if (entry.IsValid && !entry.IsComment)
                {
                    if (entry is IIndexedEntry)
                    {
                        ((IIndexedEntry)entry).Index = index;
                    }

                    hasFoundEntriesOnIndex = true;
                }
            }
        }

        public SubSectionInfo GetSubSectionByKeyValuePair(string key, string value, bool skipComments)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "'key' cannot be null.");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value", "'value' cannot be null.");
            }

            for (int i = 0; i < this.SectionEntries.Count; i++)
            {
                IEntry entry = this.SectionEntries[i];
                // With skipComments false, commented lines match too, which is how callers test
                // whether something exists; true restricts the search to active lines.
                if ((!entry.IsComment || !skipComments) && entry.IsValid)
                {
                    // Only the first match counts, and both key and value are compared
                    // case-insensitively.
                    if (entry.Key.Equals(key, StringComparison.OrdinalIgnoreCase) && entry.Value.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        return this.CreateSubSectionFromCurrentSectionEntryIndex(i);
                    }
                }
            }

            return null;
        }

        private SubSectionInfo CreateSubSectionFromCurrentSectionEntryIndex(int sectionEntryIndex)
        {
            SubSectionInfo subSectionInfo = new SubSectionInfo();

            // Walks back from the match to the nearest marker, which is included in the span; if
            // there is no marker, the span starts at entry 0.
            int startIndex = sectionEntryIndex;

            for (; startIndex >= 0; startIndex--)
            {
                if (this.SectionEntries[startIndex].IsSubSectionMarker)
                {
                    break;
                }
            }

            if (startIndex == -1)
            {
                startIndex = 0;
            }

            subSectionInfo.StartIndex = startIndex;

            //----------------------------------------------

            int endIndex = sectionEntryIndex + 1;
            // The next marker ends the span and is not included. Example: for [marker, a, b,
            // marker, c] with the match at b, position 2, this gives StartIndex 0 and Length 3.
            for (; endIndex < this.SectionEntries.Count; endIndex++)
            {
                if (this.SectionEntries[endIndex].IsSubSectionMarker)
                {
                    break;
                }
            }

            subSectionInfo.Length = endIndex - startIndex;

            return subSectionInfo;
        }

        public override string ToString()
        {
            // Joined with CRLF; the constructors split on '\n' and drop '\r', so a section read
            // and written back keeps its line count.
            return string.Join<IEntry>("\r\n", this.SectionEntries);
        }

        private void CommentSingleEntry(string key, string value, bool isCommented)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "'key' cannot be null.");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value", "'value' cannot be null.");
            }

            // Every matching valid entry is toggled, not only the first one.
            foreach (IEntry entry in this.SectionEntries)
            {
                if (entry.IsValid)
                {
                    if (entry.Key.Equals(key, StringComparison.OrdinalIgnoreCase) && entry.Value.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        entry.IsComment = isCommented;
                    }
                }
            }
        }

        private void Comment(string key, string value, bool hasSubSections, bool isCommented)
        {
            if (!hasSubSections)
            {
                this.CommentSingleEntry(key, value, isCommented);
            }
            else
            {
                SubSectionInfo subSection = this.GetSubSectionByKeyValuePair(key, value, false);
                // If nothing matches, the entries stay unchanged, but Renumber below still runs.
                if (subSection != null)
                {
                    this.Comment(subSection, isCommented);
                }
            }

            this.Renumber(hasSubSections);
        }

        private void Comment(SubSectionInfo subSection, bool isCommented)
        {
            for (int i = 0; i < subSection.Length; i++)
            {
                IEntry entry = this.SectionEntries[subSection.StartIndex + i];
                // The marker itself is never commented or uncommented, so the block boundaries
                // survive toggling.
                if (entry.IsValid && !entry.IsSubSectionMarker)
                {
                    entry.IsComment = isCommented;
                }
            }
        }

        private void CommentAllEntriesByIndex(int index, bool isCommented)
        {
            foreach (IEntry entry in this.SectionEntries)
            {
                if (entry.IsValid && entry is IIndexedEntry)
                {
                    if (index == ((IIndexedEntry)entry).Index)
                    {
                        entry.IsComment = isCommented;
                    }
                }
            }
        }
    }
}
