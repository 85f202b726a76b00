/*
 * Queries WMI on the local machine for registered firewall products and returns the display name
 * of the first one, or null.
 */
using System;
using System.Management;

namespace WindowsFirewallControl.Utils
{
    internal static class Utils
    {
        internal static string GetFirewallDetails()
        {
            try
            {
                ManagementScope scope = new ManagementScope(String.Format("\\\\{0}\\root\\{1}", "localhost", "SecurityCenter2"), null);
                scope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM FirewallProduct");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject fw in searcher.Get())
                {
                    if (fw != null)
                    {
                        return fw["displayName"].ToString();
                    }
                }
            }
            catch
            {
                // Any exception, such as a failed connection, yields null instead of propagating.
                return null;
            }
            // Reached when the query returns no products.
            return null;
        }
    }
}
