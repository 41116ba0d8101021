// The root designers of the modules and the component designers, with their verbs as
// Visual Studio offers them on the designer's context menu, and the design-time registration
// runners that the root designers call after a build (Register/Unregister OBDELIX Project).
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using ObroVik.MSO;
using ObroVik.RTD;
using ObroVik.SmartTag;

namespace DesignHost
{
	public static partial class Jobs
	{
		public static void Designers(TextWriter output)
		{
			foreach (var (name, type) in new[] { ("AddinModule1", typeof(OBDELIXAddinModule)), ("AdditionalModule1", typeof(OBDELIXAddinAdditionalModule)),
				("XLLModule1", typeof(ADXXLLModule)), ("XLLAdditionalModule1", typeof(ADXXLLAdditionalModule)), ("RTDServerModule1", typeof(ADXRTDServerModule)),
				("SmartTagModule1", typeof(OBDELIXSmartTagModule)), ("WordDocumentModule1", typeof(OBDELIXWordDocumentModule)) })
				using (var doc = new Document(name, type))
				{
					// The user has picked the add-in module's host applications, from which its ribbon verbs work out the new components' Ribbons.
					string apps = doc.Root is OBDELIXAddinModule ? "; " + EditLine(doc, doc.Root, "SupportedApps", Grid.Check("Excel", "Outlook")) : "";
					output.WriteLine("root " + name + ": " + string.Join("; ", doc.Log.Where(l => l.Contains("Initialize"))) + apps);
					foreach (DesignerVerb verb in doc.RootDesigner.Verbs)
						output.WriteLine("verb " + VerbLine(doc, doc.RootDesigner, verb.Text));
					if (doc.Root is OBDELIXAddinModule)
						foreach (IComponent ribbon in doc.Host.Container.Components.OfType<IADXRibbonComponent>())
							output.WriteLine("ribbons " + ribbon.Site.Name + ": " + Grid.For(doc, ribbon, "Ribbons").Text);
				}
			// The component designers' verbs (the command bar's and ribbon's "Edit Controls" run with the collection editors).
			foreach (Document doc in Example.All())
				using (doc)
					foreach (IComponent component in doc.Host.Container.Components.Cast<IComponent>().Where(c => c != doc.Root).ToList())
						foreach (DesignerVerb verb in doc.DesignerOf(component)?.Verbs ?? new DesignerVerbCollection())
							if (verb.Text != "Edit Controls")
								output.WriteLine("verb " + component.Site.Name + " " + VerbLine(doc, doc.DesignerOf(component), verb.Text));
			// The smart tag's code, its localized strings written by its serializer.
			using (Document doc = Example.SmartTagModule()) output.Write(Code(doc, doc["smartTag1"]));
			// The registration runners on the built examples, as the root designers call them.
			string folder = Path.GetDirectoryName(typeof(Jobs).Assembly.Location);
			using (OfficeInstalled())
				foreach (var (runner, file) in new[] { ("RegistrationRunnerMSO", "ExampleAddin.dll"), ("RegistrationRunnerRTD", "RtdSmartTagHost.exe"), ("RegistrationRunnerSmartTag", "RtdSmartTagHost.exe") })
					foreach (string mode in new[] { "Register", "Unregister" })
						output.WriteLine("run " + runner + " " + mode + " " + file + ": " + Try(() => Register(runner, mode, Path.Combine(folder, file))));
		}

		/// <summary>The machine has Excel, Word and Outlook: their ProgIDs in HKCR, as Office's setup writes them.</summary>
		public static IDisposable OfficeInstalled()
		{
			string[] office = { "Excel.Application", "Word.Application", "Outlook.Application" };
			foreach (string progId in office)
				using (var key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(progId + "\\CLSID")) key.SetValue("", "{" + Guid.NewGuid() + "}");
			return new Undo(() => { foreach (string progId in office) Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(progId, false); });
		}
		class Undo : IDisposable { readonly Action undo; public Undo(Action undo) { this.undo = undo; } public void Dispose() { undo(); } }

		/// <summary>Runs a registration runner as a root designer does after a build and tells the keys
		/// the add-in's registration left in the registry.</summary>
		public static string Register(string runner, string mode, string file)
		{
			Assembly design = Type.GetType("ObroVik.Design.OBDELIXMode, ObroVik.Design", true).Assembly;
			object opMode = Enum.Parse(design.GetType("ObroVik.Design.OBDELIXMode"), mode);
			MethodInfo execute = design.GetType("ObroVik.Design." + runner, true).GetMethod("Execute");
			var before = Keys();
			string result = "done";
			try { execute.Invoke(null, new[] { file, opMode, "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "Release", Path.GetDirectoryName(file), 0, "" }); }
			catch (TargetInvocationException e) { result = e.InnerException.GetType().Name + ": " + e.InnerException.Message.Split('\n')[0]; }
			var after = Keys();
			return result + "; keys " + string.Join(", ", after.Except(before).Select(k => "+" + k).Concat(before.Except(after).Select(k => "-" + k)));
		}

		static System.Collections.Generic.List<string> Keys()
		{
			var found = new System.Collections.Generic.List<string>();
			foreach (var (root, path) in new[] { (Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Office"), (Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Office"),
				(Microsoft.Win32.Registry.ClassesRoot, "CLSID") })
				using (var key = root.OpenSubKey(path))
					if (key != null) Walk(key, root.Name + "\\" + path, found);
			return found;
		}

		static void Walk(Microsoft.Win32.RegistryKey key, string path, System.Collections.Generic.List<string> found)
		{
			string[] names = key.GetSubKeyNames();
			if (names.Length == 0) found.Add(path + (key.ValueCount > 0 ? " (" + string.Join(",", key.GetValueNames()) + ")" : ""));
			foreach (string name in names)
				using (var sub = key.OpenSubKey(name)) Walk(sub, path + "\\" + name, found);
		}
	}
}
