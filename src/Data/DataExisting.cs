namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// Warning screen shown when another firewall is registered.
	/// </summary>
	public class DataExisting
	{
		public string FirewallName { get; set; }
	}
}
