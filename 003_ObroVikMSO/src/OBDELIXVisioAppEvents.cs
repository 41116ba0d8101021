/*
 * Turns Visio application notifications into ordinary .NET events on a designer component, and
 * provides internal launchers that raise them. Each public event has a private delegate field, and
 * its add and remove accessors lock on the instance, so handlers subscribed from different threads
 * are not lost. Other code in the assembly calls the internal Do methods with the Visio object
 * involved. Each launcher does nothing when no handler is attached; otherwise it calls the
 * handlers with this component as sender. Any exception is wrapped and handed to
 * AddinModule.DoError instead of escaping. The query-cancel launchers also pass a cancel flag in
 * and out through a ref parameter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObroVik.MSO;

namespace ObroVik.MSO {
	/// <summary>
	///   OBDELIX Visio Application Events
	/// </summary>	
  [ToolboxItem(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  [DesignTimeVisible(true)]
  [ToolboxBitmap(typeof(OBDELIXVisioAppEvents), "Visio.bmp")]
	public class OBDELIXVisioAppEvents : OBDELIXBaseAppEvents {

		#region event handlers

			#region private fields

      /// <summary>
      /// Each public event below is backed by one private multicast delegate. The event accessors
      /// are the only code here that changes these fields, and the Do launchers are the only code
      /// that reads them. A null field means no handler is attached, and every launcher checks for
      /// that before invoking.
      /// </summary>
      private OBDELIXHostActiveObject_EventHandler OBDELIXAppActivated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXAppDeactivated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXAppObjActivated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXAppObjDeactivated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeQuit;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeModal;
      private OBDELIXHostActiveObject_EventHandler OBDELIXAfterModal;
      private OBDELIXHostActiveObject_EventHandler OBDELIXWindowOpened;
      private OBDELIXHostActiveObject_EventHandler OBDELIXSelectionChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeWindowClosed;
      private OBDELIXHostActiveObject_EventHandler OBDELIXWindowActivated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeWindowSelDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeWindowPageTurn;
      private OBDELIXHostActiveObject_EventHandler OBDELIXWindowTurnedToPage;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentOpened;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentCreated;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentSaved;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentSavedAs;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeDocumentClose;
      private OBDELIXHostActiveObject_EventHandler OBDELIXStyleAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXStyleChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeStyleDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXMasterAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXMasterChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeMasterDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXPageAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXPageChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforePageDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXShapeAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeSelectionDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXShapeChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXSelectionAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeShapeDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXTextChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXCellChanged;
      /// <summary>
      /// Marker notifications have their own delegate type because DoMarkerEvent passes a sequence
      /// number and a context string as well as the source object.
      /// </summary>
      private OBDELIXVisioMarker_EventHandler OBDELIXMarkerEvent;
      /// <summary>
      /// This field and the next three carry only the application object that their launchers
      /// receive.
      /// </summary>
      private OBDELIXHostActiveObject_EventHandler OBDELIXNoEventsPending;
      private OBDELIXHostActiveObject_EventHandler OBDELIXVisioIsIdle;
      private OBDELIXHostActiveObject_EventHandler OBDELIXMustFlushScopeBeginning;
      private OBDELIXHostActiveObject_EventHandler OBDELIXMustFlushScopeEnded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXRunModeEntered;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDesignModeEntered;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeDocumentSave;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeDocumentSaveAs;
      private OBDELIXHostActiveObject_EventHandler OBDELIXFormulaChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXConnectionsAdded;
      private OBDELIXHostActiveObject_EventHandler OBDELIXConnectionsDeleted;
      /// <summary>
      /// The scope fields take a numeric scope id and a description. The exit variant also takes a
      /// boolean, so each one needs its own delegate type.
      /// </summary>
      private OBDELIXVisioEnterScope_EventHandler OBDELIXEnterScope;
      private OBDELIXVisioExitScope_EventHandler OBDELIXExitScope;
      /// <summary>
      /// Fields of type OBDELIXHostBeforeAction_EventHandler receive an
      /// OBDELIXHostBeforeActionEventArgs instead of the bare object. Handlers can set Cancel on
      /// it, and the launcher copies that value back to its caller.
      /// </summary>
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelQuit;
      /// <summary>
      /// Each query field is followed by the field for the matching Canceled notification. The two
      /// are stored and raised independently, and neither launcher triggers the other.
      /// </summary>
      private OBDELIXHostActiveObject_EventHandler OBDELIXQuitCanceled;
      private OBDELIXHostActiveObject_EventHandler OBDELIXWindowChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXViewChanged;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelWindowClose;
      private OBDELIXHostActiveObject_EventHandler OBDELIXWindowCloseCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelDocumentClose;
      private OBDELIXHostActiveObject_EventHandler OBDELIXDocumentCloseCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelStyleDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXStyleDeleteCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelMasterDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXMasterDeleteCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelPageDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXPageDeleteCanceled;
      /// <summary>
      /// From here to the end of the list, only the query fields and the keystroke field use the
      /// cancel-capable delegate type. The rest are plain notifications.
      /// </summary>
      private OBDELIXHostActiveObject_EventHandler OBDELIXShapeParentChanged;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeShapeTextEdit;
      private OBDELIXHostActiveObject_EventHandler OBDELIXShapeExitedTextEdit;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelSelectionDelete;
      private OBDELIXHostActiveObject_EventHandler OBDELIXSelectionDeleteCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelUngroup;
      private OBDELIXHostActiveObject_EventHandler OBDELIXUngroupCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelConvertToGroup;
      private OBDELIXHostActiveObject_EventHandler OBDELIXConvertToGroupCanceled;
      private OBDELIXHostBeforeAction_EventHandler OBDELIXQueryCancelSuspend;
      private OBDELIXHostActiveObject_EventHandler OBDELIXSuspendCanceled;
      private OBDELIXHostActiveObject_EventHandler OBDELIXBeforeSuspend;
      private OBDELIXHostActiveObject_EventHandler OBDELIXAfterResume;
      /// <summary>
      /// The keystroke field also uses the cancel-capable delegate type, so its launcher returns a
      /// flag to the caller in the same way the query launchers do.
      /// </summary>
      private OBDELIXHostBeforeAction_EventHandler OBDELIXOnKeystrokeMessageForAddon;
              

			#endregion
		
			#region public event handlers

      /// <summary>
      /// Category and Description only affect how a designer or property grid lists the event, and
      /// every event here uses the Application category. This event is raised only by
      /// DoAppActivated, which passes along the application object it received.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a Microsoft Office Visio instance becomes active.")]
      public event OBDELIXHostActiveObject_EventHandler AppActivated {
        // Synchronized locks on this instance for the duration of the accessor, so two threads
        // adding handlers at once cannot overwrite each other's combined delegate. Every accessor
        // in this class uses the same lock, and any other code that locks on the component blocks
        // subscription while it holds that lock.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAppActivated += value; }
        // Removing a handler that was never added leaves the field unchanged. Removing the last
        // handler sets the field back to null, which makes the matching launcher do nothing.
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAppActivated -= value; }
      }

      /// <summary>
      /// Raised only by DoAppDeactivated. Handlers get this component as sender and the app object
      /// the launcher was given.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a Microsoft Office Visio instance becomes inactive.")]
      public event OBDELIXHostActiveObject_EventHandler AppDeactivated {
        // A handler added twice runs twice per launch, and each remove takes out only its last
        // occurrence.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAppDeactivated += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAppDeactivated -= value; }
      }

      /// <summary>
      /// Has its own field, separate from AppActivated, so subscribing to one never delivers the
      /// other. DoAppObjActivated is its only launcher.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a Microsoft Office Visio instance becomes active.")]
      public event OBDELIXHostActiveObject_EventHandler AppObjActivated {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAppObjActivated += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAppObjActivated -= value; }
      }

      /// <summary>
      /// Counterpart of AppObjDeactivated's activation event, with its own field. Only
      /// DoAppObjDeactivated invokes it.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a Microsoft Office Visio instance becomes inactive.")]
      public event OBDELIXHostActiveObject_EventHandler AppObjDeactivated {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAppObjDeactivated += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAppObjDeactivated -= value; }
      }

      /// <summary>
      /// DoBeforeQuit passes no flag back to its caller, so handlers of this event cannot veto
      /// anything. QueryCancelQuit is the event that carries a cancel flag.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a Microsoft Office Visio instance terminates.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeQuit {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeQuit += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeQuit -= value; }
      }

      /// <summary>
      /// Named as a pair with AfterModal, but the two are stored and raised separately. Nothing
      /// here checks that they arrive in order or that they balance.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a Microsoft Office Visio instance enters a modal state.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeModal {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeModal += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeModal -= value; }
      }

      /// <summary>
      /// Raised only by DoAfterModal, which passes the application object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the Microsoft Office Visio instance leaves a modal state.")]
      public event OBDELIXHostActiveObject_EventHandler AfterModal {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAfterModal += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAfterModal -= value; }
      }

      /// <summary>
      /// The window events in this group receive the object that their launchers take as a
      /// parameter named window. DoWindowOpened is the launcher for this one.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a window is opened.")]
      public event OBDELIXHostActiveObject_EventHandler WindowOpened {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXWindowOpened += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXWindowOpened -= value; }
      }

      /// <summary>
      /// DoSelectionChanged passes its window argument, not a selection object, so handlers must
      /// read the selection from that window.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a set of shapes selected in a window changes.")]
      public event OBDELIXHostActiveObject_EventHandler SelectionChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXSelectionChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXSelectionChanged -= value; }
      }

      /// <summary>
      /// Notification only. DoBeforeWindowClosed has no ref flag, so the veto path is
      /// QueryCancelWindowClose.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a window is closed.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeWindowClosed {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeWindowClosed += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeWindowClosed -= value; }
      }

      /// <summary>
      /// Raised by DoWindowActivated with the window argument exactly as received, including null
      /// if a caller passes null.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the active window changes in a Microsoft Office Visio instance.")]
      public event OBDELIXHostActiveObject_EventHandler WindowActivated {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXWindowActivated += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXWindowActivated -= value; }
      }

      /// <summary>
      /// The payload is the window, not the selection. By contrast, the launcher for
      /// BeforeSelectionDelete passes a selection object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the shapes in the selection of a window are deleted.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeWindowSelDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeWindowSelDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeWindowSelDelete -= value; }
      }

      /// <summary>
      /// Forms a pair with WindowTurnedToPage. Both launchers pass only the window object, and no
      /// page object is supplied to handlers.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a window is about to show a different page.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeWindowPageTurn {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeWindowPageTurn += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeWindowPageTurn -= value; }
      }

      /// <summary>
      /// Raised by DoWindowTurnedToPage. Its field is separate from BeforeWindowPageTurn, so a
      /// handler can observe one side of a page turn without the other.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a window shows a different page.")]
      public event OBDELIXHostActiveObject_EventHandler WindowTurnedToPage {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXWindowTurnedToPage += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXWindowTurnedToPage -= value; }
      }

      /// <summary>
      /// Document events receive the document object. DoDocumentOpened is the only code that
      /// invokes this field.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a document is opened.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentOpened {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentOpened += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentOpened -= value; }
      }

      /// <summary>
      /// Raised by DoDocumentCreated. It is distinct from DocumentOpened, so a consumer interested
      /// in both must subscribe to both.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a document is created.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentCreated {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentCreated += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentCreated -= value; }
      }

      /// <summary>
      /// Raised by DoDocumentSaved with the document. DocumentSavedAs has its own field and
      /// launcher, so a Save As does not reach these handlers through this field.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a document is saved.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentSaved {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentSaved += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentSaved -= value; }
      }

      /// <summary>
      /// Only DoDocumentSavedAs raises this event. A handler attached to DocumentSaved alone is not
      /// called from that launcher.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a document is saved by using the Save As command.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentSavedAs {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentSavedAs += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentSavedAs -= value; }
      }

      /// <summary>
      /// Raised by DoDocumentChanged with the document object. The changed property is not passed
      /// to handlers.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after certain properties of a document are changed.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentChanged -= value; }
      }

      /// <summary>
      /// Notification only. DoBeforeDocumentClose has no ref flag, so vetoing a close goes through
      /// QueryCancelDocumentClose instead.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a document is closed.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeDocumentClose {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeDocumentClose += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeDocumentClose -= value; }
      }

      /// <summary>
      /// Style events carry the style object. DoStyleAdded is the only launcher for this one.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a new style is added to a document.")]
      public event OBDELIXHostActiveObject_EventHandler StyleAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXStyleAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXStyleAdded -= value; }
      }

      /// <summary>
      /// Raised by DoStyleChanged with the style object as received.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the name of a style is changed or a change to the style propagates to objects to which the style is applied.")]
      public event OBDELIXHostActiveObject_EventHandler StyleChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXStyleChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXStyleChanged -= value; }
      }

      /// <summary>
      /// Cannot cancel the deletion, because DoBeforeStyleDelete passes nothing back to its caller.
      /// QueryCancelStyleDelete is the veto path.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a style is deleted.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeStyleDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeStyleDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeStyleDelete -= value; }
      }

      /// <summary>
      /// Master events carry the master object. This one is raised only from DoMasterAdded.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a new master is added to a document.")]
      public event OBDELIXHostActiveObject_EventHandler MasterAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMasterAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMasterAdded -= value; }
      }

      /// <summary>
      /// Raised by DoMasterChanged with the master object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after properties of a master are changed and propagated to its instances.")]
      public event OBDELIXHostActiveObject_EventHandler MasterChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMasterChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMasterChanged -= value; }
      }

      /// <summary>
      /// Notification without veto. QueryCancelMasterDelete is the cancel-capable counterpart.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a master is deleted from a document.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeMasterDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeMasterDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeMasterDelete -= value; }
      }

      /// <summary>
      /// Page events carry the page object. DoPageAdded raises this one.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a new page is added to a document.")]
      public event OBDELIXHostActiveObject_EventHandler PageAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXPageAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXPageAdded -= value; }
      }

      /// <summary>
      /// Raised by DoPageChanged with the page object. The description does not say which kind of
      /// change occurred, and no such detail is passed to handlers.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the name of a page, the background page associated with a page, or the page type (foreground or background) changes.")]
      public event OBDELIXHostActiveObject_EventHandler PageChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXPageChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXPageChanged -= value; }
      }

      /// <summary>
      /// Notification without veto. QueryCancelPageDelete carries the cancel flag.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a page is deleted.")]
      public event OBDELIXHostActiveObject_EventHandler BeforePageDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforePageDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforePageDelete -= value; }
      }

      /// <summary>
      /// DoShapeAdded takes a single object named shape and forwards it without splitting it. A
      /// payload that covers several shapes therefore reaches handlers as one object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after one or more shapes are added to a document.")]
      public event OBDELIXHostActiveObject_EventHandler ShapeAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXShapeAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXShapeAdded -= value; }
      }

      /// <summary>
      /// The payload is the selection object from DoBeforeSelectionDelete. There is no cancel flag
      /// here.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before selected objects are deleted.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeSelectionDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeSelectionDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeSelectionDelete -= value; }
      }

      /// <summary>
      /// Raised by DoShapeChanged with the shape object. Changes reported per cell arrive on
      /// CellChanged, which has its own field.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a property of a shape that is not stored in a cell is changed in a document.")]
      public event OBDELIXHostActiveObject_EventHandler ShapeChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXShapeChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXShapeChanged -= value; }
      }

      /// <summary>
      /// Raised by DoSelectionAdded, which passes a selection object, whereas ShapeAdded passes a
      /// shape object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after one or more shapes are added to a document.")]
      public event OBDELIXHostActiveObject_EventHandler SelectionAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXSelectionAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXSelectionAdded -= value; }
      }

      /// <summary>
      /// Raised by DoBeforeShapeDelete. It is a notification only, and handlers return nothing to
      /// the caller.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a shape is deleted.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeShapeDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeShapeDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeShapeDelete -= value; }
      }

      /// <summary>
      /// The payload is the shape object that DoTextChanged receives.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the text of a shape is changed in a document.")]
      public event OBDELIXHostActiveObject_EventHandler TextChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXTextChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXTextChanged -= value; }
      }

      /// <summary>
      /// Cell events carry the cell object. DoCellChanged raises this one, and FormulaChanged is a
      /// separate field with the same kind of payload.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the value changes in a cell in a document.")]
      public event OBDELIXHostActiveObject_EventHandler CellChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXCellChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXCellChanged -= value; }
      }

      /// <summary>
      /// Uses OBDELIXVisioMarker_EventHandler. Its handlers receive the source object, a 64-bit
      /// sequence number and a context string from DoMarkerEvent.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Caused by calling the QueueMarkerEvent method.")]
      public event OBDELIXVisioMarker_EventHandler MarkerEvent {
        // Uses the same instance lock as the other accessors, even though the delegate type
        // differs.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMarkerEvent += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMarkerEvent -= value; }
      }

      /// <summary>
      /// Raised by DoNoEventsPending with the application object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the Microsoft Office Visio instance flushes its event queue.")]
      public event OBDELIXHostActiveObject_EventHandler NoEventsPending {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXNoEventsPending += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXNoEventsPending -= value; }
      }

      /// <summary>
      /// Raised by DoVisioIsIdle. Handlers run synchronously, so a long-running handler here holds
      /// up whoever called the launcher.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the application empties its message queue.")]
      public event OBDELIXHostActiveObject_EventHandler VisioIsIdle {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXVisioIsIdle += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXVisioIsIdle -= value; }
      }

      /// <summary>
      /// Raised by DoMustFlushScopeBeginning. MustFlushScopeEnded is independent of it, and no
      /// nesting count is kept here.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the Microsoft Office Visio instance is forced to flush its event queue.")]
      public event OBDELIXHostActiveObject_EventHandler MustFlushScopeBeginning {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMustFlushScopeBeginning += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMustFlushScopeBeginning -= value; }
      }

      /// <summary>
      /// Raised by DoMustFlushScopeEnded with the application object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after the Microsoft Office Visio instance forces a flush of its event queue.")]
      public event OBDELIXHostActiveObject_EventHandler MustFlushScopeEnded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMustFlushScopeEnded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMustFlushScopeEnded -= value; }
      }

      /// <summary>
      /// A document-mode event. DoRunModeEntered passes the document.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a document enters run mode.")]
      public event OBDELIXHostActiveObject_EventHandler RunModeEntered {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXRunModeEntered += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXRunModeEntered -= value; }
      }

      /// <summary>
      /// Raised by DoDesignModeEntered with the document object. It shares nothing with
      /// RunModeEntered, so this class keeps no record of the current mode.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a document enters design mode.")]
      public event OBDELIXHostActiveObject_EventHandler DesignModeEntered {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDesignModeEntered += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDesignModeEntered -= value; }
      }

      /// <summary>
      /// Notification only. DoBeforeDocumentSave has no cancel flag.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a document is saved.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeDocumentSave {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeDocumentSave += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeDocumentSave -= value; }
      }

      /// <summary>
      /// Raised by DoBeforeDocumentSaveAs. It is separate from BeforeDocumentSave, so a handler
      /// that needs both save paths must subscribe to both.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs just before a document is saved using the Save As command.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeDocumentSaveAs {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeDocumentSaveAs += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeDocumentSaveAs -= value; }
      }

      /// <summary>
      /// Raised by DoFormulaChanged with the cell object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a formula changes in a cell in the object that receives the event.")]
      public event OBDELIXHostActiveObject_EventHandler FormulaChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXFormulaChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXFormulaChanged -= value; }
      }

      /// <summary>
      /// The payload is the connects object given to DoConnectionsAdded.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after connections have been established between shapes.")]
      public event OBDELIXHostActiveObject_EventHandler ConnectionsAdded {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXConnectionsAdded += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXConnectionsAdded -= value; }
      }

      /// <summary>
      /// Raised by DoConnectionsDeleted with the connects object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after connections between shapes have been removed.")]
      public event OBDELIXHostActiveObject_EventHandler ConnectionsDeleted {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXConnectionsDeleted += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXConnectionsDeleted -= value; }
      }

      /// <summary>
      /// Uses OBDELIXVisioEnterScope_EventHandler. Handlers get the source object, a 64-bit scope
      /// id and a description string.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Queued when an internal command begins, or when an Automation client opens a scope by using the BeginUndoScope method.")]
      public event OBDELIXVisioEnterScope_EventHandler EnterScope {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXEnterScope += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXEnterScope -= value; }
      }

      /// <summary>
      /// Uses OBDELIXVisioExitScope_EventHandler, which adds the boolean that DoExitScope names
      /// bErrOrCancelled.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Queued when an internal command ends, or when an Automation client exits a scope using the EndUndoScope method.")]
      public event OBDELIXVisioExitScope_EventHandler ExitScope {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXExitScope += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXExitScope -= value; }
      }

      /// <summary>
      /// Cancel-capable. Handlers get OBDELIXHostBeforeActionEventArgs and set Cancel, and
      /// DoQueryCancelQuit copies the final Cancel value back to its caller through lpboolRet.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application terminates in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelQuit {
        // Handlers of this event are combined exactly like the plain ones. Only the launcher
        // treats them differently, by sharing a single args object among them.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelQuit += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelQuit -= value; }
      }

      /// <summary>
      /// A plain notification raised by DoQuitCanceled. DoQueryCancelQuit never raises it, whatever
      /// the handlers answered.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelQuit event.")]
      public event OBDELIXHostActiveObject_EventHandler QuitCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQuitCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQuitCanceled -= value; }
      }

      /// <summary>
      /// Raised by DoWindowChanged with the window object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs when the size or position of a window changes.")]
      public event OBDELIXHostActiveObject_EventHandler WindowChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXWindowChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXWindowChanged -= value; }
      }

      /// <summary>
      /// Raised by DoViewChanged. It is separate from WindowChanged, so each needs its own
      /// subscription.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs when the zoom level or scroll position of a drawing window changes.")]
      public event OBDELIXHostActiveObject_EventHandler ViewChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXViewChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXViewChanged -= value; }
      }

      /// <summary>
      /// Handlers receive the window inside OBDELIXHostBeforeActionEventArgs.
      /// DoQueryCancelWindowClose returns the final Cancel value through its ref flag.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application closes a window in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelWindowClose {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelWindowClose += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelWindowClose -= value; }
      }

      /// <summary>
      /// Raised only by DoWindowCloseCanceled, with the window object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelWindowClose event.")]
      public event OBDELIXHostActiveObject_EventHandler WindowCloseCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXWindowCloseCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXWindowCloseCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the document, and DoQueryCancelDocumentClose writes Cancel
      /// back to its caller.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application closes a document in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelDocumentClose {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelDocumentClose += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelDocumentClose -= value; }
      }

      /// <summary>
      /// Raised by DoDocumentCloseCanceled with the document.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelDocumentClose event.")]
      public event OBDELIXHostActiveObject_EventHandler DocumentCloseCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXDocumentCloseCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXDocumentCloseCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the style object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application deletes a style in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelStyleDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelStyleDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelStyleDelete -= value; }
      }

      /// <summary>
      /// Raised by DoStyleDeleteCanceled with the style.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelStyleDelete event.")]
      public event OBDELIXHostActiveObject_EventHandler StyleDeleteCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXStyleDeleteCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXStyleDeleteCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the master object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application deletes a master in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelMasterDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelMasterDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelMasterDelete -= value; }
      }

      /// <summary>
      /// Raised by DoMasterDeleteCanceled with the master.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelMasterDelete event.")]
      public event OBDELIXHostActiveObject_EventHandler MasterDeleteCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXMasterDeleteCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXMasterDeleteCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the page object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application deletes a page in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelPageDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelPageDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelPageDelete -= value; }
      }

      /// <summary>
      /// Raised by DoPageDeleteCanceled with the page.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelPageDelete event.")]
      public event OBDELIXHostActiveObject_EventHandler PageDeleteCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXPageDeleteCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXPageDeleteCanceled -= value; }
      }

      /// <summary>
      /// Raised by DoShapeParentChanged with the shape object. The old and new parents are not
      /// passed to handlers.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after shapes are grouped or a group is ungrouped.")]
      public event OBDELIXHostActiveObject_EventHandler ShapeParentChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXShapeParentChanged += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXShapeParentChanged -= value; }
      }

      /// <summary>
      /// Notification only. DoBeforeShapeTextEdit returns no flag, so handlers cannot use this
      /// event to stop the shape from opening for editing.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before a shape is opened for text editing in the user interface.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeShapeTextEdit {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeShapeTextEdit += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeShapeTextEdit -= value; }
      }

      /// <summary>
      /// Raised by DoShapeExitedTextEdit. The pairing with BeforeShapeTextEdit is not tracked, so
      /// nothing here knows whether a shape is currently being edited.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after a shape is no longer open for interactive text editing.")]
      public event OBDELIXHostActiveObject_EventHandler ShapeExitedTextEdit {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXShapeExitedTextEdit += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXShapeExitedTextEdit -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the selection object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application deletes a selection of shapes in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelSelectionDelete {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelSelectionDelete += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelSelectionDelete -= value; }
      }

      /// <summary>
      /// A plain notification raised by DoSelectionDeleteCanceled with the selection. Its delegate
      /// type has no cancel argument, and no flag is returned.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application deletes a selection of shapes in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostActiveObject_EventHandler SelectionDeleteCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXSelectionDeleteCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXSelectionDeleteCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the selection passed to DoQueryCancelUngroup.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application ungroups a selection of shapes in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelUngroup {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelUngroup += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelUngroup -= value; }
      }

      /// <summary>
      /// Raised by DoUngroupCanceled with the selection.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelUngroup event.")]
      public event OBDELIXHostActiveObject_EventHandler UngroupCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXUngroupCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXUngroupCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the selection passed to DoQueryCancelConvertToGroup.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the application converts a selection of shapes to a group in response to a user action in the interface. If any event handler returns True, the operation is canceled.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelConvertToGroup {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelConvertToGroup += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelConvertToGroup -= value; }
      }

      /// <summary>
      /// Raised by DoConvertToGroupCanceled with the selection.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelConvertToGroup event.")]
      public event OBDELIXHostActiveObject_EventHandler ConvertToGroupCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXConvertToGroupCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXConvertToGroupCanceled -= value; }
      }

      /// <summary>
      /// Cancel-capable. The args carry the application object, and the value that
      /// DoQueryCancelSuspend copies back is what its caller receives as the answer.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the operating system enters a suspended state. If any event handler returns True, the Microsoft Office Visio instance will deny the operating system's request.")]
      public event OBDELIXHostBeforeAction_EventHandler QueryCancelSuspend {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXQueryCancelSuspend += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXQueryCancelSuspend -= value; }
      }

      /// <summary>
      /// Raised by DoSuspendCanceled with the application object.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs after an event handler has returned True (cancel) to a QueryCancelSuspend event.")]
      public event OBDELIXHostActiveObject_EventHandler SuspendCanceled {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXSuspendCanceled += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXSuspendCanceled -= value; }
      }

      /// <summary>
      /// Notification only and separate from QueryCancelSuspend. DoBeforeSuspend returns no flag.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs before the operating system enters a suspended state.")]
      public event OBDELIXHostActiveObject_EventHandler BeforeSuspend {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXBeforeSuspend += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXBeforeSuspend -= value; }
      }

      /// <summary>
      /// Raised by DoAfterResume with the application object. Nothing here checks that
      /// BeforeSuspend came first.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs when the operating system resumes normal operation after having been suspended.")]
      public event OBDELIXHostActiveObject_EventHandler AfterResume {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXAfterResume += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXAfterResume -= value; }
      }

      /// <summary>
      /// Uses the cancel-capable args even though it is not a query event. The payload is the
      /// message object handed to DoOnKeystrokeMessageForAddon, and handlers report back by setting
      /// Cancel.
      /// </summary>
      [System.ComponentModel.Category("Application")]
      [System.ComponentModel.Description("Occurs when Microsoft Office Visio receives a keystroke message from Microsoft Windows that is targeted at an add-on window or child of an add-on window.")]
      public event OBDELIXHostBeforeAction_EventHandler OnKeystrokeMessageForAddon {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { OBDELIXOnKeystrokeMessageForAddon += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { OBDELIXOnKeystrokeMessageForAddon -= value; }
      }


		#endregion

		#region System

    /// <summary>
    /// Designer container created by InitializeComponent. Nothing in this class adds child
    /// components to it.
    /// </summary>
    private System.ComponentModel.Container components = null;

		/// <summary>
		/// Designer constructor. It registers this component with the supplied container so the
		/// container can track it and dispose it along with its other components. A null container
		/// throws before InitializeComponent runs.
		/// </summary>
		public OBDELIXVisioAppEvents(System.ComponentModel.IContainer container)	{
			container.Add(this);
			// Runs after registration, so components is set whichever constructor is used.
			InitializeComponent();
		}

		// <summary>
		// Required for designer support
		// </summary>
		public OBDELIXVisioAppEvents() {
			// Used when the component is created without a container. It still builds components,
			// so that field is never null after construction.
			InitializeComponent();
		}
		
		// <summary>
		// Required method for Designer support
		// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
		

    #region internal event launchers

    /// <summary>
    /// Browsable(false) hides this name from the property grid. The override returns the same fixed
    /// string for every instance.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string ClassName { get { return "Microsoft Visio Events"; } }

		/// <summary>
		/// Every launcher below follows the same pattern. If no handler is attached, nothing
		/// happens. Otherwise all handlers run in subscription order, with this component as sender
		/// and app as payload. If a handler throws, the handlers after it are skipped, and the
		/// exception is wrapped by OBDELIXExternalException.Wrap and handed to AddinModule.DoError;
		/// it never reaches the caller.
		/// </summary>
		internal void DoAppActivated(object app) {
      // Invoking a null delegate would throw a NullReferenceException, which the catch below would
      // report to DoError. The check keeps the no-subscriber case silent instead.
      if (OBDELIXAppActivated != null) {
				try {
				  // Handlers run synchronously on the calling thread, so DoAppActivated returns
				  // only after all of them have finished or one has thrown.
				  OBDELIXAppActivated(this, app);
				}
				catch(Exception ex) {
				  // The exception is wrapped and reported, not rethrown. This component is passed
				  // along as its source.
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards app untouched, including null. The error handling matches DoAppActivated.
		/// </summary>
		internal void DoAppDeactivated(object app) {
      if (OBDELIXAppDeactivated != null) {
				try {
				  OBDELIXAppDeactivated(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises AppObjActivated only. AppActivated handlers are not called from here.
		/// </summary>
		internal void DoAppObjActivated(object app) {
      if (OBDELIXAppObjActivated != null) {
				try {
				  OBDELIXAppObjActivated(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises AppObjDeactivated. If the first of three handlers throws, the other two are
		/// skipped, and DoError receives a single wrapped exception.
		/// </summary>
		internal void DoAppObjDeactivated(object app) {
      if (OBDELIXAppObjDeactivated != null) {
				try {
				  OBDELIXAppObjDeactivated(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeQuit and returns nothing, so its caller learns neither of handler failures
		/// nor of handler decisions. Failures go only to AddinModule.DoError.
		/// </summary>
		internal void DoBeforeQuit(object app) {
      if (OBDELIXBeforeQuit != null) {
				try {
				  OBDELIXBeforeQuit(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeModal. All handlers run before this method returns.
		/// </summary>
		internal void DoBeforeModal(object app) {
      if (OBDELIXBeforeModal != null) {
				try {
				  OBDELIXBeforeModal(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises AfterModal with the app object. It is independent of DoBeforeModal, so calling
		/// one without the other is not detected.
		/// </summary>
		internal void DoAfterModal(object app) {
      if (OBDELIXAfterModal != null) {
				try {
				  OBDELIXAfterModal(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises WindowOpened with the window argument, which is not checked for null.
		/// </summary>
		internal void DoWindowOpened(object window) {
      if (OBDELIXWindowOpened != null) {
				try {
				  OBDELIXWindowOpened(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises SelectionChanged. The window argument is the only data handlers receive.
		/// </summary>
		internal void DoSelectionChanged(object window) {
      if (OBDELIXSelectionChanged != null) {
				try {
				  OBDELIXSelectionChanged(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeWindowClosed. It has no ref flag, unlike DoQueryCancelWindowClose, so
		/// handlers cannot answer back.
		/// </summary>
		internal void DoBeforeWindowClosed(object window) {
      if (OBDELIXBeforeWindowClosed != null) {
				try {
				  OBDELIXBeforeWindowClosed(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises WindowActivated with the window as received.
		/// </summary>
		internal void DoWindowActivated(object window) {
      if (OBDELIXWindowActivated != null) {
				try {
				  OBDELIXWindowActivated(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeWindowSelDelete. The payload is the window, not a selection object.
		/// </summary>
		internal void DoBeforeWindowSelDelete(object window) {
      if (OBDELIXBeforeWindowSelDelete != null) {
				try {
				  OBDELIXBeforeWindowSelDelete(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeWindowPageTurn. It shares no state with DoWindowTurnedToPage, so a turn
		/// that is announced but never completed goes unnoticed here.
		/// </summary>
		internal void DoBeforeWindowPageTurn(object window) {
      if (OBDELIXBeforeWindowPageTurn != null) {
				try {
				  OBDELIXBeforeWindowPageTurn(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises WindowTurnedToPage with the window object.
		/// </summary>
		internal void DoWindowTurnedToPage(object window) {
      if (OBDELIXWindowTurnedToPage != null) {
				try {
				  OBDELIXWindowTurnedToPage(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentOpened. The doc argument is forwarded typed as object, so handlers cast
		/// it themselves.
		/// </summary>
		internal void DoDocumentOpened(object doc) {
      if (OBDELIXDocumentOpened != null) {
				try {
				  OBDELIXDocumentOpened(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentCreated. It does not also raise DocumentOpened.
		/// </summary>
		internal void DoDocumentCreated(object doc) {
      if (OBDELIXDocumentCreated != null) {
				try {
				  OBDELIXDocumentCreated(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentSaved with the document.
		/// </summary>
		internal void DoDocumentSaved(object doc) {
      if (OBDELIXDocumentSaved != null) {
				try {
				  OBDELIXDocumentSaved(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentSavedAs only. It does not route through DoDocumentSaved.
		/// </summary>
		internal void DoDocumentSavedAs(object doc) {
      if (OBDELIXDocumentSavedAs != null) {
				try {
				  OBDELIXDocumentSavedAs(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentChanged with the document object.
		/// </summary>
		internal void DoDocumentChanged(object doc) {
      if (OBDELIXDocumentChanged != null) {
				try {
				  OBDELIXDocumentChanged(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeDocumentClose. A handler exception is reported to DoError, and the method
		/// still returns normally.
		/// </summary>
		internal void DoBeforeDocumentClose(object doc) {
      if (OBDELIXBeforeDocumentClose != null) {
				try {
				  OBDELIXBeforeDocumentClose(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises StyleAdded with the style object.
		/// </summary>
		internal void DoStyleAdded(object style) {
      if (OBDELIXStyleAdded != null) {
				try {
				  OBDELIXStyleAdded(this, style);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises StyleChanged with the style object.
		/// </summary>
		internal void DoStyleChanged(object style) {
      if (OBDELIXStyleChanged != null) {
				try {
				  OBDELIXStyleChanged(this, style);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeStyleDelete. It has no cancel flag; DoQueryCancelStyleDelete has one.
		/// </summary>
		internal void DoBeforeStyleDelete(object style) {
      if (OBDELIXBeforeStyleDelete != null) {
				try {
				  OBDELIXBeforeStyleDelete(this, style);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MasterAdded with the master object.
		/// </summary>
		internal void DoMasterAdded(object master) {
      if (OBDELIXMasterAdded != null) {
				try {
				  OBDELIXMasterAdded(this, master);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MasterChanged with the master object.
		/// </summary>
		internal void DoMasterChanged(object master) {
      if (OBDELIXMasterChanged != null) {
				try {
				  OBDELIXMasterChanged(this, master);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeMasterDelete as a notification only.
		/// </summary>
		internal void DoBeforeMasterDelete(object master) {
      if (OBDELIXBeforeMasterDelete != null) {
				try {
				  OBDELIXBeforeMasterDelete(this, master);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises PageAdded with the page object.
		/// </summary>
		internal void DoPageAdded(object page) {
      if (OBDELIXPageAdded != null) {
				try {
				  OBDELIXPageAdded(this, page);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises PageChanged with the page object.
		/// </summary>
		internal void DoPageChanged(object page) {
      if (OBDELIXPageChanged != null) {
				try {
				  OBDELIXPageChanged(this, page);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforePageDelete as a notification only.
		/// </summary>
		internal void DoBeforePageDelete(object page) {
      if (OBDELIXBeforePageDelete != null) {
				try {
				  OBDELIXBeforePageDelete(this, page);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ShapeAdded. The single shape argument is passed through unchanged, whatever it
		/// contains.
		/// </summary>
		internal void DoShapeAdded(object shape) {
      if (OBDELIXShapeAdded != null) {
				try {
				  OBDELIXShapeAdded(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeSelectionDelete with the selection object.
		/// </summary>
		internal void DoBeforeSelectionDelete(object selection) {
      if (OBDELIXBeforeSelectionDelete != null) {
				try {
				  OBDELIXBeforeSelectionDelete(this, selection);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ShapeChanged with the shape object.
		/// </summary>
		internal void DoShapeChanged(object shape) {
      if (OBDELIXShapeChanged != null) {
				try {
				  OBDELIXShapeChanged(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises SelectionAdded with the selection object.
		/// </summary>
		internal void DoSelectionAdded(object selection) {
      if (OBDELIXSelectionAdded != null) {
				try {
				  OBDELIXSelectionAdded(this, selection);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeShapeDelete with the shape object.
		/// </summary>
		internal void DoBeforeShapeDelete(object shape) {
      if (OBDELIXBeforeShapeDelete != null) {
				try {
				  OBDELIXBeforeShapeDelete(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises TextChanged. The payload is the shape, not the text.
		/// </summary>
		internal void DoTextChanged(object shape) {
      if (OBDELIXTextChanged != null) {
				try {
				  OBDELIXTextChanged(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises CellChanged with the cell object.
		/// </summary>
		internal void DoCellChanged(object cell) {
      if (OBDELIXCellChanged != null) {
				try {
				  OBDELIXCellChanged(this, cell);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MarkerEvent, passing the 64-bit sequence number and the context string through
		/// unchanged. Neither is checked, so a null contextString reaches handlers as null.
		/// </summary>
		internal void DoMarkerEvent(object app, long sequenceNum, string contextString) {
      if (OBDELIXMarkerEvent != null) {
				try {
				  // All four values go to every handler in one call, and this component replaces
				  // nothing but the sender slot.
				  OBDELIXMarkerEvent(this, app, sequenceNum, contextString);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises NoEventsPending with the application object.
		/// </summary>
		internal void DoNoEventsPending(object app) {
      if (OBDELIXNoEventsPending != null) {
				try {
				  OBDELIXNoEventsPending(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises VisioIsIdle. Because handlers run inline, the caller is blocked until the last
		/// one returns.
		/// </summary>
		internal void DoVisioIsIdle(object app) {
      if (OBDELIXVisioIsIdle != null) {
				try {
				  OBDELIXVisioIsIdle(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MustFlushScopeBeginning.
		/// </summary>
		internal void DoMustFlushScopeBeginning(object app) {
      if (OBDELIXMustFlushScopeBeginning != null) {
				try {
				  OBDELIXMustFlushScopeBeginning(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MustFlushScopeEnded. No count of open flush scopes is kept.
		/// </summary>
		internal void DoMustFlushScopeEnded(object app) {
      if (OBDELIXMustFlushScopeEnded != null) {
				try {
				  OBDELIXMustFlushScopeEnded(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises RunModeEntered with the document.
		/// </summary>
		internal void DoRunModeEntered(object doc) {
      if (OBDELIXRunModeEntered != null) {
				try {
				  OBDELIXRunModeEntered(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DesignModeEntered with the document.
		/// </summary>
		internal void DoDesignModeEntered(object doc) {
      if (OBDELIXDesignModeEntered != null) {
				try {
				  OBDELIXDesignModeEntered(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeDocumentSave. It has no ref flag, so handlers cannot answer back.
		/// </summary>
		internal void DoBeforeDocumentSave(object doc) {
      if (OBDELIXBeforeDocumentSave != null) {
				try {
				  OBDELIXBeforeDocumentSave(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeDocumentSaveAs with the document.
		/// </summary>
		internal void DoBeforeDocumentSaveAs(object doc) {
      if (OBDELIXBeforeDocumentSaveAs != null) {
				try {
				  OBDELIXBeforeDocumentSaveAs(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises FormulaChanged with the cell object.
		/// </summary>
		internal void DoFormulaChanged(object cell) {
      if (OBDELIXFormulaChanged != null) {
				try {
				  OBDELIXFormulaChanged(this, cell);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ConnectionsAdded with the connects object.
		/// </summary>
		internal void DoConnectionsAdded(object connects) {
      if (OBDELIXConnectionsAdded != null) {
				try {
				  OBDELIXConnectionsAdded(this, connects);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ConnectionsDeleted with the connects object.
		/// </summary>
		internal void DoConnectionsDeleted(object connects) {
      if (OBDELIXConnectionsDeleted != null) {
				try {
				  OBDELIXConnectionsDeleted(this, connects);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises EnterScope, forwarding nScopeID and bstrDescription as received. This class keeps
		/// no scope state, so matching an enter with its exit by id is left to the handlers.
		/// </summary>
		internal void DoEnterScope(object app, long nScopeID, string bstrDescription) {
      if (OBDELIXEnterScope != null) {
				try {
				  OBDELIXEnterScope(this, app, nScopeID, bstrDescription);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ExitScope and forwards bErrOrCancelled as received. There is no ref flag here, so
		/// handlers cannot report anything back to the caller.
		/// </summary>
		internal void DoExitScope(object app, long nScopeID, string bstrDescription, bool bErrOrCancelled) {
      if (OBDELIXExitScope != null) {
				try {
				  OBDELIXExitScope(this, app, nScopeID, bstrDescription, bErrOrCancelled);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// A cancel-aware launcher: lpboolRet is both input and output. With no handlers attached,
		/// it is left exactly as passed. Otherwise one args object built from app and lpboolRet is
		/// shared by all handlers, and whatever e.Cancel holds after the last handler is copied
		/// back. For example, if lpboolRet enters false and the single handler sets Cancel to true,
		/// the caller gets true.
		/// </summary>
		internal void DoQueryCancelQuit(object app, ref bool lpboolRet) {
      if (OBDELIXQueryCancelQuit != null) {
				try {
          // The args object is built inside the try, so an exception from its constructor is also
          // reported to DoError and leaves lpboolRet unchanged.
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(app, lpboolRet);
          // A single args instance serves the whole invocation list, so each handler sees the
          // Cancel value the previous handler left.
          OBDELIXQueryCancelQuit(this, e);
          // This line runs only when every handler returned normally. If the second of two
          // handlers throws after the first set Cancel to true, the copy is skipped and lpboolRet
          // keeps its entry value.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises QuitCanceled. DoQueryCancelQuit never calls this method.
		/// </summary>
		internal void DoQuitCanceled(object app) {
      if (OBDELIXQuitCanceled != null) {
				try {
				  OBDELIXQuitCanceled(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises WindowChanged with the window object.
		/// </summary>
		internal void DoWindowChanged(object window) {
      if (OBDELIXWindowChanged != null) {
				try {
				  OBDELIXWindowChanged(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ViewChanged with the window object.
		/// </summary>
		internal void DoViewChanged(object window) {
      if (OBDELIXViewChanged != null) {
				try {
				  OBDELIXViewChanged(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Uses the same flag handling as DoQueryCancelQuit, with the window as payload. If
		/// lpboolRet enters true and the only handler sets Cancel to false, the copy-back writes
		/// false, so the handlers' result replaces the value the caller passed in.
		/// </summary>
		internal void DoQueryCancelWindowClose(object window, ref bool lpboolRet) {
      if (OBDELIXQueryCancelWindowClose != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(window, lpboolRet);
          OBDELIXQueryCancelWindowClose(this, e);
          // Copies the value back only after the whole invocation list has run, never part way
          // through.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises WindowCloseCanceled. It is not triggered by DoQueryCancelWindowClose.
		/// </summary>
		internal void DoWindowCloseCanceled(object window) {
      if (OBDELIXWindowCloseCanceled != null) {
				try {
				  OBDELIXWindowCloseCanceled(this, window);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for document close. With no handlers it returns at once, so a
		/// false flag stays false and the close goes ahead as far as this method is concerned.
		/// </summary>
		internal void DoQueryCancelDocumentClose(object doc, ref bool lpboolRet) {
      if (OBDELIXQueryCancelDocumentClose != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(doc, lpboolRet);
          OBDELIXQueryCancelDocumentClose(this, e);
          // The caller sees only this final value, not what individual handlers set along the way.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises DocumentCloseCanceled with the document.
		/// </summary>
		internal void DoDocumentCloseCanceled(object doc) {
      if (OBDELIXDocumentCloseCanceled != null) {
				try {
				  OBDELIXDocumentCloseCanceled(this, doc);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for style deletion. With two handlers, where the first sets Cancel
		/// to true and the second leaves it alone, lpboolRet comes back true.
		/// </summary>
		internal void DoQueryCancelStyleDelete(object style, ref bool lpboolRet) {
      if (OBDELIXQueryCancelStyleDelete != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(style, lpboolRet);
          OBDELIXQueryCancelStyleDelete(this, e);
          // If a later handler clears Cancel, the cleared value is what gets copied, because only
          // the final state of the shared args object is read.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises StyleDeleteCanceled with the style.
		/// </summary>
		internal void DoStyleDeleteCanceled(object style) {
      if (OBDELIXStyleDeleteCanceled != null) {
				try {
				  OBDELIXStyleDeleteCanceled(this, style);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for master deletion, carrying the master object in the args.
		/// </summary>
		internal void DoQueryCancelMasterDelete(object master, ref bool lpboolRet) {
      if (OBDELIXQueryCancelMasterDelete != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(master, lpboolRet);
          OBDELIXQueryCancelMasterDelete(this, e);
          // A handler exception prevents this copy, so the caller's flag stays at its entry value.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises MasterDeleteCanceled with the master.
		/// </summary>
		internal void DoMasterDeleteCanceled(object master) {
      if (OBDELIXMasterDeleteCanceled != null) {
				try {
				  OBDELIXMasterDeleteCanceled(this, master);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for page deletion, carrying the page object in the args.
		/// </summary>
		internal void DoQueryCancelPageDelete(object page, ref bool lpboolRet) {
      if (OBDELIXQueryCancelPageDelete != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(page, lpboolRet);
          OBDELIXQueryCancelPageDelete(this, e);
          // Written back only on normal completion of all handlers.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises PageDeleteCanceled with the page.
		/// </summary>
		internal void DoPageDeleteCanceled(object page) {
      if (OBDELIXPageDeleteCanceled != null) {
				try {
				  OBDELIXPageDeleteCanceled(this, page);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ShapeParentChanged with the shape object.
		/// </summary>
		internal void DoShapeParentChanged(object shape) {
      if (OBDELIXShapeParentChanged != null) {
				try {
				  OBDELIXShapeParentChanged(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeShapeTextEdit with the shape object.
		/// </summary>
		internal void DoBeforeShapeTextEdit(object shape) {
      if (OBDELIXBeforeShapeTextEdit != null) {
				try {
				  OBDELIXBeforeShapeTextEdit(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ShapeExitedTextEdit with the shape object.
		/// </summary>
		internal void DoShapeExitedTextEdit(object shape) {
      if (OBDELIXShapeExitedTextEdit != null) {
				try {
				  OBDELIXShapeExitedTextEdit(this, shape);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for selection deletion. It is separate from
		/// DoBeforeSelectionDelete, which carries the same kind of payload but returns no flag.
		/// </summary>
		internal void DoQueryCancelSelectionDelete(object selection, ref bool lpboolRet) {
      if (OBDELIXQueryCancelSelectionDelete != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(selection, lpboolRet);
          OBDELIXQueryCancelSelectionDelete(this, e);
          // The selection itself is not inspected; only the Cancel state is returned.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises SelectionDeleteCanceled with the selection, and no flag is involved.
		/// </summary>
		internal void DoSelectionDeleteCanceled(object selection) {
      if (OBDELIXSelectionDeleteCanceled != null) {
				try {
				  OBDELIXSelectionDeleteCanceled(this, selection);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for ungrouping, with the selection in the args.
		/// </summary>
		internal void DoQueryCancelUngroup(object selection, ref bool lpboolRet) {
      if (OBDELIXQueryCancelUngroup != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(selection, lpboolRet);
          OBDELIXQueryCancelUngroup(this, e);
          // Copies the result back after all handlers have run without throwing.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises UngroupCanceled with the selection.
		/// </summary>
		internal void DoUngroupCanceled(object selection) {
      if (OBDELIXUngroupCanceled != null) {
				try {
				  OBDELIXUngroupCanceled(this, selection);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for converting a selection to a group.
		/// </summary>
		internal void DoQueryCancelConvertToGroup(object selection, ref bool lpboolRet) {
      if (OBDELIXQueryCancelConvertToGroup != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(selection, lpboolRet);
          OBDELIXQueryCancelConvertToGroup(this, e);
          // Copies back the value the shared args object holds at the end.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises ConvertToGroupCanceled with the selection.
		/// </summary>
		internal void DoConvertToGroupCanceled(object selection) {
      if (OBDELIXConvertToGroupCanceled != null) {
				try {
				  OBDELIXConvertToGroupCanceled(this, selection);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel-aware launcher for suspend, with the application object in the args. If no
		/// handler is attached, the caller's flag is returned unchanged.
		/// </summary>
		internal void DoQueryCancelSuspend(object app, ref bool lpboolRet) {
      if (OBDELIXQueryCancelSuspend != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(app, lpboolRet);
          OBDELIXQueryCancelSuspend(this, e);
          // Written back only when every handler completed without throwing.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises SuspendCanceled with the application object.
		/// </summary>
		internal void DoSuspendCanceled(object app) {
      if (OBDELIXSuspendCanceled != null) {
				try {
				  OBDELIXSuspendCanceled(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises BeforeSuspend. It is independent of DoQueryCancelSuspend and returns no flag.
		/// </summary>
		internal void DoBeforeSuspend(object app) {
      if (OBDELIXBeforeSuspend != null) {
				try {
				  OBDELIXBeforeSuspend(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises AfterResume with the application object.
		/// </summary>
		internal void DoAfterResume(object app) {
      if (OBDELIXAfterResume != null) {
				try {
				  OBDELIXAfterResume(this, app);
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Uses the cancel protocol for keystroke messages: msg goes into the args, and the Cancel
		/// value left by the handlers is written to lpboolRet. Nothing here inspects the message
		/// itself.
		/// </summary>
		internal void DoOnKeystrokeMessageForAddon(object msg, ref bool lpboolRet) {
      if (OBDELIXOnKeystrokeMessageForAddon != null) {
				try {
          OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(msg, lpboolRet);
          OBDELIXOnKeystrokeMessageForAddon(this, e);
          // As with the query launchers, a handler exception skips this copy and leaves lpboolRet
          // as it came in.
          lpboolRet = e.Cancel;
				}
				catch(Exception ex) {
				  AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}


    #endregion

		#endregion

	}
}
