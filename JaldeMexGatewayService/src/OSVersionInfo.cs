/*
 * Maps the Windows platform and version numbers reported by Environment.OSVersion onto one named
 * enum value. It tests the Win9x family first, then the NT family, and falls back to Unknown when
 * nothing matches.
 */
using System;

namespace JaldeMex.GatewayService
{
	public static class OSVersionInfo
	{
		/// <summary>
		/// The version of the operating system as an enum type
		/// </summary>
		public static OSVersionEnum OSVersion
		{
			// Branches are tested from top to bottom and the first match wins. So any NT version
			// from 6.2 upward, such as 10.0, ends in WinX.
			get
			{
				OperatingSystem os = Environment.OSVersion;
				// Win9x releases are told apart by minor version. Minor 0 gives Win95, minor 1 to
				// 89 gives Win98 (for example 4.10), and minor 90 or more gives WinME.
				if(os.Platform == PlatformID.Win32Windows && os.Version.Major >= 4 && os.Version.Minor == 0)
					return OSVersionEnum.Win95;
				else if(os.Platform == PlatformID.Win32Windows && os.Version.Major >= 4 && os.Version.Minor > 0 && os.Version.Minor < 90)
					return OSVersionEnum.Win98;
				else if(os.Platform == PlatformID.Win32Windows && os.Version.Major >= 4 && os.Version.Minor >= 90)
					return OSVersionEnum.WinME;
				else if(os.Platform == PlatformID.Win32NT && os.Version.Major <= 4)
					return OSVersionEnum.WinNT4;
				else if(os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 0)
					return OSVersionEnum.Win2000;
				else if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 1)
					return OSVersionEnum.WinXP;
				else if(os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 2)
					return OSVersionEnum.Win2003;
				else if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 0)
					return OSVersionEnum.WinVista;
				else if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1)
					return OSVersionEnum.Win7;
				else if (os.Platform == PlatformID.Win32NT && (os.Version.Major > 6 || (os.Version.Major == 6 && os.Version.Minor >= 2)))
					return OSVersionEnum.WinX;
				else
					return OSVersionEnum.Unknown;
			}
		}

		/// <summary>
		/// Enumeration of operating system types
		/// </summary>
		public enum OSVersionEnum
		{
			/// <summary>
			/// Unknown is the first member, so it is the enum's zero value and the default for any
			/// unassigned field.
			/// </summary>
			Unknown,
			Win95,
			Win98,
			WinME,
			WinNT4,
			Win2000,
			WinXP,
			Win2003,
			WinVista,
            Win7,
            WinX
		}
	}
}
