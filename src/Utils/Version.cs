using System;
using WindowsFirewallControl.Enums;

namespace WindowsFirewallControl.Utils
{
	internal static class Version
	{
		/// <summary>
		/// Maps the running Windows NT release onto WindowsVersion; any other platform or release
		/// is WindowsUnsupported.
		/// </summary>
		internal static WindowsVersion GetWindowsVersion()
		{
			var os = Environment.OSVersion;
			if (os.Platform != PlatformID.Win32NT)
				return WindowsVersion.WindowsUnsupported;

			switch (os.Version.Major)
			{
				case 5:
					return WindowsVersion.WindowsXp;
				case 6 when os.Version.Minor == 0:
					return WindowsVersion.WindowsVista;
				case 6 when os.Version.Minor == 1:
					return WindowsVersion.Windows7;
				case 6 when os.Version.Minor is 2 or 3:
					return WindowsVersion.Windows8;
				case 10:
					return WindowsVersion.Windows10;
				default:
					return WindowsVersion.WindowsUnsupported;
			}
		}
	}
}
