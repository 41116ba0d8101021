/*
 * Visual Studio designer for an XLL module component: it finds the IDE automation object that
 * hosts this process, reads the active project's code model for Excel worksheet functions, and
 * drives COM registration builds. GetDTE looks up the IDE through the Running Object Table. The
 * Scan methods then walk project items, namespaces and classes, keep only classes whose base chain
 * reaches a given module type, and fill a ListBox with function, parameter or class names.
 * ComponentPropertyChanging runs the same walk to reject descriptor names that have no match in
 * code. The register and unregister verbs set a mode, hook the build events and start a build that
 * waits to finish, so that DoBeforeBuild and DoAfterBuild read and write the loader files through
 * the mode, currentProject and manifest fields they share.
 */
using System;using ObroVik.MSO;using System.Collections;using System.IO;using System.Runtime.InteropServices.ComTypes  ;using System.Diagnostics;using System.Reflection;using System.Drawing;using System.Drawing.Design;using System.ComponentModel;using System.Collections.Generic;using System.Text;using System.ComponentModel.Design;using System.Runtime.InteropServices;using System.Windows.Forms;using System.Windows.Forms.Design;using System.Xml;
namespace ObroVik.Design{

#region OBDELIX VS 2005 Designers 

/// <summary>
/// Designer for the XLL module component. It is created by the forms designer host, which calls
/// Initialize with the component and Dispose when the designer closes. The verbs it publishes are
/// the only way into the build and registration path.
/// </summary>
[ComVisible(false)]
public class XLLModuleDesigner : ComponentDocumentDesigner 
{
	/// <summary>
	/// The designed component cast to ADXXLLModule. It is null if the component is of another type.
	/// Its Container is searched for duplicate function descriptors, and its ShowErrorDialog
	/// reports verb and build errors.
	/// </summary>
	private ADXXLLModule instance;
	/// <summary>
	/// Change service from the host. It is kept so that Dispose can remove the same handlers
	/// Initialize added.
	/// </summary>
	private IComponentChangeService iComponentChangeService;
	private Guid regMenuGroup;
	private DesignerVerbCollection verbCollection;
	/// <summary>
	/// IDE automation object found by GetDTE. It is reached only by late binding. GetDTE does not
	/// clear it before searching, so if no moniker matches, a value from an earlier call stays in
	/// place.
	/// </summary>
	private object dteObj;
	/// <summary>
	/// Register or unregister mode, chosen by a verb. VSLangRebuild reads it to set
	/// RegisterForComInterop, and DoAfterBuild reads it for the registration call and the message.
	/// DoAfterBuild resets it to Unknown.
	/// </summary>
	private OBDELIXMode mode;
	/// <summary>
	/// Project being built by a verb. DoBeforeBuild processes it and then sets it to null, so a
	/// second build-begin event in the same build finds nothing to do.
	/// </summary>
	private IVSProject currentProject;

	[System.Runtime.InteropServices.DllImport("ole32.dll", PreserveSig=true)]
	public static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);

