// Stand-in for the Visual Studio automation model the wizards read: the DTE, its main window, the
// solution and its projects, project items and references (see StandIn.cs for how they are played).
using System;
using System.Collections;
using System.IO;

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
	}

	[Plays(typeof(EnvDTE.Window))]
	public class Window
	{
		public IntPtr HWnd;
	}

	[Plays(typeof(EnvDTE.Solution), typeof(EnvDTE._Solution))]
	public class Solution
	{
		public Items Projects = new Items(null);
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
			ProjectItem item = new ProjectItem { Name = Path.GetFileName(fileName), FileName = fileName, ContainingProject = ContainingProject };
			List.Add(item);
			return item;
		}
		public object AddFromFileCopy(string fileName) { return AddFromFile(fileName); }
	}

	[Plays(typeof(EnvDTE.Project))]
	public class Project
	{
		public string Name, FullName;
		public string Kind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public Items ProjectItems;
		public VsProject Object;
		public Project(string name, string directory, params string[] references)
		{
			Name = name;
			FullName = Path.Combine(directory, name + ".csproj");
			ProjectItems = new Items(this);
			Object = new VsProject(this);
			foreach (string reference in references) Object.References.Add(reference);
		}
	}

	[Plays(typeof(EnvDTE.ProjectItem))]
	public class ProjectItem
	{
		public string Name, FileName, Kind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
		public Project ContainingProject;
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
