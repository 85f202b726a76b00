/*
 * Binds the setup window to the shared SetupViewModel. Once the window has rendered, an elevated
 * instance started with command-line switches resumes an install or update without user input.
 */
using System;
using System.Windows;

namespace WindowsFirewallControl
{
    public partial class Setup
    {
        #region Constructor, events, methods

        public Setup()
        {
            InitializeComponent();
            DataContext = ViewModel.SetupViewModel.Instance;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            var args = Environment.GetCommandLineArgs();
            // Switches only count in an elevated process; args[0] is the executable, so at least
            // one more argument is needed.
            if (!App.IsAdministrator || args.Length <= 1)
                return;

            Topmost = true;
            Topmost = false;
            Focus();

            if (Array.Exists(args, i => string.Equals(i, "-install", StringComparison.OrdinalIgnoreCase) || string.Equals(i, "-i", StringComparison.OrdinalIgnoreCase)))
                ViewModel.SetupViewModel.Instance.ContinueInstall(args);
            if (Array.Exists(args, i => string.Equals(i, "-update", StringComparison.OrdinalIgnoreCase) || string.Equals(i, "-u", StringComparison.OrdinalIgnoreCase)))
                ViewModel.SetupViewModel.Instance.ContinueUpdate(args);
        }

        #endregion
    }
}
