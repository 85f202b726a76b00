/*
 * Runs the in-place update step of the setup wizard. It reads the installed copy's activation
 * state through the service proxy, ends running copies of the program, and stops the service. It
 * then replaces the program, service and help files with resources unpacked from the installer,
 * restarts the service, and refreshes the uninstall and startup registry entries. Progress goes
 * through SetupBase's reporting, where -1 marks failure and 100 marks completion.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WindowsFirewallControl.Common;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.Proxy;
using WindowsFirewallControl.Services;
using WindowsFirewallControl.Utils;
using WindowsFirewallControl.ViewModel;

namespace WindowsFirewallControl.Data
{
	public class DataUpdate : SetupBase
	{
		#region Properties

		/// <summary>
		/// InstalledVersion must be set before this is shown; a null version interpolates as an
		/// empty string.
		/// </summary>
		public string BigCaption => $@"Version {InstalledVersion} was detected on this computer.";

		public string SmallCaption
		{
			get
			{
				// When the update is not supported, the offer to install is replaced by
				// instructions to uninstall by hand.
				if (UpdateNotSupported)
				{
					return "Due to the recent improvements, this version can not be updated by this installer. Please uninstall the existing version from 'Programs and Features' available in 'Control Panel' and then execute again this installer.";
				}

				return $@"Would you like to install version {App.AppVersion} ?";
			}
		}

		public string InstalledVersion { get; set; }

		internal bool UpdateNotSupported { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Each stage runs only while HasErrors is false, so the first failure skips the rest, but
		/// UpdateVersion still runs and the final 100 report then does nothing.
		/// </summary>
		public void Action()
		{
			// All three file paths sit in the installation folder held in the shared setup data.
			var installationFolder = DataFactory.Get.SetupData.InstallationFolder;
			var isActivated = false;
			var serviceFile = Path.Combine(installationFolder, "wfcs.exe");
			var appFile = Path.Combine(installationFolder, "wfc.exe");
			var chmFile = Path.Combine(installationFolder, "wfc.chm");

			ReportProgress(30, "Closing existing instance...");
			// The service is started and given three seconds before the proxy below tries to
			// subscribe to it.
			App.ExecuteCmd("sc.exe", "start _wfcs");
			App.PauseForMilliSeconds(3 * 1000);

			var proxyClient = new ProxyClient {SetupBase = this};

			App.PauseForMilliSeconds(1 * 1000);

			try
			{
				// The activation status is read only when the old service file exists and the
				// subscription succeeds; otherwise isActivated stays false.
				if ((File.Exists(serviceFile)) && (proxyClient.Subscribe()))
				{
					App.PauseForMilliSeconds(1 * 1000);

					isActivated = proxyClient.GetActivationStatus();

					proxyClient.Unsubscribe();
				}
			}
			catch
			{
				// Setting HasErrors stops every later stage from running, and the -1 report moves
				// the wizard on.
				HasErrors = true;
				ReportProgress(-1, "Could not read the activation status from Windows Firewall Control service!");
			}

			if (!HasErrors)
			{
				// Every process named wfc except this installer's own process is ended before the
				// program file is deleted.
				foreach (var process in Process.GetProcessesByName("wfc").Where(process => process.Id != App.ProcessId))
				{
					process.Kill();
				}
			}

			if (!HasErrors)
			{
				ReportProgress(50, "Stopping Windows Firewall Control service...");

				try
				{
					// A stop request and a three-second wait come first; taskkill with /f then
					// ends the service process if it is still running.
					App.ExecuteCmd("sc.exe", "stop _wfcs");
					App.PauseForMilliSeconds(3 * 1000);

					App.ExecuteCmd("taskkill.exe", @"/f /im wfcs.exe");
					App.PauseForMilliSeconds(1 * 1000);
				}
				catch (Exception e)
				{
					HasErrors = true;
					ReportProgress(-1, $@"{DateTime.Now} - Could not stop Windows Firewall Control Service!{"\n"}Exception: {e.Message}");
				}
			}

			if (!HasErrors)
			{
				try
				{
					ReportProgress(60, "Removing previous installation files...");

					// Each file is deleted only if it exists, so a missing file does not fail this
					// stage, but any delete exception does.
					if (File.Exists(appFile))
					{
						File.Delete(appFile);
						App.PauseForMilliSeconds(1 * 1000);
					}

					if (File.Exists(serviceFile))
					{
						File.Delete(serviceFile);
						App.PauseForMilliSeconds(1 * 1000);
					}

					if (File.Exists(chmFile))
					{
						File.Delete(chmFile);
						App.PauseForMilliSeconds(1 * 1000);
					}
				}
				catch
				{
					HasErrors = true;
					ReportProgress(-1, "Could not remove previous installation files!");
				}
			}

			if (!HasErrors)
			{
				ReportProgress(70, "Copying the files...");

				try
				{
					// Each packed resource is unpacked onto the path of the file that was just
					// removed.
					Expand.UncompressResource("wfc.rsx", appFile);
					Expand.UncompressResource("wfcs.rsx", serviceFile);
					Expand.UncompressResource("help.rsx", chmFile);

					App.PauseForMilliSeconds(2 * 1000);
				}
				catch
				{
					HasErrors = true;
					ReportProgress(-1, "Could not copy the files in the installation folder!");
				}
			}

			if (!HasErrors)
			{
				ReportProgress(90, "Starting Windows Firewall Control service...");

				// The service path is reset to the new service file, wrapped in quotes so a folder
				// with spaces still works.
				App.ExecuteCmd("sc.exe", $@"config _wfcs binPath= \""""{serviceFile}""\""");
				// Sets service recovery: the failure count resets after 3600 seconds, and the
				// first and second failures each restart the service after 60000 ms.
				App.ExecuteCmd("sc.exe", @"failure _wfcs reset= 3600 actions= restart/60000/restart/60000//");
				App.ExecuteCmd("sc.exe", "start _wfcs");

				App.PauseForMilliSeconds(4 * 1000);
			}

			if (!HasErrors)
			{
				try
				{
					ReportProgress(99, "Updating Windows Registry...");
					App.PauseForMilliSeconds(1 * 1000);

					// Size in KB from the tool's program file only, e.g. 524288 bytes gives 512;
					// integer division truncates.
					var fileSize = new FileInfo(appFile).Length / 1024;

					// CreateSubKey opens the uninstall key if it exists or creates it; the key
					// gets the new version and the size as a DWORD.
					using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Windows Firewall Control"))
					{
						if (key != null)
						{
							key.SetValue("DisplayVersion", App.AppVersion);
							key.SetValue("EstimatedSize", fileSize, RegistryValueKind.DWord);
						}
					}
				}
				catch
				{
					HasErrors = true;
					ReportProgress(-1, "Could not update Windows Registry!");
				}
			}

			if (!HasErrors)
			{
				try
				{
					// The link is looked for in the all-users Startup folder; only when it exists
					// is it replaced by a Run value that points at the new program file, in
					// quotes.
					var startMenuLink = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup)}\Windows Firewall Control.lnk";

					if (File.Exists(startMenuLink))
					{
						File.Delete(startMenuLink);

						using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
						{
							if (key != null)
							{
								key.SetValue("Windows Firewall Control", $"\"{appFile}\"", RegistryValueKind.String);
							}
						}
					}
				}
				catch
				{
					HasErrors = true;
					ReportProgress(-1, "Could not update Windows Registry!");
				}
			}

			UpdateVersion(isActivated);
			ReportProgress(100);
		}

		/// <summary>
		/// Reports through SetupBase with this step's failure and completion captions.
		/// </summary>
		internal override void ReportProgress(int percentage, string result = "") =>
			ReportProgress(percentage, result, "The update failed!", "Update completed successfully!");

		#endregion

		#region Private methods

		/// <summary>
		/// Writes only for an activated install: the installation id goes through Interop.GAC, is
		/// hashed, and is stored as the Activation Code value.
		/// </summary>
		private static void UpdateVersion(bool status)
		{
			if (status)
			{
				var name = Interop.ReadInstallationId();

				using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID\{WD2827D4-F8E0-B379-I229-D89D12E4642A}"))
				{
					if (key != null)
					{
						key.SetValue("Activation Code", SecureStringService.HashSecureString(Interop.GAC(name)));
					}
				}
			}
		}

		#endregion
	}
}
