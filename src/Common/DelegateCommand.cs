/*
 * ICommand that forwards Execute and CanExecute to delegates after converting the untyped
 * parameter to T.
 */
using System;
using System.Windows.Input;

namespace WindowsFirewallControl.Common
{
	public class DelegateCommand<T> : ICommand
	{
		#region Variables

		private readonly Predicate<T> m_CanExecute;

		private readonly Action<T> m_Execute;

		#endregion

		#region Construction

		public DelegateCommand(Action<T> execute) : this(execute, null)
		{
		}

		public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
		{
			m_Execute = execute;
			m_CanExecute = canExecute;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// With no predicate the command can always execute; a null parameter becomes default(T)
		/// and any other goes through Convert.ChangeType, so the string "3" becomes 3 when T is
		/// int.
		/// </summary>
		public bool CanExecute(object parameter)
		{
			return m_CanExecute == null || m_CanExecute(parameter != null ? (T) Convert.ChangeType(parameter, typeof (T)) : default(T));
		}

		public void Execute(object parameter)
		{
			m_Execute(parameter != null ? (T) Convert.ChangeType(parameter, typeof (T)) : default(T));
		}

		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// CanExecuteChanged is not raised on its own; callers invoke this when the predicate's
		/// answer may have changed.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
