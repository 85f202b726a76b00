using WindowsFirewallControl.Data;
using WindowsFirewallControl.Factory;

namespace WindowsFirewallControl.Common
{
	/// <summary>
	/// Shared base for wizard steps; progress and completion data come from the factory at
	/// construction.
	/// </summary>
	public abstract class SetupBase : BasePropertyChanged
	{
		#region Constructor

		protected SetupBase()
		{
			Progress = DataFactory.Get.DataProgress;
			DataCompleted = DataFactory.Get.DataCompleted;
		}

		#endregion

		#region Properties

		internal DataProgress Progress { get; }

		internal DataCompleted DataCompleted { get; set; }

		internal bool HasErrors { get; set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// -1 signals failure and 100 completion in DataUpdate.
		/// </summary>
		internal abstract void ReportProgress(int percentage, string result = "");

		#endregion
	}
}
