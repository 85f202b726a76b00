using System.ServiceModel;
using WindowsFirewallControl.Data;

namespace WindowsFirewallControl.Proxy {
    /// <summary>
    /// The firewall service's contract, as far as the installer uses it.
    /// </summary>
    [ServiceContract]
    public interface IProxy {
        [OperationContract]
        bool Subscribe();

        [OperationContract]
        void Unsubscribe();

        [OperationContract]
        bool GetActivationStatus();

        /// <summary>
        /// False for temporary makes a permanent rule. Returns false when the rule was not created.
        /// </summary>
        [OperationContract]
        bool CreateRule(RuleData rule, bool temporary);
    }

    /// <summary>
    /// A session is required because callbacks go back over the subscribing client's channel;
    /// without a session the service has no duplex connection to call back on.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISetupProxyCallback), SessionMode = SessionMode.Required)]
    public interface ISetupProxy {
        [OperationContract]
        void Subscribe();

        [OperationContract]
        void ReportProgress(int percentage, string result = null);
    }
    public interface ISetupProxyCallback {
        [OperationContract(IsOneWay = true)]
        void Install(SetupData setupData);

        /// <summary>
        /// One-way, so the service does not block waiting for the helper to finish updating.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Update(SetupData setupData);

        [OperationContract(IsOneWay = true)]
        void Close();
    }
}
