using System.ServiceModel;
using WindowsFirewallControl.Common;

namespace WindowsFirewallControl.Proxy
{
	/// <summary>
	/// Client of the firewall service, which runs on this same machine. SetupBase is the wizard step
	/// it works for; a rule that fails is shown on that step's progress status.
	/// </summary>
	public class ProxyClient : ClientBase<IProxy>, IProxy
	{
		public ProxyClient() : base(new NetTcpBinding(), new EndpointAddress("net.tcp://localhost:8736/wfcs"))
		{
		}

		public SetupBase SetupBase { get; set; }

		/// <summary>
		/// False when the service can't be reached; the exception for that differs between runtimes.
		/// </summary>
		public bool Subscribe()
		{
			try
			{
				return Channel.Subscribe();
			}
			catch
			{
				return false;
			}
		}

		public void Unsubscribe() => Channel.Unsubscribe();

		public bool GetActivationStatus() => Channel.GetActivationStatus();

		/// <summary>
		/// Never throws, so the rules after a failed one are still sent.
		/// </summary>
		public bool CreateRule(RuleData rule, bool temporary)
		{
			bool created;
			try
			{
				created = Channel.CreateRule(rule, temporary);
			}
			catch
			{
				created = false;
			}

			if (!created && SetupBase != null)
				SetupBase.Progress.Status = $"Could not create the rule {rule.Name}";

			return created;
		}
	}
}
