/*
 * Creates a complete new extension project in Visual Studio for one of four project types (Addin,
 * RTDServer, SmartTags, XLLAddin) and one of five languages picked in a dialog, optionally with a
 * strong-name key, a shim or loader, and a setup project. NewProject probes the environment, sets
 * up and shows OBDELIXWizUI, copies the dialog's choices into local flags, and disposes the dialog
 * only inside whichever language branch runs. Every project and source file text comes from a COM
 * TemplateGenerator by integer ID, is filled in by plain placeholder replacement, split into lines
 * on a separator character chosen per file, written by WriteStrings and then added to the project.
 * After the language branch a setup project is generated, filtered line by line and tuned through
 * the deployment plug-ins, and the main module file is opened in the editor.
 */
namespace ObroVik.Wizard
{
	#region Using directives

	using System;
	using System.IO;
	using System.Xml;
	using System.Text;
	using System.Data;
	using System.Security;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration.Install;
	using System.Runtime.InteropServices;
	using EnvDTE;
	using DeployPluginsLib80;

	#endregion

	public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
		#region Method NewProject

		/// <summary>
		/// Returns wizardResultSuccess when the OK path finishes, the C++ wizard's own result when
		/// that wizard does not succeed, wizardResultFailure when the C++ template is missing or
		/// the dialog ends with an unlisted result, wizardResultBackOut for Retry and
		/// wizardResultCancel for Cancel. customParams must hold at least four elements, because
		/// element 3 is read as the install folder. Exceptions thrown outside the per-language try
		/// blocks, such as an unregistered TemplateGenerator or a project template that could not
		/// be written, leave the method and reach the caller.
		/// </summary>
		private wizardResult NewProject(OBDELIXNewProjectType prjType, string newProjectName, string newProjectLocation,
			string vsInstallDiretory, bool exclusiveProject, string newSolutionName, bool runSilent,
			object[] customParams, string assembliesFolder, string sdkRoot)
		{
			#region Vars

			// projectLanguage records which language branch ran; the setup section reads it to
			// pick the setup template for a Chrome project and to decide whether the main
			// project's GUID is read as an attribute (CPP) or searched for as an element.
			OBDELIXProjectLang projectLanguage = OBDELIXProjectLang.CSharp;
			string fullGuid = string.Empty;

			// Every flag in this block except oxygenePresent is overwritten from the dialog's
			// controls once the dialog closes, so these starting values never reach the
			// project-building code; canCreateShim, canShim and mso2000 are first computed from
			// the environment and only then narrowed or replaced.
			bool deploySetup = true;
			bool onUserMachine = true;
			// oxygenePresent is set only inside the Chrome branch after a registry scan, and then
			// picks the temporary template file name, the project file extension, the source of
			// the project template and, in setup, which setup template ID is used.
			bool oxygenePresent = false;
			bool canCreateShim = false;
			bool canShim = false;
			bool useOldSyntax = true;
			bool hostPIAs = true;
			bool signAssembly = false;
			bool mso2000 = false;

			// When no shim is made, createLoader and createVSTOLoader decide whether a Loader
			// folder is built and what goes into it; in setup they also choose between loader
			// entry points, VSTO install arguments and an installer-class custom action.
			bool createLoader = true;
			bool createVSTOLoader = false;
			bool uacSupport = true;

			// The install folder arrives as customParams[3], possibly after the 21-character
			// marker "WIZARD_INSTALL_PATH ="; everything up to and including the marker is removed
			// and the rest trimmed. Example: "WIZARD_INSTALL_PATH = C:\Tools\Bin" has the marker
			// at index 0, so Remove(0, 21) leaves " C:\Tools\Bin" and Trim gives "C:\Tools\Bin".
			// Without the marker the string is used unchanged. This value later locates the log,
			// the loader DLL, DisableUAC.exe, the C++ reference search path and the batch-file
			// paths.
			string customParam = (string)customParams[3];
			if (NativeMethods.IndexOfOBDELIXString(customParam, "WIZARD_INSTALL_PATH =") != -1)
					customParam = customParam.Remove(0, NativeMethods.IndexOfOBDELIXString(customParam, "WIZARD_INSTALL_PATH =") + 21).Trim();

			// The log path is assigned before the first WriteToLog call, so every message of this
			// run goes to obdelix.log inside the install folder.
			obdelixLogFullName = Path.Combine(customParam, "obdelix.log");
			WriteToLog("Inside of the NewProject function.");
			WriteToLog("The ObroVik .NET installation directory is '" + customParam + "'.");

			// Only the last segment of the registry root is kept, so a root ending in "\8.0" gives
			// "8.0"; every CompareOBDELIXStrings version test below, and each environment probe,
			// works on this short string.
			string regKey = application.RegistryRoot;
			regKey = Path.GetFileName(regKey);

			// canCreateShim starts true only when sn.exe exists in sdkRoot\Bin; the same sn.exe
			// path is later handed to AddPIAs and CreateSNKFile, and the flag gates both key
			// generation and, together with canShim, the shim.
			canCreateShim = File.Exists(Path.Combine(sdkRoot, "Bin\\sn.exe"));
			WriteToLog("The .NET SDK installation directory is '" + sdkRoot + "'.");

			// canShim holds the IsVCInstalled result; by itself it only feeds the dialog, because
			// the shim is built only if the flag survives the narrowing after the dialog closes.
			canShim = IsVCInstalled(regKey);

			// Before the dialog, mso2000 holds whether IsChromeInstalled succeeds for any version
			// but "10.0", and it only enables the Chrome language button; after the dialog it is
			// reassigned from Rb2000 and means something else entirely.
			mso2000 = (IsChromeInstalled(regKey) && !NativeMethods.CompareOBDELIXStrings(regKey, "10.0"));

			WriteToLog("Displaying the dialog...");

			// The dialog receives the short version string and the project type before its
			// caption, note and options are set.
			OBDELIXWizUI obdelixWizUI = new OBDELIXWizUI(regKey);
			obdelixWizUI.ProjectType = prjType;

			// Each project type gets its own caption and note from the resources and the same shim
			// capability; only Addin can turn on VSTO support, and a type outside these four
			// leaves the dialog's defaults in place.
			switch (prjType)
			{
				case OBDELIXNewProjectType.Addin:
				{
					obdelixWizUI.Text = resources.GetString("AddinCaption");
					obdelixWizUI.LbNote.Text = resources.GetString("AddinLabel");
					obdelixWizUI.CanShimed = canShim;
					// VSTO support is offered only when the version string is "8.0"; for any other
					// version the Addin dialog has it switched off.
					obdelixWizUI.VSTOSupportEnabled = (NativeMethods.CompareOBDELIXStrings(regKey, "8.0")) ? true : false;
					break;
				}
				case OBDELIXNewProjectType.RTDServer:
				{
					obdelixWizUI.Text = resources.GetString("RTDCaption");
					obdelixWizUI.LbNote.Text = resources.GetString("RTDLabel");
					obdelixWizUI.CanShimed = canShim;
					obdelixWizUI.VSTOSupportEnabled = false;
					break;
				}
				case OBDELIXNewProjectType.SmartTags:
				{
					obdelixWizUI.Text = resources.GetString("SmartTagCaption");
					obdelixWizUI.LbNote.Text = resources.GetString("SmartTagLabel");
					obdelixWizUI.CanShimed = canShim;
					obdelixWizUI.VSTOSupportEnabled = false;
					break;
				}
				case OBDELIXNewProjectType.XLLAddin:
				{
					obdelixWizUI.Text = resources.GetString("XLLAddinCaption");
					obdelixWizUI.LbNote.Text = resources.GetString("XLLAddinLabel");
					obdelixWizUI.CanShimed = canShim;
					obdelixWizUI.VSTOSupportEnabled = false;
					// XLLAddin is the only type that disables ChkMscoree.
					obdelixWizUI.ChkMscoree.Enabled = false;
					break;
				}
			}

			// The strong-name checkbox is enabled and pre-checked exactly when sn.exe was found,
			// so without sn.exe it stays unchecked and cannot be turned on, and no key can be
			// generated.
			obdelixWizUI.ChkSN.Text = resources.GetString("SNCheck");
			obdelixWizUI.ChkSN.Enabled = canCreateShim;
			obdelixWizUI.ChkSN.Checked = canCreateShim;

			// The shim option needs both probes to pass: with sn.exe present but IsVCInstalled
			// false, ChkShim stays disabled, whatever its checked state.
			obdelixWizUI.ChkShim.Enabled = (canShim && canCreateShim);

			// At this point mso2000 still carries the IsChromeInstalled result, not the Rb2000
			// choice.
			obdelixWizUI.Chrome.Enabled = mso2000;

			// ChkSetup is enabled and checked together from IsDeploymentAvailable, so where
			// deployment is unavailable the box starts unchecked and deploySetup ends up false.
			obdelixWizUI.ChkSetup.Enabled = IsDeploymentAvailable(regKey);
			obdelixWizUI.ChkSetup.Checked = obdelixWizUI.ChkSetup.Enabled;

