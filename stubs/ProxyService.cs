// Stand-in for the installed tool's firewall service, which is not part of this source. The tests
// host it with ServiceHost on ProxyClient's own endpoint. It keeps the rules it is given and, being
// a licence answer, always reports not activated.
using System.Collections.Generic;
using System.ServiceModel;

namespace WindowsFirewallControl.Proxy
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class ProxyService : IProxy
	{
		public List<RuleData> Rules { get; } = new List<RuleData>();

		public bool Subscribe() => true;

		public void Unsubscribe()
		{
		}

		public bool GetActivationStatus() => false;

		public bool CreateRule(RuleData rule, bool temporary)
		{
			Rules.Add(rule);
			return true;
		}
	}
}
