// Stand-in for Visual Studio starting a wizard from a .vsz file: it creates the class registered
// under the .vsz's ProgID and calls IDTWizard.Execute with the context and custom parameters the
// IDE passes for a new project or a new item, its main window owning the wizard's dialog.
//   WizardHost new ADXWIZ|ADXRTDWIZ|ADXSTWIZ|ADXXLLWIZ [VC#|VB|VC|VJ#|Chrome|UI] [--answer OK|Cancel]
//   WizardHost add ADDINMODULEWIZ|RTDSERVERMODULEWIZ|... [--loader] [--answer OK|Cancel]     (item of a C# add-in project)
//   WizardHost olform [ADXOLFOLDERFORM|ADXXXLFORM|ADXXWDFORM|ADXXPPFORM]          (Outlook new-folder-form wizard)
//   WizardHost install|uninstall /Installation=DIR /Bin=Bin /Project=NAME                (the wizard's setup custom action)
// --answer clicks the named button of the wizard's dialog once it is shown, for runs without a user.
// The IDE has C#, VB, C++ and J# installed; --loader gives the add-in project the wizard's loader
// (Loader\adxloader.dll and its manifest) and its setup project.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WizardHost
{
	public static class Program
	{
		public const string NewProjectContext = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";
		public const string AddItemContext = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length == 0) { Console.Error.WriteLine("usage: WizardHost new|add|olform NAME [LANGUAGE] [--loader] [--answer OK|Cancel] | install|uninstall /Installation=DIR /Bin=Bin /Project=NAME"); return 2; }
			if (args[0] == "install" || args[0] == "uninstall") return Setup(args);
			int answer = Array.IndexOf(args, "--answer");
			Form ide = new Form { Text = "Visual Studio (stand-in)", Width = 800, Height = 600 };
			int exitCode = 1;
			ide.Shown += delegate
			{
				if (answer >= 0) Answer(ide, (DialogResult)Enum.Parse(typeof(DialogResult), args[answer + 1]));
				ide.BeginInvoke((MethodInvoker)delegate { exitCode = Run(args, ide.Handle) == EnvDTE.wizardResult.wizardResultSuccess ? 0 : 1; ide.Close(); });
			};
			Application.Run(ide);
			return exitCode;
		}

		static EnvDTE.wizardResult Run(string[] args, IntPtr mainWindow)
		{
			string folder = Path.Combine(Path.GetTempPath(), "WizardHost." + System.Diagnostics.Process.GetCurrentProcess().Id);
			Directory.CreateDirectory(folder);
			Dte dte = new Dte(mainWindow);
			dte.InstallLanguages(Path.Combine(folder, "Microsoft Visual Studio 8"), true);
			object[] context, custom;
			string progId = "ADXNET.ADXNETWizard";
			string name = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : "ADXOLFOLDERFORM";
			if (args[0] == "new")
			{
				string language = args.Length > 2 && !args[2].StartsWith("--") ? args[2] : "VC#";
				context = new object[] { NewProjectContext, "MyProject1", folder, folder, false, string.Empty, false };
				custom = language == "UI"
					? new object[] { "WIZARD_NAME = " + name, string.Empty, "WIZARD_UI = TRUE", "WIZARD_INSTALL_PATH = " + folder }
					: new object[] { "WIZARD_NAME = " + name, string.Empty, "WIZARD_UI = FALSE", "WIZARD_INSTALL_PATH = " + folder, "WIZARD_LANGUAGE = " + language };
			}
			else
			{
				Project project = new Project("MyAddin1", folder, "System", "Extensibility", args[0] == "add" ? "ObroVik.MSO.2005" : "ObroVik.MSO");
				dte.Solution.Projects.List.Add(project);
				if (Array.IndexOf(args, "--loader") >= 0) project.AddLoader(dte.Solution);
				context = new object[] { AddItemContext, project.Name, StandIn.Of(project.ProjectItems), folder, args[0] == "add" ? "NewItem1.cs" : "FolderForm1.cs", folder, false };
				custom = args[0] == "add" ? new object[] { "WIZARD_NAME = " + name, "WIZARD_UI = FALSE" } : new object[] { "WIZARD_NAME = " + name };
				if (args[0] == "olform") progId = "ADXOL2003.NewFolderFormWizard";
			}
			EnvDTE.wizardResult result = EnvDTE.wizardResult.wizardResultFailure;
			try
			{
				EnvDTE.IDTWizard wizard = CreateWizard(progId);
				Console.WriteLine("Execute " + progId + " (" + string.Join(", ", Array.ConvertAll(custom, p => (string)p)) + ")");
				wizard.Execute(StandIn.Of(dte), mainWindow, ref context, ref custom, ref result);
				Console.WriteLine("Execute returned " + result);
			}
			catch (Exception e)
			{
				// The IDE reports a wizard's exception in its own error box.
				Console.WriteLine("Execute failed: " + e);
			}
			if (Directory.Exists(Path.Combine(folder, "Loader")))
			{
				Console.WriteLine("Loader folder: " + string.Join(", ", Directory.GetFiles(Path.Combine(folder, "Loader")).Select(Path.GetFileName).OrderBy(f => f)));
				foreach (Project project in dte.Solution.Projects.List)
					if (project.Kind == Solution.SetupProjectKind)
						Console.WriteLine("Setup project " + project.Name + ": " + string.Join(", ", File.ReadAllLines(project.FullName).Where(l => l.Contains("adxloader"))));
					else foreach (ProjectItem item in project.ProjectItems.List)
						if (item.ProjectItems != null) Console.WriteLine("Project " + project.Name + ", folder " + item.Name + ": " + string.Join(", ", item.ProjectItems.List.Cast<ProjectItem>().Select(i => i.Name)));
			}
			dte.InstallLanguages(null, false);
			Directory.Delete(folder, true);
			return result;
		}

		/// <summary>
		/// The setup's installer-class custom action: the custom action data become the installer's
		/// context parameters and its events run in the order of a transacted install (rolled back
		/// when it throws) or uninstall. Mono's System.Configuration.Install raises none of an
		/// installer's events, so they are raised here.
		/// </summary>
		public static int Setup(string[] args)
		{
			ObroVik.Wizard.OBDELIXWizardInstaller installer = new ObroVik.Wizard.OBDELIXWizardInstaller { Context = new InstallContext() };
			foreach (string arg in args.Skip(1))
				installer.Context.Parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
			Hashtable state = new Hashtable();
			string[] steps = args[0] == "install" ? new[] { "BeforeInstall", "AfterInstall", "Committed" } : new[] { "BeforeUninstall", "AfterUninstall" };
			try
			{
				foreach (string step in steps) Raise(installer, step, state);
				Console.WriteLine(args[0] + " completed");
				return 0;
			}
			catch (Exception e)
			{
				Console.WriteLine(args[0] + " failed: " + e);
				if (args[0] != "install") return 1;
				// As Installer.Rollback does, both rollback steps run; a step that throws fails the
				// rollback, which the setup reports.
				bool rolledBack = true;
				foreach (string step in new[] { "BeforeRollback", "AfterRollback" })
					try { Raise(installer, step, state); }
					catch (Exception r) { Console.WriteLine("install rollback failed in " + step + ": " + r); rolledBack = false; }
				if (rolledBack) Console.WriteLine("install rolled back");
				return 1;
			}
		}

		static void Raise(Installer installer, string step, IDictionary state)
		{
			foreach (FieldInfo field in typeof(Installer).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
				if (field.FieldType == typeof(InstallEventHandler) && field.Name.StartsWith(step, StringComparison.OrdinalIgnoreCase))
					((InstallEventHandler)field.GetValue(installer))?.Invoke(installer, new InstallEventArgs(state));
		}

		/// <summary>The class that carries the ProgID, as COM would create it from the .vsz's Wizard= line.</summary>
		public static EnvDTE.IDTWizard CreateWizard(string progId)
		{
			foreach (Type wizardClass in new Type[] { typeof(ObroVik.Wizard.OBDELIXWizard), typeof(ObroVik.OL.NewFolderFormWizard) })
			{
				ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(wizardClass, typeof(ProgIdAttribute));
				if (attribute != null && attribute.Value == progId) return (EnvDTE.IDTWizard)Activator.CreateInstance(wizardClass);
			}
			throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));
		}

		/// <summary>Once a dialog other than the main window is shown, prints its caption and options and closes it with the given button.</summary>
		public static void Answer(Form ide, DialogResult button)
		{
			Timer timer = new Timer { Interval = 500 };
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form == ide || !form.Visible || !form.Modal) continue;
					timer.Stop();
					Console.WriteLine("Dialog '" + form.Text + "' on screen at " + form.Bounds + Describe(form));
					form.DialogResult = button;
					return;
				}
			};
			timer.Start();
		}

		static string Describe(Control parent)
		{
			string text = string.Empty;
			foreach (Control control in parent.Controls)
			{
				bool? check = control is RadioButton ? ((RadioButton)control).Checked : control is CheckBox ? ((CheckBox)control).Checked : (bool?)null;
				if (check != null) text += "\n  " + (check.Value ? "[x] " : "[ ] ") + control.Text + (control.Enabled ? string.Empty : " (disabled)");
				else if (control is Label) text += "\n  " + control.Text;
				text += Describe(control);
			}
			return text;
		}
	}
}
