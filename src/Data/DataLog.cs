/*
 * Holds an action log as a result text plus a list of entries, where the list is built lazily so
 * its getter never returns null.
 */
namespace WindowsFirewallControl.Data
{
    using System.Collections.Generic;

    // DataLog class.
    public class DataLog
    {
        private string m_Result = "Actions log:";
        private List<string> m_Log;

        //Constructor.
        public DataLog()
        {
        }

        public string Result
        {
            get
            {
                return this.m_Result;
            }

            set
            {
                this.m_Result = value;
            }
        }

        public List<string> Log
        {
            get
            {
                // Creates the list on first read, or again after the setter stores null, so
                // callers can add entries without checking.
                return this.m_Log ?? (this.m_Log = new List<string>());
            }

            set
            {
                this.m_Log = value;
            }
        }
    }
}
