using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WindowsFirewallControl.Data
{
    /// <summary>
    /// Base class for property changed notification for INotifyPropertyChanged
    /// </summary>
    public class BasePropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
       
        /// <summary>
        /// trigger PropertyChanged event
        /// </summary>
        /// <param name="propertyName">property name</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The event field is null while no handler is subscribed, so invoking it unchecked
            // would throw.
            if (PropertyChanged != null)
            {
                // The name is passed through unchanged, so callers must give the exact property
                // name bound in the user interface.
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
