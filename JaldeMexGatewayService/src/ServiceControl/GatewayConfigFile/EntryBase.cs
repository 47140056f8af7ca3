/*
 * Parses one dotted, indexed Gateway.ini line such as "0.BaseName=BlkDrvShm" into a key, a numeric
 * index and a value, and can write it back. The three constructor counts set how many
 * dot-separated parts come before the '=' and which of them are the key and the index; subclasses
 * only supply these numbers. A leading ';' marks the line as commented without making it invalid,
 * so section classes can toggle and renumber entries and then rebuild the text through ToString.
 * Lines that do not fit are kept as invalid and returned unchanged.
 */
using System;
using System.Text;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public class EntryBase : IIndexedEntry
    {
        private readonly int countLeftParts;
        private readonly int keyOffset;
        private readonly int indexOffset;
        private string setValue;

        public EntryBase(string content, int countLeftParts, int keyOffset, int indexOffset)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            Content = content;
            this.countLeftParts = countLeftParts;
            this.keyOffset = keyOffset;
            this.indexOffset = indexOffset;

            IsComment = content.StartsWith(";");
            // The first '=' ends the key, so a value may itself contain '='.
            int eqPos = content.IndexOf("=");

            if (eqPos != -1)
            {
                OriginalValue = content.Substring(eqPos + 1);
                // The part count must match exactly; "a.b=1" against a count of 3 stays invalid.
                LeftFromValueParts = Content.Substring(0, eqPos).Split('.');
                if (LeftFromValueParts.Length == countLeftParts)
                {
                    // Runs before the key is taken, so a commented line whose key sits in part 0
                    // does not carry ';' into Key.
                    RemoveCommentCharacters();

                    Key = LeftFromValueParts[keyOffset];

                    int index = -1;
                    // A non-numeric index, like a literal "-1", makes the entry invalid.
                    if (!int.TryParse(LeftFromValueParts[indexOffset].Trim(), out index))
                        index = -1;
                    Index = index;

                    IsValid = Index != -1;
                }
            }
        }

        protected string Content { get; set; }

        protected string[] LeftFromValueParts { get; set; }

        protected string OriginalValue { get; set; }

        public bool IsComment { get; set; }

        public string Key { get; set; }

        public string Value
        {
            get
            {
                if (setValue != null)
                {
                    return setValue;
                }

                // Trimmed for comparisons, while ToString writes the untrimmed original, so an
                // unchanged value keeps its spacing.
                return OriginalValue.Trim();
            }

            set
            {
                setValue = value;
            }
        }

        public int Index { get; set; }

        public bool IsValid { get; set; }

        public bool IsSubSectionMarker
        {
            get
            {
                return IsComment && Content.StartsWith(";#");
            }
        }

        public override string ToString()
        {
            if (!IsValid)
            {
                // Invalid lines, including blanks and free-text comments, come back exactly as
                // they were read.
                return Content;
            }

            StringBuilder builder = new StringBuilder();

            // Example for this.countLeftParts == 2, this.keyOffset == 0 and this.indexOffset == 1: "test.1"
            for (int i = 0; i < this.countLeftParts; i++)
            {
                if (i == this.keyOffset)
                {
                    builder.Append(this.Key);
                }
                else if (i == this.indexOffset)
                {
                    // Index comes from the property, so renumbering changes the output: a
                    // CmpBlkDrvShmEntry read as "3.BaseName=X" with Index set to 1 gives
                    // "1.BaseName=X".
                    builder.Append(this.Index);
                }
                else
                {
                    builder.Append(this.LeftFromValueParts[i]);
                }

                if (i < this.countLeftParts - 1)
                    builder.Append(".");
            }

            // Add equal character
            builder.Append("=");

            builder.Append(this.setValue != null ? this.setValue : this.OriginalValue);

            if (this.IsComment)
            {
                // Exactly one ';' is added, however many were read, because
                // RemoveCommentCharacters stripped all of them from part 0.
                builder.Insert(0, ";");
            }

            return builder.ToString();
        }

        protected void RemoveCommentCharacters()
        {
            if (IsComment)
            {
                // Remove comment characters
                while (this.LeftFromValueParts[0].StartsWith(";"))
                {
                    // Strips every leading ';', so ";;0.Key=v" leaves part 0 as "0".
                    this.LeftFromValueParts[0] = this.LeftFromValueParts[0].Remove(0, 1);
                }
            }
        }
    }
}
