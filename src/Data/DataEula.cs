/*
 * Data class with no members, so it holds no state or behavior.
 */
namespace WindowsFirewallControl.Data
{
	public class DataEula
	{
	}
}
