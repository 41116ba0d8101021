/*
 * Registers and unregisters the add-in assembly and its companion library for COM. It also
 * dispatches messages posted to a hidden native window and relays Word application events to the
 * add-in's document modules and user handlers. During setup, DoAfterInstall registers the library
 * unless it is already cached, exports its type library, adds it to the global assembly cache,
 * then registers the add-in and writes a marker key; RemoveLibrary reverses this and uses the
 * cache reference count to decide whether the shared library is still needed. InternalMessaging
 * turns posted messages into shortcut clicks, ribbon invalidations, task-pane creation and
 * color-scheme updates. The Word sink helpers advise the host's connection point and route events
 * through WordApplicationEvents_BaseLogic, which binds document modules by custom property and
 * releases the COM arguments it receives.
 */
using System;
using System.IO;
using System.Configuration.Install;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Runtime;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Resources;
using ObroVik.MSO;
using Extensibility;

namespace ObroVik.MSO {
  public partial class OBDELIXAddinModule : Component, IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints {

    // reference to the singleton instance
    public static OBDELIXAddinModule CurrentInstance = null;

    #region Registration Helper
    /// <summary>
    /// For each registrable type, points the InprocServer32 default value of its CLSID at a full
    /// mscoree.dll path. This happens only when the CLSID's stored ProgID equals the type's own
    /// ProgID, so entries owned by another ProgID are left alone. Any failure for one type is
    /// swallowed and the loop moves on to the next type.
    /// </summary>
    private void SetFullPathForMscoree (Assembly assembly, RegistrationServices regService, string mscoreePath) {

      Guid aGuid = Guid.Empty;
      string progId;

      //--- retrieve all registrable types defined in a given assembly
      Type []types = regService.GetRegistrableTypesInAssembly (assembly);
      foreach (Type atype in types) {
        try {
          aGuid = atype.GUID;
          progId = regService.GetProgIdForType (atype);

          // Types without a GUID or ProgID have no CLSID entry to fix and are skipped.
          if ((aGuid != Guid.Empty) && (progId != string.Empty)) {
            using (OBDELIXRegistry aKey = OBDELIXRegistry.ClassesRoot.OpenKey ("CLSID\\{" + aGuid.ToString () + "}\\ProgID", false)) {

              if (aKey.CurrentKey != null) {
                string aClsid = (string) aKey.CurrentKey.GetValue ("", string.Empty);
                // The InprocServer32 key is opened and rewritten only after this ProgID match.
                if (Globals.CompareOBDELIXStrings(aClsid, progId)) {
                  using (OBDELIXRegistry anotherKey = OBDELIXRegistry.ClassesRoot.OpenKey ("CLSID\\{" + aGuid.ToString () + "}\\InprocServer32", true)) {
                    if (anotherKey.CurrentKey != null) {
                      // An empty path selects the system folder, giving Path.Combine(system
                      // folder, "mscoree.dll"); every call in this file passes string.Empty.
                      if (mscoreePath == string.Empty) 
                        anotherKey.CurrentKey.SetValue ("", Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.System), "mscoree.dll"));
                      else 
                        anotherKey.CurrentKey.SetValue ("", Path.Combine (mscoreePath, "mscoree.dll"));
                    }
                  }
                }
              }
            }
          }
        } catch {}
      }
    }

    /// <summary>
    /// The "Addin" parameter is the add-in assembly's path; nothing happens when it is missing or
    /// empty. The steps run in order: library COM registration, cache install, add-in registration
    /// with codebase, then the marker key. Each step reports failures through DoErrorQuestion with
    /// its own code from 1 to 4, and answering No there throws, which aborts the installer action.
    /// </summary>
    internal void DoAfterInstall(InstallContext Context)
    {
      string assemblyFileName = Context.Parameters["Addin"];
      if (assemblyFileName != null)
      {
        if (assemblyFileName != string.Empty)
        {
          string basePath = Path.GetDirectoryName(assemblyFileName);
          RegistrationServices regService = new RegistrationServices();

          // The companion library must sit in the same folder as the add-in assembly.
          Assembly dll = Assembly.LoadFrom(Path.Combine(basePath, "ObroVik.MSO.dll"));
          // COM registration and type-library export are skipped when an assembly with this full
          // name is already in the cache.
          if (!GACInstall.IsInstalled(dll.FullName))
          {
            try
            {
              regService.RegisterAssembly(dll, AssemblyRegistrationFlags.None);
              this.SetFullPathForMscoree(dll, regService, string.Empty);
              TypelibExporter exporter = new TypelibExporter();
              System.Runtime.InteropServices.ComTypes.ITypeLib typeLib = exporter.ExportAssembly(dll);
              // The type library is registered from the exporter's output file, with that file's
              // folder as its help directory.
              if (typeLib != null)
                Win32.RegisterTypeLib(typeLib, exporter.TLBName, Path.GetDirectoryName(exporter.TLBName));
            }
            catch (Exception Ex)
            {
              DoErrorQuestion(Ex.Message, Ex.Source, 1);
            }
          }
          try
          {
            // This runs whether or not the library was already cached; the add-in path goes along
            // as the second argument, the same pair later passed to RemoveAssemblyFromCache.
            GACInstall.AddAssemblyToCache(Path.Combine(basePath, "ObroVik.MSO.dll"), assemblyFileName);
          }
          catch (Exception Ex)
          {
            DoErrorQuestion(Ex.Message, Ex.Source, 2);
          }
          try
          {
            Assembly addin = Assembly.LoadFrom(assemblyFileName);
            // SetCodeBase records the add-in's file location so COM can load it from disk; a false
            // return means no COM-visible types and is reported as code 3.
            if (regService.RegisterAssembly(addin, AssemblyRegistrationFlags.SetCodeBase))
            {
              this.SetFullPathForMscoree (addin, regService, string.Empty);
              try
              {
                // The empty key named after the add-in's full name is the marker that
                // RemoveLibrary deletes and counts; failing to create it is ignored.
                using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\" + addin.FullName)) { }
              }
              catch {}
            }
            else
              DoErrorQuestion("The assembly " + addin.FullName + " contains no eligible types.", "ObroVik .NET", 3);
          }
          catch (Exception Ex)
          {
            // When the installation was canceled, the user is not asked and an
            // ApplicationException stops the registration.
            if (Globals.AddinInstallationCanceled)
              throw new ApplicationException("The registration process has been canceled.");
            else
              DoErrorQuestion(Ex.Message, Ex.Source, 4);
          }
        }
      }
    }
    /// <summary>
    /// Shows the message with its code, e.g. "... The error code is 2.", and Yes/No buttons; Yes
    /// returns and installation goes on, No rethrows the message as an Exception.
    /// </summary>
    private void DoErrorQuestion(string message, string source, int code)
    {
      if (MessageBox.Show(message + " The error code is " + code.ToString() + ".\r\nClick 'Yes' to continue.", source, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
        throw new Exception(message);
    }

    /// <summary>
    /// Undoes DoAfterInstall: deletes the add-in's marker, unregisters the add-in, and removes the
    /// shared library when no other reference remains. Each step swallows its own errors so later
    /// steps still run.
    /// </summary>
    private void RemoveLibrary(string addinPath, string progIds)
    {
      bool hasFrameworks = false;

      if (addinPath != null)
        if (addinPath != string.Empty)
        {
          Assembly addin = Assembly.LoadFrom(addinPath);
          Assembly DotNetDll = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(addinPath), "ObroVik.MSO.dll"));

          try
          {
            using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\", true))
              if (key.CurrentKey != null)
                key.CurrentKey.DeleteSubKey(addin.FullName);
            // After deleting this add-in's marker, the flag is set only when the product key has
            // no markers left.
            using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\", false))
              if (key.CurrentKey != null && key.CurrentKey.GetSubKeyNames().Length == 0)
                hasFrameworks = true;
            // With no markers left, the product's parent entry is removed; otherwise it stays for
            // the remaining add-ins.
            if (hasFrameworks)
              using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", true))
                if (key.CurrentKey != null)
                  key.CurrentKey.DeleteSubKey("ObroVik .NET", false);
          }
          catch {}

          RegistrationServices regService = new RegistrationServices();
          try
          {
            regService.UnregisterAssembly(addin);
          }
          catch {}

          // The count stays 0 when the cache query throws.
          int aCount = 0;
          try {aCount = GACInstall.GetReferenceCount(DotNetDll.FullName);}
          catch {}
          // Example: a count of 1 gives 0 <= 0, so this add-in holds the last reference and the
          // type library, the shared folder and the library's COM registration are removed; a
          // count of 3 keeps them. A count of 0 also takes this path.
          if (aCount - 1 <= 0)
            try
            {
              Guid guid = Marshal.GetTypeLibGuidForAssembly(DotNetDll);
              // The type library is identified by its GUID and the library's major and minor
              // version, with locale 0 and a Win32 system kind.
              try {Win32.UnRegisterTypeLib(ref guid, (ushort)DotNetDll.GetName().Version.Major, (ushort)DotNetDll.GetName().Version.Minor, 0, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);}
              catch {}

              string fd = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
              // The folder is named after the library's full name and is deleted with its
              // contents.
              fd = Path.Combine(fd, "ObroVik\\ObroVik.NET\\" + DotNetDll.FullName);
              if (Directory.Exists(fd))
                Directory.Delete(fd, true);

              regService.UnregisterAssembly(DotNetDll);
            }
            catch {}
          // The cache entry is removed only when a positive count was read, using the same path
          // pair as the install.
          if (aCount > 0)
            try {GACInstall.RemoveAssemblyFromCache(DotNetDll.FullName, addinPath);}
            catch {}
        }
    }
    /// <summary>
    /// Uninstall runs the same cleanup as rollback; any exception is discarded so the installer
    /// continues.
    /// </summary>
    internal void DoBeforeUninstall(InstallContext Context)
    {
      try {RemoveLibrary(Context.Parameters["Addin"], Context.Parameters["ProgId"]);}
      catch {}
    }
    /// <summary>
    /// Rollback reuses RemoveLibrary, so a partly finished install is cleaned up the same way.
    /// </summary>
    internal void DoBeforeRollback(InstallContext Context)
    {
      try {RemoveLibrary(Context.Parameters["Addin"], Context.Parameters["ProgId"]);}
      catch {}
    }
    #endregion Registration Helper

    /// <summary>
    /// A hidden window created with the given caption; messages posted to its handle are handled in
    /// WndProc on the thread that owns the window. Other code can therefore request ribbon,
    /// task-pane and key-handling work by posting to it.
    /// </summary>
    internal class InternalMessaging : NativeWindow, IDisposable {
      private OBDELIXAddinModule module;
      private bool disposed = false;
      /// <summary>
      /// Holds the outcome of the last DoOnKeyDown call as 1 or 0, written under the instance lock.
      /// </summary>
      public int resultValue = 0;
      public InternalMessaging(string caption, OBDELIXAddinModule module) {
        this.module = module;

        CreateParams cp = new CreateParams();
        cp.Caption = caption;
        CreateHandle(cp);
      }

      public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// The handle is destroyed only once; later calls find disposed set and do nothing.
      /// </summary>
      private void Dispose(bool disposing) {
        if (!disposed) {
          if (!this.Handle.Equals(IntPtr.Zero))
            try { DestroyHandle(); }
            // Mono's X11 driver takes every window it destroys for a control's window and throws
            // for a plain NativeWindow; the handle is then only released.
            catch (InvalidCastException) { ReleaseHandle(); }
        }
        disposed = true;
      }

      ~InternalMessaging() {
        Dispose(false);
      }

      /// <summary>
      /// Dispatches by message number, and every exception is swallowed. The finally block always
      /// passes the message on to the base window procedure.
      /// </summary>
      protected override void WndProc(ref Message m) {

        try {
          if (m.Msg == 256) {

            // WParam is a position in the sorted shortcut list, not a key, so the object is
            // fetched by looking up the key at that index.
            int id = m.WParam.ToInt32();
            SortedList keyList = module.GetControlShortcutList();
            object aObj = keyList[keyList.GetKeyList()[id]];

            if (aObj is OBDELIXCommandBarButton) {

              OBDELIXCommandBarButton aButton = aObj as OBDELIXCommandBarButton;

              if (aButton.Enabled && aButton._IsConnected) {
                bool keyValid = true;
                // When the button's own shortcut text differs from the list key, the click fires
                // only if its parent bar is not a popup, is enabled and visible, and the control
                // itself is visible.
                if (!Globals.CompareOBDELIXStrings(aButton._ShortcutText, (string) keyList.GetKeyList()[id])) {
                  keyValid = false;

                  ICommandBarControl control = aButton.ControlObj as ICommandBarControl;
                  ICommandBar parentObj = control.Parent;
                  if (parentObj.Type != OBDELIXMsoBarType.obdelixMsoBarTypePopup)
                    if (parentObj.Enabled && parentObj.Visible && control.Visible)
                      keyValid = true;
                }

                if (keyValid)
                  aButton.DoClick();
              }
            } else if (aObj is OBDELIXKeyboardShortcut) {
              (aObj as OBDELIXKeyboardShortcut).DoAction();
            }

          } else if (m.Msg == 1624) {
            // The lock keeps resultValue consistent with the DoOnKeyDown call that produced it.
            lock(this) {
              bool aResult = false;
              module.DoOnKeyDown((int) m.WParam, (int) m.LParam, ref aResult);
              resultValue = aResult ? 1 : 0;
            }

          } else if (m.Msg == 1224) {
            lock(this) {
              if (module.RibbonUI != null)
                module.RibbonUI.Invalidate();
            }

          } else if (m.Msg == 1324) {
            lock(this) {
              if (module.RibbonUI != null) {
                // WParam points to an unmanaged string with the control id, and that buffer is
                // freed here after the invalidation.
                string rid = Marshal.PtrToStringAuto(m.WParam);
                module.RibbonUI.InvalidateControl(rid);
                Marshal.FreeHGlobal(m.WParam);
              }
            }
          } else if (m.Msg == 1424) {
            lock(this) {
              // Adds custom task panes with no window and an empty id.
              module.AddCustomTaskPanes(null, string.Empty);
            }
          } else if (m.Msg == module.WM_MSO_BROADCASTCHANGE) {
            // Reads the current user's Theme value; a missing key or value leaves 0, which maps to
            // Unknown.
            int cr = 0;
            OfficeColorScheme aValue = OfficeColorScheme.Unknown;

            using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Office\\12.0\\Common", false))
              if (key.CurrentKey != null)
                cr = (int) key.CurrentKey.GetValue("Theme", 0);

            // Maps 1 to Blue, 2 to Silver and 3 to Black; any other number, including 0, gives
            // Unknown.
            switch (cr) {
              case 1:
                aValue = OfficeColorScheme.Blue;
                break;
              case 2:
                aValue = OfficeColorScheme.Silver;
                break;
              case 3:
                aValue = OfficeColorScheme.Black;
                break;
              default:
                aValue = OfficeColorScheme.Unknown;
                break;
            }
            // The scheme is stored before the change event is raised, so handlers that read
            // msoColorScheme see the new value.
            module.msoColorScheme = aValue;
            module.DoOfficeColorSchemeChanged(aValue);
          } else if (m.Msg == 1524) {
            // Forwards a window activation with a null window, and only when visioEvents is set.
            if (module.visioEvents != null)
              module.visioEvents.DoWindowActivated(null);
          } else if (m.Msg > Win32.WM_USER)
            lock(this) {
              // Any other message above WM_USER goes to the generic handler; the numbered messages
              // tested earlier never reach it.
              module.DoOnSendMessage(this, m);
            }
        } catch {
        } finally {
          base.WndProc (ref m);
        }
      }
    }

    /// <summary>
    /// Shared connection-point sink logic for the Word event interfaces. Each subclass supplies the
    /// interface GUID. The cookie marks the connection, and beforeDeleteOccured carries state from
    /// a close to the next document change.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class WordApplicationEvents_BaseLogic : IDisposable {
      private UCOMIConnectionPoint m_oConnectionPoint;
      /// <summary>
      /// A cookie of 0 means not connected; ConnectTo refuses to advise twice while it is non-zero.
      /// </summary>
      private int m_Cookie;
      private OBDELIXAddinModule owner;

      protected abstract string GetGUID();

      private bool disposed = false;

      /// <summary>
      /// Optional user handler; every forwarding call checks it for null.
      /// </summary>
      protected OBDELIXWordAppEvents events = null;
      /// <summary>
      /// Set by DoDocumentBeforeClose, even when the close is canceled, and cleared by the next
      /// DoDocumentChange, which then resynchronizes task panes once.
      /// </summary>
      private bool beforeDeleteOccured = false;

      public WordApplicationEvents_BaseLogic(OBDELIXAddinModule owner) 
        : base()   
      {
        m_oConnectionPoint = null;
        m_Cookie = 0;
        this.owner = owner;
      }

      /// <summary>
      /// Releases the stored connection point only on the first call; later calls only suppress
      /// finalization.
      /// </summary>
      public void Dispose() {
        if (!disposed) {
          disposed = true;

          if (m_oConnectionPoint != null)
            Globals.ReleaseComObject(m_oConnectionPoint);
        }
        GC.SuppressFinalize(this);
      }
    
      internal OBDELIXAddinModule Owner {
        get {
          return owner;
        }
      }

      /// <summary>
      /// Advises this sink on the host's connection point for the subclass's interface. It returns
      /// false when already connected, when the host is not a connection-point container, or when
      /// any call throws. After a successful advise, DoStartup is raised, and the result is true
      /// only for a positive cookie.
      /// </summary>
      internal bool ConnectTo(object app, object events) {
        lock(this) {
          if (m_Cookie != 0)
            return false;

          // An events argument of another type leaves the previous handler in place.
          if (events is OBDELIXWordAppEvents)
            this.events = events as OBDELIXWordAppEvents;

          try {
            Guid guid = new Guid(GetGUID());
            UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer) app;
            oConnectionPointContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);

            if (m_oConnectionPoint != null)
              m_oConnectionPoint.Advise(this, out m_Cookie);
            oConnectionPointContainer = null;
          }
          catch {
            return false;
          }

          if (m_Cookie > 0&& this.events != null)
            this.events.DoStartup();
        }
        return m_Cookie > 0;
      }

      /// <summary>
      /// The finally block resets the cookie and point even when Unadvise throws, so ConnectTo can
      /// run again.
      /// </summary>
      internal void RemoveConnection() {
        lock(this) {
          try {
            if (m_Cookie != 0 && m_oConnectionPoint != null) {
              m_oConnectionPoint.Unadvise(m_Cookie);
              Globals.ReleaseComObject(m_oConnectionPoint);
            }
          }
          catch {
          }
          finally {
            m_Cookie = 0;
            m_oConnectionPoint = null;
          }
        }
      }
    
      /// <summary>
      /// Chooses the follow-up in DoConnectToControls: atNew calls DoNew, atOpen calls DoOpen, and
      /// atWindowActivate skips a module already bound to the same document; the remaining values
      /// connect without a follow-up.
      /// </summary>
      private enum DocumentActivateType {
        atNew,
        atOpen,
        atWindowActivate,
        atClose,
        atSync
      }
    
      /// <summary>
      /// Modules are bound before the user handler runs, so the handler sees them connected; the
      /// document reference is released afterwards.
      /// </summary>
      internal void DoDocumentOpen(object doc) {
        DoConnectToControls(doc, DocumentActivateType.atOpen);
        if (this.events != null)
          this.events.DoDocumentOpen(doc);
        Globals.ReleaseComObject(doc);
      }

      internal void DoNewDocument(object doc) {
        DoConnectToControls(doc, DocumentActivateType.atNew);
        if (this.events != null)
          this.events.DoNewDocument(doc);
        Globals.ReleaseComObject(doc);
      }

      /// <summary>
      /// Only the first document change after a close rereads ShowWindowsInTaskbar and synchronizes
      /// panes, and only when a task-pane factory exists.
      /// </summary>
      internal void DoDocumentChange() {
        if (this.events != null)
          this.events.DoDocumentChange();
        if (beforeDeleteOccured) {
          beforeDeleteOccured = false;
          if (owner.CTPFactory != null) { 
            owner.ShowWindowsInTaskbar = Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("ShowWindowsInTaskbar", BindingFlags.GetProperty, null, owner.HostApplication, null));
            owner.SynchronizePanes(null);
          }
        }
      }

      /// <summary>
      /// The user handler runs first and may cancel. If it does not and the host is visible, the
      /// first connected document module whose document FullName matches the closing one is closed
      /// and disconnected.
      /// </summary>
      internal void DoDocumentBeforeClose(object document, ref bool cancel) {
    
        object doc = null;
        string docName = string.Empty;
        string docPath = string.Empty;
        OBDELIXWordDocumentModule module = null;

        beforeDeleteOccured = true;
        if (this.events != null)
          this.events.DoDocumentBeforeClose(document, ref cancel);

        if (!cancel) {
          try {
            if (document != null && Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null , owner.HostApplication, null))) {
              docPath = System.Convert.ToString(document.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, document, null));
              foreach (OBDELIXAddinAdditionalModuleItem item in owner.Modules) {
                if (item.Module is OBDELIXWordDocumentModule) {
                  module = item.Module as OBDELIXWordDocumentModule;
                  if (module.IsConnected) {
                    doc = module.DocumentObj;
                    docName = Convert.ToString(doc.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, doc, null));
                    if (Globals.CompareOBDELIXStrings(docName, docPath)) {
                      module.DoClose();
                      module.RemoveConnection();
                      break;
                    }
                  }
                }
              }
            }
          } catch {}
        }
        Globals.ReleaseComObject(document);
      }

      /// <summary>
      /// Same FullName matching as DoDocumentBeforeClose, but the matched module gets DoSync, and
      /// the user handler runs after the modules rather than before.
      /// </summary>
      internal void DoDocumentSync(object document, OBDELIXSyncEventType syncEventType) {

        object doc = null;
        string docName = string.Empty;
        string docPath = string.Empty;
        OBDELIXWordDocumentModule module = null;

        try {
          if (document != null && Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null , owner.HostApplication, null))) {
            docPath = System.Convert.ToString(document.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, document, null));
            foreach (OBDELIXAddinAdditionalModuleItem item in owner.Modules) {
              if (item.Module is OBDELIXWordDocumentModule) {
                module = item.Module as OBDELIXWordDocumentModule;
                if (module.IsConnected) {
                  doc = module.DocumentObj;
                  docName = Convert.ToString(doc.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, doc, null));
                  if (Globals.CompareOBDELIXStrings(docName, docPath)) {
                    module.DoSync(syncEventType);
                    break;
                  }
                }
              }
            }
          }
        } catch {}

        if (this.events != null)
          this.events.DoDocumentSync(document, syncEventType);

        Globals.ReleaseComObject(document);

      }
    
      /// <summary>
      /// Binds document modules whose custom property name and value appear in the document. The
      /// property is read once, from the first module whose PropertyId lookup succeeds, and the
      /// later modules are compared against that same name and value. Example: if modules A
      /// (PropertyId "X") and B ("Y") meet a document holding only Y, A's lookup fails and B
      /// matches; a document holding both gives "X", so B does not match.
      /// </summary>
      private void DoConnectToControls(object document, DocumentActivateType atType) {

        object doc = null;
        string aClassName = string.Empty;
        string docName = string.Empty;

        string docValue = string.Empty;
        string docPath = string.Empty;
        OBDELIXWordDocumentModule module = null;

        try {
          if (document != null && Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null , owner.HostApplication, null))) {
            docPath = Convert.ToString(document.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, document, null));
            foreach (OBDELIXAddinAdditionalModuleItem item in owner.Modules) {

              if (item.Module is OBDELIXWordDocumentModule) {
                module = item.Module as OBDELIXWordDocumentModule;

                if (docName == string.Empty) {
                  IDocumentProperty wdProperty = null;
                  IDocumentProperties wdProperties = null;
                  try {
                    wdProperties = document.GetType().InvokeMember("CustomDocumentProperties", BindingFlags.GetProperty, null, document, null) as IDocumentProperties;
                    wdProperty = wdProperties[module.PropertyId];
                    docName = wdProperty.Name;
                    // The property value is compared as its string form.
                    docValue = (string) wdProperty.Value.ToString();
                  } catch {
                  }
                  finally {
                    if (wdProperty != null)
                      Globals.ReleaseComObject(wdProperty);
                    if (wdProperties != null)
                      Globals.ReleaseComObject(wdProperties);
                  }
                  // A failed lookup leaves the name empty, so the next module's PropertyId is
                  // tried.
                  if (docName == string.Empty)
                    continue;
                }

                if (Globals.CompareOBDELIXStrings(docName, module.PropertyId) && Globals.CompareOBDELIXStrings(docValue, module.PropertyValue)) {

                  // On window activation, a module already bound to this very document is left
                  // alone, while one bound to another document is rebound.
                  if (atType == DocumentActivateType.atWindowActivate && module.IsConnected) {
                    doc = module.DocumentObj;
                    string connectedName = Convert.ToString(doc.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, doc, null));
                    if (Globals.CompareOBDELIXStrings(connectedName, docPath))
                      continue;
                  }

                  // The new or open follow-up runs only when ConnectTo succeeds.
                  if (module.ConnectTo(document))
                    switch (atType) {
                      case DocumentActivateType.atNew:
                        module.DoNew();
                        break;
                      case DocumentActivateType.atOpen:
                        module.DoOpen();
                        break;
                    }
                }
              }
            }
          }
        } catch {}
      }
    
      /// <summary>
      /// Takes the CommandBars collection from the document, or from the host when there is no
      /// document, and reconnects the add-in's command bars and built-in controls against it. The
      /// finally block then binds modules, clears CommandBarsObj, raises the user event, adds task
      /// panes and releases both COM arguments, even when bar setup throws.
      /// </summary>
      internal void DoWindowActivate(object doc, object wn) {

        try {
          if (doc != null) {
            try {
              owner.CommandBarsObj = doc.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, doc, null) as _ICommandBars;
            } catch {
            }
          }
          else {
            try {
              owner.CommandBarsObj = owner.HostApplication.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, owner.HostApplication, null) as _ICommandBars;
            } catch {
            }
          }
          if (owner.GetContainer() != null) {
            OBDELIXCommandBar aObj = null;
            // Explorer and inspector bar types are excluded; when a ribbon is present, only bars
            // marked UseForRibbon are handled.
            foreach (IComponent obj in owner.GetCommandBarList().GetValueList())
              if (!(obj is OBDELIXOlExplorerCommandBar) && !(obj is OBDELIXOlInspectorCommandBar) && obj is OBDELIXCommandBar) {
                aObj = obj as OBDELIXCommandBar;
                aObj.AddinModule = owner;
                if (!owner.IsRibbonPresent || aObj.UseForRibbon)
                  if ((aObj.SupportedApps & owner.HostType) == owner.HostType) {
                    aObj.CommandBarObj = owner.FindCommandBarObj(aObj.CommandBarName);
                    // A bar not yet connected is added; a connected one only has its controls
                    // reattached.
                    if (!aObj._IsConnected)
                      owner.InternalAddCmdBar(aObj, true);
                    else 
                      aObj.ReconnectControls();
                  }
              }

            foreach (IComponent obj in owner.GetBuiltInControlTagList().GetValueList())
              if (obj is OBDELIXBuiltInControl)
                owner.InternalAddBuiltInControl(obj as OBDELIXBuiltInControl);
          }
        }
        finally {

          DoConnectToControls(doc, DocumentActivateType.atWindowActivate);

          // CommandBarsObj is set only for the duration of this method.
          owner.CommandBarsObj = null;
          if (this.events != null)
            this.events.DoWindowActivate(doc, wn);

          if (owner.CTPFactory != null) {
            owner.ShowWindowsInTaskbar = Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("ShowWindowsInTaskbar", BindingFlags.GetProperty, null, owner.HostApplication, null));
            owner.AddCustomTaskPanes(wn, string.Empty);
          }
          Globals.ReleaseComObject(doc);
          Globals.ReleaseComObject(wn);
        }
      }

      /// <summary>
      /// Raises "Quit" on every sink in the tools connection point before the user handler's
      /// DoQuit.
      /// </summary>
      internal void DoQuit() {
        ConnectionPoint connectionPoint = owner.FindSink(Consts.OBDELIXOfficeToolsID);
        if (connectionPoint != null) {
          foreach (OBDELIXOfficeToolsSinkClass asink in connectionPoint) {
            asink.DoEvent("Quit", null);
          }
        }
        if (this.events != null)
          this.events.DoQuit();
      }
    }

    /// <summary>
    /// Sink for the event interface identified by GetGUID. Document open, new, close and window
    /// activation go through the shared logic, and the other events go straight to the user handler
    /// before their COM arguments are released.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class WordApplicationEvents2_SinkHelper : WordApplicationEvents_BaseLogic, IWordApplicationEvents2 {
      public WordApplicationEvents2_SinkHelper(OBDELIXAddinModule owner) 
        : base(owner) {
      }
      ~WordApplicationEvents2_SinkHelper() {
        Dispose();
      }

      /// <summary>
      /// The interface ID that ConnectTo passes to FindConnectionPoint.
      /// </summary>
      protected override string GetGUID() {
        return "000209fe-0000-0000-c000-000000000046";
      }

      void IWordApplicationEvents2.DocumentBeforeClose(object doc, ref bool cancel) {
        DoDocumentBeforeClose(doc, ref cancel);
      }
      void IWordApplicationEvents2.DocumentBeforePrint(object doc, ref bool cancel) {
        if (this.events != null)
          this.events.DoDocumentBeforePrint(doc, ref cancel);
        Globals.ReleaseComObject(doc);
      }
      void IWordApplicationEvents2.DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel) {
        if (this.events != null)
          this.events.DoDocumentBeforeSave(doc, ref saveAsUI, ref cancel);
        Globals.ReleaseComObject(doc);
      }
      /// <summary>
      /// Goes straight to the user handler, so the task-pane resync in DoDocumentChange is not
      /// triggered from here.
      /// </summary>
      void IWordApplicationEvents2.DocumentChange() {
        if (this.events != null)
          this.events.DoDocumentChange();
      }
      void IWordApplicationEvents2.DocumentOpen(object doc) {
        DoDocumentOpen(doc);
      }
      void IWordApplicationEvents2.NewDocument(object doc) {
        DoNewDocument(doc);
      }
      void IWordApplicationEvents2.Quit() {
        DoQuit();
      }
      /// <summary>
      /// ConnectTo has already raised DoStartup after advising, so a host Startup event raises it
      /// again.
      /// </summary>
      void IWordApplicationEvents2.Startup() {
        if (this.events != null)
          this.events.DoStartup();
      }
      void IWordApplicationEvents2.WindowActivate(object doc, object wn) {
        DoWindowActivate(doc, wn);
      }
      void IWordApplicationEvents2.WindowBeforeDoubleClick(object sel, ref bool cancel) {
        if (this.events != null)
          this.events.DoWindowBeforeDoubleClick(sel, ref cancel);
        Globals.ReleaseComObject(sel);
      }
      void IWordApplicationEvents2.WindowBeforeRightClick(object sel, ref bool cancel) {
        if (this.events != null)
          this.events.DoWindowBeforeRightClick(sel, ref cancel);
        Globals.ReleaseComObject(sel);
      }
      void IWordApplicationEvents2.WindowDeactivate(object doc, object wn) {
        if (this.events != null)
          this.events.DoWindowDeactivate(doc, wn);
        Globals.ReleaseComObject(doc);
        Globals.ReleaseComObject(wn);
      }
      void IWordApplicationEvents2.WindowSelectionChange(object sel) {
        if (this.events != null)
          this.events.DoWindowSelectionChange(sel);
        Globals.ReleaseComObject(sel);
      }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public partial class WordApplicationEvents3_SinkHelper : WordApplicationEvents_BaseLogic, IWordApplicationEvents3 {
      /// <summary>
      /// Routes its events the same way as the Events2 helper.
      /// </summary>
      public WordApplicationEvents3_SinkHelper(OBDELIXAddinModule owner)
        : base(owner) {
      }
      ~WordApplicationEvents3_SinkHelper()
      {
        Dispose();
      }
      protected override string GetGUID()
      {
        // The interface ID this helper advises on through ConnectTo.
        return "00020A00-0000-0000-C000-000000000046";
      }

      void IWordApplicationEvents3.DocumentBeforeClose(object doc, ref bool cancel)
      {
        DoDocumentBeforeClose(doc, ref cancel);
      }
      void IWordApplicationEvents3.DocumentBeforePrint(object doc, ref bool cancel) {
        if (this.events != null)
          this.events.DoDocumentBeforePrint(doc, ref cancel);
        Globals.ReleaseComObject(doc);
      }
      void IWordApplicationEvents3.DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel) {
        if (this.events != null)
          this.events.DoDocumentBeforeSave(doc, ref saveAsUI, ref cancel);
        Globals.ReleaseComObject(doc);
      }
      void IWordApplicationEvents3.DocumentChange() {
        if (this.events != null)
          this.events.DoDocumentChange();
      }
      void IWordApplicationEvents3.DocumentOpen(object doc) {
        DoDocumentOpen(doc);
      }
      void IWordApplicationEvents3.NewDocument(object doc) {
        DoNewDocument(doc);
      }
      void IWordApplicationEvents3.Quit() {
        DoQuit();
      }
      void IWordApplicationEvents3.Startup() {
        if (this.events != null)
          this.events.DoStartup();
      }
      void IWordApplicationEvents3.WindowActivate(object doc, object wn) {
        DoWindowActivate(doc, wn);
      }
    }
  }
}
