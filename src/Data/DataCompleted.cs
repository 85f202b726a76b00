namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// Final screen; a step's last report sets its captions while it is shown.
	/// </summary>
	public class DataCompleted : BasePropertyChanged
	{
		private string m_BigCaption;
		private string m_SmallCaption;

		public string BigCaption
		{
			get => m_BigCaption;
			set
			{
				m_BigCaption = value;
				OnPropertyChanged(nameof(BigCaption));
			}
		}

		public string SmallCaption
		{
			get => m_SmallCaption;
			set
			{
				m_SmallCaption = value;
				OnPropertyChanged(nameof(SmallCaption));
			}
		}
	}
}
