using System;
using System.IO;
using System.Reflection;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using WindowsFirewallControl.Common;
using WindowsFirewallControl.Factory;
using WindowsFirewallControl.Proxy;

namespace WindowsFirewallControl.Data
{
	/// <summary>
	/// Install step of the wizard, the twin of DataUpdate: runs the whole install in Action and
	/// routes every outcome through ReportProgress. Its options live in the shared SetupData.
	/// </summary>
	public class DataInstall : SetupBase
	{
		#region Properties

		public string InstallationFolder
		{
			get => DataFactory.Get.SetupData.InstallationFolder;
			set => DataFactory.Get.SetupData.InstallationFolder = value;
		}

		public bool CheckShortcuts
		{
			get => DataFactory.Get.SetupData.CheckShortcuts;
			set => DataFactory.Get.SetupData.CheckShortcuts = value;
		}

		public bool CheckAutoStart
		{
			get => DataFactory.Get.SetupData.CheckAutoStart;
			set => DataFactory.Get.SetupData.CheckAutoStart = value;
		}

		public bool CheckRecommend
		{
			get => DataFactory.Get.SetupData.CheckRecommend;
			set => DataFactory.Get.SetupData.CheckRecommend = value;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Each stage runs only while HasErrors is false, so the first failure skips the rest and
		/// the final 100 report then does nothing.
		/// </summary>
		public void Action()
		{
			var installationFolder = InstallationFolder;
			var serviceFile = Path.Combine(installationFolder, "wfcs.exe");
			var appFile = Path.Combine(installationFolder, "wfc.exe");
			var chmFile = Path.Combine(installationFolder, "wfc.chm");

			ReportProgress(10, "Creating the installation folder...");

			try
			{
				Directory.CreateDirectory(installationFolder);
			}
			catch (Exception e)
			{
				ReportProgress(-1, $@"Could not create the installation folder!{"\n"}Exception: {e.Message}");
			}

			if (!HasErrors)
			{
				ReportProgress(30, "Copying the files...");

				try
				{
					Expand.UncompressResource("wfc.rsx", appFile);
					Expand.UncompressResource("wfcs.rsx", serviceFile);
					Expand.UncompressResource("help.rsx", chmFile);

					App.PauseForMilliSeconds(2 * 1000);
				}
				catch
				{
					ReportProgress(-1, "Could not copy the files in the installation folder!");
				}
			}

			if (!HasErrors)
			{
				ReportProgress(50, "Starting Windows Firewall Control service...");

				try
				{
					App.ExecuteCmd("sc.exe", $@"create _wfcs binPath= \""""{serviceFile}""\"" start= auto");
					App.ExecuteCmd("sc.exe", @"failure _wfcs reset= 3600 actions= restart/60000/restart/60000//");
					App.ExecuteCmd("sc.exe", "start _wfcs");

					App.PauseForMilliSeconds(4 * 1000);
				}
				catch (Exception e)
				{
					ReportProgress(-1, $@"Could not start Windows Firewall Control Service!{"\n"}Exception: {e.Message}");
				}
			}

			if (!HasErrors && CheckRecommend)
			{
				ReportProgress(70, "Creating recommended rules...");

				// The proxy reports each failed rule on the progress status and the rest still go.
				var proxyClient = new ProxyClient {SetupBase = this};

				try
				{
					if (proxyClient.Subscribe())
					{
						new DefaultRules().CreateRecommendedRules(proxyClient, appFile);
						proxyClient.Unsubscribe();
					}
					else
					{
						ReportProgress(-1, "Could not connect to Windows Firewall Control service!");
					}
				}
				catch
				{
					ReportProgress(-1, "Could not create the recommended rules!");
				}
			}

			if (!HasErrors && CheckShortcuts)
			{
				ReportProgress(80, "Creating shortcuts...");

				try
				{
					CreateShortcut(Environment.SpecialFolder.CommonPrograms, appFile);
					CreateShortcut(Environment.SpecialFolder.CommonDesktopDirectory, appFile);
				}
				catch
				{
					ReportProgress(-1, "Could not create the shortcuts!");
				}
			}

			if (!HasErrors)
			{
				try
				{
					ReportProgress(99, "Updating Windows Registry...");

					if (CheckAutoStart)
					{
						using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
						{
							key?.SetValue("Windows Firewall Control", $"\"{appFile}\"", RegistryValueKind.String);
						}
					}

					// Size in KB of the tool's program file, as DataUpdate records it.
					var fileSize = new FileInfo(appFile).Length / 1024;

					using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Windows Firewall Control"))
					{
						if (key != null)
						{
							key.SetValue("DisplayName", App.AppName);
							key.SetValue("DisplayVersion", App.AppVersion);
							key.SetValue("InstallationPath", appFile);
							key.SetValue("EstimatedSize", fileSize, RegistryValueKind.DWord);
						}
					}
				}
				catch
				{
					ReportProgress(-1, "Could not update Windows Registry!");
				}
			}

			ReportProgress(100);
		}

		/// <summary>
		/// Reports through SetupBase with this step's failure and completion captions.
		/// </summary>
		internal override void ReportProgress(int percentage, string result = "") =>
			ReportProgress(percentage, result, "The installation failed!", "Installation completed successfully!");

		#endregion

		#region Private methods

		/// <summary>
		/// Writes "Windows Firewall Control.lnk" to the given folder through the shell's shortcut object.
		/// </summary>
		private static void CreateShortcut(Environment.SpecialFolder folder, string targetPath)
		{
			var shellType = Type.GetTypeFromProgID("WScript.Shell");
			var shell = Activator.CreateInstance(shellType);
			var linkPath = Path.Combine(Environment.GetFolderPath(folder), $"{App.AppName}.lnk");
			var shortcut = (IWshShortcut)shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] {linkPath});

			shortcut.TargetPath = targetPath;
			shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
			shortcut.Description = App.AppName;
			shortcut.Save();
		}

		#endregion
	}
}
