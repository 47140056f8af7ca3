using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace JaldeMex.GatewayService.ServiceControl.GatewayConfigFile
{
	/// <summary>
	/// Reads and rewrites one INI file through the Win32 profile API for single values and through
	/// whole-file copies for sections. Section name matching is case-insensitive.
	/// </summary>
	[SuppressMessage("Microsoft.Portability", "CA1902:Compiled assemblies should target CPU architecture",
	                 Justification = "Does not apply to this DLL")]
	public class IniFile
	{
		private const int INITIAL_BUFFER_SIZE = 1024;
		private readonly string filename;

		[SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible",
		                 Justification = "Not supported by .NET Micro Framework")]
		[DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "WritePrivateProfileString")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		[SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible",
		                 Justification = "Not supported by .NET Micro Framework")]
		[DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
		private static extern int GetPrivateProfileString(
			string section, string key, string def,
			[MarshalAs(UnmanagedType.LPArray)] byte[] lpReturnedString, int size, string filePath);

		[SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible",
		                 Justification = "Not supported by .NET Micro Framework")]
		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNamesA")]
		private static extern int GetPrivateProfileSectionNames([MarshalAs(UnmanagedType.LPArray)] byte[] lpReturnedString,
		                                                        int nSize, string lpFileName);

		[SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible",
		                 Justification = "Not supported by .NET Micro Framework")]
		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionA")]
		public static extern int GetPrivateProfileSection(string lpAppName,
		                                                  [MarshalAs(UnmanagedType.LPArray)] byte[] lpReturnedString,
		                                                  int nSize, string lpFileName);

		/// <summary>
		///   Initializes a new instance of the <see cref="IniFile"/> class.
		/// </summary>
		/// <param name="filename">The filename of the IniFile.</param>
		/// <exception cref="ArgumentNullException"><c>filename</c> is null.</exception>
		public IniFile(string filename)
		{
			if(filename == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("filename", "'filename' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			this.filename = filename;
		}

		/// <summary>
		/// Returns every section name in the file. The buffer doubles from 1024 bytes until the
		/// names fit.
		/// </summary>
		public string[] GetSectionNames()
		{
			int returnedValue = 0;
			int currentBufferSize = 0;
			int resultSize = 0;
			byte[] sectionNamesBytes = null;

			// The initial buffer size.
			currentBufferSize = INITIAL_BUFFER_SIZE;
			resultSize = currentBufferSize;
			// Seeds the loop guard so that the first pass always runs, because resultSize equals
			// returnedValue minus 2.
			returnedValue = currentBufferSize + 2;

			// When the current buffer size is more than or equal to the result size
			// means that not all buffer was filled by target data (we allocated more than it's needed).
			while(resultSize != 0 && resultSize == (returnedValue - 2))
			{
				sectionNamesBytes = new byte[currentBufferSize];

				// No need to save previous return value, just use the last one.	
				returnedValue = currentBufferSize;

				// Note: Section names are delimited by NULL (\0) and the whole list is ended with additional NULL.
				resultSize = GetPrivateProfileSectionNames(sectionNamesBytes, currentBufferSize, filename);

				// Every time increase buffer size twice.
				currentBufferSize = currentBufferSize * 2;
			}

			// ASCII decoding maps bytes above 127 to '?', so non-ASCII section names are not read
			// back as written.
			string fullSectionNames = System.Text.Encoding.ASCII.GetString(sectionNamesBytes);

			// Trim results to not to have empty strings. The search is ordinal, as a culture
			// comparison may ignore NUL characters.
			int leadingTrimPosition = fullSectionNames.IndexOf("\0\0", StringComparison.Ordinal);

			// Split full section names string; a file without sections gives no names.
			return fullSectionNames.Substring(0, leadingTrimPosition).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Writes through WritePrivateProfileString. Any failure it reports is ignored.
		/// </summary>
		public void WriteValue(string section, string key, string value)
		{
			WritePrivateProfileString(section, key, value, filename);
		}

		/// <summary>
		/// Returns an empty string when the key or section is missing, because the default passed
		/// in is string.Empty.
		/// </summary>
		public string ReadValue(string section, string key)
		{
			if(section == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("section", "'section' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(key == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("key", "'key' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			int returnedValue = 0;
			int currentBufferSize = 0;
			int resultSize = 0;
			byte[] valueBytes = null;

			// The initial buffer size.
			currentBufferSize = 256;
			resultSize = currentBufferSize;
			// A cut value is reported as the buffer size minus one (minus two only for lists such
			// as the section names), starting at 256 bytes and doubling each time.
			returnedValue = currentBufferSize + 1;

			// When the current buffer size is more than or equal to the result size
			// means that not all buffer was filled by target data (we allocated more than it's needed).
			while(resultSize != 0 && resultSize == (returnedValue - 1))
			{
				valueBytes = new byte[currentBufferSize];

				// No need to save previous return value, just use the last one.	
				returnedValue = currentBufferSize;

				resultSize = GetPrivateProfileString(section, key, string.Empty, valueBytes, currentBufferSize, filename);

				// Every time increase buffer size twice.
				currentBufferSize = currentBufferSize * 2;
			}

			// resultSize excludes the terminating NUL, so the substring holds exactly the value.
			return System.Text.Encoding.ASCII.GetString(valueBytes).Substring(0, resultSize);
		}

		/// <summary>
		///   Reads the content from section.
		/// </summary>
		/// <param name="section">The name of the target section.</param>
		/// <returns>Target section content.</returns>
		/// <exception cref="ArgumentNullException"><c>section</c> is null.</exception>
		public string ReadSection(string section)
		{
			if(section == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("section", "'section' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			string strSection = "[" + section + "]";
			bool SectionStart = false;
			bool SectionEnd = false;
			List<string> SectionContent = new List<string>();

			using(StreamReader output = new StreamReader(filename))
			{
				while(output.Peek() >= 0 && !SectionEnd)
				{
					string ReadLine = output.ReadLine();

					// The header must equal the whole line, ignoring case. A line with surrounding
					// spaces does not match.
					if(!SectionStart && string.Compare(strSection, ReadLine /* can't be null */, true) == 0)
					{
						SectionStart = true;
					}
					else if(SectionStart && !ReadLine.StartsWith("["))
					{
						SectionContent.Add(ReadLine);
					}
					else if(SectionStart && ReadLine.StartsWith("["))
					{
						SectionEnd = true;
					}
				}
				output.Close();
			}

			return ((SectionStart) ? BuildSectionString(SectionContent) : null);
		}

		/// <summary>
		///   Writes content to section.
		/// </summary>
		/// <param name="section">The name of the target section.</param>
		/// <param name="content">The content.</param>
		/// <exception cref="ArgumentNullException">
		///   <c>section</c> is null.
		///   <c>content</c> is null.
		/// </exception>
		public void WriteSection(string section, string content)
		{
			if(section == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("section", "'section' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(content == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("content", "'content' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			string tempFileName = Path.GetTempFileName();

			try
			{
				using(StreamWriter output = new StreamWriter(tempFileName))
				{
					WriteSectionToOutput(content, section, output);
					output.Close();
				}

				// Overwrites the original only after the temporary file has been fully written and
				// closed.
				File.Copy(tempFileName, filename, true);
			}
			finally
			{
				// Also after a failed write. A temporary file that cannot be deleted is left
				// behind and does not fail the write.
				TryToDeleteFile(tempFileName);
			}
		}

		/// <summary>
		///   Writes the section to output.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="section">The section.</param>
		/// <param name="output">The output.</param>
		/// <exception cref="ArgumentNullException">
		///   <c>content</c> is null.
		///   <c>section</c> is null.
		///   <c>output</c> is null.
		/// </exception>
		private void WriteSectionToOutput(string content, string section, StreamWriter output)
		{
			if(content == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("content", "'content' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(section == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("section", "'section' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(output == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("output", "'output' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			bool sectionExists = false;
			string line = null;
			string strSection = "[" + section + "]";

			using(StreamReader input = new StreamReader(filename))
			{
				while(input.Peek() >= 0 && !sectionExists)
				{
					line = input.ReadLine();
					// Copies lines until the target header, including the header itself, has been
					// written.
					CopyLine(content, output, ref sectionExists, line /* can't be null */, strSection /* can't be null */);
				}

				// If the section exists, write its new content
				if(sectionExists && content != null)
				{
					output.WriteLine(content);
				}

				// Skip the old section content up to the next section header
				while(input.Peek() >= 0)
				{
					line = input.ReadLine();

					if(line.StartsWith("["))
					{
						output.WriteLine();
						output.WriteLine(line);
						break;
					}
				}

				// Copies the rest of the file unchanged.
				while(input.Peek() >= 0)
				{
					line = input.ReadLine();
					output.WriteLine(line);
				}
				input.Close();

				// If the section didn't exist, create it
				if(!sectionExists && content != null)
				{
					output.WriteLine();
					output.WriteLine(strSection);
					output.WriteLine(content);
				}
			}
		}

		/// <summary>
		///   Copies the line.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="output">The output.</param>
		/// <param name="sectionExists">if set to <c>true</c> [section exists].</param>
		/// <param name="line">The line.</param>
		/// <param name="sectionHeader">The section header.</param>
		/// <exception cref="ArgumentNullException">
		///   <c>content</c> is null.
		///   <c>output</c> is null.
		///   <c>line</c> is null.
		///   <c>sectionHeader</c> is null.
		/// </exception>
		private static void CopyLine(string content, StreamWriter output, ref bool sectionExists, string line,
		                             string sectionHeader)
		{
			if(content == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("content", "'content' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(output == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("output", "'output' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(line == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("line", "'line' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(sectionHeader == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("sectionHeader", "'sectionHeader' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			if(string.Compare(sectionHeader, line, true) == 0)
			{
				if (content != null)
				{
					output.WriteLine(line);
				}

				sectionExists = true;
				return;
			}

			output.WriteLine(line);
		}

		/// <summary>
		///   Builds the section string from lines and returns it.
		/// </summary>
		/// <param name="lines">The lines.</param>
		/// <returns>Lines combined into string with appropriate new line symbols.</returns>
		/// <exception cref="ArgumentNullException"><c>lines</c> is null.</exception>
		private string BuildSectionString(List<string> lines)
		{
			if(lines == null)
			{
				// ReSharper disable NotResolvedInText
				throw new ArgumentNullException("lines", "'lines' cannot be null.");
				// ReSharper restore NotResolvedInText
			}

			bool firstNotEmpty = true;
			System.Text.StringBuilder sectionBuilder = new System.Text.StringBuilder();

			for(int i = 0; i < lines.Count; i++)
			{
				string line = lines[i];

				if (firstNotEmpty && line.Trim().Length > 0)
				{
					sectionBuilder.Append(line);
					firstNotEmpty = false;
				}
				else if (!firstNotEmpty && line.Trim().Length > 0)
				{
					sectionBuilder.Append("\r\n");
					sectionBuilder.Append(line);
				}
				else if (!firstNotEmpty && (i < lines.Count - 1))
				{
					sectionBuilder.Append("\r\n");
					sectionBuilder.Append(line);
				}
			}

			return sectionBuilder.ToString();
		}

		/// <summary>
		///   Tries to delete file (catch all possible exceptions to not to break main functionality).
		/// </summary>
		/// <param name="path">The path.</param>
		private static void TryToDeleteFile(string path)
		{
			if(string.IsNullOrEmpty(path))
			{
				return;
			}
			try
			{
				if (File.Exists(path))
				{
					// Clears attributes such as read-only, which would otherwise make File.Delete
					// fail.
					File.SetAttributes(path, FileAttributes.Normal);
					File.Delete(path);
				}
			}
			catch
			{
			}
		}
	} // class
}
