/*
 * Drives the installer's single-window flow as one shared view model. The constructor reads the
 * uninstall registry entry and the detected firewall products to pick the first screen.
 * SelectedData holds the current screen object, and ActionText is derived from its type. The
 * action button switches on that text to continue, install, update or exit. When elevated, it does
 * the work directly; otherwise it relaunches itself through runas with switches that Setup feeds
 * back into ContinueInstall or ContinueUpdate. Continue is the completion path: it shows the
 * finished screen and can start the installed wfc.exe.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using WindowsFirewallControl.Common;
using WindowsFirewallControl.Data;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.Services;

namespace WindowsFirewallControl.ViewModel
{
    public class SetupViewModel : Common.BasePropertyChanged
    {

        private static SetupViewModel m_SetupViewModel;
        /// <summary>
        /// Lazily created singleton, so the constructor's registry check runs once, on first
        /// access.
        /// </summary>
        public static SetupViewModel Instance => m_SetupViewModel ?? (m_SetupViewModel = new SetupViewModel());

        private object m_SelectedData;
        /// <summary>
        /// Installed versions below this cannot be updated in place; ActionText then gives EXIT
        /// instead of UPDATE.
        /// </summary>
        private readonly Version LatestSupportedVersion = new Version("4.9.0.0");
        private string m_EulaText = EulaShow;
        private const string EulaShow = "VIEW END USER LICENSE AGREEMENT";
        private const string EulaHide = "HIDE END USER LICENSE AGREEMENT";
        private bool m_IsEulaVisible = false;
        private bool m_IsEulaActive = false;
        private bool m_IsActionInProgress;
        private bool m_IsRunEnabled;
        /// <summary>
        /// The screen shown before the EULA was opened, restored when the EULA is hidden.
        /// </summary>
        private object m_PreviousData;

        /// <summary>
        /// Set when the elevated relaunch could not be started, so the caller shows the elevation
        /// message instead of staying on the progress screen.
        /// </summary>
        bool m_UacCanceled;

        private DelegateCommand<object> m_ActionCommand;
        private DelegateCommand<object> m_EulaCommand;
        private DelegateCommand<object> m_RunCommand;

        private SetupViewModel()
        {
            //Check if installer is a newer version or not supported upgrade
            var installedVersion = new Version();
            var installationFolder = string.Empty;
            // Without DisplayVersion, installedVersion stays 0.0, which is below
            // LatestSupportedVersion, so such an entry is always marked UpdateNotSupported.
            using (var wfc5Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Windows Firewall Control"))
            {
                if (wfc5Key != null)
                {
                    if (wfc5Key.GetValue("DisplayVersion") != null)
                        installedVersion = new Version(wfc5Key.GetValue("DisplayVersion").ToString());

                    if (wfc5Key.GetValue("InstallationPath") != null)
                        installationFolder = wfc5Key.GetValue("InstallationPath").ToString();

                    var updateNotSupported = installedVersion.CompareTo(LatestSupportedVersion) < 0;
                    var setupData = DataFactory.Get.SetupData;

                    //Check if it is the same version (update) or lower (user might like to downgrade)
                    var appVersion = new Version(App.AppVersion);
                    // Zero or positive when this installer is the same or newer. Example:
                    // installer 5.0 against installed 4.9 gives 1 and picks the update screen;
                    // installer 5.0 against 5.1 gives -1 and shows the older-version warning.
                    var result = appVersion.CompareTo(installedVersion);

                    //Same version so it will allow reinstall or repair
                    if (result >= 0)
                    {
                        var dataUpdate = DataFactory.Get.DataUpdate;
                        dataUpdate.InstalledVersion = installedVersion.ToString();
                        dataUpdate.UpdateNotSupported = updateNotSupported;
                        // The folder is the parent directory of the stored InstallationPath; later
                        // steps combine it with wfc.exe.
                        setupData.InstallationFolder = Path.GetDirectoryName(installationFolder);
                        setupData.AlreadyInstalled = true;
                        SelectedData = dataUpdate;
                    }
                    //Older version so it will show a warning
                    else if (result < 0)
                    {
                        var dataOldVersion = DataFactory.Get.DataOldVersion;
                        dataOldVersion.InstalledVersion = installedVersion.ToString();
                        // ActionText maps the older-version screen to EXIT, so no install can
                        // proceed from it.
                        setupData.AlreadyInstalled = true;
                        SelectedData = dataOldVersion;
                    }
                }
                #region Check existing

                else
                {
                    // With no uninstall entry, a non-empty firewall name shows the
                    // existing-product screen (CONTINUE) first. Otherwise the install screen opens
                    // with the EULA button visible.
                    var fw = Utils.Utils.GetFirewallDetails();
                    if (!string.IsNullOrWhiteSpace(fw))
                    {
                        var dataExisting = DataFactory.Get.DataExisting;
                        dataExisting.FirewallName = fw;
                        SelectedData = dataExisting;
                    }
                    else
                    {
                        IsEulaVisible = true;
                        SelectedData = DataFactory.Get.DataInstall;
                    }
                }
                #endregion
            }
        }

        #region Public static

        public object SelectedData
        {
            get => m_SelectedData;
            set
            {
                m_SelectedData = value;
                OnPropertyChanged(nameof(SelectedData));
                // ActionText has no backing field and depends on the type of SelectedData, so its
                // binding is refreshed here.
                OnPropertyChanged(nameof(ActionText));
            }
        }

        public string EulaText
        {
            get => m_EulaText;
            set
            {
                m_EulaText = value;
                OnPropertyChanged(nameof(EulaText));
            }
        }

        public string ActionText
        {
            get
            {
                // These strings are also the case labels in ExecuteActionCommand, so both must
                // change together.
                if (SelectedData is DataInstall)
                    return "INSTALL";

                if (SelectedData is DataUpdate)
                {
                    if (((DataUpdate)SelectedData).UpdateNotSupported)
                    {
                        // Reading the text for an exit state also clears IsActionInProgress.
                        IsActionInProgress = false;
                        return "EXIT";
                    }
                    return "UPDATE";
                }

                if (SelectedData is DataExisting)
                    return "CONTINUE";

                if (SelectedData is DataProgress)
                    return "PLEASE WAIT...";

                // DataCompleted, DataOldVersion, DataEula or null fall through to EXIT.
                IsActionInProgress = false;
                return "EXIT";
            }
        }

        public bool IsEulaActive
        {
            get => m_IsEulaActive;
            set
            {
                m_IsEulaActive = value;
                OnPropertyChanged(nameof(IsEulaActive));
            }
        }

        public bool IsEulaVisible
        {
            get => m_IsEulaVisible;
            set
            {
                m_IsEulaVisible = value;
                OnPropertyChanged(nameof(IsEulaVisible));
            }
        }

        public bool IsActionInProgress
        {
            get => m_IsActionInProgress;
            set
            {
                m_IsActionInProgress = value;
                OnPropertyChanged(nameof(IsActionInProgress));
            }
        }

        public bool IsRunEnabled
        {
            get => m_IsRunEnabled;
            set
            {
                m_IsRunEnabled = value;
                OnPropertyChanged(nameof(IsRunEnabled));
            }
        }
        #endregion

        #region Public commands

        public ICommand ActionCommand
        {
            get
            {
                if (m_ActionCommand == null)
                    m_ActionCommand = new DelegateCommand<object>(ExecuteActionCommand);

                return m_ActionCommand;
            }
        }
        public ICommand EulaCommand
        {
            get
            {
                if (m_EulaCommand == null)
                    m_EulaCommand = new DelegateCommand<object>(ExecuteEulaCommand);

                return m_EulaCommand;
            }
        }
        public ICommand RunCommand
        {
            get
            {
                if (m_RunCommand == null)
                    m_RunCommand = new DelegateCommand<object>(ExecuteRunCommand);

                return m_RunCommand;
            }
        }
        #endregion

        #region Public methods

        internal void Continue(object data)
        {
            var dataInstall = data as DataInstall;
            // Either screen finishing without errors enables running the installed program; any
            // other data leaves IsRunEnabled as it was.
            if (dataInstall is { HasErrors: false })
                IsRunEnabled = true;

            var dataUpdate = data as DataUpdate;
            if (dataUpdate is { HasErrors: false })
                IsRunEnabled = true;
            
            // The completed screen is shown whether or not the step had errors.
            SelectedData = DataFactory.Get.DataCompleted;

            if (!IsRunEnabled)
                return;

            var setupData = DataFactory.Get.SetupData;

            // ExecuteRunCommand exits the process, so when Run is set the Close check below is
            // never reached.
            if (setupData.Run)
                ExecuteRunCommand(null);

            if (setupData.Close)
                Environment.Exit(0);
        }

        void ExecuteActionCommand(object obj)
        {
            var dataProgress = DataFactory.Get.DataProgress;

            // ActionText is evaluated once per click; for the update screen with an unsupported
            // version, it yields EXIT.
            switch (ActionText)
            {
                case "CONTINUE":
                    IsEulaVisible = true;
                    SelectedData = DataFactory.Get.DataInstall;
                    break;

                case "INSTALL":
                    IsEulaVisible = false;
                    IsActionInProgress = true;
                    dataProgress.Action = "Installation in progress...";
                    SelectedData = dataProgress;

                    // An elevated process calls the install screen's own Action. Otherwise the
                    // user's choices are passed as switches to an elevated copy of this
                    // executable.
                    if (App.IsAdministrator)
                        DataFactory.Get.DataInstall.Action();
                    else
                    {
                        var dataInstall = DataFactory.Get.DataInstall;
                        // The folder is quoted so a path with spaces stays one argument. Each
                        // checked option adds an empty string, which command-line splitting drops.
                        // Example: shortcuts and rules unchecked gives the folder, -install,
                        // -noshortcuts and -norules.
                        var args = $"\"{dataInstall.InstallationFolder}\" {"-install"} {(dataInstall.CheckShortcuts ? "" : "-noshortcuts")} {(dataInstall.CheckAutoStart ? "" : "-noautostart")} {(dataInstall.CheckRecommend ? "" : "-norules")}";
                        // On success, Restart ends this process, so the lines below run only when
                        // starting the elevated copy failed.
                        Restart(args);
                        if (m_UacCanceled)
                        {
                            var dataCompleted = DataFactory.Get.DataCompleted;
                            dataCompleted.BigCaption = "The requested operation requires elevation";
                            dataCompleted.SmallCaption = "Please allow the installer during the UAC prompt to continue the installation";
                            SelectedData = dataCompleted;
                        }
                    }
                    break;

                case "UPDATE":
                    IsEulaVisible = false;
                    IsActionInProgress = true;
                    dataProgress.Action = "Update in progress...";
                    SelectedData = dataProgress;

                    if (App.IsAdministrator)
                        DataFactory.Get.DataUpdate.Action();
                    else
                    {
                        // Only -update is passed; the elevated copy rereads the folder and version
                        // from the registry in its own constructor.
                        var args = "-update";
                        Restart(args);
                        if (m_UacCanceled)
                        {
                            var dataCompleted = DataFactory.Get.DataCompleted;
                            dataCompleted.BigCaption = "The requested operation requires elevation";
                            dataCompleted.SmallCaption = "Please allow the installer during the UAC prompt to continue the update";
                            SelectedData = dataCompleted;
                        }
                    }
                    break;

                case "EXIT":
                    // Exit code 0, whichever screen led here.
                    Environment.Exit(0);
                    break;
            }
        }

        void ExecuteEulaCommand(object obj)
        {
            if (!IsEulaActive)
            {
                // Stored so that hiding the EULA returns to whichever screen was open, including
                // progress or completed.
                m_PreviousData = SelectedData;
                EulaText = EulaHide;
                SelectedData = DataFactory.Get.DataEula;
                IsEulaActive = true;
            }
            else
            {
                EulaText = EulaShow;
                SelectedData = m_PreviousData;
                IsEulaActive = false;
            }
        }

        void ExecuteRunCommand(object obj)
        {
            // Starts wfc.exe from the install folder, then exits the installer. Disposing the
            // Process object right after the start does not stop the child.
            using (var p = new Process())
            {
                var filePath = Path.Combine(DataFactory.Get.SetupData.InstallationFolder, "wfc.exe");
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.FileName = filePath;
                p.Start();
            }
            Environment.Exit(0);
        }

        internal void Restart(string args)
        {
            try
            {
                // Relaunches this same executable with the runas verb to request elevation through
                // UAC.
                var startInfo = new ProcessStartInfo();
                if (args != null)
                    startInfo.Arguments = args;

                startInfo.Verb = "runas";
                startInfo.FileName = Assembly.GetExecutingAssembly().Location;
                Process.Start(startInfo);
                Environment.Exit(0);
            }
            catch
            {
                // Any exception from starting the copy, such as a declined UAC prompt, ends up
                // here, and the current process keeps running.
                m_UacCanceled = true;
            }
        }

        #endregion
        #region Continue installation/update

        /// <summary>
        /// Applies install switches from an elevated relaunch, then triggers the action button as
        /// if it were clicked, and does nothing when an installation is already recorded. Starting
        /// at index 1 skips the executable path. Any argument that is not a known switch becomes
        /// the folder, and the last one wins. Example: setup.exe "D:\Apps\WFC" -install -nor sets
        /// the folder to D:\Apps\WFC and CheckRecommend to false.
        /// </summary>
        internal void ContinueInstall(string[] args)
        {
            var setupData = DataFactory.Get.SetupData;
            if (setupData.AlreadyInstalled)
                return;

            var installationFolder = string.Empty;

            for (var i = 1; i < args.Length; i++)
            {
                if (string.Equals(args[i], "-noshortcuts", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-nos", StringComparison.OrdinalIgnoreCase))
                    setupData.CheckShortcuts = false;
                else if (string.Equals(args[i], "-noautostart", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-noa", StringComparison.OrdinalIgnoreCase))
                    setupData.CheckAutoStart = false;
                else if (string.Equals(args[i], "-norules", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-nor", StringComparison.OrdinalIgnoreCase))
                    setupData.CheckRecommend = false;
                else if (string.Equals(args[i], "-run", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-r", StringComparison.OrdinalIgnoreCase))
                    setupData.Run = true;
                else if (string.Equals(args[i], "-close", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-c", StringComparison.OrdinalIgnoreCase))
                    setupData.Close = true;
                else if (!string.Equals(args[i], "-install", StringComparison.OrdinalIgnoreCase) && !string.Equals(args[i], "-i", StringComparison.OrdinalIgnoreCase))
                    installationFolder = args[i];
            }
            // A blank folder argument keeps the folder already in SetupData.
            if (!string.IsNullOrWhiteSpace(installationFolder))
                setupData.InstallationFolder = installationFolder;

            // Forcing the install screen makes ActionText return INSTALL, so Execute runs the
            // install branch, which now sees IsAdministrator true.
            SelectedData = DataFactory.Get.DataInstall;
            ActionCommand.Execute(null);
        }

        /// <summary>
        /// Counterpart for -update: Run and Close are read first, and the update goes ahead only if
        /// the constructor found an existing installation.
        /// </summary>
        internal void ContinueUpdate(string[] args)
        {
            var setupData = DataFactory.Get.SetupData;
            setupData.Run = Array.Exists(args, i => string.Equals(i, "-run", StringComparison.OrdinalIgnoreCase) || string.Equals(i, "-r", StringComparison.OrdinalIgnoreCase));
            setupData.Close = Array.Exists(args, i => string.Equals(i, "-close", StringComparison.OrdinalIgnoreCase) || string.Equals(i, "-c", StringComparison.OrdinalIgnoreCase));

            if (!setupData.AlreadyInstalled)
                return;
            // Exit code 1 means the recorded folder is missing, and 2 means wfc.exe is absent from
            // it; both end the process before any screen change.
            if (!Directory.Exists(setupData.InstallationFolder))
                Environment.Exit(1);
            if (!File.Exists(Path.Combine(setupData.InstallationFolder, "wfc.exe")))
                Environment.Exit(2);

            // If the installed version is unsupported, ActionText is EXIT, and Execute closes the
            // installer instead of updating.
            SelectedData = DataFactory.Get.DataUpdate;
            ActionCommand.Execute(null);
        }

        #endregion

    }
}
