/*
 * Design-time support for the add-in module component. It builds the module's verb list, creates
 * typed child components inside designer transactions, and uses component-change events to keep
 * the container free of duplicates and stale references. Methods that talk to the IDE first locate
 * its automation object in the running object table through GetDTE. The project scans then walk
 * the code model of the active project and fill a list box with classes derived from a chosen
 * base. Register and Unregister depend on shared fields being filled in order: the verb sets mode,
 * primaryOutput and currentProject; DoBeforeBuild prepares loader files and reads the manifest;
 * DoAfterBuild patches the manifests, runs registration and resets the mode. A host configuration
 * dialog reads and writes the runtime version in each host program's exe.config file.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using System.Drawing.Design;
using ObroVik.MSO;
using EnvDTE;

namespace ObroVik.Design
    {
    /// <summary>
    /// Designer attached to the add-in module. ComVisible(false) keeps it out of COM type export.
    /// Initialize hooks the component-change events and Dispose unhooks them, so the two must stay
    /// symmetric when handlers are added or removed.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class AddinModuleDesigner : ComponentDocumentDesigner
        {
        /// <summary>
        /// Replaced with a new random Guid every time Initialize runs.
        /// </summary>
        private Guid regMenuGroup;
        /// <summary>
        /// The module being designed, cast in Initialize. Verb and change handlers read its
        /// container, images, modules, folder pages and supported applications, so they expect this
        /// to be non-null.
        /// </summary>
        ObroVik.MSO.OBDELIXAddinModule instance = null;
        /// <summary>
        /// Kept so that Dispose can detach the same six handlers that Initialize attached.
        /// </summary>
        IComponentChangeService iComponentChangeService = null;
        /// <summary>
        /// Built on the first read of Verbs and returned unchanged afterwards, so registry commands
        /// that appear later show up only in a new designer instance.
        /// </summary>
        DesignerVerbCollection verbCollection = null;
        /// <summary>
        /// Automation object found by GetDTE. DoAfterBuild reads it without calling GetDTE again,
        /// so it relies on the value left by the Register or Unregister verb that started the
        /// build.
        /// </summary>
        private object dteObj = null;
        /// <summary>
        /// Backing store of EditRibbonControls; only stored and returned here.
        /// </summary>
        private int editRibbonControls = 0;
        private bool locked = false;
        /// <summary>
        /// Maps a verb's text, which is a registry subkey name, to "assemblyName:typeName". Being a
        /// SortedList, it lists the extra verbs in key order, and OnVerbCommandsEx looks entries up
        /// again by the clicked verb's text.
        /// </summary>
        private SortedList commands = null;
        /// <summary>
        /// Register or Unregister while a registration build is pending. VSLangRebuild sets the COM
        /// interop flag from it, and DoAfterBuild passes it to the runner and then resets it to
        /// Unknown.
        /// </summary>
        private OBDELIXMode mode = OBDELIXMode.Unknown;
        /// <summary>
        /// Full path of the built assembly, computed before the build starts. DoBeforeBuild uses
        /// its folder for the loader files, and DoAfterBuild does its work only while this names an
        /// existing file.
        /// </summary>
        private string primaryOutput = String.Empty;
        /// <summary>
        /// Set by the Register and Unregister verbs and cleared at the end of DoBeforeBuild. As a
        /// result, only the first build-begin event after a verb prepares the loader files.
        /// </summary>
        private IVSProject currentProject = null;
        /// <summary>
        /// Project kind captured together with currentProject and handed to the registration runner
        /// after the build.
        /// </summary>
        private string currentProjectKind = String.Empty;
        /// <summary>
        /// Captured in DoBeforeBuild so that DoAfterBuild can still use it after currentProject has
        /// been cleared.
        /// </summary>
        private string currentProjectFolder = String.Empty;
        /// <summary>
        /// Active solution configuration name, also captured in DoBeforeBuild for the registration
        /// runner.
        /// </summary>
        private string currentConfigurationName = string.Empty;
        /// <summary>
        /// Public key token read from the loader manifest in DoBeforeBuild. DoAfterBuild compares
        /// it with a freshly computed token. It keeps its earlier value when no manifest is read.
        /// </summary>
        private string manifestPublicToken = String.Empty;
        /// <summary>
        /// Assembly name read from the manifest's assemblyIdentity. It is compared in DoAfterBuild
        /// and also passed to the registration runner.
        /// </summary>
        private string manifestAssemblyName = String.Empty;
        /// <summary>
        /// xllClass attribute read from the manifest. When it is non-empty, DoAfterBuild asks the
        /// runner for an xllClass value as well.
        /// </summary>
        private string manifestXllClass = string.Empty;

        /// <summary>
        /// Private set of code-model access codes. They are bit values, and ProjectOrProtected is
        /// 12, the OR of Project (4) and Protected (8), so combined kinds can be tested with
        /// bitwise AND.
        /// </summary>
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
        /// Private set of code-model element kind codes. These are plain distinct numbers rather
        /// than flags (3 is not 1 OR 2 here), so they can only be compared for equality.
        /// </summary>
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

        /// <summary>
        /// Does no setup; fields are filled in Initialize, which the designer host calls once the
        /// component has a site.
        /// </summary>
        public AddinModuleDesigner()
            {
            }

        /// <summary>
        /// Returns the cached automation object. It is refreshed only by GetDTE, so callers run
        /// GetDTE first and then test this value for null.
        /// </summary>
        public object DTEObj
            {
            get{return dteObj;}
            }

        /// <summary>
        /// Looks up the running IDE's automation object in the COM running object table and stores
        /// it in dteObj. An entry named after the IDE and ending in this process id is taken at
        /// once. Otherwise an open .sln entry is accepted only if its owning IDE window is this
        /// process's main window. On success the root object is left in dteObj.
        /// </summary>
        private void GetDTE()
            {
            int nElements;
            UCOMIRunningObjectTable UCOMIRunningObjectTable;
            UCOMIEnumMoniker UCOMIEnumnMoniker;
            UCOMIBindCtx mcbcOut;
            string strName;
            string procPID = String.Empty;
            // Main window handle of the current process; it stays 0 if the finder throws.
            int nHwnd = 0;
            // Set when MainWindowFinder throws. The first solution entry found is then accepted
            // without comparing window handles.
            bool buildMode = false;

            // The running object table holds objects registered by running programs, each under a
            // moniker whose display name is read in the loop below.
            Win32.GetRunningObjectTable(0, out UCOMIRunningObjectTable);
            UCOMIRunningObjectTable.EnumRunning(out UCOMIEnumnMoniker);
            UCOMIEnumnMoniker.Reset();

            // One-slot buffer. Next fills one moniker per call and returns 0 as long as it got
            // one, which ends the loop when the table is exhausted.
            UCOMIMoniker[] aMoniker = new UCOMIMoniker[1];
            try
                {
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                nHwnd = (int)MainWindowFinder.Find(pid);
                }
            catch
                {
                buildMode = true;
                }
            // Process id as text, matched against the end of each display name.
            procPID = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            while (UCOMIEnumnMoniker.Next(1, aMoniker, out nElements) == 0)
                {
                // A fresh bind context is made for each moniker because GetDisplayName needs one.
                Win32.CreateBindCtx(0, out mcbcOut);
                aMoniker[0].GetDisplayName(mcbcOut, null, out strName);
                // Direct match. With process id 1234, a name that starts with the IDE prefix and
                // ends in "1234" is taken and the search stops.
                if (strName.StartsWith("!VisualStudio.DTE") && strName.EndsWith(procPID))
                    {
                    UCOMIRunningObjectTable.GetObject(aMoniker[0], out dteObj);
                    return;
                    }

                // Fallback: an open solution file entry, recognised by its .sln extension, which
                // still has to be tied to this process's window.
                if (System.IO.Path.HasExtension(strName) && Globals.CompareOBDELIXStrings(System.IO.Path.GetExtension(strName), ".sln"))
                    {
                    UCOMIRunningObjectTable.GetObject(aMoniker[0], out dteObj);
                    // The solution's Parent is the automation root, and its MainWindow.HWnd shows
                    // which IDE instance owns this solution.
                    object mainWindowObj = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
                    object iVsWindowFrame = mainWindowObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, mainWindowObj, null);
                    int currentHwnd = Convert.ToInt32(iVsWindowFrame.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, iVsWindowFrame, null));
                    // Accept only the solution whose owner window is the one found for this
                    // process, unless buildMode skipped that lookup.
                    if (nHwnd == currentHwnd || buildMode)
                        {
                        // dteObj is switched from the solution object to its parent, so both
                        // branches leave the root object for callers.
                        dteObj = mainWindowObj;
                        return;
                        }
                    // A solution owned by another IDE instance is dropped and the scan continues
                    // with the next moniker.
                    dteObj = null;
                    }
                }
            }

        /// <summary>
        /// Returns true when classObj derives from baseType anywhere along its code-model base
        /// chain. Each class or C++ base entry is turned into a dotted name and resolved with
        /// Type.GetType. A resolved type is tested with IsSubclassOf or Equals. A base that does
        /// not resolve, or resolves without matching, is searched further through its own bases. An
        /// exception at any level, for example when a base is not a CodeClass and the cast gives
        /// null, makes that level return false, and the caller moves on to its next base.
        /// </summary>
        private bool ProcessBases(CodeClass classObj, System.Type baseType)
            {
            Type oType;
            string fullName;
            CodeElement oCodeElement = null;
            CodeElements codeElements = null;

            try
                {
                codeElements = classObj.Bases;
                // Automation collections are 1-based, so this loop, like the other Item loops
                // here, runs from 1 to Count inclusive.
                for (int i = 1; i <= codeElements.Count; i++)
                    {
                    oCodeElement = codeElements.Item(i);
                    // Only class bases and C++ base entries are followed; entries of any other
                    // kind in the Bases list are ignored.
                    if (oCodeElement.Kind == EnvDTE.vsCMElement.vsCMElementClass || oCodeElement.Kind == EnvDTE.vsCMElement.vsCMElementVCBase)
                        {
                        fullName = oCodeElement.FullName;
                        // C++ code-model names use "::" as separator. These are converted to "."
                        // so Type.GetType can resolve them, for example
                        // "ObroVik::MSO::OBDELIXAddinModule" becomes "ObroVik.MSO.OBDELIXAddinModule".
                        fullName = fullName.Replace("::", ".");
                        // A base name with no namespace is assumed to live in ObroVik.MSO. This
                        // lets bases written without a namespace resolve through Type.GetType.
                        if (fullName.IndexOf(".") == -1)
                            fullName = "ObroVik.MSO." + fullName;
                        // false makes an unknown name return null instead of throwing, and true
                        // makes the lookup ignore case.
                        oType = Type.GetType(fullName, false, true);
                        if (oType != null)
                            {
                            // A match on the type itself counts too, so a class whose base is
                            // exactly baseType is listed.
                            if (oType.IsSubclassOf(baseType) || oType.Equals(baseType))
                                return true;
                            else
                                if (ProcessBases(oCodeElement as CodeClass, baseType))
                                    return true;
                            }
                        else
                            if (ProcessBases(oCodeElement as CodeClass, baseType))
                            return true;
                        }
                    }
                }
            catch
                {
                }
            return false;
            }

        /// <summary>
        /// Adds at most one entry to listBox, and only for a class that passes ProcessBases. With
        /// asProgId set, the entry is the class's ProgId attribute value with its quotes removed. A
        /// class without that attribute, or any class when asProgId is false, is listed by its full
        /// name with "::" turned into ".".
        /// </summary>
        private void ProcessClass(CodeClass _class, ListBox listBox, System.Type baseType, bool asProgId)
            {
            string progId = String.Empty;
            CodeAttribute codeAttribute = null;
            CodeElements atributes = null;
            // The else further down belongs to the asProgId test, so a class that fails this base
            // check adds nothing.
            if (ProcessBases(_class, baseType))
                if (asProgId)
                    {
                    bool hasAttr = false;
                    atributes = _class.Attributes;
                    // Attributes are scanned 1-based; only the first ProgId attribute is used,
                    // because the loop breaks on it.
                    for (int j = 1; j <= atributes.Count; j++)
                        {
                        codeAttribute = atributes.Item(j) as CodeAttribute;
                        // Attribute names are normalised from C++ "::" form before comparing them
                        // with the fully qualified attribute type name.
                        if (Globals.CompareOBDELIXStrings(codeAttribute.FullName.Replace("::", "."), "System.Runtime.InteropServices.ProgIdAttribute"))
                            {
                            hasAttr = true;
                            // Value is the attribute argument as written in source, so an argument
                            // written as "\"My.Page\"" is listed as My.Page after the quote
                            // removal below.
                            progId = codeAttribute.Value;
                            progId = progId.Replace("\"", String.Empty);
                            listBox.Items.Add(progId);
                            break;
                            }
                        }
                    // No ProgId attribute was found, so the class name stands in for it.
                    if (!hasAttr)
                        {
                        string fileName = _class.FullName;
                        listBox.Items.Add(fileName.Replace("::", "."));
                        }
                    }
                else
                    {
                    string fileName = _class.FullName;
                    listBox.Items.Add(fileName.Replace("::", "."));
                    }
            }

        /// <summary>
        /// Walks a namespace's members, sending classes to ProcessClass and recursing into nested
        /// namespaces, so classes at any namespace depth are reached. Classes declared inside other
        /// classes are not reached, because the walk never enters class members.
        /// </summary>
        private void ProcessNamespace(CodeNamespace _namespace, ListBox listBox, System.Type baseType, bool asProgId)
            {
            CodeElements codeElements = null;
            CodeElement codeElement = null;
            codeElements = _namespace.Members;
            for (int i = 1; i <= codeElements.Count; i++)
                {
                codeElement = codeElements.Item(i);
                switch (codeElement.Kind)
                    {
                    case EnvDTE.vsCMElement.vsCMElementClass:
                        ProcessClass(codeElement as CodeClass, listBox, baseType, asProgId);
                        break;

                    case EnvDTE.vsCMElement.vsCMElementNamespace:
                        ProcessNamespace(codeElement as CodeNamespace, listBox, baseType, asProgId);
                        break;
                    }
                }
            }

        /// <summary>
        /// Recursive walk over a project item tree. An item that has a file code model is treated
        /// as a source file, and its top-level classes and namespaces are processed. An item
        /// without one, such as a folder, is descended into through its child items. The children
        /// of an item that does have a code model are not visited.
        /// </summary>
        private void ProcessItems(EnvDTE.ProjectItems rootObj, ListBox listBox, System.Type baseType, bool asProgId)
            {
            int i, j;
            FileCodeModel fileCodeModel = null;
            ProjectItem projectItem = null;
            CodeElement codeElement = null;
            CodeElements codeElements = null;
            ProjectItems Items = null;

            Items = rootObj;

            for (i = 1; i <= Items.Count; i++)
                {
                projectItem = Items.Item(i);
                fileCodeModel = projectItem.FileCodeModel;
                // FileCodeModel is null for items the code model cannot parse, and the else branch
                // uses this to step into folders.
                if (fileCodeModel != null)
                    {
                    codeElements = fileCodeModel.CodeElements;
                    for (j = 1; j <= codeElements.Count; j++)
                        {
                        codeElement = codeElements.Item(j);
                        switch (codeElement.Kind)
                            {
                            case EnvDTE.vsCMElement.vsCMElementClass:
                                ProcessClass(codeElement as CodeClass, listBox, baseType, asProgId);
                                break;

                            case EnvDTE.vsCMElement.vsCMElementNamespace:
                                ProcessNamespace(codeElement as CodeNamespace, listBox, baseType, asProgId);
                                break;
                            }
                        }
                    }
                else
                    {
                    ProcessItems(projectItem.ProjectItems, listBox, baseType, asProgId);
                    }
                }
            }

        private void FindRGSFiles(EnvDTE.Project rootObj, ListBox listBox)
            {
            int i;
            ProjectItem projectItem = null;
            ProjectItems items = null;
            items = rootObj.ProjectItems;
            for (i = 1; i <= items.Count; i++)
                {
                projectItem = items.Item(i);
                }
            }

        /// <summary>
        /// Passes to FindRGSFiles each solution project whose name contains the active project's
        /// name and also contains "Shim" after its first character. With active project "MyAddin",
        /// "MyAddinShim" qualifies because "Shim" is at index 7, but "ShimMyAddin" does not because
        /// it is at index 0. Throws ApplicationException when no IDE object is found, and returns
        /// without touching the list when no project is active.
        /// </summary>
        public void ScanShimProjects(ListBox listBox)
            {
            string projName;
            EnvDTE.Project project = null;
            EnvDTE.Project activeProject = null;
            Projects projects = null;
            Solution solution = null;

            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            // ActiveSolutionProjects is read late-bound, and its first element is taken as the
            // active project here and in the other scans.
            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;

            try
                {
                // BeginUpdate is paired with the EndUpdate in finally, so the list box repaints
                // again even if the walk throws.
                listBox.BeginUpdate();

                // Only the name is needed from the active project; the loop below compares it with
                // each solution project.
                activeProject = activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                string projectName = activeProject.Name;
                solution = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as EnvDTE.Solution;
                projects = solution.Projects;
                for (int i = 1 ; i <= projects.Count; i ++)
                    {
                    project = projects.Item(i);
                    projName = project.Name;
                    if (Globals.IndexOfOBDELIXString(projName, projectName) >= 0 &&
                        Globals.IndexOfOBDELIXString(projName, "Shim") > 0)
                        FindRGSFiles(project, listBox);
                    }
                }
            finally
                {
                listBox.EndUpdate();
                }
            }

        /// <summary>
        /// Fills listBox with the full names of classes in the active project that derive from
        /// OBDELIXAddinAdditionalModule. ProgIds are not used for this list because asProgId is
        /// fixed to false. Throws when no IDE object is found and returns when no project is
        /// active.
        /// </summary>
        public void ScanAdditionalModules(ListBox listBox)
            {
            EnvDTE.Project activeProject = null;
            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;
            try
                {
                activeProject = activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                listBox.BeginUpdate();
                // The walk starts at the project's top-level items and descends into folders
                // through ProcessItems.
                ProcessItems(activeProject.ProjectItems, listBox, typeof(ObroVik.MSO.OBDELIXAddinAdditionalModule), false);
                }
            finally
                {
                listBox.EndUpdate();
                }
            }
        
        /// <summary>
        /// Same walk for classes derived from OBDELIXOlPropertyPage. asProgId chooses between
        /// ProgId attribute values and full names, as described in ProcessClass.
        /// </summary>
        public void ScanOlPropertyPages(ListBox listBox, bool asProgId)
            {
            EnvDTE.Project activeProject = null;
            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;
            try
                {
                activeProject = activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                listBox.BeginUpdate();
                ProcessItems(activeProject.ProjectItems, listBox, typeof(ObroVik.MSO.OBDELIXOlPropertyPage), asProgId);
                }
            finally
                {
                listBox.EndUpdate();
                }
            }

        /// <summary>
        /// Same walk with UserControl as the base type, so any class in the active project whose
        /// base chain reaches UserControl is listed.
        /// </summary>
        public void ScanTaskPanes(ListBox listBox, bool asProgId)
            {
            EnvDTE.Project activeProject = null;

            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;
            try
                {
                activeProject = activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                listBox.BeginUpdate();
                ProcessItems(activeProject.ProjectItems, listBox, typeof(System.Windows.Forms.UserControl), asProgId);
                }
            finally
                {
                listBox.EndUpdate();
                }
            }

        /// <summary>
        /// Returns the first active solution project as a raw automation object, or null when none
        /// is active. Throws ApplicationException when no IDE object is found.
        /// </summary>
        public object GetActiveProject()
            {
            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return null;

            return activeSolutionProjects.GetValue(0);
            }

        /// <summary>
        /// Builds the designer verb list once and caches it. In the full or express IDE, extra
        /// command verbs are first read from the registry into commands. Express editions also get
        /// Register and Unregister at the front. The fixed verbs follow, then the registry
        /// commands, and the three tail verbs always occupy the last slots.
        /// </summary>
        public override DesignerVerbCollection Verbs
            {
            get{
                if (verbCollection == null)
                {
                    // 17 fixed verbs: the 14 "Add ..." verbs placed from offset onward, plus the
                    // three tail verbs placed at the end of the array.
                    int length = 17;
                    int offset = 0;

                    commands = new SortedList();
                    string title;
                    // Registry commands are loaded only when the hosting process's main module
                    // name contains one of the three IDE names below.
                    string modName = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
                    if (Globals.IndexOfOBDELIXString(modName, "DEVENV") >= 0 ||
                        Globals.IndexOfOBDELIXString(modName, "VCSEXPRESS") >= 0 ||
                        Globals.IndexOfOBDELIXString(modName, "VBEXPRESS") >= 0)
                        {
                        try
                            {
                            // Each product subkey under this key may hold a "VS2003 Commands"
                            // subkey. Its default value names an assembly, and each of its own
                            // subkeys is one command with a type name as its default value.
                            string	COMMANDS_REGKEY = @"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\Plugins";
                            string commandsName;
                            string fileToExec;
                            // Each registry wrapper is disposed by its using block; a missing key
                            // shows up as a null CurrentKey and is skipped, not treated as an
                            // error.
                            using(OBDELIXRegistry key =  OBDELIXRegistry.LocalMachine.OpenKey(COMMANDS_REGKEY, false))
                                {
                                if(key.CurrentKey != null)
                                    {
                                    string[] subKeys = key.CurrentKey.GetSubKeyNames();
                                    for (int i = 0; i < subKeys.Length; i++)
                                        {
                                        using(OBDELIXRegistry currKey = OBDELIXRegistry.OpenSubKey(key, subKeys[i], false))
                                            {
                                            if(currKey.CurrentKey != null)
                                                {
                                                using(OBDELIXRegistry mainKey = OBDELIXRegistry.OpenSubKey(currKey, "VS2003 Commands", false))
                                                    {
                                                    if(mainKey.CurrentKey != null)
                                                        {
                                                        // Default value of the commands key, later split off
                                                        // and passed to Assembly.Load in OnVerbCommandsEx.
                                                        fileToExec = (string)mainKey.CurrentKey.GetValue(string.Empty, string.Empty);
                                                        string[] commandSubKeys = mainKey.CurrentKey.GetSubKeyNames();
                                                        for(int j = 0; j < commandSubKeys.Length; j++)
                                                            {
                                                            using(OBDELIXRegistry commandsKey =  OBDELIXRegistry.OpenSubKey(mainKey, commandSubKeys[j], false))
                                                                {
                                                                if(commandsKey.CurrentKey != null) 
                                                                    {
                                                                    title = (string)commandsKey.CurrentKey.GetValue("", string.Empty);
                                                                    // Commands with an empty default value are skipped.
                                                                    // A later subkey with the same name overwrites an
                                                                    // earlier one in the sorted list.
                                                                    if (title != string.Empty)
                                                                        commands[commandSubKeys[j]] = fileToExec + ":" + title;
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
                        catch{}
                        }
                    // Express editions get two extra verbs, Register and Unregister, at the front,
                    // and offset shifts every other index by 2.
                    if (Globals.IndexOfOBDELIXString(modName, "VCSEXPRESS") >= 0 ||
                        Globals.IndexOfOBDELIXString(modName, "VBEXPRESS") >= 0)
                        offset = 2;
                    // Worked size: an express IDE with 3 registry commands gives 17 + 3 + 2 = 22
                    // slots. The fixed verbs sit at 2..15, the commands at 16..18 and the tail
                    // verbs at 19..21. With no commands and no offset there are 17 slots, 0..13
                    // and 14..16.
                    DesignerVerb[] verbs = new DesignerVerb[length + commands.GetKeyList().Count + offset];
                    if (offset > 0)
                        {
                        verbs[0] = new DesignerVerb("Register OBDELIX Project", new EventHandler(this.OnVerbRegister));
                        verbs[1] = new DesignerVerb("Unregister OBDELIX Project", new EventHandler(this.OnVerbUnregister));
                        }
                    // The 14 fixed verbs use indexes offset+0 to offset+13, and their handlers
                    // create the matching components below.
                    verbs[offset + 0] = new DesignerVerb("Add CommandBar", new EventHandler(this.OnVerbAddCommandBar));
                    verbs[offset + 1] = new DesignerVerb("Add Main Menu", new EventHandler(this.OnVerbAddMainMenu));
                    verbs[offset + 2] = new DesignerVerb("Add Context Menu", new EventHandler(this.OnVerbAddContextMenu));
                    verbs[offset + 3] = new DesignerVerb("Add Explorer CommandBar", new EventHandler(this.OnVerbAddOlExplorerCommandBar));
                    verbs[offset + 4] = new DesignerVerb("Add Explorer Main Menu", new EventHandler(this.OnVerbAddOlExplorerMainMenu));
                    verbs[offset + 5] = new DesignerVerb("Add Inspector CommandBar", new EventHandler(this.OnVerbAddOlInspectorCommandBar));
                    verbs[offset + 6] = new DesignerVerb("Add Inspector Main Menu", new EventHandler(this.OnVerbAddOlInspectorMainMenu));
                    verbs[offset + 7] = new DesignerVerb("Add Built-in Control Connector", new EventHandler(this.OnVerbAddBuiltInControl));
                    verbs[offset + 8] = new DesignerVerb("Add Keyboard Shortcut", new EventHandler(this.OnVerbAddShortcut));
                    verbs[offset + 9] = new DesignerVerb("Add Outlook Bar Shortcut Manager", new EventHandler(this.OnVerbAddOlShortcut));
                    verbs[offset + 10] = new DesignerVerb("Add Ribbon Tab", new EventHandler(this.OnVerbAddRibbonTab));
                    verbs[offset + 11] = new DesignerVerb("Add Ribbon Command", new EventHandler(this.OnVerbAddRibbonCommand));
                    verbs[offset + 12] = new DesignerVerb("Add Ribbon Quick Access Toolbar", new EventHandler(this.OnVerbAddRibbonQAT));
                    verbs[offset + 13] = new DesignerVerb("Add Ribbon Office Menu", new EventHandler(this.OnVerbAddRibbonOfficeMenu));
                    // Extra commands fill the slots between the fixed verbs and the tail. They all
                    // share OnVerbCommandsEx, which tells them apart by the verb text.
                    for (int k = 0; k < commands.GetKeyList().Count; k++)
                        {
                        verbs[offset + 14 + k] = new DesignerVerb((string)commands.GetKeyList()[k], new EventHandler(this.OnVerbCommandsEx));
                        }
                    // The tail verbs are indexed from the end of the array, so their position does
                    // not depend on how many commands were found.
                    verbs[verbs.Length - 3] = new DesignerVerb("Add Events", new EventHandler(this.OnVerbAddEvents));
                    verbs[verbs.Length - 2] = new DesignerVerb("Host configuration", new EventHandler(this.OnVerbHostConfig));
                    verbs[verbs.Length - 1] =  new DesignerVerb("About...",  new  EventHandler(this.OnVerbAbout));
                    verbCollection = new DesignerVerbCollection(verbs);
                }
                return verbCollection;
                }
            }

        /// <summary>
        /// Adds an F1 help keyword to the help context and opens help for it. The help service
        /// comes from the component's site, so the component must be sited.
        /// </summary>
        void addKeyword(object sender, EventArgs e) 
            {
            IHelpService helpService = (IHelpService)((IServiceProvider)Component.Site).GetService(typeof(IHelpService));
            helpService.AddContextAttribute("keyword", "IHelpService interface", HelpKeywordType.F1Keyword);
            helpService.ShowHelpFromKeyword("IHelpService interface");
            }

        /// <summary>
        /// Removes the keyword context attribute that addKeyword added, using the same keyword
        /// text.
        /// </summary>
        void removeKeyword(object sender, EventArgs e) 
            {
            IHelpService helpService = (IHelpService)((IServiceProvider)Component.Site).GetService(typeof(IHelpService));
            helpService.RemoveContextAttribute("keyword", "IHelpService interface");
            }

        /// <summary>
        /// base.Initialize runs first, so the designer is tied to the component's site before
        /// GetService is called. instance stays null if the component is not an OBDELIXAddinModule.
        /// The six change events are hooked only when the service exists, and Dispose undoes
        /// exactly these subscriptions.
        /// </summary>
        public override void Initialize(IComponent component)
            {
            base.Initialize(component);
            
            regMenuGroup = Guid.NewGuid();
            instance = component as OBDELIXAddinModule;

            iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            if (iComponentChangeService != null) 
                {
                iComponentChangeService.ComponentAdding += new ComponentEventHandler(this.ComponentAdding);
                iComponentChangeService.ComponentAdded += new ComponentEventHandler(this.ComponentAdded);
                iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(this.ComponentPropertyChanged);
                iComponentChangeService.ComponentChanging += new ComponentChangingEventHandler(this.ComponentPropertyChanging);
                iComponentChangeService.ComponentRemoving +=  new ComponentEventHandler(this.ComponentRemoving);
                iComponentChangeService.ComponentRemoved += new ComponentEventHandler(this.ComponentRemoved);
                }
            }

        /// <summary>
        /// Asks an external COM helper for the component type name used by several Add verbs. The
        /// helper is looked up under three ProgIds in order, and the first one registered is used.
        /// If none is registered, an Exception is thrown and the calling verb fails. Each call
        /// creates a new helper instance, calls its GetTypeName late-bound with the index, and
        /// releases the COM object right away.
        /// </summary>
        private string GetTypeName(int index)
            {
            string type = "";
            System.Type dtType = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
            if (dtType == null)
                dtType = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
            if (dtType == null)
                dtType = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
            if (dtType == null)
                throw new Exception("Class DTTools is not registered.");
            object obj = Activator.CreateInstance(dtType);
            // Convert.ToString maps a null result from the late-bound call to an empty string.
            type = Convert.ToString(obj.GetType().InvokeMember("GetTypeName", BindingFlags.InvokeMethod, null, obj, new object[]{index}));
            // The COM object is released as soon as its single answer has been read.
            Marshal.ReleaseComObject(obj);
            obj = null;
            return type;
            }

        /// <summary>
        /// Creates a command bar whose type name comes from GetTypeName(1), inside one designer
        /// transaction, so creation and naming form a single undo step; the new component is then
        /// selected. Nothing happens when the host service is missing or the type name does not
        /// resolve in the host.
        /// </summary>
        protected void OnVerbAddCommandBar(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType(GetTypeName(1));
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXCommandBar..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        // The new command bar's CommandBarName is set to its site name, for
                        // example "obdelixCommandBar1". This is applied only when the component
                        // exposes a string property of that name.
                        PropertyDescriptor propery = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propery != null && propery.PropertyType == typeof(string))
                            {
                            propery.SetValue(component, component.Site.Name);
                            }

                        // Commits and disposes of ObroVik.MSO.OBDELIXCommandBar
						transaction.Commit();
						// Selection is set after Commit, so the Properties window shows the
						// finished component.
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Creates a main-menu component by fixed type name with the same create, commit and select
        /// steps, and sets no extra properties.
        /// </summary>
        protected void OnVerbAddMainMenu(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXMainMenu");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXMainMenu..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);

                        // Commits and disposes of ObroVik.MSO.OBDELIXMainMenu
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }
		
        /// <summary>
        /// Creates a context-menu component by fixed type name; nothing happens if the host cannot
        /// resolve the type.
        /// </summary>
        protected void OnVerbAddContextMenu(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXContextMenu");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXContextMenu..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        // Commits and disposes of OBDELIXContextMenu
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Like OnVerbAddCommandBar, with the type taken from GetTypeName(2). It also sets
        /// Temporary to true when the component has a bool Temporary property. Both property writes
        /// go through descriptors, so each one is skipped, not failed, when the property is missing
        /// or has another type.
        /// </summary>
        protected void OnVerbAddOlExplorerCommandBar(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType(GetTypeName(2));
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerCommandBar..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        PropertyDescriptor propery = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propery != null && propery.PropertyType == typeof(string))
                            {
                            propery.SetValue(component, component.Site.Name);
                            }

                        // Temporary is written inside the same transaction as the creation, so
                        // undo removes the component together with this setting.
                        propery = TypeDescriptor.GetProperties(component)["Temporary"];
                        if (propery != null && propery.PropertyType == typeof(bool))
                            {
                            propery.SetValue(component, true);
                            }

                        // Commits and disposes of ObroVik.MSO.OBDELIXOlExplorerCommandBar
                        transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Creates the explorer main-menu component by fixed type name and sets Temporary to true
        /// when it has a bool property of that name.
        /// </summary>
        protected void OnVerbAddOlExplorerMainMenu(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXOlExplorerMainMenu");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlExplorerMainMenu..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        PropertyDescriptor propery = TypeDescriptor.GetProperties(component)["Temporary"];
                        if (propery != null && propery.PropertyType == typeof(bool))
                            {
                            propery.SetValue(component, true);
                            }

                        // Commits and disposes of ObroVik.MSO.OBDELIXOlExplorerMainMenu
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Same steps as the explorer command bar, with the type taken from GetTypeName(3):
        /// CommandBarName becomes the site name and Temporary is set to true.
        /// </summary>
        protected void OnVerbAddOlInspectorCommandBar(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType(GetTypeName(3));
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorCommandBar..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        PropertyDescriptor propery = TypeDescriptor.GetProperties(component)["CommandBarName"];
						if (propery != null && propery.PropertyType == typeof(string))
                            {
                            propery.SetValue(component, component.Site.Name);
                            }

                        propery = TypeDescriptor.GetProperties(component)["Temporary"];
                        if (propery != null && propery.PropertyType == typeof(bool))
                            {
                            propery.SetValue(component, true);
                            }

                        // Commits and disposes of ObroVik.MSO.OBDELIXOlInspectorCommandBar
                        transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Creates the inspector main-menu component by fixed type name and sets Temporary to true
        /// when present, before commit.
        /// </summary>
        protected void OnVerbAddOlInspectorMainMenu(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXOlInspectorMainMenu");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlInspectorMainMenu..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);
                        PropertyDescriptor propery = TypeDescriptor.GetProperties(component)["Temporary"];
                        if (propery != null && propery.PropertyType == typeof(bool))
                            {
                            propery.SetValue(component, true);
                            }

                        // Commits and disposes of ObroVik.MSO.OBDELIXOlInspectorMainMenu
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

		
        /// <summary>
        /// Creates the built-in control connector whose type name comes from GetTypeName(4), then
        /// selects it.
        /// </summary>
        protected void OnVerbAddBuiltInControl(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType(GetTypeName(4));
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXBuiltInControl..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);

                        // Commits and disposes of OBDELIXBuiltInControl
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }
        
        /// <summary>
        /// Creates the keyboard shortcut component whose type name comes from GetTypeName(18), in
        /// its own transaction.
        /// </summary>
        protected void OnVerbAddShortcut(object sender, System.EventArgs e)
            {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host != null)
                {
                Type typeOfComponent = host.GetType(GetTypeName(18));
				
                if (typeOfComponent != null)
                    {
                    using (DesignerTransaction transaction = 
                               host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXKeyboardShortcut..."))
                        {
                        IComponent component = host.CreateComponent(typeOfComponent);

                        transaction.Commit();
                        ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                        if( srv != null )
                            {
                            srv.SetSelectedComponents( new IComponent[]{ component });
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Creates the shortcut manager component whose type name comes from GetTypeName(19), in
        /// its own transaction.
        /// </summary>
        protected void OnVerbAddOlShortcut(object sender, System.EventArgs e)
            {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host != null)
                {
                Type typeOfComponent = host.GetType(GetTypeName(19));
				
                if (typeOfComponent != null)
                    {
                    using (DesignerTransaction transaction = 
                               host.CreateTransaction("Creating new ObroVik.MSO.OBDELIXOlBarShortcutManager..."))
                        {
                        IComponent component = host.CreateComponent(typeOfComponent);

                        transaction.Commit();
                        ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                        if( srv != null )
                            {
                            srv.SetSelectedComponents( new IComponent[]{ component });
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Gives a new ribbon component defaults that match the module. Ribbons is narrowed to the
        /// host applications the module supports, and Caption is set to name. Both writes go
        /// through property descriptors, so each is skipped when the component has no such
        /// property.
        /// </summary>
        private void SetRibbonDefault(ObroVik.MSO.IADXRibbonComponent ribbonControl, string name)
            {
            OBDELIXOfficeHostApp supportedApps = instance.SupportedApps;
            PropertyDescriptor propery = TypeDescriptor.GetProperties(ribbonControl)["Ribbons"];
            if (propery != null)
                {
                // A module that supports no hosts gives the control no ribbons at all.
                if (supportedApps == OBDELIXOfficeHostApp.ohaNone)
		    propery.SetValue(ribbonControl, OBDELIXRibbons.ohrNone);
                else
                    {
                    // Starts from the control's current Ribbons and clears the bit of each
                    // unsupported host. With SupportedApps set to Excel and Word, the PowerPoint,
                    // Outlook explorer and Internet Explorer bits are cleared and Excel and Word
                    // stay. Ribbon bits other than these five are never cleared here.
                    OBDELIXRibbons value = ribbonControl.Ribbons;
                    if ((supportedApps & OBDELIXOfficeHostApp.ohaExcel) == 0)
                        value &= ~OBDELIXRibbons.ohrExcel;
                    if ((supportedApps & OBDELIXOfficeHostApp.ohaInternetExplorer) == 0)
                        value &= ~OBDELIXRibbons.ohrInternetExplorer;
                    if ((supportedApps & OBDELIXOfficeHostApp.ohaOutlook) == 0)
                        value &= ~OBDELIXRibbons.ohrOutlookExplorer;
                    if ((supportedApps & OBDELIXOfficeHostApp.ohaPowerPoint) == 0)
                        value &= ~OBDELIXRibbons.ohrPowerPoint;
                    if ((supportedApps & OBDELIXOfficeHostApp.ohaWord) == 0)
                        value &= ~OBDELIXRibbons.ohrWord;
                    // Written through the descriptor so the designer's change service sees the new
                    // value.
                    propery.SetValue(ribbonControl, value);
                    }
                }
            // Caption is set whatever the outcome of the Ribbons step above.
            propery = TypeDescriptor.GetProperties(ribbonControl)["Caption"];
            if (propery != null)
                {
                propery.SetValue(ribbonControl, name);
                }
            }

        /// <summary>
        /// Creates a ribbon tab inside a transaction that is cancelled and the exception rethrown
        /// if creation or commit fails. Selection and ribbon defaults are applied afterwards,
        /// outside the transaction.
        /// </summary>
        protected void OnVerbAddRibbonTab(object sender, System.EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXRibbonTab");
				
				// When the type does not resolve, nothing is created and no error is shown.
				if (typeOfComponent != null)
                    {
                    IComponent component = null;
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonTab..."))
                        {
						try
                            {
                            component = host.CreateComponent(typeOfComponent);

                            transaction.Commit();
                            }
                        catch(Exception ex)
                            {
                            // Cancel rolls back the partly created component before the exception
                            // leaves this handler.
                            transaction.Cancel();
                            throw ex;
                            }
                        }
                    {
                    ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                    if( srv != null )
                        {
                        srv.SetSelectedComponents( new IComponent[]{ component });
                        }
                    // Ribbons and Caption are set after the transaction has closed, so they are
                    // recorded as separate changes from the creation.
                    SetRibbonDefault(component as ObroVik.MSO.IADXRibbonComponent, component.Site.Name);
                    }
                    }
				}
            }

        /// <summary>
        /// Creates a ribbon command in its own transaction, selects it, and then applies the
        /// module's ribbon defaults with its site name as caption.
        /// </summary>
        protected void OnVerbAddRibbonCommand(object sender, System.EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXRibbonCommand");
				
				if (typeOfComponent != null)
                    {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonCommand..."))
                        {
                        IComponent component = host.CreateComponent(typeOfComponent);

                        transaction.Commit();
                        ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                        if( srv != null )
                            {
                            srv.SetSelectedComponents( new IComponent[]{ component });
                            }
                        SetRibbonDefault(component as ObroVik.MSO.IADXRibbonComponent, component.Site.Name);
                        }
                    }
				}
            }

        /// <summary>
        /// Creates the quick access toolbar. ComponentAdding allows only one component with xmlType
        /// "qat", so a second attempt makes CreateComponent throw out of this handler.
        /// </summary>
        protected void OnVerbAddRibbonQAT(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar");
				
				if (typeOfComponent != null)
                    {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar..."))
                        {
                        IComponent component = host.CreateComponent(typeOfComponent);

                        transaction.Commit();
                        ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                        if( srv != null )
                            {
                            srv.SetSelectedComponents( new IComponent[]{ component });
                            }
                        // Defaults are applied after Commit, using the site name the host gave the
                        // new component.
                        SetRibbonDefault(component as ObroVik.MSO.IADXRibbonComponent, component.Site.Name);
                        }
                    }
				}
            }
		
        /// <summary>
        /// Creates the office menu. As with the toolbar, ComponentAdding rejects a second component
        /// whose xmlType is "officeMenu".
        /// </summary>
        protected void OnVerbAddRibbonOfficeMenu(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.OBDELIXRibbonOfficeMenu");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating a new ObroVik.MSO.OBDELIXRibbonOfficeMenu..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);

                        // Commits and disposes of OBDELIXRibbonOfficeMenu
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						SetRibbonDefault(component as ObroVik.MSO.IADXRibbonComponent, component.Site.Name);
						}
					}
				}
            }

        /// <summary>
        /// Creates the MAPI manager component by fixed type name with the same create, commit and
        /// select steps.
        /// </summary>
        protected void OnVerbAddMAPIManager(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
				Type typeOfComponent = host.GetType("ObroVik.MSO.ADXMAPIManager");
				
				if (typeOfComponent != null)
					{
					using (DesignerTransaction transaction = 
						host.CreateTransaction("Creating a new ObroVik.MSO.ADXMAPIManager..."))
						{
						IComponent component = host.CreateComponent(typeOfComponent);

                        // Commits and disposes of ADXMAPIManager
						transaction.Commit();
						ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
						if( srv != null )
							{
							srv.SetSelectedComponents( new IComponent[]{ component });
							}
						}
					}
				}
            }

        /// <summary>
        /// Shows a checklist of host event components and makes the container match it: each
        /// checked host without a component gets one, and each unchecked host with a component
        /// loses it. Existing components are matched to list items by their ClassName.
        /// </summary>
        private void OnVerbAddEvents(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
				{
                ObroVik.Design.OBDELIXEventsForm frm = new ObroVik.Design.OBDELIXEventsForm();
                
                // The item texts are the keys that tie the list both to existing components
                // (through ClassName) and to the switch below, so all three must use the same
                // spelling.
                frm.ChkBox.Items.Add("Microsoft Outlook Events", false);
                frm.ChkBox.Items.Add("Microsoft Word Events", false);
                frm.ChkBox.Items.Add("Microsoft Excel Events", false);
                frm.ChkBox.Items.Add("Microsoft Project Events", false);
                frm.ChkBox.Items.Add("Microsoft PowerPoint Events", false);
                frm.ChkBox.Items.Add("Microsoft Visio Events", false);
                frm.ChkBox.Items.Add("Microsoft MapPoint Events", false);
                frm.ChkBox.Items.Add("Microsoft Publisher Events", false);
                frm.ChkBox.Items.Add("Microsoft FrontPage Events", false);
                frm.ChkBox.Items.Add("Microsoft Access Events", false);
                frm.ChkBox.Items.Add("Microsoft InfoPath Events", false);
                
                // Maps ClassName to the existing events component, so unchecked items can be found
                // and destroyed.
                SortedList eventList = new SortedList();
                int pos;
                foreach (Component item in instance.Container.Components)
                    {
                    if (item is ObroVik.MSO.OBDELIXBaseAppEvents)
                        {
                        eventList[(item as ObroVik.MSO.OBDELIXBaseAppEvents).ClassName] = item;
                        // A component whose ClassName matches no list text stays unchecked and is
                        // never removed by this dialog.
                        pos = frm.ChkBox.Items.IndexOf((item as ObroVik.MSO.OBDELIXBaseAppEvents).ClassName);
                        if (pos != -1)
                            frm.ChkBox.SetItemChecked(pos, true);
                        }
                    }
                // On Cancel nothing is added or removed.
                if (frm.ShowDialog() == DialogResult.OK)
                    {
                    for (int i = 0; i < frm.ChkBox.Items.Count; i++)
                        {
                        if (!frm.ChkBox.GetItemChecked(i))
                            {// не отмечен
                            // Unchecked items are destroyed only if a component for them exists.
                            // Each removal is its own transaction, so each can be undone on its
                            // own.
                            if (eventList[frm.ChkBox.Items[i].ToString()] != null)
                                {
                                using (DesignerTransaction transaction = host.CreateTransaction 
                                    ("Removing " + frm.ChkBox.Items[i].ToString() + "..."))
                                    {
                                    host.DestroyComponent(eventList[frm.ChkBox.Items[i].ToString()] as Component);
                                    // Commits and disposes of set component
                                    transaction.Commit();
                                    }
                                }
                            }
                        else
                            {// отмеченный
                            // Checked items are created only when none exists yet, which also
                            // keeps ComponentAdding from rejecting a duplicate ClassName.
                            if (eventList[frm.ChkBox.Items[i].ToString()] == null)
                                {
                                Type type = null;
                                string friendlyName = string.Empty;
                                switch(frm.ChkBox.Items[i].ToString())
                                    {
                                    case "Microsoft Outlook Events":
                                        type = typeof(ObroVik.MSO.OBDELIXOutlookAppEvents);
                                        friendlyName = "obdelixOutlookEvents";
                                        break;
                                    case "Microsoft Word Events":
                                        type = typeof(ObroVik.MSO.OBDELIXWordAppEvents);
                                        friendlyName = "obdelixWordEvents";
                                        break;
                                    case "Microsoft Excel Events":
                                        type = typeof(ObroVik.MSO.OBDELIXExcelAppEvents);
                                        friendlyName = "obdelixExcelEvents";
                                        break;
                                    case "Microsoft Project Events":
                                        type = typeof(ObroVik.MSO.OBDELIXProjectAppEvents);
                                        friendlyName = "obdelixProjectEvents";
                                        break;
                                    case "Microsoft PowerPoint Events":
                                        type = typeof(ObroVik.MSO.OBDELIXPowerPointAppEvents);
                                        friendlyName = "obdelixPowerPointEvents";
                                        break;
                                    case "Microsoft Visio Events":
                                        type = typeof(ObroVik.MSO.OBDELIXVisioAppEvents);
                                        friendlyName = "obdelixVisioEvents";
                                        break;
                                    case "Microsoft MapPoint Events":
                                        type = typeof(ObroVik.MSO.OBDELIXMapPointAppEvents);
                                        friendlyName = "obdelixMapPointEvents";
                                        break;
                                    case "Microsoft Publisher Events":
                                        type = typeof(ObroVik.MSO.OBDELIXPublisherAppEvents);
                                        friendlyName = "obdelixPublisherEvents";
                                        break;
                                    case "Microsoft FrontPage Events":
                                        type = typeof(ObroVik.MSO.OBDELIXFrontPageAppEvents);
                                        friendlyName = "obdelixFrontPageEvents";
                                        break;
                                    case "Microsoft Access Events":
                                        type = typeof(ObroVik.MSO.OBDELIXAccessAppEvents);
                                        friendlyName = "obdelixAccessEvents";
                                        break;
                                    case "Microsoft InfoPath Events":
                                        type = typeof(ObroVik.MSO.OBDELIXInfoPathAppEvents);
                                        friendlyName = "obdelixInfoPathEvents";
                                        break;
                                    }
                                using (DesignerTransaction transaction = host.CreateTransaction 
                                    ("Creating new " + frm.ChkBox.Items[i].ToString() + "..."))
                                    {
                                    // The component is created with a fixed name such as
                                    // "obdelixWordEvents". The switch labels must match the list texts
                                    // added above exactly, or type would stay null.
                                    host.CreateComponent(type, friendlyName);
                                    // Commits and disposes of new set component
                                    transaction.Commit();
                                    }
                                }
                            }
                        }
                    }
                // The form is disposed once the dialog has been handled.
                frm.Dispose();
				}
            }

        /// <summary>
        /// Fills the row's config column from the host's exe.config. A host not found by
        /// Globals.IsHostInstalled shows "Not Installed". An installed host shows "Default", unless
        /// its config has a supportedRuntime or requiredRuntime element with a non-empty version,
        /// in which case the first such version is shown as it stands. Read errors are swallowed
        /// and leave "Default".
        /// </summary>
        private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName)
            {
            string path = string.Empty;
            if (Globals.IsHostInstalled(id, ref path))
                {
                // Default is shown when the host is installed but its config names no runtime
                // version.
                item.SubItems[1].Text = "Default";
                // The config sits in the directory part of the returned path. C:\Apps\host.exe
                // with configName excel.exe.config gives C:\Apps\excel.exe.config.
                string fullName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), configName);
                if (File.Exists(fullName))
                    {
                    string version;
                    XmlTextReader xmlReader = null;
                    try
                        {
                        xmlReader = new XmlTextReader(fullName);
                        // A null resolver stops the reader from fetching any external DTD or
                        // entity.
                        xmlReader.XmlResolver = null;
                        // MoveToContent goes to the root element and Read steps inside it; the
                        // loop then walks the whole tree node by node.
                        xmlReader.MoveToContent();
                        xmlReader.Read();
                        while (!xmlReader.EOF)
                            {
                            xmlReader.Read();
                            xmlReader.MoveToContent();
                            if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                // The element names are compared through CompareOBDELIXStrings against
                                // upper-case names, so "supportedRuntime" and "requiredRuntime"
                                // both match. The first one with a version attribute wins.
                                if (Globals.CompareOBDELIXStrings(xmlReader.Name, "SUPPORTEDRUNTIME") ||
                                    Globals.CompareOBDELIXStrings(xmlReader.Name, "REQUIREDRUNTIME"))
                                    {
                                    version = xmlReader["version"];
                                    if (version != null && version != string.Empty)
                                        {
                                        item.SubItems[1].Text = version;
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
                        // The reader is closed in every case, including after a parse error.
                        if (xmlReader != null)
                            xmlReader.Close();
                        }
                    }
                }
            else
                {
                // A host that is not installed keeps this text, and SetConfiguration later ignores
                // it.
                item.SubItems[1].Text = "Not Installed";
                }
            return item;
            }

        /// <summary>
        /// Writes the row's chosen runtime version into the host's exe.config. "Default" means no
        /// explicit runtime: requiredRuntime and supportedRuntime are removed, or the file is
        /// deleted if it cannot be read. Any other text becomes the version attribute of the first
        /// supportedRuntime under startup, and missing elements or a missing file are created.
        /// Hosts that are not installed are skipped.
        /// </summary>
        private void SetConfiguration(OBDELIXListViewItem item, string id, string configName)
            {
            string path = string.Empty;
            if (Globals.IsHostInstalled(id, ref path))
                {
                // Value chosen in the dialog's combo column; the text Default, compared through
                // CompareOBDELIXStrings against "DEFAULT", means no explicit runtime.
                string version = item.SubItems[1].Text;
                string fullName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), configName);
                if (File.Exists(fullName))
                    {
                    try
                        {
                        XmlDocument doc = new XmlDocument();
                        XmlTextReader reader = null;
                        try
                            {
                            reader = new XmlTextReader(fullName);
                            reader.XmlResolver = null;
                            // The whole file is loaded into a DOM so it can be edited and written
                            // back in one piece.
                            doc.Load(reader);
                            }
                        finally
                            {
                            if (reader != null)
                                    reader.Close();
                            }
                        // Only the first configuration element is edited.
                        XmlNodeList nodeList = doc.GetElementsByTagName("configuration");
                        if (nodeList.Count > 0)
                            {
                            XmlNode node = nodeList[0];
                            // The XmlNode indexer returns the first child element with exactly
                            // this name.
                            XmlElement elem = node["startup"];
                            if (elem != null)
                                {
                                node = elem;
                                // Any requiredRuntime is removed whenever startup exists, so only
                                // supportedRuntime carries the choice afterwards.
                                elem = node["requiredRuntime"];
                                if (elem != null)
                                    {
                                    node.RemoveChild(elem);
                                    }
                                elem = node["supportedRuntime"];
                                if (elem != null)
                                    {
                                    // An explicit version updates the existing version attribute,
                                    // or adds one when it is absent.
                                    if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                        {
                                        XmlNode versionAttr = elem.Attributes.GetNamedItem("version");
                                        if (versionAttr == null)
                                            {
                                            versionAttr = doc.CreateAttribute("version");
                                            versionAttr.Value = version;
                                            elem.Attributes.Append(versionAttr as XmlAttribute);
                                            }
                                        else
                                            {
                                            versionAttr.Value = version;
                                            }
                                        }
                                    else
                                        {
                                        // For Default the supportedRuntime element itself is
                                        // removed.
                                        node.RemoveChild(elem);
                                        }
                                    // Rewritten in both cases, because the document changed either
                                    // way.
                                    UpdateConfig(fullName, doc);
                                    }
                                else
                                    if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                        {
                                        // Without supportedRuntime, one is appended for an
                                        // explicit version. The file is rewritten in the Default
                                        // case too, because requiredRuntime may just have been
                                        // removed.
                                        XmlNode newNode = node.AppendChild(doc.CreateElement("supportedRuntime"));
                                        XmlAttribute attr = doc.CreateAttribute("version");
                                        attr.Value = version;
                                        newNode.Attributes.Append(attr);
                                        UpdateConfig(fullName, doc);
                                        }
                                    else
                                        UpdateConfig(fullName, doc);
                                }
                            else
                                if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                    {
                                    // No startup element: startup and supportedRuntime are created
                                    // only for an explicit version; for Default the file is left
                                    // untouched.
                                    XmlNode newNode = node.AppendChild(doc.CreateElement("startup"));
                                    newNode = newNode.AppendChild(doc.CreateElement("supportedRuntime"));
                                    XmlAttribute attr = doc.CreateAttribute("version");
                                    attr.Value = version;
                                    newNode.Attributes.Append(attr);
                                    UpdateConfig(fullName, doc);
                                    }
                            }
                        else
                            {
                            // A document without a configuration element is replaced by a new
                            // minimal file when a version is chosen.
                            if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                CreateNewConfig(fullName, version);
                            }
                        }
                    catch
                        {
                        // A config that cannot be read or edited is deleted for Default, or
                        // replaced by a minimal file otherwise; failures here are ignored.
                        try
                            {
                            if (Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                File.Delete(fullName);
                            else
                                CreateNewConfig(fullName, version);
                            }
                        catch{}
                        }
                    }
                else
                    {
                    // Missing config file: it is created only for an explicit version.
                    try
                        {
                        if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                            CreateNewConfig(fullName, version);
                        }
                    catch{}
                    }
                }
            }

        /// <summary>
        /// Writes a UTF-8, indented document containing configuration, startup and supportedRuntime
        /// with the given version, replacing any existing file. Write errors are ignored, and the
        /// writer is closed in finally.
        /// </summary>
        private void CreateNewConfig(string cfgFile, string version)
            {
            XmlTextWriter writer = null;
            try
                {
                writer = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("configuration");
                writer.WriteStartElement("startup");
                writer.WriteStartElement("supportedRuntime");
                writer.WriteAttributeString("version", version);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                }
            catch{}
            finally
                {
                if (writer != null) writer.Close();
                }
            }

        /// <summary>
        /// Writes the whole edited document back over cfgFile as indented UTF-8. Errors are
        /// ignored, and the writer is closed in finally.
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
            catch{}
            finally
                {
                if (writer != null) writer.Close();
                }
            }

        /// <summary>
        /// Shows the host configuration dialog with one row per host. Each row is filled by
        /// GetConfiguration and, after OK, written back by SetConfiguration. The form is disposed
        /// in finally, also when reading a row throws.
        /// </summary>
        private void OnVerbHostConfig(object sender, EventArgs e)
            {
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				{
                OBDELIXHostConfigForm frm = null;
                try
                    {
					frm = new OBDELIXHostConfigForm();
                    // The first column only shows the host name; it has no embedded editor.
                    OBDELIXListViewColumn colNameOrType = new OBDELIXListViewColumn("HostName");
                    colNameOrType.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
                    colNameOrType.Text = "Host Name";
                    colNameOrType.Width = 125;
                    frm.HostList.Columns.Add(colNameOrType);
                    colNameOrType = new OBDELIXListViewColumn("HostConfig");
                    // The second column is edited through an embedded combo box, and its text is
                    // what SetConfiguration reads back as the version.
                    colNameOrType.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
                    colNameOrType.Text = "Host Config";
                    colNameOrType.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                    colNameOrType.Width = 125;
                    frm.HostList.Columns.Add(colNameOrType);

                    // Each host is read with an id and a config file name, and the same pair must
                    // be passed to SetConfiguration for that row below.
                    OBDELIXListViewItem itemExcel = GetConfiguration(frm.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
                    OBDELIXListViewItem itemWord = GetConfiguration(frm.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
                    OBDELIXListViewItem itemOutlook = GetConfiguration(frm.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
                    OBDELIXListViewItem itemPowerpoint = GetConfiguration(frm.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
                    OBDELIXListViewItem itemAccess = GetConfiguration(frm.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
                    OBDELIXListViewItem itemProject = GetConfiguration(frm.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
                    OBDELIXListViewItem itemFrontpage = GetConfiguration(frm.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
                    OBDELIXListViewItem itemMappoint = GetConfiguration(frm.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
                    OBDELIXListViewItem itemVisio = GetConfiguration(frm.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
                    OBDELIXListViewItem itemPublisher = GetConfiguration(frm.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
                    // Only an OK result writes anything, and each row is written on its own.
                    if (frm.ShowDialog() == DialogResult.OK)
                        {
                        SetConfiguration(itemExcel, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
                        SetConfiguration(itemWord, "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
                        SetConfiguration(itemOutlook, "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
                        SetConfiguration(itemPowerpoint, "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
                        SetConfiguration(itemAccess, "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
                        SetConfiguration(itemProject, "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
                        SetConfiguration(itemFrontpage, "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
                        SetConfiguration(itemMappoint, "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
                        SetConfiguration(itemVisio, "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
                        SetConfiguration(itemPublisher, "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
                        }
                    }
                finally
                    {
                    if (frm != null)
                        {
                        frm.Dispose();
                        }
                    }
                }
            }

        /// <summary>
        /// Works out the build output path of a project. FullPath and OutputFileName are taken from
        /// the project properties, and the active configuration's OutputPath overrides the folder.
        /// With FullPath C:\Proj\, OutputPath bin\Debug\ and OutputFileName MyAddin.dll, the result
        /// is C:\Proj\bin\Debug\MyAddin.dll. A rooted OutputPath such as D:\out gives
        /// D:\out\MyAddin.dll.
        /// </summary>
        internal string GetPrimaryOutput(IVSProject project, IVSSolutionBuild solutionBuild)
            {
            string outputAssembly = string.Empty;
            IVSProperty prop = null;
            string fullPath = string.Empty;
            string outputFileName = string.Empty;
            // Property names are matched through CompareOBDELIXStrings against upper-case names,
            // and the last matching property wins.
            for (int i = 1; i <= project.Properties.Count; i++)
                {
                prop = project.Properties.Item(i);
                if (Globals.CompareOBDELIXStrings(prop.Name, "FULLPATH"))
                    {
                    fullPath = (string)prop.Value;
                    }
                else
                    if (Globals.CompareOBDELIXStrings(prop.Name, "OUTPUTFILENAME"))
                    {
                    outputFileName = (string)prop.Value;
                    }
                }
            // Fallback used when OutputPath is empty: the file sits directly in the project
            // folder.
            outputAssembly = System.IO.Path.Combine(fullPath, outputFileName);
            IVSConfiguration activeConfiguration = project.ConfigurationManager.ActiveConfiguration;
            string configOptionValue = Convert.ToString(activeConfiguration.Properties.Item("OutputPath").Value);
            if (configOptionValue != string.Empty)
                {
                if (System.IO.Path.IsPathRooted(configOptionValue))
                    {
                    outputAssembly = System.IO.Path.Combine(configOptionValue, outputFileName);
                    }
                else
                    {
                    // A relative OutputPath is resolved against the project folder, and
                    // GetFullPath folds any ".." segments.
                    outputAssembly = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullPath, configOptionValue));
                    outputAssembly = System.IO.Path.Combine(outputAssembly, outputFileName);
                    }
                }
            return outputAssembly;
            }

        /// <summary>
        /// Sets RegisterForComInterop according to mode on every configuration of the active
        /// platform whose name contains the active solution configuration name, then saves and
        /// builds the project stored in currentProject. Callers must set currentProject first,
        /// because this method reads that field.
        /// </summary>
        private void VSLangRebuild(IVSProject project, IVSSolutionBuild solutionBuild)
            {
            IVSConfiguration configuration = null;
            for (int i = 1; i <= currentProject.ConfigurationManager.Count; i++)
                {
                // Each configuration is fetched for the platform of the active configuration, so
                // configurations of other platforms are not changed.
                configuration = currentProject.ConfigurationManager.Item(i, currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
                // Only configurations whose name contains the solution's active configuration name
                // are changed. The match is a substring test through IndexOfOBDELIXString, so
                // "Release" also matches a name like "ReleaseX".
                if (Globals.IndexOfOBDELIXString(configuration.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
                    {
                    // The RegisterForComInterop flag is flipped to match the mode before building.
                    // With OBDELIXMode.Unknown neither branch runs and the project is only saved and
                    // built.
                    if (mode == OBDELIXMode.Register)
                        configuration.Properties.Item("RegisterForComInterop").Value = true;
                    else if (mode == OBDELIXMode.Unregister)
                        configuration.Properties.Item("RegisterForComInterop").Value = false;
                    }
                }
            // Saved after the flag changes and before the build starts.
            currentProject.Save(currentProject.FullName);
            // Builds only this project, in the solution's active configuration. The build events
            // raised here reach DoBeforeBuild and DoAfterBuild only while the caller still has
            // them attached.
            solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, currentProject.UniqueName, true);
            }

        /// <summary>
        /// Reads the loader manifest's assemblyIdentity element. The name attribute is split at the
        /// first comma into the assembly name (stored through storedAssemblyName) and, from the
        /// text after "=", the returned public key token. For name="MyAddin,
        /// PublicKeyToken=abc123", storedAssemblyName becomes MyAddin and "abc123" is returned. An
        /// xllClass attribute, when present, goes to storedXllClass. Any error returns an empty
        /// token and leaves the ref values as they were.
        /// </summary>
        private string GetPublicTokenFromManifest(string loaderManifest, string assemblyName, ref string storedAssemblyName, ref string storedXllClass)
            {
            string publicKey = string.Empty;
            XmlTextReader xmlReader = null;
            XmlDocument doc = new XmlDocument();
            try
                {
                try
                    {
                    xmlReader = new XmlTextReader(loaderManifest);
                    xmlReader.XmlResolver = null;
                    doc.Load(xmlReader);
                    }
                finally
                    {
                    if (xmlReader != null)
                        xmlReader.Close();
                    }
                XmlElement root = doc.DocumentElement;
                if (root != null)
                    {
                    // Only the first assemblyIdentity directly under the root element is examined.
                    XmlElement assemblyIdentity = root["assemblyIdentity"];
                    if (assemblyIdentity != null)
                        {
                        XmlAttribute nameAttribute = assemblyIdentity.Attributes["name"];
                        if (nameAttribute != null)
                            {
                            string[] parts = nameAttribute.Value.Split(',');
                            // A name without a comma sets only the assembly name, and the token
                            // stays empty.
                            if (parts.Length == 1)
                                storedAssemblyName = parts[0].Trim();
                            else if (parts.Length > 1)
                                {
                                storedAssemblyName = parts[0].Trim();
                                // Only the second comma part is read for the token, so the token
                                // must come right after the name.
                                string[] subParts = parts[1].Split('=');
                                if (subParts.Length > 1)
                                    publicKey = subParts[1].Trim();
                                }
                            }
                        nameAttribute = assemblyIdentity.Attributes["xllClass"];
                        if (nameAttribute != null)
                            storedXllClass = nameAttribute.Value;
                        }
                    }
                }
            catch{}
            return publicKey;
            }

        /// <summary>
        /// Build-begin handler. It runs only while currentProject is set, so only the first build
        /// after a Register or Unregister verb does this work. It clears the old loader files from
        /// the output folder, renames any project loader dll to match the assembly, and copies the
        /// project's Loader folder files into the output folder. While doing so it reads the
        /// manifest values that DoAfterBuild compares against, then clears currentProject.
        /// </summary>
        public void DoBeforeBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
            {
            if (currentProject != null)
                {
                IVSSolution solution = currentProject.DTE.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, currentProject.DTE, null) as IVSSolution;
                string[] files;
                string tempFolder = string.Empty;
                string fileToCopy = string.Empty;
                // Old loader files in the output folder are removed first, so the copy below
                // brings fresh ones. Files that cannot be deleted stay, and are then not
                // overwritten.
                tempFolder = System.IO.Path.GetDirectoryName(primaryOutput);
                files = Directory.Exists(tempFolder) ? Directory.GetFiles(tempFolder, "adxloader*") : new string[0];
                foreach (string file in files)
                    {
                    try
                        {
                        File.Delete(file);
                        }
                    catch{}
                    }

                // Values saved here are used by DoAfterBuild after currentProject is cleared.
                currentConfigurationName = solution.SolutionBuild.ActiveConfiguration.Name;
                currentProjectFolder = System.IO.Path.GetDirectoryName(currentProject.FullName);
                string assemblyName = System.IO.Path.GetFileNameWithoutExtension(primaryOutput);
                if(Directory.Exists(System.IO.Path.Combine(currentProjectFolder, "Loader")))
                    {
                    // Loader dlls named for another assembly are renamed. With assemblyName
                    // MyAddin, "adxloader.OldName.dll" splits into 3 parts, "OldName" differs, so
                    // it is copied to "adxloader.MyAddin.dll" and the original is deleted.
                    files = Directory.GetFiles(System.IO.Path.Combine(currentProjectFolder, "Loader"), "adxloader.*.dll");
                    foreach(string file in files)
                        {
                        string temp = System.IO.Path.GetFileName(file);
                        string[] parts = temp.Split('.');
                        if (parts.Length > 2 && Globals.CompareOBDELIXStrings(parts[1], assemblyName) == false)
                            {
                            try
                                {
                                File.Copy(file, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "adxloader." + assemblyName + ".dll"));
                                File.Delete(file);
                                }
                            catch{}
                            }
                        }                    
                    // Every loader file, including the renamed dll and the manifest, is then
                    // copied to the output folder if not already there.
                    files = Directory.GetFiles(System.IO.Path.Combine(currentProjectFolder, "Loader"), "adxloader*");
                    foreach(string file in files)
                        {
                        fileToCopy = System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileName(file));
                        // The manifest is read from the project's Loader folder, not from the
                        // output copy.
                        if (Globals.CompareOBDELIXStrings(System.IO.Path.GetFileName(file), "adxloader.dll.manifest"))
                            manifestPublicToken = GetPublicTokenFromManifest(file, assemblyName, ref manifestAssemblyName, ref manifestXllClass);
                        if (!File.Exists(fileToCopy))
                            {
                            if (!Directory.Exists(tempFolder))
                                {
                                // The output folder is created on demand, because this runs before
                                // the build has produced it.
                                Directory.CreateDirectory(tempFolder);
                                }
                            File.Copy(file, fileToCopy);
                            }
                        }                
                    }
                // Cleared so later build-begin events in the same session do nothing.
                currentProject = null;
                }
            }

        /// <summary>
        /// Rewrites the loader manifest's assemblyIdentity in place. The name becomes assemblyName,
        /// with ", PublicKeyToken=" and the token appended when the token is non-empty. For MyAddin
        /// and token abc123 the name becomes "MyAddin, PublicKeyToken=abc123". xllClass is replaced
        /// only when that attribute already exists. Errors are swallowed, and the file is written
        /// back as indented UTF-8.
        /// </summary>
        private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass)
            {
            string publicKey = string.Empty;
            XmlTextReader xmlReader = null;
            XmlDocument doc = new XmlDocument();
            try
                {
                try
                    {
                    xmlReader = new XmlTextReader(loaderManifest);
                    xmlReader.XmlResolver = null;
                    doc.Load(xmlReader);
                    }
                finally
                    {
                    if (xmlReader != null)
                        xmlReader.Close();
                    }
                XmlElement root = doc.DocumentElement;
                
                if (root != null)
                    {
                    XmlElement assemblyIdentity = root["assemblyIdentity"];
                    if (assemblyIdentity != null)
                        {
                        XmlAttribute nameAttribute = assemblyIdentity.Attributes["name"];
                        if (nameAttribute != null)
                            {
                            string[] parts = nameAttribute.Value.Split(',');
                            if (parts.Length >= 1)
                                {
                                // An empty token leaves the bare assembly name, the form a
                                // manifest for an unsigned assembly reads back as having no token.
                                if (publicToken == string.Empty)
                                    nameAttribute.Value = assemblyName;
                                else
                                    nameAttribute.Value = assemblyName + ", PublicKeyToken=" + publicToken;
                                }
                            }
                        // A manifest without an xllClass attribute does not get one.
                        nameAttribute = assemblyIdentity.Attributes["xllClass"];
                        if (nameAttribute != null)
                            nameAttribute.Value = xllClass;
                        }
                    }

                XmlTextWriter writer = null;
                try
                    {
                    // The file is rewritten even when no identity element was found, giving it the
                    // document's current content.
                    writer = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    doc.WriteTo(writer);
                    writer.Flush();
                    }
                finally
                    {
                    if (writer != null) writer.Close();
                    }
                }
            catch{}
            return publicKey;
            }

        /// <summary>
        /// Build-done handler. It does nothing unless primaryOutput names an existing file. It
        /// computes the built assembly's token and xllClass and rewrites both manifests when any of
        /// them, or the assembly name, differ from what DoBeforeBuild read. It then runs the
        /// registration tool in the current mode and reports success. Errors go to the module's
        /// error dialog, and mode and primaryOutput are reset afterwards.
        /// </summary>
        private void DoAfterBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
            {
            if (primaryOutput != String.Empty && System.IO.File.Exists(primaryOutput))
                {
                try
                    {
                    // dteObj is the root object left by GetDTE in the verb handler, and its main
                    // window owns the dialogs shown below.
                    object mainWindowObj = dteObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, dteObj, null);
                    int nHwnd = Convert.ToInt32(mainWindowObj.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindowObj, null));
                    string xllClass = string.Empty;
                    string publicToken = string.Empty;
                    string assemblyName = System.IO.Path.GetFileNameWithoutExtension(primaryOutput);
                    // The bool tells the runner whether the manifest had an xllClass; publicToken
                    // and xllClass come back through ref.
                    RegistrationRunnerMSO.GetPublicToken(primaryOutput, nHwnd, manifestXllClass == string.Empty ? false:true, ref publicToken, ref xllClass);
                    // The manifests are rewritten only when something changed. Any one of
                    // xllClass, public key token or assembly name differing from the values read
                    // in DoBeforeBuild is enough. The comparisons go through
                    // Globals.CompareOBDELIXStrings.
                    if (Globals.CompareOBDELIXStrings(xllClass, manifestXllClass) == false ||
                        Globals.CompareOBDELIXStrings(publicToken, manifestPublicToken) == false ||
                        Globals.CompareOBDELIXStrings(assemblyName, manifestAssemblyName) == false)
                        {
                        // Both the output copy and the copy in the project's Loader folder are
                        // rewritten, so the next DoBeforeBuild copies the updated manifest.
                        SetPublicTokenInManifest(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(primaryOutput), "adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
                        SetPublicTokenInManifest(System.IO.Path.Combine(currentProjectFolder, "Loader\\adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
                        }
                    // Registration runs whether or not the manifests changed, and its exceptions
                    // reach the error dialog below.
                    RegistrationRunnerMSO.Execute(primaryOutput, mode, currentProjectKind, currentConfigurationName, currentProjectFolder, nHwnd, manifestAssemblyName);
                    // The message box is owned by the IDE main window through the MainWindow
                    // wrapper; its text depends on mode.
                    MessageBox.Show(new MainWindow(nHwnd), "The OBDELIX project " + (mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                catch(Exception ex)
                    {
                    instance.ShowErrorDialog(this, ex);
                    }
                finally
                    {
                    // Reset in finally so later build-done events, which find primaryOutput empty,
                    // do nothing. When the output file is missing the body is skipped and these
                    // fields keep their values.
                    mode = OBDELIXMode.Unknown;
                    primaryOutput = String.Empty;
                    }
                }
            }

        /// <summary>
        /// Registers the active project. It attaches DoBeforeBuild and DoAfterBuild to the IDE's
        /// build events by reflection, records the project and its output path, and rebuilds the
        /// project with COM interop registration turned on. The handlers are detached and the COM
        /// objects released in finally. Errors are shown through the module's error dialog, except
        /// a missing IDE object, which throws before the try.
        /// </summary>
        private void OnVerbRegister(object sender, EventArgs e)
            {
            object eventsObj = null;
            IVSProject activeProject = null;
            Assembly dteAssembly = null;
            IVSSolution iSln = null;
            object buildEventsObj = null;
            IVSSolutionBuild iSlnBuild = null;

            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;

            try
                {
                // mode is set before the build, so VSLangRebuild and DoAfterBuild both see
                // Register.
                mode = OBDELIXMode.Register;

                activeProject = activeSolutionProjects.GetValue(0) as IVSProject;
            
                eventsObj = dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, dteObj, null);
                buildEventsObj = eventsObj.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, eventsObj, null);

                // The automation assembly is loaded by strong name only to obtain the build-event
                // delegate types.
                dteAssembly = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                Type type1 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                // The delegate binds this instance's DoBeforeBuild by name, and the add_ accessor
                // is called through reflection.
                Delegate delegateBuildBegin = Delegate.CreateDelegate(type1, this, "DoBeforeBuild");
                MethodInfo addMethod1 = buildEventsObj.GetType().GetMethod("add_OnBuildBegin");
                addMethod1.Invoke(buildEventsObj, new object[]{delegateBuildBegin});

                Type type2 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
                Delegate delegateBuildDone = Delegate.CreateDelegate(type2, this, "DoAfterBuild");
                MethodInfo addMethod2 = buildEventsObj.GetType().GetMethod("add_OnBuildDone");
                addMethod2.Invoke(buildEventsObj, new object[]{delegateBuildDone});

                // currentProject must be set before VSLangRebuild, which reads the field, and
                // primaryOutput before the build starts, because DoBeforeBuild uses its folder.
                currentProject = activeProject;
                currentProjectKind = currentProject.Kind;
                iSln = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as IVSSolution;
                iSlnBuild = iSln.SolutionBuild;
                primaryOutput = GetPrimaryOutput(currentProject, iSlnBuild);
                VSLangRebuild(currentProject, iSlnBuild);
                }
            catch(Exception ex)
                {
                instance.ShowErrorDialog(this, ex);
                }
            finally
                {
                // Handlers are detached as soon as the rebuild call returns. A new delegate over
                // the same target and method is equal to the one attached, so the remove_ accessor
                // can match it.
                if (buildEventsObj != null)
                    {
                    if (dteAssembly != null)
                        {
                        Type type1 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                        Delegate delegateBuildBegin = Delegate.CreateDelegate(type1, this, "DoBeforeBuild");
                        MethodInfo removeMethod1 = buildEventsObj.GetType().GetMethod("remove_OnBuildBegin");
                        removeMethod1.Invoke(buildEventsObj, new object[]{delegateBuildBegin});

                        Type type2 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
                        Delegate delegateBuildDone = Delegate.CreateDelegate(type2, this, "DoAfterBuild");
                        MethodInfo removeMethod2 = buildEventsObj.GetType().GetMethod("remove_OnBuildDone");
                        removeMethod2.Invoke(buildEventsObj, new object[]{delegateBuildDone});
                        }
                    // The events objects and the project obtained above are released here, whether
                    // or not the rebuild succeeded.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEventsObj);
                    }
                if (iSlnBuild != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iSlnBuild);
                if (iSln != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iSln);
                if (eventsObj != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(eventsObj);
                if (activeProject != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeProject);
                }
            }

        /// <summary>
        /// Mirror of OnVerbRegister with mode set to Unregister, so VSLangRebuild turns COM interop
        /// registration off and DoAfterBuild reports unregistration. The handler attach, rebuild
        /// and detach steps are the same.
        /// </summary>
        private void OnVerbUnregister(object sender, EventArgs e)
            {
            object eventsObj = null;
            IVSProject activeProject = null;
            Assembly dteAssembly = null;
            IVSSolution iSln = null;
            object buildEventsObj = null;
            IVSSolutionBuild iSlnBuild = null;

            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");
            Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
            if (activeSolutionProjects.Length == 0)
                return;

            try
                {
                mode = OBDELIXMode.Unregister;

                activeProject = activeSolutionProjects.GetValue(0) as IVSProject;
            
                eventsObj = dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, dteObj, null);
                buildEventsObj = eventsObj.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, eventsObj, null);

                dteAssembly = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                Type type1 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                Delegate delegateBuildBegin = Delegate.CreateDelegate(type1, this, "DoBeforeBuild");
                MethodInfo addMethod1 = buildEventsObj.GetType().GetMethod("add_OnBuildBegin");
                addMethod1.Invoke(buildEventsObj, new object[]{delegateBuildBegin});

                Type type2 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
                Delegate delegateBuildDone = Delegate.CreateDelegate(type2, this, "DoAfterBuild");
                MethodInfo addMethod2 = buildEventsObj.GetType().GetMethod("add_OnBuildDone");
                addMethod2.Invoke(buildEventsObj, new object[]{delegateBuildDone});

                currentProject = activeProject;
                currentProjectKind = currentProject.Kind;
                iSln = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as IVSSolution;
                iSlnBuild = iSln.SolutionBuild;
                primaryOutput = GetPrimaryOutput(currentProject, iSlnBuild);
                VSLangRebuild(currentProject, iSlnBuild);
                }
            catch(Exception ex)
                {
                instance.ShowErrorDialog(this, ex);
                }
            finally
                {
                if (buildEventsObj != null)
                    {
                    if (dteAssembly != null)
                        {
                        Type type1 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
                        Delegate delegateBuildBegin = Delegate.CreateDelegate(type1, this, "DoBeforeBuild");
                        MethodInfo removeMethod1 = buildEventsObj.GetType().GetMethod("remove_OnBuildBegin");
                        removeMethod1.Invoke(buildEventsObj, new object[]{delegateBuildBegin});

                        Type type2 = dteAssembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
                        Delegate delegateBuildDone = Delegate.CreateDelegate(type2, this, "DoAfterBuild");
                        MethodInfo removeMethod2 = buildEventsObj.GetType().GetMethod("remove_OnBuildDone");
                        removeMethod2.Invoke(buildEventsObj, new object[]{delegateBuildDone});
                        }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEventsObj);
                    }
                if (eventsObj != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(eventsObj);
                if (activeProject != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeProject);
                }
            }

        private void OnVerbPublish(object sender, EventArgs e)
            {
            }

        /// <summary>
        /// Builds a GAC_32 file path from an assembly display name. Spaces are removed and the name
        /// is split at commas: "Name, Version=V, Culture=C, PublicKeyToken=T" gives &lt;system
        /// folder&gt;\..\assembly\GAC_32\Name\V__T\Name.dll. The name must have at least four comma
        /// parts, with version second and token fourth.
        /// </summary>
        private string BuildFullPath(string fullName)
            {
            string path = string.Empty;
            fullName = fullName.Replace(" ", string.Empty);
            string[] values = fullName.Split(',');
            // The parent of the system folder is resolved with GetFullPath, so ".." does not stay
            // in the path.
            path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "..\\assembly\\GAC_32"));
            path = System.IO.Path.Combine(path, values[0]);
            string path2 = path;
            string version = values[1].Split('=')[1];
            string token = "__";
            string publicToken = values[3].Split('=')[1];
            path = System.IO.Path.Combine(path2, version + token + publicToken);
            path = System.IO.Path.Combine(path, values[0] + ".dll");
            return path;
            }

        /// <summary>
        /// Returns the folder that holds the active project's file. It returns an empty string when
        /// no project is active, and also after showing a message box for any error, including a
        /// missing IDE object.
        /// </summary>
        public string GetProjectFolder()
            {
            try
                {
                GetDTE();
                if (DTEObj == null)
                    throw new ApplicationException("Error: The active process of Visual Studio is not found.");

                EnvDTE.Project activeProject = null;
                Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,DTEObj,null) as Array;
                if (activeSolutionProjects.Length == 0)
                    return string.Empty;
                activeProject = activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                string fullFileName = activeProject.FileName;
                return System.IO.Path.GetDirectoryName(fullFileName);
                }
            catch(Exception ex)
                {
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            return string.Empty;
            }

        /// <summary>
        /// Works out the active project's output assembly path by project kind. The first kind
        /// group uses project properties and OutputPath as in GetPrimaryOutput. The Visual Basic
        /// kind asks a matching configuration for its PrimaryOutput. The CHROME kind reads
        /// OutputPath from the project file. Unknown kinds and errors return whatever was computed
        /// so far, usually an empty string.
        /// </summary>
        public string GetOutputAssembly()
            {
            string outputAssembly = string.Empty;
            try
                {
                GetDTE();
                if (DTEObj == null)
                    throw new ApplicationException("Error: The active process of Visual Studio is not found.");

                System.Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,dteObj,null) as Array;
                if (activeSolutionProjects.Length == 0)
                    return string.Empty;
                IVSProject activeProject = activeSolutionProjects.GetValue(0) as IVSProject;
                IVSSolution solution = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as IVSSolution;
                IVSSolutionBuild solutionBuild = solution.SolutionBuild;
                // Project kinds are compared in upper case against fixed GUID strings; an unlisted
                // kind falls to default and gives an empty string.
                switch(Globals.ToUpperOBDELIXString(activeProject.Kind))
                    {
                       // Visual C#
                    case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                    case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                    case "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}":
                        {
                        IVSProperty prop = null;
                        string fullPath = string.Empty;
                        string outputFileName = string.Empty;
                        for (int i = 1; i <= activeProject.Properties.Count; i++)
                            {
                            prop = activeProject.Properties.Item(i);
                            if (Globals.CompareOBDELIXStrings(prop.Name, "FULLPATH"))
                                {
                                fullPath = (string)prop.Value;
                                }
                            else
                                if (Globals.CompareOBDELIXStrings(prop.Name, "OUTPUTFILENAME"))
                                {
                                outputFileName = (string)prop.Value;
                                }
                            }
                        outputAssembly = System.IO.Path.Combine(fullPath, outputFileName);
                        IVSConfiguration activeConfiguration = activeProject.ConfigurationManager.ActiveConfiguration;
                        // Same override rule as in GetPrimaryOutput: a rooted OutputPath replaces
                        // the folder, and a relative one is resolved against FullPath.
                        string configOptionValue =	Convert.ToString(activeConfiguration.Properties.Item("OutputPath").Value);
                        if (configOptionValue != string.Empty)
                            {
                            if (System.IO.Path.IsPathRooted(configOptionValue))
                                {
                                outputAssembly = System.IO.Path.Combine(configOptionValue, outputFileName);
                                }
                            else
                                {
                                outputAssembly = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullPath, configOptionValue));
                                outputAssembly = System.IO.Path.Combine(outputAssembly, outputFileName);
                                }
                            }
                        else
                            outputAssembly = System.IO.Path.Combine(fullPath, outputFileName);
                        break;
                        }
                        // Visual Basic
                    case "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}":
                        {
                        // The project's configurations are read late-bound through the project's
                        // underlying object.
                        object project = activeProject.Object;
                        object configurations = project.GetType().InvokeMember("Configurations", BindingFlags.GetProperty, null, project, null);
                        int count = Convert.ToInt32(configurations.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, configurations, null));
                        for (int i = 1; i <= count; i++)
                            {
                            object configuration = configurations.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, configurations, new object[]{i});
                            string name = Convert.ToString(configuration.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, configuration, null));
                            // A substring test, so the first configuration whose name contains the
                            // active solution configuration name anywhere is used.
                            if (Globals.IndexOfOBDELIXString(name, solutionBuild.ActiveConfiguration.Name) >= 0)
                                {
                                outputAssembly = Convert.ToString(configuration.GetType().InvokeMember("PrimaryOutput", BindingFlags.GetProperty, null, configuration, null));
                                break;
                                }
                            }
                        break;
                        }
                        // CHROME
                    case "{656346D9-4656-40DA-A068-22D5425D4639}":
                        {
                        try
                            {
                            // Saved first because GetChromeOutputPath reads OutputPath from the
                            // project file on disk; a failed save is ignored.
                            activeProject.Save(activeProject.FullName);
                            }
                        catch{}
                        IVSProperty prop = null;
                        string fullPath = string.Empty;
                        string assemblyName = string.Empty;
                        for (int i = 1; i <= activeProject.Properties.Count; i++)
                            {
                            prop = activeProject.Properties.Item(i);
                            if (Globals.CompareOBDELIXStrings(prop.Name, "FULLPATH"))
                                {
                                fullPath = (string)prop.Value;
                                }
                            else
                                if (Globals.CompareOBDELIXStrings(prop.Name, "ASSEMBLYNAME"))
                                {
                                assemblyName = (string)prop.Value;
                                }
                            }
                        // The active configuration name selects which PropertyGroup's OutputPath
                        // is read.
                        string configOptionValue =	GetChromeOutputPath(activeProject.FullName, activeProject.ConfigurationManager.ActiveConfiguration.ConfigurationName);
                        if (configOptionValue != string.Empty)
                            {
                            if (System.IO.Path.IsPathRooted(configOptionValue))
                                {
                                // Here the file name is rebuilt as the assembly name plus ".dll":
                                // AssemblyName MyAddin with OutputPath bin\Release\ under C:\Proj\
                                // gives C:\Proj\bin\Release\MyAddin.dll.
                                outputAssembly = System.IO.Path.Combine(configOptionValue, System.IO.Path.GetFileNameWithoutExtension(assemblyName) + ".dll");
                                }
                            else
                                {
                                outputAssembly = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullPath, configOptionValue));
                                outputAssembly = System.IO.Path.Combine(outputAssembly, System.IO.Path.GetFileNameWithoutExtension(assemblyName) + ".dll");
                                }
                            }
                        else
                            outputAssembly = System.IO.Path.Combine(fullPath, assemblyName);
                        break;
                        }
                    default:
                        break;
                    }
                }
            catch{}
            return outputAssembly;
            }

        /// <summary>
        /// Streams a project file and returns the first non-empty OutputPath element read while
        /// inside a qualifying PropertyGroup, or an empty string. A PropertyGroup qualifies when
        /// its Condition contains the configuration name after the first character. Each new
        /// PropertyGroup element resets the flag before testing its own condition. Read errors
        /// return an empty string.
        /// </summary>
        private string GetChromeOutputPath(string fullPath, string configuration)
            {
            bool proper = false;
            XmlTextReader xmlReader = null;
            string folder = string.Empty;
            try
                {
                xmlReader = new XmlTextReader(fullPath);
                xmlReader.XmlResolver = null;
                xmlReader.MoveToContent();
                xmlReader.Read();
                while (!xmlReader.EOF)
                    {
                    xmlReader.Read();
                    xmlReader.MoveToContent();
                    if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                        if (Globals.CompareOBDELIXStrings(xmlReader.Name, "PropertyGroup"))
                            {
                            proper = false;
                            if (xmlReader.HasAttributes)
                                {
                                string condition = xmlReader.GetAttribute("Condition");
                                // For configuration Release, a condition such as "
                                // '$(Configuration)' == 'Release' " contains the name at an index
                                // above 0, so the group qualifies.
                                if (Globals.IndexOfOBDELIXString(condition, configuration) > 0)
                                    proper = true;
                                }
                            }
                        else
                            if (proper && Globals.CompareOBDELIXStrings(xmlReader.Name, "OutputPath"))
                            {
                            // An empty OutputPath element is skipped and the search goes on.
                            if (!xmlReader.IsEmptyElement)
                                return xmlReader.ReadElementString();
                            }
                        }
                    }
                }
            catch {}
            finally
                {
                if (xmlReader != null)
                    xmlReader.Close();			
                }
            return string.Empty;
            }

        /// <summary>
        /// Wraps a raw window handle as an IWin32Window, so a message box can be owned by the IDE
        /// main window.
        /// </summary>
        private class MainWindow : System.Windows.Forms.IWin32Window
            {
            public MainWindow(int handle)
                {
                this.handle = handle;
                }		
            public IntPtr Handle
                {
                get
                    {
                    return new IntPtr(this.handle);
                    }
                }
            int handle = 0;
            }

        /// <summary>
        /// Handles the registry-defined command verbs. The verb text looks up "assembly:type" in
        /// commands. The assembly is loaded, and a project reference to it is added to the active
        /// project if none with its simple name exists. A component of the named type is then
        /// created, committed and selected. Any failure outside the reference step is shown in a
        /// message box.
        /// </summary>
        protected void OnVerbCommandsEx(object sender, EventArgs e)
            {
            DesignerVerb verb = sender as DesignerVerb;
            string verbText = verb.Text;
            object shim = null;
            object reference = null;
            // A verb whose text is not a key gives null and the handler does nothing.
            string fileName = (string)commands[verb.Text];
            if (fileName != null && fileName != string.Empty)
                {
			    IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			    if (host != null)
    				{
                    try
                        {
                        GetDTE();
                        if (DTEObj == null)
                            throw new ApplicationException("Error: The active process of Visual Studio is not found.");
                        global::EnvDTE.Project activeProject = null;
                        // values[0] is the assembly name for Assembly.Load and values[1] the type
                        // name. A value without ':' leaves values[1] missing, and the resulting
                        // exception is shown below.
                        string[] values = fileName.Split(':');
                        Assembly dllAssemblies = Assembly.Load(values[0]);
                        Array activeSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
                        if (activeSolutionProjects.Length == 0)
                            return;
                        try
                            {
                            activeProject = activeSolutionProjects.GetValue(0) as global::EnvDTE.Project;
                            // Reference lookup and adding are late-bound, and their errors are
                            // swallowed so component creation still goes ahead.
                            try 
                                {
                                object project = activeProject.Object;
                                object references = project.GetType().InvokeMember("References", BindingFlags.GetProperty, null, project, null);
                                int count = Convert.ToInt32(references.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, references, null));
                                for (int i = 1; i <= count; i++)
                                    {
                                    shim = references.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, references, new object[]{i});
                                    string nameOfReference = Convert.ToString(shim.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, shim, null));
                                    // The loop does not stop on a match, so the last reference
                                    // with the assembly's simple name is kept.
                                    if (Globals.CompareOBDELIXStrings(nameOfReference, dllAssemblies.GetName().Name))
                                        {
                                            reference = shim;
                                        }
                                    }
                                if (reference == null)
                                    {
                                    // With no matching reference, the assembly is added by its
                                    // simple name plus ".dll".
                                    reference = references.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, references, new object[]{dllAssemblies.GetName().Name + ".dll"});
                                    }
                                }
                            catch{}
                            using (DesignerTransaction transaction = 
                                host.CreateTransaction("Creating a new external component..."))
                                {
                                // CreateInstance, with a case-insensitive type lookup, builds a
                                // throwaway instance only to get its Type, and the host then
                                // creates and sites its own component of that type. A type name
                                // that resolves to nothing gives null and ends in the error box.
                                IComponent component = host.CreateComponent(dllAssemblies.CreateInstance(values[1], true).GetType());
                                // Commits and disposes of the external component
                                transaction.Commit();
                                ISelectionService srv = GetService( typeof( ISelectionService ) ) as ISelectionService;
                                if( srv != null )
                                    {
                                    srv.SetSelectedComponents( new IComponent[]{ component });
                                    }
                                }
                            }
                        finally
                            {
                            // The active project's COM object is released even when creation
                            // throws.
                            if (activeProject != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(activeProject);
                            }
                        }
                    catch(Exception ex)
                        {
                        MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                }
            }

        /// <summary>
        /// Shows the About dialog with its status text set, then disposes it.
        /// </summary>
        protected void OnVerbAbout(object sender, EventArgs e)
            {
            ObroVik.Design.About myAbout = new ObroVik.Design.About();
            if (myAbout != null)
                {
                myAbout.Status = "Registered";
                myAbout.ShowDialog();
                myAbout.Dispose();
                }
            }

        /// <summary>
        /// Returns the runtime folder for the running CLR: the InstallRoot registry value combined
        /// with "v" plus Major.Minor.Build of Environment.Version, so version M.m.b gives
        /// InstallRoot\vM.m.b. It returns an empty string when the key is missing or reading fails.
        /// </summary>
        private string GetFrameworkPath() 
            {
			string rootPath = string.Empty;
			try
				{
				using(OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\.NETFramework", false))
					{
					if(key.CurrentKey != null) 
						{
						string installRoot = (string)key.CurrentKey.GetValue("InstallRoot", string.Empty);
						string	basePath = "v"		+ 
							System.Environment.Version.Major.ToString() + "." + 
							System.Environment.Version.Minor.ToString() + "." + 
							System.Environment.Version.Build.ToString();
                        rootPath = System.IO.Path.Combine(installRoot, basePath);
						}
					}
				}
			catch
				{}
			return rootPath;
            }

        #region  Component Land
        /// <summary>
        /// Vetoes certain property changes before they happen; throwing from a ComponentChanging
        /// handler makes the change fail. Renames are refused while the custom tree-view collection
        /// editor is open. A new ModuleProgID or PageType is refused when another item in the
        /// module's collection already uses it.
        /// </summary>
        protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
            {
            if (e.Member != null)
                {
                if (e.Member.Name == "Name")
                    {
                    // While the tree-view collection editor is active, Name may not be changed
                    // from any other place.
                    if (ObroVik.Design.OBDELIXCustomTreeViewCollectionEditor.ActiveInstance != null)
                        {
                        throw new ApplicationException("This property can only be changed in the Properties window of Visual Studio. Please close the designer window and choose the component in the Properties window.");
                        }
                    }
                else
                    if (e.Component is ObroVik.MSO.OBDELIXAddinAdditionalModuleItem)
                        {
                        if (Globals.CompareOBDELIXStrings(e.Member.Name, "ModuleProgID"))
                            {
                            ObroVik.Design.OBDELIXProgIdEditor editor = null;
                            ObroVik.Design.OBDELIXForCheckingPurposesConverter converter = null;
                            try
                                {
                                // ComponentChangingEventArgs carries no new value, so the pending
                                // ProgId is taken from NewValue of the property's editor, or of
                                // its converter when the editor gives none.
                                editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as ObroVik.Design.OBDELIXProgIdEditor;
                                converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as ObroVik.Design.OBDELIXForCheckingPurposesConverter;
                                string progId = string.Empty;
                                if (editor != null)
                                    progId = editor.NewValue;
                                if (progId == string.Empty && converter != null)
                                    progId = converter.NewValue;
                                // The duplicate check runs only when the value actually changes.
                                // With items "A.Module" and "B.Module", changing the second to
                                // "A.Module" finds the first and throws.
                                if (progId != string.Empty && Globals.CompareOBDELIXStrings((e.Component as ObroVik.MSO.OBDELIXAddinAdditionalModuleItem).ModuleProgID, progId) == false)
                                    {
                                    for (int i = 0; i < ((CollectionBase)instance.Modules).Count; i++)
                                        {
                                        if (Globals.CompareOBDELIXStrings(instance.Modules[i].ModuleProgID, progId))
                                            throw new ApplicationException("An item with the '" + progId + "' ProgID was already added to the collection.");
                                        }
                                    }
                                }
                            finally
                                {
                                // NewValue is cleared in finally, so a later change cannot reuse a
                                // stale value.
                                if (editor != null)
                                    editor.NewValue = string.Empty;
                                if (converter != null)
                                    converter.NewValue = string.Empty;
                                }
                            }
                        }
                    else
                        if (e.Component is ObroVik.MSO.OBDELIXOlFolderPage)
                        {
                        if (Globals.CompareOBDELIXStrings(e.Member.Name, "PageProgID"))
                            {
                            }
                        else
                            if (Globals.CompareOBDELIXStrings(e.Member.Name, "PageType"))
                            {
                            ObroVik.Design.OBDELIXProgIdEditor editor = null;
                            ObroVik.Design.OBDELIXForCheckingPurposesConverter converter = null;
                            try
                                {
                                editor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].GetEditor(typeof(UITypeEditor)) as ObroVik.Design.OBDELIXProgIdEditor;
                                converter = TypeDescriptor.GetProperties(e.Component)[e.Member.Name].Converter as ObroVik.Design.OBDELIXForCheckingPurposesConverter;
                                string typeName = string.Empty;
                                if (editor != null)
                                    typeName = editor.NewValue;
                                if (typeName == string.Empty && converter != null)
                                    typeName = converter.NewValue;
                                // Same check for page type names against the module's FolderPages.
                                if (typeName != string.Empty && Globals.CompareOBDELIXStrings((e.Component as ObroVik.MSO.OBDELIXOlFolderPage).PageType, typeName) == false)
                                    {
                                    for (int i = 0; i < ((CollectionBase)instance.FolderPages).Count; i++)
                                        {
                                        if (Globals.CompareOBDELIXStrings(instance.FolderPages[i].PageType, typeName))
                                            throw new ApplicationException("An item with the '" + typeName + "' type name was already added to the collection.");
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
                    else
                        if (e.Component is OBDELIXCommandBar && Globals.CompareOBDELIXStrings(e.Member.Name, "CommandBarName"))
                        {
                        }
                }
            }

        /// <summary>
        /// Shows an exception through the designer's UI service when one is available. Otherwise it
        /// uses a message box, falling back to the exception's ToString when its Message is empty.
        /// </summary>
        private void DisplayError(Exception e) 
            {
			IUIService uiSrv = (IUIService)GetService(typeof(IUIService));
			if (uiSrv != null) 
				{
				uiSrv.ShowError(e);
				}
			else 
				{
				string message = e.Message;
				if (message == null || message.Length == 0) 
					{
					message = e.ToString();
					}
				MessageBox.Show(message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
            }

        /// <summary>
        /// Sets Ribbons to value on every control in the collection and recurses into each
        /// control's child controls, so a whole ribbon subtree gets the same value. The writes go
        /// through property descriptors, so the change service sees each one.
        /// </summary>
        private void UpdateRibbonsProperty(OBDELIXRibbonControlCollection collection, ObroVik.MSO.OBDELIXRibbons value)
            {
            for (int i = 0; i < collection.Count; i++)
                {
                TypeDescriptor.GetProperties(collection[i])["Ribbons"].SetValue(collection[i], value);
                if (collection[i].AsRibbon.Controls != null)
                    UpdateRibbonsProperty(collection[i].AsRibbon.Controls, value);
                }
            }

        /// <summary>
        /// Before an ImageList is removed, clears every reference to it. Command bar buttons and
        /// ribbon components that name it directly lose their ImageList. Those that rely on the
        /// module's shared Images list, when that is the one being removed, get Image -1. An
        /// advanced control that holds it as Control loses it. The module's Images is cleared only
        /// when at least one component was relying on it.
        /// </summary>
        protected virtual void ComponentRemoving(object sender, ComponentEventArgs e)
            {
            bool aboutToRemove = false;
            if (e.Component is ImageList)
                {
                // Every component in the module's container is checked; components of other kinds
                // are left alone.
                for (int i = 0; i < instance.Container.Components.Count; i++)
                    {
                    IComponent comp = instance.Container.Components[i];
                    if (comp is OBDELIXCommandBarButton)
                        {
                        OBDELIXCommandBarButton button = comp as OBDELIXCommandBarButton;
                        if (button.ImageList == null)
                            {
                            // A button without its own list draws from the module's Images, so its
                            // image index is reset when that shared list goes.
                            if (e.Component.Equals(instance.Images))
                                {
                                aboutToRemove = true;
                                button.Image = -1;
                                }
                            }
                        else if (e.Component.Equals(button.ImageList))
                            button.ImageList = null;
                        }
                    else if (comp is OBDELIXCommandBarAdvancedControl)
                        {
                        OBDELIXCommandBarAdvancedControl btn = comp as OBDELIXCommandBarAdvancedControl;
                        if (btn.Control != null && e.Component.Equals(btn.Control))
                            btn.Control = null;
                        }
                    // Ribbon components are checked separately from command bar controls, using
                    // the same rules.
                    if (comp is ObroVik.MSO.IADXRibbonComponent)
                        {
                        ObroVik.MSO.IADXRibbonComponent button = comp as ObroVik.MSO.IADXRibbonComponent;
                        if (button.ImageList == null)
                            {
                            if (e.Component.Equals(instance.Images))
                                {
                                aboutToRemove = true;
                                button.Image = -1;
                                }
                            }
                        else if (e.Component.Equals(button.ImageList))
                            button.ImageList = null;
                        }
                    }
                }
            // When no component used the shared list, instance.Images is not cleared here.
            if (aboutToRemove == true)
                {
                instance.Images = null;
                }
            }

        /// <summary>
        /// After any removal, reports AddinName as changed with the same old and new value, so the
        /// designer treats the module itself as modified.
        /// </summary>
        protected virtual void ComponentRemoved(object sender, ComponentEventArgs e)
            {
            RaiseComponentChanged(TypeDescriptor.GetProperties(instance)["AddinName"], instance.AddinName, instance.AddinName);
            }

        /// <summary>
        /// Refuses a new component that would duplicate a singleton. This covers an events
        /// component with a ClassName already present, a control adapter for a HostType already
        /// present, and a second ribbon component whose xmlType is "qat" or "officeMenu". Throwing
        /// here makes the host's CreateComponent fail.
        /// </summary>
        protected virtual void ComponentAdding(object sender, ComponentEventArgs e)
            {
            if (e.Component is ObroVik.MSO.OBDELIXBaseAppEvents)
                {
                int i = 0;
                string className = (e.Component as ObroVik.MSO.OBDELIXBaseAppEvents).ClassName;
                for (int j = 0; j < instance.Container.Components.Count; j++)
                    {
                    IComponent item = instance.Container.Components[j];
                    if (item is ObroVik.MSO.OBDELIXBaseAppEvents && Globals.CompareOBDELIXStrings(className, (item as ObroVik.MSO.OBDELIXBaseAppEvents).ClassName))
                        {
                        i++;
                        }
                    }
                if (i > 0)
                    throw new Exception("This components is already added.");
                }
            else
                {
                // Adapters are recognised by their ToString containing the adapter name rather
                // than by type, and HostType is read by reflection, including non-public
                // properties.
                if (Globals.IndexOfOBDELIXString(e.Component.ToString(), "OBDELIXControlAdapter") >= 0)
                {
                    int i = 0;
                    ObroVik.MSO.OBDELIXOfficeHostApp hostType = 
                        (ObroVik.MSO.OBDELIXOfficeHostApp)Convert.ToInt32(e.Component.GetType().InvokeMember("HostType", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, e.Component, null));
                    for (int j = 0; j < instance.Container.Components.Count; j++)
                        {
                        IComponent item = instance.Container.Components[j];
                        if (Globals.IndexOfOBDELIXString(item.ToString(), "OBDELIXControlAdapter") >= 0 && (int)hostType == 
                                Convert.ToInt32(item.GetType().InvokeMember("HostType", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, item, null)))
                            {
                            i++;
                            }
                        }
                    if (i > 0)
                        throw new Exception("This type of the host adapters is already added.");
                }
                else
                if (e.Component is ObroVik.MSO.IADXRibbonComponent)
                    {
                    int i = 0;
                    // Only the quick access toolbar and office menu kinds are limited; other
                    // ribbon components may be added any number of times.
                    string xmlType = (e.Component as ObroVik.MSO.IADXRibbonComponent).XmlType;
                    if (Globals.CompareOBDELIXStrings(xmlType, "qat") ||
                        Globals.CompareOBDELIXStrings(xmlType, "officeMenu"))
                        {
                        for (int j = 0; j < instance.Container.Components.Count; j++)
                            {
                            IComponent item = instance.Container.Components[j];
                            if (item is ObroVik.MSO.IADXRibbonComponent && Globals.CompareOBDELIXStrings(xmlType, (item as ObroVik.MSO.IADXRibbonComponent).XmlType))
                                {
                                i++;
                                }
                            }
                        }
                    if (i > 0)
                        throw new Exception("This components is already added.");
                    }
                }
            }

        /// <summary>
        /// Plain stored value with no side effects in this class.
        /// </summary>
        public int EditRibbonControls
            {
            set{editRibbonControls = value;}
            get{return editRibbonControls;}
            }

        /// <summary>
        /// Repairs identifiers after a component is added. A command bar whose CommandBarTag
        /// matches another bar gets a new Guid tag and its CommandBarName reset to its site name. A
        /// command bar control with a clashing ControlTag gets a new Guid tag. A ribbon component
        /// with an empty Id gets a generated one.
        /// </summary>
        protected virtual void ComponentAdded(object sender, ComponentEventArgs e)
            {
            if (e.Component is OBDELIXCommandBar)
                {
                OBDELIXCommandBar newCmdBar = e.Component as OBDELIXCommandBar;
                string newTag = newCmdBar.CommandBarTag;
                foreach (IComponent comp in instance.Container.Components)
                    {
                    // The new bar is in the container by now, so it is skipped with Equals to
                    // avoid matching itself.
                    if (comp is OBDELIXCommandBar && comp.Equals(newCmdBar) == false && 
                        Globals.CompareOBDELIXStrings(newTag, (comp as OBDELIXCommandBar).CommandBarTag))
                        {
                        // Only the first clash matters, because the new Guid tag is unique and the
                        // handler returns.
                        newCmdBar.CommandBarTag = System.Guid.NewGuid().ToString();
                        newCmdBar.CommandBarName = newCmdBar.Site.Name;
                        return;
                        }
                    }
                }
            else
                if (e.Component is OBDELIXCommandBarControl)
                {
                OBDELIXCommandBarControl newCmdBar = e.Component as OBDELIXCommandBarControl;
                string newTag = newCmdBar.ControlTag;
                foreach (IComponent comp in instance.Container.Components)
                    {
                    if (comp is OBDELIXCommandBarControl && comp.Equals(newCmdBar) == false && 
                        Globals.CompareOBDELIXStrings(newTag, (comp as OBDELIXCommandBarControl).ControlTag))
                        {
                        // Controls keep their caption; only the tag is replaced.
                        newCmdBar.ControlTag = System.Guid.NewGuid().ToString();
                        return;
                        }
                    }
                }
            else
                if (e.Component is ObroVik.MSO.IADXRibbonComponent)
                {
                ObroVik.MSO.IADXRibbonComponent newComp = e.Component as ObroVik.MSO.IADXRibbonComponent;
                if (newComp.Id == string.Empty)
                    {
                    // A new ribbon component gets an id like "obdelixRibbonTab_" plus 32 hex digits.
                    // This is the GUID in "B" format with braces and hyphens removed.
                    newComp.Id = newComp.GetType().Name.Replace("OBDELIX", "obdelix") + "_" + System.Guid.NewGuid().ToString("B");
                    newComp.Id = newComp.Id.Replace("-", string.Empty);
                    newComp.Id = newComp.Id.Replace("{", string.Empty);
                    newComp.Id = newComp.Id.Replace("}", string.Empty);
                    }
                }
            }

        /// <summary>
        /// Detaches the six handlers attached in Initialize, only when disposing and when the
        /// service was found. New delegates over the same methods are equal to the attached ones,
        /// so removal matches them. base.Dispose runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && iComponentChangeService != null) 
                {
                iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(this.ComponentPropertyChanged);
                iComponentChangeService.ComponentChanging -= new ComponentChangingEventHandler(this.ComponentPropertyChanging);
                iComponentChangeService.ComponentAdding -= new ComponentEventHandler(this.ComponentAdding);
                iComponentChangeService.ComponentAdded -= new ComponentEventHandler(this.ComponentAdded);
                iComponentChangeService.ComponentRemoving -= new ComponentEventHandler(this.ComponentRemoving);
                iComponentChangeService.ComponentRemoved -= new ComponentEventHandler(this.ComponentRemoved);
                }
            base.Dispose(disposing);
            }
		#endregion
        }
    }