			// res starts as Cancel; in the preset-language path a wizard_Language value matching
			// none of the five cases shows no dialog at all, and the method ends with
			// wizardResultCancel.
			DialogResult res = DialogResult.Cancel;
			// In interactive mode each language button is enabled only when IsLanguageInstalled
			// finds its project-type GUID, passed as it stands, for the current version; C++ is
			// additionally disabled for "10.0".
			if (wizard_UI)
			{
				obdelixWizUI.CSharp.Enabled = IsLanguageInstalled(regKey, "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
				obdelixWizUI.VB.Enabled = IsLanguageInstalled(regKey, "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}");
				obdelixWizUI.CPP.Enabled = (IsLanguageInstalled(regKey, "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}") && !NativeMethods.CompareOBDELIXStrings(regKey, "10.0"));
				obdelixWizUI.JSharp.Enabled = IsLanguageInstalled(regKey, "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}");

				// The first enabled language in the order C#, VB, C++, J#, Chrome is pre-selected;
				// for example, with C# missing and VB installed, VB starts checked. If no button
				// is enabled, none is checked.
				if (obdelixWizUI.CSharp.Enabled)
					obdelixWizUI.CSharp.Checked = true;
				else if (obdelixWizUI.VB.Enabled)
					obdelixWizUI.VB.Checked = true;
				else if (obdelixWizUI.CPP.Enabled)
					obdelixWizUI.CPP.Checked = true;
				else if (obdelixWizUI.JSharp.Enabled)
					obdelixWizUI.JSharp.Checked = true;
				else if (obdelixWizUI.Chrome.Enabled)
					obdelixWizUI.Chrome.Checked = true;

				// The wizard object itself is passed as the dialog owner, which is what its
				// IWin32Window implementation is used for here.
				res = obdelixWizUI.ShowDialog(this);
			}
			else
			{
				// In preset mode wizard_Language names one language; its button is checked and the
				// buttons listed in that case are disabled before the dialog is shown, so the
				// language branch taken after OK follows the preset.
				switch (wizard_Language)
				{
					case "VB":
					{
						obdelixWizUI.VB.Checked = true;
						obdelixWizUI.CPP.Enabled = false;
						obdelixWizUI.CSharp.Enabled = false;
						obdelixWizUI.JSharp.Enabled = false;
						obdelixWizUI.Chrome.Enabled = false;
						res = obdelixWizUI.ShowDialog(this);
						break;
					}
					case "VC":
					{
						obdelixWizUI.CPP.Checked = true;
						obdelixWizUI.VB.Enabled = false;
						obdelixWizUI.CSharp.Enabled = false;
						obdelixWizUI.JSharp.Enabled = false;
						obdelixWizUI.Chrome.Enabled = false;
						res = obdelixWizUI.ShowDialog(this);
						break;
					}
					case "VC#":
					{
						obdelixWizUI.CSharp.Checked = true;
						obdelixWizUI.VB.Enabled = false;
						obdelixWizUI.CPP.Enabled = false;
						obdelixWizUI.JSharp.Enabled = false;
						obdelixWizUI.Chrome.Enabled = false;
						res = obdelixWizUI.ShowDialog(this);
						break;
					}
					case "VJ#":
					{
						obdelixWizUI.JSharp.Checked = true;
						obdelixWizUI.VB.Enabled = false;
						obdelixWizUI.CPP.Enabled = false;
						obdelixWizUI.CSharp.Enabled = false;
						res = obdelixWizUI.ShowDialog(this);
						break;
					}
					case "Chrome":
					{
						obdelixWizUI.JSharp.Enabled = false;
						obdelixWizUI.VB.Enabled = false;
						obdelixWizUI.CPP.Enabled = false;
						obdelixWizUI.CSharp.Enabled = false;
						obdelixWizUI.Chrome.Checked = true;
						res = obdelixWizUI.ShowDialog(this);
						break;
					}
				}
			}
			// All state below is read from the dialog's controls while the dialog object is still
			// alive; it is disposed only inside the language branch that runs or in the non-OK
			// cases.
			WriteToLog("The dialog has been closed.");
			
			// The environment capabilities are narrowed by the user's choices: canCreateShim also
			// needs ChkSN, and canShim needs the VC probe, ChkShim and the narrowed canCreateShim.
			// Example: VC present, sn.exe found, ChkShim checked but ChkSN cleared gives
			// canCreateShim false and therefore canShim false, so neither a key nor a shim is
			// made.
			canCreateShim &= obdelixWizUI.ChkSN.Checked;
			canShim = canShim && obdelixWizUI.ChkShim.Checked && canCreateShim;
			
			useOldSyntax = obdelixWizUI.ChkOldSyntax.Checked;
			hostPIAs = obdelixWizUI.ChkPIAs.Checked;
			signAssembly = obdelixWizUI.ChkSign.Checked;
			// From here on mso2000 holds the Rb2000 choice, which is passed to AddPIAs and
			// GenerateHostAccess.
			mso2000 = obdelixWizUI.Rb2000.Checked;
			deploySetup = obdelixWizUI.ChkSetup.Checked;

			// These loader and install choices drive the Loader folder, the C++ build events, the
			// reference sets, the module template IDs and the setup project's custom actions.
			createLoader = obdelixWizUI.ChkLoader.Checked;
			createVSTOLoader = obdelixWizUI.ChkVSTOLoader.Checked;
			onUserMachine = obdelixWizUI.ChkUser.Checked;
			uacSupport = obdelixWizUI.ChkUAC.Checked;

			// piasList stays null unless host PIAs are requested and AddPIAs returns a list; the
			// setup step treats null as "exclude every dependency" and otherwise keeps
			// dependencies whose file names appear among its values.
			SortedList piasList = null;
			// supportedApps is only compared with zero below, to decide whether module templates
			// get a generated supported-applications block.
			TargetApplications supportedApps = obdelixWizUI.SupportedApps;

			#endregion
			
			// OK builds the project; Retry maps to wizardResultBackOut, Cancel to
			// wizardResultCancel, and any other result to wizardResultFailure, each of these
			// disposing the dialog first.
			switch(res)
			{
				case DialogResult.OK:
				{
					#region Add the project

					// templateGenerator is created once and shared by all language branches and
					// AddShim; it is released after the branches, while the C++ branch releases it
					// itself before each of its early returns.
					object templateGenerator = null;
					WriteToLog("Checking the OBDELIXUtils.TemplateGenerator class...");
					// Every template comes from the COM-registered OBDELIXUtils.TemplateGenerator. An
					// unregistered class is fatal before any file is written.
					Type templateGeneratorType = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator", false);
					if (templateGeneratorType == null)
						throw new Exception("Class TemplateGenerator is not registered.");
					WriteToLog("The class is registered successfully.");
					// Every GetTemplate call below is late-bound through InvokeMember with an
					// integer ID, and Convert.ToString turns the returned value into text, giving
					// an empty string for null; the IDs belong to the component and are used here
					// as they stand.
					templateGenerator = Activator.CreateInstance(templateGeneratorType);

					// _res stays wizardResultSuccess unless the C++ branch's LaunchWizard returns
					// something else, in which case the method returns that value at once.
					wizardResult _res = wizardResult.wizardResultSuccess;
					// projFileInterm names the source file being generated at each step, and at
					// the very end it is reused for the bare module name to open.
					string projFileInterm = "";
					string projectFolder = "";
					string pname = "";

					// originalProject is set only by AddShim; in setup a non-null value switches
					// the custom action to the shim DLL and lets the shim project's ProjectGUID be
					// read.
					Project projectInstance = null;
					Project originalProject = null;
					Window windowWithCode = null;

					// sln is the IDE's current solution; branches may replace it through Create
					// before the project is added.
					Solution sln = application.Solution;
					// inputName is the project name without extension and names the project file,
					// the setup project and the installed DLL, while newProjectName itself feeds
					// namespaces, ProgIDs and the .snk name. Example: "MyAddin.csproj" gives
					// inputName "MyAddin".
					string inputName = Path.GetFileNameWithoutExtension(newProjectName);

					#region csharp

					// Exactly one language branch runs, chosen by the first checked button in the
					// order C#, VB, C++, J#, Chrome; each branch reads that state before disposing
					// the dialog.
					WriteToLog("Determining the language of the project...");
					if (obdelixWizUI.CSharp.Checked)
					{
						WriteToLog("The language is C#.");
						// The dialog is disposed as soon as the branch is chosen, since every
						// option it held is already in local variables.
						obdelixWizUI.Dispose();
						projectLanguage = OBDELIXProjectLang.CSharp;

						// With no solution name passed in, the open solution's name is used, or
						// the project name when no solution is open; with a name passed in,
						// projectFolder becomes the project name plus a backslash, for example
						// "MyAddin\", which is later handed to AddShim.
						if (newSolutionName == string.Empty)
						{
							if (sln.FullName != string.Empty)
								newSolutionName = Path.GetFileNameWithoutExtension(sln.FullName);
							else
								newSolutionName = newProjectName;
						}
						else
							projectFolder = newProjectName + "\\";
						
						WriteToLog("The new solution name is '" + newSolutionName + "'.");

						// For an exclusive project the C# branch creates the solution under
						// newSolutionName, whereas the other branches pass inputName.
						if (exclusiveProject)
							sln.Create(newProjectLocation, newSolutionName);
						
						string template = string.Empty;
						// The empty project file is written to the user's Templates folder under a
						// fixed name, used once by AddFromTemplate and deleted right after; the
						// folder is created first when it does not exist.
						string tempFile = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "EmptyProject.csproj"));

						if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Templates)))
							Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Templates));
						
						template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {123}));
						
						// $safeprojectname$ is the only project-template placeholder filled here,
						// with inputName.
						template = template.Replace("$safeprojectname$", inputName);
	
						// With a runtime version set, a TargetFrameworkVersion element is spliced
						// in right after the closing AssemblyName tag, and the '^' in the inserted
						// text becomes a line break once the template is split on '^'. Example:
						// runtimeVersion "3.5" inserts "^
						// <TargetFrameworkVersion>v3.5</TargetFrameworkVersion>", which is written
						// as a separate line.
						if (runtimeVersion != string.Empty)
							template = template.Replace("</AssemblyName>", "</AssemblyName>^    <TargetFrameworkVersion>v" + runtimeVersion + "</TargetFrameworkVersion>");

						// String.Split always returns at least one element, so the length check
						// passes and WriteStrings writes the file even for an empty template;
						// every '^' in the template is treated as a line break, never as text.
						char[] stringSeparators = new char[] {'^'};
						string[] strArr = template.Split(stringSeparators);

						if (strArr.Length>0)
							WriteStrings(tempFile, strArr);
						
						// The existence check is the only test that writing worked; if the file is
						// absent an exception is thrown here, outside any try, and it leaves
						// NewProject.
						if (File.Exists(tempFile))
						{
							// AddFromTemplate creates inputName.csproj in the target folder from
							// the temporary file and passes exclusiveProject on; the temporary
							// file is then deleted, so each run writes a fresh copy.
							projectInstance = (Project)sln.AddFromTemplate(tempFile, newProjectLocation, inputName + ".csproj", exclusiveProject);
							File.Delete(tempFile);
						}
						else
							throw new Exception("Error while creating an empty template of the project.");

						// OutputType is set to 2 through the project's property collection; the VB
						// and J# branches set the same value.
						projectInstance.Properties.Item("OutputType").Value = 2;
						
						// The language-specific project object is reached only through reflection,
						// so References, Refresh, Project and Save below are late-bound calls
						// whose names must match that object's members exactly.
						object projectProperties = projectInstance.Object;
						object references = projectProperties.GetType().InvokeMember("References", BindingFlags.GetProperty, null, projectProperties, null);

						/*** Add references ***/
						try
						{
							// Everything from the references to the module files runs in one try:
							// the first exception skips the remaining steps, is shown through
							// DoError, and the project is still refreshed, saved and given a shim
							// or loader.
							WriteToLog("Adding the references...");

							// System.Core is added only when runtimeVersion compares equal to
							// "3.5", and that reference has SpecificVersion set to false.
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.dll"});
							if (NativeMethods.CompareOBDELIXStrings(runtimeVersion, "3.5"))
							{
								object refInstance = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Core.dll"});
								refInstance.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, refInstance, new object[] {false});
							}
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Data.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Design.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Drawing.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Windows.Forms.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Xml.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Configuration.Install.dll"});

							object aExRef = null;
							// Addin and XLLAddin reference Extensibility and ObroVik.MSO.2005,
							// RTDServer and SmartTags one product assembly each; every product
							// reference gets CopyLocal false and SpecificVersion false.
							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});

									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

									// With the VSTO loader, an Addin references three further
									// assemblies, each with the same CopyLocal and SpecificVersion
									// settings.
									if (createVSTOLoader)
									{
										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.OfficeTools.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.Office.Tools.Common.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.VisualStudio.Tools.Applications.Runtime.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									}
									break;
								case OBDELIXNewProjectType.RTDServer:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.RTD.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.SmartTags:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.SmartTag.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.XLLAddin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
							}

							#region PIAs

							WriteToLog("Adding PIAs...");
							// AddPIAs receives the references cast with 'as', the sn.exe path, the
							// signing and Rb2000 choices, the install folder and the version; its
							// result, piasList, later feeds GenerateHostAccess and the setup's
							// dependency filter.
							if (hostPIAs)
								piasList = AddPIAs(OBDELIXProjectLang.CSharp, supportedApps, references as References, Path.Combine(sdkRoot, "Bin\\sn.exe"), signAssembly, mso2000, customParam, regKey);

							#endregion

							#region AssemblyInfo

							WriteToLog("Getting the AssemblyInfo template...");
							// AssemblyInfo edits are exact text replacements: the delay-sign
							// attribute becomes ComVisible(true) and the key-file and key-name
							// attributes are commented out; if the template text differs even
							// slightly, the matching Replace changes nothing.
							template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {5}));

							template = template.Replace("[assembly: AssemblyDelaySign(false)]", "[assembly: ComVisible(true)]");
							template = template.Replace("[assembly: AssemblyKeyFile(\"\")]", "//[assembly: AssemblyKeyFile(\"\")]");
							template = template.Replace("[assembly: AssemblyKeyName(\"\")]", "//[assembly: AssemblyKeyName(\"\")]");

							// Key generation runs only when ChkSN stayed checked; success is
							// judged solely by whether newProjectName.snk exists in the project
							// folder afterwards, in which case it is added to the project and
							// named in SignAssembly and AssemblyOriginatorKeyFile by its relative
							// file name.
							if (canCreateShim)
							{
								WriteToLog("Generating a new key pair...");
								CreateSNKFile(projectProperties, Path.Combine(sdkRoot, "Bin\\sn.exe"), newProjectLocation, newProjectName);

								if (File.Exists(Path.Combine(newProjectLocation, newProjectName + ".snk")))
								{
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, newProjectName + ".snk")});

									projectInstance.Properties.Item("SignAssembly").Value = true;
									projectInstance.Properties.Item("AssemblyOriginatorKeyFile").Value = newProjectName + ".snk";
			
									WriteToLog("The new key pair has been saved successfully.");
								}
							}

							// This file uses the apostrophe as its line separator, so each
							// apostrophe in the template text becomes a line break in
							// AssemblyInfo.cs.
							char[] stringSeparators2 = new char[] {'\''};
							string[] strArr2 = template.Split(stringSeparators2);
			
							if (strArr2.Length>0)
							{
								// The file is written into the project folder first and only then
								// added through the late-bound ProjectItems.AddFromFile, which
								// takes an existing file from disk.
								WriteStrings(Path.Combine(newProjectLocation, "AssemblyInfo.cs"), strArr2);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, "AssemblyInfo.cs")});
								WriteToLog("The AssemblyInfo template has been saved successfully.");
							}

							#endregion

							#region add client code to project

							// Each project type picks its main module template and file name;
							// projFileInterm set here also supplies the module part of the ProgID
							// below.
							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
								{
									WriteToLog("Getting the AddinModule template...");
									projFileInterm = "AddinModule.cs";
									// An Addin with the VSTO loader uses a separate module
									// template.
									if (createVSTOLoader)
										template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {182}));
									else
										template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {1}));
	
									// With a shim, the placeholder becomes a ShimProgID assignment
									// built from the project name, so "MyAddin" yields
									// this.ShimProgID = "MyAddinShim.Proxy"; without a shim the
									// placeholder is simply removed.
									if (canShim)
										template = template.Replace("%SAFE_SHIMPROGID_PROPERTY%", "this.ShimProgID = \"" + newProjectName + "Shim.Proxy\";");
									else
										template = template.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
	
									// A supportedApps value above zero inserts the block
									// GenerateSupportedApps builds for C#; zero removes the
									// placeholder.
									if (supportedApps > 0)
										template = template.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.CSharp, supportedApps));
									else
										template = template.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
								case OBDELIXNewProjectType.RTDServer:
								{
									WriteToLog("Getting the RTDServerModule template...");
									projFileInterm = "RTDServerModule.cs";
									template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {23}));
									break;
								}
								case OBDELIXNewProjectType.SmartTags:
								{
									WriteToLog("Getting the SmartTagModule template...");
									projFileInterm = "SmartTagModule.cs";
									template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {31}));
									// The SmartTag module gets a literal true or false in C#
									// spelling; the VB and Chrome branches write True and False.
									if (canShim)
										template = template.Replace("%SAFE_USE_SHIM%", "true");
									else
										template = template.Replace("%SAFE_USE_SHIM%", "false");
									break;
								}
								case OBDELIXNewProjectType.XLLAddin:
								{
									WriteToLog("Getting the XLLModule template...");
									projFileInterm = "XLLModule.cs";
									template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {188}));
									if (supportedApps > 0)
										template = template.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.CSharp, supportedApps));
									else
										template = template.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
							}
							
							// These placeholders are filled after the per-type switch, so they
							// apply to whichever module template was chosen; module and namespace
							// names both come from newProjectName, not inputName.
							template = template.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
							template = template.Replace("%SAFE_MODULE_NAME%", newProjectName);
							
							// This placeholder gets the lower-case form of the project name.
							template = template.Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", NativeMethods.ToLowerOBDELIXString(newProjectName));
							
							// A fresh upper-case GUID is generated on every run, so two projects
							// with the same name still get different identifiers.
							fullGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
							template = template.Replace("%SAFE_GUID%", fullGuid);

							// The ProgID is the project name, a dot and the module file's base
							// name; "MyAddin" with "AddinModule.cs" gives "MyAddin.AddinModule".
							pname = newProjectName + "." + Path.GetFileNameWithoutExtension(projFileInterm);

							template = template.Replace("%SAFE_PROGID%", pname);

							// Both host strings default to empty so their placeholders vanish when
							// no PIAs were added; GenerateHostAccess fills them by ref from
							// template 172, piasList and the Rb2000 choice.
							string hostAccess = string.Empty;
							string hostProject = string.Empty;

							// Host access code is generated only when host PIAs were requested and
							// AddPIAs returned at least one entry.
							if (hostPIAs && piasList.Count > 0)
								GenerateHostAccess(OBDELIXProjectLang.CSharp , piasList, mso2000, Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {172})), ref hostAccess, ref hostProject);

							template = template.Replace("%SAFE_HOST_NAMESPACE%", hostProject);
							template = template.Replace("%SAFE_HOST_ACCESS%", hostAccess);

							// The module file is split on the apostrophe, like AssemblyInfo.cs.
							char[] stringSeparators3 = new char[] {'\''};
							string[] strArr3 = template.Split(stringSeparators3);
			
							if (strArr3.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, projFileInterm), strArr3);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
								WriteToLog("The template has been saved successfully.");
							}

							// SmartTags get a second file with its own pair of fresh GUIDs;
							// projFileInterm is reassigned here and reset again before the module
							// lookup at the end.
							if (prjType == OBDELIXNewProjectType.SmartTags)
							{
								WriteToLog("Getting the SmartTagImpl template...");
								projFileInterm = "SmartTagImpl.cs";
								template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {34}));
								
								template = template.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
	
								template = template.Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								template = template.Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
	
								char[] stringSeparators4 = new char[] {'\''};
								string[] strArr4 = template.Split(stringSeparators4);
			
								if (strArr4.Length>0)
								{
									WriteStrings(Path.Combine(newProjectLocation, projFileInterm), strArr4);
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
									WriteToLog("The SmartTagImpl template has been saved successfully.");
								}
							}
							#endregion
						}
						catch (Exception ee)
						{
							// DoError receives the wizard as owner and the exception; execution
							// then falls through to the save below.
							NativeMethods.DoError(this, ee);
						}

						WriteToLog("Saving the project...");
						// Refresh and Save go through the same late-bound project object; Save
						// writes inputName.csproj in the project folder even when the try block
						// stopped early.
						projectProperties.GetType().InvokeMember("Refresh", BindingFlags.InvokeMethod, null, projectProperties, null);
						
						object prjProp = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
						prjProp.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, inputName + ".csproj")});

						WriteToLog("The project has been saved successfully.");

						// At most one of shim or loader is produced: the shim when canShim
						// survived the dialog, otherwise a Loader folder when either loader flag
						// is set, otherwise neither.
						if (canShim)
						{
							WriteToLog("Adding the shim...");
							// AddShim still uses templateGenerator, which is released only after
							// the language branches; projectFolder is non-empty only when a
							// solution name was passed in.
							originalProject = AddShim(prjType, OBDELIXProjectLang.CSharp, regKey, templateGenerator, newProjectLocation, newProjectName, string.Empty, projectFolder);
							WriteToLog("The shim has been added successfully.");
						}
						else if (createLoader || createVSTOLoader)
						{
							// The Loader folder sits under the project folder and is created when
							// absent; the second existence check guards the copy and manifest
							// steps.
							string loaderPath = Path.Combine(newProjectLocation, "Loader");
							if (!Directory.Exists(loaderPath))
								Directory.CreateDirectory(loaderPath);

							if (Directory.Exists(loaderPath))
							{
								if (createLoader)
								{
									// For XLLAddin the loader DLL is copied under a name that
									// includes the project name, such as adxloader.MyAddin.dll,
									// and only the manifest is added to the project inside a new
									// Loader folder; the other types copy adxloader.dll and add
									// the whole directory.
									if (prjType == OBDELIXNewProjectType.XLLAddin)
									{
										// The source is resolved relative to the install folder,
										// so "C:\Tools\Bin" gives
										// C:\Tools\Bin\..\Redistributables\adxloader.dll.
										// File.Copy without overwrite throws when the target
										// already exists, and nothing here catches it.
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader." + newProjectName + ".dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										// The manifest is added only if CreateLoaderManifest
										// actually produced adxloader.dll.manifest in the folder.
										ProjectItem proj_item = projectInstance.ProjectItems.AddFolder("Loader", null);
										if (File.Exists(Path.Combine(loaderPath, "adxloader.dll.manifest")))
											proj_item.ProjectItems.AddFromFile(Path.Combine(loaderPath, "adxloader.dll.manifest"));
									}
									else
									{
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader.dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										projectInstance.ProjectItems.AddFromDirectory(loaderPath);
									}
								}
								else
								{
									// With only the VSTO loader no DLL is copied, and the folder
									// holds whatever CreateLoaderManifest writes.
									CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
									projectInstance.ProjectItems.AddFromDirectory(loaderPath);
								}
							}
						}
					}
					#endregion
					#region vb

					else if (obdelixWizUI.VB.Checked)
					{
						// The VB branch follows the C# steps with VB templates, writes no log
						// lines, and splits AssemblyInfo and module text on ';' instead of the
						// apostrophe.
						obdelixWizUI.Dispose();
						projectLanguage = OBDELIXProjectLang.VB;

						if (newSolutionName == string.Empty)
						{
							if (sln.FullName != string.Empty)
								newSolutionName = Path.GetFileNameWithoutExtension(sln.FullName);
							else
								newSolutionName = newProjectName;
						}
						else
							projectFolder = newProjectName + "\\";

						string[] tempArray = null;
						string tString = string.Empty;

						// An exclusive VB project creates its solution under inputName, so the
						// derived newSolutionName is not used again in this branch.
						if (exclusiveProject)
							sln.Create(newProjectLocation, inputName);

						string tPath = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "EmptyProject.vbproj"));

						if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Templates)))
							Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Templates));

						// The VB project template, its placeholder and its '^' line separator are
						// handled exactly as in the C# branch.
						tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {125}));
						
						tString = tString.Replace("$safeprojectname$", inputName);

						if (runtimeVersion != string.Empty)
							tString = tString.Replace("</AssemblyName>", "</AssemblyName>^    <TargetFrameworkVersion>v" + runtimeVersion + "</TargetFrameworkVersion>");

						char[] stringSeparators = new char[] {'^'};
						tempArray = tString.Split(stringSeparators);
			
						if (tempArray.Length>0)
							WriteStrings(tPath, tempArray);

						if (File.Exists(tPath))
						{
							projectInstance = (Project)sln.AddFromTemplate(tPath, newProjectLocation, inputName + ".vbproj", exclusiveProject);
							File.Delete(tPath);
						}
						else
							throw new Exception("Error while creating an empty template of the project.");

						// The same OutputType value and late-bound References access as in C#
						// follow.
						projectInstance.Properties.Item("OutputType").Value = 2;
						
						object projectProperties = projectInstance.Object;
						object references = projectProperties.GetType().InvokeMember("References", BindingFlags.GetProperty, null, projectProperties, null);

						StreamWriter writerForAssembly = null;
						FileStream fileOutputStream = null;
						try
						{
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.dll"});
							if (NativeMethods.CompareOBDELIXStrings(runtimeVersion, "3.5"))
							{
								object refInstance = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Core.dll"});
								refInstance.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, refInstance, new object[] {false});
							}
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Data.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Design.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Drawing.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Windows.Forms.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Xml.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Configuration.Install.dll"});

							object aExRef = null;
							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});

									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

									if (createVSTOLoader)
									{
										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.OfficeTools.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.Office.Tools.Common.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.VisualStudio.Tools.Applications.Runtime.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									}
									break;
								case OBDELIXNewProjectType.RTDServer:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.RTD.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.SmartTags:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.SmartTag.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.XLLAddin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
							}

							#region PIAs

							if (hostPIAs)
								piasList = AddPIAs(OBDELIXProjectLang.VB, supportedApps, references as References, Path.Combine(sdkRoot, "Bin\\sn.exe"), signAssembly, mso2000, customParam, regKey);

							#endregion

							#region AssemblyInfo

							tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {6}));
							// The VB AssemblyInfo has its key-file attribute removed outright; no
							// ComVisible or key-name substitution is made here, and signing again
							// goes through the project properties.
							tString = tString.Replace("<Assembly: AssemblyKeyFile(\"\")>", string.Empty);

							if (canCreateShim)
							{
								CreateSNKFile(projectProperties, Path.Combine(sdkRoot, "Bin\\sn.exe"), newProjectLocation, newProjectName);

								if (File.Exists(Path.Combine(newProjectLocation, newProjectName + ".snk")))
								{
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, newProjectName + ".snk")});

									projectInstance.Properties.Item("SignAssembly").Value = true;
									projectInstance.Properties.Item("AssemblyOriginatorKeyFile").Value = newProjectName + ".snk";
								}
							}

							// Semicolons are the VB line separator, so every ';' in the VB
							// AssemblyInfo or module template becomes a line break.
							char[] stringSeparators2 = new char[] {';'};
							tempArray = tString.Split(stringSeparators2);
			
							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, "AssemblyInfo.vb"), tempArray);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, "AssemblyInfo.vb")});
							}
							#endregion

							#region add client code to project

							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
								{
									projFileInterm = "AddinModule.vb";
									if (createVSTOLoader)
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {183}));
									else
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {2}));
	
									// The VB ShimProgID statement carries no semicolon, since the
									// later split on ';' would turn one into a line break.
									if (canShim)
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "Me.ShimProgID = \"" + newProjectName + "Shim.Proxy\"");
									else
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
	
									// Supported applications are handled as in C#, with the VB
									// output of GenerateSupportedApps.
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.VB, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
								case OBDELIXNewProjectType.RTDServer:
								{
									projFileInterm = "RTDServerModule.vb";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {24}));
									break;
								}
								case OBDELIXNewProjectType.SmartTags:
								{
									projFileInterm = "SmartTagModule.vb";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {32}));
									// VB spells the SmartTag shim flag True or False.
									if (canShim)
										tString = tString.Replace("%SAFE_USE_SHIM%", "True");
									else
										tString = tString.Replace("%SAFE_USE_SHIM%", "False");
									break;
								}
								case OBDELIXNewProjectType.XLLAddin:
								{
									projFileInterm = "XLLModule.vb";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {189}));
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.VB, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
							}
							// The shared placeholders are filled as in the C# branch, with a new
							// GUID for this run.
							tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
							tString = tString.Replace("%SAFE_MODULE_NAME%", newProjectName);
							
							tString = tString.Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", NativeMethods.ToLowerOBDELIXString(newProjectName));
							fullGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
							tString = tString.Replace("%SAFE_GUID%", fullGuid);

							pname = newProjectName + "." + Path.GetFileNameWithoutExtension(projFileInterm);

							tString = tString.Replace("%SAFE_PROGID%", pname);

							string hostAccess = string.Empty;
							string hostProject = string.Empty;

							if (hostPIAs && piasList.Count > 0)
								GenerateHostAccess(OBDELIXProjectLang.VB, piasList, mso2000, Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {173})), ref hostAccess, ref hostProject);

							tString = tString.Replace("%SAFE_HOST_NAMESPACE%", hostProject);
							tString = tString.Replace("%SAFE_HOST_ACCESS%", hostAccess);

							char[] stringSeparators3 = new char[] {';'};
							tempArray = tString.Split(stringSeparators3);
			
							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
							}

							if (prjType == OBDELIXNewProjectType.SmartTags)
							{
								projFileInterm = "SmartTagImpl.vb";
								tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {33}));
								
								tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);

								tString = tString.Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								tString = tString.Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
	
								// SmartTagImpl.vb is the one VB file split on the apostrophe
								// rather than on ';'.
								char[] stringSeparators4 = new char[] {'\''};
								tempArray = tString.Split(stringSeparators4);
			
								if (tempArray.Length>0)
								{
									WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
								}
							}
							#endregion
						}
						catch (Exception ee)
						{
							// DoError reports the failure, and the project is still refreshed and
							// saved below.
							NativeMethods.DoError(this, ee);

							if (writerForAssembly != null)
								writerForAssembly.Close();
							if (fileOutputStream != null)
								fileOutputStream.Close();
						}

						// Save targets inputName.vbproj in the project folder.
						projectProperties.GetType().InvokeMember("Refresh", BindingFlags.InvokeMethod, null, projectProperties, null);
						object prjProp = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
						prjProp.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, inputName + ".vbproj")});

						// Shim or loader follows the same rule and steps as in the C# branch, with
						// VB passed to AddShim.
						if (canShim)
							originalProject = AddShim(prjType, OBDELIXProjectLang.VB, regKey, templateGenerator, newProjectLocation, newProjectName, string.Empty, projectFolder);
						else if (createLoader || createVSTOLoader)
						{
							string loaderPath = Path.Combine(newProjectLocation, "Loader");
							if (!Directory.Exists(loaderPath))
								Directory.CreateDirectory(loaderPath);

							if (Directory.Exists(loaderPath))
							{
								if (createLoader)
								{
									if (prjType == OBDELIXNewProjectType.XLLAddin)
									{
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader." + newProjectName + ".dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										ProjectItem proj_item = projectInstance.ProjectItems.AddFolder("Loader", null);
										if (File.Exists(Path.Combine(loaderPath, "adxloader.dll.manifest")))
											proj_item.ProjectItems.AddFromFile(Path.Combine(loaderPath, "adxloader.dll.manifest"));
									}
									else
									{
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader.dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										projectInstance.ProjectItems.AddFromDirectory(loaderPath);
									}
								}
								else
								{
									CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
									projectInstance.ProjectItems.AddFromDirectory(loaderPath);
								}
							}
						}
					}
					#endregion
					#region cpp

					else if (obdelixWizUI.CPP.Checked)
					{
						// The C++ branch writes no project file itself; it runs the installed
						// MC++EmptyProj.vsz wizard from the VC template folder, finds the new
						// project by name and then configures it through late-bound project-engine
						// objects.
						obdelixWizUI.Dispose();
						projectLanguage = OBDELIXProjectLang.CPP;

						// The template folder is looked up by the VC project-type GUID, used as it
						// stands.
						string templatePath = ((Solution)application.Solution).get_TemplatePath("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}");
						templatePath = Path.Combine(templatePath, "MC++EmptyProj.vsz");

						if (File.Exists(templatePath))
						{
							// LaunchWizard uses the activeContext field; any result other than
							// success releases the generator and is returned as is, skipping
							// everything below, setup included.
							_res = application.LaunchWizard(templatePath, ref activeContext);
							if (_res == wizardResult.wizardResultSuccess)
							{
								// The solution name and projectFolder follow the same rule as in
								// the other branches; no Create call is made here.
								if (newSolutionName == string.Empty)
								{
									if (sln.FullName != string.Empty)
										newSolutionName = Path.GetFileNameWithoutExtension(sln.FullName);
									else
										newSolutionName = newProjectName;
								}
								else
									projectFolder = newProjectName + "\\";

								// Projects are searched from index 1 by comparing names with
								// newProjectName; the first match becomes projectInstance, and
								// with no match it stays null.
								for (int i = 1; i <= sln.Projects.Count; i++)
								{
									if (NativeMethods.CompareOBDELIXStrings(sln.Projects.Item(i).Name, newProjectName))
									{
										projectInstance = sln.Projects.Item(i);
										break;
									}
								}
								
								/*** here we'll adjust the project properties ***/
								object prjProp = projectInstance.Object;
								// prjProp is the VC project object; Configurations, Tools and
								// later AddFile, AddFilter and Save are all called on it by name.
								object configurationsList = prjProp.GetType().InvokeMember("Configurations", BindingFlags.GetProperty, null, prjProp, null);
								// Only configurations 1 and 2 are adjusted, and both get identical
								// settings.
								for (int i = 1; i <= 2; i++)
								{
									object c = configurationsList.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, configurationsList, new object[] {i});

									// ManagedExtensions is set to 4 when old syntax was chosen and
									// to 3 otherwise, and ConfigurationType to 2; the numbers are
									// handed to the engine as they stand.
									if (useOldSyntax)
										c.GetType().InvokeMember("ManagedExtensions", BindingFlags.SetProperty, null, c, new object[] {4});
									else
										c.GetType().InvokeMember("ManagedExtensions", BindingFlags.SetProperty, null, c, new object[] {3});
									c.GetType().InvokeMember("ConfigurationType", BindingFlags.SetProperty, null, c, new object[] {2});

									object tools = c.GetType().InvokeMember("Tools", BindingFlags.GetProperty, null, c, null);
									object tool = null;
									// The tool count is read once before the loop, and each tool
									// is tested against the interface checks in order, so the
									// first matching check decides what is set.
									for (int j = 1, toolsCount = Convert.ToInt32(tools.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, tools, null)); j <= toolsCount; j++)
									{
										tool = tools.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, tools, new object[] {j});
										if (tool is IVCCLCompilerTool)
										{
											tool.GetType().InvokeMember("UsePrecompiledHeader", BindingFlags.SetProperty, null, tool, new object[] {2});
											// The using-directory value is the resource prefix
											// followed by the install folder and a closing double
											// quote.
											tool.GetType().InvokeMember("AdditionalUsingDirectories", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("CppProjectAdditionalUsingDirectories") + customParam + "\""});
										}
										else if (tool is IVCCLCompilerTool2)
										{
											tool.GetType().InvokeMember("UsePrecompiledHeader", BindingFlags.SetProperty, null, tool, new object[] {2});
											tool.GetType().InvokeMember("AdditionalUsingDirectories", BindingFlags.SetProperty, null, tool, new object[] {resources.GetString("CppProjectAdditionalUsingDirectories") + customParam + "\""});
										}
										else if (tool is IVCLinkerTool)
										{
											// For version "7.0" the linker output path uses
											// $(OutDir), for every other version
											// $(ConfigurationName); a program database path is set
											// only for "7.1" through "10.0".
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.0"))
												tool.GetType().InvokeMember("OutputFile", BindingFlags.SetProperty, null, tool, new string[] {"$(OutDir)/$(ProjectName).dll"});
											else
												tool.GetType().InvokeMember("OutputFile", BindingFlags.SetProperty, null, tool, new string[] {"$(ConfigurationName)/$(ProjectName).dll"});

											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
												tool.GetType().InvokeMember("ProgramDatabaseFile", BindingFlags.SetProperty, null, tool, new string[] {"$(ConfigurationName)/$(ProjectName).pdb"});

											// Every version gets /NOENTRY and TargetMachine 0;
											// KeyFile names newProjectName.snk whenever key
											// generation was chosen, although the file itself is
											// created only later in this branch.
											tool.GetType().InvokeMember("AdditionalOptions", BindingFlags.SetProperty, null, tool, new string[] {"/NOENTRY"});
											tool.GetType().InvokeMember("TargetMachine", BindingFlags.SetProperty, null, tool, new object[] {0});

											if (canCreateShim)
												tool.GetType().InvokeMember("KeyFile", BindingFlags.SetProperty, null, tool, new string[] {newProjectName + ".snk"});
										}
										else if (tool is IVCLinkerTool2)
										{
											tool.GetType().InvokeMember("OutputFile", BindingFlags.SetProperty, null, tool, new string[] {"$(ConfigurationName)/$(ProjectName).dll"});
											tool.GetType().InvokeMember("ProgramDatabaseFile", BindingFlags.SetProperty, null, tool, new string[] {"$(ConfigurationName)/$(ProjectName).pdb"});
											tool.GetType().InvokeMember("AdditionalOptions", BindingFlags.SetProperty, null, tool, new string[] {"/NOENTRY"});
											tool.GetType().InvokeMember("TargetMachine", BindingFlags.SetProperty, null, tool, new object[] {0});

											if (canCreateShim)
												tool.GetType().InvokeMember("KeyFile", BindingFlags.SetProperty, null, tool, new string[] {newProjectName + ".snk"});
										}
										else if (tool is IVCPreLinkEventTool)
										{
											// Build events are set only without the VSTO loader;
											// command lines and descriptions come from resources,
											// and the pre-link event gets ExcludedFromBuild 0
											// while the post-build event gets 1.
											if (!createVSTOLoader)
											{
												tool.GetType().InvokeMember("CommandLine", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("CppProjectPreLinkToolCommandLine")});
												tool.GetType().InvokeMember("Description", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("PerformingUnreg")});
												tool.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, tool, new object[] {0});
											}
										}
										else if (tool is IVCPreLinkEventTool2)
										{
											if (!createVSTOLoader)
											{
												tool.GetType().InvokeMember("CommandLine", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("CppProjectPreLinkToolCommandLine")});
												tool.GetType().InvokeMember("Description", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("PerformingUnreg")});
												tool.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, tool, new object[] {0});
											}
										}
										else if (tool is IVCPostBuildEventTool)
										{
											if (!createVSTOLoader)
											{
												tool.GetType().InvokeMember("CommandLine", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("CppProjectPostBuildToolCommandLine")});
												tool.GetType().InvokeMember("Description", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("PerformingReg")});
												tool.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, tool, new object[] {1});
											}
										}
										else if (tool is IVCPostBuildEventTool2)
										{
											if (!createVSTOLoader)
											{
												tool.GetType().InvokeMember("CommandLine", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("CppProjectPostBuildToolCommandLine")});
												tool.GetType().InvokeMember("Description", BindingFlags.SetProperty, null, tool, new string[] {resources.GetString("PerformingReg")});
												tool.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, tool, new object[] {1});
											}
										}
									}
								}

								// The second phase shares one try: any exception is shown by
								// DoError, the batch-file writer and stream are closed if open,
								// and the project is still saved below.
								string tString = string.Empty;
								FileStream buildFileStream = null;
								StreamWriter buildStreamWriter = null;
								try
								{
									// Only versions "7.1" through "10.0" get references and PIAs;
									// for any other version piasList stays null, which the
									// host-access check below tolerates by testing for null.
									if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
									{
										// The install folder is appended to
										// AssemblyReferenceSearchPaths with a ';' separator: an
										// existing "C:\Libs" becomes "C:\Libs;C:\Tools\Bin", and
										// an empty value becomes just "C:\Tools\Bin".
										string aRSP = Convert.ToString(prjProp.GetType().InvokeMember("AssemblyReferenceSearchPaths", BindingFlags.GetProperty, null, prjProp, null));
										if (aRSP == null || aRSP == string.Empty)
											aRSP = customParam;
										else
											aRSP = aRSP + ";" + customParam;

										prjProp.GetType().InvokeMember("AssemblyReferenceSearchPaths", BindingFlags.SetProperty, null, prjProp, new string[] {aRSP});

										// C++ references match the managed branches except that
										// System.Core is never added and product references only
										// have CopyLocal cleared.
										object references = prjProp.GetType().InvokeMember("References", BindingFlags.GetProperty, null, prjProp, null);
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Data.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Design.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Drawing.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Windows.Forms.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Xml.dll"});
										references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Configuration.Install.dll"});

										object aExRef = null;
										switch (prjType)
										{
											case OBDELIXNewProjectType.Addin:
												references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});

												aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
												aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false}); 

												if (createVSTOLoader)
												{
													aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.OfficeTools.dll"});
													aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false}); 

													aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.Office.Tools.Common.dll"});
													aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false}); 

													aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.VisualStudio.Tools.Applications.Runtime.dll"});
													aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false}); 
												}
												break;
											case OBDELIXNewProjectType.RTDServer:
												aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.RTD.2005.dll"});
												aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false}); 
												break;
											case OBDELIXNewProjectType.SmartTags:
												aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.SmartTag.2005.dll"});
												aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
												break;
											case OBDELIXNewProjectType.XLLAddin:
												references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});
												aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
												aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
												break;
										}

										if (hostPIAs)
											piasList = AddPIAs(OBDELIXProjectLang.CPP, supportedApps, references as References, Path.Combine(sdkRoot, "Bin\\sn.exe"), signAssembly, mso2000, customParam, regKey);
									}
									#region AssemblyInfo

									// The C++ AssemblyInfo gets the same three replacements as C#,
									// in the C++ attribute spelling.
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {8}));

									tString = tString.Replace("[assembly:AssemblyDelaySignAttribute(false)]", "[assembly:ComVisible(true)]");
									tString = tString.Replace("[assembly:AssemblyKeyFileAttribute(\"\")]", "//[assembly:AssemblyKeyFileAttribute(\"\")]");
									tString = tString.Replace("[assembly:AssemblyKeyNameAttribute(\"\")]", "//[assembly:AssemblyKeyNameAttribute(\"\")]");

									if (canCreateShim)
									{
										// CreateSNKFile gets null instead of a project object
										// here, and the key file, when it exists, is added through
										// the VC project's AddFile.
										CreateSNKFile(null, Path.Combine(sdkRoot, "Bin\\sn.exe"), newProjectLocation, newProjectName);

										if (File.Exists(Path.Combine(newProjectLocation, newProjectName + ".snk")))
										{
											prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, newProjectName + ".snk")});

											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.0"))
												tString = tString.Replace("[assembly:AssemblyKeyFileAttribute(\"\")]", "[assembly:AssemblyKeyFileAttribute(\"..\\\\" +  newProjectName + ".snk\")]");
											else if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1"))
												tString = tString.Replace("[assembly:AssemblyKeyFileAttribute(\"\")]", "[assembly:AssemblyKeyFileAttribute(\"" +  newProjectName + ".snk\")]");
										}
									}

									// Every C++ source and header file in this branch is split on
									// the apostrophe.
									char[] stringSeparators3 = new char[] {'\''};
									string[] strArr3 = tString.Split(stringSeparators3);
			
									if (strArr3.Length>0)
									{
										WriteStrings(Path.Combine(newProjectLocation, "AssemblyInfo.cpp"), strArr3);

										prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, "AssemblyInfo.cpp")});
									}

									#endregion

									// The .cpp module template depends on type and version: "7.1"
									// through "10.0" choose between old-syntax and new-syntax
									// templates, older versions use a single template, and only
									// those older Addins fill the ShimProgID placeholder in the
									// .cpp.
									switch (prjType)
									{
										case OBDELIXNewProjectType.Addin:
										{
											projFileInterm = "AddinModule.cpp";
											// For an Addin the old-syntax test comes first, so old
											// syntax wins over the VSTO loader template.
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {20}));
												else if (createVSTOLoader)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {186}));
												else
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {132}));
											}
											else
											{
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {9}));
												if (canShim)
													tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "this->ShimProgID = S\"" + newProjectName + "Shim.Proxy\";");
												else
													tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
											}
											break;
										}
										case OBDELIXNewProjectType.RTDServer:
										{
											projFileInterm = "RTDServerModule.cpp";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {30}));
												else
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {134}));
											}
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {26}));
											break;
										}
										case OBDELIXNewProjectType.SmartTags:
										{
											projFileInterm = "SmartTagModule.cpp";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {41}));
												else
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {136}));
											}
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {36}));
											break;
										}
										// XLLAddin has module templates only for "8.0" through
										// "10.0".
										case OBDELIXNewProjectType.XLLAddin:
										{
											projFileInterm = "XLLModule.cpp";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {192}));
											break;
										}
									}
			
									// Only the namespace placeholder is filled in the .cpp module;
									// the header below carries the rest.
									tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);

									char[] stringSeparators4 = new char[] {'\''};
									string[] strArr4 = tString.Split(stringSeparators4);
			
									if (strArr4.Length>0)
									{
										WriteStrings(Path.Combine(newProjectLocation, projFileInterm), strArr4);
										prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
									}

									// Stdafx.cpp comes from template 10 with the namespace filled.
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {10}));
									tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);

									char[] stringSeparators5 = new char[] {'\''};
									string[] strArr5 = tString.Split(stringSeparators5);
			
									if (strArr5.Length>0)
									{
										WriteStrings(Path.Combine(newProjectLocation, "Stdafx.cpp"), strArr5);

										// AddFile returns the new file item, and through it both
										// of its file configurations get UsePrecompiledHeader 1,
										// while the project-wide compiler setting above is 2.
										object stdafxRef = prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, "Stdafx.cpp")});

										object fileConfigurationList = stdafxRef.GetType().InvokeMember("FileConfigurations", BindingFlags.GetProperty, null, stdafxRef, null);
										for (int i = 1; i <= 2; i++)
										{
											object fileConfig = fileConfigurationList.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, fileConfigurationList, new object[] {i});
											object tool = fileConfig.GetType().InvokeMember("Tool", BindingFlags.GetProperty, null, fileConfig, null);
											tool.GetType().InvokeMember("UsePrecompiledHeader", BindingFlags.SetProperty, null, tool, new object[] {1});
										}
									}

									// For "7.1" and later, old syntax writes the shim ProgID with
									// an S"" literal, new syntax with L"", and the VSTO variant
									// always clears it. Example: "MyAddin" in new syntax gives
									// this->ShimProgID = L"MyAddinShim.Proxy";.
									switch (prjType)
									{
										case OBDELIXNewProjectType.Addin:
										{
											projFileInterm = "AddinModule.h";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
												{
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {19}));
													if (canShim)
														tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "this->ShimProgID = S\"" + newProjectName + "Shim.Proxy\";");
													else
														tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
												}
												else if (createVSTOLoader)
												{
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {187}));
													tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
												}
												else
												{
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {133}));
													if (canShim)
														tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "this->ShimProgID = L\"" + newProjectName + "Shim.Proxy\";");
													else
														tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
												}

												// For Addin headers the supported-applications block
												// is filled only for "7.1" and later.
												if (supportedApps > 0)
													tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.CPP, supportedApps));
												else
													tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
											}
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {7}));
											break;
										}
										case OBDELIXNewProjectType.RTDServer:
										{
											projFileInterm = "RTDServerModule.h";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {29}));
												else
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {135}));
											}
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {25}));
											break;
										}
										case OBDELIXNewProjectType.SmartTags:
										{
											projFileInterm = "SmartTagModule.h";
											if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												if (useOldSyntax)
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {40}));
												else
													tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {137}));
		
												if (canShim)
													tString = tString.Replace("%SAFE_USE_SHIM%", "true");
												else
													tString = tString.Replace("%SAFE_USE_SHIM%", "false");
											}
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {35}));
											break;
										}
										case OBDELIXNewProjectType.XLLAddin:
										{
											projFileInterm = "XLLModule.h";
											// XLLAddin headers exist only for "8.0" through "10.0"
											// and take the supported-applications block there.
											if (NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
											{
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {190}));
												if (supportedApps > 0)
													tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.CPP, supportedApps));
												else
													tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
											}
											break;
										}
									}
	
									// The shared placeholders, GUID and ProgID are filled in the
									// header, where pname becomes "MyAddin.AddinModule" for
									// project "MyAddin" and file "AddinModule.h".
									tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
									tString = tString.Replace("%SAFE_MODULE_NAME%", newProjectName);

									tString = tString.Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", NativeMethods.ToLowerOBDELIXString(newProjectName));
									fullGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
									tString = tString.Replace("%SAFE_GUID%", fullGuid);

									pname = newProjectName + "." + Path.GetFileNameWithoutExtension(projFileInterm);

									tString = tString.Replace("%SAFE_PROGID%", pname);

									string hostAccess = string.Empty;
									string hostProject = string.Empty;

									// Unlike the managed branches, piasList is checked for null
									// here, since versions outside "7.1" through "10.0" never call
									// AddPIAs.
									if (hostPIAs && piasList != null && piasList.Count > 0)
										GenerateHostAccess(OBDELIXProjectLang.CPP, piasList, mso2000, Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {175})), ref hostAccess, ref hostProject);

									tString = tString.Replace("%SAFE_HOST_NAMESPACE%", hostProject);
									// New-syntax C++ swaps every '*' in the host access code for
									// '^', so "Host::App*" becomes "Host::App^"; old syntax keeps
									// the text unchanged.
									if (!useOldSyntax)
										hostAccess = hostAccess.Replace("*", "^");
									tString = tString.Replace("%SAFE_HOST_ACCESS%", hostAccess);

									char[] stringSeparators6 = new char[] {'\''};
									string[] strArr6 = tString.Split(stringSeparators6);
			
									if (strArr6.Length>0)
									{
										WriteStrings(Path.Combine(newProjectLocation, projFileInterm), strArr6);
										object cppAItem = prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
									
										// For "7.1" and later the header's project item gets
										// FileType 1 when AddFile returned an item.
										if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
										{
											if (cppAItem != null)
												cppAItem.GetType().InvokeMember("FileType", BindingFlags.SetProperty, null, cppAItem, new object[] {1});
										}
									}

									// Stdafx.h is taken from template 11 unchanged, with no
									// placeholders filled.
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {11}));
									char[] stringSeparators7 = new char[] {'\''};
									string[] strArr7 = tString.Split(stringSeparators7);
			
									if (strArr7.Length>0)
									{
										WriteStrings(Path.Combine(newProjectLocation, "Stdafx.h"), strArr7);

										prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, "Stdafx.h")});
									}

									// C++ SmartTags add SmartTagImpl.cpp and SmartTagImpl.h,
									// chosen by version and syntax like the module files; only the
									// header receives the two fresh GUIDs.
									if (prjType == OBDELIXNewProjectType.SmartTags)
									{
										if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
										{
											if (useOldSyntax)
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {43}));
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {138}));
										}
										else
											tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {38}));
										tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
						
										char[] stringSeparators8 = new char[] {'\''};
										string[] strArr8 = tString.Split(stringSeparators8);
			
										if (strArr8.Length>0)
										{
											WriteStrings(Path.Combine(newProjectLocation, "SmartTagImpl.cpp"), strArr8);
											prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, "SmartTagImpl.cpp")});
										}
						
										if (NativeMethods.CompareOBDELIXStrings(regKey, "7.1") || NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
										{
											if (useOldSyntax)
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {42}));
											else
												tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {139}));
										}
										else
											tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {37}));
										tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);

										tString = tString.Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
										tString = tString.Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
	
										char[] stringSeparators9 = new char[] {'\''};
										string[] strArr9 = tString.Split(stringSeparators9);
			
										if (strArr9.Length>0)
										{
											WriteStrings(Path.Combine(newProjectLocation, "SmartTagImpl.h"), strArr9);
											prjProp.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, "SmartTagImpl.h")});
										}
									}

									// Without the VSTO loader, Pre-Link.bat and Post-Build.bat are
									// written in the project folder from resource lines, and the
									// %1%4 token in one line of each is replaced by the install
									// folder's Packages\VS2005 path.
									if (!createVSTOLoader)
									{
										// FileMode.Create overwrites an existing batch file;
										// writer and stream are closed right after each file, and
										// the catch closes them only when writing is interrupted.
										buildFileStream = new FileStream(Path.Combine(newProjectLocation, "Pre-Link.bat"), FileMode.Create, FileAccess.Write);
										buildStreamWriter = new StreamWriter(buildFileStream);
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject1"));
										buildStreamWriter.WriteLine("");
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject2_1").Replace("%1%4", Path.Combine(customParam, "Packages\\VS2005")));
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject3"));
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject4"));
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject5"));
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject6"));
										buildStreamWriter.WriteLine(":UnregError");
										buildStreamWriter.WriteLine(resources.GetString("UnregisterProject7"));
										buildStreamWriter.WriteLine(":UnregSuccess");
										buildStreamWriter.Close();
										buildFileStream.Close();

										buildFileStream = new FileStream(Path.Combine(newProjectLocation, "Post-Build.bat"), FileMode.Create, FileAccess.Write);
										buildStreamWriter = new StreamWriter(buildFileStream);
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject1"));
										buildStreamWriter.WriteLine("");
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject2"));
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject3_1").Replace("%1%4", Path.Combine(customParam, "Packages\\VS2005"))); 
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject4"));
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject5"));
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject6"));
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject7"));
										buildStreamWriter.WriteLine(":RegError");
										buildStreamWriter.WriteLine(resources.GetString("RegisterProject8"));
										buildStreamWriter.WriteLine(":RegSuccess");
										buildStreamWriter.Close();
										buildFileStream.Close();
									}
								}
								catch (Exception ee)
								{
									NativeMethods.DoError(this, ee);
									
									if (buildStreamWriter != null)
										buildStreamWriter.Close();
									if (buildFileStream != null)
										buildFileStream.Close();
								}
								// The VC project is saved in place, without a path argument.
								prjProp.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, prjProp, null);

								// For "8.0" through "10.0" the project is built right away with
								// the active configuration; the third argument makes the call wait
								// for the build to finish.
								if (NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
								{
									SolutionBuild sBuild = sln.SolutionBuild;
									sBuild.BuildProject(sBuild.ActiveConfiguration.Name, projectInstance.UniqueName, true);
								}
								// Shim or loader follows the same rule as elsewhere; here the
								// loader files are added through a VC filter rather than a folder
								// item.
								if (canShim)
									originalProject = AddShim(prjType, OBDELIXProjectLang.CPP, regKey, templateGenerator, newProjectLocation, newProjectName, string.Empty, projectFolder);
								else if (createLoader || createVSTOLoader)
								{
									string loaderPath = Path.Combine(newProjectLocation, "Loader");
									if (!Directory.Exists(loaderPath))
										Directory.CreateDirectory(loaderPath);

									if (Directory.Exists(loaderPath))
									{
										// The loader DLL is copied with the same naming rule as in
										// the managed branches, but the manifest is written in
										// every loader case.
										if (createLoader)
										{
											if (prjType == OBDELIXNewProjectType.XLLAddin)
												File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader." + newProjectName + ".dll"));
											else
												File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader.dll"));
										}

										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);

										// Adding the Loader filter and its files is best-effort,
										// and any failure is swallowed silently.
										try
										{
											// Every file added to the filter is excluded from the
											// build in configurations 1 and 2; an XLLAddin's DLL
											// is not added at all, and with only the VSTO loader
											// the filter holds vstoloader.manifest.
											object loaderFilter = prjProp.GetType().InvokeMember("AddFilter", BindingFlags.InvokeMethod, null, prjProp, new object[] {"Loader"});
											if (createLoader)
											{
												if (prjType != OBDELIXNewProjectType.XLLAddin)
												{
													object loader = loaderFilter.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, loaderFilter, new object[] {Path.Combine(newProjectLocation, "Loader\\adxloader.dll")});
													object config = loader.GetType().InvokeMember("FileConfigurations", BindingFlags.GetProperty, null, loader, null);
													for (int a = 1; a <= 2; a++)
													{
														object cconfig = config.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, config, new object[] {a});
														cconfig.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, cconfig, new object[] {true});
													}
												}

												object manifest = loaderFilter.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, loaderFilter, new object[] {Path.Combine(newProjectLocation, "Loader\\adxloader.dll.manifest")});
												object config2 = manifest.GetType().InvokeMember("FileConfigurations", BindingFlags.GetProperty, null, manifest, null);
												for (int a = 1; a <= 2; a++)
												{
													object cconfig = config2.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, config2, new object[] {a});
													cconfig.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, cconfig, new object[] {true});
												}
											}
											else
											{
												object manifest = loaderFilter.GetType().InvokeMember("AddFile", BindingFlags.InvokeMethod, null, loaderFilter, new object[] {Path.Combine(newProjectLocation, "Loader\\vstoloader.manifest")});
												object config = manifest.GetType().InvokeMember("FileConfigurations", BindingFlags.GetProperty, null, manifest, null);
												for (int a = 1; a <= 2; a++)
												{
													object cconfig = config.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, config, new object[] {a});
													cconfig.GetType().InvokeMember("ExcludedFromBuild", BindingFlags.SetProperty, null, cconfig, new object[] {true});
												}
											}
										}
										catch {}
									}
								}
							}
							else
							{
								// A failed .vsz wizard releases the generator and returns its
								// result, so no setup project is made.
								if (templateGenerator != null)
									System.Runtime.InteropServices.Marshal.ReleaseComObject(templateGenerator);
								return _res;
							}
						}
						else
						{
							// A missing .vsz file shows an error box and returns
							// wizardResultFailure.
							if (templateGenerator != null)
								System.Runtime.InteropServices.Marshal.ReleaseComObject(templateGenerator);
							MessageBox.Show(this, "Error while creating an empty template of the project.", "ObroVik .NET Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return wizardResult.wizardResultFailure;
						}
					}
					#endregion
					#region jsharp

					else if (obdelixWizUI.JSharp.Checked)
					{
						// The J# branch repeats the C# steps with J# templates and the apostrophe
						// separator, and uses package placeholders instead of namespace ones.
						obdelixWizUI.Dispose();
						projectLanguage = OBDELIXProjectLang.JSharp;

						if (newSolutionName == string.Empty)
						{
							if (sln.FullName != string.Empty)
								newSolutionName = Path.GetFileNameWithoutExtension(sln.FullName);
							else
								newSolutionName = newProjectName;
						}
						else
							projectFolder = newProjectName + "\\";
						
						// Like VB, an exclusive J# project creates its solution under inputName.
						if (exclusiveProject)
							sln.Create(newProjectLocation, inputName);

						string[] tempArray = null;
						string tString = string.Empty;
						string tPath = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "EmptyProject.vjsproj"));

						if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Templates)))
							Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Templates));

						tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {126}));

						tString = tString.Replace("$safeprojectname$", inputName);

						if (runtimeVersion != string.Empty)
							tString = tString.Replace("</AssemblyName>", "</AssemblyName>^    <TargetFrameworkVersion>v" + runtimeVersion + "</TargetFrameworkVersion>");

						char[] stringSeparators = new char[] {'^'};
						tempArray = tString.Split(stringSeparators);

						if (tempArray.Length>0)
							WriteStrings(tPath, tempArray);

						if (File.Exists(tPath))
						{
							projectInstance = (Project)sln.AddFromTemplate(tPath, newProjectLocation, inputName + ".vjsproj", exclusiveProject);
							File.Delete(tPath);
						}
						else
							throw new Exception("Error while creating an empty template of the project.");

						projectInstance.Properties.Item("OutputType").Value = 2;

						object projectProperties = projectInstance.Object;
						object references = projectProperties.GetType().InvokeMember("References", BindingFlags.GetProperty, null, projectProperties, null);

						try
						{
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.dll"});
							if (NativeMethods.CompareOBDELIXStrings(runtimeVersion, "3.5"))
							{
								object refInstance = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Core.dll"});
								refInstance.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, refInstance, new object[] {false});
							}
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Data.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Design.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Drawing.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Windows.Forms.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Xml.dll"});
							references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"System.Configuration.Install.dll"});

							object aExRef = null;
							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});

									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

									if (createVSTOLoader)
									{
										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.OfficeTools.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.Office.Tools.Common.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});

										aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Microsoft.VisualStudio.Tools.Applications.Runtime.dll"});
										aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
										aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									}
									break;
								case OBDELIXNewProjectType.RTDServer:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.RTD.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.SmartTags:
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.SmartTag.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
								case OBDELIXNewProjectType.XLLAddin:
									references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"Extensibility.dll"});
									aExRef = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[] {"ObroVik.MSO.2005.dll"});
									aExRef.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									aExRef.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, aExRef, new object[] {false});
									break;
							}

							#region PIAs
							
							if (hostPIAs)
								piasList = AddPIAs(OBDELIXProjectLang.JSharp, supportedApps, references as References, Path.Combine(sdkRoot, "Bin\\sn.exe"), signAssembly, mso2000, customParam, regKey);
							
							#endregion

							#region AssemblyInfo

							tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {13}));

							// The J# AssemblyInfo gets the delay-sign attribute swapped for
							// ComVisible(true) and both key attributes commented out by prefixing
							// "// ".
							tString = tString.Replace("@assembly AssemblyDelaySign(false)", "@assembly ComVisible(true)");
							tString = tString.Replace("/** @assembly AssemblyKeyFile(\"\") */", "// /** @assembly AssemblyKeyFile(\"\") */");
							tString = tString.Replace("/** @assembly AssemblyKeyName(\"\") */", "// /** @assembly AssemblyKeyName(\"\") */");

							if (canCreateShim)
							{
								CreateSNKFile(projectProperties, Path.Combine(sdkRoot, "Bin\\sn.exe"), newProjectLocation, newProjectName);

								if (File.Exists(Path.Combine(newProjectLocation, newProjectName + ".snk")))
								{
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, newProjectName + ".snk")});

									projectInstance.Properties.Item("SignAssembly").Value = true;
									projectInstance.Properties.Item("AssemblyOriginatorKeyFile").Value = newProjectName + ".snk";
								}
							}

							char[] stringSeparators2 = new char[] {'\''};
							tempArray = tString.Split(stringSeparators2);

							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, "AssemblyInfo.jsl"), tempArray);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, "AssemblyInfo.jsl")});
							}
							#endregion

							#region add client code to project

							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
								{
									projFileInterm = "AddinModule.jsl";
									if (createVSTOLoader)
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {185}));
									else
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {14}));

									// J# sets the shim ProgID through set_ShimProgID, ending the
									// statement with a semicolon, which is safe here because this
									// file splits on the apostrophe.
									if (canShim)
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "this.set_ShimProgID(\"" + newProjectName + "Shim.Proxy\");");
									else
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
	
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.JSharp, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
								case OBDELIXNewProjectType.RTDServer:
								{
									projFileInterm = "RTDServerModule.jsl";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {27}));
									break;
								}
								case OBDELIXNewProjectType.SmartTags:
								{
									projFileInterm = "SmartTagModule.jsl";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {44}));
									if (canShim)
										tString = tString.Replace("%SAFE_USE_SHIM%", "true");
									else
										tString = tString.Replace("%SAFE_USE_SHIM%", "false");
									break;
								}
								case OBDELIXNewProjectType.XLLAddin:
								{
									projFileInterm = "XLLModule.jsl";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {191}));
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.JSharp, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
							}

							// J# templates use %SAFE_PACKAGE_NAME% placeholders, filled with the
							// project name and its lower-case form.
							tString = tString.Replace("%SAFE_PACKAGE_NAME%", newProjectName);
							tString = tString.Replace("%SAFE_MODULE_NAME%", newProjectName);

							tString = tString.Replace("%SAFE_PACKAGE_NAME_TOLOWER%", NativeMethods.ToLowerOBDELIXString(newProjectName));
							fullGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
							tString = tString.Replace("%SAFE_GUID%", fullGuid);

							pname = newProjectName + "." + Path.GetFileNameWithoutExtension(projFileInterm);

							tString = tString.Replace("%SAFE_PROGID%", pname);

							string hostAccess = string.Empty;
							string hostProject = string.Empty;

							// Host access uses template 174 for J#, under the same conditions as
							// in C#.
							if (hostPIAs && piasList.Count > 0)
								GenerateHostAccess(OBDELIXProjectLang.JSharp, piasList, mso2000, Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {174})), ref hostAccess, ref hostProject);

							tString = tString.Replace("%SAFE_HOST_NAMESPACE%", hostProject);
							tString = tString.Replace("%SAFE_HOST_ACCESS%", hostAccess);

							char[] stringSeparators3 = new char[] {'\''};
							tempArray = tString.Split(stringSeparators3);
			
							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
								object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
								object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
								proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
							}

							if (prjType == OBDELIXNewProjectType.SmartTags)
							{
								projFileInterm = "SmartTagImpl.jsl";
								tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {45}));

								tString = tString.Replace("%SAFE_PACKAGE_NAME%", newProjectName);

								tString = tString.Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								tString = tString.Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));

								char[] stringSeparators4 = new char[] {'\''};
								tempArray = tString.Split(stringSeparators4);
			
								if (tempArray.Length>0)
								{
									WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
									object project = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
									object proj_items = project.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, project, null);
									proj_items.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, proj_items, new string[] {Path.Combine(newProjectLocation, projFileInterm)});
								}
							}
							
							#endregion
						}
						catch (Exception ee)
						{
							NativeMethods.DoError(this, ee);
						}

						projectProperties.GetType().InvokeMember("Refresh", BindingFlags.InvokeMethod, null, projectProperties, null);
						object prjProp = projectProperties.GetType().InvokeMember("Project", BindingFlags.GetProperty, null, projectProperties, null);
						prjProp.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, prjProp, new string[] {Path.Combine(newProjectLocation, inputName + ".vjsproj")});

						
						if (canShim)
							originalProject = AddShim(prjType, OBDELIXProjectLang.JSharp, regKey, templateGenerator, newProjectLocation, newProjectName, string.Empty, projectFolder);
						else if (createLoader || createVSTOLoader)
						{
							// Loader handling repeats the C# branch step for step.
							string loaderPath = Path.Combine(newProjectLocation, "Loader");
							if (!Directory.Exists(loaderPath))
								Directory.CreateDirectory(loaderPath);

							if (Directory.Exists(loaderPath))
							{
								if (createLoader)
								{
									if (prjType == OBDELIXNewProjectType.XLLAddin)
									{
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader." + newProjectName + ".dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										ProjectItem proj_item = projectInstance.ProjectItems.AddFolder("Loader", null);
										if (File.Exists(Path.Combine(loaderPath, "adxloader.dll.manifest")))
											proj_item.ProjectItems.AddFromFile(Path.Combine(loaderPath, "adxloader.dll.manifest"));
									}
									else
									{
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader.dll"));
										CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
										projectInstance.ProjectItems.AddFromDirectory(loaderPath);
									}
								}
								else
								{
									CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
									projectInstance.ProjectItems.AddFromDirectory(loaderPath);
								}
							}
						}
					}
					#endregion
					#region chrome

					else if (obdelixWizUI.Chrome.Checked)
					{
						// The Chrome branch uses typed VSProject and References objects instead of
						// reflection, chooses between two project file formats, and builds the
						// project right after saving it.
						obdelixWizUI.Dispose();
						projectLanguage = OBDELIXProjectLang.Chrome;

						if (newSolutionName == string.Empty)
						{
							if (sln.FullName != string.Empty)
								newSolutionName = Path.GetFileNameWithoutExtension(sln.FullName);
							else
								newSolutionName = newProjectName;
						}
						else
							projectFolder = newProjectName + "\\";

						string[] tempArray = null;
						string tString = string.Empty;

						if (exclusiveProject)
							sln.Create(newProjectLocation, inputName);
	
						// The registered project types under the current registry root are
						// scanned; when any DefaultProjectExtension contains "oxygene",
						// oxygenePresent is set and the scan stops. Any registry error is
						// swallowed, leaving the flag false.
						try
						{
							using (OBDELIXRegistry baseKey = OBDELIXRegistry.LocalMachine.OpenKey(application.RegistryRoot + "\\" + "Projects", false))
							{
								if (baseKey.CurrentKey != null)
								{
									foreach (string tempKeyName in baseKey.CurrentKey.GetSubKeyNames())
									{
										using (OBDELIXRegistry tempKey = OBDELIXRegistry.OpenSubKey(baseKey, tempKeyName, false))
										{
											if (tempKey.CurrentKey != null && NativeMethods.IndexOfOBDELIXString(tempKey.CurrentKey.GetValue("DefaultProjectExtension", "").ToString(), "oxygene") >= 0)
											{
												oxygenePresent = true;
												break;
											}
										}
									}
								}
							}
						}
						catch{}

						string tPath = string.Empty;
						// The temporary file name, and later the project file extension, follow
						// the same flag.
						if (oxygenePresent)
							tPath = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "Empty Project.oxygene"));
						else
							tPath = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "Empty Project.chrome"));

						if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Templates)))
							Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Templates));
						
						// With the flag set, the project template text comes from
						// GetChromeTemplate instead of the generator.
						if (oxygenePresent)
							tString = GetChromeTemplate(regKey);
						else
							tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {179}));

						// This project template uses %PROJECTNAME% rather than $safeprojectname$,
						// and gets the same optional TargetFrameworkVersion insertion.
						tString = tString.Replace("%PROJECTNAME%", inputName);
						if (runtimeVersion != string.Empty)
							tString = tString.Replace("</AssemblyName>", "</AssemblyName>^    <TargetFrameworkVersion>v" + runtimeVersion + "</TargetFrameworkVersion>");

						char[] stringSeparators = new char[] {'^'};
						tempArray = tString.Split(stringSeparators);
			
						if (tempArray.Length>0)
							WriteStrings(tPath, tempArray);

						if (File.Exists(tPath))
						{
							if (oxygenePresent)
								projectInstance = (Project)sln.AddFromTemplate(tPath, newProjectLocation, inputName + ".oxygene", exclusiveProject);
							else
								projectInstance = (Project)sln.AddFromTemplate(tPath, newProjectLocation, inputName + ".chrome", exclusiveProject);

							File.Delete(tPath);
						}
						else
							throw new Exception("Error while creating an empty template of the project.");

						// projectInstance.Object is cast with 'as', so the typed References
						// collection is reachable only when the project object really is a
						// VSProject.
						VSProject vsProject2 = projectInstance.Object as VSProject;
						References vsReferences = vsProject2.References;
	
						StreamWriter writerForAssembly = null;
						FileStream fileOutputStream = null;
						try
						{
							// System.dll is not added explicitly here, and System.Core follows the
							// same "3.5" rule without any SpecificVersion setting.
							vsReferences.Add("System.Data.dll");
							if (NativeMethods.CompareOBDELIXStrings(runtimeVersion, "3.5"))
								vsReferences.Add("System.Core.dll");
							vsReferences.Add("System.Design.dll");
							vsReferences.Add("System.Drawing.dll");
							vsReferences.Add("System.Xml.dll");
							vsReferences.Add("System.Configuration.Install.dll");
							vsReferences.Add("System.Windows.Forms.dll");

							Reference vsRef = null;
							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
									vsReferences.Add("Extensibility.dll");
									vsRef = vsReferences.Add("ObroVik.MSO.2005.dll");
									vsRef.CopyLocal = false;

									if (createVSTOLoader)
									{
										vsRef = vsReferences.Add("ObroVik.MSO.OfficeTools.dll");
										vsRef.CopyLocal = false;

										vsRef = vsReferences.Add("Microsoft.Office.Tools.Common.dll");
										vsRef.CopyLocal = false;

										vsRef = vsReferences.Add("Microsoft.VisualStudio.Tools.Applications.Runtime.dll");
										vsRef.CopyLocal = false;
									}
									break;
								case OBDELIXNewProjectType.RTDServer:
									vsRef = vsReferences.Add("ObroVik.RTD.2005.dll");
									vsRef.CopyLocal = false;
									break;
								case OBDELIXNewProjectType.SmartTags:
									vsRef = vsReferences.Add("ObroVik.SmartTag.2005.dll");
									vsRef.CopyLocal = false;
									break;
								// For XLLAddin, Extensibility also gets CopyLocal cleared here,
								// unlike in the other branches.
								case OBDELIXNewProjectType.XLLAddin:
									vsRef = vsReferences.Add("Extensibility.dll");
									vsRef.CopyLocal = false;
									vsRef = vsReferences.Add("ObroVik.MSO.2005.dll");
									vsRef.CopyLocal = false;
									break;
							}

							#region PIAs
							
							// AddPIAs receives the typed references collection directly.
							if (hostPIAs)
								piasList = AddPIAs(OBDELIXProjectLang.Chrome, supportedApps, vsReferences, Path.Combine(sdkRoot, "Bin\\sn.exe"), signAssembly, mso2000, customParam, regKey);

							#endregion

							#region AssemblyInfo

							// The AssemblyInfo.pas template fills only the namespace; when the key
							// file exists, the empty AssemblyKeyFile attribute is rewritten to
							// name it, for example [assembly: AssemblyKeyFile('MyAddin.snk')],
							// instead of setting project properties.
							tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {171}));

							tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);

							if (canCreateShim)
							{
								CreateSNKFile(vsProject2, Path.Combine(sdkRoot, "Bin\\sn.exe"), newProjectLocation, newProjectName);

								if (File.Exists(Path.Combine(newProjectLocation, newProjectName + ".snk")))
								{
									Project project = vsProject2.Project as Project;
									ProjectItems proj_items = project.ProjectItems;
									proj_items.AddFromFile(Path.Combine(newProjectLocation, newProjectName + ".snk"));
									tString = tString.Replace("[assembly: AssemblyKeyFile('')]", "[assembly: AssemblyKeyFile('" + newProjectName + ".snk')]");
								}
							}

							// The '^' is the line separator for every Chrome file.
							char[] stringSeparators2 = new char[] {'^'};
							tempArray = tString.Split(stringSeparators2);

							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, "AssemblyInfo.pas"), tempArray);
								Project project = vsProject2.Project as Project;
								ProjectItems proj_items = project.ProjectItems;
								proj_items.AddFromFile(Path.Combine(newProjectLocation, "AssemblyInfo.pas"));
							}
							#endregion

							#region add client code to project

							switch (prjType)
							{
								case OBDELIXNewProjectType.Addin:
								{
									projFileInterm = "AddinModule.pas";
									if (createVSTOLoader)
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {184}));
									else
										tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {158}));

									// %SAFE_CLASS_NAME% receives the fixed module class name of
									// each type.
									tString = tString.Replace("%SAFE_CLASS_NAME%", "AddinModule");

									if (canShim)
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "self.ShimProgID := '" + newProjectName + "Shim.Proxy';");
									else
										tString = tString.Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
	
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.Chrome, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
								case OBDELIXNewProjectType.RTDServer:
								{
									projFileInterm = "RTDServerModule.pas";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {159}));
									tString = tString.Replace("%SAFE_CLASS_NAME%", "RTDServerModule");
									break;
								}
								case OBDELIXNewProjectType.SmartTags:
								{
									projFileInterm = "SmartTagModule.pas";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {160}));
									tString = tString.Replace("%SAFE_CLASS_NAME%", "SmartTagModule");
									if (canShim)
										tString = tString.Replace("%SAFE_USE_SHIM%", "True");
									else
										tString = tString.Replace("%SAFE_USE_SHIM%", "False");
									break;
								}
								case OBDELIXNewProjectType.XLLAddin:
								{
									projFileInterm = "XLLModule.pas";
									tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {195}));
									tString = tString.Replace("%SAFE_CLASS_NAME%", "XLLModule");
									if (supportedApps > 0)
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", GenerateSupportedApps(OBDELIXProjectLang.Chrome, supportedApps));
									else
										tString = tString.Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
									break;
								}
							}
							
							tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
							tString = tString.Replace("%SAFE_MODULE_NAME%", newProjectName);

							tString = tString.Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", NativeMethods.ToLowerOBDELIXString(newProjectName));
							fullGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
							tString = tString.Replace("%SAFE_GUID%", fullGuid);

							pname = newProjectName + "." + Path.GetFileNameWithoutExtension(projFileInterm);

							tString = tString.Replace("%SAFE_PROGID%", pname);

							string hostAccess = string.Empty;
							// hostProject defaults to ";^", so even without PIAs the namespace
							// placeholder becomes a semicolon followed by a line break after the
							// split.
							string hostProject = ";^";

							if (hostPIAs && piasList.Count > 0)
								GenerateHostAccess(OBDELIXProjectLang.Chrome, piasList, mso2000, Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {178})), ref hostAccess, ref hostProject);

							tString = tString.Replace("%SAFE_HOST_NAMESPACE%", hostProject);
							tString = tString.Replace("%SAFE_HOST_ACCESS%", hostAccess);
							
							char[] stringSeparators3 = new char[] {'^'};
							tempArray = tString.Split(stringSeparators3);
			
							if (tempArray.Length>0)
							{
								WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
								Project project = vsProject2.Project as Project;
								ProjectItems proj_items = project.ProjectItems;
								proj_items.AddFromFile(Path.Combine(newProjectLocation, projFileInterm));
							}

							if (prjType == OBDELIXNewProjectType.SmartTags)
							{
								projFileInterm = "SmartTagImpl.pas";
								tString = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator, new object[] {161}));
								tString = tString.Replace("%SAFE_NAMESPACE_NAME%", newProjectName);
								
								tString = tString.Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								tString = tString.Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));

								tString = tString.Replace("%SAFE_CLASS_NAME%", "SmartTagModule");
								char[] stringSeparators4 = new char[] {'^'};
								tempArray = tString.Split(stringSeparators4);
			
								if (tempArray.Length>0)
								{
									WriteStrings(Path.Combine(newProjectLocation, projFileInterm), tempArray);
									Project project = vsProject2.Project as Project;
									ProjectItems proj_items = project.ProjectItems;
									proj_items.AddFromFile(Path.Combine(newProjectLocation, projFileInterm));
								}
							}
							#endregion
						}
						catch (Exception ee)
						{
							NativeMethods.DoError(this, ee);
	
							if (writerForAssembly != null)
								writerForAssembly.Close();
							if (fileOutputStream != null)
								fileOutputStream.Close();
						}

						// The project is saved with the extension matching oxygenePresent.
						Project project3 = vsProject2.Project as Project;
						if (oxygenePresent)
							project3.Save(Path.Combine(newProjectLocation, inputName + ".oxygene"));
						else
							project3.Save(Path.Combine(newProjectLocation, inputName + ".chrome"));
						// The build runs here for every version, waiting for it to finish, unlike
						// the C++ branch, which builds only for "8.0" through "10.0".
						SolutionBuild sBuild = sln.SolutionBuild;
						sBuild.BuildProject(sBuild.ActiveConfiguration.Name, projectInstance.UniqueName, true);

						// The Chrome loader path copies the DLL and writes the manifest but adds
						// neither to the project.
						if (canShim)
							originalProject = AddShim(prjType, OBDELIXProjectLang.Chrome, regKey, templateGenerator, newProjectLocation, newProjectName, string.Empty, projectFolder);
						else if (createLoader || createVSTOLoader)
						{
							string loaderPath = Path.Combine(newProjectLocation, "Loader");
							if (!Directory.Exists(loaderPath))
								Directory.CreateDirectory(loaderPath);

							if (Directory.Exists(loaderPath))
							{
								if (createLoader)
								{
									if (prjType == OBDELIXNewProjectType.XLLAddin)
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader." + newProjectName + ".dll"));
									else
										File.Copy(Path.Combine(customParam, "..\\Redistributables\\adxloader.dll"), Path.Combine(newProjectLocation, "Loader\\adxloader.dll"));
								}

								CreateLoaderManifest(loaderPath, newProjectName, createVSTOLoader, prjType);
							}
						}
					}
					#endregion

					// The first generator is released once every language branch is done; setup
					// creates its own instance.
					if (templateGenerator != null)
						System.Runtime.InteropServices.Marshal.ReleaseComObject(templateGenerator);

					// The deployment project type is found as the registry subkey whose
					// DefaultProjectExtension equals "vdproj"; its ProjectTemplatesDir value
					// serves only as a presence test for the setup step, and registry errors are
					// swallowed.
					string ObroVikVSDIR = string.Empty;
					try
					{
						using (OBDELIXRegistry baseKey = OBDELIXRegistry.LocalMachine.OpenKey(application.RegistryRoot + "\\" + "Projects", false))
						{
							if (baseKey.CurrentKey != null)
							{
								foreach (string tempKeyName in baseKey.CurrentKey.GetSubKeyNames())
								{
									using (OBDELIXRegistry tempKey = OBDELIXRegistry.OpenSubKey(baseKey, tempKeyName, false))
									{
										if (tempKey.CurrentKey != null && NativeMethods.CompareOBDELIXStrings(tempKey.CurrentKey.GetValue("DefaultProjectExtension", "").ToString(), "vdproj"))
										{
											ObroVikVSDIR = (string)tempKey.CurrentKey.GetValue("ProjectTemplatesDir", "");
											break;
										}
									}
								}
							}
						}
					}
					catch{}

					#region setup

					// A setup project is made only when the setup checkbox stayed checked, the
					// deployment project type was found and a project exists.
					if (deploySetup && ObroVikVSDIR != string.Empty && projectInstance != null)
					{
						Project X = null;

						// Setup generation is limited to versions "8.0" through "10.0".
						if (NativeMethods.CompareOBDELIXStrings(regKey, "8.0") || NativeMethods.CompareOBDELIXStrings(regKey, "9.0") || NativeMethods.CompareOBDELIXStrings(regKey, "10.0"))
						{
							object templateGenerator2 = null;
							try
							{
								// The setup project lives in an inputName + "Setup" subfolder of
								// the project folder.
								if (!Directory.Exists(Path.Combine(newProjectLocation, inputName + "Setup")))
									Directory.CreateDirectory(Path.Combine(newProjectLocation, inputName + "Setup"));
								
								// The second generator is created from the same Type, because the
								// first has already been released.
								templateGenerator2 = Activator.CreateInstance(templateGeneratorType);

								// isOBDELIXShim stays true unless a real shim ProjectGUID is read;
								// while true, shim entries in the setup file are filtered out.
								bool isOBDELIXShim = true;
								string template = string.Empty;
								string projectGuid = string.Empty;
								string strGuid = string.Empty;
								// setupType fills %ActionFileType%: "1" by default and "2" only
								// for an Addin or XLLAddin with the VSTO loader and no regular
								// loader.
								string setupType = "1";
								string customArgsI = string.Empty;
								string customArgsU = string.Empty;
								string customAction = string.Empty;
								string deploymentDllName = string.Empty;
								string uninstallEntryPoint = string.Empty;
								string archGuid = string.Empty;

								// Template 176 serves Addin and XLLAddin, 177 RTDServer and
								// SmartTags, and 180 every type in a Chrome project without the
								// oxygene format. Then the install mode is chosen: a regular
								// loader sets DllRegister and DllUnregister entry points;
								// otherwise a custom-action argument names the project DLL, or the
								// shim DLL when a shim exists.
								switch (prjType)
								{
									case OBDELIXNewProjectType.Addin :
									case OBDELIXNewProjectType.XLLAddin :
									{
										if (projectLanguage == OBDELIXProjectLang.Chrome)
										{
											if (oxygenePresent)
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {176}));
											else
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {180}));
										}
										else
											template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {176}));

										if (createLoader)
										{
											deploymentDllName = "DllRegister";
											uninstallEntryPoint = "DllUnregister";
										}
										else if (createVSTOLoader)
										{
											// The VSTO install and uninstall arguments are stored
											// with backslash-escaped quotes and doubled
											// backslashes for the setup file text.
											setupType = "2";
											customArgsI = "/install=\\\"[TARGETDIR]\\\\vstoloader.manifest\\\" /displayerrors=1";
											customArgsU = "/uninstall=\\\"[TARGETDIR]\\\\vstoloader.manifest\\\"";
										}
										else if (originalProject == null)
											customAction = "/Addin=\\\"[TARGETDIR]\\\\" + inputName + ".dll\\\"";
										else
											customAction = "/Shim=\\\"[TARGETDIR]\\\\" + inputName + "Shim.dll\\\"";

										break;
									}
									// RTDServer and SmartTags ignore the VSTO loader, so without a
									// regular loader they always get a custom action.
									case OBDELIXNewProjectType.RTDServer:
									{
										if (projectLanguage == OBDELIXProjectLang.Chrome)
										{
											if (oxygenePresent)
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {177}));
											else
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {180}));
										}
										else
											template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {177}));

										// Example: inputName "MyRtd" without loader or shim
										// produces the text /RTD=\"[TARGETDIR]\\MyRtd.dll\" in the
										// setup file.
										if (createLoader)
										{
											deploymentDllName = "DllRegister";
											uninstallEntryPoint = "DllUnregister";
										}
										else if (originalProject == null)
											customAction = "/RTD=\\\"[TARGETDIR]\\\\" + inputName + ".dll\\\"";
										else
											customAction = "/Shim=\\\"[TARGETDIR]\\\\" + inputName + "Shim.dll\\\"";

										break;
									}
									case OBDELIXNewProjectType.SmartTags:
									{
										if (projectLanguage == OBDELIXProjectLang.Chrome)
										{
											if (oxygenePresent)
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {177}));
											else
												template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {180}));
										}
										else
											template = Convert.ToString(templateGeneratorType.InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, templateGenerator2, new object[] {177}));

										if (createLoader)
										{
											deploymentDllName = "DllRegister";
											uninstallEntryPoint = "DllUnregister";
										}
										else if (originalProject == null)
											customAction = "/SmartTag=\\\"[TARGETDIR]\\\\" + inputName + ".dll\\\"";
										else
											customAction = "/Shim=\\\"[TARGETDIR]\\\\" + inputName + "Shim.dll\\\"";

										break;
									}
								}

								// The setup project name is inputName + "Setup", matching the
								// folder created above.
								template = template.Replace("%ProjectName%", inputName + "Setup");
								// %GUID1% through %GUID24% each get a different 32-digit
								// upper-case GUID; Replace changes every occurrence, so a
								// placeholder used twice gets one value, and the closing '%' keeps
								// %GUID1% from matching inside %GUID10%.
								for (int i = 1; i <= 24; i++)
								{
									strGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("N"));
									template = template.Replace("%GUID" + i.ToString() + "%", strGuid);
								}

								// archGuid is remembered because the entry carrying it is dropped
								// later and the remaining mentions of it are rewritten.
								archGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("N"));
								template = template.Replace("%ApplicationFolder%", archGuid);

								// These IDs use the dashed form with dashes turned into
								// underscores, giving upper-case hex groups of 8, 4, 4, 4 and 12
								// digits joined by '_'.
								strGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("D").Replace("-", "_"));
								template = template.Replace("%GUIDID1%", strGuid);
								strGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("D").Replace("-", "_"));
								template = template.Replace("%GUIDID2%", strGuid);
								strGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("D").Replace("-", "_"));
								template = template.Replace("%GUIDID3%", strGuid);

								// actionGuid fills %ManagedActionID%, also becomes
								// %ActionObjectID% when no loader is used, and marks the entry to
								// drop when a loader is used.
								string actionGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("D").Replace("-", "_"));
								template = template.Replace("%ManagedActionID%", actionGuid);

								template = template.Replace("%CustomAction%", customAction);
								template = template.Replace("%CustomArgumentsI%", customArgsI);
								template = template.Replace("%CustomArgumentsU%", customArgsU);

								// The entry points stay empty except with the regular loader.
								template = template.Replace("%InstallEntryPoint%", deploymentDllName);
								template = template.Replace("%UninstallEntryPoint%", uninstallEntryPoint);

								// GetSystemVersion returns a string such as "v2.0.50727", and
								// Remove(0, 1) drops the leading 'v' to give "2.0.50727".
								template = template.Replace("%RuntimeVersion%", RuntimeEnvironment.GetSystemVersion().Remove(0, 1));
								
								// Backslashes are doubled for the setup file text, so
								// "C:\Tools\Bin" becomes "C:\\Tools\\Bin".
								template = template.Replace("%OBDELIXBinFolder%", customParam.Replace("\\", "\\\\"));
								// The version is this wizard assembly's four version parts joined
								// with dots, for example 1.2.3.4.
								template = template.Replace("%OBDELIXVersion%", this.GetType().Assembly.GetName().Version.Major.ToString() + "." + this.GetType().Assembly.GetName().Version.Minor.ToString() + "." + this.GetType().Assembly.GetName().Version.Build.ToString() + "." + this.GetType().Assembly.GetName().Version.Revision.ToString());
								
								// Product, package and upgrade codes are fresh braced upper-case
								// GUIDs, so each generated setup gets new codes.
								template = template.Replace("%ProductCode%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("B")));
								template = template.Replace("%PackageCode%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("B")));
								template = template.Replace("%UpgradeCode%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("B")));
								
								// %AddinOutput% receives inputName, the output name of the main
								// project.
								template = template.Replace("%AddinOutput%", inputName);

								XmlTextReader reader = null;
								projectGuid = string.Empty;
								try
								{
									// The main project's GUID is read from its project file: a C++
									// file has it as the ProjectGUID attribute of the root
									// element, while other files are scanned for a PROJECTGUID
									// element. The resolver is cleared so no external resource is
									// loaded, and any error leaves the GUID empty.
									reader = new XmlTextReader(projectInstance.FullName);
									reader.XmlResolver = null;
									reader.MoveToContent();
									if (projectLanguage == OBDELIXProjectLang.CPP)
										projectGuid = reader.GetAttribute("ProjectGUID");
									else
									{
										reader.Read();
										while (!reader.EOF)
										{
											reader.Read();
											reader.MoveToContent();
											if (reader.NodeType == XmlNodeType.Element && NativeMethods.CompareOBDELIXStrings(reader.Name, "PROJECTGUID"))
											{
												projectGuid = reader.ReadElementContentAsString();
												break;
											}
										}
									}
								}
								catch{}
								finally
								{
									if (reader != null)
										reader.Close();
								}
								template = template.Replace("%AddinProjectID%", projectGuid);

								// shimGuid fills %ShimID% and later identifies the shim entry to
								// drop while no real shim GUID was found.
								string shimGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("N"));
								template = template.Replace("%ShimID%", shimGuid);

								// Without a shim project, or when its GUID cannot be read, a fresh
								// GUID stands in. Finding a real ProjectGUID clears isOBDELIXShim,
								// which stops the shim entries from being filtered out.
								projectGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("B"));
								if (originalProject != null)
								{
									try
									{
										reader = new XmlTextReader(originalProject.FullName);
										reader.XmlResolver = null;
										reader.MoveToContent();
										// The shim project's GUID is read as an attribute of its
										// root element, as for a C++ project.
										projectGuid = reader.GetAttribute("ProjectGUID");
										if (projectGuid != null && projectGuid != string.Empty)
											isOBDELIXShim = false;
									}
									catch {}
									finally
									{
										if (reader != null)
											reader.Close();
									}
								}
								template = template.Replace("%ShimProjectID%", projectGuid);

								// manifestGuid and the loader ID now held in strGuid are kept so
								// that, without any loader, the entries carrying them can be
								// dropped; strGuid no longer holds the earlier GUIDID values.
								string manifestGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("N"));
								template = template.Replace("%LoaderManifestID%", manifestGuid);
								
								strGuid = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString("N"));
								template = template.Replace("%LoaderID%", strGuid);

								template = template.Replace("%ActionFileType%", setupType);
								// With the regular loader, the loader path is the relative Loader
								// folder with its backslash doubled and the action DLL is the
								// copied loader, named after the project for XLLAddin; the loader
								// ID doubles as the action object ID and InstallerClass is FALSE.
								if (createLoader)
								{
									template = template.Replace("%OBDELIXLoaderPath%", "..\\\\Loader");
									if (prjType == OBDELIXNewProjectType.XLLAddin)
									{
										template = template.Replace("%OBDELIXLoaderDll%", "adxloader." + inputName + ".dll");
										template = template.Replace("%ActionDll%", "adxloader." + inputName + ".dll");
									}
									else
									{
										template = template.Replace("%OBDELIXLoaderDll%", "adxloader.dll");
										template = template.Replace("%ActionDll%", "adxloader.dll");
									}
									template = template.Replace("%ActionObjectID%", strGuid);
									template = template.Replace("%InstallerClass%", "FALSE");
								}
								else if (createVSTOLoader)
								{
									template = template.Replace("%ActionDll%", "adxregaddin.exe");
									template = template.Replace("%ActionObjectID%", strGuid);
									template = template.Replace("%InstallerClass%", "FALSE");
									// With only the VSTO loader, every mention of
									// adxloader.dll.manifest in the text is replaced by
									// vstoloader.manifest, and the action runs adxregaddin.exe
									// from the redistributables folder.
									template = template.Replace("adxloader.dll.manifest", "vstoloader.manifest");

									// GetFullPath resolves the "..", so "C:\Tools\Bin" gives
									// C:\Tools\Redistributables, written into the text as
									// "C:\\Tools\\Redistributables".
									string redistFolder = Path.GetFullPath(Path.Combine(customParam, "..\\Redistributables"));

									template = template.Replace("%OBDELIXLoaderPath%", redistFolder.Replace("\\", "\\\\"));
									template = template.Replace("%OBDELIXLoaderDll%", "adxregaddin.exe");
								}
								else
								{
									// Without any loader the loader placeholders are emptied and
									// an installer class in ObroVik.Install.2005.dll runs,
									// identified by actionGuid.
									template = template.Replace("%OBDELIXLoaderDll%", string.Empty);
									template = template.Replace("%OBDELIXLoaderPath%", string.Empty);
									template = template.Replace("%ActionDll%", "ObroVik.Install.2005.dll");
									template = template.Replace("%ActionObjectID%", actionGuid);
									template = template.Replace("%InstallerClass%", "TRUE");
								}

								// The setup template is split on ';', so every semicolon in it is
								// a line break.
								char[] stringSeparators = new char[] {';'};
								string[] arTemplate = template.Split(stringSeparators);
			
								if (arTemplate.Length>0)
								{
									// For project folder "C:\Projects\MyAddin" and inputName
									// "MyAddin" the file is
									// C:\Projects\MyAddin\MyAddinSetup\MyAddinSetup.vdproj.
									string tFullName = Path.Combine(Path.Combine(newProjectLocation, inputName + "Setup"), inputName + "Setup.vdproj");
									WriteStrings(tFullName, arTemplate);

									// The file is added to the solution, the solution saved
									// through SaveSolution and the project removed again; the
									// filter below then reads the file from disk, and the filtered
									// result is added a second time.
									X = (Project)sln.AddFromFile(tFullName, false);
									SaveSolution();
									sln.Remove(X);

									// fileNameArrayList collects the lines to keep; folderGuid
									// takes the ID of the last kept application-folder entry.
									ArrayList fileNameArrayList = new ArrayList();
									string folderGuid = string.Empty;

									FileStream fileOutputStream = null;
									StreamReader readerForSetup = null;
									try
									{
										// The filter walks the file line by line. A line holding
										// one of the marker GUIDs, used as they stand, is kept
										// unless it also holds the generated ID of an entry to
										// drop; then the line is dropped, the next line is read,
										// and skipAddin stays set until the braces opened after it
										// close again. No line seen while skipping is kept.
										int openedBracesCount = 0;
										bool skipAddin = false;

										// The file is read, and later rewritten, with
										// Encoding.Default.
										fileOutputStream = new FileStream(tFullName, FileMode.Open, FileAccess.Read);
										readerForSetup = new StreamReader(fileOutputStream, System.Text.Encoding.Default);

										while (!readerForSetup.EndOfStream)
										{
											template = readerForSetup.ReadLine();
											if (!skipAddin)
											{
												if (NativeMethods.IndexOfOBDELIXString(template, "{3C67513D-01DD-4637-8A68-80971EB9504F}") >= 0)
												{
													// Under the first marker, entries without archGuid
													// are kept and their ID after ":_" is remembered,
													// while the entry with archGuid is dropped.
													if (NativeMethods.IndexOfOBDELIXString(template, archGuid) < 0)
													{
														// The ID is the 32 characters after ":_"; a line
														// with fewer characters left makes Substring throw,
														// which the catch below reports, ending the read.
														int tIndex2 = NativeMethods.IndexOfOBDELIXString(template, ":_");
														if (tIndex2 >= 0)
															folderGuid = template.Substring(tIndex2 + 2, 32);
														fileNameArrayList.Add(template);
													}
													else
													{
														// Dropping reads the next line at once, expected to
														// be the lone "{" that opens the entry, so the brace
														// count below starts at 1.
														skipAddin = true;
														template = readerForSetup.ReadLine();
													}
												}
												else if (isOBDELIXShim && (NativeMethods.IndexOfOBDELIXString(template, "{5259A561-127C-4D43-A0A1-72F10C7B3BF8}") >= 0))
												{
													// Shim entries are filtered only while isOBDELIXShim
													// is true, and only the entry carrying the generated
													// shimGuid is dropped.
													if (NativeMethods.IndexOfOBDELIXString(template, shimGuid) < 0)
														fileNameArrayList.Add(template);
													else
													{
														skipAddin = true;
														template = readerForSetup.ReadLine();
													}
												}
												else if (NativeMethods.IndexOfOBDELIXString(template, "{EDC2488A-8267-493A-A98E-7D9C3B36CDF3}:Microsoft.JSharp.2.0") >= 0 && projectLanguage != OBDELIXProjectLang.JSharp)
												{
													// The J# runtime entry, matched by its full marker
													// text, is dropped for every language except J#.
													skipAddin = true;
													template = readerForSetup.ReadLine();
												}
												else if ((createLoader || createVSTOLoader) && (NativeMethods.IndexOfOBDELIXString(template, "{9F6F8455-1EF1-4B85-886A-4223BCC8E7F7}") >= 0))
												{
													// When a loader is used the entry carrying
													// actionGuid is dropped; without one, the next test
													// drops the manifest and loader entries, matched by
													// manifestGuid or the loader ID.
													if (NativeMethods.IndexOfOBDELIXString(template, actionGuid) < 0)
														fileNameArrayList.Add(template);
													else
													{
														skipAddin = true;
														template = readerForSetup.ReadLine();
													}
												}
												else if (!createLoader && !createVSTOLoader && (NativeMethods.IndexOfOBDELIXString(template, "{1FB2D0AE-D3B9-43D4-B9DD-F88EC61E35DE}") >= 0))
												{
													if (NativeMethods.IndexOfOBDELIXString(template, manifestGuid) < 0 && NativeMethods.IndexOfOBDELIXString(template, strGuid) < 0)
														fileNameArrayList.Add(template);
													else
													{
														skipAddin = true;
														template = readerForSetup.ReadLine();
													}
												}
												else
													fileNameArrayList.Add(template);
											}

											// Brace counting sees only lines that are exactly "{"
											// or "}" after trimming. Example: "{" gives 1, a
											// nested "{" 2, "}" 1, "}" 0, and at 0 skipping ends
											// with that closing line also dropped. If the line
											// after a dropped marker is not a lone brace, the
											// count stays 0 and only those two lines are dropped.
											if (skipAddin)
											{
												string tStr = template.Trim();
												if (NativeMethods.CompareOBDELIXStrings(tStr, "{"))
													openedBracesCount += 1;
												else if (NativeMethods.CompareOBDELIXStrings(tStr, "}"))
													openedBracesCount -= 1;

												if (openedBracesCount == 0)
													skipAddin = false;
											}
										}
									}
									catch (Exception ee)
									{
										NativeMethods.DoError(this, ee);
									}
									finally
									{
										if (readerForSetup != null)
											readerForSetup.Close();
										if (fileOutputStream != null)
											fileOutputStream.Close();
									}

									// The file is rewritten only when a surviving
									// application-folder ID was found and lines were kept.
									if (folderGuid != string.Empty && fileNameArrayList.Count>0)
									{
										StreamWriter tWriter = null;
										try
										{
											fileOutputStream = new FileStream(tFullName, FileMode.Create, FileAccess.Write);
											tWriter = new StreamWriter(fileOutputStream, System.Text.Encoding.Default);

											for (int i=0; i<fileNameArrayList.Count; i++)
											{
												template = (string)fileNameArrayList[i];
												// Each archGuid in the kept lines is replaced by
												// folderGuid, so mentions of the dropped entry now
												// carry the surviving entry's ID.
												template = template.Replace(archGuid, folderGuid);
												tWriter.WriteLine(template);				
											}
										}
										catch (Exception ee)
										{
											NativeMethods.DoError(this, ee);
										}
										finally
										{
											if (tWriter != null)
												tWriter.Close();
											if (fileOutputStream != null)
												fileOutputStream.Close();
										}
									}

									// The filtered file is added back to the solution and reached
									// through the deployment plug-in interfaces.
									X = (Project)sln.AddFromFile(tFullName, false);
									IVsdDeployable myVSDProject = X.Object as IVsdDeployable;
									IVsdFilePlugIn filePlugIn = myVSDProject.PlugIns.Item("File") as IVsdFilePlugIn;
									IEnumerator filePlugInEnum = filePlugIn.Items.GetEnumerator();
									while (filePlugInEnum.MoveNext())
									{
										// Assemblies other than the five named product and
										// extensibility DLLs are excluded when they are detected
										// dependencies, unless piasList holds a value with the
										// same file name.
										if (filePlugInEnum.Current is IVsdAssembly)
										{
											IVsdAssembly vsdAsm = filePlugInEnum.Current as IVsdAssembly;
											if (    !NativeMethods.CompareOBDELIXStrings(vsdAsm.DisplayName, "EXTENSIBILITY.DLL")
												&&  !NativeMethods.CompareOBDELIXStrings(vsdAsm.DisplayName, "OBROVIK.MSO.2005.DLL")
												&&  !NativeMethods.CompareOBDELIXStrings(vsdAsm.DisplayName, "OBROVIK.RTD.2005.DLL")
												&&  !NativeMethods.CompareOBDELIXStrings(vsdAsm.DisplayName, "OBROVIK.MSO.OFFICETOOLS.DLL")
												&&  !NativeMethods.CompareOBDELIXStrings(vsdAsm.DisplayName, "OBROVIK.SMARTTAG.2005.DLL"))
											{
												// A null piasList, as when host PIAs were not
												// requested, excludes every such dependency.
												if (piasList == null)
													vsdAsm.Exclude = vsdAsm.IsDependency;
												else
												{
													bool includeIt = false;
													string hostFile = string.Empty;
													// Matching compares only file names, so a value
													// "C:\PIA\Interop.Host.dll" matches the display name
													// "Interop.Host.dll".
													for (int i=0; i<piasList.GetValueList().Count; i++)
													{
														hostFile = (string)piasList.GetValueList()[i];
														if (NativeMethods.CompareOBDELIXStrings(Path.GetFileName(hostFile), vsdAsm.DisplayName))
														{
															includeIt = true;
															break;
														}
													}

													if (!includeIt)
														vsdAsm.Exclude = vsdAsm.IsDependency;
												}
											}
										}
										else if (filePlugInEnum.Current is IVsdFile)
										{
											// Plain files are excluded on the same dependency
											// rule, and every one of them is set to COM
											// registration.
											IVsdFile vsdF = filePlugInEnum.Current as IVsdFile;
											vsdF.Exclude = vsdF.IsDependency;
											vsdF.Register = vsdRegisterFile.vsdrfCOM;
										}
									}

									// A per-user install changes the first target folder's default
									// location to the user's application-data path and adds a
									// post-build event that runs DisableUAC.exe from the install
									// folder on the built output.
									if (onUserMachine)
									{
										IVsdFolderPlugIn folderPlugIn = myVSDProject.PlugIns.Item("Folder") as IVsdFolderPlugIn;
										IEnumerator folderPlugInEnum = folderPlugIn.Items.GetEnumerator();
										while (folderPlugInEnum.MoveNext())
										{
											VsdFolder vsdF = folderPlugInEnum.Current as VsdFolder;
											// Only the first folder that is a target folder is
											// changed; the loop stops there.
											if (vsdF is IVsdTargetFolder)
											{
												(vsdF as IVsdTargetFolder).DefaultLocation = @"[AppDataFolder][Manufacturer]\[ProductName]";
												break;
											}
										}

										IVsdProductPlugIn productPlugIn = myVSDProject.PlugIns.Item("Product") as IVsdProductPlugIn;
										// Example: "C:\Tools\Bin" with ChkUAC checked gives
										// "C:\Tools\Bin\DisableUAC.exe" "$(BuiltOuputPath)"
										// /UAC=Off, and unchecked gives /UAC=On.
										productPlugIn.PostBuildEvent = @"""" + customParam + @"\DisableUAC.exe"" ""$(BuiltOuputPath)"" " + ((uacSupport) ? "/UAC=Off" : "/UAC=On");
									}
								}
							}
							catch (Exception ee)
							{
								// Any setup failure is reported through DoError, and the second
								// generator is released in finally either way.
								NativeMethods.DoError(this, ee);
							}
							finally
							{
								if (templateGenerator2 != null)
									System.Runtime.InteropServices.Marshal.ReleaseComObject(templateGenerator2);
							}
						}
					}

					#endregion
					
					#region open output

					// The first window whose object is a file-system editor is closed with its
					// changes saved.
					Window window = null;
					for (int i = 1; i <= application.Windows.Count; i++)
					{
						window = application.Windows.Item(i);
						if (window.Object is IVsdFileSystemEditor)
						{
							window.Close(vsSaveChanges.vsSaveChangesYes);
							break;
						}
					}
					
					// Solution Explorer is shown and activated before the module file is opened.
					Window win = application.Windows.Item(EnvDTE.Constants.vsWindowKindSolutionExplorer);
					win.Visible = true;
					win.Activate();

					ProjectItem projectItem = null;
					ProjectItems projectItems = null;
					// projFileInterm is reset to the bare module name of the project type,
					// discarding the file name left from the last generated file.
					switch (prjType)
					{
						case OBDELIXNewProjectType.Addin:
							projFileInterm = "AddinModule";
							break;
						case OBDELIXNewProjectType.RTDServer:
							projFileInterm = "RTDServerModule";
							break;
						case OBDELIXNewProjectType.SmartTags:
							projFileInterm = "SmartTagModule";
							break;
						case OBDELIXNewProjectType.XLLAddin:
							projFileInterm = "XLLModule";
							break;
					}
					// Top-level items with children are searched for the module's .h file, as for
					// a C++ project; childless items match when their name without extension
					// equals the module name, such as "AddinModule.cs" for an Addin. A match is
					// opened in code view and activated.
					for (int i=1; i<=projectInstance.ProjectItems.Count; i++)
					{
						projectItem = projectInstance.ProjectItems.Item(i);
						projectItems = projectItem.ProjectItems;
						if (projectItems != null && projectItems.Count > 0)
						{
							for (int j=1; j<=projectItems.Count; j++)
							{
								if (NativeMethods.CompareOBDELIXStrings(projectItems.Item(j).Name, projFileInterm + ".h"))
								{
									ProjectItem tProjectItem = projectItems.Item(j);
									windowWithCode=tProjectItem.Open( Constants.vsViewKindCode);
									windowWithCode.Activate();
									break;
								}
							}
						}
						else
						{
							if (NativeMethods.CompareOBDELIXStrings(Path.GetFileNameWithoutExtension(projectInstance.ProjectItems.Item(i).Name), projFileInterm))
							{
								ProjectItem tProjectItem = projectInstance.ProjectItems.Item(i);
								windowWithCode=tProjectItem.Open( Constants.vsViewKindCode);
								windowWithCode.Activate();
								break;
							}
						}
					}

					// The OK path ends with _res, still wizardResultSuccess here because the C++
					// branch returned early on any other result.
					return _res;
					#endregion

					#endregion
				}
				default:
				{
					obdelixWizUI.Dispose();
					return wizardResult.wizardResultFailure;
				}
				case DialogResult.Retry:
				{
					obdelixWizUI.Dispose();
					return wizardResult.wizardResultBackOut;
				}
				case DialogResult.Cancel:
				{
					obdelixWizUI.Dispose();
					return wizardResult.wizardResultCancel;
				}
			}
		}

		#endregion
	}
}
