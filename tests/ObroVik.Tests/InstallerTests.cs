/*
 * Runs installer programs in-process against registry keys and a temporary directory seeded per
 * test, then checks the keys, values and files they write and remove. The constructor redirects
 * Console.Error into a StringWriter so tests can look for reported exceptions. It also seeds three
 * base keys, so that the topmost key missing on a machine is recorded. Seed creates keys and
 * records what Dispose must delete, Value reads one value or null, and Run loads an assembly by
 * name and invokes its entry point while a timer closes any form it opens. Dispose restores the
 * error writer, deletes the recorded keys newest first and then removes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using OLEntryPoint = ObroVik.OL.EntryPoint;
using VSVersion = ObroVik.OL.VisualStudioVersion;

namespace ObroVik.Tests
{
	/// <summary>
	/// The installer programs (014 with 012's FileInstaller, and 011) run through their Main as
	/// the setup starts them, against registry keys seeded as Windows, Visual Studio and the core
	/// product would have them.
	/// </summary>
	public class InstallerTests : IDisposable
	{
		/// <summary>
		/// SeedCore joins these two into the key the installers look for under HKLM.
		/// </summary>
		const string CoreKey = @"Software\ObroVik\InstalledProducts\ObroVik 9 for Microsoft Office and .NET";
		const string Core = "ObroVik.MSO.2005, Version=10.2.4714.0, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
		const string Guid = "{ADE6F0D5-1005-406d-B0BF-F9879F000005}";
		/// <summary>
		/// These are the (hive, relative path) pairs of the topmost keys that Seed created; keys
		/// that already existed are never recorded.
		/// </summary>
		readonly List<KeyValuePair<RegistryKey, string>> created = new List<KeyValuePair<RegistryKey, string>>();
		/// <summary>
		/// The "N" format gives 32 hex digits without hyphens, so each instance gets its own
		/// directory.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "ObroVikInstallerTests" + System.Guid.NewGuid().ToString("N"));
		readonly StringWriter errors = new StringWriter();
		/// <summary>
		/// Field initializers run before the constructor body, so this captures the writer in place
		/// before SetError replaces it.
		/// </summary>
		readonly TextWriter oldError = Console.Error;

		public InstallerTests()
		{
			Directory.CreateDirectory(dir);
			Console.SetError(errors);
			// These base keys carry no values. They exist so that any missing level is created,
			// recorded and deleted again.
			Seed(Registry.CurrentUser, "Software");
			Seed(Registry.ClassesRoot, "CLSID");
			Seed(Registry.LocalMachine, @"Software\Microsoft\.NETFramework\AssemblyFolders");
		}

		public void Dispose()
		{
			Console.SetError(oldError);
			// Deleting in reverse removes later, possibly nested keys first. Passing false makes a
			// key that is already gone no error.
			for (int i = created.Count - 1; i >= 0; i--)
				created[i].Key.DeleteSubKeyTree(created[i].Value, false);
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Creates the key with its values; the first level that was missing is removed afterwards.
		/// </summary>
		void Seed(RegistryKey hive, string path, params string[] values)
		{
			// For example, with Software present and Software\A missing, seeding Software\A\B
			// records "Software\A" and stops. Deleting that key later takes B with it.
			string part = null;
			foreach (string name in path.Split('\\'))
			{
				part = part == null ? name : part + "\\" + name;
				// If every level already exists, nothing is recorded. Values written into existing
				// keys are then left in place after the test.
				using (RegistryKey key = hive.OpenSubKey(part))
					if (key == null) { created.Add(new KeyValuePair<RegistryKey, string>(hive, part)); break; }
			}
			using (RegistryKey key = hive.CreateSubKey(path))
				for (int i = 0; i < values.Length; i += 2) key.SetValue(values[i], values[i + 1]);
		}

		/// <summary>
		/// The result is null when the key is missing, and also when the key lacks the value, since
		/// GetValue returns null then.
		/// </summary>
		static object Value(RegistryKey hive, string path, string name)
		{
			using (RegistryKey key = hive.OpenSubKey(path))
				return key == null ? null : key.GetValue(name);
		}

		/// <summary>
		/// Runs a program's Main on this thread; a dialog it shows is answered from a timer and
		/// its caption and text are collected.
		/// </summary>
		static int Run(string assembly, List<string> dialogs, params string[] args)
		{
			// A Windows Forms timer ticks only while a message loop runs on this thread, such as
			// the loop of a modal dialog the program shows.
			using (Timer timer = new Timer())
			{
				timer.Interval = 200;
				timer.Tick += delegate
				{
					// The loop returns after the first form, because closing it changes OpenForms
					// while it is being enumerated. Another form is handled on the next tick.
					foreach (Form form in Application.OpenForms)
					{
						// Forms without a msgbox_text field are recorded with empty text.
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						dialogs.Add(form.Text + ": " + (text == null ? "" : text.GetValue(form)));
						form.Close();
						return;
					}
				};
				timer.Start();
				// The args array is wrapped in an object[] as Main's single parameter. The int
				// result is the program's exit code.
				return (int)Assembly.Load(assembly).EntryPoint.Invoke(null, new object[] { args });
			}
		}

		/// <summary>
		/// These wrappers throw the dialogs away; tests that check dialogs call Run themselves.
		/// </summary>
		static int OL(params string[] args) { return Run("ObroVik.OL", new List<string>(), args); }
		static int TC(params string[] args) { return Run("ObroVik.ToolbarControls", new List<string>(), args); }

		void SeedCore() { Seed(Registry.LocalMachine, CoreKey + "\\" + Core); }

		[Fact]
		public void ExtensionsInstallerRegistersAndUnregistersItsKeys()
		{
			SeedCore();
			Seed(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\14.0\Packages");
			Seed(Registry.LocalMachine, @"Software\Microsoft\VCSExpress\8.0\Packages");
			string bin = Path.Combine(dir, "Bin");
			string plugin = CoreKey + @"\Plugins\OBDELIX Extensions .NET for Microsoft Outlook";
			string package = @"Software\Microsoft\VisualStudio\14.0\Packages\" + Guid;
			string express = @"Software\Microsoft\VCSExpress\8.0\Packages\" + Guid;
			string folder = @"Software\Microsoft\.NETFramework\AssemblyFolders\ObroVikInstallerTests";

			// The install steps cover the Outlook forms command, two package registrations, an
			// assembly folder and the utilities server, each of which must exit 0.
			Assert.Equal(0, OL("ADXOLFM", "Install", "ADXMSOCommand", "2005", bin));
			Assert.Equal(0, OL("ANY", "Install", "RegisterPackage", "14", bin + "/1033/VelbeNiaUI.dll", Guid));
			Assert.Equal(0, OL("ANY", "Install", "RegisterPackage", "VCS2005EXPRESS", bin + "/UI.dll", Guid));
			Assert.Equal(0, OL("ANY", "Install", "AssemblyFolder", "2005", "ObroVikInstallerTests", bin));
			Assert.Equal(0, OL("ANY", "Install", "ADXOLUTILS", bin + "/ADXOLUtils.dll"));
			Assert.Equal(bin, Value(Registry.LocalMachine, plugin, "InstallDir"));
			// The plugin's Version carries the first three parts of the seeded core version
			// 10.2.4714.0, followed by " Trial".
			Assert.Equal("10.2.4714 Trial", Value(Registry.LocalMachine, plugin, "Version"));
			Assert.Equal("ObroVik.OL.OBDELIXOlFormsManager", Value(Registry.LocalMachine, plugin + @"\VS2005 Commands\Add Outlook Forms Manager", ""));
			Assert.Equal(bin + "/1033/VelbeNiaUI.dll", Value(Registry.LocalMachine, package, "InprocServer32"));
			Assert.Equal(bin + "/UI.dll", Value(Registry.LocalMachine, express, "InprocServer32"));
			Assert.Equal(bin, Value(Registry.LocalMachine, folder, ""));
			Assert.Equal("{2ED3D537-18B3-4329-97EC-4711C007069D}", Value(Registry.ClassesRoot, @"ADXOLUtils.VelbeNiaGenerator\CLSID", ""));
			Assert.Equal(bin + "/ADXOLUtils.dll", Value(Registry.ClassesRoot, @"CLSID\{2ED3D537-18B3-4329-97EC-4711C007069D}\InprocServer32", ""));

			// Uninstall takes the same task names, some of them with fewer arguments than the
			// install step.
			Assert.Equal(0, OL("ADXOLFM", "UnInstall", "ADXMSOCommand", "2005"));
			Assert.Equal(0, OL("ANY", "UnInstall", "RegisterPackage", "14", bin + "/1033/VelbeNiaUI.dll", Guid));
			Assert.Equal(0, OL("ANY", "UnInstall", "RegisterPackage", "VCS2005EXPRESS", bin + "/UI.dll", Guid));
			Assert.Equal(0, OL("ANY", "UnInstall", "AssemblyFolder", "2005", "ObroVikInstallerTests", bin));
			Assert.Equal(0, OL("ADXOLFM", "UnInstall", "ADXOLUTILS", bin + "/ADXOLUtils.dll"));
			// Only this product's plugin goes; the core product's key, not empty, stays.
			Assert.Null(Registry.LocalMachine.OpenSubKey(CoreKey + @"\Plugins"));
			// The core key seeded before the run must survive the uninstall of the plugin.
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(CoreKey + "\\" + Core));
			Assert.Null(Registry.LocalMachine.OpenSubKey(package));
			Assert.Null(Registry.LocalMachine.OpenSubKey(express));
			Assert.Null(Registry.LocalMachine.OpenSubKey(folder));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("ADXOLUtils.VelbeNiaGenerator"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey(@"CLSID\{2ED3D537-18B3-4329-97EC-4711C007069D}"));
		}

		[Fact]
		public void ExtensionsInstallerRemovesTheCommandItAddedForVisualStudio17()
		{
			SeedCore();
			string bin = Path.Combine(dir, "Bin");
			string plugin = CoreKey + @"\Plugins\OBDELIX Extensions .NET for Microsoft Outlook";
			List<string> dialogs = new List<string>();
			// Both runs share one dialogs list, so the final Empty shows that neither step showed
			// a dialog.
			Assert.Equal(0, Run("ObroVik.OL", dialogs, "ADXOLFM", "Install", "ADXMSOCommand", "17", bin));
			Assert.Equal(bin, Value(Registry.LocalMachine, plugin, "InstallDir"));
			Assert.Equal(0, Run("ObroVik.OL", dialogs, "ADXOLFM", "UnInstall", "ADXMSOCommand", "17"));
			Assert.Null(Registry.LocalMachine.OpenSubKey(plugin));
			Assert.Empty(dialogs);
		}

		[Fact]
		public void WizardsLandInTheFoldersVisualStudioNamesAndGoOnUninstall()
		{
			string cs = Path.Combine(dir, "VS14/VC#/CSharpProjectItems"), vb = Path.Combine(dir, "VS14/VB/VBProjectItems");
			// The two ItemTemplatesDir values point the wizards at folders under the temporary
			// directory.
			Seed(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\14.0\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "ItemTemplatesDir", cs);
			Seed(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\14.0\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", "ItemTemplatesDir", vb);

			Assert.Equal(0, OL("ADXWDFM", "Install", "Wizards", "14", Guid, "ADXOL2005.NewFolderFormWizard"));
			// ReadAllLines returns four lines, the last of them empty, so the file ends with a
			// blank line.
			Assert.Equal(new[] { "VSWIZARD 7.0", "Wizard=ADXOL2005.NewFolderFormWizard", "PARAM=WIZARD_NAME = ADXXWDFORM", "" },
				File.ReadAllLines(Path.Combine(cs, "ObroVik Items/ADXWDNewOBDELIXWordTaskPane.vsz")));
			// The .vsdir line is '|'-separated and carries the package Guid passed on the command
			// line.
			Assert.Equal("..\\ADXWDNewOBDELIXWordTaskPane.vsz|0|OBDELIX Word Task Pane|10|An Advanced Word Task Pane|" + Guid + "|303|0|OBDELIXWordTaskPane.vb",
				File.ReadAllLines(Path.Combine(vb, "ObroVik Items/Word/ADXWDNewOBDELIXWordTaskPane.vsdir"))[0]);
			Assert.StartsWith("ADXWDNewOBDELIXWordTaskPane.vsz|", File.ReadAllLines(Path.Combine(cs, "ObroVik Items/ADXWDItems.vsdir"))[0]);

			// Uninstall needs only the version and removes the items folder under both language
			// folders.
			Assert.Equal(0, OL("ADXWDFM", "UnInstall", "Wizards", "14"));
			Assert.False(Directory.Exists(Path.Combine(cs, "ObroVik Items")));
			Assert.False(Directory.Exists(Path.Combine(vb, "ObroVik Items")));
		}

		[Fact]
		public void VersionCheckPassesAnInstalledCoreAndStopsTheSetupOnAnOlderOne()
		{
			SeedCore();
			// A passing check removes this HKCU key.
			Seed(Registry.CurrentUser, @"Software\Pelnonia\OBDELIX2_OL_NET");
			List<string> dialogs = new List<string>();
			Assert.Equal(0, Run("ObroVik.OL", dialogs, "ADXOLFM", "Install", "CheckADXMSOVersion", "2005", "10.2.4714.0"));
			Assert.Empty(dialogs);
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Pelnonia\OBDELIX2_OL_NET"));
			Assert.Equal(1, Run("ObroVik.OL", dialogs, "ADXOLFM", "Install", "CheckADXMSOVersion", "2005", "10.3.0.0"));
			Assert.Equal(new[] { "ObroVik .NET Extensions: OBDELIX Extensions requires ObroVik .NET version 10.3.0.0 or higher installed." }, dialogs);
		}

		[Fact]
		public void DeleteFileAndDeleteDirRemoveOnlyWhatTheGuardAllows()
		{
			// The other folder sits directly in the temp directory under a bare GUID name, outside
			// the test's own directory.
			string file = Path.Combine(dir, "Encrypt.exe"), ours = Path.Combine(dir, "QDemo"), other = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
			File.WriteAllText(file, "");
			Directory.CreateDirectory(Path.Combine(ours, "Sub"));
			Directory.CreateDirectory(other);
			Assert.Equal(0, OL("ANY", "Install", "DeleteFile", file));
			Assert.Equal(0, OL("ANY", "UnInstall", "DeleteDir", ours));
			Assert.Equal(0, OL("ANY", "UnInstall", "DeleteDir", other));
			Assert.False(File.Exists(file));
			Assert.False(Directory.Exists(ours));
			// A folder whose path does not name the product is left alone.
			Assert.True(Directory.Exists(other));
			// The folder the guard left must be removed by hand, since Dispose only deletes dir.
			Directory.Delete(other);
		}

		[Fact]
		public void AMissingArgumentAndAMissingPayloadAreReportedAndTheSetupGoesOn()
		{
			// Wizards without its remaining arguments still exits 0; the exception only reaches
			// Console.Error.
			Assert.Equal(0, OL("ADXOLFM", "Install", "Wizards"));
			Assert.Contains("System.IndexOutOfRangeException", errors.ToString());
			// Macros Install stops at the first payload it has to unpack, before writing anything.
			Assert.Equal(0, OL("Macros", "Install"));
			Assert.Contains("MissingManifestResourceException", errors.ToString());
			// This error is reported under the toolbar installer's name.
			Assert.Equal(0, TC("ANY", "UnInstall", "DeleteFile"));
			Assert.Contains("Toolbar Controls Installer", errors.ToString());
		}

		[Fact]
		public void VisualStudioFlagsFollowArgumentPositionsAndTheExpressKeys()
		{
			Seed(Registry.LocalMachine, @"Software\Microsoft\WDExpress\12.0");
			// VisualStudioVersion is static, so it is reset before and after the test to keep
			// other tests unaffected.
			OLEntryPoint.VisualStudioVersion = VSVersion.vUnknown;
			// The entries after the first two are read by position. Together with the seeded
			// express key, they give the five flags expected below.
			OLEntryPoint.SetInstallVisualStudioVersion(new[] { "Macros", "Install", "1", "0", "1", "message", "0", "0", "1" });
			Assert.Equal(VSVersion.v2010 | VSVersion.v12 | VSVersion.vVCSExpress12 | VSVersion.vVBExpress12 | VSVersion.v17, OLEntryPoint.VisualStudioVersion);
			OLEntryPoint.SetUnInstallVisualStudioVersion();
			// The uninstall setting has to accept the mask v11 | v14 | v16.
			Assert.True(ObroVik.OL.Macroses.CheckVSVersion(VSVersion.v11 | VSVersion.v14 | VSVersion.v16));
			OLEntryPoint.VisualStudioVersion = VSVersion.vUnknown;
		}

		[Fact]
		public void ToolbarControlsInstallerRegistersAndUnregistersItsKeys()
		{
			// This core version differs from the one in CoreKey, and the command key nests the OL
			// assembly's name beneath it.
			string core = "ObroVik.MSO.2005, Version=2.6.1760.1, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
			string command = @"Software\ObroVik\InstalledProducts\" + core + @"\ObroVik.OL.2005, Version=1.1.897.1, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8\Commands\Add Outlook Forms Manager";
			Seed(Registry.LocalMachine, @"Software\Pelnonia\InstalledProducts\" + core);
			Seed(Registry.LocalMachine, @"Software\ObroVik\InstalledProducts\" + core);
			Seed(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\8.0\Packages");
			// RootDir points the third key at the temporary directory.
			Seed(Registry.LocalMachine, @"Software\Borland\BDS\3.0", "RootDir", dir);
			// RemoveRegistryKeys has to remove the whole HKCU parent key seeded here, as the
			// assertion after it checks.
			Seed(Registry.CurrentUser, @"Software\Pelnonia\OBDELIXExtNETFull");
			Seed(Registry.CurrentUser, @"Software\Borland");
			string wizard = Path.Combine(dir, "Bin/ObroVik.ToolbarControls.Wizard.dll");
			string folder = @"Software\Borland\BDS\3.0\AssemblyFolders\Toolbar Controls for Microsoft Office";

			Assert.Equal(0, TC("ANY", "Install", "RemoveRegistryKeys"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Pelnonia"));
			Assert.Equal(0, TC("ADXOLFM", "Install", "ADXMSOCommand", "2005"));
			Assert.Equal(0, TC("ANY", "Install", "RegisterPackage", "2005", "UI.dll", Guid));
			Assert.Equal(0, TC("ANY", "Install", "AssemblyFolder", "2005", "ObroVikInstallerTests", dir));
			Assert.Equal(0, TC("ADXOLFM", "Install", "Wizards", "D9", wizard));
			Assert.Equal("ObroVik.OL.OBDELIXOlFormsManager", Value(Registry.LocalMachine, command, ""));
			Assert.Equal("UI.dll", Value(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\8.0\Packages\" + Guid, "InprocServer32"));
			Assert.Equal(dir, Value(Registry.LocalMachine, @"Software\Microsoft\.NETFramework\AssemblyFolders\ObroVikInstallerTests", ""));
			// The folder key receives the directory of the wizard path passed to Wizards, not the
			// path itself.
			Assert.Equal(Path.GetDirectoryName(wizard), Value(Registry.CurrentUser, folder, ""));

			Assert.Equal(0, TC("ADXOLFM", "UnInstall", "ADXMSOCommand", "2005"));
			Assert.Equal(0, TC("ANY", "UnInstall", "RegisterPackage", "2005", "UI.dll", Guid));
			Assert.Equal(0, TC("ANY", "UnInstall", "AssemblyFolder", "2005", "ObroVikInstallerTests", dir));
			Assert.Equal(0, TC("ADXOLFM", "UnInstall", "Wizards", "D9"));
			Assert.Null(Registry.LocalMachine.OpenSubKey(command));
			Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\VisualStudio\8.0\Packages\" + Guid));
			Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\.NETFramework\AssemblyFolders\ObroVikInstallerTests"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(folder));
		}

		[Fact]
		public void ToolbarWizardsNeedTheActivatedGeneratorAndWriteNothingWithoutIt()
		{
			string cs = Path.Combine(dir, "VS8/VC#/CSharpProjectItems");
			Seed(Registry.LocalMachine, @"Software\Microsoft\VisualStudio\8.0\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "ItemTemplatesDir", cs);
			// Without the activated generator, the exception is only reported and the exit code
			// stays 0.
			Assert.Equal(0, TC("ADXOLFM", "Install", "Wizards", "2005", "UI.dll"));
			Assert.Contains("System.NotImplementedException", errors.ToString());
			// The templates folder is never created, so nothing was written.
			Assert.False(Directory.Exists(cs));
		}
	}
}
