/*
 * Declares the enums and data types used for firewall rules, imports, logging, notifications,
 * proxy, setup and shell settings. Each enum gives its members fixed integers counting up from 0,
 * so stored or exchanged values depend on member order. RuleData keeps a rule's fields as strings
 * plus a timestamp and implements INotifyPropertyChanged, so bound views refresh when a field
 * actually changes. ProxyConfig, SetupOptions and ShellData are plain property bags, and
 * SetupOptions also supplies default install choices.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace WindowsFirewallControl.Proxy
{
    /// <summary>
    /// Outbound is 0, Inbound 1 and BothWays 2.
    /// </summary>
    public enum Direction
    {
        Outbound = 0,
        Inbound,
        BothWays
    }

    /// <summary>
    /// CompleteDone is 0 and the other outcomes are 1 to 3, so any nonzero value means the import
    /// did not complete fully.
    /// </summary>
    public enum ImportResult
    {
        CompleteDone = 0,
        PartialDone,
        InvalidFormat,
        CommunicationError
    }

    /// <summary>
    /// Domain 1, Private 2 and Public 4 each take one bit, and each two-location member equals the
    /// OR of its parts (Domain | Public = 1 | 4 = 5 = DomainPublic). All is 0 rather than 7, so it
    /// cannot be built that way.
    /// </summary>
    public enum Location
    {
        All = 0,
        Domain,
        Private,
        DomainPrivate,
        Public,
        DomainPublic,
        PrivatePublic
    }

    /// <summary>
    /// All is 0, Allowed 1, Blocked 2 and None 3.
    /// </summary>
    public enum Log
    {
        All = 0,
        Allowed,
        Blocked,
        None
    }

    public enum NotificationLevel
    {
        Disabled = 0,
        Low,
        Medium,
        High
    }

    /// <summary>
    /// The numbering runs opposite to NotificationLevel: here High is 0 and Disabled 3, while there
    /// Disabled is 0 and High 3. Casting an integer from one enum to the other therefore lands on
    /// the opposite name.
    /// </summary>
    public enum Profile
    {
        High = 0,
        Medium,
        Low,
        Disabled
    }

    /// <summary>
    /// Plain holder with no validation or change notification; Password is kept as an ordinary
    /// string.
    /// </summary>
    public class ProxyConfig
    {
        public bool InUse { get; set; }
        public string Address { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
    }

    /// <summary>
    /// Every field except Guid sits behind a setter that raises PropertyChanged only when the new
    /// value differs from the stored one. Assigning the same value repeatedly therefore notifies
    /// just once.
    /// </summary>
    public class RuleData : INotifyPropertyChanged
    {
        private string m_Action;
        private string m_Description;
        private string m_Direction;
        private string m_EdgeTraversal;
        private string m_Enabled;
        private string m_Group;
        private string m_IcmpTypesAndCodes;
        private string m_InterfaceTypes;
        private string m_LocalPorts;
        private string m_LocalAddresses;
        private string m_Location;
        private string m_Name;
        private string m_Protocol;
        private string m_RemoteAddresses;
        private string m_RemotePorts;
        private string m_ServiceName;
        private string m_ProcessId;
        private string m_Program;
        private DateTime m_TimeGenerated;

        public string Action
        {
            get { return m_Action; }
            set
            {
                // String inequality compares contents, not references, so assigning an equal
                // string from elsewhere raises no event. Going from null to an empty string does
                // raise one.
                if (m_Action != value)
                {
                    m_Action = value;
                    OnPropertyChanged("Action");
                }
            }
        }

        public string EdgeTraversal
        {
            get { return m_EdgeTraversal; }
            set
            {
                if (m_EdgeTraversal != value)
                {
                    m_EdgeTraversal = value;
                    OnPropertyChanged("EdgeTraversal");
                }
            }
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public string Direction
        {
            get { return m_Direction; }
            set
            {
                if (m_Direction != value)
                {
                    m_Direction = value;
                    OnPropertyChanged("Direction");
                }
            }
        }

        public string Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        public string Group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != value)
                {
                    m_Group = value;
                    OnPropertyChanged("Group");
                }
            }
        }

        public string IcmpTypesAndCodes
        {
            get { return m_IcmpTypesAndCodes; }
            set
            {
                if (m_IcmpTypesAndCodes != value)
                {
                    m_IcmpTypesAndCodes = value;
                    OnPropertyChanged("IcmpTypesAndCodes");
                }
            }
        }

        public string InterfaceTypes
        {
            get { return m_InterfaceTypes; }
            set
            {
                if (m_InterfaceTypes != value)
                {
                    m_InterfaceTypes = value;
                    OnPropertyChanged("InterfaceTypes");
                }
            }
        }

        public string LocalPorts
        {
            get { return m_LocalPorts; }
            set
            {
                if (m_LocalPorts != value)
                {
                    m_LocalPorts = value;
                    OnPropertyChanged("LocalPorts");
                }
            }
        }

        public string LocalAddresses
        {
            get { return m_LocalAddresses; }
            set
            {
                if (m_LocalAddresses != value)
                {
                    m_LocalAddresses = value;
                    OnPropertyChanged("LocalAddresses");
                }
            }
        }

        public string Location
        {
            get { return m_Location; }
            set
            {
                if (m_Location != value)
                {
                    m_Location = value;
                    OnPropertyChanged("Location");
                }
            }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Protocol
        {
            get { return m_Protocol; }
            set
            {
                if (m_Protocol != value)
                {
                    m_Protocol = value;
                    OnPropertyChanged("Protocol");
                }
            }
        }

        public string RemoteAddresses
        {
            get { return m_RemoteAddresses; }
            set
            {
                if (m_RemoteAddresses != value)
                {
                    m_RemoteAddresses = value;
                    OnPropertyChanged("RemoteAddresses");
                }
            }
        }

        public string RemotePorts
        {
            get { return m_RemotePorts; }
            set
            {
                if (m_RemotePorts != value)
                {
                    m_RemotePorts = value;
                    OnPropertyChanged("RemotePorts");
                }
            }
        }

        public string ServiceName
        {
            get { return m_ServiceName; }
            set
            {
                if (m_ServiceName != value)
                {
                    m_ServiceName = value;
                    OnPropertyChanged("ServiceName");
                }
            }
        }

        public string ProcessId
        {
            get { return m_ProcessId; }
            set
            {
                if (m_ProcessId != value)
                {
                    m_ProcessId = value;
                    OnPropertyChanged("ProcessId");
                }
            }
        }

        public string Program
        {
            get { return m_Program; }
            set
            {
                if (m_Program != value)
                {
                    m_Program = value;
                    OnPropertyChanged("Program");
                }
            }
        }

        public DateTime TimeGenerated
        {
            get { return m_TimeGenerated; }
            set
            {
                // DateTime equality compares ticks only. Two values with the same ticks but a
                // different Kind count as equal and raise no event.
                if (m_TimeGenerated != value)
                {
                    m_TimeGenerated = value;
                    OnPropertyChanged("TimeGenerated");
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, Guid raises no PropertyChanged, so bound views do not see
        /// later changes to it.
        /// </summary>
        public Guid Guid { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name passed in must match the property name exactly for bindings to react.
        /// Overriding this method lets a subclass intercept every change raised by the setters
        /// above.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no handler attached, a change is stored silently.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A new instance describes a default install: a folder under Program Files, with the shortcut,
    /// autostart and recommend options all checked.
    /// </summary>
    public class SetupOptions
    {
        /// <summary>
        /// Worked out once per instance when it is constructed. In a 32-bit process on 64-bit
        /// Windows, the ProgramFiles special folder resolves to the x86 Program Files directory.
        /// </summary>
        private string m_InstallationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Windows Firewall Control");
        private bool m_CheckShortcuts = true;
        private bool m_CheckAutoStart = true;
        private bool m_CheckRecommend = true;

        public string InstallationFolder
        {
            get { return m_InstallationFolder; }
            // The setter accepts any value, null included, without checking that the path exists.
            set { m_InstallationFolder = value; }
        }

        public bool CheckShortcuts
        {
            get { return m_CheckShortcuts; }
            set { m_CheckShortcuts = value; }
        }

        public bool CheckAutoStart
        {
            get { return m_CheckAutoStart; }
            set { m_CheckAutoStart = value; }
        }

        public bool CheckRecommend
        {
            get { return m_CheckRecommend; }
            set { m_CheckRecommend = value; }
        }

        /// <summary>
        /// Has no initializer, so it stays 0 until assigned.
        /// </summary>
        public int ParentProcessId { get; set; }
    }

    /// <summary>
    /// Plain holder with no change notification; State is false until set.
    /// </summary>
    public class ShellData
    {
        public string Path { get; set; }
        public string AllowText { get; set; }
        public string BlockText { get; set; }
        public bool State { get; set; }
    }
}
