using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace WindowsFirewallControl.Services
{
	internal static class SecureStringService
	{
		/// <summary>
		/// SHA-256 of the secure string's characters, as Base64. The characters are copied out
		/// through Marshal and the copies are zeroed before returning.
		/// </summary>
		internal static string HashSecureString(SecureString value)
		{
			var pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
			var chars = new char[value.Length];
			byte[] bytes = null;
			try
			{
				Marshal.Copy(pointer, chars, 0, chars.Length);
				bytes = Encoding.UTF8.GetBytes(chars);
				using var sha = SHA256.Create();
				return Convert.ToBase64String(sha.ComputeHash(bytes));
			}
			finally
			{
				Array.Clear(chars, 0, chars.Length);
				if (bytes != null)
					Array.Clear(bytes, 0, bytes.Length);
				Marshal.ZeroFreeGlobalAllocUnicode(pointer);
			}
		}
	}
}
