/*
 * Base for view models that raise PropertyChanged; CallerMemberName fills in the calling
 * property's name when no name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WindowsFirewallControl.Common
{
	public class BasePropertyChanged : INotifyPropertyChanged
	{
		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
