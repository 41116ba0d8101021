/*
 * Provides the Visual Studio design-time behaviour for an add-in module component. A lazily built
 * set of designer verbs each create one kind of command bar, menu, shortcut or ribbon component
 * inside a designer transaction and then select it. Component-change handlers reject some
 * components, keep command bar tags and ribbon ids unique, clear ImageList references that point
 * at a removed list, and push a new Ribbons value down a ribbon control tree. Initialize
 * subscribes these handlers and Dispose removes the same five. GetDTE finds the automation object
 * of the Visual Studio instance hosting this process, and the project and document helpers read
 * from it by late binding, so GetDTE must run before them.
 */
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.IO;
using ObroVik.MSO;
using System.Windows.Forms;
using System;

namespace ObroVik.Design
{
	[ComVisibleAttribute(false)]
	public partial class AddinContainerDesigner : ComponentDocumentDesigner
	{
		/// <summary>
		/// The component being designed, set by Initialize. The adding, added and removing handlers
		/// walk its Container to compare the new or removed component with its siblings.
		/// </summary>
		ObroVik.MSO.OBDELIXAddinAdditionalModule instance;
		/// <summary>
		/// Kept after Initialize so Dispose can detach from the same service instance the handlers
		/// were attached to.
		/// </summary>
		IComponentChangeService iComponentChangeService;
		/// <summary>
		/// Built on the first read of Verbs and returned as is on every later read.
		/// </summary>
		DesignerVerbCollection verbCollection;
		/// <summary>
		/// Filled by ProcessItems with the full path of a matching project item; GetFullItemName
		/// clears it first, so it stays empty when nothing matches.
		/// </summary>
		private string itemFullName = string.Empty;
		/// <summary>
		/// Set only by GetDTE. It is typed as object, so every member read from it goes through
		/// InvokeMember late binding.
		/// </summary>
		private object dteObj;
		private bool locked;


		public AddinContainerDesigner()
		{

		}

		public string ItemFullName
		{
			get { return this.itemFullName; }
		}
		
		public object DTEObj
		{
			get { return this.dteObj; }
		}

		/// <summary>
		/// Walks every entry of the running object table. An entry is accepted in one of two ways:
		/// its display name starts with the DTE prefix and ends with this process id, or it is a
		/// .sln moniker whose Parent object's main window handle matches this process's main
		/// window.
		/// </summary>
		internal void GetDTE()
		{
			// Passing a zero pointer for the fetched count is allowed because only one moniker is
			// requested per call.
			IntPtr numFetched = IntPtr.Zero;
			IRunningObjectTable runningObjectTable;
			IEnumMoniker monikerEnumerator;
			IBindCtx bindCtx;
			string name;
			int mw = 0;
			Win32.GetRunningObjectTable(0, out runningObjectTable);
			runningObjectTable.EnumRunning(out monikerEnumerator);
			monikerEnumerator.Reset();
			IMoniker[] monikers = new IMoniker[1];
			bool isProcessClosed = false;
			// Used as a suffix match. For process id 1234, a display name ending in "1234" passes
			// the test in the first branch.
			string idStr = (Process.GetCurrentProcess().Id).ToString();
			try
			{
				int Id = Process.GetCurrentProcess().Id;
				// The main window handle of this process, compared later with the handle reported
				// by each solution's parent object.
				mw = (int)MainWindowFinder.Find(Id);
			}
			catch
			{
				// If no main window can be found, the handle comparison below is skipped and the
				// first .sln entry seen is accepted.
				isProcessClosed = true;
			}
			object full_name, mw1;
			int mw1i = 0;

			// Next returns 0 (S_OK) while it fetched an entry, so the loop ends when the table has
			// no more entries.
			while (monikerEnumerator.Next(1, monikers, numFetched) == 0)
			{
				// A fresh bind context is created for each moniker and used only to read its
				// display name.
				Win32.CreateBindCtx(0, out bindCtx);
				monikers[0].GetDisplayName(bindCtx, null, out name);

				// dteObj is overwritten for every entry, so when neither branch accepts any entry,
				// dteObj is left holding the object of the last entry enumerated.
				runningObjectTable.GetObject(monikers[0], out this.dteObj);
				if (name.StartsWith("!VisualStudio.DTE") && name.EndsWith(idStr))
				{
					runningObjectTable.GetObject(monikers[0], out this.dteObj);
					return;
				}
				else if (Path.HasExtension(name) && Globals.CompareOBDELIXStrings(Path.GetExtension(name), ".sln"))
				{
					// For a solution entry the registered object is the solution itself; its
					// Parent property gives the DTE object that owns it.
					full_name = dteObj.GetType().InvokeMember("Parent", System.Reflection.BindingFlags.GetProperty,
					null, dteObj, null);
					mw1 = full_name.GetType().InvokeMember("MainWindow", System.Reflection.BindingFlags.GetProperty,
					null, full_name, null);
					// HWnd comes back as a COM value and is converted to int so it can be compared
					// with the handle found for this process.
					mw1i = Convert.ToInt32(mw1.GetType().InvokeMember("HWnd", System.Reflection.BindingFlags.GetProperty,
					null, mw1, null));
					// A solution opened in another Visual Studio instance has a different main
					// window handle and is skipped.
					if (!isProcessClosed && mw != mw1i)
						continue;
					// The solution's parent replaces the solution object, so callers always
					// receive the DTE object from this branch.
					this.dteObj = full_name;
					
					return;
				}

			}

		}

