// Stand-in for the tool's native activation helper, which is not part of this source. It makes no
// activation code: both members refuse with NotSupportedException.
using System;
using System.Security;

namespace WindowsFirewallControl.Utils
{
	internal static class Interop
	{
		internal static string ReadInstallationId() => throw new NotSupportedException("The activation helper is not part of this source.");

		internal static SecureString GAC(string installationId) => throw new NotSupportedException("The activation helper is not part of this source.");
	}
}
