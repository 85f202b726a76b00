using WindowsFirewallControl.Data;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.ViewModel;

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
		/// -1 signals failure and 100 completion; the steps hand their captions to the method below.
		/// </summary>
		internal abstract void ReportProgress(int percentage, string result = "");

		/// <summary>
		/// -1 and 100 end the step and hand control to the next wizard page; 100 after a failure
		/// does nothing, since -1 already did. Any other value only moves the progress bar.
		/// </summary>
		protected void ReportProgress(int percentage, string result, string failedCaption, string completedCaption)
		{
			switch (percentage)
			{
				case -1:
					HasErrors = true;
					DataCompleted.BigCaption = failedCaption;
					DataCompleted.SmallCaption = result;
					SetupViewModel.Instance.Continue(this);

					break;

				case 100:
					if (HasErrors)
						break;

					DataCompleted.BigCaption = completedCaption;
					SetupViewModel.Instance.Continue(this);

					break;

				default:
					Progress.Percentage = percentage;
					Progress.Status = result;

					break;
			}
		}

		#endregion
	}
}
