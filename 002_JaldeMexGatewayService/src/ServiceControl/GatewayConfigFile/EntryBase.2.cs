using System;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	///   Base of <see cref="IEntry"/> or <see cref="IIndexedEntry"/> implementations.
	/// </summary>
	public class EntryBase : IEntry, IIndexedEntry
	{
		protected string[] LeftFromValueParts;

		/// <summary>
		///   Initializes a new instance of the <see cref="EntryBase"/> class.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="minimalLeftContent">Content on the left from the value with separators. For example: Comment= 2; min value = 3.</param>
		/// <param name="valueIndex">Index pointing to value string in left split.</param>
		/// <param name="keyIndex">Index pointing to key string in left split.</param>
		public EntryBase(string content, int minimalLeftContent, int valueIndex, int keyIndex)
		{
			if(content == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("content", "'content' cannot be null or empty.");
				// ReSharper restore NotResolvedInText
			}

			IsValid = false;

			// A line with no '=' or with more than one '=' is invalid and has no value.
			string[] split = content.Split('=');

			// split.Length should be 2. Example: "Comment=1".
			if(split.Length != 2)
			{
				return;
			}

			Separator = "=";
			int keyLength = split[0].Trim().Length;
			int leftLength = split[0].Length;
			// Keeps the spacing that came before '=' and always puts one space after it. For
			// example, "A  = 5" gives the separator "  = ", so ToString keeps the original
			// alignment.
			Separator = new string(' ', leftLength - keyLength - 1) + Separator + ' ';

			string split1 = split[1].Trim();

			// Remove leading 0 from entry values: it's not ok in wibu settings: "01" != "1"
			if(!string.IsNullOrEmpty(split1) && split1[0] == '0')
			{
				int newIndex = 0;
				for(int index = 0; index < split1.Length; ++index)
				{
					if(split1[index] != '0')
					{
						break;
					}
					newIndex++;
				}
				split1 = split1.Remove(0, newIndex);
			}

			Value = split1;

			// Words are split on single spaces. Double spaces produce empty parts, which shift the
			// key and index positions.
			LeftFromValueParts = split[0].Trim().Split(' ');
			if(LeftFromValueParts.Length >= minimalLeftContent)
			{
				IsValid = true;

				// There is no key for IIndexedEntry.
				if(keyIndex != -1)
				{
					Key = LeftFromValueParts[keyIndex];
					IsValid = (Key.Length > 0);
				}

				// There is no index for IEntry.
				if(valueIndex != -1)
				{
					// Int32.Parse throws when that word is not a number, so the constructor fails
					// instead of marking the entry invalid.
					Index = Int32.Parse(LeftFromValueParts[valueIndex]);
				}
			}
		}

		/// <value>Gets or sets a value indicating whether this instance is comment.</value>
		public bool IsComment
		{
			get;
			set;
		}

		/// <value>Gets the comment indicator.</value>
		public const string CommentIndicator = "//";

		/// <value>Gets the separator.</value>
		public string Separator
		{
			get;
			private set;
		}

		/// <value>Gets or sets the value.</value>
		public string Value
		{
			get;
			set;
		}

		/// <value>Gets or sets the key.</value>
		public string Key
		{
			get;
			set;
		}

		/// <value>Gets a value indicating whether this instance is a subsection marker.Subsection marker example: [CmpBlkDrvCom Com]; Com is a subsection marker.</value>
		public bool IsSubSectionMarker
		{
			get
			{
				return false;
			}
		}

		/// <value>Gets or sets the index.</value>
		public int Index
		{
			get;
			set;
		}

		/// <value>Gets a value indicating whether this instance is valid.</value>
		public bool IsValid
		{
			get;
			protected set;
		}

		/// <summary>
		///   Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		///   A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The output holds only the separator and the value. The words before '=' are not
			// rebuilt, so the caller must supply them.
			string result = Separator;
			result += Value;

			if(IsComment)
			{
				result = CommentIndicator + result;
			}

			return result;
		}
	}
}
