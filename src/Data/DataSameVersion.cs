/*
 * Supplies a user-facing message saying the running application's version is already installed.
 */
using System.Windows;

namespace WindowsFirewallControl.Data
{
    public class DataSameVersion
    {
        public string Message
        {
            get
            {
                // The text is rebuilt from App.AppVersion on every read, so it is never cached.
                return
                   string.Format
                   (
                       "It appears that version {0} is already installed",
                       App.AppVersion
                   );
            }
        }
    }
}
