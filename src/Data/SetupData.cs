using WindowsFirewallControl.Proxy;

namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// The setup options shared by the screens and the command line, plus what the wizard found and
	/// what it does after a successful install or update.
	/// </summary>
	public class SetupData : SetupOptions
	{
		public bool AlreadyInstalled { get; set; }

		public bool Run { get; set; }

		public bool Close { get; set; }
	}
}
