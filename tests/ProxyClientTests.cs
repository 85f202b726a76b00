/*
 * Tests ProxyClient against an in-process ProxyService on the client's own binding and address.
 * The recommended rules arrive in order with their program and location. With no service
 * listening, Subscribe and CreateRule return false, and the failed rule's name lands on the step's
 * progress status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using WindowsFirewallControl.Data;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.Proxy;
using Xunit;

namespace WindowsFirewallControl.Tests
{
	// One class, so that the tests on ProxyClient's fixed endpoint never run at once.
	public class ProxyClientTests
	{
		[Fact]
		public void RecommendedRulesReachTheService()
		{
			var service = new ProxyService();
			var client = new ProxyClient();
			using (var host = new ServiceHost(service))
			{
				// The host reuses the client's binding and URI, so both sides meet on the fixed
				// net.tcp endpoint.
				host.AddServiceEndpoint(typeof(IProxy), client.Endpoint.Binding, client.Endpoint.Address.Uri);
				host.Open();

				Assert.True(client.Subscribe());
				new DefaultRules().CreateRecommendedRules(client, @"C:\Tools\wfc.exe");
				Assert.False(client.GetActivationStatus());
				client.Unsubscribe();
				client.Close();
			}

			var expected = new List<string> {"WFC - Internet Control Message Protocol", "WFC - Windows Explorer", "WFC - Windows Firewall Control Updater"};
			// The two Windows Store rules are expected only from version 6.2 on, between the
			// updater and time service rules.
			if (Environment.OSVersion.Version >= new Version(6, 2))
				expected.AddRange(new[] {"WFC - Windows Store (svchost.exe)", "WFC - Windows Store (wwahost.exe)"});
			expected.AddRange(new[] {"WFC - Windows Time Service", "WFC - Windows Update", "WFC - Akamai Technologies", "WFC - Microsoft Internet Data Center", "WFC - Microsoft Limited", "WFC - VeriSign Global Registry Services"});

			Assert.Equal(expected, service.Rules.Select(rule => rule.Name));
			Assert.Equal(@"C:\Tools\wfc.exe", service.Rules.Single(rule => rule.Name == "WFC - Windows Firewall Control Updater").Program);
			Assert.Equal("Domain, Private", service.Rules.Single(rule => rule.Name == "WFC - Windows Explorer").Location);
		}

		[Fact]
		public void WithoutTheServiceNothingThrows()
		{
			var step = DataFactory.Get.DataInstall;
			var client = new ProxyClient {SetupBase = step};

			// No host is opened here, so Subscribe's catch turns the connection failure into
			// false.
			Assert.False(client.Subscribe());
			Assert.False(client.CreateRule(new RuleData {Name = "WFC - Windows Update"}, false));
			Assert.Contains("WFC - Windows Update", step.Progress.Status);
		}
	}
}
