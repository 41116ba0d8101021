/*
 * Tests drive two wizard classes through IDTWizard.Execute against a Dte host built in memory,
 * then check the references, items, files and dialogs the wizard leaves behind. Run is the common
 * path: a WinForms timer finds the first visible modal form, lets the test read it, and closes it
 * with a chosen DialogResult, so Execute returns without anyone clicking. AddItem builds the
 * add-item context array from a host project, and Call reaches private instance methods by
 * reflection. The installer test swaps Console.Out to read what Setup prints and restores it in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EnvDTE;
using Microsoft.Win32;
using ObroVik.OL;
using ObroVik.Wizard;
using WizardHost;
using Xunit;

namespace ObroVik.Tests
{
	/// <summary>The project wizard (010), the Outlook new-folder-form wizard (013) and the wizard's installer, started through the stand-in DTE.</summary>
	public class WizardTests
	{
		/// <summary>
		/// Each call makes a new, empty folder under the temp path, named with a fresh GUID so
		/// tests never share project files; nothing deletes these folders afterwards.
		/// </summary>
		static string TempFolder() { string folder = Path.Combine(Path.GetTempPath(), "WizardTests." + Guid.NewGuid().ToString("N")); Directory.CreateDirectory(folder); return folder; }

		/// <summary>Runs IDTWizard.Execute; a timer looks at the first modal dialog and closes it with the answer.</summary>
		static wizardResult Run(IDTWizard wizard, Dte dte, object[] context, object[] custom, DialogResult answer, Action<Form> look = null)
		{
			// A WinForms timer ticks through the UI thread's message loop, which a modal dialog
			// keeps pumping, so the tick reaches the dialog while Execute is blocked inside it.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// The timer stops at the first visible modal form, so one Run answers exactly one
				// dialog; the look callback runs before DialogResult is set, while the form's
				// controls are still readable.
				foreach (Form form in Application.OpenForms)
					if (form.Modal && form.Visible) { timer.Stop(); look?.Invoke(form); form.DialogResult = answer; return; }
			};
			timer.Start();
			// Failure is the starting value, so a wizard that returns without setting result
			// counts as failed.
			wizardResult result = wizardResult.wizardResultFailure;
			// Disposing in finally stops the timer even when Execute throws, as in the
			// unsupported-project case, so it cannot tick into a later test.
			try { wizard.Execute(StandIn.Of(dte), IntPtr.Zero, ref context, ref custom, ref result); }
			finally { timer.Dispose(); }
			return result;
		}

		static object[] AddItem(WizardHost.Project project, string projectName, string item)
		{
			// The array follows the add-item context layout: the context constant, the project
			// name the wizard looks up, the items collection, the project folder taken from
			// FullName, then the new item's file name.
			return new object[] { WizardHost.Program.AddItemContext, projectName, StandIn.Of(project.ProjectItems), Path.GetDirectoryName(project.FullName), item, "", false };
		}

		static object Call(object target, string method, params object[] args)
		{
			// Only non-public instance methods are found; a misspelt name makes GetMethod return
			// null and the test fails with NullReferenceException, and an exception inside the
			// method arrives wrapped in TargetInvocationException.
			return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}

		/// <summary>
		/// Each row pairs a WIZARD_NAME kind with a WIZARD_LANGUAGE code and expects the dialog
		/// caption and the single language button left enabled and checked.
		/// </summary>
		[Theory]
		[InlineData("ADXWIZ", "VC#", "ObroVik .NET COM Add-in", "Visual C#")]
		[InlineData("ADXRTDWIZ", "VB", "ObroVik .NET RTD Server", "Visual Basic")]
		[InlineData("ADXSTWIZ", "VC", "ObroVik .NET Smart Tag", "Visual C++")]
		[InlineData("ADXXLLWIZ", "VJ#", "ObroVik .NET XLL Add-in", "Visual J#")]
		public void NewProjectDialogShowsTheKindAndOffersOnlyTheLanguageOfTheParameters(string kind, string language, string caption, string offered)
		{
			string folder = TempFolder(), shown = null;
			string[] languages = null;
			// The dialog is cancelled, so nothing is generated and the result must be Cancel.
			wizardResult result = Run(new OBDELIXWizard(), new Dte(IntPtr.Zero),
				new object[] { WizardHost.Program.NewProjectContext, "MyProject1", folder, folder, false, "", false },
				new object[] { "WIZARD_NAME = " + kind, "", "WIZARD_UI = FALSE", "WIZARD_INSTALL_PATH = " + folder, "WIZARD_LANGUAGE = " + language },
				DialogResult.Cancel, form =>
				{
					OBDELIXWizUI ui = (OBDELIXWizUI)form;
					shown = ui.Text;
					// Keeping only buttons that are both enabled and checked shows the parameter
					// picks and locks the language; for VB only Visual Basic survives.
					languages = new[] { ui.CSharp, ui.VB, ui.CPP, ui.JSharp, ui.Chrome }.Where(b => b.Enabled && b.Checked).Select(b => b.Text).ToArray();
				});
			Assert.Equal(wizardResult.wizardResultCancel, result);
			Assert.Equal(caption, shown);
			Assert.Equal(new[] { offered }, languages);
		}

		[Fact]
		public void AddItemNeedsTheNamedProjectOfTheSolutionAndAnObroVikReference()
		{
			Dte dte = new Dte(IntPtr.Zero);
			WizardHost.Project plain = new WizardHost.Project("Plain1", TempFolder(), "System");
			dte.Solution.Projects.List.Add(plain);
			object[] custom = { "WIZARD_NAME = ADDINMODULEWIZ", "WIZARD_UI = FALSE" };
			// Other1 is not in the solution, so Execute throws with this message, and SuppressUI
			// must still be false afterwards.
			Assert.Equal("Unsupported project type.", Assert.Throws<Exception>(() => Run(new OBDELIXWizard(), dte, AddItem(plain, "Other1", "AddinModule1.cs"), custom, DialogResult.OK)).Message);
			Assert.False(dte.SuppressUI);
			string box = null;
			// With the right project name but no product reference, the wizard shows a message box
			// titled with the product name, fails, and adds no reference, so only System remains.
			Assert.Equal(wizardResult.wizardResultFailure, Run(new OBDELIXWizard(), dte, AddItem(plain, "Plain1", "AddinModule1.cs"), custom, DialogResult.OK, form => box = form.Text));
			Assert.Equal("ObroVik .NET", box);
			Assert.Single(plain.Object.References.List);
		}

		[Fact]
		public void AddItemReferencesTheRuntimeAndStopsAtTheTemplateGeneratorAnXllItemAfterRenamingTheLoader()
		{
			Dte dte = new Dte(IntPtr.Zero);
			WizardHost.Project addin = new WizardHost.Project("MyAddin1", TempFolder(), "System", "ObroVik.MSO.2005");
			dte.Solution.Projects.List.Add(addin);
			wizardResult result = Run(new OBDELIXWizard(), dte, AddItem(addin, "MyAddin1", "AddinModule1.cs"), new object[] { "WIZARD_NAME = ADDINMODULEWIZ", "WIZARD_UI = FALSE" }, DialogResult.OK);
			Assert.Equal(wizardResult.wizardResultFailure, result);
			// The order shows the two references the project started with, then the two the wizard
			// adds before stopping at the template step; no item is added.
			Assert.Equal(new[] { "System", "ObroVik.MSO.2005", "Extensibility", "System.Configuration.Install" }, addin.Object.References.List.Cast<WizardHost.Reference>().Select(r => r.Name));
			Assert.Empty(addin.ProjectItems.List);
			Assert.False(dte.SuppressUI);
			// After AddLoader, the XLL item renames the loader to adxloader.MyAddin1.dll, keeps
			// only the manifest under the first project item, and points the setup project at the
			// renamed file.
			addin.AddLoader(dte.Solution);
			result = Run(new OBDELIXWizard(), dte, AddItem(addin, "MyAddin1", "MyXll.cs"), new object[] { "WIZARD_NAME = XLLMODULEWIZ", "WIZARD_UI = FALSE" }, DialogResult.OK);
			Assert.Equal(wizardResult.wizardResultFailure, result);
			string folder = Path.GetDirectoryName(addin.FullName);
			Assert.True(File.Exists(Path.Combine(folder, "Loader", "adxloader.MyAddin1.dll")));
			Assert.Equal(new[] { "adxloader.dll.manifest" }, ((WizardHost.ProjectItem)addin.ProjectItems.List[0]).ProjectItems.List.Cast<WizardHost.ProjectItem>().Select(i => i.Name));
			Assert.Contains(@"""8:Loader\\adxloader.MyAddin1.dll""", File.ReadAllText(Path.Combine(folder, "MyAddin1Setup.vdproj")));
		}

		[Fact]
		public void AnXllItemOfACppProjectRenamesTheLoaderAlsoWhereTheWizardAddsNoReferences()
		{
			// This RegistryRoot and Kind lead the wizard to add no references, yet the loader is
			// still renamed.
			Dte dte = new Dte(IntPtr.Zero) { RegistryRoot = @"Software\Microsoft\VisualStudio\11.0" };
			WizardHost.Project addin = new WizardHost.Project("MyAddin1", TempFolder(), "ObroVik.MSO.2005") { Kind = "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}" };
			dte.Solution.Projects.List.Add(addin);
			addin.AddLoader(dte.Solution);
			Run(new OBDELIXWizard(), dte, AddItem(addin, "MyAddin1", "MyXll.h"), new object[] { "WIZARD_NAME = XLLMODULEWIZ", "WIZARD_UI = FALSE" }, DialogResult.OK);
			Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(addin.FullName), "Loader", "adxloader.MyAddin1.dll")));
			// The single entry is the ObroVik.MSO.2005 reference the project started with.
			Assert.Single(addin.Object.References.List);
		}

		[Fact]
		public void OutlookFolderFormWizardAddsItsReferenceToObroVikProjectsOnlyAndStopsAtTheTemplateGenerator()
		{
			Dte dte = new Dte(IntPtr.Zero);
			// One project has the product reference and one does not, to show the wizard acts only
			// on the first.
			WizardHost.Project addin = new WizardHost.Project("MyAddin1", TempFolder(), "ObroVik.MSO"), plain = new WizardHost.Project("Plain1", TempFolder(), "System");
			dte.Solution.Projects.List.Add(addin);
			dte.Solution.Projects.List.Add(plain);
			object[] custom = { "WIZARD_NAME = ADXOLFOLDERFORM" };
			Assert.Equal(wizardResult.wizardResultFailure, Run(new NewFolderFormWizard(), dte, AddItem(addin, "MyAddin1", "FolderForm1.cs"), custom, DialogResult.OK));
			// The added reference's Path is the bare file name, not a full path.
			Assert.Equal("ObroVik.OL.2003.dll", ((WizardHost.Reference)addin.Object.References.Find("ObroVik.OL.2003")).Path);
			Assert.Empty(addin.ProjectItems.List);
			string box = null;
			Assert.Equal(wizardResult.wizardResultFailure, Run(new NewFolderFormWizard(), dte, AddItem(plain, "Plain1", "FolderForm1.cs"), custom, DialogResult.OK, form => box = form.Text));
			// This wizard titles its message box differently from OBDELIXWizard.
			Assert.Equal("ObroVik 2009 for .NET", box);
			Assert.Null(plain.Object.References.Find("ObroVik.OL.2003"));
		}

		[Fact]
		public void LoaderManifestNamesTheAssemblyAndItsXllClass()
		{
			string folder = TempFolder(), manifest = Path.Combine(folder, "adxloader.dll.manifest");
			OBDELIXWizard wizard = new OBDELIXWizard();
			// With false and XLLAddin the manifest is adxloader.dll.manifest and xllClass is the
			// assembly name plus .XLLModule; line endings are normalised before comparing.
			Call(wizard, "CreateLoaderManifest", folder, "MyXll", false, OBDELIXNewProjectType.XLLAddin);
			Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <assemblyIdentity name=\"MyXll\" xllClass=\"MyXll.XLLModule\" />\n"
				+ "  <loaderSettings generateLogFile=\"true\" shadowCopyEnabled=\"true\" privileges=\"user\" configFileName=\"app.config\" />\n</configuration>",
				File.ReadAllText(manifest).Replace("\r\n", "\n"));
			Assert.Equal("MyXll", Call(wizard, "GetAssemblyNameFromManifest", manifest));
			// Only the xllClass attribute is replaced; the file is reloaded to read it back.
			Call(wizard, "SetXllClassNameInManifest", manifest, "Functions");
			XmlDocument xml = new XmlDocument();
			xml.Load(manifest);
			Assert.Equal("Functions", xml.DocumentElement["assemblyIdentity"].GetAttribute("xllClass"));
			// With true the method writes vstoloader.manifest instead, whose clrClassInvocation
			// class is the assembly name plus .OBDELIXAddinEntryPoint.
			Call(wizard, "CreateLoaderManifest", folder, "MyAddin", true, OBDELIXNewProjectType.Addin);
			xml.Load(Path.Combine(folder, "vstoloader.manifest"));
			Assert.Equal("MyAddin.OBDELIXAddinEntryPoint", xml.GetElementsByTagName("asmv2:clrClassInvocation")[0].Attributes["class"].Value);
		}

		[Theory]
		[InlineData("CSharp", "this.SupportedApps = ((ObroVik.MSO.OBDELIXOfficeHostApp)(\r\n\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel |\r\n\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook \r\n\t\t\t\t));")]
		[InlineData("VB", "Me.SupportedApps = CType(( _\r\n\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel Or _\r\n\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook  _\r\n\t\t\t), ObroVik.MSO.OBDELIXOfficeHostApp)")]
		[InlineData("Chrome", "self.SupportedApps := (\r\n\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel or\r\n\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook\r\n\t\t\t\t);")]
		public void SupportedAppsCodeListsTheChosenHostsInTheProjectLanguage(string language, string code)
		{
			// Two flags give two lines joined by the language's OR operator (|, Or, or), with no
			// operator after the last host.
			Assert.Equal(code, Call(new OBDELIXWizard(), "GenerateSupportedApps", Enum.Parse(typeof(OBDELIXProjectLang), language), OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaOutlook));
		}

		[Fact]
		public void WizardInstallerStopsAtTheActivationCheckBeforeWritingTheProductKeyAndReportsAFailedRollback()
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				// Setup returns 1 when the install fails, and the output then reports that it
				// rolled back.
				Assert.Equal(1, WizardHost.Program.Setup(new[] { "install", "/Installation=" + TempFolder(), "/Bin=Bin", "/Project=My_Product" }));
				Assert.Contains("install rolled back", output.ToString());
				// Without /Installation the rollback's uninstall steps fail as well.
				Assert.Equal(1, WizardHost.Program.Setup(new[] { "install", "/Bin=Bin", "/Project=My_Product" }));
			}
			finally { Console.SetOut(console); }
			// Checked after Console.Out is restored, so the text holds both runs; the absent
			// registry key shows the product key was never written.
			Assert.Contains("install rollback failed in BeforeRollback: System.ArgumentNullException", output.ToString());
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET"))
				Assert.Null(key);
		}
	}
}
