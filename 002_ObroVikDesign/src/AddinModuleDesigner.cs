/*
 * Acts as the design-time designer for an OBDELIXAddinModule component. It supplies the verb list
 * that adds command bars, menus, ribbon parts, event components and registry-listed external
 * components to the module. It guards the component container through the change events it hooks
 * in Initialize and drops in Dispose. The scan, project and register entry points first find the
 * owning IDE automation object through the running object table, then read the active project
 * through late-bound calls. Register and Unregister set mode, attach DoBeforeBuild and
 * DoAfterBuild to the build events, record the primary output and run a waiting rebuild, so both
 * handlers run inside that call and share currentProject, primaryOutput, the manifest fields and
 * mode.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using MSO = ObroVik.MSO;
using EnvDTE;
using Microsoft.Win32;

namespace ObroVik.Design 
{
	
	[ComVisible(false)]
	public partial class AddinModuleDesigner : ComponentDocumentDesigner 
	{ 
		/// <summary>
		/// The module being designed, set in Initialize; ribbon defaults, the events verb, the
		/// change handlers and the error dialogs all read it.
		/// </summary>
		private MSO.OBDELIXAddinModule instance;
		/// <summary>
		/// Kept so Dispose can detach the same six handlers that Initialize attached.
		/// </summary>
		private IComponentChangeService iComponentChangeService;
		private Guid regMenuGroup;
		/// <summary>
		/// Built on the first read of Verbs and reused afterwards, so the registry is scanned once
		/// per designer instance.
		/// </summary>
		private DesignerVerbCollection verbCollection;
		/// <summary>
		/// Automation object found by GetDTE. Every late-bound call reads it, and each public entry
		/// point calls GetDTE again first instead of relying on an earlier value.
		/// </summary>
		private object dteObj;
		/// <summary>
		/// Full path of the built assembly. The register verbs set it before the rebuild and
		/// DoAfterBuild clears it; while it is empty, DoAfterBuild does nothing.
		/// </summary>
		private string primaryOutput = string.Empty;
		private int editRibbonControls = 0;
		private bool locked = false;
		/// <summary>
		/// Project Kind captured when a register verb starts; it is passed to the registration
		/// runner after the build.
		/// </summary>
		private string currentProjectKind = string.Empty;
		/// <summary>
		/// This field and the next are filled by DoBeforeBuild and consumed by DoAfterBuild, which
		/// runs later in the same build.
		/// </summary>
		private string currentProjectFolder = string.Empty;
		private string currentConfigurationName = string.Empty;
		/// <summary>
		/// The three manifest fields hold the loader manifest's token, assembly name and xllClass
		/// as read in DoBeforeBuild. DoAfterBuild compares fresh values with them to decide whether
		/// the manifests must be rewritten.
		/// </summary>
		private string manifestPublicToken = string.Empty;
		private string manifestAssemblyName = string.Empty;
		private string manifestXllClass = string.Empty;
		/// <summary>
		/// Maps each registry-listed verb text to an "assembly:type" string. It is filled in Verbs
		/// and looked up by OnVerbCommandsEx through the clicked verb's text.
		/// </summary>
		private SortedList commands;
		/// <summary>
		/// Register or Unregister while a register verb's build runs; DoAfterBuild sets it back to
		/// Unknown when it finishes.
		/// </summary>
		private OBDELIXMode mode;
		/// <summary>
		/// Project that a register verb is working on. DoBeforeBuild acts only while it is set and
		/// clears it at the end, so only the first build start after the verb does the loader work.
		/// </summary>
		private MSO.IVSProject currentProject = null;

		/// <summary>
		/// Adapts a raw window handle to IWin32Window, so DoAfterBuild can parent its message box
		/// on the IDE main window.
		/// </summary>
		private class MainWindow : IWin32Window
		{
			private int handle;
			public MainWindow(int handle)
			{
				this.handle = handle;
			}

			public IntPtr Handle
			{
				get
				{
					return new IntPtr(handle);
				}
			}
		};

		private enum vsCMAccess : int
		{
			vsCMAccessAssemblyOrFamily = 64,
			vsCMAccessDefault = 32,
			vsCMAccessPrivate = 2,
			vsCMAccessProject = 4,
			vsCMAccessProjectOrProtected = 12,
			vsCMAccessProtected = 8,
			vsCMAccessPublic = 1,
			vsCMAccessWithEvents = 128,
		}

		private enum vsCMElement : int
		{
			vsCMElementAssignmentStmt = 16,
			vsCMElementAttribute = 7,
			vsCMElementClass = 1,
			vsCMElementDeclareDecl = 24,
			vsCMElementDefineStmt = 25,
			vsCMElementDelegate = 9,
			vsCMElementEnum = 10,
			vsCMElementEvent = 38,
			vsCMElementEventsDeclaration = 22,
			vsCMElementFunction = 2,
			vsCMElementFunctionInvokeStmt = 14,
			vsCMElementIDLCoClass = 33,
			vsCMElementIDLImport = 31,
			vsCMElementIDLImportLib = 32,
			vsCMElementIDLLibrary = 34,
			vsCMElementImplementsStmt = 18,
			vsCMElementImportStmt = 35,
			vsCMElementIncludeStmt = 27,
			vsCMElementInheritsStmt = 17,
			vsCMElementInterface = 8,
			vsCMElementLocalDeclStmt = 13,
			vsCMElementMacro = 29,
			vsCMElementMap = 30,
			vsCMElementMapEntry = 36,
			vsCMElementModule = 39,
			vsCMElementNamespace = 5,
			vsCMElementOptionStmt = 19,
			vsCMElementOther = 0,
			vsCMElementParameter = 6,
			vsCMElementProperty = 4,
			vsCMElementPropertySetStmt = 15,
			vsCMElementStruct = 11,
			vsCMElementTypeDef = 26,
			vsCMElementUDTDecl = 23,
			vsCMElementUnion = 12,
			vsCMElementUsingStmt = 28,
			vsCMElementVariable = 3,
			vsCMElementVBAttributeGroup = 21,
			vsCMElementVBAttributeStmt = 20,
			vsCMElementVCBase = 37,
		}

		public AddinModuleDesigner()
		{
		}

		/// <summary>
		/// Read after GetDTE; null when no matching IDE instance was found.
		/// </summary>
		public object DTEObj
		{
			get
			{
				return this.dteObj;
			}
		}

		/// <summary>
		/// Finds the automation object of the IDE instance this process belongs to and stores it in
		/// dteObj. A running-object-table entry whose display name starts with the DTE prefix and
		/// ends with this process id is taken directly; for example, with process id 1234 the name
		/// must end in "1234". Otherwise each entry named with a .sln extension is bound, and its
		/// Parent's MainWindow.HWnd is compared with the main window found for this process.
		/// </summary>
		private void GetDTE()
		{
			IntPtr fetched = IntPtr.Zero;
			System.Runtime.InteropServices.ComTypes.IRunningObjectTable rot;
			System.Runtime.InteropServices.ComTypes.IEnumMoniker em;
			System.Runtime.InteropServices.ComTypes.IBindCtx bc;
			string itemMonikerDisplayName;
			string eMark;
			int ideMainWnd = 0;

			Win32.GetRunningObjectTable(0, out rot);
			rot.EnumRunning(out em);
			em.Reset();
			System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = 
				new System.Runtime.InteropServices.ComTypes.IMoniker[1];

			// If the window lookup throws, current becomes true and the first solution entry
			// reached is accepted without a handle match.
			bool current = false;
			// The process id as text, matched against the end of each moniker's display name.
			eMark = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
			try
			{
				int hndl = System.Diagnostics.Process.GetCurrentProcess().Id;
				ideMainWnd = (int) MainWindowFinder.Find(hndl);
			}
			catch
			{
				current = true;
			}

			// Next returns 0 while it still fetches a moniker. A fresh bind context is made for
			// each display-name lookup.
			while (em.Next(1, monikers, fetched) == 0)
			{
				Win32.CreateBindCtx(0, out bc);
				monikers[0].GetDisplayName(bc, null, out itemMonikerDisplayName);
				if (itemMonikerDisplayName.StartsWith("!VisualStudio.DTE") && itemMonikerDisplayName.EndsWith(eMark))
				{
					rot.GetObject(monikers[0], out this.dteObj);
					return;
				}
				else
					if (!Path.HasExtension(itemMonikerDisplayName))
					continue;
				else
					if (!Globals.CompareOBDELIXStrings(Path.GetExtension(itemMonikerDisplayName), ".sln"))
					continue;

				// Entries with no extension, or with an extension other than .sln, were skipped
				// above. For a solution entry, the bound object's Parent is the automation root
				// whose main window is checked.
				rot.GetObject(monikers[0], out this.dteObj);
				Object parentObj = this.dteObj.GetType().InvokeMember
					(
					"Parent",                            
					BindingFlags.GetProperty ,           
					null,
					this.dteObj,                          
					null);

				Object windowObj = parentObj.GetType().InvokeMember
					(
					"MainWindow",                            
					BindingFlags.GetProperty ,           
					null,
					parentObj,                          
					null);

				int hWnd = Convert.ToInt32(windowObj.GetType().InvokeMember
					(
					"HWnd",                            
					BindingFlags.GetProperty ,           
					null,
					windowObj,                          
					null));

				// On a match the root is kept, not the solution. On a mismatch dteObj is cleared,
				// so the loop does not end holding another instance's object.
				if (ideMainWnd == hWnd || current)
				{
					this.dteObj = parentObj;
					return;
				}

				this.dteObj = null;
			}
		}

		/// <summary>
		/// Tells whether a code-model class derives from baseType by walking its Bases collection,
		/// which is 1-based like every code-model collection here. Each class base's name is
		/// resolved with Type.GetType, without throwing and ignoring case. If it resolves to
		/// baseType or a subclass, the answer is true; otherwise the walk continues into that
		/// base's own bases through the code model.
		/// </summary>
		private bool ProcessBases(CodeClass classObj, Type baseType)
		{
			CodeElement element = null;
			CodeElements bases = null;
			try
			{
				bases = classObj.Bases;
				for (int i = 1; i <= bases.Count; i++)
				{
					element = bases.Item(i);
					if (element.Kind == EnvDTE.vsCMElement.vsCMElementClass || element.Kind == EnvDTE.vsCMElement.vsCMElementVCBase)
					{
						string name = element.FullName;
						// C++ code models give scoped names such as "A::B"; turning them into
						// "A.B" lets Type.GetType read them.
						name = name.Replace("::", ".");
						// A bare name with no namespace is assumed to live in the ObroVik.MSO
						// namespace.
						if (name.IndexOf(".") == -1)
							name = "ObroVik.MSO." + name;

						// Without an assembly in the name, Type.GetType finds only types in the
						// calling assembly or mscorlib, so many bases are settled by the
						// code-model recursion below instead.
						Type t = Type.GetType(name, false, true);
						if (t != null)
						{
							if (t.IsSubclassOf(baseType) || t.Equals(baseType))
								return true;
							else
							{
								if (ProcessBases(element as CodeClass, baseType))
									return true;
							}
						}
						else
						{
							if (ProcessBases(element as CodeClass, baseType))
								return true;
						}
					}
				}
			}
			catch
			{
				// Any COM or cast failure during the walk counts as no match, including a base
				// that is not a CodeClass and so reaches the recursion as null.
				return false;
			}

			return false;
		}

		/// <summary>
		/// Adds a matching class to the list box. With asProgId the entry is the class's ProgId
		/// attribute value with its quotes removed, so attribute text "\"My.Page\"" becomes
		/// My.Page. Classes without that attribute, and every class when asProgId is false, are
		/// listed by full name with "::" turned into ".".
		/// </summary>
		private void ProcessClass(CodeClass _class, ListBox listBox, Type baseType, bool asProgId)
		{
			string progId;
			CodeAttribute attValue = null;
			CodeElements attributes = null;

			if (ProcessBases(_class, baseType))
			{
				if (asProgId)
				{
					bool fl = false;
					attributes = _class.Attributes;
					for (int nn = 1; nn <= attributes.Count; nn++)
					{
						attValue = attributes.Item(nn) as CodeAttribute;
						// Attribute names are compared in dotted form, so a C++ scoped attribute
						// name matches as well.
						if (Globals.CompareOBDELIXStrings(attValue.FullName.Replace("::", "."),"System.Runtime.InteropServices.ProgIdAttribute"))
						{
							fl = true;
							progId = attValue.Value;
							progId = progId.Replace("\"",String.Empty); 
							listBox.Items.Add(progId);
							// Only the first ProgId attribute found is used.
							break;
						}	
					}
					if (!fl)
					{
						string className = _class.FullName;
						listBox.Items.Add(className.Replace("::","."));
					}
				}
				else
				{
					string className = _class.FullName;
					listBox.Items.Add(className.Replace("::","."));
				}
			}
		}

		/// <summary>
		/// Recurses through nested namespaces. Members other than classes and namespaces are
		/// skipped, and ProcessClass does not look inside classes, so nested classes are not
		/// listed.
		/// </summary>
		private void ProcessNamespace(CodeNamespace _namespace, ListBox listBox, Type baseType, bool asProgId)
		{
			CodeElements elements = null;
			CodeElement elem = null;
			elements = _namespace.Members;
			for (int k = 1; k <= elements.Count; k++) 
			{
				elem = elements.Item(k);
				switch (elem.Kind)
				{
					case EnvDTE.vsCMElement.vsCMElementClass:
						ProcessClass(elem as CodeClass, listBox, baseType, asProgId);
						break;

					case EnvDTE.vsCMElement.vsCMElementNamespace:
						ProcessNamespace(elem as CodeNamespace, listBox, baseType, asProgId);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Walks a project's items depth first. An item with a code model has its top-level classes
		/// and namespaces checked; an item without one, such as a folder, is searched through its
		/// own child items.
		/// </summary>
		private void ProcessItems(ProjectItems rootObj, ListBox listBox, Type baseType, bool asProgId)
		{
			FileCodeModel fileCodeModel = null;
			ProjectItem projectItem = null;
			CodeElement elem = null;
			CodeElements elements = null;
			ProjectItems projectItems = null;
			
			projectItems = rootObj;
			for (int i = 1; i <= projectItems.Count; i++)
			{
				projectItem = projectItems.Item(i);
				fileCodeModel = projectItem.FileCodeModel;
				if (fileCodeModel != null)
				{
					elements = fileCodeModel.CodeElements;
					for (int j = 1; j <= elements.Count; j++)
					{
						elem = elements.Item(j);
						switch(elem.Kind)
						{
							case EnvDTE.vsCMElement.vsCMElementClass:
								ProcessClass(elem as CodeClass, listBox, baseType, asProgId);
								break;

							case EnvDTE.vsCMElement.vsCMElementNamespace:
								ProcessNamespace(elem as CodeNamespace, listBox, baseType, asProgId);
								break;
							default:
								break;
						}
					}
				}
				else
					ProcessItems(projectItem.ProjectItems, listBox, baseType, asProgId);
			}
		}

		private void FindRGSFiles(EnvDTE.Project rootObj, ListBox listBox)
		{
			int i;
			ProjectItems projectItems = null;
			ProjectItem projectItem = null;

			projectItems = rootObj.ProjectItems;
			for (i = 1; i <= projectItems.Count; i++)
			{
				projectItem = projectItems.Item(i);
			}
		}

		/// <summary>
		/// Passes on each solution project whose name contains the active project's name and also
		/// contains "Shim" after its first character.
		/// </summary>
		public void ScanShimProjects(ListBox listBox)
		{
			string name;
			Project project = null;
			Project activeProject = null;
			EnvDTE.Projects projects = null;
			Solution solution = null;

			GetDTE();
			if (DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			// ActiveSolutionProjects is read late-bound because dteObj is held as object; only its
			// first element is used.
			Array activeProjects = DTEObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				DTEObj,                          
				null) as Array;

			// With no active project there is nothing to scan and the list box is left as it was.
			if (activeProjects.Length == 0)
				return;

			try
			{
				// Redraw is suspended while the list is filled; the finally block resumes it even
				// when the code model throws.
				listBox.BeginUpdate();

				activeProject = activeProjects.GetValue(0) as Project;
				string etalonName = activeProject.Name;

				solution = DTEObj.GetType().InvokeMember
					(
					"Solution",                            
					BindingFlags.GetProperty ,           
					null,
					DTEObj,                          
					null) as Solution;

				projects = solution.Projects;
				for (int i = 1; i <= projects.Count; i++) 
				{
					project = projects.Item(i);
					name = project.Name;
					// IndexOfOBDELIXString must be greater than zero for "Shim", so a name starting
					// with "Shim" does not qualify.
					if ((Globals.IndexOfOBDELIXString(name, etalonName) >= 0) && (Globals.IndexOfOBDELIXString(name, "Shim") > 0))
						FindRGSFiles(project, listBox);
				}
			}
			finally
			{
				listBox.EndUpdate();
			}
		}

		/// <summary>
		/// Fills the list box with the full names of active-project classes that derive from
		/// OBDELIXAddinAdditionalModule. The two scans below follow the same find-IDE,
		/// read-active-project, walk-items sequence with other base types.
		/// </summary>
		public void ScanAdditionalModules(ListBox listBox)
		{
			EnvDTE.Project activeProject = null;

			GetDTE();
			if (DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = DTEObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				DTEObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return;

			try
			{
				activeProject = activeProjects.GetValue(0) as EnvDTE.Project;
				listBox.BeginUpdate();
				this.ProcessItems(activeProject.ProjectItems, listBox, typeof(MSO.OBDELIXAddinAdditionalModule), false);
			}
			finally
			{
				listBox.EndUpdate();
			}
		}

		/// <summary>
		/// Lists active-project classes deriving from OBDELIXOlPropertyPage, by ProgId when
		/// asProgId is set.
		/// </summary>
		public void ScanOlPropertyPages(ListBox listBox, bool asProgId)
		{
			EnvDTE.Project activeProject = null;

			GetDTE();
			if (DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = DTEObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				DTEObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return;

			try
			{
				activeProject = activeProjects.GetValue(0) as EnvDTE.Project;
				listBox.BeginUpdate();
				this.ProcessItems(activeProject.ProjectItems, listBox, typeof(MSO.OBDELIXOlPropertyPage), asProgId);
			}
			finally
			{
				listBox.EndUpdate();
			}
		}

		/// <summary>
		/// Lists active-project classes deriving from UserControl, by ProgId when asProgId is set.
		/// </summary>
		public void ScanTaskPanes(ListBox listBox, bool asProgId)
		{
			EnvDTE.Project activeProject = null;

			GetDTE();
			if (DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = DTEObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				DTEObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return;

			try
			{
				activeProject = activeProjects.GetValue(0) as EnvDTE.Project;
				listBox.BeginUpdate();
				this.ProcessItems(activeProject.ProjectItems, listBox, typeof(UserControl), asProgId);
			}
			finally
			{
				listBox.EndUpdate();
			}
		}

		/// <summary>
		/// Returns the first active solution project as a late-bound object, or null when none is
		/// selected. Throws when no IDE instance is found.
		/// </summary>
		public object GetActiveProject()
		{
			GetDTE();
			if (DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = DTEObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				DTEObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return null;

			return activeProjects.GetValue(0) as object;
		}

		/// <summary>
		/// Builds the verb list once and caches it. Inside an IDE process the plugin registry key
		/// is read into commands, and each command adds one verb between the fixed add verbs and
		/// the three trailing verbs. Processes named as express editions also get Register and
		/// Unregister at the front, which shifts everything by val = 2.
		/// </summary>
		public override DesignerVerbCollection Verbs 
		{ 
			get 
			{
				if (this.verbCollection == null)
				{
					// len counts the fourteen fixed add verbs plus Add Events, Host configuration
					// and About. For example, two registry commands in an express process give 17
					// + 2 + 2 = 21 slots: 0 and 1 for register and unregister, 2 to 15 for the add
					// verbs, 16 and 17 for the commands, 18 to 20 for the trailing three.
					int len = 17;
					int val = 0;
					this.commands = new SortedList();
					// The file name of the process's main module decides which extras apply; each
					// check looks for a substring with IndexOfOBDELIXString.
					string curProcess = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
					if(Globals.IndexOfOBDELIXString(curProcess, "DEVENV") >= 0 || Globals.IndexOfOBDELIXString(curProcess, "VCSEXPRESS") >= 0  || 
						Globals.IndexOfOBDELIXString(curProcess, "VBEXPRESS") >= 0)
					{
						string strName;
						string strAssembly;
						try
						{
							// Every subkey under the plugins key is opened. Where it has a
							// commands child key, that child's default value is the assembly name
							// shared by all of its entries.
							strAssembly = "SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\Plugins";
							using (OBDELIXRegistry plgKey = OBDELIXRegistry.LocalMachine.OpenKey(strAssembly, false))
							{
								if (plgKey.CurrentKey != null)
								{
									string[] clsidKeys = plgKey.CurrentKey.GetSubKeyNames();
									for (int i = 0; i < clsidKeys.Length; i++)
									{
										using (OBDELIXRegistry clsidKey = OBDELIXRegistry.OpenSubKey(plgKey, clsidKeys[i], false))
										{
											if (clsidKey.CurrentKey != null)
											{
												using (OBDELIXRegistry subKey = OBDELIXRegistry.OpenSubKey(clsidKey, "VS2005 Commands", false))
												{
													if (subKey.CurrentKey != null)
													{
														strAssembly = (string)subKey.CurrentKey.GetValue(string.Empty, string.Empty);
														// Each entry subkey's name becomes verb text and its
														// default value the type name. Entries with an empty
														// type name are dropped, and a later entry with the
														// same name overwrites an earlier one in the sorted
														// list.
														string[] progIdKeys = subKey.CurrentKey.GetSubKeyNames();
														for (int m = 0; m < progIdKeys.Length; m++)
														{
															using (OBDELIXRegistry progIdKey = OBDELIXRegistry.OpenSubKey(subKey, progIdKeys[m], false))
															{
																if (progIdKey.CurrentKey != null)
																{
																	strName = (string) progIdKey.CurrentKey.GetValue("", string.Empty);
																	if(strName != string.Empty)
																		this.commands[progIdKeys[m]] = strAssembly + ":" + strName; 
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
						catch
						{
						}
					}
					// Registry failures above are ignored, keeping whatever commands were read up
					// to that point. Only processes matching the two express names get the
					// register verbs.
					if(Globals.IndexOfOBDELIXString(curProcess, "VCSEXPRESS") >= 0 || Globals.IndexOfOBDELIXString(curProcess, "VBEXPRESS") >= 0)
						val = 2;

					DesignerVerb[] verbs = new DesignerVerb[len + this.commands.GetKeyList().Count + val];		
					if (val > 0)
					{
						verbs[0] = new DesignerVerb("Register OBDELIX Project", new EventHandler(this.OnVerbRegister));
						verbs[1] = new DesignerVerb("Unregister OBDELIX Project", new EventHandler(this.OnVerbUnregister));
					}
					verbs[val + 0] = new DesignerVerb("Add CommandBar", new EventHandler(this.OnVerbAddCommandBar));
					verbs[val + 1] = new DesignerVerb("Add Main Menu", new EventHandler(this.OnVerbAddMainMenu));
					verbs[val + 2] = new DesignerVerb("Add Context Menu", new EventHandler(this.OnVerbAddContextMenu));
					verbs[val + 3] = new DesignerVerb("Add Explorer CommandBar", new EventHandler(this.OnVerbAddOlExplorerCommandBar));
					verbs[val + 4] = new DesignerVerb("Add Explorer Main Menu", new EventHandler(this.OnVerbAddOlExplorerMainMenu));
					verbs[val + 5] = new DesignerVerb("Add Inspector CommandBar", new EventHandler(this.OnVerbAddOlInspectorCommandBar));
					verbs[val + 6] = new DesignerVerb("Add Inspector Main Menu", new EventHandler(this.OnVerbAddOlInspectorMainMenu));
					verbs[val + 7] = new DesignerVerb("Add Built-in Control Connector", new EventHandler(this.OnVerbAddBuiltInControl));
					verbs[val + 8] = new DesignerVerb("Add Keyboard Shortcut", new EventHandler(this.OnVerbAddShortcut));
					verbs[val + 9] = new DesignerVerb("Add Outlook Bar Shortcut Manager", new EventHandler(this.OnVerbAddOlShortcut));
					verbs[val + 10] = new DesignerVerb("Add Ribbon Tab", new EventHandler(this.OnVerbAddRibbonTab));
					verbs[val + 11] = new DesignerVerb("Add Ribbon Command", new EventHandler(this.OnVerbAddRibbonCommand));
					verbs[val + 12] = new DesignerVerb("Add Ribbon Quick Access Toolbar", new EventHandler(this.OnVerbAddRibbonQAT));
					verbs[val + 13] = new DesignerVerb("Add Ribbon Office Menu", new EventHandler(this.OnVerbAddRibbonOfficeMenu));
					// SortedList returns keys in sorted order, so command verbs appear
					// alphabetically by text. OnVerbCommandsEx finds its entry again by that same
					// text.
					for(int k = 0; k < this.commands.GetKeyList().Count; k++)
						verbs[(val + 14) + k] = new DesignerVerb((string)this.commands.GetKeyList()[k], new EventHandler(this.OnVerbCommandsEx));
					// The last three slots are counted back from the array end, so their position
					// does not depend on how many commands were added.
					verbs[verbs.Length - 3] = new DesignerVerb("Add Events", new EventHandler(this.OnVerbAddEvents));
					verbs[verbs.Length - 2] = new DesignerVerb("Host configuration", new EventHandler(this.OnVerbHostConfig));
					verbs[verbs.Length - 1] = new DesignerVerb("About...", new EventHandler(this.OnVerbAbout));
					this.verbCollection = new DesignerVerbCollection(verbs);
				}
				return this.verbCollection;
			}
		}

		#region Delegates and Enumerators
		private void addKeyword(object sender, System.EventArgs e)
		{
			IHelpService helpService;

			helpService = (IHelpService)this.Component.Site.GetService(typeof(IHelpService));
			helpService.AddContextAttribute("keyword","IHelpService interface", HelpKeywordType.F1Keyword);
			helpService.ShowHelpFromKeyword("IHelpService interface");
		}

		private void removeKeyword(object sender, System.EventArgs e)
		{
			IHelpService helpService = (IHelpService) this.Component.Site.GetService (typeof(IHelpService));
			helpService.RemoveContextAttribute("keyword","IHelpService interface");
		}

		/// <summary>
		/// Keeps the component as the module, which is null if it is another type, before base
		/// initialization. It then hooks the six change events that enforce this designer's
		/// container rules; Dispose removes the same six.
		/// </summary>
		public override void Initialize(IComponent component) 
		{
			this.instance = component as MSO.OBDELIXAddinModule;
			base.Initialize (component);

			this.regMenuGroup = System.Guid.NewGuid();
			this.iComponentChangeService = (IComponentChangeService) this.GetService(typeof(IComponentChangeService));
			if ( this.iComponentChangeService != null ) 
			{
				this.iComponentChangeService.ComponentAdding += new ComponentEventHandler(this.ComponentAdding);
				this.iComponentChangeService.ComponentAdded += new ComponentEventHandler(this.ComponentAdded);
				this.iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging += new ComponentChangingEventHandler(this.ComponentPropertyChanging);
				this.iComponentChangeService.ComponentRemoving += new ComponentEventHandler(this.ComponentRemoving);
				this.iComponentChangeService.ComponentRemoved += new ComponentEventHandler(this.ComponentRemoved);
			}
		}

		/// <summary>
		/// Asks a registered COM helper for a type name by index. The helper is looked up under
		/// three ProgIDs in turn and the first registered one is used; an exception is thrown when
		/// none is registered. The object is created, called late-bound and released at once, so
		/// each verb click uses a fresh instance.
		/// </summary>
		private string GetTypeName(int index)
		{
			string activeCLSID = "";

			Type t = Type.GetTypeFromProgID("OBDELIXUtils.DTTools",false);
			if (t == null)
				t = Type.GetTypeFromProgID("ADXVCSUtils.DTTools",false);
			if (t == null)
				t = Type.GetTypeFromProgID("ADXVBUtils.DTTools",false);
			if(t == null)
				throw new Exception("Class DTTools is not registered.");

			object o = Activator.CreateInstance(t);
			activeCLSID = Convert.ToString
				(
				o.GetType().InvokeMember
				(
				"GetTypeName",                            
				BindingFlags.InvokeMethod , 
				null,
				o,                          
				new object[] {index,})
				);

			Marshal.ReleaseComObject(o);
			o = null;
			return activeCLSID;
		}

		/// <summary>
		/// Creates the command bar in one undoable transaction. When the component has a string
		/// CommandBarName, it is set to the designer-assigned component name. The transaction is
		/// then committed and the new component selected. If the host cannot resolve the helper's
		/// type name, the verb does nothing.
		/// </summary>
		protected void OnVerbAddCommandBar(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{	
				Type type = designerHost.GetType(GetTypeName(1));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXCommandBar..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propDesc != null && propDesc.PropertyType == typeof(string))
							propDesc.SetValue(component, component.Site.Name);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Same create, commit and select sequence, with a fixed type name and no property
		/// defaults.
		/// </summary>
		protected void OnVerbAddMainMenu(object sender, EventArgs e)
		{			
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXMainMenu");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXMainMenu..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Same sequence as the main menu verb, for the context menu type.
		/// </summary>
		protected void OnVerbAddContextMenu(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXContextMenu");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXContextMenu..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Works like OnVerbAddCommandBar with helper index 2, and also sets Temporary to true when
		/// the component has a bool property of that name.
		/// </summary>
		protected void OnVerbAddOlExplorerCommandBar(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{	
				Type type = designerHost.GetType(GetTypeName(2));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerCommandBar..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propDesc != null && propDesc.PropertyType == typeof(string))
							propDesc.SetValue(component, component.Site.Name);
						propDesc = TypeDescriptor.GetProperties(component)["Temporary"];
						if (propDesc != null && propDesc.PropertyType == typeof(bool))
							propDesc.SetValue(component, true);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Creates the explorer main menu, with Temporary set to true when that bool property
		/// exists.
		/// </summary>
		protected void OnVerbAddOlExplorerMainMenu(object sender, EventArgs e)
		{			
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXOlExplorerMainMenu");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerMainMenu..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)["Temporary"];
						if (propDesc != null && propDesc.PropertyType == typeof(bool))
							propDesc.SetValue(component, true);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Inspector counterpart of the explorer command bar verb, using helper index 3.
		/// </summary>
		protected void OnVerbAddOlInspectorCommandBar(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{	
				Type type = designerHost.GetType(GetTypeName(3));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorCommandBar..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propDesc != null && propDesc.PropertyType == typeof(string))
							propDesc.SetValue(component, component.Site.Name);
						propDesc = TypeDescriptor.GetProperties(component)["Temporary"];
						if (propDesc != null && propDesc.PropertyType == typeof(bool))
							propDesc.SetValue(component, true);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Inspector counterpart of the explorer main menu verb.
		/// </summary>
		protected void OnVerbAddOlInspectorMainMenu(object sender, EventArgs e)
		{			
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXOlInspectorMainMenu");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorMainMenu..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)["Temporary"];
						if (propDesc != null && propDesc.PropertyType == typeof(bool))
							propDesc.SetValue(component, true);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Creates a component of the type named by helper index 4, with no defaults set.
		/// </summary>
		protected void OnVerbAddBuiltInControl(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType(GetTypeName(4));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXBuiltInControl..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Creates a component of the type named by helper index 18.
		/// </summary>
		protected void OnVerbAddShortcut(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType(GetTypeName(18));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXKeyboardShortcut..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Creates a component of the type named by helper index 19.
		/// </summary>
		protected void OnVerbAddOlShortcut(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType(GetTypeName(19));
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlBarShortcutManager..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Sets Ribbons and Caption on a new ribbon component through property descriptors, so the
		/// changes go through the designer. If the module's SupportedApps is unknown, a fixed set
		/// of six ribbons is assigned. Otherwise bits are removed from the component's current
		/// Ribbons for each host missing from SupportedApps. For example, with only Word supported,
		/// the three Outlook bits and the Excel workbook bit are cleared and the Word document bit
		/// stays.
		/// </summary>
		private void SetRibbonDefault(MSO.IADXRibbonComponent ribbonControl, string name)
		{
			MSO.OBDELIXOfficeHostApp hostApp = this.instance.SupportedApps;
			PropertyDescriptor propDesc = TypeDescriptor.GetProperties(ribbonControl)["Ribbons"];
			if (propDesc != null)
			{
				if (hostApp == MSO.OBDELIXOfficeHostApp.ohaUnknown)
					propDesc.SetValue(ribbonControl, MSO.OBDELIXRibbons.msrOutlookMailRead | MSO.OBDELIXRibbons.msrOutlookMailCompose | MSO.OBDELIXRibbons.msrExcelWorkbook | MSO.OBDELIXRibbons.msrWordDocument | MSO.OBDELIXRibbons.msrAccessDatabase | MSO.OBDELIXRibbons.msrPowerPointPresentation);
				else
				{
					MSO.OBDELIXRibbons ribbonSet = ribbonControl.Ribbons;
					if ((hostApp & MSO.OBDELIXOfficeHostApp.ohaOutlook) == 0)
						ribbonSet &= ~MSO.OBDELIXRibbons.msrOutlookExplorer;

					if ((hostApp & MSO.OBDELIXOfficeHostApp.ohaOutlook) == 0)
						ribbonSet &= ~MSO.OBDELIXRibbons.msrOutlookMailCompose;

					if ((hostApp & MSO.OBDELIXOfficeHostApp.ohaOutlook) == 0)
						ribbonSet &= ~MSO.OBDELIXRibbons.msrOutlookMailRead;

					if ((hostApp & MSO.OBDELIXOfficeHostApp.ohaWord) == 0)
						ribbonSet &= ~MSO.OBDELIXRibbons.msrWordDocument;

					if ((hostApp & MSO.OBDELIXOfficeHostApp.ohaExcel) == 0)
						ribbonSet &= ~MSO.OBDELIXRibbons.msrExcelWorkbook;

					propDesc.SetValue(ribbonControl, ribbonSet);
				}
			}

			// The caption starts out equal to the component's site name.
			propDesc = TypeDescriptor.GetProperties(ribbonControl)["Caption"];
			if (propDesc != null)
				propDesc.SetValue(ribbonControl, name);
		}

		/// <summary>
		/// Unlike the other ribbon verbs, this one cancels the transaction on a failure and
		/// rethrows. Selection and ribbon defaults are applied only after the transaction has
		/// closed.
		/// </summary>
		protected void OnVerbAddRibbonTab(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXRibbonTab");
				if (type != null)
				{
					IComponent component = null;
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonTab..."))
					{
						try
						{
							component = designerHost.CreateComponent(type);
							transaction.Commit();
						}
						catch(Exception ex)
						{
							transaction.Cancel();
							throw ex;
						}
					}

					//select the new control on the form
					ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
					if (selectionService != null)
						selectionService.SetSelectedComponents(new IComponent[] {component});

					SetRibbonDefault(component as MSO.IADXRibbonComponent, component.Site.Name);
				}
			}
		}

		/// <summary>
		/// Ribbon defaults are applied after Commit but while the using block is still open.
		/// </summary>
		protected void OnVerbAddRibbonCommand(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXRibbonCommand");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonCommand..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						//select the new control on the form
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});

						SetRibbonDefault(component as MSO.IADXRibbonComponent, component.Site.Name);
					}
				}
			}
		}

		/// <summary>
		/// Same sequence as the ribbon command verb, for the quick access toolbar type.
		/// </summary>
		protected void OnVerbAddRibbonQAT(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						//select the new control on the form
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
						
						SetRibbonDefault(component as MSO.IADXRibbonComponent, component.Site.Name);
					}
				}
			}
		}

		/// <summary>
		/// Same sequence as the ribbon command verb, for the office menu type.
		/// </summary>
		protected void OnVerbAddRibbonOfficeMenu(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.OBDELIXRibbonOfficeMenu");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonOfficeMenu..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						//select the new control on the form
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});

						SetRibbonDefault(component as MSO.IADXRibbonComponent, component.Site.Name);
					}
				}
			}
		}

		protected void OnVerbAddMAPIManager(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type type = designerHost.GetType("ObroVik.MSO.ADXMAPIManager");
				if (type != null)
				{
					using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.ADXMAPIManager..."))
					{
						IComponent component = designerHost.CreateComponent(type);
						transaction.Commit();
						//select the new control on the form
						ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
						if (selectionService != null)
							selectionService.SetSelectedComponents(new IComponent[] {component});
					}
				}
			}
		}

		/// <summary>
		/// Shows a checklist of host event components, pre-checking those already in the container.
		/// On OK it makes the container match the list: an unchecked entry that has a component is
		/// destroyed, and a checked entry without one is created under a fixed name. Each change
		/// runs in its own transaction.
		/// </summary>
		private void OnVerbAddEvents(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				using (OBDELIXEventsForm form = new OBDELIXEventsForm())
				{
					form.ChkBox.Items.Add("Microsoft Outlook Events", false);
					form.ChkBox.Items.Add("Microsoft Word Events", false);
					form.ChkBox.Items.Add("Microsoft Excel Events", false);
					form.ChkBox.Items.Add("Microsoft Project Events", false);
					form.ChkBox.Items.Add("Microsoft PowerPoint Events", false);
					form.ChkBox.Items.Add("Microsoft Visio Events", false);
					form.ChkBox.Items.Add("Microsoft MapPoint Events", false);
					form.ChkBox.Items.Add("Microsoft Publisher Events", false);
					form.ChkBox.Items.Add("Microsoft FrontPage Events", false);
					form.ChkBox.Items.Add("Microsoft Access Events", false);
					form.ChkBox.Items.Add("Microsoft InfoPath Events", false);

					SortedList list = new SortedList();
					// Existing event components are keyed by ClassName. An entry is pre-checked
					// only when ClassName equals the list text as IndexOf compares it, so event
					// components whose ClassName is not one of these texts are never touched
					// below.
					foreach (Component item in this.instance.Container.Components)
					{
						if (item is MSO.OBDELIXBaseAppEvents)
						{
							list[(item as MSO.OBDELIXBaseAppEvents).ClassName] = item;
							int t = form.ChkBox.Items.IndexOf((item as MSO.OBDELIXBaseAppEvents).ClassName);
							if (t != -1)
								form.ChkBox.SetItemChecked(t, true);
						}
					}

					// Cancel leaves the container unchanged.
					if (form.ShowDialog() == DialogResult.OK)
					{
						for (int j = 0; j < form.ChkBox.Items.Count; j++)
						{
							if (!form.ChkBox.GetItemChecked(j))
							{
								if (list[form.ChkBox.Items[j].ToString()] != null)
								{
									using(DesignerTransaction transaction = designerHost.CreateTransaction("Removing " + form.ChkBox.Items[j].ToString() + "..."))
									{
										designerHost.DestroyComponent(list[form.ChkBox.Items[j].ToString()] as Component);
										transaction.Commit();
									}
								}
							}
							else
							{
								if (list[form.ChkBox.Items[j].ToString()] == null)
								{
									Type t = null;
									string name = string.Empty;
									// The list text selects both the type and the component name;
									// for example, the Excel entry creates an
									// OBDELIXExcelAppEvents named obdelixExcelEvents.
									// ComponentAdding would reject a second component with the
									// same ClassName.
									switch (form.ChkBox.Items[j].ToString())
									{
										case "Microsoft Outlook Events":
											t = typeof(MSO.OBDELIXOutlookAppEvents);
											name = "obdelixOutlookEvents";
											break;
										case "Microsoft Word Events":
											t = typeof(MSO.OBDELIXWordAppEvents);
											name = "obdelixWordEvents";
											break;
										case "Microsoft Excel Events":
											t = typeof(MSO.OBDELIXExcelAppEvents);
											name = "obdelixExcelEvents";
											break;
										case "Microsoft Project Events":
											t = typeof(MSO.OBDELIXProjectAppEvents);
											name = "obdelixProjectEvents";
											break;
										case "Microsoft PowerPoint Events":
											t = typeof(MSO.OBDELIXPowerPointAppEvents);
											name = "obdelixPowerPointEvents";
											break;
										case "Microsoft Visio Events":
											t = typeof(MSO.OBDELIXVisioAppEvents);
											name = "obdelixVisioEvents";
											break;
										case "Microsoft MapPoint Events":
											t = typeof(MSO.OBDELIXMapPointAppEvents);
											name = "obdelixMapPointEvents";
											break;
										case "Microsoft Publisher Events":
											t = typeof(MSO.OBDELIXPublisherAppEvents);
											name = "obdelixPublisherEvents";
											break;
										case "Microsoft FrontPage Events":
											t = typeof(MSO.OBDELIXFrontPageAppEvents);
											name = "obdelixFrontPageEvents";
											break;
										case "Microsoft Access Events":
											t = typeof(MSO.OBDELIXAccessAppEvents);
											name = "obdelixAccessEvents";
											break;
										case "Microsoft InfoPath Events":
											t = typeof(MSO.OBDELIXInfoPathAppEvents);
											name = "obdelixInfoPathEvents";
											break;
									}
									using(DesignerTransaction transaction = designerHost.CreateTransaction("Creating new " + form.ChkBox.Items[j].ToString() + "..."))
									{
										designerHost.CreateComponent(t, name);
										transaction.Commit();
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the item's second column for one host. It shows "Not Installed" when the host's
		/// registered path is not found; otherwise "Default", unless the host's .exe.config beside
		/// that path names a runtime version. The first supportedRuntime or requiredRuntime element
		/// with a non-empty version wins, and a missing, unreadable or malformed file leaves
		/// "Default".
		/// </summary>
		private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{
			string path = string.Empty;
			if (!Globals.IsHostInstalled(id, ref path))
			{
				item.SubItems[1].Text = "Not Installed";
				return item;
			}
			item.SubItems[1].Text = "Default";
			// Only the directory of the registered path is used; the given config file name is
			// joined to it.
			path = Path.Combine(Path.GetDirectoryName(path), configName);
			if (File.Exists(path))
			{
				XmlTextReader reader1 = null;
				try
				{
					reader1 = new XmlTextReader(path);
					// With no resolver, the reader does not fetch external DTDs or entities while
					// scanning the file.
					reader1.XmlResolver = null;
					reader1.MoveToContent();
					reader1.Read();
					while (!reader1.EOF) 
					{
						reader1.Read();
						reader1.MoveToContent();
						if (reader1.NodeType == XmlNodeType.Element)
						{
							if (Globals.CompareOBDELIXStrings(reader1.Name, "SUPPORTEDRUNTIME") ||
								Globals.CompareOBDELIXStrings(reader1.Name, "REQUIREDRUNTIME"))
							{
								string strVersion = reader1["version"];
								if(strVersion != null && strVersion != string.Empty)
								{
									item.SubItems[1].Text = strVersion;
									break;
								}
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					if (reader1 != null) 
						reader1.Close();
				}
			}
			return item;
		}

		/// <summary>
		/// Writes the chosen runtime version from the item's second column back to the host's
		/// config file. The text "DEFAULT", as compared by CompareOBDELIXStrings, means no runtime
		/// entry: supportedRuntime is removed, and a file that cannot be parsed is deleted. Any
		/// other text becomes the version of startup/supportedRuntime, creating elements or a whole
		/// new file as needed.
		/// </summary>
		private void SetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{
			string path = string.Empty;
			if (!Globals.IsHostInstalled(id, ref path))
				return;

			string strVersion = item.SubItems[1].Text;
			path = Path.Combine(Path.GetDirectoryName(path), configName);
			if (File.Exists(path))
			{
				try
				{
					XmlDocument configDoc = new XmlDocument();
					XmlTextReader reader1 = null;
					try
					{
						reader1 = new XmlTextReader(path);
						reader1.XmlResolver = null;
						configDoc.Load(reader1);
					}
					finally
					{
						if (reader1 != null) 
							reader1.Close();
					}
				
					XmlNodeList nodes = configDoc.GetElementsByTagName("configuration");
					if(nodes.Count > 0)
					{
						XmlNode aNode = nodes[0];
						XmlElement eName = aNode["startup"];
						if(eName != null)
						{
							aNode = eName;
							eName = aNode["requiredRuntime"];
							if(eName != null)
							{
								// Whenever startup exists, requiredRuntime is removed, so after
								// saving only supportedRuntime can carry the version.
								aNode.RemoveChild(eName);
							}
							eName = aNode["supportedRuntime"];
							if(eName != null)
							{
								if(!Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
								{
									XmlNode atrValue = eName.Attributes.GetNamedItem("version");
									if(atrValue == null)
									{
										atrValue = configDoc.CreateAttribute("version");
										atrValue.Value = strVersion;
										eName.Attributes.Append(atrValue as XmlAttribute);
									}
									else
										atrValue.Value = strVersion;
								}
								else
								{
									aNode.RemoveChild(eName);
								}
								// The document is saved in both the version and the default cases,
								// because requiredRuntime may have been removed above.
								this.UpdateConfig(path, configDoc);
							}
							else
								if(!Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
							{
								XmlNode tmpNode = aNode.AppendChild(configDoc.CreateElement("supportedRuntime"));
								XmlAttribute atrValue = configDoc.CreateAttribute("version");
								atrValue.Value = strVersion;
								tmpNode.Attributes.Append(atrValue);
								this.UpdateConfig(path, configDoc);
							}
							else
								this.UpdateConfig(path, configDoc);
						}
						else
							if(!Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
						{
							// With no startup element, one holding supportedRuntime is added only
							// when a version was chosen; with the default text the file is left as
							// it is.
							XmlNode tmpNode = aNode.AppendChild(configDoc.CreateElement("startup"));
							tmpNode = tmpNode.AppendChild(configDoc.CreateElement("supportedRuntime"));
							XmlAttribute atrValue = configDoc.CreateAttribute("version");
							atrValue.Value = strVersion;
							tmpNode.Attributes.Append(atrValue);
							this.UpdateConfig(path, configDoc);
						}
					}
					else
						if(!Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
						this.CreateNewConfig(path, strVersion);
				}
				catch
				{
					// If parsing or saving failed, the default choice deletes the file and any
					// version replaces it with a fresh minimal config.
					if(Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
					{
						try
						{
							File.Delete(path);
						}
						catch
						{
						}
					}
					else
						this.CreateNewConfig(path, strVersion);
				}
			}
			else
				if(!Globals.CompareOBDELIXStrings(strVersion, "DEFAULT"))
				this.CreateNewConfig(path, strVersion);
		}

		/// <summary>
		/// Overwrites cfgFile with a minimal UTF-8 config whose startup element holds one
		/// supportedRuntime with the given version; write failures are ignored.
		/// </summary>
		private void CreateNewConfig(string cfgFile, string version)
		{
			XmlTextWriter writer1 = null;
			try
			{
				writer1 = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
				writer1.Formatting = Formatting.Indented;
				writer1.WriteStartDocument();
				writer1.WriteStartElement("configuration");
				writer1.WriteStartElement("startup");
				writer1.WriteStartElement("supportedRuntime");
				writer1.WriteAttributeString("version", version);
				writer1.WriteEndElement();
				writer1.WriteEndElement();
				writer1.WriteEndElement();
				writer1.Flush();
			}
			catch
			{
			}
			finally
			{
				if (writer1 != null)
					writer1.Close();
			}
		}

		/// <summary>
		/// Replaces the whole file with the edited document, indented and in UTF-8; write failures
		/// are ignored.
		/// </summary>
		private void UpdateConfig(string cfgFile, XmlDocument doc)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				doc.WriteTo(writer);
				writer.Flush();
			}
			catch
			{
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Shows one row per host, with a combo-box column for the runtime choice. Each row is
		/// filled by GetConfiguration before the dialog and written by SetConfiguration after OK,
		/// using the same id and config file name, so the two lists must stay in step row for row.
		/// </summary>
		private void OnVerbHostConfig(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				using (OBDELIXHostConfigForm frm = new OBDELIXHostConfigForm())
				{
					OBDELIXListViewColumn clmn1 = new OBDELIXListViewColumn("HostName");
					clmn1.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
					clmn1.Text = "Host Name";
					clmn1.Width = 125;
					// The first column holds the host name and is not editable; the second embeds
					// a combo box for the choice.
					frm.HostList.Columns.Add(clmn1);

					OBDELIXListViewColumn clmn2 = new OBDELIXListViewColumn("HostConfig");
					clmn2.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
					clmn2.Text = "Host Config";
					clmn2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
					clmn2.Width = 125;
					frm.HostList.Columns.Add(clmn2);

					OBDELIXListViewItem item1 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
					OBDELIXListViewItem item2 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
					OBDELIXListViewItem item3 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
					OBDELIXListViewItem item4 = GetConfiguration(frm.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
					OBDELIXListViewItem item5 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
					OBDELIXListViewItem item6 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
					OBDELIXListViewItem item7 = GetConfiguration(frm.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
					OBDELIXListViewItem item8 = GetConfiguration(frm.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
					OBDELIXListViewItem item9 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
					OBDELIXListViewItem item10 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");

					if (frm.ShowDialog() == DialogResult.OK)
					{
						SetConfiguration(item1, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
						SetConfiguration(item2, "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
						SetConfiguration(item3, "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
						SetConfiguration(item4, "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
						SetConfiguration(item5, "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
						SetConfiguration(item6, "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
						SetConfiguration(item7, "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
						SetConfiguration(item8, "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
						SetConfiguration(item9, "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
						SetConfiguration(item10, "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
					}
				}
			}
		}

		/// <summary>
		/// Works out the built assembly's path from the project's FullPath and OutputFileName
		/// properties and the active configuration's OutputPath. A rooted OutputPath is used as it
		/// is; a relative one is resolved against the project folder. For example, FullPath C:\P\,
		/// OutputPath bin\Debug\ and OutputFileName A.dll give C:\P\bin\Debug\A.dll.
		/// </summary>
		internal string GetPrimaryOutput(MSO.IVSProject project, MSO.IVSSolutionBuild solutionBuild)
		{
			string result = string.Empty;

			MSO.IVSProperty property = null;
			string directory = string.Empty;
			string fileName = string.Empty;
			// Property names are matched against the upper-case names through
			// CompareOBDELIXStrings; a later property with the same name overwrites an earlier
			// match.
			for (int i = 1; i <= project.Properties.Count; i++)
			{
				property = project.Properties.Item(i);
				if (Globals.CompareOBDELIXStrings(property.Name, "FULLPATH"))
					directory = (string)property.Value;
				else if (Globals.CompareOBDELIXStrings(property.Name, "OUTPUTFILENAME"))
					fileName = (string)property.Value;
			}
			// Without an OutputPath, this project-folder path is the result.
			result = Path.Combine(directory, fileName);

			MSO.IVSConfiguration activeConfiguration = project.ConfigurationManager.ActiveConfiguration;
			string outputPath = Convert.ToString(activeConfiguration.Properties.Item("OutputPath").Value);
			if (outputPath != string.Empty)
			{
				if (Path.IsPathRooted(outputPath))
					result = Path.Combine(outputPath, fileName);
				else
				{
					result = Path.GetFullPath(Path.Combine(directory, outputPath));
					result = Path.Combine(result, fileName);
				}
			}

			return result;
		}

		/// <summary>
		/// Sets RegisterForComInterop on each project configuration whose name contains the active
		/// solution configuration name: true in Register mode, false in Unregister mode. The
		/// project is then saved and built. The last BuildProject argument asks the automation
		/// build to wait, so the handlers attached by the caller run before the call returns.
		/// </summary>
		private void VSLangRebuild(MSO.IVSProject project, MSO.IVSSolutionBuild solutionBuild)
		{
			MSO.IVSConfiguration vsConfiguration = null;
			for (int i = 1; i <= this.currentProject.ConfigurationManager.Count; i++)
			{
				// Item takes the index and the active configuration's platform name, so
				// configurations are read for that platform.
				vsConfiguration = this.currentProject.ConfigurationManager.Item(i, this.currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
				if (Globals.IndexOfOBDELIXString(vsConfiguration.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
				{
					if (this.mode == OBDELIXMode.Register)
						vsConfiguration.Properties.Item("RegisterForComInterop").Value = true;
					else if (this.mode == OBDELIXMode.Unregister)
						vsConfiguration.Properties.Item("RegisterForComInterop").Value = false;
				}
			}
			this.currentProject.Save(this.currentProject.FullName);
			solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, this.currentProject.UniqueName, true);
		}

		/// <summary>
		/// Registers the active project. It sets mode, attaches DoBeforeBuild and DoAfterBuild to
		/// the IDE build events, records the project and its primary output, then rebuilds. Errors
		/// go to the module's error dialog, and the finally block detaches both handlers and
		/// releases the COM objects it obtained.
		/// </summary>
		private void OnVerbRegister(object sender, EventArgs e)
		{
			Object eventsObj = null;
			MSO.IVSProject project = null;
			Assembly a = null;
			MSO.IVSSolution vsSolution = null;
			Object buildEvents = null;
			MSO.IVSSolutionBuild vsSolutionBuild = null;

			this.GetDTE();
			if (this.DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = this.dteObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				this.dteObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return;

			try
			{
				this.mode = OBDELIXMode.Register;

				project = activeProjects.GetValue(0) as MSO.IVSProject;
				eventsObj = this.dteObj.GetType().InvokeMember
					(
					"Events",                            
					BindingFlags.GetProperty ,           
					null,
					this.dteObj,                          
					null);

				buildEvents = eventsObj.GetType().InvokeMember
					(
					"BuildEvents",                            
					BindingFlags.GetProperty ,           
					null,
					eventsObj,                          
					null);

				// The build events object is late-bound, so the handler delegates are made from
				// the EnvDTE delegate types loaded from that assembly and attached by invoking the
				// add_ accessors.
				a = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type events = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate eventsbb = Delegate.CreateDelegate(events, this, "DoBeforeBuild");
				MethodInfo mbb = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				mbb.Invoke(buildEvents, new object[] { eventsbb });
				Type evente = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate eventsbe = Delegate.CreateDelegate(evente, this, "DoAfterBuild");
				MethodInfo mbe = buildEvents.GetType().GetMethod("add_OnBuildDone");
				mbe.Invoke(buildEvents, new object[] { eventsbe });
				// currentProject must be set before the build, because DoBeforeBuild does nothing
				// while it is null.
				this.currentProject = project;
				this.currentProjectKind = project.Kind;
				vsSolution = this.dteObj.GetType().InvokeMember
					(
					"Solution",                            
					BindingFlags.GetProperty ,           
					null,
					this.dteObj,                          
					null) as MSO.IVSSolution;
				vsSolutionBuild = vsSolution.SolutionBuild;
				// primaryOutput must also be set first, because DoAfterBuild returns at once while
				// it is empty.
				this.primaryOutput = this.GetPrimaryOutput(this.currentProject, vsSolutionBuild);
				this.VSLangRebuild(this.currentProject, vsSolutionBuild);
			}
			catch(Exception ex)
			{
				this.instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (buildEvents != null)
				{
					if (a != null)
					{
						// A new delegate with the same target and method equals the attached one,
						// so invoking the remove_ accessors detaches the handlers added above.
						Type events = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate eventsbb = Delegate.CreateDelegate(events, this, "DoBeforeBuild");
						MethodInfo mbb = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						mbb.Invoke(buildEvents, new object[] { eventsbb });
						Type evente = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate eventsbe = Delegate.CreateDelegate(evente, this, "DoAfterBuild");
						MethodInfo mbe = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						mbe.Invoke(buildEvents, new object[] { eventsbe });
					}
                    Marshal.ReleaseComObject(buildEvents);
                }

				if (vsSolutionBuild != null)
					Marshal.ReleaseComObject(vsSolutionBuild);

                if (vsSolution != null)
                    Marshal.ReleaseComObject(vsSolution);

                if (eventsObj != null)
                    Marshal.ReleaseComObject(eventsObj);

                if (project != null)
                    Marshal.ReleaseComObject(project);
			}
		}

		/// <summary>
		/// Follows the same sequence as OnVerbRegister with mode Unregister, so the rebuild clears
		/// RegisterForComInterop and DoAfterBuild runs the registration runner in that mode.
		/// </summary>
		private void OnVerbUnregister(object sender, EventArgs e)
		{
			Object eventsObj = null;
			MSO.IVSProject project = null;
			Assembly a = null;
			MSO.IVSSolution vsSolution = null;
			Object buildEvents = null;
			MSO.IVSSolutionBuild vsSolutionBuild = null;

			this.GetDTE();
			if (this.DTEObj == null)
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = this.dteObj.GetType().InvokeMember
				(
				"ActiveSolutionProjects",                            
				BindingFlags.GetProperty ,           
				null,
				this.dteObj,                          
				null) as Array;

			if (activeProjects.Length == 0)
				return;

			try
			{
				this.mode = OBDELIXMode.Unregister;
				project = activeProjects.GetValue(0) as MSO.IVSProject;
				eventsObj = this.dteObj.GetType().InvokeMember
					(
					"Events",                            
					BindingFlags.GetProperty ,           
					null,
					this.dteObj,                          
					null);

				buildEvents = eventsObj.GetType().InvokeMember
					(
					"BuildEvents",                            
					BindingFlags.GetProperty ,           
					null,
					eventsObj,                          
					null);

				a = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type events = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate eventsbb = Delegate.CreateDelegate(events, this, "DoBeforeBuild");
				MethodInfo mbb = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				mbb.Invoke(buildEvents, new object[] { eventsbb });
				Type evente = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate eventsbe = Delegate.CreateDelegate(evente, this, "DoAfterBuild");
				MethodInfo mbe = buildEvents.GetType().GetMethod("add_OnBuildDone");
				mbe.Invoke(buildEvents, new object[] { eventsbe });
				this.currentProject = project;
				this.currentProjectKind = project.Kind;
				vsSolution = this.dteObj.GetType().InvokeMember
					(
					"Solution",                            
					BindingFlags.GetProperty ,           
					null,
					this.dteObj,                          
					null) as MSO.IVSSolution;
				vsSolutionBuild = vsSolution.SolutionBuild;
				this.primaryOutput = this.GetPrimaryOutput(this.currentProject, vsSolutionBuild);

				this.VSLangRebuild(this.currentProject, vsSolutionBuild);
			}
			catch(Exception ex)
			{
				this.instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (buildEvents != null)
				{
					if (a != null)
					{
						Type events = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate eventsbb = Delegate.CreateDelegate(events, this, "DoBeforeBuild");
						MethodInfo mbb = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						mbb.Invoke(buildEvents, new object[] { eventsbb });
						Type evente = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate eventsbe = Delegate.CreateDelegate(evente, this, "DoAfterBuild");
						MethodInfo mbe = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						mbe.Invoke(buildEvents, new object[] { eventsbe });
					}
					Marshal.ReleaseComObject(buildEvents);
				}
				if (eventsObj != null)
					Marshal.ReleaseComObject(eventsObj);
				if (project != null)
					Marshal.ReleaseComObject(project);
			}
		}

		/// <summary>
		/// Reads the loader manifest's assemblyIdentity. The name attribute is split at commas: the
		/// first part is the assembly name, and the text after "=" in the second part is the token.
		/// For example, "MyAddin, PublicKeyToken=abc" gives MyAddin and abc; a name with no comma
		/// gives only the name and an empty token. On any failure the token is empty and the ref
		/// values keep what they held.
		/// </summary>
		private string GetPublicTokenFromManifest(string loaderManifest,
			string assemblyName, ref string storedAssemblyName, ref string storedXllClass)
		{
			string publicToken = string.Empty;
			XmlTextReader reader = null;
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				try
				{
					reader = new XmlTextReader(loaderManifest);
					reader.XmlResolver = null;
					xmlDoc.Load(reader);
				}
				finally
				{
					if (reader != null) 
						reader.Close();
				}
				XmlElement element = xmlDoc.DocumentElement;
				if (element != null) 
				{
					XmlElement aiElem = element["assemblyIdentity"];
					if (aiElem != null)
					{
						XmlAttribute attr = aiElem.Attributes["name"];
						if (attr != null)
						{
							string attrValue = attr.Value;
							string[] values = attrValue.Split(new char[] {','});
							if (values.Length == 1)
							{
								storedAssemblyName = values[0].Trim();
							}
							else if (values.Length > 1)
							{
								storedAssemblyName = values[0].Trim();
								values = values[1].Split(new char[] {'='});
								if (values.Length > 1)
									publicToken = values[1].Trim();
							}
						}
						// xllClass is copied out only when the attribute is present, otherwise
						// storedXllClass keeps its old value.
						attr = aiElem.Attributes["xllClass"];
						if (attr != null)
						{
							storedXllClass = attr.Value;
						}
					}
				}
			}
			catch
			{
			}
			return publicToken;
		}
		                  
		/// <summary>
		/// Runs when the register verb's build starts. It deletes files starting with adxloader
		/// from the output folder and records the active configuration and project folder. It
		/// renames loader DLLs in the project's Loader folder to match the output assembly name,
		/// reads the loader manifest, and copies all loader files into the output folder.
		/// </summary>
		public void DoBeforeBuild(MSO.vsBuildScope scope, MSO.vsBuildAction action)
		{
			if (this.currentProject != null) 
			{
				MSO.IVSSolution vsSolution = this.currentProject.DTE.GetType().InvokeMember
					(
					"Solution",                            
					BindingFlags.GetProperty ,           
					null,
					this.currentProject.DTE,                          
					null) as MSO.IVSSolution;
				string[] files;
				string d = string.Empty;
				d = Path.GetDirectoryName(this.primaryOutput);
				// Before a first build the output folder may not exist yet, and then there is
				// nothing to delete.
				files = Directory.Exists(d) ? Directory.GetFiles(d, "adxloader*") : new string[0];
				foreach(string fl in files)
				{
					try
					{
						File.Delete(fl);
					}
					catch
					{
					}
				}
				this.currentConfigurationName = vsSolution.SolutionBuild.ActiveConfiguration.Name;
				this.currentProjectFolder = System.IO.Path.GetDirectoryName(this.currentProject.FullName);
				string addinClassName = Path.GetFileNameWithoutExtension(this.primaryOutput);
				if(Directory.Exists(Path.Combine(this.currentProjectFolder, "Loader")))
				{
					string s1, shortName;
					string[] pathParts;
					files = Directory.GetFiles(Path.Combine(this.currentProjectFolder, "Loader"), "adxloader.*.dll");
					foreach(string fl in files)
					{
						shortName = Path.GetFileName(fl);
						// A name such as adxloader.Old.dll splits into three parts. When the
						// middle part is not the output's file name, for example with output
						// MyAddin.dll, the file is copied to adxloader.MyAddin.dll and the old one
						// deleted. Copy failures, such as an existing target, leave the file as it
						// is.
						pathParts = shortName.Split('.');
						if(pathParts.Length > 2)
						{
							if(!Globals.CompareOBDELIXStrings(pathParts[1], addinClassName))
							{
								try
								{
									File.Copy(fl, Path.Combine(Path.GetDirectoryName(fl), "adxloader." + addinClassName + ".dll"));
									File.Delete(fl);
								}
								catch
								{
								}
							}
						}
					}	
					// s1 keeps the output folder, because d is reused for each target path in the
					// loop.
					s1 = d;
					files = Directory.GetFiles(Path.Combine(this.currentProjectFolder, "Loader"), "adxloader*");
					foreach(string fl in files)
					{
						d = Path.Combine(s1, Path.GetFileName(fl));
						if(Globals.CompareOBDELIXStrings(Path.GetFileName(fl), "adxloader.dll.manifest"))
						{
							// The manifest values come from the Loader copy; DoAfterBuild later
							// compares them with the token and name of the freshly built assembly.
							this.manifestPublicToken = this.GetPublicTokenFromManifest(fl, addinClassName, ref this.manifestAssemblyName, ref this.manifestXllClass);
						}
						// Existing output files are not overwritten. The old loader files were
						// deleted above, so this copies the current Loader set, creating the
						// folder if needed.
						if(!File.Exists(d))
						{
							if(!Directory.Exists(s1))
								Directory.CreateDirectory(s1);
							File.Copy(fl, d);
						}
					}
				}
				// Clearing the project here makes any further build start in the same attachment
				// skip all of the above.
				this.currentProject = null;
			}
		}

		/// <summary>
		/// Rewrites the manifest's assemblyIdentity name as the assembly name, followed by ",
		/// PublicKeyToken=" and the token when one is given. It sets xllClass only if that
		/// attribute already exists, then saves the file indented in UTF-8. For example, MyAddin
		/// with token abc becomes "MyAddin, PublicKeyToken=abc". Read and write failures are
		/// ignored.
		/// </summary>
		private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass)
		{
			string pk = string.Empty;
			XmlTextReader reader = null;
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				try
				{
					reader = new XmlTextReader(loaderManifest);
					reader.XmlResolver = null;
					xmlDoc.Load(reader);
				}
				finally
				{
					if (reader != null) 
						reader.Close();
				}
				XmlElement element = xmlDoc.DocumentElement;
				if (element != null) 
				{
					XmlElement aiElem = element["assemblyIdentity"];
					if (aiElem != null)
					{
						XmlAttribute attr = aiElem.Attributes["name"];
						if (attr != null)
						{
							string attrValue = attr.Value;
							string[] values = attrValue.Split(new char[] {','});
							if (values.Length >= 1)
							{
								if (publicToken == string.Empty)
								{
									attr.Value = assemblyName;
								}
								else
								{
									attr.Value = assemblyName + ", PublicKeyToken=" + publicToken;
								}
							}
						}
						attr = aiElem.Attributes["xllClass"];
						if (attr != null)
						{
							attr.Value = xllClass;
						}
					}
				}
				XmlTextWriter writer = null;
				try
				{
					writer = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
					writer.Formatting = Formatting.Indented;
					xmlDoc.WriteTo(writer);
					writer.Flush();
				}
				finally
				{
					if (writer != null) 
						writer.Close();
				}
			}
			catch
			{
			}
			return pk;
		}

		/// <summary>
		/// Runs when the register verb's build finishes and returns at once when no output path is
		/// set or the output file does not exist, as after a failed build. Otherwise it brings both
		/// loader manifests in line with the built assembly, runs the registration in the current
		/// mode and reports success. The finally block resets mode and primaryOutput, so builds
		/// started later by the user are ignored.
		/// </summary>
		private void DoAfterBuild(MSO.vsBuildScope scope, MSO.vsBuildAction action)
		{
			if (this.primaryOutput == String.Empty || !File.Exists(this.primaryOutput))
				return;
			try
			{
				// The IDE main window handle parents the registration runner's UI and the success
				// message.
				Object windowObj = this.dteObj.GetType().InvokeMember
                    (
                    "MainWindow",
                    BindingFlags.GetProperty ,
                    null,
					this.dteObj,
                    null);

                int hWnd = Convert.ToInt32(windowObj.GetType().InvokeMember
                    (
					"HWnd",
					BindingFlags.GetProperty ,
					null,
					windowObj,
					null));
				if (this.mode == OBDELIXMode.Register)
					RegistrationRunnerMSO.CheckLastBuild(this.dteObj);

				string pk = string.Empty;
				string xllClass = string.Empty;
				string shortFileName = Path.GetFileNameWithoutExtension(this.primaryOutput);
				// The flag tells the runner whether the manifest carried an xllClass; pk and
				// xllClass come back filled in for the built assembly.
				RegistrationRunnerMSO.GetPublicToken(this.primaryOutput, hWnd, (this.manifestXllClass != string.Empty), ref pk, ref xllClass);
				// Both the output copy and the Loader copy are rewritten only when the class,
				// token or file name differs from what DoBeforeBuild read, so the next build
				// copies a matching manifest.
				if(!Globals.CompareOBDELIXStrings(xllClass, this.manifestXllClass)
					|| !Globals.CompareOBDELIXStrings(pk, this.manifestPublicToken)
					|| !Globals.CompareOBDELIXStrings(shortFileName, this.manifestAssemblyName))
				{
					this.SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(this.primaryOutput), "adxloader.dll.manifest"), shortFileName, pk, xllClass);
					this.SetPublicTokenInManifest(Path.Combine(this.currentProjectFolder, "Loader\\adxloader.dll.manifest"), shortFileName, pk, xllClass);
				}
				
				RegistrationRunnerMSO.Execute(this.primaryOutput, this.mode, this.currentProjectKind, this.currentConfigurationName, this.currentProjectFolder, hWnd, this.manifestAssemblyName);
                MessageBox.Show(new MainWindow(hWnd),"The OBDELIX project " + (this.mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
			catch(Exception ex)
			{
				this.instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				this.mode = OBDELIXMode.Unknown;
				this.primaryOutput = string.Empty;
			}
		}

		private void OnVerbPublish(object sender, System.EventArgs e)
		{
		}

		#endregion

		private string BuildFullPath(string fullName)
		{
			string result = string.Empty;
			fullName = fullName.Replace(" ", string.Empty);
			string[] sa = fullName.Split(new char[] {','});
			result = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"..\assembly\GAC_32"));
			result = Path.Combine(result, sa[0]);
			result = Path.Combine(result, sa[1].Split(new char[] {'='})[1] + "__" + sa[3].Split(new char[] {'='})[1]);
			result = Path.Combine(result, sa[0] + ".dll");
			return result;
		}

		/// <summary>
		/// Returns the active project's folder, or an empty string when no project is active. Any
		/// failure, including no IDE being found, is shown in a message box and also gives an empty
		/// string.
		/// </summary>
		public string GetProjectFolder()
		{
			try
			{
				this.GetDTE();
                if (this.DTEObj == null)
					throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");                

                Array activeProjects = this.DTEObj.GetType().InvokeMember
                    (
                    "ActiveSolutionProjects",
                    BindingFlags.GetProperty ,
                    null,
                    this.DTEObj,
                    null) as Array;

                if (activeProjects.Length == 0)
                    return String.Empty;

				EnvDTE.Project currentProject = activeProjects.GetValue(0) as EnvDTE.Project;
				string fullPath = currentProject.FileName;
				return Path.GetDirectoryName(fullPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return string.Empty;
		}

		/// <summary>
		/// Computes the active project's output file according to the project kind. The managed
		/// kinds use the same property rule as GetPrimaryOutput. C++ reads PrimaryOutput from the
		/// configuration that matches the active solution configuration, and the remaining listed
		/// kind reads OutputPath from its project file. Unlisted kinds and any failure return what
		/// was computed so far.
		/// </summary>
		public string GetOutputAssembly()
		{
			string outputFile = String.Empty;

            try
            {
				this.GetDTE();
				if (this.DTEObj == null)
                    throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");                

                Array activeProjects = this.dteObj.GetType().InvokeMember
                    (
                    "ActiveSolutionProjects",
                    BindingFlags.GetProperty ,
                    null,
                    this.dteObj,
                    null) as Array;

                if (activeProjects.Length == 0)
                    return outputFile;                

                MSO.IVSProject project = activeProjects.GetValue(0) as MSO.IVSProject;                

                MSO.IVSSolution vsSolution = this.dteObj.GetType().InvokeMember
                    (
                    "Solution",
                    BindingFlags.GetProperty ,
                    null,
                    this.dteObj,
                    null) as MSO.IVSSolution;                

                MSO.IVSSolutionBuild solutionBuild = vsSolution.SolutionBuild;
                
                switch (Globals.ToUpperOBDELIXString(project.Kind))
                {
                        // C#, VB.NET and J# projects
                    case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                    case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                    case "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}":
                    {
                        MSO.IVSProperty property = null;
                        string directory = String.Empty;
                        string fileName = String.Empty;

                        for (int i = 1; i <= project.Properties.Count; i++)
                        {
                            property = project.Properties.Item(i);
                            if (Globals.CompareOBDELIXStrings(property.Name, "FULLPATH"))
                                directory = (string)property.Value;
                            else if (Globals.CompareOBDELIXStrings(property.Name, "OUTPUTFILENAME"))
                                fileName = (string)property.Value;
                        }

                        outputFile = Path.Combine(directory, fileName);
                        
						MSO.IVSConfiguration activeConfiguration = project.ConfigurationManager.ActiveConfiguration;
						string outputPath = Convert.ToString(activeConfiguration.Properties.Item("OutputPath").Value);
						if (outputPath != string.Empty)
						{
							if (Path.IsPathRooted(outputPath))
								outputFile = Path.Combine(outputPath, fileName);
							else
							{
								outputFile = Path.GetFullPath(Path.Combine(directory, outputPath));
								outputFile = Path.Combine(outputFile, fileName);
							}
						}
					}
						break;

						// Visual C++ project
					case "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}":
					{
						// The C++ project model is reached late-bound through project.Object. The
						// first configuration whose name contains the active solution
						// configuration name supplies PrimaryOutput.
						Object vsProject, configColl;
						vsProject = project.Object;
						configColl = vsProject.GetType().InvokeMember
							(
							"Configurations",
							BindingFlags.GetProperty ,
							null,
							vsProject,
							null);

						int cnt = Convert.ToInt32(configColl.GetType().InvokeMember
							(
							"Count",
							BindingFlags.GetProperty ,
							null,
							configColl,
							null));

						for (int i = 1; i <= cnt; i++)
						{
							Object vsConfiguration = configColl.GetType().InvokeMember
								(
								"Item",
								BindingFlags.InvokeMethod , 
								null,
								configColl,
								new object[] {i,});

							string configName = Convert.ToString(vsConfiguration.GetType().InvokeMember
								(
								"Name",
								BindingFlags.GetProperty ,
								null,
								vsConfiguration,
								null));

							if (Globals.IndexOfOBDELIXString(configName, solutionBuild.ActiveConfiguration.Name) >= 0 )
							{
								outputFile = Convert.ToString(vsConfiguration.GetType().InvokeMember
									(
									"PrimaryOutput",
									BindingFlags.GetProperty ,
									null,
									vsConfiguration,
									null));
							    break;			
							}
						}
					}
						break;

						// Chrome project
					case "{656346D9-4656-40DA-A068-22D5425D4639}":
					{
						try
						{
							// Saving first puts the current settings into the project file that
							// GetChromeOutputPath reads; a save failure is ignored.
							project.Save(project.FullName);
						}
						catch
						{
						}

						MSO.IVSProperty property = null;
						string directory = String.Empty;
						string fileName = String.Empty;

						for (int i = 1; i <= project.Properties.Count; i++)
						{
							property = project.Properties.Item(i);
							if (Globals.CompareOBDELIXStrings(property.Name, "FULLPATH"))
								directory = (string)property.Value;
							else if (Globals.CompareOBDELIXStrings(property.Name, "ASSEMBLYNAME"))
								fileName = (string)property.Value;
						}

						// Here the file name comes from ASSEMBLYNAME and is given a .dll
						// extension, so Lib.exe or Lib both become Lib.dll. When no OutputPath is
						// found, the raw name is joined to the project folder.
						string outputPath = this.GetChromeOutputPath(project.FullName, project.ConfigurationManager.ActiveConfiguration.ConfigurationName);
						if (outputPath != string.Empty)
						{
							if (Path.IsPathRooted(outputPath))
								outputFile = Path.Combine(outputPath, Path.GetFileNameWithoutExtension(fileName) + ".dll");
							else
							{
								outputFile = Path.GetFullPath(Path.Combine(directory, outputPath));
								outputFile = Path.Combine(outputFile, Path.GetFileNameWithoutExtension(fileName) + ".dll");
							}
						}
						else
							outputFile = Path.Combine(directory, fileName);
					}
						break;
				}
            }
            catch {}

			return outputFile;
		}

		/// <summary>
		/// Scans the project file for the first non-empty OutputPath inside a PropertyGroup whose
		/// Condition contains the configuration name after its first character. Each new
		/// PropertyGroup resets the match; for example, a Condition of "'$(Configuration)' ==
		/// 'Debug'" matches Debug. Parse failures or no match give an empty string.
		/// </summary>
		private string GetChromeOutputPath(string fullPath, string configuration)
		{
			bool inMatchingGroup = false;
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(fullPath);
				reader.XmlResolver = null;
				reader.MoveToContent();
				reader.Read();
				while (!reader.EOF) 
				{
					reader.Read();
					reader.MoveToContent();
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (Globals.CompareOBDELIXStrings(reader.Name, "PropertyGroup"))
						{
							inMatchingGroup = false;
							if (reader.HasAttributes)
							{
								string str = reader.GetAttribute("Condition");
								if (Globals.IndexOfOBDELIXString(str, configuration) > 0)
								{
									inMatchingGroup = true;
								}
							}
						}
						else if (inMatchingGroup && Globals.CompareOBDELIXStrings(reader.Name, "OutputPath") && (!reader.IsEmptyElement))
						{
							return reader.ReadElementString();
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (reader != null) 
					reader.Close();
			}
			return string.Empty;
		}

		/// <summary>
		/// Adds a registry-listed external component. The verb text finds "assembly:type" in
		/// commands and the assembly is loaded. The active project gets a reference to that
		/// assembly if it lacks one, and a component of the named type is created and selected. For
		/// example, "Lib:Ns.Widget" loads Lib and creates Ns.Widget.
		/// </summary>
		protected void OnVerbCommandsEx(object sender, EventArgs e)
		{
			DesignerVerb v = sender as DesignerVerb;
			string typeName = (string)this.commands[v.Text];
			if(typeName != null && typeName != string.Empty)
			{
				IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (designerHost != null)
				{
					object reference = null;
					object found = null;

					try
					{
						this.GetDTE();
						if (this.DTEObj == null)
							throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

						EnvDTE.Project project = null;
						Assembly a = Assembly.Load(typeName.Split(':')[0]);
						Array activeProjects = this.DTEObj.GetType().InvokeMember
							(
							"ActiveSolutionProjects",                            
							BindingFlags.GetProperty ,           
							null,
							this.DTEObj,                          
							null) as Array;

						if (activeProjects.Length == 0)
							return;
						
						try
						{
							project = activeProjects.GetValue(0) as EnvDTE.Project;
							string projectKind;
							Object prjObject;
							Object referencesObject;
							try
							{
								projectKind = project.Kind;
								prjObject = project.Object;
								referencesObject = prjObject.GetType().InvokeMember
									(
									"References",                            
									BindingFlags.GetProperty ,           
									null,
									prjObject,                          
									null);

								int referenceCount = Convert.ToInt32(referencesObject.GetType().InvokeMember
									(
									"Count",                            
									BindingFlags.GetProperty ,           
									null,
									referencesObject,                          
									null));

								for (int i = 1; i <= referenceCount; i++)
								{
									reference = referencesObject.GetType().InvokeMember
										(
										"Item",                            
										BindingFlags.InvokeMethod , 
										null,
										referencesObject,                          
										new object[] {i,});

									string refName = Convert.ToString(reference.GetType().InvokeMember
										(
										"Name",
										BindingFlags.GetProperty ,
										null,
										reference,
										null));

									// A reference counts as found when its Name equals the
									// assembly's simple name; the last such match is the one kept.
									if (Globals.CompareOBDELIXStrings(refName, a.GetName().Name))
										found = reference;
								}

								if (found == null)
								{
									// For C++ projects, the assembly's folder is appended to the
									// search paths with a ";" separator, so the reference added
									// below can be resolved by file name.
									if (Globals.CompareOBDELIXStrings(projectKind, "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}"))
									{
										string hintPath = Convert.ToString(prjObject.GetType().InvokeMember
											(
											"AssemblyReferenceSearchPaths",                            
											BindingFlags.GetProperty ,           
											null,
											prjObject,                          
											null));

										if (hintPath == null || hintPath == string.Empty)
											hintPath = Path.GetDirectoryName(a.Location);
										else
											hintPath = hintPath + ";" + Path.GetDirectoryName(a.Location);

										prjObject.GetType().InvokeMember
											(
											"AssemblyReferenceSearchPaths",                            
											BindingFlags.SetProperty,           
											null,
											prjObject,                          
											new object[] { hintPath });
									}

									found = referencesObject.GetType().InvokeMember
										(
										"Add",                            
										BindingFlags.InvokeMethod , 
										null,
										referencesObject,                          
										new object[] { a.GetName().Name  + ".dll"});
								}

								// CopyLocal is turned off on both new and existing references;
								// SpecificVersion is turned off only for the two managed kinds
								// listed.
								found.GetType().InvokeMember
									(
									"CopyLocal",                            
									BindingFlags.SetProperty ,           
									null,
									found,                          
									new object[] { false });

								if (Globals.CompareOBDELIXStrings(projectKind, "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") ||
									Globals.CompareOBDELIXStrings(projectKind, "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
								{
									found.GetType().InvokeMember
										(
										"SpecificVersion",                            
										BindingFlags.SetProperty ,           
										null,
										found,                          
										new object[] { false });
								}
							}
							catch
							{
							}

							// Reference problems above are ignored, so the component is still
							// created even when the project reference could not be set.
							using (DesignerTransaction designerTransaction = designerHost.CreateTransaction("Creating a new external component..."))
							{
								// An instance is created, ignoring case in the type name, only to
								// obtain its Type, which is then passed to the host.
								Object o = a.CreateInstance(typeName.Split(':')[1],true);
								IComponent component = designerHost.CreateComponent(o.GetType());
								designerTransaction.Commit();

								ISelectionService selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
								if (selectionService != null)
									selectionService.SetSelectedComponents(new IComponent[] {component});
							}
						}
						finally
						{
							if (project != null)
                                Marshal.ReleaseComObject(project);
						}
					}
					catch(Exception er)
					{
						// Failures, including an assembly that cannot be loaded or no IDE being
						// found, are shown in a stop-icon message box.
						MessageBox.Show(er.Message, er.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
		}

		/// <summary>
		/// Shows the about box with its status text set, then disposes it.
		/// </summary>
		protected void OnVerbAbout(object sender, EventArgs e)
		{
			{
				About frm = new About();
				if (frm != null)
				{
					string ds = "Registered";
					frm.Status = ds;
					frm.ShowDialog();
					frm.Dispose();
				}
			}
		}

		private string GetFrameworkPath()
		{
			string result = string.Empty;

			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\.NETFramework", false))
				{
					if (key.CurrentKey != null)
					{
						string strFramework =  (string) key.CurrentKey.GetValue("InstallRoot", string.Empty);
						string strVersion = "v" + Environment.Version.Major.ToString() + "." + Environment.Version.Minor.ToString() + "." + Environment.Version.Build.ToString();
						result = Path.Combine(strFramework, strVersion);
					}
				}
			}
            catch{}
			return result;
		}
		#region Component Change Events
		/// <summary>
		/// Vetoes some property changes by throwing before they are applied. Renames are refused
		/// while the custom tree view collection editor is open. For additional module items and
		/// folder pages, the pending ProgID or type name is taken from the property's editor or,
		/// failing that, its converter. The change is refused when another entry in the module's
		/// collection already has that value.
		/// </summary>
		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member != null)
			{
				if (e.Member.Name == "Name")
				{
					if (OBDELIXCustomTreeViewCollectionEditor.ActiveInstance != null)
						throw new ApplicationException("This property can only be changed in the Properties window of Visual Studio. Please close the designer window and choose the component in the Properties window.");
				}
				else if (e.Component is MSO.OBDELIXAddinAdditionalModuleItem)
				{
					if (Globals.CompareOBDELIXStrings(e.Member.Name, "ModuleProgID"))
					{
						OBDELIXProgIdEditor editor = null;
						OBDELIXForCheckingPurposesConverter conv = null;
						try
						{
							// NewValue on the editor or converter holds the value about to be
							// applied. The finally block clears both, so a later change does not
							// reuse a stale value.
							editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXProgIdEditor;
							conv = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
							string newIdFromListOp = string.Empty;
							if (editor != null)
								newIdFromListOp = editor.NewValue;

							if (newIdFromListOp == string.Empty && conv != null)
								newIdFromListOp = conv.NewValue;

							// Only a real change is checked, so setting the same ProgID again
							// passes; the item itself cannot match because its current value
							// differs from the new one.
							if (newIdFromListOp != string.Empty && !Globals.CompareOBDELIXStrings((e.Component as MSO.OBDELIXAddinAdditionalModuleItem).ModuleProgID, newIdFromListOp))
							{
								MSO.OBDELIXAddinAdditionalModuleItem item;
								for (int i = 0; i < this.instance.Modules.Count; i++)
								{
									item = this.instance.Modules[i];
									if (Globals.CompareOBDELIXStrings(item.ModuleProgID, newIdFromListOp))
										throw new ApplicationException("An item with the '" + newIdFromListOp + "' ProgID was already added to the collection.");
								}
							}
						}
						finally
						{
							if (editor != null)
								editor.NewValue = string.Empty;
							if (conv != null)
								conv.NewValue = string.Empty;
						}
					}
				}
				else if (e.Component is MSO.OBDELIXOlFolderPage)
				{
					// PageProgID changes on folder pages pass without any check.
					if (Globals.CompareOBDELIXStrings(e.Member.Name, "PageProgID"))
						return;

					if (Globals.CompareOBDELIXStrings(e.Member.Name, "PageType"))
					{
						OBDELIXProgIdEditor editor = null;
						OBDELIXForCheckingPurposesConverter conv = null;
						try
						{
							editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXProgIdEditor;
							conv = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
							string newIdFromListOp = string.Empty;
							if (editor != null)
								newIdFromListOp = editor.NewValue;

							if (newIdFromListOp == string.Empty && conv != null)
								newIdFromListOp = conv.NewValue;

							// The same duplicate test as for module ProgIDs, run against PageType
							// across the module's FolderPages.
							if (newIdFromListOp != string.Empty && !Globals.CompareOBDELIXStrings((e.Component as MSO.OBDELIXOlFolderPage).PageType, newIdFromListOp))
							{
								MSO.OBDELIXOlFolderPage item;
								for (int i = 0; i < this.instance.FolderPages.Count; i++)
								{
									item = this.instance.FolderPages[i];
									if (Globals.CompareOBDELIXStrings(item.PageType, newIdFromListOp))
										throw new ApplicationException("An item with the '" + newIdFromListOp + "' type name was already added to the collection.");
								}
							}
						}
						finally
						{
							if (editor != null)
								editor.NewValue = string.Empty;
							if (conv != null)
								conv.NewValue = string.Empty;
						}
					}
				}
			}
		}

		private void DisplayError(Exception e)
		{
			IUIService uis = (IUIService)this.GetService(typeof(IUIService));
			if (null != uis) 
			{
				uis.ShowError(e);
			} 
			else 
			{
				string msg = e.Message;
				if (null == msg || msg.Length == 0) 
				{
					msg = e.ToString();
				}
				MessageBox.Show(msg,e.Source,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Sets Ribbons on each control in the collection and then on the controls under it, depth
		/// first, using property descriptors so each change goes through the designer.
		/// </summary>
		private void UpdateRibbonsProperty(MSO.OBDELIXRibbonControlCollection collection, MSO.OBDELIXRibbons value)
		{
			for (int k = 0; k < collection.Count; k++)
			{
				TypeDescriptor.GetProperties(collection[k])["Ribbons"].SetValue(collection[k], value);
				if (collection[k].AsRibbon.Controls != null)
					UpdateRibbonsProperty(collection[k].AsRibbon.Controls, value);
			}
		}

		/// <summary>
		/// A new Ribbons value on a ribbon component that holds controls is passed down to every
		/// control below it.
		/// </summary>
		protected virtual void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only a Ribbons change that carries a ribbon value, on a component that has a
			// Controls collection, is passed down.
			if (e.Member != null && e.Member.Name == "Ribbons" && e.NewValue is MSO.OBDELIXRibbons)
			{
				PropertyDescriptor controls = TypeDescriptor.GetProperties(e.Component)["Controls"];
				if (controls != null && controls.GetValue(e.Component) is MSO.OBDELIXRibbonControlCollection)
					UpdateRibbonsProperty((MSO.OBDELIXRibbonControlCollection)controls.GetValue(e.Component), (MSO.OBDELIXRibbons)e.NewValue);
			}
		}

		/// <summary>
		/// Clears references to an image list that is about to be removed. Buttons and ribbon
		/// components that have their own ImageList drop it when it is the removed one. Those
		/// without one use the module's Images, so when the removed list is that one, their Image
		/// index is set to -1 and the module's Images is cleared after the loop.
		/// </summary>
		protected virtual void ComponentRemoving(object sender, ComponentEventArgs e)
		{
			bool flag = false;
			if (e.Component is ImageList)
			{
				IComponent component;
				for (int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					component = this.instance.Container.Components[i];
					if (component is MSO.OBDELIXCommandBarButton)
					{
						MSO.OBDELIXCommandBarButton button1 = component as MSO.OBDELIXCommandBarButton;
						if (button1.ImageList == null)
						{
							if (e.Component.Equals(this.instance.Images))
							{
								flag = true;
								button1.Image = -1;
							}
						}
						else if (e.Component.Equals(button1.ImageList))
							button1.ImageList = null;
					}
					else if (component is MSO.OBDELIXCommandBarAdvancedControl)
					{
						MSO.OBDELIXCommandBarAdvancedControl ctrl = component as MSO.OBDELIXCommandBarAdvancedControl;
						if (ctrl.Control != null && e.Component.Equals(ctrl.Control))
							ctrl.Control = null;
					}

					if (component is MSO.IADXRibbonComponent)
					{
						MSO.IADXRibbonComponent ribbonControl = component as MSO.IADXRibbonComponent;
						if (ribbonControl.ImageList == null)
						{
							if (e.Component.Equals(this.instance.Images))
							{
								flag = true;
								ribbonControl.Image = -1;
							}
						}
						else if (e.Component.Equals(ribbonControl.ImageList))
							ribbonControl.ImageList = null;
					}
				}
			}

			// Images is cleared only after the loop, so every control is first compared against
			// it.
			if (flag)
				this.instance.Images = null;
		}

		/// <summary>
		/// Reports a change of the module's AddinName with equal old and new values, so the change
		/// service sees the module itself as modified after any removal.
		/// </summary>
		protected virtual void ComponentRemoved(object sender, ComponentEventArgs e)
		{
			this.RaiseComponentChanged(TypeDescriptor.GetProperties(instance)["AddinName"],  this.instance.AddinName, this.instance.AddinName);
		}

		/// <summary>
		/// Enforces one-of-a-kind rules by throwing before a component is added: one events
		/// component per ClassName, one control adapter per HostType, and one ribbon component each
		/// of the qat and officeMenu XML types. Other ribbon types are never counted, so cnt stays
		/// 0 for them.
		/// </summary>
		protected virtual void ComponentAdding(object sender, ComponentEventArgs e)
		{
			if (e.Component is MSO.OBDELIXBaseAppEvents) 
			{
				IComponent component;
				int cnt = 0;
				string typeName = (e.Component as MSO.OBDELIXBaseAppEvents).ClassName;
				for (int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					component = this.instance.Container.Components[i];
					if (component is MSO.OBDELIXBaseAppEvents && Globals.CompareOBDELIXStrings(typeName, (component as MSO.OBDELIXBaseAppEvents).ClassName))
						cnt++;
				}

				if (cnt > 0)
					throw new Exception("This components is already added.");				
			}
			else if (Globals.IndexOfOBDELIXString(e.Component.ToString(), "OBDELIXControlAdapter") >= 0)
			{
				IComponent component;
				int cnt = 0;
				// Adapters are recognized by their ToString text, and HostType is read through
				// reflection, including non-public members, so no adapter type is referenced here.
				MSO.OBDELIXOfficeHostApp hostApp = (MSO.OBDELIXOfficeHostApp)Convert.ToInt32(e.Component.GetType().InvokeMember
					(
					"HostType",
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty ,
					null,
					e.Component,
					null));
				for (int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					component = this.instance.Container.Components[i];
					if (Globals.IndexOfOBDELIXString(component.ToString(), "OBDELIXControlAdapter") >= 0)
					{
						if ((int)hostApp == Convert.ToInt32(component.GetType().InvokeMember
							(
							"HostType",
							BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty ,
							null,
							component,
							null)))
							cnt++;
					}
				}

				if (cnt > 0)
					throw new Exception("This type of the host adapters is already added.");
			}
			else if (e.Component is MSO.IADXRibbonComponent)
			{
				IComponent component;
				int cnt = 0;
				string typeName = (e.Component as MSO.IADXRibbonComponent).XmlType;
				if (Globals.CompareOBDELIXStrings(typeName, "qat") || Globals.CompareOBDELIXStrings(typeName, "officeMenu"))
				{
					for (int i = 0; i < this.instance.Container.Components.Count; i++)
					{
						component = this.instance.Container.Components[i];
						if (component is MSO.IADXRibbonComponent && Globals.CompareOBDELIXStrings(typeName, (component as MSO.IADXRibbonComponent).XmlType))
							cnt++;
					}
				}

				if (cnt > 0)
					throw new Exception("This components is already added.");				
			}
		}

		public int EditRibbonControls
		{
			get
			{
				return this.editRibbonControls;
			}
			set
			{
				this.editRibbonControls = value;
			}
		}

		/// <summary>
		/// Keeps tags unique and ribbon ids set after a component is added. A command bar or
		/// command bar control whose tag equals another's gets a new GUID tag, and a duplicated
		/// command bar is also renamed to its site name.
		/// </summary>
		protected virtual void ComponentAdded(object sender, ComponentEventArgs e)
		{			
			if (e.Component is MSO.OBDELIXCommandBar) 
			{
				IComponent component;
				MSO.OBDELIXCommandBar bar = e.Component as MSO.OBDELIXCommandBar;
				string tagOfAddedCmdBar = bar.CommandBarTag;
				for (int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					component = this.instance.Container.Components[i];
					if (component is MSO.OBDELIXCommandBar && !component.Equals(bar)
						&& Globals.CompareOBDELIXStrings(tagOfAddedCmdBar, (component as MSO.OBDELIXCommandBar).CommandBarTag))
					{
						// Only the added component changes; the one already in the container keeps
						// its tag and name.
						bar.CommandBarTag = Guid.NewGuid().ToString();
						bar.CommandBarName = bar.Site.Name;
						break;
					}
				}	
			}
			else if (e.Component is MSO.OBDELIXCommandBarControl) 
			{
				IComponent component;
				MSO.OBDELIXCommandBarControl bar = e.Component as MSO.OBDELIXCommandBarControl;
				string tagOfAddedControl = bar.ControlTag;
				for (int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					component = this.instance.Container.Components[i];
					if (component is MSO.OBDELIXCommandBarControl && !component.Equals(bar)
						&& Globals.CompareOBDELIXStrings(tagOfAddedControl, (component as MSO.OBDELIXCommandBarControl).ControlTag))
					{
						bar.ControlTag = Guid.NewGuid().ToString();
						break;
					}
				}	
			}
			else if (e.Component is MSO.IADXRibbonComponent) 
			{
				MSO.IADXRibbonComponent component = e.Component as MSO.IADXRibbonComponent;
				// A ribbon component that already has an Id keeps it; an Id is generated only when
				// it is empty.
				if (component.Id == string.Empty)
				{
					// The id is the type name with "OBDELIX" lowered to "obdelix", an underscore and a
					// GUID with braces and dashes removed, for example "obdelixRibbonTab_" followed by
					// 32 hex digits.
					component.Id = ((object)component).GetType().Name.Replace("OBDELIX", "obdelix") + "_" + Guid.NewGuid().ToString("B");
					component.Id = component.Id.Replace("-", string.Empty);
					component.Id = component.Id.Replace("{", string.Empty);
					component.Id = component.Id.Replace("}", string.Empty);
				}
			}
		}
		#endregion

		/// <summary>
		/// Detaches the same six change handlers that Initialize attached, then runs the base
		/// cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				if ( this.iComponentChangeService != null ) 
				{
					this.iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(this.ComponentPropertyChanged);
					this.iComponentChangeService.ComponentChanging -= new ComponentChangingEventHandler(this.ComponentPropertyChanging);
					this.iComponentChangeService.ComponentAdding -= new ComponentEventHandler(this.ComponentAdding);
					this.iComponentChangeService.ComponentAdded -= new ComponentEventHandler(this.ComponentAdded);
					this.iComponentChangeService.ComponentRemoving -= new ComponentEventHandler(this.ComponentRemoving);
					this.iComponentChangeService.ComponentRemoved -= new ComponentEventHandler(this.ComponentRemoved);
				}
			}

			base.Dispose (disposing);
		}
	}
}
