/*
 * Installs and removes an add-in wizard package for the development environments registered on the
 * machine, driven by the events of an Installer. After install, a COM helper created from a ProgID
 * checks activation and supplies the text of every .vsz and .vsdir file; that text is adapted per
 * language folder and written into each selected version's item and project template folders. The
 * product assemblies are then registered for COM and the assembly cache, and the bin folder is
 * published under each framework version's existing AssemblyFoldersEx key. Before uninstall or
 * rollback the user must close any running environment instance, and the assemblies are
 * unregistered; afterwards the template files, .vsdir entries, folder keys and product key are
 * removed. The install and uninstall steps take their paths from Context.Parameters
 * "Installation", "Bin" and "Project", rebuilding the bin folder with Path.Combine each time.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration.Install;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ObroVik.Wizard {
	/// <summary>
	/// RunInstaller(true) makes installer tools that scan this assembly, such as InstallUtil,
	/// create this class and raise its events; ComVisible(false) keeps this public, Guid-attributed
	/// class out of the COM registration that RegistrationServices would otherwise give it.
	/// </summary>
	[ToolboxItem(false)]
	[Guid("C6F22A52-B77A-4a92-B8C4-E9EBB9D5D666")]
	[RunInstaller(true)]
	[ComVisible(false)]
	public class OBDELIXWizardInstaller : Installer {

		/// <summary>
		/// Relative path, from the install folder, of the wizard UI assembly.
		/// </summary>
		private const string resSubDir = @"Bin\1033\ObroVik.WizardUI.dll";
		/// <summary>
		/// Designer-style container, created in InitializeComponent.
		/// </summary>
		private Container components = null;
		/// <summary>
		/// oleaut32 entry point that AssemblyRegistration uses to record an exported type library;
		/// PreserveSig = false turns a failing HRESULT into a thrown exception, so a registration
		/// failure reaches the caller's catch and DoErrorQuestion.
		/// </summary>
		[DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		private static extern void RegisterTypeLib(System.Runtime.InteropServices.ComTypes.ITypeLib ptlib, [MarshalAs(UnmanagedType.LPWStr)] string szFullPath, [MarshalAs(UnmanagedType.LPWStr)] string szHelpDir);
		private System.Globalization.CultureInfo wizardLocalization = System.Globalization.CultureInfo.InvariantCulture;

		/// <summary>
		/// All work runs from these handlers: the Installer base raises BeforeInstall/AfterInstall
		/// around Install, BeforeUninstall/AfterUninstall around Uninstall,
		/// BeforeRollback/AfterRollback around Rollback, and Committed after Commit.
		/// </summary>
		public OBDELIXWizardInstaller() : base() {
			InitializeComponent();
			this.BeforeInstall += new InstallEventHandler(this.Installer_BeforeInstall);
			this.AfterInstall += new InstallEventHandler(this.Installer_AfterInstall);
			this.Committed += new InstallEventHandler(this.Installer_Committed);
			this.BeforeUninstall += new InstallEventHandler(this.Installer_BeforeUninstall);
			this.AfterUninstall += new InstallEventHandler(this.Installer_AfterUninstall);
			this.BeforeRollback += new InstallEventHandler(this.Installer_BeforeRollback);
			this.AfterRollback += new InstallEventHandler(this.Installer_AfterRollback);
		}

		private void InitializeComponent() {
			this.components = new Container();
		}

		#region protected void Installer.On***

		/// <summary>
		/// Runs after the base uninstall: Uninstall removes the template files and framework folder
		/// keys, then the product key tree goes, which holds the VS2005 value from AfterInstall and
		/// the per-assembly subkeys from AssemblyRegistration.
		/// </summary>
		private void Installer_AfterUninstall(object sender, InstallEventArgs e) {
			Uninstall();

			// The key is opened writable because DeleteSubKeyTree needs it; when CurrentKey is
			// null the delete is skipped.
			using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\", true)) {
				if (aKey.CurrentKey != null) {
					try {
						// Any failure, such as the subkey being absent, is swallowed so the
						// uninstall still completes.
						aKey.CurrentKey.DeleteSubKeyTree("ObroVik 2009 for .NET");
					}
					catch {
					}
				}
			}
		}

		/// <summary>
		/// Nothing runs on commit; all install work is done in AfterInstall.
		/// </summary>
		private void Installer_Committed(object sender, InstallEventArgs e) {
		}

		/// <summary>
		/// Rollback repeats the after-uninstall cleanup whatever point the install reached;
		/// DeleteFile and DeleteDirectory skip paths that don't exist, so files never written cause
		/// no error.
		/// </summary>
		private void Installer_AfterRollback(object sender, InstallEventArgs e) {
			Uninstall();

			using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\", true)) {
				if (aKey.CurrentKey != null) {
					try {
						aKey.CurrentKey.DeleteSubKeyTree("ObroVik 2009 for .NET");
					}
					catch {
					}
				}
			}
		}

		/// <summary>
		/// No work before install; the activation check happens in AfterInstall.
		/// </summary>
		private void Installer_BeforeInstall(object sender, InstallEventArgs e) {
		}

		/// <summary>
		/// Shows a Stop box with Yes and No. Yes returns, so the caller moves on to its next step;
		/// No throws a plain Exception with the original message, which leaves AfterInstall and
		/// fails the install. Example: message "Access denied." is shown as "Access denied. Click
		/// 'Yes' to continue.".
		/// </summary>
		private void DoErrorQuestion(string message, string source) {
			if (MessageBox.Show(message + " Click 'Yes' to continue.", source,
				MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.No) {
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Waits until no running environment instance of the two probed versions is found or the
		/// user cancels, then unregisters the assemblies. Each unregistration has its own try, so
		/// one failure shows a message box and the rest still run.
		/// </summary>
		private void Installer_BeforeUninstall(object sender, InstallEventArgs e) {
			//
			string traveling = this.Context.Parameters["Installation"];
			// With Installation "C:\P" and Bin "Bin" this is "C:\P\Bin"; a rooted Bin value
			// replaces Installation entirely. Paths below are built from it by concatenating a
			// backslash and the file name.
			string assembliesDir = Path.Combine(traveling, this.Context.Parameters["Bin"]);

			bool vsRunning;
			// vsRunning is set false only when an instance was found, so the loop repeats after
			// each Retry and ends on the first pass that finds none.
			do {
				vsRunning = true;
				object vsObject = null;
				// VS 2003
				try {
					// GetActiveObject looks the ProgID up in the running object table and throws
					// when no instance is registered there, hence the empty catch.
					vsObject = Marshal.GetActiveObject("VisualStudio.DTE.7.1");
				}
				catch {
				}
				// VS 2005
				if (vsObject == null) {
					try {
						// The 8.0 ProgID is tried only when no 7.1 instance answered.
						vsObject = Marshal.GetActiveObject("VisualStudio.DTE.8.0");
					}
					catch {
					}
				}
				// The reference from GetActiveObject is released before the dialog, so this check
				// holds no instance open while the user closes the application.
				if (vsObject != null) {
					vsRunning = false;
					Marshal.ReleaseComObject(vsObject);
					if (MessageBox.Show("You have Visual Studio .NET running at the moment. Please close the application.", "ObroVik .NET",
						MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) {
						// Cancel throws out of the handler and aborts the uninstall; Retry loops
						// to probe again.
						throw new ApplicationException("The uninstallation process has been canceled.");
					}
				}
			}
			while (!vsRunning);
			//
			try {
				// The four library assemblies go through AssemblyUninstall with true; the wizard
				// assembly, registered in WizardRegistration with SetCodeBase and no cache
				// install, goes through WizardUninstall instead.
				OBDELIXUninstaller.AssemblyUninstall(assembliesDir + @"\ObroVik.Design.2005.dll", true);
			}
			catch (Exception ex1) {
				MessageBox.Show(ex1.Message, ex1.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			//
			try {
				OBDELIXUninstaller.AssemblyUninstall(assembliesDir + @"\ObroVik.MSO.2005.dll", true);
			}
			catch (Exception ex1) {
				MessageBox.Show(ex1.Message, ex1.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			try {
				OBDELIXUninstaller.AssemblyUninstall(assembliesDir + @"\ObroVik.RTD.2005.dll", true);
			}
			catch (Exception ex1) {
				MessageBox.Show(ex1.Message, ex1.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			try {
				OBDELIXUninstaller.AssemblyUninstall(assembliesDir + @"\ObroVik.SmartTag.2005.dll", true);
			}
			catch (Exception ex1) {
				MessageBox.Show(ex1.Message, ex1.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			try {
				OBDELIXUninstaller.WizardUninstall(assembliesDir + @"\ObroVik.Wizard.dll");
			}
			catch (Exception ex1) {
				MessageBox.Show(ex1.Message, ex1.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			//
			if (System.IO.Directory.Exists(assembliesDir)) {
				// ObroVik.Design.2005.dll and ObroVik.Wizard.dll are unregistered above but not
				// deleted here.
				this.DeleteFile(assembliesDir + @"\ObroVik.MSO.2005.dll");
				this.DeleteFile(assembliesDir + @"\ObroVik.RTD.2005.dll");
				this.DeleteFile(assembliesDir + @"\ObroVik.SmartTag.2005.dll");
			}

			// The Help2 folder is reached from the bin folder with "..\": for bin "C:\P\Bin" it is
			// "C:\P\Docs\Help2", and only the log file there is removed.
			if (System.IO.Directory.Exists(assembliesDir + @"\..\Docs\Help2")) {
				this.DeleteFile(assembliesDir + @"\..\Docs\Help2\H2Reg_Log.txt");
			}
		}

		/// <summary>
		/// Rollback unregisters the assemblies exactly as an uninstall would, including the prompt
		/// to close running instances.
		/// </summary>
		private void Installer_BeforeRollback(object sender, InstallEventArgs e) {
			Installer_BeforeUninstall(sender, e);
		}

		/// <summary>
		/// Runs after the base install. The activation check comes first and throws before any file
		/// or key is written; template files follow, the COM helper is released, and only then are
		/// the assemblies registered and the bin folder published. An exception left unhandled
		/// here, including one thrown by DoErrorQuestion or RenderFile, fails the install.
		/// </summary>
		private void Installer_AfterInstall(object sender, InstallEventArgs e) {
			//
			string traveling = this.Context.Parameters["Installation"];
			string assembliesDir = Path.Combine(traveling, this.Context.Parameters["Bin"]);
			// Project holds ';'-separated entries, each split on ':' into fields; every underscore
			// becomes a space first, so "My_Addin.vsz" becomes "My Addin.vsz".
			string userProject = this.Context.Parameters["Project"].Replace("_", " ");
			//
			object vsDTEObj = null;
			// GetTypeFromProgID with throwOnError true throws when the ProgID is not registered,
			// which fails the install before anything is written. The created object answers
			// IsRegistered, GetItemData and GetProjectData through late-bound InvokeMember calls.
			Type vsDTEObjType = Type.GetTypeFromProgID("OBDELIXUtils.WizardGenerator", true);
			vsDTEObj = Activator.CreateInstance(vsDTEObjType);
			// The result is converted with Convert.ToInt32; only the value 2 stops the install,
			// any other value lets it continue.
			if (Convert.ToInt32(vsDTEObj.GetType().InvokeMember("IsRegistered",
				BindingFlags.InvokeMethod, null, vsDTEObj, null)) == 2) {
				MessageBox.Show("ObroVik library is not activated!", "ObroVik .NET",
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				throw new Exception("ObroVik library is not activated!");
			}

			// The product key gets VS2005 = 1 when CurrentKey is available; AfterUninstall and
			// AfterRollback delete this whole tree.
			using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.CreateKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\")) {
				if (aKey.CurrentKey != null) {
					aKey.CurrentKey.SetValue("VS2005", 1);
				}
			}

			// vsVersions collects the versions whose VStudio parameter compares equal to "1",
			// joined with ';' in fixed ascending order and with no leading separator. Example:
			// VStudio7.1 = "1" and VStudio9.0 = "1" give "7.1;9.0".
			string vsVersions = string.Empty;

			//VS2002
			if (NativeMethods.CompareOBDELIXStrings(this.Context.Parameters["VStudio7.0"], "1")) {
				vsVersions += "7.0";
			}

			//VS2003
			if (NativeMethods.CompareOBDELIXStrings(this.Context.Parameters["VStudio7.1"], "1")) {
				if (vsVersions != String.Empty) {
					vsVersions += ";";
				}
				vsVersions += "7.1";
			}

			//VS2005
			if (NativeMethods.CompareOBDELIXStrings(this.Context.Parameters["VStudio8.0"], "1")) {
				if (vsVersions != String.Empty) {
					vsVersions += ";";
				}
				vsVersions += "8.0";
			}

			//VS2008
			if (NativeMethods.CompareOBDELIXStrings(this.Context.Parameters["VStudio9.0"], "1")) {
				if (vsVersions != String.Empty) {
					vsVersions += ";";
				}
				vsVersions += "9.0";
			}

			//VS2010
			if (NativeMethods.CompareOBDELIXStrings(this.Context.Parameters["VStudio10.0"], "1")) {
				if (vsVersions != String.Empty) {
					vsVersions += ";";
				}
				vsVersions += "10.0";
			}

			// A selected version without a non-empty InstallDir in the registry fails
			// CheckInstalledVSVersion and gets no files at all.
			if (vsVersions != String.Empty) {
				string v = vsVersions;
				string[] vsVersion = v.Split(new char[] { ';' });
				for (int i = 0; i < vsVersion.Length; i++) {
					string installDir = "";
					string sVSVersion = vsVersion[i];
					// installDir comes back from this version's registry key and is used for the
					// project templates at the end of the iteration.
					if (this.CheckInstalledVSVersion(sVSVersion, out installDir)) {
						// Each language's ItemTemplatesDir comes from its own project-type key
						// under the version; an empty path, from a missing key or value, skips
						// that language's block.
						string vcSharpItemsTemplatesDir = this.GetVCShartItemsTemplatesPath(sVSVersion);
						string vbasicItemsTemplatesDir = this.GetVBItemsTemplatesPath(sVSVersion);
						string vcppItemsTemplatesDir = this.GetVCItemsTemplatesPath(sVSVersion);
						string vjsharpItemsTemplatesDir = this.GetVJShartItemsTemplatesPath(sVSVersion);
						string chromeItemsTemplatesDir = this.GetChromeItemsTemplatesPath(sVSVersion);

						// The wizard GUID is the package GUID with one added to byte 15 of
						// ToByteArray, the last byte of the last group in the string form, so a
						// GUID ending in ...3A yields one ending in ...3B; a final byte of FF
						// wraps to 00 in the default unchecked context.
						Guid guid = GuidList.guidOBDELIXPackagePkg;
						byte[] b = guid.ToByteArray();
						b[15]++;
						Guid vsWizard = new Guid(b);

						// Each language folder follows the same rule. The .vsz files are written
						// exactly as GetItemData returns them. The .vsdir files get %SAFE_EXT% set
						// to the language's extension, relative paths cut by one level per folder
						// depth, "OBDELIX " removed, and %RESOURCES% set to the braced upper-case
						// wizard GUID. An empty result skips that file.
						if (vcSharpItemsTemplatesDir != String.Empty) {
							// GetItemData(n, 0) supplies .vsz text here; RenderFile with empty
							// placeholder arrays writes it unchanged except that each ';' starts a
							// new line. These folders request items 0, 1, 2, 7, 16, 17, 18, 19 and
							// 20.
							string data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "AddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 2, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 7, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 16, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "ClickOnceModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 17, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "XLLModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 18, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 19, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "RTDServerModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 20, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "SmartTagModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							// Replacement order for each .vsdir: %SAFE_EXT% first, then path
							// trimming, then "OBDELIX " removal; %RESOURCES% is replaced last,
							// inside RenderFile.
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 3, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cs");
								// OBDELIXItems.vsdir sits in the template folder itself, so every
								// "..\" goes: "..\..\Foo.vsz" becomes "Foo.vsz".
								data = data.Replace(@"..\", string.Empty);
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, "OBDELIXItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							// Replace scans left to right without rescanning its output, so a
							// deeper "..\..\..\Foo.vsz" also loses exactly one level here and
							// becomes "..\..\Foo.vsz".
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 4, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cs");
								// ObroVikItems.vsdir is one folder down, so "..\..\Foo.vsz"
								// becomes "..\Foo.vsz".
								data = data.Replace(@"..\..\", @"..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							// Modules.vsdir is two folders down, so "..\..\..\Foo.vsz" becomes
							// "..\..\Foo.vsz", while a two-level "..\..\" is left as it is.
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 5, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cs");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							// The UI.vsdir text comes from GetItemData(6, 0), with 0 as second
							// argument unlike the other .vsdir requests, and gets the same
							// trimming as Modules.vsdir.
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 6, 0 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cs");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcSharpItemsTemplatesDir, @"ObroVikItems\UI\UI.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

						}

						// Same files and transformations as the C# block, with "vb" as the
						// extension.
						if (vbasicItemsTemplatesDir != String.Empty) {
							string data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "AddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 2, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 7, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 16, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "ClickOnceModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 17, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "XLLModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 18, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 19, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "RTDServerModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 20, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "SmartTagModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 3, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "vb");
								data = data.Replace(@"..\", string.Empty);
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, "OBDELIXItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 4, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "vb");
								data = data.Replace(@"..\..\", @"..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 5, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "vb");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 6, 0 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "vb");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vbasicItemsTemplatesDir, @"ObroVikItems\UI\UI.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}
						}

						if (vcppItemsTemplatesDir != String.Empty) {
							// For version 7.0 the C++ files go to a sibling folder: Combine then
							// GetFullPath turns "X\Items\..\vcprojectitems" into
							// "X\vcprojectitems". Uninstall applies the same redirection, so it
							// deletes from the folder written to here.
							if (sVSVersion == "7.0") {
								vcppItemsTemplatesDir = Path.Combine(vcppItemsTemplatesDir, @"..\vcprojectitems");
								vcppItemsTemplatesDir = Path.GetFullPath(vcppItemsTemplatesDir);
							}

							string data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "AddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 2, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 7, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 16, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "ClickOnceModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 17, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "XLLModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 18, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 19, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "RTDServerModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 20, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "SmartTagModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 3, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cpp");
								data = data.Replace(@"..\", string.Empty);
								data = data.Replace("OBDELIX ", string.Empty);
								// Every "|70" in this .vsdir becomes "|100", wherever those four
								// characters occur in a line.
								data = data.Replace("|70", "|100");
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, "OBDELIXItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 4, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cpp");
								data = data.Replace(@"..\..\", @"..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 5, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cpp");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 6, 0 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "cpp");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vcppItemsTemplatesDir, @"ObroVikItems\UI\UI.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}
						}

						// Same files and transformations as the C# block, with "jsl" as the
						// extension.
						if (vjsharpItemsTemplatesDir != String.Empty) {
							string data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "AddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 2, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 7, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 16, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "ClickOnceModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 17, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "XLLModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 18, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 19, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "RTDServerModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 20, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "SmartTagModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 3, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "jsl");
								data = data.Replace(@"..\", string.Empty);
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, "OBDELIXItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 4, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "jsl");
								data = data.Replace(@"..\..\", @"..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 5, 1 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "jsl");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 6, 0 }));
							if (data != string.Empty) {
								data = data.Replace("%SAFE_EXT%", "jsl");
								data = data.Replace(@"..\..\..\", @"..\..\");
								data = data.Replace("OBDELIX ", string.Empty);
								this.RenderFile(data,
									System.IO.Path.Combine(vjsharpItemsTemplatesDir, @"ObroVikItems\UI\UI.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}
						}

						#region Chrome

						// This folder gets its own item set: items 8 and 10 through 14 add further
						// .vsz files, 16 and 18 are not requested, and its subfolder .vsdir files
						// come from items 6, 9 and 15 instead of a UI.vsdir.
						if (chromeItemsTemplatesDir != String.Empty) {
							string data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "AddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 2, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 7, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 8, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 10, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 11, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 12, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 13, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 14, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "WordDocumentModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 17, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "XLLModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 19, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "RTDServerModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 20, 0 }));
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "SmartTagModuleWiz.vsz"),
									new string[] { }, new string[] { });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 3, 1 }));
							// Here the Replace calls run before the empty check; Convert.ToString
							// of a null result gives "", which the calls leave empty, so the check
							// still skips writing.
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\", "");
							// Each number field between pipes is moved into the 1000 range, "|20|"
							// to "|1000|" up to "|160|" to "|1014|", one step per 10. Pipes on
							// both sides keep "|20|" from matching "|200|", "|10|" is left alone,
							// and no new value matches a later pattern, so the calls don't
							// cascade. Example: "x|30|y" becomes "x|1001|y".
							data = data.Replace("|20|", "|1000|");
							data = data.Replace("|30|", "|1001|");
							data = data.Replace("|40|", "|1002|");
							data = data.Replace("|50|", "|1003|");
							data = data.Replace("|60|", "|1004|");
							data = data.Replace("|70|", "|1005|");
							data = data.Replace("|80|", "|1006|");
							data = data.Replace("|90|", "|1007|");
							data = data.Replace("|100|", "|1008|");
							// This pattern also needs a following "A", so "|110|" before any other
							// character stays unchanged.
							data = data.Replace("|110|A", "|1009|A");
							data = data.Replace("|120|", "|1010|");
							data = data.Replace("|130|", "|1011|");
							data = data.Replace("|140|", "|1012|");
							data = data.Replace("|150|", "|1013|");
							data = data.Replace("|160|", "|1014|");

							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, "OBDELIXItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							// In this folder "OBDELIX " is kept.
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 4, 1 }));
							// Depth trimming follows the same rule as in the other folders: one
							// level dropped here, one level from three-level paths in the deeper
							// folders.
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\..\", @"..\");
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 5, 1 }));
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\..\..\", @"..\..\");
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							// The three subfolder .vsdir files sit at the same depth as
							// Modules.vsdir and get the same three-to-two-level trimming; their
							// texts come from items 6, 9 and 15.
							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 6, 0 }));
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\..\..\", @"..\..\");
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Outlook\Outlook.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 9, 0 }));
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\..\..\", @"..\..\");
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Excel\Excel.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}

							data = Convert.ToString(vsDTEObj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 15, 0 }));
							data = data.Replace("%SAFE_EXT%", "pas");
							data = data.Replace(@"..\..\..\", @"..\..\");
							if (data != string.Empty) {
								this.RenderFile(data,
									System.IO.Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Word\Word.vsdir"),
									new string[] { "%RESOURCES%" }, new string[] { NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B")) });
							}
						}
						#endregion

						// CheckInstalledVSVersion returning true already guarantees a non-empty
						// installDir in this branch.
						if (installDir != String.Empty) {

							string projectsTemplatesDir = Path.Combine(installDir, "Extensibility Projects");
							// The project template folder is "Extensibility Projects" under
							// InstallDir when that exists, else "SolutionTemplates"; if neither
							// exists no project entries are written.
							if (!Directory.Exists(projectsTemplatesDir)) {
								projectsTemplatesDir = Path.Combine(installDir, "SolutionTemplates");
							}

							if (Directory.Exists(projectsTemplatesDir)) {
								// Fields are read by position: [0] .vsz file name, [1]
								// comma-separated placeholders, [2] comma-separated files relative
								// to the install folder, [4] .vsdir path, [5] GUID placeholder,
								// [7] comma-separated criteria for lines to drop. An entry with
								// fewer than eight fields throws IndexOutOfRangeException and
								// fails the install.
								string[] projectsData = userProject.Split(new char[] { ';' });
								for (int j = 0; j < projectsData.Length; j++) {
									string[] proj = projectsData[j].Split(new char[] { ':' });
									// With Installation "C:\P" and field "Bin\A.dll,Bin\B.dll" the
									// values become "C:\P\Bin\A.dll" and "C:\P\Bin\B.dll".
									string[] iDefaultProjectJustFiles = proj[2].Split(new char[] { ',' });
									for (int k = 0; k < iDefaultProjectJustFiles.Length; k++) {
										iDefaultProjectJustFiles[k] = Path.Combine(traveling, iDefaultProjectJustFiles[k]);
									}

									// GetProjectData(0, j) and (1, j) return the .vsz and .vsdir
									// texts for the j-th entry, so the entry order in Project has
									// to match the helper's order.
									string templateVSZ =
										Convert.ToString(vsDTEObj.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 0, j }));
									string outFile = System.IO.Path.Combine(projectsTemplatesDir, proj[0]);
									string name = proj[1];

									// RenderFile replaces placeholder i with file path i for each
									// path; fewer placeholders than paths throws
									// IndexOutOfRangeException, while extra placeholders stay in
									// the text unreplaced.
									RenderFile(templateVSZ, outFile, name.Split(new char[] { ',' }), iDefaultProjectJustFiles);

									string templateVSDIR =
										Convert.ToString(vsDTEObj.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vsDTEObj, new object[] { 1, j }));
									string path = System.IO.Path.Combine(projectsTemplatesDir, proj[4]);
									name = proj[5];
									string res = NativeMethods.ToUpperOBDELIXString(vsWizard.ToString("B"));
									string requiredDirs = proj[7];

									// The .vsdir is merged rather than overwritten: existing lines
									// containing any criterion are dropped and the new text
									// appended, with the placeholder set to the braced upper-case
									// wizard GUID.
									EditVSDIR(templateVSDIR, path, name, res, requiredDirs.Split(new char[] { ',' }));

								}
							}
						}
					}
				}
			}

			// The COM reference is released once all template text has been fetched; the
			// registrations below don't use it.
			if (vsDTEObj != null) {
				System.Runtime.InteropServices.Marshal.ReleaseComObject(vsDTEObj);
			}
			// Registration order is the three library assemblies, then the design assembly, then
			// the wizard. A failure asks through DoErrorQuestion, so Yes moves on to the next
			// assembly and No fails the install with the remaining ones unregistered.
			try {
				AssemblyRegistration("ObroVik.MSO.2005");
			}
			catch (Exception ex1) {
				DoErrorQuestion(ex1.Message, ex1.Source);
			}
			try {
				AssemblyRegistration("ObroVik.RTD.2005");
			}
			catch (Exception ex1) {
				DoErrorQuestion(ex1.Message, ex1.Source);
			}
			try {
				AssemblyRegistration("ObroVik.SmartTag.2005");
			}
			catch (Exception ex1) {
				DoErrorQuestion(ex1.Message, ex1.Source);
			}
			try {
				AssemblyRegistration("ObroVik.Design.2005");
			}
			catch (Exception ex1) {
				DoErrorQuestion(ex1.Message, ex1.Source);
			}
			try {
				WizardRegistration("ObroVik.Wizard");
			}
			catch (Exception ex1) {
				DoErrorQuestion(ex1.Message, ex1.Source);
			}
			// Reached only when every registration succeeded or its failure was passed with Yes.
			RegisterAssemblyLocation(assembliesDir);
		}

		/// <summary>
		/// For every subkey of the framework key whose name starts with "v" or "V" (ignoreCase with
		/// the invariant culture), writes the bin folder as the default value of a subkey under
		/// AssemblyFoldersEx. AssemblyFoldersEx is opened, not created, so a version without it is
		/// skipped; a subkey named "Policy" is not examined at all.
		/// </summary>
		private void RegisterAssemblyLocation(string assembliesDir) {
			using (RegistryKey hKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework", false)) {
				if (null != hKey) {
					string[] vers = hKey.GetSubKeyNames();
					for (int i = 0; i < vers.Length; i++) {
						if (vers[i].StartsWith("v", true, CultureInfo.InvariantCulture)) {
							using (RegistryKey verkKey = hKey.OpenSubKey(vers[i], false)) {
								if (null != verkKey) {
									using (RegistryKey pKey = verkKey.OpenSubKey("AssemblyFoldersEx", true)) {
										if (null != pKey) {
											// CreateSubKey opens the subkey when it already
											// exists, so a reinstall overwrites the stored folder.
											using (RegistryKey cKey = pKey.CreateSubKey("ObroVik .NET")) {
												if (null != cKey) {
													cKey.SetValue(string.Empty, assembliesDir);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the same keys as RegisterAssemblyLocation; DeleteSubKey with throwOnMissingSubKey
		/// false passes over versions where the subkey was never created.
		/// </summary>
		private void UnregisterAssemblyLocation() {
			using (RegistryKey hKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework", false)) {
				if (null != hKey) {
					string[] vers = hKey.GetSubKeyNames();
					for (int i = 0; i < vers.Length; i++) {
						if (vers[i].StartsWith("v", true, CultureInfo.InvariantCulture)) {
							using (RegistryKey verkKey = hKey.OpenSubKey(vers[i], false)) {
								if (null != verkKey) {
									using (RegistryKey pKey = verkKey.OpenSubKey("AssemblyFoldersEx", true)) {
										if (null != pKey) {
											pKey.DeleteSubKey("ObroVik .NET", false);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Template removal covers only the versions GetInstalledVSVersions returns, which are
		/// those among "7.0" to "10.0" with an InstallDir.
		/// </summary>
		private void Uninstall() {
			// Needs the same Project string as the install, since the project template file names
			// are taken from it.
			string traveling = this.Context.Parameters["Installation"];
			string assembliesDir = Path.Combine(traveling, this.Context.Parameters["Bin"]);
			string userProject = this.Context.Parameters["Project"].Replace("_", " ");
			//
			string vsVersions = this.GetInstalledVSVersions();

			if (vsVersions != String.Empty) {
				string v = vsVersions;
				string[] vsVersion = v.Split(new char[] { ';' });
				for (int i = 0; i < vsVersion.Length; i++) {
					string installDir = "";
					string sVSVersion = vsVersion[i];
					if (this.CheckInstalledVSVersion(sVSVersion, out installDir)) {
						string vcSharpItemsTemplatesDir = this.GetVCShartItemsTemplatesPath(sVSVersion);
						string vbasicItemsTemplatesDir = this.GetVBItemsTemplatesPath(sVSVersion);
						string vcppItemsTemplatesDir = this.GetVCItemsTemplatesPath(sVSVersion);
						string vjsharpItemsTemplatesDir = this.GetVJShartItemsTemplatesPath(sVSVersion);
						string chromeItemsTemplatesDir = this.GetChromeItemsTemplatesPath(sVSVersion);

						if (vcSharpItemsTemplatesDir != String.Empty) {
							// The full list of .vsz names is deleted in every language folder,
							// including names written only to the chromeItemsTemplatesDir folder;
							// DeleteFile passes over files that aren't there.
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "AddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "WordDocumentModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "ClickOnceModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "XLLModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "RTDServerModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "SmartTagModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcSharpItemsTemplatesDir, "OBDELIXItems.vsdir"));
							// The recursive delete removes ObroVikItems with every .vsdir and
							// subfolder written under it.
							this.DeleteDirectory(Path.Combine(vcSharpItemsTemplatesDir, "ObroVikItems"), true);
						}

						if (vbasicItemsTemplatesDir != String.Empty) {
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "AddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "WordDocumentModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "ClickOnceModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "XLLModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "RTDServerModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "SmartTagModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vbasicItemsTemplatesDir, "OBDELIXItems.vsdir"));
							this.DeleteDirectory(Path.Combine(vbasicItemsTemplatesDir, "ObroVikItems"), true);
						}

						if (vcppItemsTemplatesDir != String.Empty) {

							// Same 7.0 redirection to vcprojectitems as on install, so deletion
							// targets the folder the files were written to.
							if (sVSVersion == "7.0") {
								vcppItemsTemplatesDir = Path.Combine(vcppItemsTemplatesDir, @"..\vcprojectitems");
								vcppItemsTemplatesDir = Path.GetFullPath(vcppItemsTemplatesDir);
							}

							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "AddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "WordDocumentModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "ClickOnceModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "XLLModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "RTDServerModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "SmartTagModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vcppItemsTemplatesDir, "OBDELIXItems.vsdir"));
							this.DeleteDirectory(Path.Combine(vcppItemsTemplatesDir, "ObroVikItems"), true);
						}

						if (vjsharpItemsTemplatesDir != String.Empty) {
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "AddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "WordDocumentModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "ClickOnceModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "XLLModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "RTDServerModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "SmartTagModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(vjsharpItemsTemplatesDir, "OBDELIXItems.vsdir"));
							this.DeleteDirectory(Path.Combine(vjsharpItemsTemplatesDir, "ObroVikItems"), true);
						}

						if (chromeItemsTemplatesDir != String.Empty) {
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "AddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "OutlookPropertyPageWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "ExcelAddinModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "ExcelSheetModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "WordDocumentModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "ClickOnceModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "XLLModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "RTDServerModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "SmartTagModuleWiz.vsz"));
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, "OBDELIXItems.vsdir"));
							// Subfolders are removed first, then the top .vsdir inside the items
							// folder, then the items folder itself with everything left in it.
							this.DeleteDirectory(Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Modules"), true);
							this.DeleteDirectory(Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Outlook"), true);
							this.DeleteDirectory(Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Excel"), true);
							this.DeleteDirectory(Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\Word"), true);
							this.DeleteFile(Path.Combine(chromeItemsTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"));
							this.DeleteDirectory(Path.Combine(chromeItemsTemplatesDir, "ObroVikItems"), true);
						}

						if (installDir != String.Empty) {

							// oldVS marks the SolutionTemplates layout, where the shared "Add-in
							// Projects.vsdir" is deleted whole instead of filtering lines out of a
							// per-entry .vsdir.
							bool oldVS = false;
							string projectsTemplatesDir = Path.Combine(installDir, "Extensibility Projects");
							if (!Directory.Exists(projectsTemplatesDir)) {
								oldVS = true;
								projectsTemplatesDir = Path.Combine(installDir, "SolutionTemplates");
							}

							if (Directory.Exists(projectsTemplatesDir)) {
								// Entries are split as on install, but here [0] and [1] are
								// deleted as files and, in the newer layout, [3] is the .vsdir
								// filtered with the comma-separated criteria in [2]. An entry with
								// fewer than four fields throws there, outside the try blocks.
								string[] pt = userProject.Split(new char[] { ';' });
								foreach (string s in pt) {
									string[] proj = s.Split(new char[] { ':' });
									try {
										// Each delete has its own try, so a locked file or a
										// missing [1] field doesn't stop the next step.
										if (File.Exists(Path.Combine(projectsTemplatesDir, proj[0]))) {
											File.Delete(Path.Combine(projectsTemplatesDir, proj[0]));
										}
									}
									catch { }
									try {
										if (File.Exists(Path.Combine(projectsTemplatesDir, proj[1]))) {
											File.Delete(Path.Combine(projectsTemplatesDir, proj[1]));
										}
									}
									catch { }
									if (!oldVS) {
										this.DeleteVSDIR(Path.Combine(projectsTemplatesDir, proj[3]), proj[2].Split(new char[] { ',' }));
									}
								}
								if (oldVS) {
									this.DeleteFile(Path.Combine(projectsTemplatesDir, "Add-in Projects.vsdir"));
								}
							}
						}
					}
				}
			}

			// Runs after the version loop regardless of how many versions were found.
			UnregisterAssemblyLocation();
		}

		/// <summary>
		/// Deletes only when the file exists and swallows any failure, so callers can list files
		/// that may never have been written.
		/// </summary>
		private void DeleteFile(string fileName) {
			if (File.Exists(fileName)) {
				try {
					File.Delete(fileName);
				}
				catch {
				}
			}
		}

		/// <summary>
		/// With force true the whole tree goes; with force false the folder goes only when it has
		/// no files directly in it, and the recursive delete then also removes its subfolders and
		/// their files. Errors are swallowed.
		/// </summary>
		private void DeleteDirectory(string dirPath, bool force) {
			if (Directory.Exists(dirPath)) {
				try {
					if (force) {
						Directory.Delete(dirPath, true);
					}
					else {
						if (Directory.GetFiles(dirPath).Length == 0) {
							Directory.Delete(dirPath, true);
						}
					}
				}
				catch {
				}
			}
		}

		/// <summary>
		/// Rewrites a .vsdir without the lines containing any criterion and without blank lines,
		/// through a temp file in the same folder that is copied over the original and then
		/// deleted. A missing file is left alone.
		/// </summary>
		private void DeleteVSDIR(string vsFile, string[] criteria) {

            if (File.Exists(vsFile))
            {
                // Example: "C:\T\Proj.vsdir" gives the temp file "C:\T\tmpProj.vsdir".
                string tmpFile = Path.GetDirectoryName(vsFile) + @"\tmp" + Path.GetFileName(vsFile);
                bool modified = false;
                using (FileStream vsFileStream = new FileStream(vsFile, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream tmpFileStream = new FileStream(tmpFile, FileMode.Create, FileAccess.Write))
                    {
                        string newFileData = string.Empty;
                        string line;
                        using (StreamReader srVSFile = new StreamReader(vsFileStream))
                        using (StreamWriter swVSFile = new StreamWriter(tmpFileStream))
                        {

                            vsFileStream.Seek(0, SeekOrigin.Begin);

                            // Peek returns -1 at the end of the stream.
                            while (srVSFile.Peek() > -1)
                            {
                                line = srVSFile.ReadLine();
                                bool toWrite = true;
                                foreach (string c in criteria)
                                {
                                    if (NativeMethods.IndexOfOBDELIXString(line, c) >= 0)
                                    {
                                        toWrite = false;
                                        break;
                                    }
                                }
                                // Kept lines are joined with NewLine only when more input follows,
                                // so the last kept line has no trailing break unless every line
                                // after it was filtered out.
                                if (toWrite && line.Trim() != string.Empty)
                                {
                                    newFileData += line;
                                    if (srVSFile.Peek() > -1)
                                    {
                                        newFileData += swVSFile.NewLine;
                                    }
                                }
                            }

                            // The result replaces the original, even when every line is
                            // filtered out and the file becomes empty.
                            swVSFile.Write(newFileData);
                            modified = true;
                        }
                    }
                }

                if (modified)
                {
                    // The copy runs after the using blocks have disposed both streams, so neither
                    // file is still open; overwrite true replaces the original.
                    System.IO.File.Copy(tmpFile, vsFile, true);
                    try
                    {
                        System.IO.File.Delete(tmpFile);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Writes data to newName, creating its folder, after replacing template[i] with value[i]
        /// in index order. Each ';' ends a line: "A;B" is written as the lines "A" and "B", and a
        /// trailing ';' adds an empty last line. FileMode.Create overwrites an existing file.
        /// Returns newName, or "" when data is empty and nothing is written.
        /// </summary>
        private string RenderFile(string data, string newName, string[] template, string[] value) {
			FileStream fs = null;
			StreamWriter sw = null;
			if (data != string.Empty) {
				// The loop is bounded by value.Length, so template needs at least that many
				// entries; text produced by one replacement can be matched by a later template.
				for (int i = 0; i < value.Length; i++) {
					data = data.Replace(template[i], value[i]);
				}
				if (!Directory.Exists(Path.GetDirectoryName(newName))) {
					Directory.CreateDirectory(Path.GetDirectoryName(newName));
				}
				// A failure to open the file throws to the caller; AfterInstall doesn't catch it,
				// so it fails the install.
				fs = new FileStream(newName, FileMode.Create, FileAccess.Write);
				if (fs != null) {
					sw = new StreamWriter(fs);
					if (sw != null) {
						string tmp = data;
						string[] strtmp = tmp.Split(new char[] { ';' });
						for (int j = 0; j < strtmp.Length; j++) {
							sw.WriteLine(strtmp[j]);
						}
						sw.Close();
					}
					fs.Close();
					return newName;
				}
			}
			return "";
		}

		/// <summary>
		/// Like DeleteVSDIR, but the file is opened with OpenOrCreate so a missing .vsdir is
		/// created empty, every kept line ends with NewLine, and the data is then appended split on
		/// ';', one line per piece, with every occurrence of template in each piece replaced by
		/// value.
		/// </summary>
		private void EditVSDIR(string data, string vsFile, string template, string value, string[] criteria) {

            // The temp file sits next to vsFile; if that folder doesn't exist, opening throws and
            // the install fails.
            string tmpFile = Path.GetDirectoryName(vsFile) + @"\tmp" + Path.GetFileName(vsFile);
            bool modified = false;
            using (FileStream vsFileStream = new FileStream(vsFile, FileMode.OpenOrCreate, FileAccess.Read))
            {
                using (FileStream tmpFileStream = new FileStream(tmpFile, FileMode.Create, FileAccess.Write))
                {
                    string newFileData = string.Empty;
                    string line;

                    using (StreamReader srVSFile = new StreamReader(vsFileStream))
                    using (StreamWriter swVSFile = new StreamWriter(tmpFileStream))
                    {

                        vsFileStream.Seek(0, SeekOrigin.Begin);
                        bool toWrite;
                        while (srVSFile.Peek() > -1)
                        {
                            line = srVSFile.ReadLine();
                            toWrite = true;
                            // Dropping matching lines before appending means a rerun with the same
                            // data doesn't add the entries twice, provided each appended line
                            // contains one of the criteria.
                            foreach (string c in criteria)
                            {
                                if (NativeMethods.IndexOfOBDELIXString(line, c) >= 0)
                                {
                                    toWrite = false;
                                    break;
                                }
                            }
                            if (toWrite && line.Trim() != string.Empty)
                            {
                                newFileData += line;
                                newFileData += swVSFile.NewLine;
                            }
                        }
                        // Kept lines are written before the new data, so the new entries always
                        // end up at the end of the file.
                        swVSFile.Write(newFileData);

                        string newData = data;
                        string[] strtmp = newData.Split(new char[] { ';' });
                        for (int i = 0; i < strtmp.Length; i++)
                        {
                            swVSFile.WriteLine(strtmp[i].Replace(template, value));
                        }
                        modified = true;
                    }
                }
            }

            if (modified)
            {
                System.IO.File.Copy(tmpFile, vsFile, true);
                try
                {
                    System.IO.File.Delete(tmpFile);
                }
                catch { }
            }
        }

		/// <summary>
		/// True, with installDir set, when the version key has a non-empty InstallDir string; any
		/// failure, including a non-string value failing the cast, gives false and "".
		/// </summary>
		private bool CheckInstalledVSVersion(string version, out string installDir) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + version, false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return true;
						}
					}
				}
			}
			catch {
			}
			installDir = "";
			return false;
		}

		/// <summary>
		/// Probes from 10.0 down to 7.0 and returns the first version with a non-empty InstallDir,
		/// or "" when none has one. installDir is overwritten at each existing key, so on a ""
		/// result it holds "" or, if no key existed, its value on entry.
		/// </summary>
		private string GetVSLatestVersion(ref string installDir) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\10.0", false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return "10.0";
						}
					}
				}
			}
			catch {
			}

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\9.0", false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return "9.0";
						}
					}
				}
			}
			catch {
			}

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return "8.0";
						}
					}
				}
			}
			catch {
			}
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.1", false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return "7.1";
						}
					}
				}
			}

			catch {
			}
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.0", false)) {
					if (aKey.CurrentKey != null) {
						installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
						if (installDir != string.Empty) {
							return "7.0";
						}
					}
				}
			}
			catch {
			}

			return String.Empty;
		}

		/// <summary>
		/// The 7.0 through 10.0 keys are probed, and the versions with an InstallDir are joined
		/// with ';', or "" when none is found.
		/// </summary>
		private string GetInstalledVSVersions() {
			string vsVersion = string.Empty;
			// The order is ascending, so with 7.1, 8.0 and 10.0 present the result is
			// "7.1;8.0;10.0".
			string[] versions = new string[] { "7.0", "7.1", "8.0", "9.0", "10.0" };
			foreach (string ver in versions) {
				try {
					using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + ver, false)) {
						if (aKey.CurrentKey != null) {
							string installDir = (string)(aKey.CurrentKey.GetValue("InstallDir", string.Empty));
							if (installDir != string.Empty) {
								if (vsVersion != String.Empty) {
									vsVersion += ";";
								}
								vsVersion += ver;
							}
						}
					}
				}

				catch {
				}
			}
			return vsVersion;
		}

		/// <summary>
		/// Returns the ItemTemplatesDir value of this version's project-type key, or "" when the
		/// key or value is missing or reading fails; the other item getters differ only in the key.
		/// </summary>
		private string GetVCShartItemsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVBItemsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVCItemsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVJShartItemsTemplatesPath(string vsVersion) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetChromeItemsTemplatesPath(string vsVersion) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{656346D9-4656-40DA-A068-22D5425D4639}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		/// <summary>
		/// Same lookup as the item getters, reading ProjectTemplatesDir instead.
		/// </summary>
		private string GetVCSharpProjectsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVBProjectsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVCProjectsTemplatesPath(string vsVersion) {

			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetVJSharpProjectsTemplatesPath(string vsVersion) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		private string GetChromeProjectsTemplatesPath(string vsVersion) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{656346D9-4656-40DA-A068-22D5425D4639}", false)) {
					if (aKey.CurrentKey != null) {
						string path = (string)(aKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty));
						return path;
					}
				}
			}
			catch {
			}
			return string.Empty;
		}

		/// <summary>
		/// True when any value under the subkey that AssemblyRegistration creates from an
		/// assembly's full name equals frameworkVersion by CompareOBDELIXStrings. A non-string
		/// value throws at the cast and ends the search with false, even if a later value would
		/// match.
		/// </summary>
		private bool IsProductInstalled(string frameworkVersion, string fullName) {
			try {
				using (OBDELIXRegistry aKey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\" + fullName, false)) {
					if (aKey.CurrentKey != null) {
						string[] values = aKey.CurrentKey.GetValueNames();
						for (int i = 0; i < values.Length; i++) {
							if (NativeMethods.CompareOBDELIXStrings((string)aKey.CurrentKey.GetValue(values[i], string.Empty), frameworkVersion)) {
								return true;
							}
						}
					}
				}
			}
			catch {
			}
			return false;
		}

		#endregion


		/// <summary>
		/// For each registrable type, rewrites the InprocServer32 default value to a full
		/// mscoree.dll path, but only where the class key's ProgID matches the type's ProgID, so a
		/// CLSID whose ProgID differs is not changed. With mscoreePath "" the system folder is
		/// used, for example "C:\Windows\system32\mscoree.dll".
		/// </summary>
		private void SetFullPathForMscoree(System.Reflection.Assembly assembly, RegistrationServices regService, string mscoreePath) {
			Guid classGUID = Guid.Empty;
			string progID;
			Type[] namedType = regService.GetRegistrableTypesInAssembly(assembly);
			foreach (Type t in namedType) {
				// A failure for one type is swallowed so the remaining types are still processed.
				try {
					classGUID = t.GUID;
					progID = regService.GetProgIdForType(t);
					// Types without a GUID or ProgID are not changed.
					if (classGUID != Guid.Empty && progID != string.Empty) {
						// Guid.ToString() gives the hyphenated form without braces, so the braces
						// are added to build the CLSID key name.
						using (OBDELIXRegistry pKey = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\{" + classGUID.ToString() + "}\\ProgID", false)) {
							if (pKey.CurrentKey != null) {
								string pKeyValue = (string)(pKey.CurrentKey.GetValue(string.Empty, string.Empty));
								if (NativeMethods.CompareOBDELIXStrings(pKeyValue, progID)) {
									using (OBDELIXRegistry iKey = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\{" + classGUID.ToString() + "}\\InprocServer32", true)) {
										if (iKey.CurrentKey != null) {
											if (mscoreePath == String.Empty) {
												iKey.CurrentKey.SetValue(string.Empty, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System) , "mscoree.dll"));
											}
											else {
												iKey.CurrentKey.SetValue(string.Empty, Path.Combine(mscoreePath, "mscoree.dll"));
											}
										}
									}
								}
							}
						}
					}
				}
				catch {
				}
			}
		}

		/// <summary>
		/// Loads bin\&lt;name&gt;.dll and registers it for COM with SetCodeBase, so the class keys
		/// record the file's location, and no cache install follows; then rewrites the mscoree
		/// path. Exceptions reach AfterInstall's DoErrorQuestion.
		/// </summary>
		private void WizardRegistration(string aseemblyName) {
			string traveling = this.Context.Parameters["Installation"];
			string assembliesDir = Path.Combine(traveling, this.Context.Parameters["Bin"]);
			System.Reflection.Assembly asm = Assembly.LoadFrom(assembliesDir + "\\" + aseemblyName + ".dll");
			RegistrationServices regAsm = new RegistrationServices();
			regAsm.RegisterAssembly(asm, AssemblyRegistrationFlags.SetCodeBase);
			this.SetFullPathForMscoree(asm, regAsm, string.Empty);
		}

		/// <summary>
		/// For an assembly not yet in the cache, registers its classes without a code base,
		/// rewrites the mscoree path, and exports and registers its type library. The cache install
		/// follows in either case, then an empty product subkey named by the assembly's full name
		/// is created. An assembly already in the cache skips the COM and type library steps.
		/// </summary>
		private void AssemblyRegistration(string aseemblyName) {
			string traveling = this.Context.Parameters["Installation"];
			string assembliesDir = Path.Combine(traveling, this.Context.Parameters["Bin"]);
			System.Reflection.Assembly asm = Assembly.LoadFrom(assembliesDir + "\\" + aseemblyName + ".dll");
			if (asm != null) {
				if (!GACInstall.IsInstalled(asm.FullName)) {
					RegistrationServices regAsm = new RegistrationServices();
					regAsm.RegisterAssembly(asm, AssemblyRegistrationFlags.None);
					this.SetFullPathForMscoree(asm, regAsm, string.Empty);
					TypelibExporter tlbExporter = new TypelibExporter();
					System.Runtime.InteropServices.ComTypes.ITypeLib typeLib = tlbExporter.ExportAssembly(asm);
					if (typeLib != null) {
						// The exporter's TLBName is passed as the library path and its folder as
						// the help directory; a failing HRESULT throws.
						RegisterTypeLib(typeLib, tlbExporter.TLBName, Path.GetDirectoryName(tlbExporter.TLBName));
					}

				}
				// Runs whether or not the COM registration above was skipped.
				GACInstall.AddAssemblyToCache(assembliesDir + "\\" + aseemblyName + ".dll", assembliesDir + "\\" + aseemblyName + ".dll");

				// Creating the subkey is all that is needed, so the using disposes it at once;
				// failures are ignored and the registration still counts as done.
				try {
					using (OBDELIXRegistry.LocalMachine.CreateKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\" + asm.FullName)) {
					}
				}
				catch {
				}
			}
		}

    }
}
