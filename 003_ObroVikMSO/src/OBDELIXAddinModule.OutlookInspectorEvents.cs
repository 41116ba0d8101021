/*
 * Hooks COM event sinks onto Outlook inspector windows, the MAPI namespace and its sync objects,
 * and forwards what they raise to the module's OBDELIXOutlookAppEvents component. When a new
 * inspector opens, its item class is read by late binding and a per-inspector handler is chosen by
 * host version, advised on the inspector's connection point and added to the module's inspector
 * list. Activation rebuilds the module's inspector command bars against that window; close saves
 * the bars and leaves the list. The list is shared by every handler: whether a close clears shared
 * control objects depends on how many handlers remain in it, and the inspectors sink tears all of
 * them down in its own RemoveConnection.
 */
using IOLEWindow = ObroVik.MSO.OutlookWindowHandle.IOLEWindow;
namespace ObroVik.MSO
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Collections;
  using System.Windows.Forms;
  using System.Configuration.Install;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using Microsoft.Win32;
  using Extensibility;

  /// <summary>
  /// ObroVik.MSO.OBDELIXAddinModule component implements _IDTExtensibility interface and allows you to use MSO events at designer-time.
  /// </summary>
  public partial class OBDELIXAddinModule : System.ComponentModel.Component, Extensibility.IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
  {
    public partial class OlInspectorsEvents_SinkHelper : IInspectorsEvents, System.IDisposable
    {
      /// <summary>
      /// Tears down every per-inspector handler before unadvising this sink, so no inspector
      /// handler stays advised after the inspectors sink is gone.
      /// </summary>
      internal void RemoveConnection()
      {
        lock(this)
        {
          try
          {
            try
            {
              if ( this.m_Cookie != 0 & this.m_oConnectionPoint != null )
              {
                // The list is read again on each pass and is not shortened here; it is cleared
                // only in the finally block below.
                for (int i = 0; i < module.GetInspectorList().Count; i++)
                {
                  OlInspectorEvents_BaseLogic oInspectorEventHandler = module.GetInspectorList()[i] as OlInspectorEvents_BaseLogic;
                  oInspectorEventHandler.RemoveConnection();
                  oInspectorEventHandler.Dispose();
                }
                this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                Globals.ReleaseComObject(this.m_oConnectionPoint);
              }
              if (this.inspectorsObj != null)
              {
                Globals.ReleaseComObject(this.inspectorsObj);
              }
            }
            catch {}
          }
          finally
          {
            // Runs even when Unadvise or a release throws, so the sink always ends in the "not
            // connected" state (cookie 0) and ConnectTo can be called again.
            this.m_Cookie = 0;
            this.inspectorsObj = null;
            this.m_oConnectionPoint = null;
            module.GetInspectorList().Clear();
          }
        }
      }
      
      /// <summary>
      /// Decides whether a new inspector gets its own event handler; on every path past the null
      /// check the events component hears of the inspector, with a folder name when a handler was
      /// attached and with "" otherwise.
      /// </summary>
      internal void DoNewInspector(object sender, object inspector)
      {
        bool toContinue = false;
        if (inspector == null)
          return;
        try
        {
          int itemClass = -1;
          object currentItem = null;
          try
          {
            // CurrentItem and Class are read by late binding; if either read throws, itemClass
            // stays -1.
            currentItem = inspector.GetType().InvokeMember("CurrentItem", BindingFlags.GetProperty, null, inspector, null);
            itemClass = Convert.ToInt32(currentItem.GetType().InvokeMember("Class", BindingFlags.GetProperty, null, currentItem, null));
          }
          catch {}
          finally
          {
            // Only the item is released; its class number is all that is kept from it.
            if (currentItem != null)
            {
              Globals.ReleaseComObject(currentItem);
            }
          }
          if (itemClass == -1)
          {
            // Leaving from inside the try still runs the finally below, so an item whose class
            // cannot be read is reported with an empty folder name and its inspector is released.
            return;
          }
          // Mask of item types that may get a handler; CheckOlInspectorItemTypes tests itemClass
          // against it.
          OBDELIXOlInspectorItemTypes availableOlItemTypes = OBDELIXOlInspectorItemTypes.olRecipient |
            OBDELIXOlInspectorItemTypes.olAppointment | 
            OBDELIXOlInspectorItemTypes.olMeetingRequest | 
            OBDELIXOlInspectorItemTypes.olMeetingCancellation | 
            OBDELIXOlInspectorItemTypes.olMeetingResponseNegative | 
            OBDELIXOlInspectorItemTypes.olMeetingResponsePositive | 
            OBDELIXOlInspectorItemTypes.olMeetingResponseTentative | 
            OBDELIXOlInspectorItemTypes.olContact | 
            OBDELIXOlInspectorItemTypes.olJournal | 
            OBDELIXOlInspectorItemTypes.olMail | 
            OBDELIXOlInspectorItemTypes.olPost | 
            OBDELIXOlInspectorItemTypes.olTask | 
            OBDELIXOlInspectorItemTypes.olTaskRequest | 
            OBDELIXOlInspectorItemTypes.olTaskRequestUpdate | 
            OBDELIXOlInspectorItemTypes.olTaskRequestAccept | 
            OBDELIXOlInspectorItemTypes.olTaskRequestDecline | 
            OBDELIXOlInspectorItemTypes.olDistributionList | 
            OBDELIXOlInspectorItemTypes.olReport;
          if (module.CheckOlInspectorItemTypes(availableOlItemTypes, itemClass))
          {
            object cmdbars = null;
            try
            {
              // CommandBars is read only as a probe: a window whose command bars cannot be reached
              // gets no handler.
              cmdbars = (inspector as IOlInspector).CommandBars;
            }
            catch {}
            if (cmdbars != null)
            {
              // The probe's reference is released at once; DoInspectorActivate reads CommandBars
              // again when it needs them.
              Globals.ReleaseComObject(cmdbars);
              OlInspectorEvents_BaseLogic oInspectorEventHandler;
              int hostMajor;
              // Host versions with a major version of 10 or later get the handler that sinks the
              // extended inspector event interface; every other version gets the basic one.
              if (module.HostVersion != null && int.TryParse(module.HostVersion.Split('.')[0], out hostMajor) && hostMajor >= 10)
              {
                oInspectorEventHandler = new OlInspectorEvents_10_SinkHelper(module, itemClass);
              }
              else
              {
                oInspectorEventHandler = new OlInspectorEvents_SinkHelper(module, itemClass);
              }
                
              // ConnectTo fails when Advise yields no positive cookie or throws; then toContinue
              // stays false and the finally block handles the inspector as unsupported.
              if (oInspectorEventHandler.ConnectTo(inspector, this.events))
              {
                  toContinue = true;              
                  // From here on the handler owns the inspector reference and releases it on close
                  // or dispose.
                  module.GetInspectorList().Add(oInspectorEventHandler);
                  object[] args = new object[]{ inspector };
                  // Each advanced control on an inspector command bar has its adapter's public
                  // NewInspector method called by reflection with the inspector as the only
                  // argument.
                  for (int x = 0; x < module.CommandBarsCount; x++)
                    if (module.CommandBars(x) is OBDELIXOlInspectorCommandBar)
                    {
                      OBDELIXCommandBar cBar = module.CommandBars(x);
                      for (int y = 0; y < cBar.Controls.Count; y++)
                        if (cBar.Controls[y] is OBDELIXCommandBarAdvancedControl) {
                          OBDELIXCommandBarAdvancedControl cB = cBar.Controls[y] as OBDELIXCommandBarAdvancedControl;
                          if ( cB.ControlAdapter != null )
                            cB.ControlAdapter.GetType().InvokeMember("NewInspector", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, cB.ControlAdapter, args);
                        }
                    }

                  if (events != null)
                  {
                    // The folder name is the one ConnectTo read from the active explorer, not from
                    // the inspector itself.
                    events.DoNewInspector(inspector, oInspectorEventHandler.FolderName);
                  }
                  // Activation runs at once, so the command bars and task panes are built for the
                  // new window without waiting for its first Activate event.
                  oInspectorEventHandler.DoInspectorActivate();
                  module.LoadInspCommandBars(itemClass);
              }
            }
          }
          }
        finally
        {
            if (!toContinue)
            {
                if (events != null)
                {
                    events.DoNewInspector(inspector, "");
                }
                // The inspector reference is released only when no handler took ownership of it.
                Globals.ReleaseComObject(inspector);
            }
        }
      }

       void IInspectorsEvents.NewInspector(object inspector)
       {
         // Outlook's event call is routed through DoNewInspector with this sink as the sender.
         DoNewInspector(this, inspector);
       }
    }

    /// <summary>
    /// Shared logic of the two per-inspector sinks: it owns one inspector reference and one
    /// connection point, keeps track of the command bars it connected, and drives activation and
    /// close; subclasses only give the connection point id and map their interface methods onto it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class OlInspectorEvents_BaseLogic : IDisposable
    {
      private System.Runtime.InteropServices.UCOMIConnectionPoint m_oConnectionPoint;

      /// <summary>
      /// Advise cookie; 0 means not connected, and ConnectTo refuses to run again while it is not
      /// 0.
      /// </summary>
      private int m_Cookie;
      protected OBDELIXAddinModule module;
      /// <summary>
      /// Command bars this handler connected or reconnected, so that close can release their
      /// control objects.
      /// </summary>
      private System.Collections.ArrayList installedCommandBars;
      /// <summary>
      /// Full name of the active explorer's current folder at connect time; stays null when no
      /// explorer is active.
      /// </summary>
      private string folderName;
      /// <summary>
      /// Id that ConnectTo passes to FindConnectionPoint on the inspector.
      /// </summary>
      protected abstract string GetGUID();
      private bool disposed = false;

      protected OBDELIXOutlookAppEvents events = null;
      protected IOlInspector inspectorObj = null;
      protected int itemClass = 0;

      public OlInspectorEvents_BaseLogic(OBDELIXAddinModule module, int itemClass)
      {
        m_oConnectionPoint = null;
        m_Cookie = 0;
        this.module = module;
        installedCommandBars = new System.Collections.ArrayList();
        this.itemClass = itemClass;
      }

      /// <summary>
      /// Releases the COM references held but does not Unadvise; RemoveConnection does that. A
      /// second call skips the release.
      /// </summary>
      public void Dispose()
      {
        if (!disposed)
        {
          disposed = true;
          m_Cookie = 0;
          installedCommandBars.Clear();
          if (inspectorObj != null)
          {
            Globals.ReleaseComObject(inspectorObj);
          }
          if (m_oConnectionPoint != null)
          {
            Globals.ReleaseComObject(m_oConnectionPoint);
          }
        }
        GC.SuppressFinalize(this);
      }
            
      internal string FolderName
      {
        get
        {
          return folderName;
        }
      }

      /// <summary>
      /// Advises this handler on the inspector and records the folder name; returns true only when
      /// a positive cookie was obtained.
      /// </summary>
      internal bool ConnectTo(object inspector, object events)
      {
        lock (this)
        {
          // A handler already connected is never connected twice.
          if (m_Cookie != 0)
          {
            return false;
          }
          if (events is OBDELIXOutlookAppEvents)
          {
            this.events = events as OBDELIXOutlookAppEvents;
          }
          try
          {
            // inspectorObj is set before any check, so a later Dispose releases it even if
            // advising fails.
            this.inspectorObj = inspector as IOlInspector;
            if (this.inspectorObj != null)
            {
              System.Guid guid = new System.Guid(GetGUID());
              System.Runtime.InteropServices.UCOMIConnectionPointContainer oCPContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer) inspector;
              oCPContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
              if (this.m_oConnectionPoint != null)
              {
                this.m_oConnectionPoint.Advise(this, out m_Cookie);
                object olAppObj = null;
                try
                {
                  // ActiveExplorer and CurrentFolder are read by late binding; the explorer
                  // reference is released in the finally block, whether the read succeeds or not.
                  olAppObj = module.HostApplication.GetType().InvokeMember("ActiveExplorer", BindingFlags.GetProperty, null, module.HostApplication, null);
                  if (olAppObj != null)
                  {
                    folderName = module.GetFullFolderName(olAppObj.GetType().InvokeMember("CurrentFolder", BindingFlags.GetProperty, null, olAppObj, null), true);
                  }
                }
                finally
                {
                   if (olAppObj != null)
                  {
                    Globals.ReleaseComObject(olAppObj);
                  }
                }
              }
              oCPContainer = null;
            }
          }
          catch
          {
            return false;
          }
        }
        // A non-inspector argument or a missing connection point leaves the cookie at 0 and gives
        // false.
        return this.m_Cookie > 0;
      }

      /// <summary>
      /// Unadvises and releases the inspector and connection point; the finally block resets the
      /// fields even when a call throws, and nothing is reported.
      /// </summary>
      internal void RemoveConnection()
      {
        lock(this)
        {
          try
          {
            try
            {
              if ( this.m_Cookie != 0 & this.m_oConnectionPoint != null )
              {
                this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                Globals.ReleaseComObject(this.m_oConnectionPoint);
              }
              if (this.inspectorObj != null)
              {
                Globals.ReleaseComObject(this.inspectorObj);
              }
            }
            catch {}
          }
          finally
          {
            this.m_Cookie = 0;
            this.inspectorObj = null;
            this.m_oConnectionPoint = null;
          }
        }
      }

      /// <summary>
      /// Rebuilds the module's inspector command bars and task panes for this window.
      /// module.CommandBarsObj points at this inspector's CommandBars only for the length of the
      /// call and is set back to null at the end.
      /// </summary>
      internal void DoInspectorActivate()
      {
        try
        {
          // If CommandBars cannot be read, CommandBarsObj keeps whatever value it had.
          module.CommandBarsObj = inspectorObj.CommandBars;
        }
        catch {}
        if (events != null)
        {
          events.DoInspectorAddCommandBars(inspectorObj, folderName);
        }
        // Command bars are handled only when the module has a component container and a folder
        // name other than "" is known; any exception stops the loop for the remaining bars without
        // being reported.
        if (module.GetContainer() != null && folderName != string.Empty)
        {
          try
          {
            object[] p1 = new object[] {inspectorObj};
            foreach (object cO in module.GetCommandBarList().GetValueList()) 
              if (cO is OBDELIXOlInspectorCommandBar)
              {
                OBDELIXOlInspectorCommandBar cB = cO as OBDELIXOlInspectorCommandBar;
                cB.AddinModule = module;
                // When a ribbon is present, only bars marked UseForRibbon are processed.
                if (module.IsRibbonPresent && !cB.UseForRibbon)
                  continue;
                cB.CommandBarObj = null;
                // Built-in bars skip the folder and item-type test; a custom bar failing it is
                // hidden and left out of this activation.
                if (!cB.BuiltIn)
                {
                  if (!module.CheckInspectorCommandBarVisible(cB.FolderName, folderName, cB.FolderNames,cB.ItemTypes, itemClass))
                  {
                    cB.SetVisible(false);
                    continue;
                  }
                  else
                    cB.SetVisible(true);
                }

                // The bar object is looked up by name in the command bars set above.
                cB.CommandBarObj = module.FindCommandBarObj(cB.CommandBarName);
                // A bar not yet connected is added through InternalAddCmdBar; a connected one only
                // reconnects its controls. Either way it is recorded once in installedCommandBars.
                if (!cB._IsConnected)
                {
                  module.InternalAddCmdBar(cB, true);
                  installedCommandBars.Add(cB);
                }
                else
                {
                  cB.ReconnectControls();
                  if (installedCommandBars.IndexOf(cB) < 0)
                  {
                    installedCommandBars.Add(cB);
                  }
                }
                // Each advanced control with an adapter has its public InspectorActivate method
                // called by reflection with the inspector.
                for (int i = 0; i < cB.Controls.Count; i++)
                {
                  if (cB.Controls[i] is OBDELIXCommandBarAdvancedControl)
                  {
                    OBDELIXCommandBarAdvancedControl oControl = cB.Controls[i] as OBDELIXCommandBarAdvancedControl;
                    if (oControl.ControlAdapter != null)
                      oControl.ControlAdapter.GetType().InvokeMember("InspectorActivate", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, oControl.ControlAdapter, p1);
                  }
                }

                module.ScanOlInspectorControls(itemClass, cB, cB.Controls);

                // Built-in controls whose CommandBar is this bar are added after the bar's own
                // controls are scanned.
                foreach (object o in module.GetBuiltInControlTagList().GetValueList())
                {
                  if (o is OBDELIXBuiltInControl)
                    if ((o as OBDELIXBuiltInControl).CommandBar == cB)
                      module.InternalAddBuiltInControl(o as OBDELIXBuiltInControl);
                }
              }
          }
          catch {}
        }
        // The events component hears of activation after the command bars are done.
        if (events != null)
        {
          events.DoInspectorActivate(inspectorObj, folderName);
        }
        if (module.CTPFactory != null)
        {
          module.AddCustomTaskPanes(inspectorObj, folderName);
        }
        // Resets the pointer set at the top so no later code uses this window's command bars.
        module.CommandBarsObj = null;
      }

      /// <summary>
      /// Walks a control tree when the inspector closes. Advanced controls always get
      /// InspectorClose and lose their control object; buttons, combo boxes and popups are cleared
      /// only when canCleaned is true, and popups are walked into recursively.
      /// </summary>
      private void ReleaseInterfaces(OBDELIXBaseControlCollection controls, bool canCleaned)
      {
        OBDELIXCommandBarControl control;
        object[] p1 = new object[]{ inspectorObj };
        for (int i = 0; i < controls.Count; i++)
        {
          control = controls[i];
          if (canCleaned && control is OBDELIXCommandBarButton)
          {
            control.ControlObj = null;
          }
          else if (canCleaned && control is OBDELIXCustomCommandBarComboBox)
          {
            control.ControlObj = null;
          }
          else if (control is OBDELIXCommandBarAdvancedControl)
          {
            // InspectorClose is found by reflection as a public instance method and gets the
            // inspector as its only argument.
            control.AsAdvancedControl.ControlAdapter.GetType().InvokeMember("InspectorClose", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, control.AsAdvancedControl.ControlAdapter, p1);
            control.ControlObj = null;
          }
          else if (canCleaned && control is OBDELIXCommandBarPopup)
          {
            this.ReleaseInterfaces(control.AsPopup.Controls, canCleaned);
            control.ControlObj = null;
          }
        }
      }

      /// <summary>
      /// canCleaned also decides whether each bar's own CommandBarObj is cleared.
      /// </summary>
      private void ReleaseCommandBars(bool canCleaned)
      {
        for (int i = 0; i < installedCommandBars.Count; i++)
        {
          // An exception on one bar is swallowed, so the remaining bars are still released.
          try
          {
            this.ReleaseInterfaces((installedCommandBars[i] as OBDELIXCommandBar).Controls, canCleaned);
            if (canCleaned)
            {
              (installedCommandBars[i] as OBDELIXCommandBar).CommandBarObj = null;
            }
          }
          catch {}
        }
      }

      private bool CanHandleInspectorClose()
      {
        if (Globals.IndexOfOBDELIXString(module.HostVersion, "12.") == -1)
        {
          if (inspectorObj is IOLEWindow && module.GetExplorerList().Count > 0 && module.CheckOlInspectorItemTypes(OBDELIXOlInspectorItemTypes.olMail, itemClass))
          {
            IOLEWindow p = inspectorObj as IOLEWindow;
            IntPtr hWnd = IntPtr.Zero;
            p.GetWindow(out hWnd);
            if (hWnd != IntPtr.Zero)
            {
              return !Win32.IsWindowVisible(hWnd);
            }
          }
        }
        return true;
      }

      /// <summary>
      /// Order matters: the events component and task panes hear of the close while the inspector
      /// is still held, the command bar layout is saved, and only then does the handler leave the
      /// list, unadvise and dispose.
      /// </summary>
      internal void DoInspectorClose()
      {
        object olObject = null;
        if (events != null)
        {
          // itemClass is passed along so a handler can tell which item type the closing window
          // showed.
          events.DoInspectorClose(inspectorObj, FolderName, itemClass);
        }
        if (module.CTPFactory != null)
        {
           module.SynchronizePanes(inspectorObj);
        }
        try
        {
          olObject = inspectorObj.CommandBars;
          
          // A failure to read or save the command bars is ignored, and the CommandBars reference
          // is released either way.
          module.SaveInspCommandBars(olObject as ICommandBars, itemClass);
        }
        catch {}
        finally
        {
          if (olObject != null)
          {
            Globals.ReleaseComObject(olObject);
          }
        }
        // A handler not in the list has already been removed and does nothing more.
        int idx = module.GetInspectorList().IndexOf(this);
        if (idx >= 0)
        {
          // Shared control objects are cleared only when this is the last inspector: with two
          // open, Count is 2 and only the advanced controls are told of the close, so the bars
          // stay usable in the other window.
          ReleaseCommandBars(module.GetInspectorList().Count == 1);
          module.GetInspectorList().RemoveAt(idx);
          this.RemoveConnection();
          Dispose();
        }
      }
    }

    /// <summary>
    /// Sink used when the host's major version is below 10 or cannot be parsed; it maps Activate,
    /// Deactivate and Close onto the base logic.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorEvents_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents
    {
      public OlInspectorEvents_SinkHelper(OBDELIXAddinModule module, int itemClass)
      : base(module, itemClass)
      {
      }

      /// <summary>
      /// The finalizer only calls Dispose, which releases COM references but does not unadvise.
      /// </summary>
      ~OlInspectorEvents_SinkHelper()
      {
        this.Dispose();
      }

      protected override string GetGUID()
      {
        return "0006307D-0000-0000-C000-000000000046";
      }
      
      void IInspectorEvents.Activate()
      {
        this.DoInspectorActivate();
      }

      void IInspectorEvents.Deactivate()
      {
        if (events != null)
        {
          events.DoInspectorDeactivate(inspectorObj, FolderName);
        }
      }

      void IInspectorEvents.Close()
      {
        this.DoInspectorClose();
      }
    }

    /// <summary>
    /// Sink used for host major versions of 10 or later; besides the basic events it forwards
    /// window resize, move and page change events to the events component.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorEvents_10_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents_10
    {
      public OlInspectorEvents_10_SinkHelper(OBDELIXAddinModule module, int itemClass)
      : base(module, itemClass)
      {
      }

      ~OlInspectorEvents_10_SinkHelper()
      {
        this.Dispose();
      }

      protected override string GetGUID()
      {
        return "0006302A-0000-0000-C000-000000000046";
      }
      
      int IInspectorEvents_10.Activate()
      {
        this.DoInspectorActivate();
        // Each method of this interface returns 0 to its COM caller.
        return 0;
      }

      int IInspectorEvents_10.Deactivate()
      {
        if (events != null)
        {
          events.DoInspectorDeactivate(inspectorObj, FolderName);
        }
        return 0;
      }

      int IInspectorEvents_10.Close()
      {
        this.DoInspectorClose();
        return 0;
      }

      /// <summary>
      /// cancel is passed by reference, so a handler that sets it sends that value back to the
      /// caller; with no events component it is returned unchanged.
      /// </summary>
      int IInspectorEvents_10.BeforeMaximize(ref bool cancel)
      {
        if (events != null)
        {
          events.DoInspectorBeforeMaximize(ref cancel);
        }
        return 0;
      }

      int IInspectorEvents_10.BeforeMinimize(ref bool cancel)
      {
        if (events != null)
        {
          events.DoInspectorBeforeMinimize(ref cancel);
        }
        return 0;
      }

      int IInspectorEvents_10.BeforeMove(ref bool cancel)
      {
        if (events != null)
        {
          events.DoInspectorBeforeMove(ref cancel);
        }
        return 0;
      }

      int IInspectorEvents_10.BeforeSize(ref bool cancel)
      {
        if (events != null)
        {
          events.DoInspectorBeforeSize(ref cancel);
        }
        return 0;
      }

      /// <summary>
      /// activePageName is passed by reference, so a handler may change the value the caller gets
      /// back.
      /// </summary>
      void IInspectorEvents_10.PageChange(ref string activePageName)
      {
        if (events != null)
        {
          events.DoPageChange(ref activePageName);
        }
      }
    }

    /// <summary>
    /// Sink for one sync object, created and owned by the namespace sink; it forwards sync start,
    /// progress, error and end, each with the sync object, to the events component.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class OBDELIXSyncObjectEvents_SinkHelper : ISyncObjectEvents, System.IDisposable
    {
      private int m_Cookie;
      private object syncObject;
      private UCOMIConnectionPoint m_oConnectionPoint;
      private OBDELIXAddinModule owner;
      private OBDELIXOutlookAppEvents events;
      private bool disposed = false;

      internal OBDELIXSyncObjectEvents_SinkHelper(OBDELIXAddinModule owner)
      {
        this.owner = owner;
      }

      ~OBDELIXSyncObjectEvents_SinkHelper() 
      {
          this.Dispose();
      }

      public void Dispose()
      {
        if (!disposed)
        {
          disposed = true;
          if ( this.m_oConnectionPoint != null ) {
            Globals.ReleaseComObject(this.m_oConnectionPoint);
          }
          if (this.syncObject != null)
          {
            Globals.ReleaseComObject(this.syncObject);
          }
        }
        GC.SuppressFinalize(this);
      }
      

      /// <summary>
      /// Unlike the other sinks it reports no result; any exception leaves the cookie at 0.
      /// </summary>
      internal void ConnectTo(object sobject, object events)
      {
        lock(this)
        {

          if (m_Cookie != 0)
          {
            return;
          }
          if (events is OBDELIXOutlookAppEvents)
          {
            this.events = events as OBDELIXOutlookAppEvents;
          }
          try
          {
            // The sync object is stored before the connection is tried, so RemoveConnection or
            // Dispose release it even when advising fails.
            this.syncObject = sobject;

            System.Guid guid = new System.Guid("00063085-0000-0000-C000-000000000046"); 
            UCOMIConnectionPointContainer oCPContainer = (UCOMIConnectionPointContainer) this.syncObject;
            oCPContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
            if ( this.m_oConnectionPoint != null )
            {
              this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
            }
            oCPContainer = null;
          }
          catch {}
        }
      }

      /// <summary>
      /// Same teardown as the other sinks: unadvise, release, then reset the fields in the finally
      /// block whatever happens.
      /// </summary>
      internal void RemoveConnection()
      {
        lock(this)
        {
          try
          {
            try
            {
              if ( this.m_Cookie != 0 & this.m_oConnectionPoint != null )
              {
                this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                Globals.ReleaseComObject(this.m_oConnectionPoint);
              }
              if (this.syncObject != null)
              {
                Globals.ReleaseComObject(this.syncObject);
              }
            }
            catch {}
          }
          finally
          {
            this.m_Cookie = 0;
            this.syncObject = null;
            this.m_oConnectionPoint = null;
          }
        }
      }

      void ISyncObjectEvents.OnError(int code, string description)
      {
        if (events != null)
        {
          events.DoSyncError(syncObject, code, description);
        }
      }

      void ISyncObjectEvents.Progress(OBDELIXOlSyncState state, string description, int value, int max)
      {
        if (events != null)
        {
          events.DoSyncProgress(syncObject, state, description, value, max);
        }
      }

      void ISyncObjectEvents.SyncEnd()
      {
        if (events != null)
        {
          events.DoSyncEnd(syncObject);
        }
      }

      void ISyncObjectEvents.SyncStart()
      {
        if (events != null)
        {
          events.DoSyncStart(syncObject);
        }
      }
    }
    
    /// <summary>
    /// Sink on the MAPI namespace; it also owns one sync object sink per sync object found when it
    /// connects.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlNameSpaceEvents_SinkHelper : INameSpaceEvents, System.IDisposable
    {
      private System.Runtime.InteropServices.UCOMIConnectionPoint m_oConnectionPoint;
      private int m_Cookie;
      private OBDELIXAddinModule owner;
      /// <summary>
      /// Sync object sinks created in ConnectTo; RemoveConnection and Dispose pass their call on to
      /// each of them.
      /// </summary>
      private System.Collections.ArrayList syncObjects;
      private bool disposed = false;
      private object _namespace = null;
      private OBDELIXOutlookAppEvents events = null;
      public OlNameSpaceEvents_SinkHelper(OBDELIXAddinModule owner)
      {
        m_oConnectionPoint = null;
        m_Cookie = 0;
        this.owner = owner;
        syncObjects = new System.Collections.ArrayList();
      }

      ~OlNameSpaceEvents_SinkHelper() 
      {
        this.Dispose();
      }

      /// <summary>
      /// Disposes the sync object sinks and clears the list before releasing the namespace and
      /// connection point.
      /// </summary>
      public void Dispose()
      {
        if (!disposed)
        {
          disposed = true;
          if (syncObjects != null && syncObjects.Count > 0)
          {
            OBDELIXSyncObjectEvents_SinkHelper oEH;
            for (int i = 0; i < syncObjects.Count; i++)
            {
              oEH = syncObjects[i] as OBDELIXSyncObjectEvents_SinkHelper;
              if (oEH != null)
              {
                oEH.Dispose();
              }
            }
            syncObjects.Clear();
          }
          if (_namespace != null)
          {
            Globals.ReleaseComObject(_namespace);
          }
          if (m_oConnectionPoint != null)
          {
            Globals.ReleaseComObject(m_oConnectionPoint);
          }
        }
        GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Gets the "MAPI" namespace by late binding, advises on it and then hooks each sync object;
      /// returns true only for a positive cookie.
      /// </summary>
      internal bool ConnectTo(object app, object events)
      {
        lock(this)
        {
          if (m_Cookie != 0)
          {
            return false;
          }
          if (events is OBDELIXOutlookAppEvents)
          {
            this.events = events as OBDELIXOutlookAppEvents;
          }
          try
          {
            _namespace = app.GetType().InvokeMember("GetNamespace", BindingFlags.InvokeMethod, null, app, new object[]{ "MAPI" });
            if (_namespace != null)
            {
              System.Guid guid = new System.Guid("0006308C-0000-0000-C000-000000000046"); 
              System.Runtime.InteropServices.UCOMIConnectionPointContainer oCPContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer) this._namespace;
              oCPContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
              if ( this.m_oConnectionPoint != null )
              {
                m_oConnectionPoint.Advise(this, out this.m_Cookie);
                // Sync objects are hooked only after a successful Advise, and not when
                // Globals.IndexOfOBDELIXString returns 0 for "9." in HostVersion.
                if (m_Cookie != 0 && Globals.IndexOfOBDELIXString(owner.HostVersion, "9.") != 0)
                {
                  object oSyncObj = null;
                  object syncObjsColl = null;

                  try
                  {
                    guid = new System.Guid("00063085-0000-0000-C000-000000000046");  // SyncObjectEvents
                    syncObjsColl = _namespace.GetType().InvokeMember("SyncObjects", BindingFlags.GetProperty, null, _namespace, null);
                    int cnt = Convert.ToInt32(syncObjsColl.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, syncObjsColl, null));
                    // The collection is walked from 1 to Count by position; an item that fails is
                    // skipped without stopping the rest.
                    for (int i = 1; i <= cnt; i++)
                    {
                      oSyncObj = null;
                      try
                      {
                        oSyncObj = syncObjsColl.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, syncObjsColl, new object[]{ i });
                        if (oSyncObj != null)
                        {
                          OBDELIXSyncObjectEvents_SinkHelper oOBDELIXSyncObjectEvents_SinkHelper = new OBDELIXSyncObjectEvents_SinkHelper(owner);
                          // The raw events argument is passed on; the sync sink keeps it only if
                          // it is an OBDELIXOutlookAppEvents.
                          oOBDELIXSyncObjectEvents_SinkHelper.ConnectTo(oSyncObj, events);
                          syncObjects.Add(oOBDELIXSyncObjectEvents_SinkHelper);
                        }
                      }
                      catch {}
                    }
                  }
                  catch {}
                  finally
                  {
                    if (syncObjsColl != null)
                    {
                      Globals.ReleaseComObject(syncObjsColl);
                    }
                  }
                }
              }
              oCPContainer = null;
            }
          }
          catch
          {
            return false;
          }
        }
        // A failure before or during Advise gives false; a failure while hooking sync objects does
        // not change the result.
        return m_Cookie > 0;
      }

      /// <summary>
      /// Sync object sinks are disconnected first but stay in the list, so a later Dispose still
      /// reaches them.
      /// </summary>
      internal void RemoveConnection()
      {
        lock(this)
        {
          try
          {
            try
            {
              if (syncObjects.Count > 0)
              {
                OBDELIXSyncObjectEvents_SinkHelper oEH;
                for (int i = 0; i < syncObjects.Count; i++)
                {
                  oEH = syncObjects[i] as OBDELIXSyncObjectEvents_SinkHelper;
                  if (oEH != null)
                  {
                    oEH.RemoveConnection();
                  }
                }
              }
              if ( this.m_Cookie != 0 & this.m_oConnectionPoint != null )
              {
                this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                Globals.ReleaseComObject(this.m_oConnectionPoint);
              }
              if (this._namespace != null)
              {
                Globals.ReleaseComObject(this._namespace);
              }
            }
            catch {}
          }
          finally
          {
            this.m_Cookie = 0;
            this._namespace = null;
            this.m_oConnectionPoint = null;
          }
        }
      }

      /// <summary>
      /// Adds the module's folder pages to a folder's Properties dialog. A page is used when its
      /// name equals the folder's full name, is "*" or "", or is listed in FolderNames, its item
      /// types match the folder's DefaultItemType, and no events handler sets cancel.
      /// </summary>
      void INameSpaceEvents.OptionsPagesAdd(object pages, object folder)
      {
        System.Guid OptionsPageGuid = new System.Guid("00063006-0000-0000-C000-000000000046");
        bool cancel;
        string fullPath = string.Empty;
        try
        {
          int defaultItemType = Convert.ToInt32(folder.GetType().InvokeMember("DefaultItemType", BindingFlags.GetProperty, null, folder, null));
          fullPath = owner.GetFullFolderName(folder, false);
          if (fullPath != string.Empty)
          {
            string addPageTitle = "";
            int newPagesCount = 1;
            foreach (OBDELIXOlFolderPage folderPage in owner.FolderPages)
              if (folderPage.FolderName == fullPath || Globals.CompareOBDELIXStrings(folderPage.FolderName, "*") || folderPage.FolderName == string.Empty || folderPage.FolderNames.IndexOf(fullPath) >= 0)
              {
                if (owner.CheckOlExplorerItemTypes(folderPage.ItemTypes, defaultItemType))
                {
                  cancel = false;
                  if (events != null)
                  {
                    events.DoNamespaceBeforeOptionPageAdd(folderPage, folder, ref cancel);
                  }
                  if (!cancel)
                  {
                    // A ProgID page is added by ProgID; otherwise a page with a PageType is added
                    // as its PageControl with PageTitle; a page with neither is skipped.
                    if (folderPage.PageProgID != string.Empty)
                    { 
                      // Untitled pages are numbered in turn and the counter moves only when the
                      // number is used: pages with no title, title "X", no title get "New Page 1",
                      // "X", "New Page 2".
                      addPageTitle = "New Page " + newPagesCount.ToString();
                      if (folderPage.PageTitle != string.Empty)
                        addPageTitle = folderPage.PageTitle;
                      else
                        newPagesCount++;

                      pages.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, pages, new object[]{folderPage.PageProgID, addPageTitle});
                    }
                    else if (folderPage.PageType != string.Empty)
                      pages.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, pages, new object[]{folderPage.PageControl, folderPage.PageTitle});
                  }
                }
              }
          }
        }
        catch(Exception e)
        {
          // An exception is passed to DoError and stops the remaining pages, but the steps below
          // still run.
          owner.DoError(this, e);
        }

        // The events component is told after the module's own pages are added, whether or not
        // adding them failed.
        if (events != null)
        {
          events.DoNamespaceOptionPagesAdd(pages, folder);
        }
        // Both COM arguments are released here once everything that uses them has run.
        Globals.ReleaseComObject(folder);
        Globals.ReleaseComObject(pages);
      }

      void INameSpaceEvents.AutoDiscoverComplete()
      {
        if (events != null)
        {
          events.DoAutoDiscoverComplete();
        }
      }

    }

    [ClassInterface(ClassInterfaceType.None)]
    public partial class ExcelApplicationEvents_SinkHelper : IExcelApplicationEvents, System.IDisposable
    {
      /// <summary>
      /// Connection point and cookie of the Excel application sink; cookie 0 means not connected.
      /// </summary>
      private UCOMIConnectionPoint m_oConnectionPoint;
      
      private int m_Cookie;
      private OBDELIXAddinModule owner;
      private bool disposed = false;

      /// <summary>
      /// Stays null until set; the sink has no events component after construction.
      /// </summary>
      private OBDELIXExcelAppEvents events = null;

      public ExcelApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
      {
        m_oConnectionPoint = null;
        m_Cookie = 0;
        this.owner = owner;
      }

      /// <summary>
      /// The finalizer calls Dispose so that a sink that is never disposed still runs it when
      /// collected.
      /// </summary>
      ~ExcelApplicationEvents_SinkHelper() 
      {
        this.Dispose();
      }
    }
  }
}
