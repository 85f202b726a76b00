/*
 * Defines the fixed set of outbound allow rules that the installer adds to Windows Firewall. Each
 * rule is built as a RuleData and passed to the caller's IProxy in turn. CreateRecommendedRules
 * assigns a fresh RuleData to the same variable for each rule, so no field carries over from one
 * rule to the next, and unset fields keep RuleData's defaults. All rules share one group name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using WindowsFirewallControl.Data;
using WindowsFirewallControl.Enums;
using WindowsFirewallControl.Proxy;

namespace WindowsFirewallControl.Utils
{
    public class DefaultRules
    {
        #region Firewall

        /// <summary>
        /// Issues eleven CreateRule calls in a fixed order, while the proxy does the actual
        /// firewall work. appPath is used only for the updater rule. System binaries are found
        /// under Environment.SystemDirectory, so their paths follow the drive Windows is installed
        /// on.
        /// </summary>
        public void CreateRecommendedRules(IProxy proxyClient, string appPath)
        {
            #region Path

            // Most rules that use svchost.exe narrow it to one hosted service with ServiceName.
            // The Windows Update rule does not, so it matches any svchost traffic on its ports.
            var svchostPath = Path.Combine(Environment.SystemDirectory, "svchost.exe");

            #endregion Path

            // The only rule tied to the installed application; it is limited to one remote address
            // and to TCP 80 and 443.
            var data = new RuleData
            {
                Name = "WFC - Windows Firewall Control Updater",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                RemoteAddresses = "203.0.113.5",
                RemotePorts = "80,443",
                Protocol = (int)NetworkProtocol.Tcp,
                Description = "Allow Windows Firewall Control to check if a new version is available.",
                Program = appPath
            };
            // Each call sends one rule and no result is checked here, so later rules are still
            // attempted unless CreateRule throws.
            proxyClient.CreateRule(data);

            // With no RemoteAddresses and no ServiceName, this allows any outbound svchost.exe TCP
            // connection to port 80 or 443.
            data = new RuleData
            {
                Name = "WFC - Windows Update",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                RemotePorts = "80,443",
                Protocol = (int)NetworkProtocol.Tcp,
                Description = "Allow Windows Update to check and install new updates.",
                Program = svchostPath
            };
            proxyClient.CreateRule(data);

            // ServiceName limits this svchost rule to the W32Time service on UDP 123.
            data = new RuleData
            {
                Name = "WFC - Windows Time Service",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                ServiceName = "W32Time",
                RemotePorts = "123",
                Protocol = (int)NetworkProtocol.Udp,
                Description = "Allow Windows to synchronize the system clock with an Internet time server.",
                Program = svchostPath
            };
            proxyClient.CreateRule(data);

            // One of four rules scoped to RemoteAddresses LocalSubnet with Location 3; all the
            // others use int.MaxValue.
            data = new RuleData
            {
                Name = "WFC - Network Discovery (SSDP-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = 3,
                Protocol = (int)NetworkProtocol.Udp,
                RemotePorts = "1900",
                RemoteAddresses = "LocalSubnet",
                ServiceName = "Ssdpsrv",
                Description = "Outbound rule for Network Discovery to allow use of the Simple Service Discovery Protocol. [UDP 1900]",
                Program = svchostPath
            };
            proxyClient.CreateRule(data);

            // The ICMP rules set no ports and name the program as the literal System instead of a
            // file path. The v6 and v4 rules differ only in Name and Protocol.
            data = new RuleData
            {
                Name = "WFC - Internet Control Message Protocol (ICMPv6)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                Protocol = (int)NetworkProtocol.Icmpv6,
                Description = "Ping allows to verify that a particular IP address exists and can accept requests.",
                Program = "System"
            };
            proxyClient.CreateRule(data);

            data = new RuleData
            {
                Name = "WFC - Internet Control Message Protocol (ICMPv4)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                Protocol = (int)NetworkProtocol.Icmpv4,
                Description = "Ping allows to verify that a particular IP address exists and can accept requests.",
                Program = "System"
            };
            proxyClient.CreateRule(data);

            // Protocol is the raw value 256 instead of a NetworkProtocol member. No ports are set,
            // so only the spooler program and the subnet scope restrict it.
            data = new RuleData
            {
                Name = "WFC - File and Printer Sharing (Spooler-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = 3,
                Protocol = 256,
                RemoteAddresses = "LocalSubnet",
                Description = "Outbound rule for File and Printer Sharing to allow the Print Spooler Service to print on network printers.",
                Program = Path.Combine(Environment.SystemDirectory, "spoolsv.exe")
            };
            proxyClient.CreateRule(data);

            // Like the ICMP rules, Program is System; only TCP 139 toward LocalSubnet matches.
            data = new RuleData
            {
                Name = "WFC - File and Printer Sharing (NB-Session-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = 3,
                Protocol = (int)NetworkProtocol.Tcp,
                RemotePorts = "139",
                RemoteAddresses = "LocalSubnet",
                Description = "Outbound rule for File and Printer Sharing to allow NetBIOS Session Service connections. [TCP 139]",
                Program = "System"
            };
            proxyClient.CreateRule(data);

            // Same shape as the session rule, but on UDP 137.
            data = new RuleData
            {
                Name = "WFC - File and Printer Sharing (NB-Name-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = 3,
                Protocol = (int)NetworkProtocol.Udp,
                RemotePorts = "137",
                RemoteAddresses = "LocalSubnet",
                Description = "Outbound rule for File and Printer Sharing to allow NetBIOS Name Resolution. [UDP 137]",
                Program = "System"
            };
            proxyClient.CreateRule(data);

            // Tied to the dnscache service inside svchost.exe: UDP 53 to any remote address.
            data = new RuleData
            {
                Name = "WFC - Core Networking - DNS (UDP-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                Protocol = (int)NetworkProtocol.Udp,
                RemotePorts = "53",
                ServiceName = "dnscache",
                Description = "Outbound rule to allow DNS requests. DNS responses based on requests that matched this rule will be permitted regardless of source address.  This behavior is classified as loose source mapping. [LSM] [UDP 53]",
                Program = svchostPath
            };
            proxyClient.CreateRule(data);

            // The only rule that sets LocalPorts: client port 68 to server port 67, as DHCP uses,
            // limited to the dhcp service.
            data = new RuleData
            {
                Name = "WFC - Core Networking - Dynamic Host Configuration Protocol (DHCP-Out)",
                Direction = RuleDirection.Out,
                Action = RuleAction.Allow,
                Group = "Windows Firewall Control",
                Location = int.MaxValue,
                Protocol = (int)NetworkProtocol.Udp,
                LocalPorts = "68",
                RemotePorts = "67",
                ServiceName = "dhcp",
                Description = "Allows DHCP (Dynamic Host Configuration Protocol) messages for stateful auto-configuration.",
                Program = svchostPath
            };
            proxyClient.CreateRule(data);
        }
        #endregion Firewall
    }
}
