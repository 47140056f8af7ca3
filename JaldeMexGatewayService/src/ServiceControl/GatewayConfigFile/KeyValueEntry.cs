/*
 * Represents a plain "Key=Value" line with no dotted index, so renumbering never changes it.
 * Unlike EntryBase, it splits on every '=', trims both sides and strips leading ';' from the key.
 * ToString rebuilds the line in that normalized form rather than returning the original text.
 */
using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
    public class KeyValueEntry : IEntry
    {
        public KeyValueEntry(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content", "'content' cannot be null.");
            }

            this.Content = content;
            IsComment = Content.StartsWith(";");

            string[] parts = this.Content.Split('=');
            // A value that itself contains '=' produces more than two parts and leaves the entry
            // invalid.
            if (parts.Length == 2)
            {
                Key = parts[0].Trim();

                // Remove comment characters
                while (this.Key.StartsWith(";"))
                {
                    this.Key = this.Key.Remove(0, 1);
                }

                Value = parts[1].Trim();
                IsValid = true;
            }
        }

        #region IEntry Members
        public string Key { get; set; }

        public string Value { get; set; }

        public bool IsComment { get; set; }

        public override string ToString()
        {
            if (this.IsComment)
                return string.Format(";{0}={1}", this.Key, this.Value);
            else
                return string.Format("{0}={1}", this.Key, this.Value);
        }

        public bool IsValid { get; set; }

        public bool IsSubSectionMarker
        {
            get
            {
                // Only a commented line that begins with ";#" counts as a marker, the same rule
                // EntryBase uses.
                return IsComment && Content.StartsWith(";#");
            }
        }

        public string Content { get; set; }
        #endregion
    }
}