		/// <summary>
		/// Depth-first search of a project item tree. A return only ends the current level; the
		/// caller's loop keeps going after a nested match, so a later match anywhere in the tree
		/// replaces itemFullName.
		/// </summary>
		private void ProcessItems(EnvDTE.ProjectItems rootObj, string itemName)
		{
			int i;
			string pi_name;
			EnvDTE.ProjectItem pi = null;
			EnvDTE.ProjectItems pis = null;

			pis = rootObj as EnvDTE.ProjectItems;
			// EnvDTE collections are indexed from 1, so the loop runs from 1 to Count inclusive.
			for (i = 1; i <= pis.Count; i++)
			{
				pi = pis.Item(i) as EnvDTE.ProjectItem;
				pi_name = pi.Name;
				// Only the file-name part of the item name is compared, using
				// Globals.CompareOBDELIXStrings.
				if (Globals.CompareOBDELIXStrings(Path.GetFileName(pi_name), itemName))
				{
					// FileNames is indexed from 1 as well; index 1 gives the first file path
					// stored for the item.
					this.itemFullName = pi.get_FileNames(1);
					return;
				}
				// Each item's child items are searched before moving on to its next sibling.
				this.ProcessItems(pi.ProjectItems, itemName);
			}

		}

		/// <summary>
		/// Looks only in the first of the active solution projects. The result is left in
		/// ItemFullName rather than returned. DTEObj must already be set by GetDTE.
		/// </summary>
		public void GetFullItemName(string itemName)
		{
			EnvDTE.Project project = null;
			this.itemFullName = string.Empty;

			Array objs = this.DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty,
			null, this.DTEObj, null) as Array;
			// With no active project the method returns early and ItemFullName stays empty.
			if (objs.Length == 0)
			{
				return;
			}

			project = objs.GetValue(0) as EnvDTE.Project;
			this.ProcessItems(project.ProjectItems, itemName);
		}

		/// <summary>
		/// Returns the full path of the first active solution project, or an empty string when none
		/// is active.
		/// </summary>
		public string GetProjectFullName()
		{
			EnvDTE.Project project = null;
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			Array objs = this.DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty,
			null, this.DTEObj, null) as Array;
			if (objs.Length == 0)
			{
				return string.Empty;
			}

