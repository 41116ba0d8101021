// Stand-in for the Visual Studio automation model the wizards read: the DTE (and the registry keys
// of the languages installed with it), its main window, the solution and its projects, project
// items, references and active build configuration (see StandIn.cs for how they are played).
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace WizardHost
{
	[Plays(typeof(EnvDTE.DTE), typeof(EnvDTE._DTE))]
	public class Dte
	{
		public string RegistryRoot = @"Software\Microsoft\VisualStudio\8.0";
		public bool SuppressUI;
		public Window MainWindow;
		public Solution Solution = new Solution();
		public Items SelectedItems = new Items(null);
		public Dte(IntPtr mainWindow) { MainWindow = new Window { HWnd = mainWindow }; }

		/// <summary>
		/// What Visual Studio leaves for the languages it installs (C#, VB, C++, J#): each language's
		/// project package key naming its project-templates folder under the install folder.
		/// </summary>
		public void InstallLanguages(string installFolder, bool installed)
		{
			string[][] languages = { new[] { "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", "VC#", "CSharpProjects" }, new[] { "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", "Vb7", "VBProjects" },
				new[] { "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", "VC", "VCProjects" }, new[] { "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", "VJ#", "VJSharpProjects" } };
			foreach (string[] language in languages)
				if (!installed) Registry.LocalMachine.DeleteSubKeyTree(RegistryRoot + @"\Projects\" + language[0], false);
				else using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryRoot + @"\Projects\" + language[0]))
					key.SetValue("ProjectTemplatesDir", Directory.CreateDirectory(Path.Combine(installFolder, language[1], language[2])).FullName);
		}
	}

	[Plays(typeof(EnvDTE.Window))]
	public class Window
	{
		public IntPtr HWnd;
	}

	[Plays(typeof(EnvDTE.Solution), typeof(EnvDTE._Solution))]
	public class Solution
	{
		public const string SetupProjectKind = "{54435603-DBB4-11D2-8724-00A0C9A8B90C}";
		public Items Projects = new Items(null);
		public void Remove(Project proj) { Projects.List.Remove(proj); }
		/// <summary>Opens a project file into the solution; a .vdproj is a setup project.</summary>
		public object AddFromFile(string FileName, bool Exclusive)
		{
			Project project = new Project(Path.GetFileNameWithoutExtension(FileName), Path.GetDirectoryName(FileName)) { FullName = FileName };
			if (Path.GetExtension(FileName) == ".vdproj") project.Kind = SetupProjectKind;
			Projects.List.Add(project);
			return project;
		}
	}

	/// <summary>A 1-based automation collection (Projects, ProjectItems, References, SelectedItems).</summary>
	[Plays(typeof(EnvDTE.Projects), typeof(EnvDTE.ProjectItems), typeof(EnvDTE.SelectedItems))]
	public class Items
	{
		public readonly ArrayList List = new ArrayList();
		public Project ContainingProject;
		public object Parent;
		public Items(Project project) { ContainingProject = project; Parent = project; }
		public int Count { get { return List.Count; } }
		public object Item(object index) { return List[Convert.ToInt32(index) - 1]; }
		/// <summary>Adds an existing file to the project, as the IDE does; a missing file is an error.</summary>
		public object AddFromFile(string fileName)
		{
			if (!File.Exists(fileName)) throw new FileNotFoundException("The file '" + fileName + "' does not exist.", fileName);
			ProjectItem item = new ProjectItem { Name = Path.GetFileName(fileName), FileName = fileName, ContainingProject = ContainingProject, Collection = this };
			List.Add(item);
			return item;
		}
		public object AddFromFileCopy(string fileName) { return AddFromFile(fileName); }
		/// <summary>Adds a folder and the files in it to the project, as the IDE does.</summary>
		public object AddFromDirectory(string directory)
		{
			ProjectItem folder = new ProjectItem { Name = Path.GetFileName(directory), FileName = directory, Kind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}", ContainingProject = ContainingProject, Collection = this, ProjectItems = new Items(ContainingProject) };
			List.Add(folder);
			foreach (string file in Directory.GetFiles(directory)) folder.ProjectItems.AddFromFile(file);
			return folder;
		}
	}

	[Plays(typeof(EnvDTE.Project))]
	public class Project
	{
		public string Name, FullName;
		public string Kind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public Items ProjectItems;
		public VsProject Object;
		public ConfigurationManager ConfigurationManager = new ConfigurationManager();
		public Project(string name, string directory, params string[] references)
		{
			Name = name;
			FullName = Path.Combine(directory, name + ".csproj");
			ProjectItems = new Items(this);
			Object = new VsProject(this);
			foreach (string reference in references) Object.References.Add(reference);
		}

		/// <summary>
		/// What the wizard leaves in a new add-in project made with the loader and a setup project:
		/// a Loader folder holding adxloader.dll (an empty stand-in for the native loader) and its
		/// manifest naming the project's assembly, and the setup project NAMESetup packing both.
		/// </summary>
		public void AddLoader(Solution solution)
		{
			string directory = Path.GetDirectoryName(FullName), loader = Directory.CreateDirectory(Path.Combine(directory, "Loader")).FullName;
			File.WriteAllBytes(Path.Combine(loader, "adxloader.dll"), new byte[0]);
			File.WriteAllText(Path.Combine(loader, "adxloader.dll.manifest"), "<configuration><assemblyIdentity name=\"" + Name + "\" /></configuration>");
			ProjectItems.AddFromDirectory(loader);
			string setup = Path.Combine(directory, Name + "Setup.vdproj");
			File.WriteAllText(setup, "\"DeployProject\"\r\n{\r\n\"SourcePath\" = \"8:Loader\\\\adxloader.dll\"\r\n\"SourcePath\" = \"8:Loader\\\\adxloader.dll.manifest\"\r\n}\r\n");
			solution.AddFromFile(setup, false);
		}
	}

	[Plays(typeof(EnvDTE.ConfigurationManager))]
	public class ConfigurationManager
	{
		public Configuration ActiveConfiguration = new Configuration();
	}

	/// <summary>The active build configuration; its Object holds the C++ compiler's settings, read by name.</summary>
	[Plays(typeof(EnvDTE.Configuration))]
	public class Configuration
	{
		public VcConfiguration Object = new VcConfiguration();
	}

	public class VcConfiguration
	{
		/// <summary>Compiled with /clr, as an add-in's C++ project is (0 would be native code).</summary>
		public int ManagedExtensions { get; } = 1;
	}

	[Plays(typeof(EnvDTE.ProjectItem))]
	public class ProjectItem
	{
		public string Name, FileName, Kind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
		public Project ContainingProject;
		public Items Collection, ProjectItems;
		public void Remove() { Collection.List.Remove(this); }
	}

	[Plays(typeof(VSLangProj.VSProject))]
	public class VsProject
	{
		public References References;
		public VsProject(Project project) { References = new References(project); }
	}

	[Plays(typeof(VSLangProj.References))]
	public class References : Items
	{
		public References(Project project) : base(project) { }
		public object Find(string identity) { foreach (Reference r in List) if (string.Equals(r.Name, identity, StringComparison.OrdinalIgnoreCase)) return r; return null; }
		/// <summary>A reference by assembly name or file, named without ".dll"; a project references an assembly once.</summary>
		public object Add(string bstrPath)
		{
			string name = Path.GetFileName(bstrPath);
			name = name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
			Reference reference = (Reference)Find(name);
			if (reference == null) List.Add(reference = new Reference { Name = name, Path = bstrPath });
			return reference;
		}
	}

	[Plays(typeof(VSLangProj.Reference))]
	public class Reference
	{
		public string Name, Path;
		public bool CopyLocal = true;
	}
}
