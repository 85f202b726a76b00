using System.ServiceModel;
using WindowsFirewallControl.Data;

namespace WindowsFirewallControl.Proxy {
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
