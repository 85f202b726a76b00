namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// Warning screen shown when the installed version is newer than this installer.
	/// </summary>
	public class DataOldVersion
	{
		public string InstalledVersion { get; set; }
	}
}
