/*
 * Provides an abstract component designer that finds the running Visual Studio automation object
 * through the COM Running Object Table, then walks the first active project's code model and lists
 * classes whose base is the type returned by FormType. ScanADXXForms calls GetDTE and keeps the
 * result in dteObj. ProcessItems then recurses through project items and hands namespaces to
 * ProcessNamespace and classes to ProcessClass. ProcessClass asks ProcessBases whether to add the
 * class name to a ListBox. Each late-bound COM object fetched along the way is released in a
 * finally block. Utils builds Office add-in registry keys under HKCU or HKLM and clears their
 * values or subkeys, and Globals holds the subkey names and a trimmed, case-insensitive string
 * comparison.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using PelteLor;

namespace ObroVik.Extensions.Design
{
  /// <summary>
  /// Subclasses supply FormType. Callers use ScanADXXForms to fill a ListBox, and Initialize
  /// prepares per-designer state when the designer is attached.
  /// </summary>
  public abstract class ADXXFormsItemDesigner : ComponentDesigner
  {
    /// <summary>
    /// Given a fresh random Guid on each Initialize call.
    /// </summary>
    private Guid regMenuGroup = Guid.Empty;
    /// <summary>
    /// Looked up from the design host in Initialize; it stays null when the host does not offer the
    /// service, because the result is cast with as.
    /// </summary>
    private IComponentChangeService iComponentChangeService = null;
    /// <summary>
    /// Holds the automation object found by the last GetDTE call made through ScanADXXForms,
    /// exposed through DTEObj; null before a scan or when no moniker matched.
    /// </summary>
    private object dteObj = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {

      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Supplies the base type that ProcessBases compares against; a class is listed when one of its
    /// class bases resolves to this type or to a subclass of it.
    /// </summary>
    internal abstract Type FormType();

    #region Various
    #region VS Commands and Enums

    /// <summary>
    /// Lets the integer Kind values read by late binding be cast and switched on; of these, only
    /// Namespace and Class are acted upon in this class.
    /// </summary>
    internal enum vsCMElement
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
    /// Cast from the Access property in ProcessClass. vsCMAccessProjectOrProtected is 12, the
    /// bitwise OR of Project (4) and Protected (8).
    /// </summary>
    internal enum vsCMAccess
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
    /// PreserveSig = false makes the marshaller turn a failing HRESULT into a thrown exception
    /// instead of returning it.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet=CharSet.Unicode, PreserveSig = false)]
    public static extern 		
      void RegisterTypeLib(UCOMITypeLib ptlib, [MarshalAs(UnmanagedType.LPWStr)]string szFullPath, [MarshalAs(UnmanagedType.LPWStr)]string  szHelpDir);

    /// <summary>
    /// Takes the library Guid by ref together with its major and minor version, locale id and
    /// platform kind, with the same exception-on-failure marshalling as RegisterTypeLib.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet=CharSet.Unicode, PreserveSig = false)]
    public static extern 		
      void UnRegisterTypeLib(ref Guid g, ushort wVerMajor, ushort wVerMinor, Int32 LCID, SYSKIND syskind);
    #endregion

    /// <summary>
    /// PreserveSig is left at its default here, so the HRESULT comes back as the int return value
    /// and the table arrives through the out parameter.
    /// </summary>
    [DllImport("ole32.dll")]
    public static extern int GetRunningObjectTable(int reserved, out UCOMIRunningObjectTable prot);

    [DllImport("ole32.dll")]
    public static extern int CreateBindCtx(int reserved, out UCOMIBindCtx ppbc);

    /// <summary>
    /// Trims both strings and compares them ignoring case under the invariant culture, so " .SLN"
    /// and ".sln" are equal; a null argument throws NullReferenceException from Trim.
    /// </summary>
    public static bool CompareOBDELIXStrings(string str1, string str2)
    { if (String.Compare(str1.Trim(), str2.Trim(), true, System.Globalization.CultureInfo.InvariantCulture) == 0) return true; else return false; }
    #endregion

    #region DTE and Scan Functions
    public object DTEObj
    { get { return dteObj; } }

    /// <summary>
    /// Walks every moniker registered in the Running Object Table and accepts one of two matches.
    /// The first is a name that starts with "!VisualStudio.DTE" and ends with this process id; that
    /// object is returned as is. The second is a name with a .sln extension: its object is a
    /// solution, and its Parent is taken as the DTE. That DTE is accepted when its main window
    /// handle equals the handle MainWindowFinder found for this process, or when that lookup threw.
    /// With process id 4120, the name "!VisualStudio.DTE:4120" matches the first rule.
    /// </summary>
    internal static void GetDTE(out object dteObj)
    {
      // Cleared first so the out parameter is null when the loop ends without a match.
      dteObj = null;
      int fetched;
      UCOMIRunningObjectTable uCOMIRunningObjectTable;
      UCOMIEnumMoniker uCOMIEnumMoniker;
      UCOMIBindCtx uCOMIBindCtx; string displayName;
      string trimmedPID; int foregroundWindowHwnd = 0;

      // Get the handle to the ROT
      GetRunningObjectTable(0, out uCOMIRunningObjectTable);
      // Enumerate the Monikers in the ROT
      uCOMIRunningObjectTable.EnumRunning(out uCOMIEnumMoniker);
      // Starts the enumeration from the first registered moniker.
      uCOMIEnumMoniker.Reset();
      // Next fills this single-slot array with one moniker per call.
      UCOMIMoniker[] monikers = new UCOMIMoniker[1];
      bool failBackIsActive = false;
      trimmedPID = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
      // When the window lookup throws, failBackIsActive lets the first .sln moniker be accepted
      // whatever its window handle is.
      try
      {
        int v = System.Diagnostics.Process.GetCurrentProcess().Id;
        foregroundWindowHwnd = (int)MainWindowFinder.Find(v);
      }
      catch { failBackIsActive = true; }

      // Next returns 0 (S_OK) while it fetched a moniker, and any other value ends the loop.
      while (uCOMIEnumMoniker.Next(1, monikers, out fetched) == 0)
      {
        // A fresh bind context is created for each moniker's GetDisplayName call.
        CreateBindCtx(0, out uCOMIBindCtx);
        monikers[0].GetDisplayName(uCOMIBindCtx, null, out displayName);

        // The match tied to this process wins at once, without any window check.
        if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(trimmedPID))
        {
          uCOMIRunningObjectTable.GetObject(monikers[0], out dteObj);

          break;
        }
        else if (System.IO.Path.HasExtension(displayName) && Globals.CompareOBDELIXStrings(System.IO.Path.GetExtension(displayName), ".sln"))
        {
          uCOMIRunningObjectTable.GetObject(monikers[0], out dteObj);

          // Reads Parent, MainWindow and HWnd through reflection-based late binding, so only the
          // property names are relied upon.
          object objDTE = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
          object objWindow = objDTE.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, objDTE, null);
          int iHwnd = Convert.ToInt32(objWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objWindow, null));

          // A solution owned by another Visual Studio window is dropped, and dteObj is reset so a
          // later failed match leaves it null.
          if (foregroundWindowHwnd == iHwnd || failBackIsActive)
          {
            dteObj = objDTE;
            break;
          }
          else
            dteObj = null;
        }
      }
    }

    /// <summary>
    /// Performs the same Running Object Table search as GetDTE, using the WindowsAPI imports and
    /// this class's invariant-culture comparison. It writes the match straight into the dteObj
    /// field and does not clear the field first, so when nothing matches the field keeps its
    /// earlier value.
    /// </summary>
    private void GetDTE_old()
    {
      int fetched;
      UCOMIRunningObjectTable uCOMIRunningObjectTable;
      UCOMIEnumMoniker uCOMIEnumMoniker;
      UCOMIBindCtx uCOMIBindCtx; string displayName;
      string trimmedPID; int foregroundWindowHwnd = 0;

      // Get the handle to the ROT
      WindowsAPI.GetRunningObjectTable(0, out uCOMIRunningObjectTable);
      // Enumerate the Monikers in the ROT
      uCOMIRunningObjectTable.EnumRunning(out uCOMIEnumMoniker);
      uCOMIEnumMoniker.Reset();
      UCOMIMoniker[] monikers = new UCOMIMoniker[1];
      bool failBackIsActive = false;
      int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
      trimmedPID = pid.ToString();
      try
      {
        // Converts the handle returned by MainWindowFinder to an int for comparison with the DTE
        // main window's HWnd.
        foregroundWindowHwnd = Convert.ToInt32(MainWindowFinder.Find(pid));
      }
      catch { failBackIsActive = true; }

      while (uCOMIEnumMoniker.Next(1, monikers, out fetched) == 0)
      {
        WindowsAPI.CreateBindCtx(0, out uCOMIBindCtx);
        monikers[0].GetDisplayName(uCOMIBindCtx, null, out displayName);
        if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(trimmedPID))
        {
          uCOMIRunningObjectTable.GetObject(monikers[0], out dteObj);
          break;
        }
        else if (System.IO.Path.HasExtension(displayName) && CompareOBDELIXStrings(System.IO.Path.GetExtension(displayName), ".sln"))
        {
          uCOMIRunningObjectTable.GetObject(monikers[0], out dteObj);

          object objDTE = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
          object objWindow = objDTE.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, objDTE, null);
          int iHwnd = Convert.ToInt32(objWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objWindow, null));

          if (foregroundWindowHwnd == iHwnd || failBackIsActive)
          {
            dteObj = objDTE;
            break;
          }
          else
            dteObj = null;
        }
      }
    }

    /// <summary>
    /// Reads the late-bound Bases collection of a code class and checks each base whose Kind is
    /// Class. It resolves the base's FullName with Type.GetType and returns true when the result is
    /// baseType or derives from it. Every fetched COM wrapper is released in finally blocks, and
    /// those blocks also run on the early return true.
    /// </summary>
    private bool ProcessBases(object classObj, Type baseType)
    {
      object baseObj = null, bases = null;
      vsCMElement kind;
      Type classType;
      string sFullName;

      try
      {
        bases = classObj.GetType().InvokeMember("Bases", BindingFlags.GetProperty, null, classObj, null);
        int count = Convert.ToInt32(bases.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, bases, null));
        // Code-model collections are 1-based, so the loop runs from 1 to Count inclusive.
        for (int i = 1; i <= count; i++)
        {
          // Reset each pass so the finally block never releases the previous base a second time.
          baseObj = null;
          try
          {
            baseObj = bases.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, bases, new object[] { i });
            kind = (vsCMElement)Convert.ToInt32(baseObj.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, baseObj, null));
            if (kind == vsCMElement.vsCMElementClass)
            {
              sFullName = Convert.ToString(baseObj.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, baseObj, null));
              try
              {
                // A name without an assembly is resolved only in the calling assembly and
                // mscorlib; otherwise Type.GetType gives null, IsSubclassOf throws, and the empty
                // catch skips that base.
                classType = Type.GetType(sFullName);
                if (classType.IsSubclassOf(baseType) || classType.Equals(baseType))
                  return true;
              }
              catch { }
            }
          }
          finally
          {
            if (baseObj != null)
              if (Marshal.IsComObject(baseObj))
                Marshal.ReleaseComObject(baseObj);
          }
        }
      }
      finally
      {
        if (bases != null)
          if (Marshal.IsComObject(bases))
            Marshal.ReleaseComObject(bases);
      }
      // Reached when Bases is empty or no class base qualifies.
      return false;
    }

    /// <summary>
    /// Adds the class's full name to listBox when ProcessBases accepts it. The cast to
    /// EnvDTE.CodeClass relies on callers passing only elements whose Kind is Class.
    /// </summary>
    private void ProcessClass(object _class, System.Windows.Forms.ListBox listBox, Type baseType)
    {
      object variable = null;
      vsCMAccess access = (vsCMAccess)Convert.ToInt32(_class.GetType().InvokeMember("Access", BindingFlags.GetProperty, null, _class, null));
      if (ProcessBases(_class, baseType))
      {
        try
        {
          string fullName = ((EnvDTE.CodeClass)_class).FullName;
          listBox.Items.Add(fullName);
        }
        finally
        {
          if (variable != null)
            Marshal.ReleaseComObject(variable);

        }
      }
    }

    /// <summary>
    /// Recurses through nested namespaces and sends each class member to ProcessClass; other member
    /// kinds are ignored. Each member's wrapper is released after its recursive call returns, and
    /// the Members collection is released once the loop ends, even if an exception escapes.
    /// </summary>
    private void ProcessNamespace(object _namespace, System.Windows.Forms.ListBox listBox, Type baseType)
    {
      object members = null;
      string fullName;

      try
      {
        fullName = ((EnvDTE.CodeNamespace)_namespace).FullName;
        members = ((EnvDTE.CodeNamespace)_namespace).Members;
        int count = ((EnvDTE.CodeElements)members).Count;
        // Members is a 1-based code-model collection, so the loop runs from 1 to Count inclusive.
        for (int i = 1; i <= count; i++)
        {
          object variable = null;
          try
          {
            variable = members.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, members, new object[] { i });
            vsCMElement element = (vsCMElement)(Convert.ToInt32(variable.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, variable, null)));
            switch (element)
            {
              case vsCMElement.vsCMElementNamespace:
                ProcessNamespace(variable, listBox, baseType);
                break;
              case vsCMElement.vsCMElementClass:
                ProcessClass(variable, listBox, baseType);  // process classes in namespace
                break;
            }
          }
          finally
          {
            if (variable != null)
              if (Marshal.IsComObject(variable))
                Marshal.ReleaseComObject(variable);
          }
        }
      }
      finally
      {
        if (members != null)
          if (Marshal.IsComObject(members))
            Marshal.ReleaseComObject(members);
      }
    }

    /// <summary>
    /// Walks the ProjectItems of a project or project item. An item without a FileCodeModel, such
    /// as a folder, is searched recursively, and any exception from that recursion is discarded. An
    /// item with a FileCodeModel has each top-level namespace or class dispatched to
    /// ProcessNamespace or ProcessClass.
    /// </summary>
    private void ProcessItems(object rootObj, System.Windows.Forms.ListBox listBox, Type baseType)
    {
      object fileCodeModel = null; ;
      object codeElements = null;
      object element = null;
      object projectItem = null;
      object projectItems = null;
      int count, countMe;
      int i,me;

      try
      {
        // A null root returns early; the outer finally still runs but has nothing to release.
        if (rootObj == null) return;
        projectItems = rootObj.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, rootObj, null);
        if (projectItems == null) return;
        countMe = Convert.ToInt32(projectItems.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, projectItems, null));

        for (i = 1; i <= countMe; i++)
        {
          // Cleared each pass so the finally block does not release the previous item's wrappers a
          // second time.
          projectItem = null;
          fileCodeModel = null;
          codeElements = null;
          try
          {
            projectItem = projectItems.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, projectItems, new object[] { i });
            // A null item ends this level's loop and returns, and the finally blocks still release
            // whatever was fetched.
            if (projectItem == null) return;
            fileCodeModel = projectItem.GetType().InvokeMember("FileCodeModel", BindingFlags.GetProperty, null, projectItem, null);
            // continue still runs the inner finally, so projectItem is released after its
            // sub-items are scanned.
            if (fileCodeModel == null)
            {
              try
              {
                ProcessItems(projectItem, listBox, baseType);
              }
              catch { }
              continue;
            }

            if (fileCodeModel != null)
            {
              codeElements = fileCodeModel.GetType().InvokeMember("CodeElements", BindingFlags.GetProperty, null, fileCodeModel, null);
              me = Convert.ToInt32(codeElements.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, codeElements, null));

              for (count = 1; count <= me; count++)
              {
                element = null;

                try
                {
                  element = codeElements.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, codeElements, new object[] { count });
                  vsCMElement kind = (vsCMElement)Convert.ToInt32(element.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, element, null));

                  switch (kind)
                  {
                    case vsCMElement.vsCMElementNamespace:
                      ProcessNamespace(element, listBox, baseType);
                      break;
                    case vsCMElement.vsCMElementClass:
                      ProcessClass(element, listBox, baseType);
                      break;
                  }
                }
                finally
                {
                  if (element != null)
                    if (Marshal.IsComObject(element))
                      Marshal.ReleaseComObject(element);
                }
              }
            }
            else
              ProcessItems(projectItem, listBox, baseType);
          }
          finally
          {
            // Releases the wrappers innermost first: the elements, then the code model, then the
            // item.
            if (codeElements != null)
              if (Marshal.IsComObject(codeElements))
                Marshal.ReleaseComObject(codeElements);
            if (fileCodeModel != null)
              if (Marshal.IsComObject(fileCodeModel))
                Marshal.ReleaseComObject(fileCodeModel);
            if (projectItem != null)
              if (Marshal.IsComObject(projectItem))
                Marshal.ReleaseComObject(projectItem);
          }
        }
      }
      finally
      {
        // The collection wrapper is released after all its items, and also on the early returns.
        if (projectItems != null)
          if (Marshal.IsComObject(projectItems))
            Marshal.ReleaseComObject(projectItems);
      }
    }
    /// <summary>
    /// Finds the DTE and throws ApplicationException when none is found. It reads
    /// ActiveSolutionProjects as an Array and returns without touching listBox when that array is
    /// empty. Otherwise it scans only the first project and appends the matching class names.
    /// Existing listBox entries are not cleared.
    /// </summary>
    public void ScanADXXForms(System.Windows.Forms.ListBox listBox)
    {
      Object ProjObj = null; ;
      // Written to the field so DTEObj exposes the same object after the scan.
      GetDTE(out dteObj);

      if (DTEObj == null)
        throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");

      Array projects = DTEObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, DTEObj, null) as Array;

      if (projects.Length == 0)
      {
        return;
      }

      try
      {
        ProjObj = projects.GetValue(0);
        // Suspends repainting while names are appended; the matching EndUpdate is in the finally
        // block, so painting resumes even when the scan throws.
        listBox.BeginUpdate();
        {
          if (ProjObj != null)
          {
            string classKind = Convert.ToString(ProjObj.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, ProjObj, new object[] { }));
            if (classKind.ToUpper() == "{656346D9-4656-40DA-A068-22D5425D4639}")
            {
            }
          };

          // FormType supplies the base type that each class is tested against.
          ProcessItems(ProjObj, listBox, FormType());

        };
      }
      finally
      {
       
        listBox.EndUpdate();

        if (ProjObj != null)
          Marshal.ReleaseComObject(ProjObj);
      }
    }
    #endregion

    /// <summary>
    /// base.Initialize runs first so the component is attached before GetService asks its site for
    /// IComponentChangeService.
    /// </summary>
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      base.Initialize(component);
      regMenuGroup = System.Guid.NewGuid();
      iComponentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
    }
  }

  /// <summary>
  /// Each root method picks HKCU when CurrentUser is true and HKLM otherwise, then opens
  /// Software\Microsoft\Office\&lt;application&gt;\AddIns, or Common\VSTOUserData. Only the last
  /// level is opened writable. A missing level makes OpenSubKey return null, so the next call
  /// throws, and the catch turns that failure, or a denied access, into a null result.
  /// </summary>
  class Utils
  {
    /// <summary>
    /// Creates Software if it is absent, then opens Microsoft\Office\Common\VSTOUserData writable.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey VSTOUserData(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = null;
        if (CurrentUser == true)
          reg = Microsoft.Win32.Registry.CurrentUser;
        else
          reg = Microsoft.Win32.Registry.LocalMachine;
        if (reg != null)
          reg = reg.CreateSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("Common").OpenSubKey("VSTOUserData", true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Resolves VSTOUserData\&lt;AssemblyName&gt;\ADXXOL, the non-root Outlook name; a null from
    /// VSTOUserData or any missing level ends in null.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey VstoOutlookFormAddinModuleRegistryKey(bool CurrentUser, string AssemblyName)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = VSTOUserData(CurrentUser).OpenSubKey(AssemblyName, true).OpenSubKey(Globals.ADXOLForm(false), true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Same chain as the Outlook variant, with the Excel subkey name.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey VstoExcelFormAddinModuleRegistryKey(bool CurrentUser, string AssemblyName)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = VSTOUserData(CurrentUser).OpenSubKey(AssemblyName, true).OpenSubKey(Globals.ADXXLForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Same chain, with the Word subkey name.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey VstoWordFormAddinModuleRegistryKey(bool CurrentUser, string AssemblyName)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = VSTOUserData(CurrentUser).OpenSubKey(AssemblyName, true).OpenSubKey(Globals.ADXWDForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Same chain, with the PowerPoint subkey name.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey VstoPowerPointFormAddinModuleRegistryKey(bool CurrentUser, string AssemblyName)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = VSTOUserData(CurrentUser).OpenSubKey(AssemblyName, true).OpenSubKey(Globals.ADXPPForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey OutlookAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = null;
        if (CurrentUser == true)
          reg = Microsoft.Win32.Registry.CurrentUser;
        else
          reg = Microsoft.Win32.Registry.LocalMachine;
        if (reg != null)
          reg = reg.CreateSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("Outlook").OpenSubKey("AddIns", true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Uses the root Outlook name, so the result is AddIns\OBDELIXForm.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey OutlookFormAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = OutlookAddinsRegistryKey(CurrentUser).OpenSubKey(Globals.ADXOLForm(true), true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Goes through the add-in's ProgID subkey and then the non-root Outlook name:
    /// AddIns\&lt;ProgID&gt;\ADXXOL.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey OutlookFormAddinModuleRegistryKey(bool CurrentUser, string ProgID)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = OutlookAddinsRegistryKey(CurrentUser).OpenSubKey(ProgID, true).OpenSubKey(Globals.ADXOLForm(false), true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey ExcelAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = null;
        if (CurrentUser == true)
          reg = Microsoft.Win32.Registry.CurrentUser;
        else
          reg = Microsoft.Win32.Registry.LocalMachine;
        if (reg != null)
          reg = reg.CreateSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("Excel").OpenSubKey("AddIns", true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey ExcelFormAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = ExcelAddinsRegistryKey(CurrentUser).OpenSubKey(Globals.ADXXLForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// Resolves AddIns\&lt;ProgID&gt;\ADXXLForm; the Word and PowerPoint module methods below
    /// follow the same pattern.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey ExcelFormAddinModuleRegistryKey(bool CurrentUser, string ProgID)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = ExcelAddinsRegistryKey(CurrentUser).OpenSubKey(ProgID, true).OpenSubKey(Globals.ADXXLForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey WordAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = null;
        if (CurrentUser == true)
          reg = Microsoft.Win32.Registry.CurrentUser;
        else
          reg = Microsoft.Win32.Registry.LocalMachine;
        if (reg != null)
          reg = reg.CreateSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("Word").OpenSubKey("AddIns", true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey WordFormAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = WordAddinsRegistryKey(CurrentUser).OpenSubKey(Globals.ADXWDForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey WordFormAddinModuleRegistryKey(bool CurrentUser, string ProgID)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = WordAddinsRegistryKey(CurrentUser).OpenSubKey(ProgID, true).OpenSubKey(Globals.ADXWDForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey PowerPointAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = null;
        if (CurrentUser == true)
          reg = Microsoft.Win32.Registry.CurrentUser;
        else
          reg = Microsoft.Win32.Registry.LocalMachine;
        if (reg != null)
          reg = reg.CreateSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("PowerPoint").OpenSubKey("AddIns", true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey PowerPointFormAddinsRegistryKey(bool CurrentUser)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = PowerPointAddinsRegistryKey(CurrentUser).OpenSubKey(Globals.ADXPPForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    internal static Microsoft.Win32.RegistryKey PowerPointFormAddinModuleRegistryKey(bool CurrentUser, string ProgID)
    {
      try
      {
        Microsoft.Win32.RegistryKey reg = PowerPointAddinsRegistryKey(CurrentUser).OpenSubKey(ProgID, true).OpenSubKey(Globals.ADXPPForm, true);
        return reg;
      }
      catch
      {
        return null;
      }
    }
    /// <summary>
    /// A null key does nothing. Because the catch sits outside the loop, the first failing
    /// DeleteValue ends the loop, and the values deleted before it stay deleted.
    /// </summary>
    public static void DeleteAllValuesForTheRegistryKey(Microsoft.Win32.RegistryKey regKey)
    {
      try
      {
        if (regKey != null)
        {
          string[] vNames = regKey.GetValueNames();

          for (int i = 0; i < vNames.Length; i++)
            regKey.DeleteValue(vNames[i]);
        }
      }
      catch 
      {

      }
    }
    /// <summary>
    /// Deletes each direct subkey whose name contains filter, or every subkey when filter is empty;
    /// for example, "XL" removes "ADXXLForm" but keeps "ADXPPForm". DeleteSubKey throws for a
    /// subkey that has children of its own, and that exception silently ends the loop.
    /// </summary>
    public static void DeleteAllKeysForTheRegistryKey(Microsoft.Win32.RegistryKey regKey, string filter)
    {
      try
      {
        if (regKey != null)
        {
          string[] keyNames = regKey.GetSubKeyNames();

          for (int i = 0; i < keyNames.Length; i++)
            if (keyNames[i].IndexOf(filter) > -1 || filter.Length == 0)
              regKey.DeleteSubKey(keyNames[i]);
        }
      }
      catch
      {

      }
    }
  }

  /// <summary>
  /// Holds the subkey names used by Utils and the comparison that GetDTE uses to recognise ".sln"
  /// monikers.
  /// </summary>
  internal class Globals
  {
    /// <summary>
    /// The Outlook name depends on the level: "OBDELIXForm" under AddIns, "ADXXOL" under a module key.
    /// </summary>
    public static string ADXOLForm(bool root)
    {
      if (root)
        return "OBDELIXForm";
      else
        return "ADXXOL";
    }
    /// <summary>
    /// Read by Utils as the last path level under an add-in key.
    /// </summary>
    public static string ADXXLForm = "ADXXLForm";
    public static string ADXPPForm = "ADXPPForm";
    public static string ADXWDForm = "ADXWDForm";

    /// <summary>
    /// These fields are public and not readonly, so a change here alters every CompareOBDELIXStrings
    /// call.
    /// </summary>
    static public System.Globalization.CultureInfo OBDELIXCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
    /// <summary>
    /// Trims both strings and compares them ignoring case under OBDELIXCultureInfo; a null argument
    /// throws NullReferenceException from Trim.
    /// </summary>
    public static bool CompareOBDELIXStrings(string str1, string str2)
    { if (String.Compare(str1.Trim(), str2.Trim(), true, OBDELIXCultureInfo) == 0) return true; else return false; }

  }
}