	[System.Runtime.InteropServices.DllImport("ole32.dll", PreserveSig=true)]
	public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);
	
	/// <summary>
	/// Full path of the built assembly, computed before the verb's build. DoAfterBuild runs only
	/// while this is non-empty and the file exists, and it clears this field when done.
	/// </summary>
	private string primaryOutput = string.Empty;
	private string currentProjectKind = string.Empty;
	private string currentProjectFolder = string.Empty;
	private string currentConfigurationName = string.Empty;
	/// <summary>
	/// The three manifest fields hold the public key token, assembly name and xllClass read from
	/// the project's loader manifest in DoBeforeBuild. DoAfterBuild compares them with the values
	/// of the new build to decide whether the manifests need rewriting.
	/// </summary>
	private string manifestPublicToken = string.Empty;
	private string manifestAssemblyName = string.Empty;
	private string manifestXllClass = string.Empty;

    public XLLModuleDesigner()
		{}

	/// <summary>
	/// Read-only view of the object GetDTE last stored. Callers must call GetDTE first and check
	/// the result for null.
	/// </summary>
	public object DTEObj
	{
		get
		{
			return dteObj;
		}
	}

	/// <summary>
	/// Walks every moniker in the Running Object Table and stores the first IDE object that belongs
	/// to this process. A moniker named "!VisualStudio.DTE…" matches when its display name ends
	/// with this process id. A moniker whose name has the ".sln" extension is bound and matched
	/// instead by comparing its parent's main window handle with this process's main window. If
	/// that handle cannot be found, the first solution moniker is accepted.
	/// </summary>
	private void GetDTE() 
	{
		IntPtr monikerEnum = IntPtr.Zero;
		
		IRunningObjectTable rot;
		IEnumMoniker enumMoniker;
		IBindCtx ctx;
		string displayName, mainWndHandle;
		int currentWindowHandle = 0;

		GetRunningObjectTable(0, out rot);
		rot.EnumRunning(out enumMoniker);
		enumMoniker.Reset();
		IMoniker[] candidates = new IMoniker[1];
		bool error = false;
		// The variable is named for a window handle, but it holds this process id as text. The
		// "!VisualStudio.DTE" display names end with that id.
		mainWndHandle = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
		try 
		{
			int processID = System.Diagnostics.Process.GetCurrentProcess().Id;
			// If no main window can be found, error is set. The solution-moniker branch then
			// accepts the first candidate instead of comparing window handles.
			currentWindowHandle = (int)(IntPtr)MainWindowFinder.Find(processID);
		} 
		catch 
		{
			error = true;
		}
		// Next returns 0 (S_OK) while a moniker was fetched. A fresh bind context is created for
		// each display-name query.
		while (enumMoniker.Next(1, candidates, monikerEnum) == 0) 
		{
			CreateBindCtx(0,out ctx);
			candidates[0].GetDisplayName(ctx, null, out displayName);
			if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(mainWndHandle)) 
			{
				rot.GetObject(candidates[0], out this.dteObj);
				return;
			}
			else if (Path.HasExtension(displayName))
			{
				if (Globals.CompareOBDELIXStrings(Path.GetExtension(displayName), ".sln"))
				{
					//then get the DTE object and validate the mainWindow hwnd
					rot.GetObject(candidates[0], out this.dteObj);
					// A solution moniker binds to the solution object. Its Parent is the IDE
					// object, and that object's MainWindow.HWnd identifies which IDE instance owns
					// it.
					object parentObj = dteObj.GetType().InvokeMember("Parent", System.Reflection.BindingFlags.GetProperty, null, dteObj, null);
					object mainWndObj = parentObj.GetType().InvokeMember("MainWindow", System.Reflection.BindingFlags.GetProperty, null, parentObj, null);
					int mainwindowHandle = Convert.ToInt32(mainWndObj.GetType().InvokeMember("HWnd", System.Reflection.BindingFlags.GetProperty, null, mainWndObj, null));
					if (currentWindowHandle == mainwindowHandle || error)
					{
						dteObj = parentObj;
						return;
					}
					else
						dteObj = null;
				}
				
			}		
		}
	}

	/// <summary>
	/// Builds the verb array once and caches it. In the express editions, found by the host module
	/// name, Register and Unregister take slots 0 and 1, and delta shifts the two other verbs. For
	/// example, an express host gets 4 verbs with "Add Excel Function Category" at index 2, and any
	/// other host gets 2 verbs with it at index 0.
	/// </summary>
	public override DesignerVerbCollection Verbs
	{
		get
		{
			if(verbCollection == null)
			{
				int delta = 0;
				string moduleName = Process.GetCurrentProcess().MainModule.ModuleName;
				if (Globals.IndexOfOBDELIXString(moduleName,"VCSEXPRESS") >=0 || 
					Globals.IndexOfOBDELIXString(moduleName,"VBEXPRESS") >=0)
					{
						delta = 2; 
					}
				DesignerVerb[] verbs = new DesignerVerb[2 + delta];
				if (delta > 0)
				{
					verbs[0] = new DesignerVerb("Register OBDELIX Project",new EventHandler(this.OnVerbRegister));
					verbs[1] = new DesignerVerb("Unregister OBDELIX Project",new EventHandler(this.OnVerbUnregister));
				}				
				verbs[delta]= new DesignerVerb("Add Excel Function Category",new EventHandler(this.OnVerbExcelFunctionCategory));
				verbs[delta + 1]= new DesignerVerb("About...",new EventHandler(this.OnVerbAbout));
				verbCollection = new DesignerVerbCollection(verbs);
			}
			return verbCollection;
		}
	}

    /// <summary>
    /// Hooks the change-service events after the base designer is set up. Without the service, no
    /// name validation runs, because ComponentPropertyChanging is never called.
    /// </summary>
    public override void Initialize(IComponent component)
    {
		base.Initialize(component);
		regMenuGroup = Guid.NewGuid();
		instance = component as ADXXLLModule;
		iComponentChangeService = this.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
		if (iComponentChangeService != null)
		{
			iComponentChangeService.ComponentAdding += new System.ComponentModel.Design.ComponentEventHandler(this.ComponentAdding);
			iComponentChangeService.ComponentAdded += new System.ComponentModel.Design.ComponentEventHandler(this.ComponentAdded);
			iComponentChangeService.ComponentChanged += new System.ComponentModel.Design.ComponentChangedEventHandler(this.ComponentPropertyChanged);
			iComponentChangeService.ComponentChanging += new System.ComponentModel.Design.ComponentChangingEventHandler(this.ComponentPropertyChanging);
			iComponentChangeService.ComponentRemoving += new System.ComponentModel.Design.ComponentEventHandler(this.ComponentRemoving);
		}
	}

	/// <summary>
	/// Creates the DTTools COM helper from the first of three ProgIDs that is registered and
	/// returns its GetTypeName(index) result as text. It throws if none of the three is registered,
	/// and it releases the COM object before returning.
	/// </summary>
	private  string GetTypeName(int index)
	{
		string result = "";
		Type objectType = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
		if (objectType == null)
			objectType = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
		if (objectType == null)
			objectType = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
		if (objectType == null)
			throw new Exception("Class DTTools is not registered.");
		object obj = Activator.CreateInstance(objectType);
		result = Convert.ToString(obj.GetType().InvokeMember("GetTypeName", 
			System.Reflection.BindingFlags.InvokeMethod, null, obj, new object[1] { index }));
		Marshal.ReleaseComObject(obj);
		obj = null;
		return result;
	}

	/// <summary>
	/// Appends the name of each parameter of the function to list, in declaration order. Code-model
	/// collections are 1-based, so the loop runs from 1 to Count.
	/// </summary>
	private  void ProcessParameters(EnvDTE.CodeFunction memberObj, ArrayList list)
	{
		EnvDTE.CodeParameter paramObj = null;
		EnvDTE.CodeElements elems = memberObj.Parameters;
		if (elems != null)
		{
			for (int j = 1; j <= elems.Count; j++)
			{
				paramObj = elems.Item(j) as EnvDTE.CodeParameter;
				list.Add(paramObj.Name);
			}
		}
	}

	/// <summary>
	/// Returns true when any base in the class's code-model base list is baseType or derives from
	/// it. A base that Type.GetType can resolve, with case ignored, is tested directly and not
	/// searched further. A base that cannot be resolved, such as a project class, is searched
	/// through its own code-model bases. For example, MyModule : Helper : ADXXLLModule gives true,
	/// because Helper does not resolve and its base does. Any exception ends the search with false.
	/// </summary>
	private  bool ProcessBases(EnvDTE.CodeClass classObj, Type baseType)
	{
		Type objectType;
		string baseName;
		EnvDTE.CodeElement elem = null;
		EnvDTE.CodeElements bases = null;
		try
		{
			bases = classObj.Bases;
			for (int k = 1; k <= bases.Count; k++)
			{
				elem = bases.Item(k);
				if (elem.Kind == EnvDTE.vsCMElement.vsCMElementClass ||
					elem.Kind == EnvDTE.vsCMElement.vsCMElementVCBase)
				{
					baseName = elem.FullName;
					// C++ code model names use "::" as separator; unqualified names are assumed to
					// live in ObroVik.MSO so Type.GetType can resolve them, e.g. "ADXXLLModule"
					// becomes "ObroVik.MSO.ADXXLLModule".
					baseName = baseName.Replace("::", ".");
					if (baseName.IndexOf(".") == -1)
						baseName = "ObroVik.MSO." + baseName;
					objectType = Type.GetType(baseName, false, true);
					if (objectType != null)
					{
						if (objectType.IsSubclassOf(baseType) || objectType.Equals(baseType))
							return true;
						else 
							continue;
					}
					else
					{
						// The unresolved base is cast to CodeClass. A cast to null throws, and the
						// surrounding catch then ends the search with false.
						if (ProcessBases(elem as EnvDTE.CodeClass, baseType))
							return true;
					}
				}
			}
		}
		catch
		{}
		return false;
	}

	/// <summary>
	/// For a class whose bases reach baseType, looks in its first child named XLLContainer for
	/// public, shared, function-kind members. With an empty functionName, it adds every such name
	/// to fxList. Otherwise it adds only the parameter names of the first member whose name
	/// matches, and then stops. Classes after the first XLLContainer child are not examined.
	/// </summary>
	private  void ProcessClass(EnvDTE.CodeClass _class, string functionName, ArrayList fxList, Type baseType)
	{
		if (ProcessBases(_class , baseType))
		{
			string elementName, elementClass;
			EnvDTE.CodeElement celem, celem1;
			EnvDTE.CodeElements celems, celems1;
		
			celems = _class.Children;
			if (celems != null)
			{
				for (int i = 1; i <= celems.Count; i++)
				{
					celem = celems.Item(i);
					if (Globals.CompareOBDELIXStrings(celem.Name, "XLLContainer"))
					{
						celems1 = (celem  as EnvDTE.CodeClass).Members;
						for (int n = 1; n <= celems1.Count; n++)
						{
							celem1 = celems1.Item(n);
							if  (celem1.Kind ==  EnvDTE.vsCMElement.vsCMElementFunction && 
								(celem1 as EnvDTE.CodeFunction).Access == EnvDTE.vsCMAccess.vsCMAccessPublic &&
								(celem1 as EnvDTE.CodeFunction).IsShared &&
								((celem1 as EnvDTE.CodeFunction).FunctionKind & EnvDTE.vsCMFunction.vsCMFunctionFunction) == EnvDTE.vsCMFunction.vsCMFunctionFunction)
							{
								elementName = celem1.Name;
								// An empty functionName lists functions. A non-empty one asks for
								// the parameters of one function, so the same walk serves both
								// ScanFunctions and ScanParameters.
								if (functionName == string.Empty)
									fxList.Add(elementName);
								else if (Globals.CompareOBDELIXStrings(functionName, elementName, false))
								{
									ProcessParameters(celem1 as EnvDTE.CodeFunction, fxList);
									return;
								}

							}

						}
						// Only the first child named XLLContainer is searched, whether or not it
						// produced a match.
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Recurses through nested namespaces. Only classes and namespaces are visited; other element
	/// kinds are ignored.
	/// </summary>
	private  void ProcessNamespace(EnvDTE.CodeNamespace _namespace, string functionName, ArrayList fxList, Type baseType)
	{
		EnvDTE.CodeElements codeElems = null;
		EnvDTE.CodeElement codeElem = null;
		codeElems = _namespace.Members;
		for (int i = 1; i <= codeElems.Count; i++)
		{
			codeElem = codeElems.Item(i);
			switch (codeElem.Kind)
			{
				case EnvDTE.vsCMElement.vsCMElementClass:
					ProcessClass(codeElem as EnvDTE.CodeClass, functionName, fxList, baseType);
					break;
				case EnvDTE.vsCMElement.vsCMElementNamespace:
					ProcessNamespace(codeElem as EnvDTE.CodeNamespace, functionName, fxList, baseType);
					break;
			}
		}
	}

	/// <summary>
	/// Visits the project item tree. An item with a file code model has its top-level classes and
	/// namespaces scanned. An item without one, such as a folder, is descended through its own
	/// ProjectItems. Results collect in fxList in visit order.
	/// </summary>
	private  void GetExcelFunctionNames(EnvDTE.ProjectItems rootObj, Type baseType, string functionName, ArrayList fxList)
	{
		int i, j;
		EnvDTE.FileCodeModel codeModel = null;
		EnvDTE.ProjectItem pitem = null;
		EnvDTE.CodeElement celem = null;
		EnvDTE.CodeElements celems = null;
		EnvDTE.ProjectItems pitems = null;

		//Visits all project items to find a source file
		//and retreives code elements.
		pitems = rootObj;
		for (i = 1; i <= pitems.Count; i++)
		{
			pitem = pitems.Item(i);
			codeModel = pitem.FileCodeModel;
			if (codeModel != null)
			{
				celems = codeModel.CodeElements;
				for (j = 1; j <= celems.Count; j++)
				{
					celem = celems.Item(j);
					switch (celem.Kind)
					{
						case EnvDTE.vsCMElement.vsCMElementClass:
							ProcessClass(celem as EnvDTE.CodeClass, functionName, fxList, baseType);
							break;
						case EnvDTE.vsCMElement.vsCMElementNamespace:
							ProcessNamespace(celem as EnvDTE.CodeNamespace, functionName, fxList, baseType);
							break;
					}
				}
			}
            else
            {
                GetExcelFunctionNames(pitem.ProjectItems, baseType, functionName, fxList);
            }
        }
	}

	/// <summary>
	/// Appends the XLLContainer function names found in the first active project to listBox without
	/// clearing it. It throws if no IDE object is found, and does nothing when no project is
	/// active. EndUpdate in the finally block keeps the list box from staying frozen if the scan
	/// throws.
	/// </summary>
	public  void ScanFunctions(System.Windows.Forms.ListBox listBox)
	{
		EnvDTE.Project proj = null;

		GetDTE();
		if (DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");
		Array objProjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, DTEObj, null) as Array;
		if (objProjs.Length == 0)
			return;

		try
		{
			ArrayList fxList = new ArrayList();
			proj = objProjs.GetValue(0) as EnvDTE.Project;
			listBox.BeginUpdate();
			// The empty function name selects list mode in ProcessClass.
			GetExcelFunctionNames(proj.ProjectItems, typeof(ObroVik.MSO.ADXXLLModule), string.Empty, fxList);
			for (int i = 0; i < fxList.Count; i++)
				listBox.Items.Add((string)(fxList[i]));
		}
		finally
		{
			listBox.EndUpdate();
		}
	}

	/// <summary>
	/// Same walk as ScanFunctions, but a function name is passed, so listBox receives the parameter
	/// names of that one function.
	/// </summary>
	public  void ScanParameters(System.Windows.Forms.ListBox listBox, string functionName)
	{
		EnvDTE.Project proj = null;

		GetDTE();
		if (DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");
		Array objProjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty , null, DTEObj, null) as Array;
		if (objProjs.Length == 0)
			return;

		try
		{
			ArrayList fxList = new ArrayList();
			proj = objProjs.GetValue(0) as EnvDTE.Project;
			listBox.BeginUpdate();
			GetExcelFunctionNames(proj.ProjectItems, typeof(ObroVik.MSO.ADXXLLModule), functionName, fxList);
			for (int i = 0; i < fxList.Count; i++)
				listBox.Items.Add((string)(fxList[i]));
		}
		finally
		{
			listBox.EndUpdate();
		}
	}

	/// <summary>
	/// Base check used for additional modules. It differs from ProcessBases in one way. When a base
	/// resolves but is not baseType or a subclass of it, it still searches that base's code-model
	/// bases through ProcessBases before moving on.
	/// </summary>
	private  bool ProcessBases2(EnvDTE.CodeClass classObj, Type baseType)
	{
		Type objectType;
		string baseName;
		EnvDTE.CodeElement elem = null;
		EnvDTE.CodeElements bases = null;
		try
		{
			bases = classObj.Bases;
			for (int k = 1; k <= bases.Count; k++)
			{
				elem = bases.Item(k);
				if (elem.Kind == EnvDTE.vsCMElement.vsCMElementClass ||
					elem.Kind == EnvDTE.vsCMElement.vsCMElementVCBase)
				{
					baseName = elem.FullName;
					baseName = baseName.Replace("::", ".");
					if (baseName.IndexOf(".") == -1)
						baseName = "ObroVik.MSO." + baseName;
					objectType = Type.GetType(baseName, false, true);
					if (objectType != null)
					{
						if (objectType.IsSubclassOf(baseType) || objectType.Equals(baseType))
							return true;
						if (ProcessBases(elem as EnvDTE.CodeClass, baseType))
							return true;
						else 
							continue;
					}
					else
					{
						if (ProcessBases(elem as EnvDTE.CodeClass, baseType))
							return true;
					}
				}
			}
		}
		catch
		{}
		return false;
	}

	/// <summary>
	/// Adds a matching class to listBox. With asProgId set, it adds the value of the class's ProgId
	/// attribute with its quotes removed, or the full class name if the class has no ProgId
	/// attribute. Without asProgId, it always adds the full class name. C++ "::" separators become
	/// ".", so "N::M::C" is listed as "N.M.C".
	/// </summary>
	private  void ProcessClass2(EnvDTE.CodeClass _class, System.Windows.Forms.ListBox listBox, Type baseType, bool asProgId)
	{
		if (ProcessBases2(_class , baseType))
		{
			string attrValue;
			EnvDTE.CodeAttribute attr = null;
			EnvDTE.CodeElements attrs = null;
			if (asProgId)
			{
				bool progIdAttr = false;
				attrs = _class.Attributes;
				for (int k = 1; k <= attrs.Count; k++)
				{
					attr = attrs.Item(k) as EnvDTE.CodeAttribute;
					if (Globals.CompareOBDELIXStrings(attr.FullName.Replace("::", "."), "System.Runtime.InteropServices.ProgIdAttribute"))
					{
						progIdAttr = true;
						attrValue = attr.Value;
						attrValue = attrValue.Replace("\"", string.Empty);
						listBox.Items.Add(attrValue);
						break;
					}
				}
				if (!progIdAttr)
				{
					string attrValue1 = _class.FullName;
					listBox.Items.Add(attrValue1.Replace("::", "."));
					return;
				}
			}
			else
			{
				string attrValue1 = _class.FullName;
				listBox.Items.Add(attrValue1.Replace("::", "."));
			}
		}
	}

	private  void ProcessNamespace2(EnvDTE.CodeNamespace _namespace, System.Windows.Forms.ListBox listBox, Type baseType, bool asProgId)
	{
		EnvDTE.CodeElements codeElems = null;
		EnvDTE.CodeElement codeElem = null;
		codeElems = _namespace.Members;
		for (int i = 1; i <= codeElems.Count; i++)
		{
			codeElem = codeElems.Item(i);
			switch (codeElem.Kind)
			{
				case EnvDTE.vsCMElement.vsCMElementClass:
					ProcessClass2(codeElem as EnvDTE.CodeClass, listBox,  baseType, asProgId);
					break;
				case EnvDTE.vsCMElement.vsCMElementNamespace:
					ProcessNamespace2(codeElem as EnvDTE.CodeNamespace, listBox, baseType, asProgId );
					break;
			}
		}
	}

	/// <summary>
	/// Same project-item walk as GetExcelFunctionNames, but each matching class goes straight into
	/// listBox through ProcessClass2 and no intermediate list is built.
	/// </summary>
	private  void ProcessItems(EnvDTE.ProjectItems rootObj, System.Windows.Forms.ListBox listBox, Type baseType, bool asProgId)
	{
		int i, j;
		EnvDTE.FileCodeModel codeModel = null;
		EnvDTE.ProjectItem pitem = null;
		EnvDTE.CodeElement celem = null;
		EnvDTE.CodeElements celems = null;
		EnvDTE.ProjectItems pitems = null;

		//Visits all project items to find a source file
		//and retreives code elements.
		pitems = rootObj;
		for (i = 1; i <= pitems.Count; i++)
		{
			pitem = pitems.Item(i);
			codeModel = pitem.FileCodeModel;
			if (codeModel != null)
			{
				celems = codeModel.CodeElements;
				for (j = 1; j <= celems.Count; j++)
				{
					celem = celems.Item(j);
					switch (celem.Kind)
					{
						case EnvDTE.vsCMElement.vsCMElementClass:
							ProcessClass2(celem as EnvDTE.CodeClass, listBox, baseType, asProgId);
							break;
						case EnvDTE.vsCMElement.vsCMElementNamespace:
							ProcessNamespace2(celem as EnvDTE.CodeNamespace, listBox, baseType, asProgId);
							break;
					}
				}
			}
            else
            {
                ProcessItems(pitem.ProjectItems, listBox, baseType, asProgId);
            }
        }
	}
	
	/// <summary>
	/// Lists the full names of classes in the first active project that derive from
	/// ADXXLLAdditionalModule. Names are appended to listBox without clearing it.
	/// </summary>
	public  void ScanXLLAdditionalModules(System.Windows.Forms.ListBox listBox)
	{
		EnvDTE.Project proj = null;

		GetDTE();
		if (DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");
		Array objProjs = dteObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, dteObj, null) as Array;
		if (objProjs.Length == 0)
			return;
		try
		{
			proj = objProjs.GetValue(0) as EnvDTE.Project;
			listBox.BeginUpdate();
			ProcessItems(proj.ProjectItems, listBox, typeof(ObroVik.MSO.ADXXLLAdditionalModule), false);
		}
		finally
		{
			listBox.EndUpdate();
		}
	}

	/// <summary>
	/// Runs before a property change is applied. Throwing an exception here surfaces to the code
	/// making the change. The event carries no new value, so the pending value is read from the
	/// property's custom editor or converter, which record it in NewValue.
	/// </summary>
	protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
	{
		if (e.Member == null)
			return;
		if (e.Member.Name == "Name")
		{
			// While the custom collection editor is open, renaming a component is refused.
			if (OBDELIXCustomTreeViewCollectionEditor.ActiveInstance != null)                
				throw new ApplicationException("This property can only be changed in the Properties window of Visual Studio. Please close the designer window and choose the component in the Properties window.");
		}
		else if (e.Component is OBDELIXExcelFunctionDescriptor)
		{
			if (Globals.CompareOBDELIXStrings(e.Member.Name, "FunctionName"))
			{
				OBDELIXExcelFunctionDescriptorEditor editor = null;
				OBDELIXForCheckingPurposesConverter converter = null;
				try
				{
					string funcName = string.Empty;
					// The editor's value is preferred. The converter's value is used only when the
					// editor has none, so either entry path, drop-down or typed text, is
					// validated.
					editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXExcelFunctionDescriptorEditor;
					converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
					if (editor != null && editor.NewValue != string.Empty)
						funcName = editor.NewValue;
					if (funcName == string.Empty && converter != null)
						funcName = converter.NewValue;
					if (funcName != string.Empty)
					{
						// The name must match a function in some XLLContainer of the first active
						// project. Scan errors are ignored, so a failed scan leaves the list empty
						// and the name is reported as missing.
						GetDTE();
						if (DTEObj == null)
							throw new ApplicationException("Error: The active process of Visual Studio is not found.");
						EnvDTE.Project proj = null;
						Array objProjs = dteObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, dteObj, null) as Array;
						if (objProjs.Length == 0)
							return;
						proj = objProjs.GetValue(0) as EnvDTE.Project;
						bool contains = false;
						ArrayList fxList = new ArrayList();
						try
						{
							GetExcelFunctionNames(proj.ProjectItems, typeof(ObroVik.MSO.ADXXLLModule), string.Empty, fxList);
						}
						catch{}
						for (int i = 0; i < fxList.Count; i++)
						{
							if (Globals.CompareOBDELIXStrings((string)(fxList[i]), funcName, false) )
							{
								contains = true;
								break;
							}
						}
						if (!contains)
							throw new ApplicationException("A function with the '" + funcName + "' name doesn't exist in the 'XLLContainer' class.");
						OBDELIXExcelFunctionDescriptor func;
						// A second descriptor in the same container may not use the name. The
						// descriptor being changed is skipped by the Equals test.
						for (int i = 0; i < instance.Container.Components.Count; i++)
						{
							if (instance.Container.Components[i] is OBDELIXExcelFunctionDescriptor)
							{
						   		func = instance.Container.Components[i] as OBDELIXExcelFunctionDescriptor;
								if (!func.Equals(e.Component) && Globals.CompareOBDELIXStrings(func.FunctionName, funcName, false))
									throw new ApplicationException("A function with the '" + funcName + "' name was already added to the XLLModule.");
							}
						}

					}
				}
				finally
				{
					// NewValue is cleared even when validation throws, so a stale value cannot be
					// read for the next change.
					if (editor != null)
						editor.NewValue = string.Empty;
					if (converter != null)
						converter.NewValue = string.Empty;
				}
			}
		}
		else if (e.Component is OBDELIXExcelParameterDescriptor)
		{
			if (Globals.CompareOBDELIXStrings(e.Member.Name, "ParameterName"))
			{
				OBDELIXExcelParameterDescriptorEditor editor = null;
				OBDELIXForCheckingPurposesConverter converter = null;
				try
				{
					string paramName = string.Empty;
					editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXExcelParameterDescriptorEditor;
					converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
					if (editor != null && editor.NewValue != string.Empty)
						paramName = editor.NewValue;
					if (paramName == string.Empty && converter != null)
						paramName = converter.NewValue;
					if (paramName != string.Empty)
					{
						GetDTE();
						if (DTEObj == null)
							throw new ApplicationException("Error: The active process of Visual Studio is not found.");
						EnvDTE.Project proj = null;
						Array objProjs = dteObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, dteObj, null) as Array;
						if (objProjs.Length == 0)
							return;
						proj = objProjs.GetValue(0) as EnvDTE.Project;
						bool contains = false;
						ArrayList fxList = new ArrayList();
						// Parameters are looked up under the function named by the descriptor's
						// owning function descriptor. GetExcelFunctionNames then fills fxList with
						// that function's parameter names.
						string functionName = (e.Component as OBDELIXExcelParameterDescriptor).Collection.Owner.FunctionName;
						GetExcelFunctionNames(proj.ProjectItems, typeof(ObroVik.MSO.ADXXLLModule), functionName, fxList);
						int i;
						for (i = 0; i < fxList.Count; i++)
						{
							if (Globals.CompareOBDELIXStrings((string)(fxList[i]), paramName, false) )
							{
								contains = true;
								break;
							}
						}
						if (!contains)
							throw new ApplicationException("A parameter with the '" + paramName + "' name doesn't exist in the '" + functionName + "' function.");
						OBDELIXExcelParameterDescriptor param;
						OBDELIXExcelFunctionDescriptor func;
						func = (e.Component as OBDELIXExcelParameterDescriptor).Collection.Owner;
						// Every descriptor already in the owner's collection is checked against
						// the new name.
						for (i = 0; i < func.ParameterDescriptors.Count; i++)
						{
							param = func.ParameterDescriptors[i];
								if (Globals.CompareOBDELIXStrings(param.ParameterName, paramName, false))
									throw new ApplicationException("A parameter with the '" + paramName + "' name was already added to the collection.");
						}

					}
				}
				finally
				{
					if (editor != null)
						editor.NewValue = string.Empty;
					if (converter != null)
						converter.NewValue = string.Empty;
				}
			}
		}		
	}

	/// <summary>
	/// Creates a new function category component inside a designer transaction, selects it, and
	/// sets its CategoryName to the site name the host assigned. The name is set after
	/// CreateComponent because the host gives the site name only then. Nothing happens if the host
	/// or the category type is unavailable.
	/// </summary>
	protected void OnVerbExcelFunctionCategory(object sender, EventArgs e)
	{
		IDesignerHost iDesignerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
		if (iDesignerHost != null)
		{
 			Type catHolder = iDesignerHost.GetType("ObroVik.MSO.OBDELIXExcelFunctionCategory");
			if (catHolder != null)
			{
				using(DesignerTransaction transaction = iDesignerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXExcelFunctionCategory..."))
				{
					IComponent holder = iDesignerHost.CreateComponent(catHolder);  
					transaction.Commit();
					ISelectionService iSelection = this.GetService(typeof(ISelectionService)) as ISelectionService;
					if (iSelection != null)
						iSelection.SetSelectedComponents(new IComponent[] {holder});
					(holder as OBDELIXExcelFunctionCategory).CategoryName = holder.Site.Name;
				}
			}
		}
	}

	/// <summary>
	/// Shows the About dialog modally and disposes it after it closes.
	/// </summary>
	protected void OnVerbAbout(object sender, EventArgs e)
	{
		About about = new About();
		if (about != null)
		{
			about.Status = "Registered";
			about.ShowDialog();
			about.Dispose();
		}
	}

	/// <summary>
	/// Returns the full path of the project's built file. It starts as FULLPATH joined with
	/// OUTPUTFILENAME, then uses the active configuration's OutputPath when that is set. A rooted
	/// OutputPath is used as is, and a relative one is resolved against the project folder. For
	/// example, with project folder C:\P\, OutputPath bin\Debug\ and file A.dll, the result is
	/// C:\P\bin\Debug\A.dll.
	/// </summary>
	internal string GetPrimaryOutput(IVSProject project, IVSSolutionBuild solutionBuild)
	{
		string primaryOutput = string.Empty;
		IVSProperty props, props1;
		string fullPath = string.Empty;
		string outputFileName = string.Empty;
		for (int i = 1; i <= project.Properties.Count; i++)
		{
			props1 = project.Properties.Item(i);
			if (Globals.CompareOBDELIXStrings(props1.Name, "FULLPATH"))
				fullPath = (string)props1.Value;
			else if (Globals.CompareOBDELIXStrings(props1.Name, "OUTPUTFILENAME"))
				outputFileName = (string)props1.Value;
		}
		primaryOutput = Path.Combine(fullPath, outputFileName);
		
		IVSConfiguration vsConfig = project.ConfigurationManager.ActiveConfiguration;
		props = vsConfig.Properties.Item("OutputPath");
		string outPath = Convert.ToString(props.Value);
		
		if (outPath != string.Empty)
		{
			if (Path.IsPathRooted(outPath))
				primaryOutput = Path.Combine(outPath, outputFileName);
			else
			{
				primaryOutput = Path.GetFullPath(Path.Combine(fullPath, outPath));
				primaryOutput = Path.Combine(primaryOutput, outputFileName);
			}
		}		
		return primaryOutput;
	}

	/// <summary>
	/// Sets RegisterForComInterop to true in register mode or false in unregister mode. This
	/// applies to each configuration on the active platform whose name contains the active solution
	/// configuration name. It then saves the project and builds it, waiting for the build to
	/// finish. It works on the currentProject field, so the caller must set that field first.
	/// </summary>
	private void VSLangRebuild(IVSProject project, IVSSolutionBuild solutionBuild)
	{
		IVSConfiguration config = null;
		for (int i = 1; i <= currentProject.ConfigurationManager.Count; i++)
		{
			config = currentProject.ConfigurationManager.Item(i, currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
			if (Globals.IndexOfOBDELIXString(config.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
			{
				if (mode == OBDELIXMode.Register)
					config.Properties.Item("RegisterForComInterop").Value = true;
				else if (mode == OBDELIXMode.Unregister)
					config.Properties.Item("RegisterForComInterop").Value = false;
			}
		}
		currentProject.Save(currentProject.FullName); 
		solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, currentProject.UniqueName, true);
	}

	/// <summary>
	/// Register verb. The order matters. The mode is set and the build handlers are attached before
	/// VSLangRebuild starts the build that waits to finish, so DoBeforeBuild and DoAfterBuild run
	/// inside that call with the mode, project and output path already in place. The finally block
	/// detaches the handlers and releases the COM objects whatever happens.
	/// </summary>
	private void OnVerbRegister(object sender, EventArgs e)                
	{
		object events = null, buildEvents = null;
		IVSProject project = null;
		Assembly asm = null;
		IVSSolution solution = null;
		IVSSolutionBuild solutionBuild = null;
		GetDTE();
		if (DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");
		Array objProjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, DTEObj, null) as Array;
		if (objProjs.Length == 0)
			return;
		try
		{
			mode = OBDELIXMode.Register;
			project = objProjs.GetValue(0) as IVSProject;
			events = this.DTEObj.GetType().InvokeMember("Events", System.Reflection.BindingFlags.GetProperty, null, this.DTEObj, null);
			buildEvents = events.GetType().InvokeMember("BuildEvents", System.Reflection.BindingFlags.GetProperty, null, events, null);
            // The build event delegate types live in the EnvDTE interop assembly, so they are
            // loaded by name and bound to this designer's methods through reflection.
            asm = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            Type buildBeginEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
			Delegate handler1 = Delegate.CreateDelegate(buildBeginEventHandlerType,this,"DoBeforeBuild");
			MethodInfo addHandler1 = buildEvents.GetType().GetMethod("add_OnBuildBegin");
			addHandler1.Invoke(buildEvents, new Object[] { handler1 });
            Type buildDoneEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
			Delegate handler2 = Delegate.CreateDelegate(buildDoneEventHandlerType, this, "DoAfterBuild");
			MethodInfo addHandler2 = buildEvents.GetType().GetMethod("add_OnBuildDone");
			addHandler2.Invoke(buildEvents, new Object[] { handler2 });
			currentProject = project;
			currentProjectKind = project.Kind;
			solution = this.DTEObj.GetType().InvokeMember("Solution", System.Reflection.BindingFlags.GetProperty , null, DTEObj, null) as IVSSolution;
			solutionBuild = solution.SolutionBuild;
			// The output path must be known before the build starts. DoBeforeBuild uses it to find
			// the output folder, and DoAfterBuild uses it to find the built file.
			primaryOutput = GetPrimaryOutput(currentProject, solutionBuild);
			VSLangRebuild(currentProject, solutionBuild);
		}
		catch (Exception ee)
		{
			instance.ShowErrorDialog(this, ee);
		}
		finally
		{
			if (buildEvents != null)
			{
				if (asm != null)
				{
                    Type buildBeginEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                    // A new delegate with the same target and method compares equal to the one
                    // added, so passing it to remove_ detaches the original handler.
                    Delegate handler1 = Delegate.CreateDelegate(buildBeginEventHandlerType, this, "DoBeforeBuild");
					MethodInfo addHandler1 = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
					addHandler1.Invoke(buildEvents, new Object[] { handler1 });
                    Type buildDoneEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
					Delegate handler2 = Delegate.CreateDelegate(buildDoneEventHandlerType, this, "DoAfterBuild");
					MethodInfo addHandler2 = buildEvents.GetType().GetMethod("remove_OnBuildDone");
					addHandler2.Invoke(buildEvents, new Object[] { handler2 });
				}
				Marshal.ReleaseComObject(buildEvents);
			}
			if (solutionBuild != null)
				Marshal.ReleaseComObject(solutionBuild);
			if (solution != null)
				Marshal.ReleaseComObject(solution);
			if (events != null)
				Marshal.ReleaseComObject(events);
			if (project != null)
				Marshal.ReleaseComObject(project);
		}
	}

	/// <summary>
	/// Unregister verb. It follows the same sequence as OnVerbRegister, but in unregister mode, so
	/// the build turns COM interop registration off and DoAfterBuild runs the unregistration path.
	/// </summary>
	private void OnVerbUnregister(object sender, EventArgs e)                
	{
		object events = null, buildEvents = null;
		IVSProject project = null;
		Assembly asm = null;
		IVSSolution solution = null;
		IVSSolutionBuild solutionBuild = null;
		GetDTE();
		if (DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");
		Array objProjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects", System.Reflection.BindingFlags.GetProperty, null, DTEObj, null) as Array;
		if (objProjs.Length == 0)
			return;
		try
		{
			mode = OBDELIXMode.Unregister;
			project = objProjs.GetValue(0) as IVSProject;
			events = this.DTEObj.GetType().InvokeMember("Events", System.Reflection.BindingFlags.GetProperty, null, this.DTEObj, null);
			buildEvents = events.GetType().InvokeMember("BuildEvents", System.Reflection.BindingFlags.GetProperty, null, events, null);
            asm = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            Type buildBeginEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
			Delegate handler1 = Delegate.CreateDelegate(buildBeginEventHandlerType,this,"DoBeforeBuild");
			MethodInfo addHandler1 = buildEvents.GetType().GetMethod("add_OnBuildBegin");
			addHandler1.Invoke(buildEvents, new Object[] { handler1 });
            Type buildDoneEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
			Delegate handler2 = Delegate.CreateDelegate(buildDoneEventHandlerType, this, "DoAfterBuild");
			MethodInfo addHandler2 = buildEvents.GetType().GetMethod("add_OnBuildDone");
			addHandler2.Invoke(buildEvents, new Object[] { handler2 });
			currentProject = project;
			currentProjectKind = project.Kind;
			solution = this.DTEObj.GetType().InvokeMember("Solution", System.Reflection.BindingFlags.GetProperty , null, DTEObj, null) as IVSSolution;
			solutionBuild = solution.SolutionBuild;
			primaryOutput = GetPrimaryOutput(currentProject, solutionBuild);
			VSLangRebuild(currentProject, solutionBuild);
		}
		catch (Exception ee)
		{
			instance.ShowErrorDialog(this, ee);
		}
		finally
		{
			if (buildEvents != null)
			{
				if (asm != null)
				{
                    Type buildBeginEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                    Delegate handler1 = Delegate.CreateDelegate(buildBeginEventHandlerType, this, "DoBeforeBuild");
					MethodInfo addHandler1 = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
					addHandler1.Invoke(buildEvents, new Object[] { handler1 });
                    Type buildDoneEventHandlerType = asm.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
					Delegate handler2 = Delegate.CreateDelegate(buildDoneEventHandlerType, this, "DoAfterBuild");
					MethodInfo addHandler2 = buildEvents.GetType().GetMethod("remove_OnBuildDone");
					addHandler2.Invoke(buildEvents, new Object[] { handler2 });
				}
				Marshal.ReleaseComObject(buildEvents);
			}
			if (events != null)
				Marshal.ReleaseComObject(events);
			if (project != null)
				Marshal.ReleaseComObject(project);
		}
	}

	/// <summary>
	/// Reads the loader manifest's assemblyIdentity. The name attribute in the form "Name,
	/// PublicKeyToken=abc" gives storedAssemblyName "Name" and returns "abc". A plain "Name" sets
	/// only the name and returns an empty token. The xllClass attribute, when present, goes to
	/// storedXllClass. XmlResolver is set to null so the document's external references are not
	/// fetched. Any error is swallowed and leaves what was read so far.
	/// </summary>
	private string GetPublicTokenFromManifest(string loaderManifest, string assemblyName, ref string storedAssemblyName, ref string storedXllClass)
	{
		string publicToken = string.Empty;
		XmlTextReader reader = null;
		XmlDocument xDoc = new XmlDocument();
		try
		{
			try
			{
				reader = new XmlTextReader(loaderManifest);
				reader.XmlResolver = null;
				xDoc.Load(reader);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

			XmlElement root = xDoc.DocumentElement;
			if (root != null)
			{
				XmlElement identity = root["assemblyIdentity"];
				if (identity != null)
				{
					XmlAttribute name = identity.Attributes["name"];
					if (name != null) 
					{
						string[] tokens = name.Value.Split(new char[] {','});
						if (tokens.Length == 1)
							storedAssemblyName = tokens[0].Trim();
						else if (tokens.Length > 1)
						{
							storedAssemblyName = tokens[0].Trim();
							tokens = tokens[1].Split(new char[] {'='});
							if (tokens.Length > 1)
								publicToken = tokens[1].Trim();
						}
					}
					name = identity.Attributes["xllClass"];
					if (name != null) 
					{
						storedXllClass = name.Value;
					}

				}
			}
		}
		catch{}
		return publicToken;
	}

	/// <summary>
	/// Build-begin handler. It deletes the loader files from the output folder. In the project's
	/// Loader folder, it renames each adxloader.&lt;name&gt;.dll whose middle part differs from the
	/// output file name, reads the manifest values, and copies every loader file into the output
	/// folder unless it is already there.
	/// </summary>
	public void DoBeforeBuild(vsBuildScope scope, vsBuildAction action)
	{
		if (currentProject != null)
		{
			IVSSolution solution = currentProject.DTE.GetType().InvokeMember("Solution", System.Reflection.BindingFlags.GetProperty, null, currentProject.DTE, null) as IVSSolution;
			string primaryOutputFile = Path.GetFileNameWithoutExtension(primaryOutput);
			currentConfigurationName = solution.SolutionBuild.ActiveConfiguration.Name;
			currentProjectFolder = Path.GetDirectoryName(currentProject.FullName);
			string primaryOutputDir = Path.GetDirectoryName(primaryOutput);
			string[] files;
			if (Directory.Exists(primaryOutputDir))
			{
				// Old loader copies are removed first, so the copy step below brings in fresh
				// files. Files that cannot be deleted are left in place.
				files = Directory.GetFiles(primaryOutputDir, "adxloader*");
				foreach (string file in files)
				{
					try
					{
						File.Delete(file);
					}
					catch{}
				}
			}
			
			string dir = primaryOutputDir;

			if (Directory.Exists(Path.Combine(currentProjectFolder, "Loader")))
			{
				files = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader.*.dll");
				foreach (string file in files)
				{
					string fileName = Path.GetFileName(file);
					// Files are split on dots. For example, "adxloader.Old.dll" gives three
					// tokens, and when the output file is "MyAddin" the file is renamed to
					// "adxloader.MyAddin.dll".
					string[] tokens = fileName.Split(new char[] {'.'});
					if (tokens.Length > 2 && !Globals.CompareOBDELIXStrings(tokens[1], primaryOutputFile))
					{
						try
						{
							File.Copy(file, Path.Combine(Path.GetDirectoryName(file), "adxloader." + primaryOutputFile + ".dll"));
							File.Delete(file);
						}catch{}
					}
				}
			
				primaryOutputDir = dir;
				files = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader*");
				foreach (string file in files)
				{
					// The variable is reused here to hold the target path of the file in the
					// output folder.
					primaryOutputDir = Path.Combine(dir, Path.GetFileName(file));
					if (Globals.CompareOBDELIXStrings(Path.GetFileName(file), "adxloader.dll.manifest"))
					{
						manifestPublicToken = GetPublicTokenFromManifest(file, primaryOutputFile, ref manifestAssemblyName, ref manifestXllClass);
					}

					if (!File.Exists(primaryOutputDir))
					{
						if (!Directory.Exists(dir))
							Directory.CreateDirectory(dir);

						File.Copy(file, primaryOutputDir);
					}
				}
			}
			// Cleared so that later build-begin events in the same build skip this work.
			currentProject = null;
		}
	}

	/// <summary>
	/// Rewrites the manifest's assemblyIdentity. The name becomes assemblyName, with ",
	/// PublicKeyToken=…" added when a token is given, and xllClass replaces an existing xllClass
	/// attribute. The file is then written back as indented UTF-8. Errors are swallowed, and the
	/// return value is an empty string.
	/// </summary>
	private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass)
	{
		string result = string.Empty;
		XmlTextReader reader = null;
		XmlDocument xDoc = new XmlDocument();
		try
		{
			try
			{
				reader = new XmlTextReader(loaderManifest);
				reader.XmlResolver = null;
				xDoc.Load(reader);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

			XmlElement root = xDoc.DocumentElement;
			if (root != null)
			{
				XmlElement identity = root["assemblyIdentity"];
				if (identity != null)
				{
					XmlAttribute name = identity.Attributes["name"];
					if (name != null) 
					{
						string[] tokens = name.Value.Split(new char[] {','});
						if (tokens.Length >= 1)
						{
							if (publicToken == string.Empty)
								name.Value = assemblyName;
							else
								name.Value = assemblyName + ", PublicKeyToken=" + publicToken;
						}
					}

					name = identity.Attributes["xllClass"];
					if (name != null) 
					{
						name.Value = xllClass;
					}
				}
			}
			XmlTextWriter xmlWriter = null;
			try
			{
				xmlWriter = new XmlTextWriter(loaderManifest, Encoding.UTF8);
			
				xmlWriter.Formatting = Formatting.Indented;
				xDoc.WriteTo(xmlWriter);
				xmlWriter.Flush();
			}
			finally
			{
				if (xmlWriter != null)
					xmlWriter.Close();
			}
		}catch{}
		return result;
	}

	/// <summary>
	/// Build-done handler. It runs only while a verb's output path is set and the built file
	/// exists. It reads the new build's token and xll class, rewrites both manifest copies when the
	/// token, xll class or assembly name differs from what DoBeforeBuild read, then runs
	/// registration and reports the result.
	/// </summary>
	private void DoAfterBuild(vsBuildScope scope, vsBuildAction action)
	{
		if (primaryOutput != string.Empty && File.Exists(primaryOutput))
		{
			try
			{
				// The IDE main window handle is passed to the registration calls and used as the
				// owner of the message box.
				object mainWndObj = this.DTEObj.GetType().InvokeMember("MainWindow", System.Reflection.BindingFlags.GetProperty, null, DTEObj, null);
				int mainwindowHandle = Convert.ToInt32(mainWndObj.GetType().InvokeMember("HWnd", System.Reflection.BindingFlags.GetProperty, null, mainWndObj, null));
				if (mode == OBDELIXMode.Register)
					RegistrationRunnerMSO.CheckLastBuild(DTEObj);
				string xllClass = string.Empty;
				string publicToken = string.Empty;
				string assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
				RegistrationRunnerMSO.GetPublicToken(primaryOutput, mainwindowHandle, manifestXllClass != string.Empty, ref publicToken, ref xllClass);
				// Comparing all three values lets the manifests stay untouched when nothing
				// changed. The copy in the output folder and the copy in the Loader folder are
				// updated together.
				if (!Globals.CompareOBDELIXStrings(xllClass, manifestXllClass) ||
					!Globals.CompareOBDELIXStrings(publicToken, manifestPublicToken) ||
					!Globals.CompareOBDELIXStrings(assemblyName, manifestAssemblyName))
				{
					SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(primaryOutput),  "adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
					SetPublicTokenInManifest(Path.Combine(currentProjectFolder, "Loader\\adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
				}
				RegistrationRunnerMSO.Execute(primaryOutput, this.mode, currentProjectKind, currentConfigurationName, currentProjectFolder, mainwindowHandle, manifestAssemblyName);
				MessageBox.Show(new MainWindow(mainwindowHandle), "The OBDELIX project " + (mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception eee)
			{
				instance.ShowErrorDialog(this, eee);
			}
			finally
			{
				// Resetting the mode and output path makes builds started without a verb pass
				// through this handler without doing anything.
				mode = OBDELIXMode.Unknown;
				primaryOutput = string.Empty;
			}
		}
	}

	/// <summary>
	/// These change handlers do nothing here. A derived designer that overrides them receives the
	/// events that Initialize subscribed.
	/// </summary>
	protected virtual void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
	{
		
	}

	protected virtual void ComponentRemoving(object sender, ComponentEventArgs e)
    {
   	}

	protected virtual void ComponentAdding(object sender, ComponentEventArgs e)
	{
	}

	protected virtual void ComponentAdded(object sender, ComponentEventArgs e)
	{
	}

	/// <summary>
	/// Detaches the five change-service handlers before the base designer is disposed. Without
	/// this, the host's service would keep this designer reachable.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (iComponentChangeService != null)
			{
				iComponentChangeService.ComponentChanged -= new System.ComponentModel.Design.ComponentChangedEventHandler(this.ComponentPropertyChanged);
				iComponentChangeService.ComponentChanging -= new System.ComponentModel.Design.ComponentChangingEventHandler(this.ComponentPropertyChanging);
				iComponentChangeService.ComponentAdding -= new System.ComponentModel.Design.ComponentEventHandler(this.ComponentAdding);
				iComponentChangeService.ComponentAdded -= new System.ComponentModel.Design.ComponentEventHandler(this.ComponentAdded);
				iComponentChangeService.ComponentRemoving -= new System.ComponentModel.Design.ComponentEventHandler(this.ComponentRemoving);
			}
		}
		base.Dispose(disposing);
	}

	private enum vsCMAccess
	{
		vsCMAccessAssemblyOrFamily = 64,
		vsCMAccessDefault = 32,
		vsCMAccessPrivate = 2,
		vsCMAccessProject = 4,
		vsCMAccessProjectOrProtected = 12,
		vsCMAccessProtected = 8,
		vsCMAccessPublic = 1,
		vsCMAccessWithEvents = 128
	}

	private enum vsCMElement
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
		vsCMElementVCBase = 37
	}

	private enum vsCMFunction
	{
		vsCMFunctionComMethod = 65536,
		vsCMFunctionConstant = 8192,
		vsCMFunctionConstructor = 1,
		vsCMFunctionDestructor = 512,
		vsCMFunctionFunction = 128,
		vsCMFunctionInline = 32768,
		vsCMFunctionOperator = 1024,
		vsCMFunctionOther = 0,
		vsCMFunctionPropertyAssign = 32,
		vsCMFunctionPropertyGet = 2,
		vsCMFunctionPropertyLet = 4,
		vsCMFunctionPropertySet = 8,
		vsCMFunctionPure = 4096,
		vsCMFunctionPutRef = 16,
		vsCMFunctionShared = 16384,
		vsCMFunctionSub = 64,
		vsCMFunctionTopLevel = 256,
		vsCMFunctionVirtual = 2048
	}

	private enum vsCMTypeRef
	{
		vsCMTypeRefOther = 0,
		vsCMTypeRefCodeType = 1,
		vsCMTypeRefArray = 2,
		vsCMTypeRefVoid = 3,
		vsCMTypeRefPointer = 4,
		vsCMTypeRefString = 5,
		vsCMTypeRefObject = 6,
		vsCMTypeRefByte = 7,
		vsCMTypeRefChar = 8,
		vsCMTypeRefShort = 9,
		vsCMTypeRefInt = 10,
		vsCMTypeRefLong = 11,
		vsCMTypeRefFloat = 12,
		vsCMTypeRefDouble = 13,
		vsCMTypeRefDecimal = 14,
		vsCMTypeRefBool = 15,
		vsCMTypeRefVariant = 16
	}

	/// <summary>
	/// Wraps a raw window handle as an IWin32Window, so that a message box can be owned by the IDE
	/// main window.
	/// </summary>
	private class MainWindow : System.Windows.Forms.IWin32Window
    {
        private int handle;

        public MainWindow(int handle)
		{
			this.handle = handle;
		}

		#region IWin32Window Members

        public System.IntPtr Handle
		{
			get
			{
				return new System.IntPtr(handle);
			}
		}

		#endregion
	}
}

#endregion

}
