namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// Progress screen; the running step changes its values while it is shown.
	/// </summary>
	public class DataProgress : BasePropertyChanged
	{
		private int m_Percentage;
		private string m_Status;
		private string m_Action;

		public int Percentage
		{
			get => m_Percentage;
			set
			{
				m_Percentage = value;
				OnPropertyChanged(nameof(Percentage));
			}
		}

		public string Status
		{
			get => m_Status;
			set
			{
				m_Status = value;
				OnPropertyChanged(nameof(Status));
			}
		}

		public string Action
		{
			get => m_Action;
			set
			{
				m_Action = value;
				OnPropertyChanged(nameof(Action));
			}
		}
	}
}