			project = objs.GetValue(0) as EnvDTE.Project;
			return project.FullName;
		}

		/// <summary>
		/// Reads ActiveDocument by late binding and returns its full path.
		/// </summary>
		public string GetActiveDocument()
		{
			EnvDTE.Document document = null;
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			document = this.DTEObj.GetType().InvokeMember("ActiveDocument", System.Reflection.BindingFlags.GetProperty,
			null, this.DTEObj, null) as EnvDTE.Document;

			return document.FullName;
		}

		/// <summary>
		/// Fifteen verbs, each bound to one of the handlers below. The array slots are filled in
		/// order, and the order sets how the verbs are listed in the designer.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (verbCollection == null)
				{
					int size = 15;

					DesignerVerb[] verbs = new DesignerVerb[size];

					verbs[0] = new DesignerVerb("Add Command Bar", new EventHandler(OnVerbAddCommandBar));
					verbs[1] = new DesignerVerb("Add Main Menu", new EventHandler(OnVerbAddMainMenu));
					verbs[2] = new DesignerVerb("Add Context Menu", new EventHandler(OnVerbAddContextMenu));
					
					verbs[3] = new DesignerVerb("Add Explorer Command Bar", new EventHandler(OnVerbAddOlExplorerCommandBar));
					verbs[4] = new DesignerVerb("Add Explorer Main Menu", new EventHandler(OnVerbAddOlExplorerMainMenu));
					verbs[5] = new DesignerVerb("Add Inspector Command Bar", new EventHandler(OnVerbAddOlInspectorCommandBar));
					verbs[6] = new DesignerVerb("Add Inspector Main Menu", new EventHandler(OnVerbAddOlInspectorMainMenu));

					verbs[7] = new DesignerVerb("Add Built-in Control", new EventHandler(OnVerbAddBuiltInControl));
					verbs[8] = new DesignerVerb("Add Keyboard Shortcut", new EventHandler(OnVerbAddShortcut));
					verbs[9] = new DesignerVerb("Add Outlook Bar Shortcut", new EventHandler(OnVerbAddOlShortcut));

					// The ribbon and About verbs are placed at shift plus 2 to shift plus 6. With
					// shift 8 these are slots 10 to 14, directly after slot 9, so all 15 slots of
					// the array are filled.
					const int shift = 8;
					verbs[shift + 2] = new DesignerVerb("Add Ribbon Tab", new EventHandler(OnVerbAddRibbonTab));
					verbs[shift + 3] = new DesignerVerb("Add Ribbon Command", new EventHandler(OnVerbAddRibbonCommand));
					verbs[shift + 4] = new DesignerVerb("Add Ribbon Quick Access Toolbar", new EventHandler(OnVerbAddRibbonQAT));
					verbs[shift + 5] = new DesignerVerb("Add Ribbon Office Menu", new EventHandler(OnVerbAddRibbonOfficeMenu));


					
					verbs[shift + 6] = new DesignerVerb("About...", new EventHandler(OnVerbAbout));
					verbCollection = new DesignerVerbCollection(verbs);
				}
				
				return verbCollection;
			}

		}

		/// <summary>
		/// Any component is accepted here. The cast gives null when the component is not the add-in
		/// module type, and the handlers that read instance.Container rely on it being that type.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			this.instance = component as ObroVik.MSO.OBDELIXAddinAdditionalModule; 
			
			iComponentChangeService = (IComponentChangeService)
				this.GetService(typeof(IComponentChangeService));

			// Without the change service no handlers are attached, and Dispose then has nothing to
			// detach.
			if (iComponentChangeService != null)
			{
				iComponentChangeService.ComponentAdding += new ComponentEventHandler(ComponentAdding);
				iComponentChangeService.ComponentAdded += new ComponentEventHandler(ComponentAdded); 
				iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentPropertyChanged);
				iComponentChangeService.ComponentChanging += new ComponentChangingEventHandler(ComponentPropertyChanging);
				iComponentChangeService.ComponentRemoving += new ComponentEventHandler(ComponentRemoving);
			}
		}

		/// <summary>
		/// Asks a registered DTTools COM object for the type name that belongs to the given index.
		/// Three ProgIDs are tried in turn, and the call throws when none of them is registered.
		/// </summary>
		string GetTypeName(int index)
		{
			string buf = "";
			System.Type type = System.Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
			if(type == null)
			{
				type = System.Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
			}
			if(type == null)
			{
				type = System.Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
			}
			if(type == null)
			{
				throw new System.Exception("Class DTTools is not registered.");
			}

			// A new COM instance is created on every call and released right after GetTypeName
			// returns its string.
			object instance = System.Activator.CreateInstance(type);

			buf = System.Convert.ToString(instance.GetType().InvokeMember("GetTypeName", System.Reflection.BindingFlags.InvokeMethod,
				null, instance, new object[] { index }));
			System.Runtime.InteropServices.Marshal.ReleaseComObject(instance);
			instance = null;
			return buf;
		}

		/// <summary>
		/// Creates the command bar inside a transaction, gives it the site name the host assigned
		/// as its CommandBarName, commits, and then selects it. The verb does nothing if the host
		/// or the type cannot be resolved.
		/// </summary>
		protected void OnVerbAddCommandBar(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(1));
                if (type != null)
				{
				   // Start a designer transaction
                   using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXCommandBar..."))
					{
						// Add a new OBDELIXCommandBar.
						IComponent newControl = host.CreateComponent(type);

						//set the name
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(newControl);
                        // The property is set through its descriptor, and only when it exists and
                        // is a string, so a type without it is created anyway.
                        PropertyDescriptor safePropertyDescriptor = properties["CommandBarName"];
						if (safePropertyDescriptor != null && safePropertyDescriptor.PropertyType == typeof(string))
						{
							// The site name is known here because CreateComponent has already
							// sited the new component in the host.
							safePropertyDescriptor.SetValue(newControl, newControl.Site.Name);
						}

						// Commit the transaction.
                        t.Commit();
						// Selection is changed after Commit so that the committed component is the
						// one shown in the Properties window.
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
                    }
                }
            }
		}
		
		/// <summary>
		/// Works like the plain command bar verb, but the type comes from index 2 and Temporary is
		/// also set to true when that bool property exists.
		/// </summary>
		protected void OnVerbAddOlExplorerCommandBar(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(2));
                if (type != null)
				{
					// Start a designer transaction
                    using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerCommandBar..."))
					{
						// Add a new command bar.
						IComponent newControl = host.CreateComponent(type);

						//set the name
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(newControl);
						PropertyDescriptor prop = properties["CommandBarName"];
						if(prop != null && prop.PropertyType == typeof(string))
						{
							prop.SetValue(newControl, newControl.Site.Name);
						}
						prop = properties["Temporary"];
						if(prop != null && prop.PropertyType == typeof(bool))
						{
							prop.SetValue(newControl, true);
						}

						// Commit the transaction.
                        t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
                    }
                }
            }
		}

		/// <summary>
		/// Same steps as the explorer command bar verb, using the type name for index 3.
		/// </summary>
		protected void OnVerbAddOlInspectorCommandBar(object sender, System.EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(3));
                if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorCommandBar..."))
					{
						// Add a new command bar.
						IComponent newControl = host.CreateComponent(type);

						//set the name
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(newControl);
						PropertyDescriptor prop = properties["CommandBarName"];
						if(prop != null && prop.PropertyType == typeof(string))
						{
							prop.SetValue(newControl, newControl.Site.Name);
						}
						prop = properties["Temporary"];
						if(prop != null && prop.PropertyType == typeof(bool))
						{
							prop.SetValue(newControl, true);
						}
						
						// Commit the transaction.
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the built-in control with default property values and selects it; no property is
		/// set before Commit.
		/// </summary>
		protected void OnVerbAddBuiltInControl(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(4));
                if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXBuiltInControl..."))
					{
						// Add a new built-in control.
						IComponent newControl = host.CreateComponent(type);

						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates a keyboard shortcut component, with its type name taken from index 18, and
		/// selects it.
		/// </summary>
		protected void OnVerbAddShortcut(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(18));
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXShortcut..."))
					{
						// Add a new keyboard shortcut.
						IComponent newControl = host.CreateComponent(type);

						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates an Outlook bar shortcut manager, with its type name taken from index 19, and
		/// selects it.
		/// </summary>
		protected void OnVerbAddOlShortcut(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType(this.GetTypeName(19));
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlBarShortcutManager..."))
					{
						// Add a new Outlook bar shortcut manager.
						IComponent newControl = host.CreateComponent(type);

						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}


		// ribbon support


		private void SetRibbonDefault(IADXRibbonComponent ribbonControl, string name)
		{
			// The site name becomes the initial caption, so a new ribbon item shows the same text
			// as its component name.
			ribbonControl.Caption = name;
		}

		/// <summary>
		/// Unlike the command bar verbs, the ribbon verbs resolve their type by a fixed name rather
		/// than through GetTypeName.
		/// </summary>
		protected void OnVerbAddRibbonTab(object sender, System.EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXRibbonTab");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonTab..."))
					{
						// Add a new OBDELIXRibbonTab
						IComponent newControl = host.CreateComponent(type);
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
						// The caption is set after Commit, outside the transaction. The "as" cast
						// gives null when the created type does not implement IADXRibbonComponent.
						this.SetRibbonDefault(newControl as IADXRibbonComponent, newControl.Site.Name);
					}
				}
			}
		}
		
		/// <summary>
		/// Same steps as the ribbon tab verb, for a ribbon command.
		/// </summary>
		protected void OnVerbAddRibbonCommand(object sender, System.EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXRibbonCommand");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonCommand..."))
					{
						// Add a new OBDELIXRibbonCommand
						IComponent newControl = host.CreateComponent(type);
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
						this.SetRibbonDefault(newControl as IADXRibbonComponent, newControl.Site.Name);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds the quick access toolbar. ComponentAdding rejects a second one of the same XmlType.
		/// </summary>
		protected void OnVerbAddRibbonQAT(object sender, System.EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar..."))
					{
						// Add a new OBDELIXRibbonQuickAccessToolbar
						IComponent newControl = host.CreateComponent(type);
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
						this.SetRibbonDefault(newControl as IADXRibbonComponent, newControl.Site.Name);
					}
				}
			}
		}

		/// <summary>
		/// Adds the Office menu. Like the quick access toolbar, ComponentAdding allows only one per
		/// container.
		/// </summary>
		protected void OnVerbAddRibbonOfficeMenu(object sender, System.EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXRibbonOfficeMenu");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonOfficeMenu..."))
					{
						// Add a new OBDELIXRibbonOfficeMenu
						IComponent newControl = host.CreateComponent(type);
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
						this.SetRibbonDefault(newControl as IADXRibbonComponent, newControl.Site.Name);
					}
				}
			}
		}

		/// <summary>
		/// Creates the main menu with default property values and selects it.
		/// </summary>
		protected void OnVerbAddMainMenu(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXMainMenu");
                if (type != null)
				{
					// Start a designer transaction
                   using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXMainMenu..."))
					{
						// Add a new OBDELIXMainMenu.
						IComponent newControl = host.CreateComponent(type);

						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the context menu with default property values and selects it.
		/// </summary>
		protected void OnVerbAddContextMenu(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXContextMenu");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXContextMenu..."))
					{
						// Add a new OBDELIXContextMenu.
						IComponent newControl = host.CreateComponent(type);

						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the explorer main menu and sets Temporary to true before Commit, so the value is
		/// part of the transaction.
		/// </summary>
		protected void OnVerbAddOlExplorerMainMenu(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXOlExplorerMainMenu");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerMainMenu..."))
					{
						// Add a new OBDELIXOlExplorerMainMenu.
						IComponent newControl = host.CreateComponent(type);
						//set Temporary to true 
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(newControl);
						PropertyDescriptor prop = properties["Temporary"];
						if(prop != null && prop.PropertyType == typeof(bool))
						{
							prop.SetValue(newControl, true);
						}
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as the explorer main menu verb, for the inspector main menu.
		/// </summary>
		protected void OnVerbAddOlInspectorMainMenu(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				Type type = host.GetType("ObroVik.MSO.OBDELIXOlInspectorMainMenu");
				if (type != null)
				{
					// Start a designer transaction
					using(DesignerTransaction t = host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorMainMenu..."))
					{
						// Add a new OBDELIXOlInspectorMainMenu
						IComponent newControl = host.CreateComponent(type);
						//set Temporary to true 
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(newControl);
						PropertyDescriptor prop = properties["Temporary"];
						if(prop != null && prop.PropertyType == typeof(bool))
						{
							prop.SetValue(newControl, true);
						}
						t.Commit();
						ISelectionService s = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(s != null)
						{
							s.SetSelectedComponents(new IComponent[] { newControl });
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Shows the About dialog modally and disposes it once the dialog closes.
		/// </summary>
		protected virtual void OnVerbAbout(object sender, EventArgs e)
		{
            About about = new ObroVik.Design.About();
            if (about != null)
            {
                about.Status = "Registered";
                about.ShowDialog();
                about.Dispose();
            }
		}

		/// <summary>
		/// Reset on every ComponentChanging event. It is true only for an OBDELIXCommandBar member
		/// change other than Name.
		/// </summary>
		protected bool changingHandled = false;

		/// <summary>
		/// Renaming is refused while the custom collection editor has an active instance. The
		/// exception is raised from the changing notification, so it reaches whatever code started
		/// the rename.
		/// </summary>
		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			changingHandled = false;
			if(e.Member != null)
			{
				if(e.Member.Name == "Name")
				{
					if(OBDELIXCustomTreeViewCollectionEditor.ActiveInstance != null)
					{
						throw new System.ApplicationException("This property can only be changed in the Properties window of Visual Studio. Please close the designer window and choose the component in the Properties window.");
					}
				}
				else if(e.Component is OBDELIXCommandBar)
				{
					changingHandled = true;
				}
			}
		}

		/// <summary>
		/// Sets Ribbons on every control in the collection and recurses into any control that has
		/// its own Controls collection, so the whole subtree receives the value.
		/// </summary>
		void UpdateRibbonsProperty(OBDELIXRibbonControlCollection collection, OBDELIXRibbons value)
		{
			for (int i = 0; i < collection.Count; i++)
			{
				// Setting the value through the property descriptor, rather than the field, lets
				// the designer see the change on each child.
				TypeDescriptor.GetProperties(collection[i])["Ribbons"].SetValue(collection[i], value);
				// if this is a RibbonTab or RibbonGroup...
				if (collection[i].AsRibbon.Controls != null)
				{
					this.UpdateRibbonsProperty(collection[i].AsRibbon.Controls, value);
				}
			}
		}

		/// <summary>
		/// A new Ribbons value on a ribbon component that holds controls is passed down to every
		/// control below it.
		/// </summary>
		protected virtual void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only a Ribbons change that carries an OBDELIXRibbons value is handled; any other
			// member change is ignored here.
			if (e.Member != null && e.Member.Name == "Ribbons" && e.NewValue is OBDELIXRibbons)
			{
				PropertyDescriptor controls = TypeDescriptor.GetProperties(e.Component)["Controls"];
				if (controls != null && controls.GetValue(e.Component) is OBDELIXRibbonControlCollection)
					this.UpdateRibbonsProperty((OBDELIXRibbonControlCollection)controls.GetValue(e.Component), (OBDELIXRibbons)e.NewValue);
			}
		}

		/// <summary>
		/// When an ImageList is removed, every command bar button and ribbon component in the
		/// container that points at it has its ImageList reset to null.
		/// </summary>
		protected virtual void ComponentRemoving(object sender, ComponentEventArgs e)
		{
			if(e.Component is System.Windows.Forms.ImageList)
			{
				IComponent cmp;
				for(int i = 0; i < this.instance.Container.Components.Count; i++)
				{
					cmp = this.instance.Container.Components[i];
					if (cmp is OBDELIXCommandBarButton)
					{
						OBDELIXCommandBarButton btn = cmp as OBDELIXCommandBarButton;
						// Equals compares against the component being removed, so buttons that use
						// other image lists keep their references.
						if(btn.ImageList != null && e.Component.Equals(btn.ImageList))
						{
							btn.ImageList = null;
						}
					}
					else if (cmp is IADXRibbonComponent)
					{
						IADXRibbonComponent ribCmp = cmp as IADXRibbonComponent;
						if (ribCmp.ImageList != null && e.Component.Equals(ribCmp.ImageList))
						{
							ribCmp.ImageList = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs before a component is placed in the container and refuses it by throwing. Ribbon
		/// components of the "qat" or "officeMenu" XmlType are allowed only when none of the same
		/// XmlType is already present.
		/// </summary>
		protected virtual void ComponentAdding(object sender, ComponentEventArgs e)
		{
			if (e.Component is ObroVik.MSO.OBDELIXBaseAppEvents)
			{
				throw new System.Exception("It isn't possible to place the ObroVik.MSO.OBDELIXBaseAppEvents based components here!");
			}
			else if (Globals.IndexOfOBDELIXString(e.Component.ToString(), "OBDELIXControlAdapter") >= 0)
			{
				throw new System.Exception("It isn't possible to place the OBDELIXControlAdapter based components here!");
			}
			else if (e.Component is IADXRibbonComponent)
			{
				#region
				IComponent cmp;
				int exists = 0;
				string xmlType = (e.Component as IADXRibbonComponent).XmlType;
				// Only these two XmlTypes are limited to one; other ribbon components skip the
				// count, so exists stays 0.
				if (Globals.CompareOBDELIXStrings(xmlType, "qat")
					|| Globals.CompareOBDELIXStrings(xmlType, "officeMenu"))
				{
					for (int i = 0; i < this.instance.Container.Components.Count; i++)
					{
						cmp = this.instance.Container.Components[i];
						if (cmp is IADXRibbonComponent
							&& Globals.CompareOBDELIXStrings(xmlType, (cmp as IADXRibbonComponent).XmlType))
						{
							exists++;
						}
					}
				}
				if (exists > 0)
				{
					throw new System.Exception("This components is already added.");
				}
				#endregion
			}
		}

		/// <summary>
		/// Gives a newly added command bar or command bar control a new GUID tag when another
		/// component of that kind already has the same tag, for example after a copy and paste.
		/// Ribbon components get a generated id when theirs is empty.
		/// </summary>
		protected virtual void ComponentAdded(object sender, ComponentEventArgs e)
		{
            
            if (e.Component is OBDELIXCommandBar)
            {
                IComponent cmp;
                OBDELIXCommandBar cb_obdelixCmd;
                string obdelixCmd;
                
                cb_obdelixCmd = e.Component as OBDELIXCommandBar;
                obdelixCmd = cb_obdelixCmd.CommandBarTag;
                for (int i = 0; i < this.instance.Container.Components.Count; i++)
                {
                    cmp = this.instance.Container.Components[i];
                    if (cmp is OBDELIXCommandBar)
                    {
                        // The new component is already in the container at this point, so it is
                        // skipped to avoid matching its own tag.
                        if (cmp.Equals(cb_obdelixCmd))
                        {
                            continue;
                        }
                        if (Globals.CompareOBDELIXStrings(obdelixCmd, (cmp as OBDELIXCommandBar).CommandBarTag))
                        {
                            // A fresh GUID tag cannot equal any existing tag, so the loop stops at
                            // the first clash. The name is reset to the site name at the same
                            // time.
                            cb_obdelixCmd.CommandBarTag = System.Guid.NewGuid().ToString();
                            cb_obdelixCmd.CommandBarName = cb_obdelixCmd.Site.Name;
                            break;
                        }
                    }
                }
            }
            else if (e.Component is OBDELIXCommandBarControl)
            {
                IComponent cmp;
                OBDELIXCommandBarControl cb_obdelixCmd;
                string obdelixCmd;
                
                cb_obdelixCmd = e.Component as OBDELIXCommandBarControl;
                obdelixCmd = cb_obdelixCmd.ControlTag;
                for (int i = 0; i < this.instance.Container.Components.Count; i++)
                {
                    cmp = this.instance.Container.Components[i];
                    if (cmp is OBDELIXCommandBarControl)
                    {
                        if (cmp.Equals(cb_obdelixCmd))
                        {
                            continue;
                        }
                        if (Globals.CompareOBDELIXStrings(obdelixCmd, (cmp as OBDELIXCommandBarControl).ControlTag))
                        {
                            // Only the tag is replaced for controls; their other properties are
                            // left as they are.
                            cb_obdelixCmd.ControlTag = System.Guid.NewGuid().ToString();
                            break;
                        }
                    }
                }
            }
			else if (e.Component is IADXRibbonComponent)
			{
				#region
				IADXRibbonComponent ribbonCmp = e.Component as IADXRibbonComponent;
				// An id is generated only when it is empty, so pasted or loaded ids are kept.
				// Example: type OBDELIXRibbonTab gives obdelixRibbonTab_ followed by the 32 hex digits of
				// the GUID, with braces and dashes removed.
				if ( ribbonCmp.Id == string.Empty)
				{
					ribbonCmp.Id = ribbonCmp.GetType().Name.Replace("OBDELIX", "obdelix") + "_" + Guid.NewGuid().ToString("B");
					// Format "B" gives 38 characters, a braced and dashed GUID. Removing the 4
					// dashes and the 2 braces leaves the 32 hex digits.
					ribbonCmp.Id = ribbonCmp.Id.Replace("-", string.Empty);
					ribbonCmp.Id = ribbonCmp.Id.Replace("{", string.Empty);
					ribbonCmp.Id = ribbonCmp.Id.Replace("}", string.Empty);
				}
				#endregion
			}
		}

        /// <summary>
        /// Detaches all five handlers that Initialize attached. Removing a newly created delegate
        /// works because delegates compare equal when they have the same target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // unregister
            if (disposing)
            {
                if (iComponentChangeService != null)
                {
                    iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentPropertyChanged);
                    iComponentChangeService.ComponentChanging -= new ComponentChangingEventHandler(ComponentPropertyChanging);
					iComponentChangeService.ComponentAdding -= new ComponentEventHandler(ComponentAdding);
					iComponentChangeService.ComponentRemoving -= new ComponentEventHandler(ComponentRemoving);
					iComponentChangeService.ComponentAdded -= new ComponentEventHandler(ComponentAdded);
				}
            }
            base.Dispose(disposing);
        }

	}
}
