/*
 * Holds the installer's process-wide values and its startup gate. OnStartup stops the process on
 * .NET Framework below 4.5 or on unsupported or Vista-level Windows, forces software rendering,
 * and attaches three unhandled-exception handlers before handing off to the base startup. Each
 * handler shows the same error box and ends the process with exit code 0. The static fields are
 * computed once, when App is first touched, and are read by other code; for example,
 * IsAdministrator decides whether the view model does the work itself or relaunches elevated.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using WindowsFirewallControl.Enums;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.Utils;

namespace WindowsFirewallControl
{
    public partial class App
    {
        #region Main Logic

        /// <summary>
        /// Computed once at type initialization from the current Windows identity, not rechecked
        /// later.
        /// </summary>
        internal static bool IsAdministrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        internal static string AppName = "Windows Firewall Control";
        internal static readonly int ProcessId = Process.GetCurrentProcess().Id;
        internal static readonly int CurrentSessionId = Process.GetCurrentProcess().SessionId;
        /// <summary>
        /// ProductVersion of the running executable; the view model parses it with Version to
        /// compare against the installed version.
        /// </summary>
        internal static readonly string AppVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;

        #endregion

        #region Mics and Events

        protected override void OnStartup(StartupEventArgs e)
        {
            //.NET version check
            if (!IsNet45OrNewer())
            {
                MessageBox.Show("Please update your .NET Framework version. This program requires .NET Framework 4.5 or a newer version.", AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.Exit(0);
            }

            //OS check
            var osVersion = Utils.Version.GetWindowsVersion();
            if (osVersion is WindowsVersion.WindowsUnsupported or WindowsVersion.WindowsVista)
            {
                MessageBox.Show("Your operating system is not supported. This program requires Windows 7 or a newer version.", AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.Exit(0);
            }

            // Turns off hardware acceleration for every window in this process.
            System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;

            // Dispatcher, AppDomain and unobserved task failures all end in ShowErrorMessageBox
            // followed by exit code 0.
            Current.DispatcherUnhandledException += CurrentDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;

            base.OnStartup(e);
        }

        private void TaskSchedulerUnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            ShowErrorMessageBox(e.GetType(), e.Exception.ToString());
            Environment.Exit(0);
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ShowErrorMessageBox(e.GetType(), e.ExceptionObject.ToString());
            Environment.Exit(0);
        }

        private void CurrentDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            ShowErrorMessageBox(e.GetType(), e.Exception.ToString());

            // Marking it handled stops WPF from treating the exception as fatal before
            // Environment.Exit runs.
            e.Handled = true;
            Environment.Exit(0);
        }

        /// <summary>
        /// The caption and first line show the event-args type, not the exception type; the
        /// exception text is in message.
        /// </summary>
        private void ShowErrorMessageBox(object type, string message) =>
            MessageBox.Show($"{type} was caught:!\n\n{message}\n\nPress OK to exit the installer.",
                type.ToString(), MessageBoxButton.OK, MessageBoxImage.Hand);
        #endregion

        #region Global methods

        /// <summary>
        /// Waits by polling the clock while pumping Windows Forms messages with DoEvents, so the
        /// window keeps responding. The loop runs while the target time is at or after now.
        /// Example: 500 sets the target 500 ms ahead, and the loop spins until DateTime.Now passes
        /// it. With 0 the body runs once; a negative value skips the loop. Returns the time at
        /// exit.
        /// </summary>
        internal static DateTime PauseForMilliSeconds(int milliSecondsToPauseFor)
        {
            var dtThen = DateTime.Now;
            var ts = new TimeSpan(0, 0, 0, 0, milliSecondsToPauseFor);
            var dtThenPlus = dtThen.Add(ts);
            while (dtThenPlus >= dtThen)
            {
                System.Windows.Forms.Application.DoEvents();
                dtThen = DateTime.Now;
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Starts a hidden, windowless process and blocks the caller until it exits; output is not
        /// captured and the exit code is not read.
        /// </summary>
        internal static void ExecuteCmd(string cmd, string parameters)
        {
            using var p = new Process();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = cmd;
            p.StartInfo.Arguments = parameters;
            p.StartInfo.Verb = "runas";
            p.Start();
            p.WaitForExit();
        }

        public static bool IsNet45OrNewer()
        {
            // Class "ReflectionContext" exists from .NET 4.5 onwards
            return Type.GetType("System.Reflection.ReflectionContext", false) != null;
        }
        #endregion
    }
}
