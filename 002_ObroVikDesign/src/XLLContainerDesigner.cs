/*
 * Root designer for the additional XLL module, with verbs to add a function category and show an
 * About box. It finds the running Visual Studio automation object through the COM running object
 * table, then walks the first active project's code model. The walk collects the public static
 * functions, or one function's parameters, of each class named XLLContainer nested in a class that
 * derives from ADXXLLAdditionalModule. ScanFunctions and ScanParameters feed those lists to list
 * boxes. ComponentPropertyChanging uses the same lists to reject FunctionName or ParameterName
 * values that the code does not declare or that are already taken.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using System.IO;
using System.Drawing.Design;
using System.Diagnostics;
using EnvDTE;

namespace ObroVik.Design
{
	/// <summary>
	/// OBDELIX XLLContainerDesigner  
	/// place to Microsoft Excel XLM/Add-in project main templates
	/// </summary>
	[ComVisible(false)]
	public class XLLContainerDesigner: System.Windows.Forms.Design.ComponentDocumentDesigner
	{
		#region members
		// declare members of class needed
		private ObroVik.MSO.ADXXLLAdditionalModule instance;
		/// <summary>
		/// Subscribed in Initialize and unsubscribed in Dispose; stays null when the host offers no
		/// change service, and then neither step does anything.
		/// </summary>
		private IComponentChangeService		iComponentChangeService;
		/// <summary>
		/// A new random Guid on every Initialize, so each designer instance gets its own value.
		/// </summary>
		private Guid regMenuGroup;
		private DesignerVerbCollection verbCollection;
		/// <summary>
		/// Set only by GetDTE. When no moniker matches, it keeps the value from the previous call.
		/// </summary>
		private object dteObj = null;
// ReSharper disable InconsistentNaming
		[DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable
		( [In] int reserved, 
			[Out, MarshalAs(UnmanagedType.Interface)] out IRunningObjectTable prot);
	
		/// <summary>
		/// Together with GetRunningObjectTable, this lets GetDTE list the monikers in the running
		/// object table and read their display names.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern int CreateBindCtx 
		( [In] int reserved,
			[Out, MarshalAs(UnmanagedType.Interface)] out IBindCtx ppbc);
// ReSharper restore InconsistentNaming
		#endregion
		public XLLContainerDesigner(): base() {}
		#region Properties
		public object DTEObj
		{
			get
			{
				return dteObj;
			}
		}
		/// <summary>
		/// Two ways of matching are tried for each running object, in table order, and the first
		/// hit wins. A moniker named "!VisualStudio.DTE..." that ends with the current process id
		/// is taken directly. A moniker whose display name ends in .sln is bound, and the Parent of
		/// that object is kept only when its MainWindow.HWnd equals the window found for this
		/// process.
		/// </summary>
		private void GetDTE()
		{
			IntPtr numFetched = IntPtr.Zero;
			IRunningObjectTable runningObjectTable;
			IEnumMoniker monikerEnumerator;
			IMoniker[] monikers = new IMoniker[1];
			IBindCtx ctx;
			string name;
			int visualStudioWindowHandle = 0;
			GetRunningObjectTable(0, out runningObjectTable);
			runningObjectTable.EnumRunning(out monikerEnumerator);
			monikerEnumerator.Reset();
			bool error = false;
			// With process id 4321, a moniker display name must end in "4321" to match the DTE
			// test below.
			string suffix = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
			try
			{
				int id = System.Diagnostics.Process.GetCurrentProcess().Id;

				// If the main window cannot be found, error is set. The first .sln entry in the
				// table is then accepted without comparing window handles.
				visualStudioWindowHandle = (int) MainWindowFinder.Find(id);
			}
			catch
			{
				error = true;
			}

			while (monikerEnumerator.Next(1, monikers, numFetched) == 0)
			{
				CreateBindCtx(0, out ctx);
				monikers[0].GetDisplayName(ctx, null, out name);

				if (name.StartsWith ("!VisualStudio.DTE") && name.EndsWith (suffix)) 
				{
					// Binding the matching moniker fills dteObj, and the search stops there.
					runningObjectTable.GetObject(monikers[0], out dteObj);
					return;
				}

				if (Path.HasExtension (name) && 
					Globals.CompareOBDELIXStrings (Path.GetExtension (name), ".sln"))
				{
					runningObjectTable.GetObject(monikers[0], out dteObj);
					// Late-bound property reads go Parent, then MainWindow, then HWnd, so no
					// compile-time automation interface is needed for the solution object.
					object mainWindow = dteObj.GetType().InvokeMember ("Parent", 
						BindingFlags.GetProperty, null, dteObj, null);
					object windowObject = mainWindow.GetType().InvokeMember ("MainWindow", 
						BindingFlags.GetProperty, null, mainWindow, null);
					int windowHandle = System.Convert.ToInt32 (windowObject.GetType().InvokeMember ("HWnd", 
						BindingFlags.GetProperty, null, windowObject, null));

					if (visualStudioWindowHandle == windowHandle || error) 
					{
						dteObj = mainWindow;
						return;
					} 

					// A solution owned by another process is dropped, so a later DTEObj check sees
					// null unless a later moniker matches.
					dteObj = null;
				}
			}
		}
		// XLLContainer Designer Verbs
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Both verbs are created once and cached; the order of the array is the order the
				// host shows them.
				if (this.verbCollection == null) 
				{
					DesignerVerb[] verbs = 
					{ 
						new DesignerVerb ("Add Excel Function Category", new EventHandler (this.OnVerbExcelFunctionCategory)), 
						new DesignerVerb ("About...", new EventHandler (this.OnVerbAbout))
					};
					this.verbCollection = new DesignerVerbCollection (verbs);
				}
				return this.verbCollection;
			}
		}
		#endregion
		#region Initialize
		// Initialize members
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			this.regMenuGroup = System.Guid.NewGuid();
			// Null when the component is not an ADXXLLAdditionalModule; the function-name check in
			// ComponentPropertyChanging reads its Container.
			this.instance = component as ObroVik.MSO.ADXXLLAdditionalModule;
			this.iComponentChangeService = (IComponentChangeService) this.GetService(typeof (IComponentChangeService));
			if (this.iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentAdding +=
					new ComponentEventHandler(this.ComponentAdding);
				this.iComponentChangeService.ComponentAdded += 
					new ComponentEventHandler(this.ComponentAdded);
				this.iComponentChangeService.ComponentChanged +=
					new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging +=
					new ComponentChangingEventHandler(this.ComponentPropertyChanging);
				this.iComponentChangeService.ComponentRemoving +=
					new ComponentEventHandler(this.ComponentRemoving);
			}
		}
		#endregion
		#region Helper methods
		/// <summary>
		/// The three ProgIDs are tried in order and the first registered one is used; if none is
		/// registered, an exception is thrown. The COM object is released right after its
		/// GetTypeName result has been read as a string.
		/// </summary>
		private string GetTypeName(int index)
		{
			// create COM object of DTTools class
			string resultValue="";
			Type dte = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
			if (dte == null)
			{
				dte = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
			}
			if (dte == null)
			{
				dte = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
			}
			if (dte == null)
			{
				throw new System.Exception("Class DTTools is not registered.");
			}
			object type = Activator.CreateInstance(dte);
			resultValue = System.Convert.ToString(type.GetType().InvokeMember("GetTypeName", 
				(BindingFlags.InvokeMethod), null, type,
				new object[] { index }));
			Marshal.ReleaseComObject(type);
			type = null;
			return resultValue;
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
		/// <summary>
		/// EnvDTE collections are 1-based, so the loop runs from 1 to Count. Parameter names are
		/// appended to list in declaration order.
		/// </summary>
		private void ProcessParameters(EnvDTE.CodeFunction memberObj, ArrayList list)
		{
			EnvDTE.CodeParameter codeParameter = null;
			EnvDTE.CodeElements codeElements = null;

			codeElements = memberObj.Parameters;
			for (int i = 1; i <= codeElements.Count; i++)
			{
				codeParameter = codeElements.Item(i) as EnvDTE.CodeParameter;
				list.Add(codeParameter.Name);
			}
		}

		/// <summary>
		/// Walks the base list of a code-model class, class and VC base kinds only, and reports
		/// whether any base resolves to baseType or a subclass of it. A base name is made into a
		/// .NET name first, for example "ObroVik::MSO::ADXXLLModule" becomes
		/// "ObroVik.MSO.ADXXLLModule". Names that do not resolve as a loaded type are followed
		/// through their own bases. Any exception during the walk makes the result false.
		/// </summary>
		private bool ProcessBases(EnvDTE.CodeClass classObj, Type baseType)
		{
			try
			{
				EnvDTE.CodeElements bases = classObj.Bases;
				EnvDTE.CodeElement baseOne;
				string name;
				Type type;

				for (int i = 1; i <= bases.Count; i++)
				{
					baseOne = bases.Item(i);
					if (baseOne.Kind == EnvDTE.vsCMElement.vsCMElementClass ||
						baseOne.Kind == EnvDTE.vsCMElement.vsCMElementVCBase)
					{
						name = baseOne.FullName;
						name = name.Replace("::", ".");
						if (name.IndexOf(".") == -1)
						{
							// A name with no dot is assumed to live in ObroVik.MSO. For example,
							// "ADXXLLModule" becomes "ObroVik.MSO.ADXXLLModule".
							name = "ObroVik.MSO." + name;
						}
						// The lookup ignores case and returns null instead of throwing when the
						// name does not resolve.
						type = Type.GetType(name, false, true);
						if (type != null)
						{
							// A base that resolves to an unrelated type does not end the search;
							// the loop goes on to the next base.
							if (!type.IsSubclassOf(baseType) && !type.Equals(baseType))
							{
								continue;
							}
							else
							{
								return true;
							}
						}
						else
						{
							// An unresolved base is usually one declared in the project's own
							// source, so its bases are checked in turn until one resolves.
							if (ProcessBases(baseOne as EnvDTE.CodeClass, baseType))
							{
								return true;
							}
						}
					}
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Only classes deriving from baseType are searched. Inside such a class, the first child
		/// named XLLContainer is scanned for public static members of function kind. With an empty
		/// functionName, every such function name is appended to fxList. Otherwise the parameters
		/// of the first function matching functionName are appended, and the scan stops.
		/// </summary>
		private void ProcessClass(EnvDTE.CodeClass _class, string functionName, ArrayList fxList, Type baseType)
		{
			if (this.ProcessBases(_class, baseType))
			{
				EnvDTE.CodeElements elements = _class.Children;
				EnvDTE.CodeElement element;
				EnvDTE.CodeElements members;
				EnvDTE.CodeElement member;
				string name;

				for (int i = 1; i <= elements.Count; i++)
				{
					element = elements.Item(i);
					name = element.Name;
					if (Globals.CompareOBDELIXStrings(name, "XLLContainer"))
					{
						members = (element as EnvDTE.CodeClass).Members;
						for (int j = 1; j <= members.Count; j++)
						{
							member = members.Item (j);
							if (member.Kind == EnvDTE.vsCMElement.vsCMElementFunction)
							{
								CodeFunction function = member as CodeFunction;
								if (function != null)
								{
									if (((function.Access == EnvDTE.vsCMAccess.vsCMAccessPublic)) && 
										(function.IsShared) && 
										(function.FunctionKind == EnvDTE.vsCMFunction.vsCMFunctionFunction))
									{
										name = member.Name;
										if (functionName == string.Empty)
										{
											fxList.Add(name);
										}
										else if (Globals.CompareOBDELIXStrings(functionName, name, false))
										{
											// Once the requested function is found, its parameter
											// names are appended and no more members are looked
											// at.
											this.ProcessParameters(member as EnvDTE.CodeFunction, fxList);
											break;
										}
									}
								}
							}
						}
						// Only the first XLLContainer child of a class is scanned; any later child
						// with that name is ignored.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Classes go to ProcessClass and nested namespaces recurse into this method; other member
		/// kinds are skipped. Results accumulate in the shared fxList.
		/// </summary>
		private void ProcessNamespace(EnvDTE.CodeNamespace _namespace, string functionName, ArrayList fxList, Type baseType)
		{
			EnvDTE.CodeElements namespaceMembers = null;
			EnvDTE.CodeElement _member = null;

			namespaceMembers = _namespace.Members;

			for (int i = 1; i <= namespaceMembers.Count; i++)
			{
				_member = namespaceMembers.Item (i);

				switch (_member.Kind)
				{
					case EnvDTE.vsCMElement.vsCMElementClass:
						this.ProcessClass(_member as EnvDTE.CodeClass, functionName, fxList, baseType);
						break;

					case EnvDTE.vsCMElement.vsCMElementNamespace:
						ProcessNamespace (_member as EnvDTE.CodeNamespace, functionName, fxList, baseType);
						break;
				}
			}
		}

		/// <summary>
		/// Depth-first walk over project items. Items with a code model have their top-level
		/// classes and namespaces processed. Items without one, such as folders, are descended into
		/// through their child ProjectItems. Everything found is appended to fxList in walk order.
		/// </summary>
		private void GetExcelFunctionNames(EnvDTE.ProjectItems rootObj, Type baseType, string functionName, ArrayList fxList)
		{
			EnvDTE.FileCodeModel fileCodeModel = null;
			EnvDTE.ProjectItem item = null;
			EnvDTE.CodeElement element = null;
			EnvDTE.CodeElements elements = null;
			EnvDTE.ProjectItems items = null;

			items = rootObj;
			for (int i = 1; i <= items.Count; i++)
			{
				item = items.Item(i);
				fileCodeModel = item.FileCodeModel;
				if (fileCodeModel != null)
				{
					elements = fileCodeModel.CodeElements;
					for (int j = 1; j <= elements.Count; j++)
					{
						element = elements.Item(j);

						switch (element.Kind)
						{
							case EnvDTE.vsCMElement.vsCMElementClass:
								this.ProcessClass(element as EnvDTE.CodeClass, functionName, fxList, baseType);
								break;

							case EnvDTE.vsCMElement.vsCMElementNamespace:
								ProcessNamespace (element as EnvDTE.CodeNamespace, functionName, fxList, baseType);
								break;
						}
					}
				}
				else
				{
					this.GetExcelFunctionNames(item.ProjectItems, baseType, functionName, fxList);
				}
			}
		}

		/// <summary>
		/// Appends, without clearing listBox, the names of all public static functions in
		/// XLLContainer classes of the first active project. Throws when no Visual Studio instance
		/// is found, and returns with the list untouched when no project is active.
		/// </summary>
		public void ScanFunctions(ListBox listBox)
		{
			EnvDTE.Project project = null;

			this.GetDTE();
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			// ActiveSolutionProjects is read late-bound, because dteObj may be the object returned
			// by either matching route in GetDTE.
			Array projects = this.DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
				BindingFlags.GetProperty, null, this.DTEObj, null) as Array;
			if (projects.Length == 0)
			{
				return;
			}

			try
			{
				ArrayList fxList = new ArrayList();

				project = projects.GetValue(0) as EnvDTE.Project;
				// BeginUpdate is paired with the EndUpdate in finally, so the list box resumes
				// drawing even if the code-model walk throws.
				listBox.BeginUpdate();
				this.GetExcelFunctionNames(project.ProjectItems, typeof (ObroVik.MSO.ADXXLLAdditionalModule), string.Empty, fxList);
				for (int i = 0; i < fxList.Count; i++)
				{
					listBox.Items.Add((string) fxList[i]);
				}
			}
			finally
			{
				listBox.EndUpdate();
			}
		}

		/// <summary>
		/// Same flow as ScanFunctions. The non-empty functionName makes ProcessClass return the
		/// parameter names of that one function instead of function names.
		/// </summary>
		public void ScanParameters(ListBox listBox, string functionName)
		{
			EnvDTE.Project project = null;

			this.GetDTE();
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			Array projects = this.DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
				BindingFlags.GetProperty, null, this.DTEObj, null) as Array;
			if (projects.Length == 0)
			{
				return;
			}

			try
			{
				ArrayList fxList = new ArrayList();

				project = projects.GetValue(0) as EnvDTE.Project;
				listBox.BeginUpdate();
				this.GetExcelFunctionNames(project.ProjectItems, typeof (ObroVik.MSO.ADXXLLAdditionalModule), functionName, fxList);
				for (int i = 0; i < fxList.Count; i++)
				{
					listBox.Items.Add((string) fxList[i]);
				}
			}
			finally
			{
				listBox.EndUpdate();
			}
		}
		#endregion Helper
		#region ComponentChanging, OnVerb
		/// <summary>
		/// Runs before a property of any component in this designer changes. An exception thrown
		/// here propagates out of the change notification and aborts the change. Only Name,
		/// FunctionName on function descriptors and ParameterName on parameter descriptors are
		/// checked.
		/// </summary>
		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			// This event is raised when a component is changing.
			if (e.Member == null)
			{
				return;
			}

			if (e.Member.Name == "Name")
			{
				// Renames are refused while the custom collection editor has an active instance.
				if (OBDELIXCustomTreeViewCollectionEditor.ActiveInstance != null)
				{
					throw new System.ApplicationException("This property can only be changed in the Properties window of Visual Studio." + 
						" Please close the designer window and choose the component in the Properties window.");
				}
				return;
			}

			if (e.Component is ObroVik.MSO.OBDELIXExcelFunctionDescriptor)
			{
				if (Globals.CompareOBDELIXStrings(e.Member.Name, "FunctionName"))
				{
					OBDELIXExcelFunctionDescriptorEditor editor = null;
					OBDELIXForCheckingPurposesConverter converter = null;
					try
					{
						string newValue = string.Empty;
						// The proposed value is taken from the property's UI editor first and from
						// its converter second. If both are empty, no check runs and the change
						// goes through.
						editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXExcelFunctionDescriptorEditor;
						converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
						if (editor != null && editor.NewValue != string.Empty)
						{
							newValue = editor.NewValue;
						}
						if (newValue == string.Empty && converter != null)
						{
							newValue = converter.NewValue;
						}
						if (newValue != string.Empty)
						{
							this.GetDTE();
							if (this.DTEObj == null)
							{
								throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
							}

							EnvDTE.Project project = null;

							Array projects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",
								BindingFlags.GetProperty, null, dteObj, null) as Array;
							if (projects.Length == 0)
							{
								return;
							}
				
							project = projects.GetValue(0) as EnvDTE.Project;

							bool isFound = false;
							ArrayList fxList = new ArrayList();
							try
							{
								// A failed code-model walk is swallowed; the list then stays empty
								// and the name below is reported as not found.
								this.GetExcelFunctionNames(project.ProjectItems, typeof (ObroVik.MSO.ADXXLLAdditionalModule), string.Empty, fxList);
							}
							catch
							{
							}

							for (int i = 0; i < fxList.Count; i++)
							{
								if (Globals.CompareOBDELIXStrings((string) fxList[i], newValue, false))
								{
									isFound = true;
									break;
								}
							}
							if (!isFound)
							{
								throw new System.ApplicationException("A function with the '" + newValue + "' name doesn't exist in the 'XLLContainer' class.");
							}

							ObroVik.MSO.OBDELIXExcelFunctionDescriptor descriptorOne;
							for (int j = 0; j < this.instance.Container.Components.Count; j++)
							{
								if (this.instance.Container.Components[j] is ObroVik.MSO.OBDELIXExcelFunctionDescriptor)
								{
									descriptorOne = this.instance.Container.Components[j] as ObroVik.MSO.OBDELIXExcelFunctionDescriptor;
									// The descriptor being edited is skipped, so assigning a
									// function name to itself again is not treated as a duplicate.
									if (!descriptorOne.Equals(e.Component) && Globals.CompareOBDELIXStrings(descriptorOne.FunctionName, newValue, false))
									{
										throw new System.ApplicationException("A function with the '" + newValue + "' name was already added to the XLLModule.");
									}
								}
							}
						}
					}
					finally 
					{
						// Both NewValue fields are cleared whatever the outcome, so a value from
						// this check is not picked up by the next property change.
						if (editor != null)
						{
							editor.NewValue = string.Empty;
						}
						if (converter != null)
						{
							converter.NewValue = string.Empty;
						}
					}
				}
				return;
			}

			if (e.Component is ObroVik.MSO.OBDELIXExcelParameterDescriptor)
			{
				if (Globals.CompareOBDELIXStrings(e.Member.Name, "ParameterName"))
				{
					OBDELIXExcelParameterDescriptorEditor editor = null;
					OBDELIXForCheckingPurposesConverter converter = null;
					try
					{
						string newValue = string.Empty;
						editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as OBDELIXExcelParameterDescriptorEditor;
						converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as OBDELIXForCheckingPurposesConverter;
						if (editor != null && editor.NewValue != string.Empty)
						{
							newValue = editor.NewValue;
						}
						if (newValue == string.Empty && converter != null)
						{
							newValue = converter.NewValue;
						}
						if (newValue != string.Empty)
						{
							this.GetDTE();
							if (this.DTEObj == null)
							{
								throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
							}

							EnvDTE.Project project = null;

							Array projects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",
								BindingFlags.GetProperty, null, dteObj, null) as Array;
							if (projects.Length == 0)
							{
								return;
							}
				
							project = projects.GetValue (0) as EnvDTE.Project;

							bool isFound = false;
							ArrayList fxList = new ArrayList();
							// The allowed names are the parameters of the owning function; if the
							// owner's FunctionName is empty, the scan returns function names
							// instead.
							string parentFunctionName = (e.Component as ObroVik.MSO.OBDELIXExcelParameterDescriptor).Collection.Owner.FunctionName;
							this.GetExcelFunctionNames(project.ProjectItems, typeof (ObroVik.MSO.ADXXLLAdditionalModule), parentFunctionName, fxList);

							for (int i = 0; i < fxList.Count; i++)
							{
								if (Globals.CompareOBDELIXStrings((string) fxList[i], newValue, false))
								{
									isFound = true;
									break;
								}
							}
							if (!isFound)
							{
								throw new System.ApplicationException("A parameter with the '" + newValue + 
									"' name doesn't exist in the '" + parentFunctionName + "' function.");
							}

							ObroVik.MSO.OBDELIXExcelParameterDescriptor descriptorOne;
							ObroVik.MSO.OBDELIXExcelFunctionDescriptor descriptor = (e.Component as ObroVik.MSO.OBDELIXExcelParameterDescriptor).Collection.Owner;

							// Every entry in the owner's ParameterDescriptors is compared, the one
							// being edited included.
							for (int i = 0; i < descriptor.ParameterDescriptors.Count; i++)
							{
								descriptorOne = descriptor.ParameterDescriptors[i];
								if (Globals.CompareOBDELIXStrings(descriptorOne.ParameterName, newValue, false))
								{
									throw new System.ApplicationException("A parameter with the '" + newValue + "' name was already added to the collection.");
								}
							}
						}
					}
					finally
					{
						if (editor != null)
						{
							editor.NewValue = string.Empty;
						}
						if (converter != null)
						{
							converter.NewValue = string.Empty;
						}
					}
				}
			}
		}
		/// <summary>
		/// Creates the category inside a designer transaction so the host records it as one unit,
		/// then selects it and sets its CategoryName from the site name. That is the same default
		/// the category designer's InitializeNewComponent applies. Nothing happens if the host or
		/// the category type is unavailable.
		/// </summary>
		protected void OnVerbExcelFunctionCategory(object sender, EventArgs e)
		{
			IDesignerHost designerHost = this.GetService(typeof (IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				Type functionType = designerHost.GetType("ObroVik.MSO.OBDELIXExcelFunctionCategory");
				if (functionType != null)
				{
					using (DesignerTransaction designerTransaction = designerHost.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXExcelFunctionCategory..."))
					{
						IComponent functionCategory = designerHost.CreateComponent(functionType);
						designerTransaction.Commit();

						ISelectionService selService = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if (selService != null)
						{
							selService.SetSelectedComponents (new IComponent[] { functionCategory });
						}
						(functionCategory as ObroVik.MSO.OBDELIXExcelFunctionCategory).CategoryName = functionCategory.Site.Name;
					}
				}
			}
		}

		protected void OnVerbAbout(object sender, EventArgs e)
		{
			About dialog = new About();

			if (dialog != null)
			{
				// The dialog is shown modally and disposed once it closes.
				dialog.Status = "Registered";
				dialog.ShowDialog();
				dialog.Dispose();
			}
		}
		#endregion ComponentChanging, OnVerb
		#region onComponentChange methods
		// Virtual methods do not do something special
		protected virtual void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
		}

		/// <summary>
		/// Like the other empty handlers here, it is subscribed in Initialize and unsubscribed in
		/// Dispose; a derived designer can override it.
		/// </summary>
		protected virtual void ComponentRemoving(object sender, ComponentEventArgs e)
		{
		}

		protected virtual void ComponentAdding(object sender, ComponentEventArgs e)
		{
		}
		
		protected virtual void ComponentAdded(object sender, ComponentEventArgs e)
		{
		}
		#endregion onComponentChange methods
		/// <summary>
		/// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				// Removal with new delegates works because delegates to the same method on the
				// same instance compare equal.
				if (this.iComponentChangeService != null)
				{
					this.iComponentChangeService.ComponentChanged -= 
						new ComponentChangedEventHandler(this.ComponentPropertyChanged);
					this.iComponentChangeService.ComponentChanging -=
						new ComponentChangingEventHandler(this.ComponentPropertyChanging);
					this.iComponentChangeService.ComponentAdding -=
						new ComponentEventHandler(this.ComponentAdding);
					this.iComponentChangeService.ComponentAdded -=
						new ComponentEventHandler(this.ComponentAdded);
					this.iComponentChangeService.ComponentRemoving -=
						new ComponentEventHandler(this.ComponentRemoving);
				}
			}
			base.Dispose(disposing);
		}
	}
}
