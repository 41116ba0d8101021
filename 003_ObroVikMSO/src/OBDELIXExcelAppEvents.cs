/*
 * Exposes Excel application-level events as ordinary .NET events on a designer component, pairing
 * each event with a private delegate field and an internal Do method that raises it. Code in the
 * same assembly passes host objects (workbook, sheet, range, window, pivot table and so on) to a
 * Do method. The Do method returns at once when the field is null, and otherwise invokes the
 * handler chain with this component as sender. Each Do method catches any exception a handler
 * throws, wraps it with OBDELIXExternalException.Wrap and hands it to AddinModule.DoError, so the
 * exception never reaches the caller. For the cancellable events, the incoming cancel flag is put
 * into an event-args object, and the handlers' final Cancel value is written back through the ref
 * parameter. All add and remove calls take a lock on the instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {

	/// <summary>
	/// Represents a component used to handle various Microsoft Excel application-level events.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXExcelAppEvents), "Excel.bmp")]
	[ToolboxItem(false)]
	[DesignTimeVisible(true)]
	[ComVisible(false)]
	public class OBDELIXExcelAppEvents : OBDELIXBaseAppEvents {

		/// <summary>
		/// Each private field below holds the invocation list for one public event. A field is null
		/// until its first handler is added and becomes null again when its last handler is
		/// removed. Every Do method tests for that null before raising.
		/// </summary>
		private OBDELIXHostActiveObject_EventHandler newWorkbook;
		/// <summary>
		/// Fields of OBDELIXExcelSheet_EventHandler type are invoked with three positional
		/// arguments: the sender, the sheet and the range. They receive no event-args object.
		/// </summary>
		private OBDELIXExcelSheet_EventHandler sheetSelectionChange;
		/// <summary>
		/// Both sheet Before fields use one delegate type. Their Do methods build a new
		/// OBDELIXExcelSheetBeforeEventArgs on each raise, so a handler can set Cancel.
		/// </summary>
		private OBDELIXExcelSheetBefore_EventHandler sheetBeforeDoubleClick;
		private OBDELIXExcelSheetBefore_EventHandler sheetBeforeRightClick;
		/// <summary>
		/// Fields of OBDELIXHostActiveObject_EventHandler type get the sender and one host object.
		/// That object is a sheet or a workbook, depending on which Do method raises the event.
		/// </summary>
		private OBDELIXHostActiveObject_EventHandler sheetActivate;
		private OBDELIXHostActiveObject_EventHandler sheetDeactivate;
		private OBDELIXHostActiveObject_EventHandler sheetCalculate;
		private OBDELIXExcelSheet_EventHandler sheetChange;
		private OBDELIXHostActiveObject_EventHandler workbookOpen;
		private OBDELIXHostActiveObject_EventHandler workbookActivate;
		private OBDELIXHostActiveObject_EventHandler workbookDeactivate;
		/// <summary>
		/// workbookBeforeClose and workbookBeforePrint share OBDELIXHostBeforeAction_EventHandler.
		/// Both are raised with an OBDELIXHostBeforeActionEventArgs that carries the workbook and
		/// the cancel flag.
		/// </summary>
		private OBDELIXHostBeforeAction_EventHandler workbookBeforeClose;
		/// <summary>
		/// Before-save has its own delegate type because its args also carry the saveAsUI flag.
		/// </summary>
		private OBDELIXHostBeforeSave_EventHandler workbookBeforeSave;
		private OBDELIXHostBeforeAction_EventHandler workbookBeforePrint;
		private OBDELIXExcelWorkbook_EventHandler workbookNewSheet;
		private OBDELIXHostActiveObject_EventHandler workbookAddinInstall;
		private OBDELIXHostActiveObject_EventHandler workbookAddinUninstall;
		/// <summary>
		/// The three window fields are invoked with the workbook first and the window second.
		/// </summary>
		private OBDELIXHostWindow_EventHandler windowResize;
		private OBDELIXHostWindow_EventHandler windowActivate;
		private OBDELIXHostWindow_EventHandler windowDeactivate;
		private OBDELIXExcelHyperlink_EventHandler sheetFollowHyperlink;
		private OBDELIXExcelSheetPivotTableUpdate_EventHandler sheetPivotTableUpdate;
		private OBDELIXExcelPivotTable_EventHandler workbookPivotTableCloseConnection;
		private OBDELIXExcelPivotTable_EventHandler workbookPivotTableOpenConnection;
		/// <summary>
		/// workbookSync receives the OBDELIXSyncEventType value exactly as DoWorkbookSync was given
		/// it.
		/// </summary>
		private OBDELIXExcelWorkbookSync_EventHandler workbookSync;
		/// <summary>
		/// The XML before fields take an args object with a Cancel flag. The matching after fields
		/// take positional arguments that include a result value.
		/// </summary>
		private OBDELIXExcelWorkbookBeforeXmlImport_EventHandler workbookBeforeXmlImport;
		private OBDELIXExcelWorkbookAfterXmlImport_EventHandler workbookAfterXmlImport;
		private OBDELIXExcelWorkbookBeforeXmlExport_EventHandler workbookBeforeXmlExport;
		private OBDELIXExcelWorkbookAfterXmlExport_EventHandler workbookAfterXmlExport;
		private OBDELIXExcelWorkbookRowsetComplete_EventHandler workbookRowsetComplete;
		/// <summary>
		/// afterCalculate uses the standard EventHandler and carries no data, so it is always
		/// raised with EventArgs.Empty.
		/// </summary>
		private EventHandler afterCalculate;

		/// <summary>
		/// Occurs when a new workbook is created.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when a new workbook is created.")]
		public event OBDELIXHostActiveObject_EventHandler NewWorkbook {
			// Custom accessors keep the delegate in the private field that DoNewWorkbook reads.
			// Delegate.Combine on a null field just returns value, so the first subscription needs
			// no special case. Adding the same handler twice makes it run twice on each raise.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.newWorkbook = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.newWorkbook, value); }
			// Delegate.Remove drops the last matching occurrence of value. Removing a handler that
			// was never added leaves the field unchanged, and removing the only handler sets the
			// field back to null.
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.newWorkbook = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.newWorkbook, value); }
		}
		/// <summary>
		/// Occurs when the selection changes on any worksheet (doesn't occur if the selection is on a chart sheet).
		/// </summary>
		[Category("Application")]
		[Description("Occurs when the selection changes on any worksheet (doesn't occur if the selection is on a chart sheet).")]
		public event OBDELIXExcelSheet_EventHandler SheetSelectionChange {
			// Handlers added here run from DoSheetSelectionChange, which forwards the sheet and
			// range it receives.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetSelectionChange = (OBDELIXExcelSheet_EventHandler)Delegate.Combine(this.sheetSelectionChange, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetSelectionChange = (OBDELIXExcelSheet_EventHandler)Delegate.Remove(this.sheetSelectionChange, value); }
		}
		/// <summary>
		/// Occurs when any worksheet is double-clicked, before the default double-click action.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any worksheet is double-clicked, before the default double-click action.")]
		public event OBDELIXExcelSheetBefore_EventHandler SheetBeforeDoubleClick {
			// Handlers receive an OBDELIXExcelSheetBeforeEventArgs from DoSheetBeforeDoubleClick.
			// Setting its Cancel property is the only way a handler reports back to the caller.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetBeforeDoubleClick = (OBDELIXExcelSheetBefore_EventHandler)Delegate.Combine(this.sheetBeforeDoubleClick, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetBeforeDoubleClick = (OBDELIXExcelSheetBefore_EventHandler)Delegate.Remove(this.sheetBeforeDoubleClick, value); }
		}
		/// <summary>
		/// Occurs when any worksheet is right-clicked, before the default right-click action.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any worksheet is right-clicked, before the default right-click action.")]
		public event OBDELIXExcelSheetBefore_EventHandler SheetBeforeRightClick {
			// Same args and cancel behaviour as SheetBeforeDoubleClick, but kept in a separate
			// list that DoSheetBeforeRightClick raises.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetBeforeRightClick = (OBDELIXExcelSheetBefore_EventHandler)Delegate.Combine(this.sheetBeforeRightClick, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetBeforeRightClick = (OBDELIXExcelSheetBefore_EventHandler)Delegate.Remove(this.sheetBeforeRightClick, value); }
		}
		/// <summary>
		/// Occurs when any sheet is activated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any sheet is activated.")]
		public event OBDELIXHostActiveObject_EventHandler SheetActivate {
			// MethodImplOptions.Synchronized on an instance accessor locks on this object. So
			// adding a handler here waits while another thread changes any other event list on the
			// same component.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetActivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.sheetActivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetActivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.sheetActivate, value); }
		}
		/// <summary>
		/// Occurs when any sheet is deactivated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any sheet is deactivated.")]
		public event OBDELIXHostActiveObject_EventHandler SheetDeactivate {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetDeactivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.sheetDeactivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetDeactivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.sheetDeactivate, value); }
		}
		/// <summary>
		/// Occurs after any worksheet is recalculated or after any changed data is plotted on a chart.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after any worksheet is recalculated or after any changed data is plotted on a chart.")]
		public event OBDELIXHostActiveObject_EventHandler SheetCalculate {
			// Raised by DoSheetCalculate with only the sheet object, like SheetActivate and
			// SheetDeactivate.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetCalculate = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.sheetCalculate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetCalculate = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.sheetCalculate, value); }
		}
		/// <summary>
		/// Occurs when cells in any worksheet are changed by the user or by an external link.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when cells in any worksheet are changed by the user or by an external link.")]
		public event OBDELIXExcelSheet_EventHandler SheetChange {
			// Handlers run from DoSheetChange with the sheet and the changed range, the same shape
			// as SheetSelectionChange.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetChange = (OBDELIXExcelSheet_EventHandler)Delegate.Combine(this.sheetChange, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetChange = (OBDELIXExcelSheet_EventHandler)Delegate.Remove(this.sheetChange, value); }
		}
		/// <summary>
		/// Occurs when a workbook is opened.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when a workbook is opened.")]
		public event OBDELIXHostActiveObject_EventHandler WorkbookOpen {
			// WorkbookOpen, NewWorkbook and the two workbook activation events all deliver only
			// the workbook object.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookOpen = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.workbookOpen, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookOpen = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.workbookOpen, value); }
		}
		/// <summary>
		/// Occurs when any workbook is activated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any workbook is activated.")]
		public event OBDELIXHostActiveObject_EventHandler WorkbookActivate {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookActivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.workbookActivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookActivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.workbookActivate, value); }
		}
		/// <summary>
		/// Occurs when any open workbook is deactivated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any open workbook is deactivated.")]
		public event OBDELIXHostActiveObject_EventHandler WorkbookDeactivate {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookDeactivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.workbookDeactivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookDeactivate = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.workbookDeactivate, value); }
		}
		/// <summary>
		/// Occurs immediately before any open workbook closes.
		/// </summary>
		[Category("Application")]
		[Description("Occurs immediately before any open workbook closes.")]
		public event OBDELIXHostBeforeAction_EventHandler WorkbookBeforeClose {
			// Handlers added here are called from DoWorkbookBeforeClose. Leaving Cancel true on
			// the args makes that method return true through its cancel parameter.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookBeforeClose = (OBDELIXHostBeforeAction_EventHandler)Delegate.Combine(this.workbookBeforeClose, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookBeforeClose = (OBDELIXHostBeforeAction_EventHandler)Delegate.Remove(this.workbookBeforeClose, value); }
		}
		/// <summary>
		/// Occurs before any open workbook is saved.
		/// </summary>
		[Category("Application")]
		[Description("Occurs before any open workbook is saved.")]
		public event OBDELIXHostBeforeSave_EventHandler WorkbookBeforeSave {
			// Handlers get an OBDELIXHostBeforeSaveEventArgs, which also carries the saveAsUI flag
			// passed to DoWorkbookBeforeSave.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookBeforeSave = (OBDELIXHostBeforeSave_EventHandler)Delegate.Combine(this.workbookBeforeSave, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookBeforeSave = (OBDELIXHostBeforeSave_EventHandler)Delegate.Remove(this.workbookBeforeSave, value); }
		}
		/// <summary>
		/// Occurs before any open workbook is printed.
		/// </summary>
		[Category("Application")]
		[Description("Occurs before any open workbook is printed.")]
		public event OBDELIXHostBeforeAction_EventHandler WorkbookBeforePrint {
			// Separate list from WorkbookBeforeClose even though the delegate and args types are
			// the same.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookBeforePrint = (OBDELIXHostBeforeAction_EventHandler)Delegate.Combine(this.workbookBeforePrint, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookBeforePrint = (OBDELIXHostBeforeAction_EventHandler)Delegate.Remove(this.workbookBeforePrint, value); }
		}
		/// <summary>
		/// Occurs when a new sheet is created in any open workbook.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when a new sheet is created in any open workbook.")]
		public event OBDELIXExcelWorkbook_EventHandler WorkbookNewSheet {
			// Raised with the workbook and then the new sheet, in that order.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookNewSheet = (OBDELIXExcelWorkbook_EventHandler)Delegate.Combine(this.workbookNewSheet, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookNewSheet = (OBDELIXExcelWorkbook_EventHandler)Delegate.Remove(this.workbookNewSheet, value); }
		}
		/// <summary>
		/// Occurs when a workbook is installed as an add-in.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when a workbook is installed as an add-in.")]
		public event OBDELIXHostActiveObject_EventHandler WorkbookAddinInstall {
			// Add-in install and uninstall both deliver only the workbook object.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookAddinInstall = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.workbookAddinInstall, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookAddinInstall = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.workbookAddinInstall, value); }
		}
		/// <summary>
		/// Occurs when any add-in workbook is uninstalled.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any add-in workbook is uninstalled.")]
		public event OBDELIXHostActiveObject_EventHandler WorkbookAddinUninstall {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookAddinUninstall = (OBDELIXHostActiveObject_EventHandler)Delegate.Combine(this.workbookAddinUninstall, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookAddinUninstall = (OBDELIXHostActiveObject_EventHandler)Delegate.Remove(this.workbookAddinUninstall, value); }
		}
		/// <summary>
		/// Occurs when any workbook window is resized.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any workbook window is resized.")]
		public event OBDELIXHostWindow_EventHandler WindowResize {
			// The three window events deliver the workbook first and then the window.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.windowResize = (OBDELIXHostWindow_EventHandler)Delegate.Combine(this.windowResize, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.windowResize = (OBDELIXHostWindow_EventHandler)Delegate.Remove(this.windowResize, value); }
		}
		/// <summary>
		/// Occurs when any workbook window is activated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any workbook window is activated.")]
		public event OBDELIXHostWindow_EventHandler WindowActivate {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.windowActivate = (OBDELIXHostWindow_EventHandler)Delegate.Combine(this.windowActivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.windowActivate = (OBDELIXHostWindow_EventHandler)Delegate.Remove(this.windowActivate, value); }
		}
		/// <summary>
		/// Occurs when any workbook window is deactivated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when any workbook window is deactivated.")]
		public event OBDELIXHostWindow_EventHandler WindowDeactivate {
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.windowDeactivate = (OBDELIXHostWindow_EventHandler)Delegate.Combine(this.windowDeactivate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.windowDeactivate = (OBDELIXHostWindow_EventHandler)Delegate.Remove(this.windowDeactivate, value); }
		}
		/// <summary>
		/// Occurs when you click any hyperlink in Microsoft Excel.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when you click any hyperlink in Microsoft Excel.")]
		public event OBDELIXExcelHyperlink_EventHandler SheetFollowHyperlink {
			// Handlers get the sheet and the hyperlink object that were passed to
			// DoSheetFollowHyperlink.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetFollowHyperlink = (OBDELIXExcelHyperlink_EventHandler)Delegate.Combine(this.sheetFollowHyperlink, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetFollowHyperlink = (OBDELIXExcelHyperlink_EventHandler)Delegate.Remove(this.sheetFollowHyperlink, value); }
		}
		/// <summary>
		/// Occurs after the sheet of the PivotTable report has been updated.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after the sheet of the PivotTable report has been updated.")]
		public event OBDELIXExcelSheetPivotTableUpdate_EventHandler SheetPivotTableUpdate {
			// Raised by DoSheetPivotTableUpdate with the sheet and the pivot table object.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.sheetPivotTableUpdate = (OBDELIXExcelSheetPivotTableUpdate_EventHandler)Delegate.Combine(this.sheetPivotTableUpdate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.sheetPivotTableUpdate = (OBDELIXExcelSheetPivotTableUpdate_EventHandler)Delegate.Remove(this.sheetPivotTableUpdate, value); }
		}
		/// <summary>
		/// Occurs after a PivotTable report connection has been closed.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after a PivotTable report connection has been closed.")]
		public event OBDELIXExcelPivotTable_EventHandler WorkbookPivotTableCloseConnection {
			// Both pivot connection events share OBDELIXExcelPivotTable_EventHandler and deliver
			// the workbook and the pivot table.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookPivotTableCloseConnection = (OBDELIXExcelPivotTable_EventHandler)Delegate.Combine(this.workbookPivotTableCloseConnection, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookPivotTableCloseConnection = (OBDELIXExcelPivotTable_EventHandler)Delegate.Remove(this.workbookPivotTableCloseConnection, value); }
		}
		/// <summary>
		/// Occurs after a PivotTable report connection has been opened.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after a PivotTable report connection has been opened.")]
		public event OBDELIXExcelPivotTable_EventHandler WorkbookPivotTableOpenConnection {
			// Kept in its own list, so subscribing here does not subscribe to the close-connection
			// event.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookPivotTableOpenConnection = (OBDELIXExcelPivotTable_EventHandler)Delegate.Combine(this.workbookPivotTableOpenConnection, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookPivotTableOpenConnection = (OBDELIXExcelPivotTable_EventHandler)Delegate.Remove(this.workbookPivotTableOpenConnection, value); }
		}
		/// <summary>
		/// Occurs when the local copy of a workbook that is part of a Document Workspace is synchronized with the copy on the server.
		/// </summary>
		[Category("Application")]
		[Description("Occurs when the local copy of a workbook that is part of a Document Workspace is synchronized with the copy on the server.")]
		public event OBDELIXExcelWorkbookSync_EventHandler WorkbookSync {
			// Handlers also receive the OBDELIXSyncEventType value, forwarded unchanged.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookSync = (OBDELIXExcelWorkbookSync_EventHandler)Delegate.Combine(this.workbookSync, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookSync = (OBDELIXExcelWorkbookSync_EventHandler)Delegate.Remove(this.workbookSync, value); }
		}
		/// <summary>
		/// Occurs before an existing XML data connection is refreshed, or new XML data is imported into any open Microsoft Excel workbook.
		/// </summary>
		[Category("Application")]
		[Description("Occurs before an existing XML data connection is refreshed, or new XML data is imported into any open Microsoft Excel workbook.")]
		public event OBDELIXExcelWorkbookBeforeXmlImport_EventHandler WorkbookBeforeXmlImport {
			// Handlers get an args object holding workbook, map, url, isRefresh and cancel. Only
			// Cancel is read back after the handlers run.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookBeforeXmlImport = (OBDELIXExcelWorkbookBeforeXmlImport_EventHandler)Delegate.Combine(this.workbookBeforeXmlImport, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookBeforeXmlImport = (OBDELIXExcelWorkbookBeforeXmlImport_EventHandler)Delegate.Remove(this.workbookBeforeXmlImport, value); }
		}
		/// <summary>
		/// Occurs after an existing XML data connection is refreshed, or new XML data is imported into any open Microsoft Excel workbook.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after an existing XML data connection is refreshed, or new XML data is imported into any open Microsoft Excel workbook.")]
		public event OBDELIXExcelWorkbookAfterXmlImport_EventHandler WorkbookAfterXmlImport {
			// Unlike the before-import event, values are passed positionally and there is no
			// cancel. The ADXxlXmlImportResult given to DoWorkbookAfterXmlImport is passed along
			// as is.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookAfterXmlImport = (OBDELIXExcelWorkbookAfterXmlImport_EventHandler)Delegate.Combine(this.workbookAfterXmlImport, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookAfterXmlImport = (OBDELIXExcelWorkbookAfterXmlImport_EventHandler)Delegate.Remove(this.workbookAfterXmlImport, value); }
		}
		/// <summary>
		/// Occurs before Microsoft Excel saves or exports data from any open workbook to an XML data file.
		/// </summary>
		[Category("Application")]
		[Description("Occurs before Microsoft Excel saves or exports data from any open workbook to an XML data file.")]
		public event OBDELIXExcelWorkbookBeforeXmlExport_EventHandler WorkbookBeforeXmlExport {
			// Handlers get an OBDELIXExcelWorkbookBeforeXmlExportEventArgs. Setting its Cancel is
			// reported back through DoWorkbookBeforeXmlExport.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookBeforeXmlExport = (OBDELIXExcelWorkbookBeforeXmlExport_EventHandler)Delegate.Combine(this.workbookBeforeXmlExport, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookBeforeXmlExport = (OBDELIXExcelWorkbookBeforeXmlExport_EventHandler)Delegate.Remove(this.workbookBeforeXmlExport, value); }
		}
		/// <summary>
		/// Occurs after Microsoft Excel saves or exports data from any open workbook to an XML data file.
		/// </summary>
		[Category("Application")]
		[Description("Occurs after Microsoft Excel saves or exports data from any open workbook to an XML data file.")]
		public event OBDELIXExcelWorkbookAfterXmlExport_EventHandler WorkbookAfterXmlExport {
			// Positional arguments with no cancel, ending with the ADXxlXmlExportResult value.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookAfterXmlExport = (OBDELIXExcelWorkbookAfterXmlExport_EventHandler)Delegate.Combine(this.workbookAfterXmlExport, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookAfterXmlExport = (OBDELIXExcelWorkbookAfterXmlExport_EventHandler)Delegate.Remove(this.workbookAfterXmlExport, value); }
		}
		/// <summary>
		/// The event is raised when the user either drills through the recordset or invokes the rowset action on an OLAP PivotTable.
		/// </summary>
		[Category("Application")]
		[Description("The event is raised when the user either drills through the recordset or invokes the rowset action on an OLAP PivotTable.")]
		public event OBDELIXExcelWorkbookRowsetComplete_EventHandler WorkbookRowsetComplete {
			// Handlers receive the workbook, a description string, a sheet string and a success
			// flag, all positionally.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.workbookRowsetComplete = (OBDELIXExcelWorkbookRowsetComplete_EventHandler)Delegate.Combine(this.workbookRowsetComplete, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.workbookRowsetComplete = (OBDELIXExcelWorkbookRowsetComplete_EventHandler)Delegate.Remove(this.workbookRowsetComplete, value); }
		}
		/// <summary>
		/// The AfterCalculate event occurs when all pending refresh activity (both synchronous and asynchronous) and all of the resultant calculation activities have been completed.
		/// </summary>
		[Category("Application")]
		[Description("The AfterCalculate event occurs when all pending refresh activity (both synchronous and asynchronous) and all of the resultant calculation activities have been completed.")]
		public event EventHandler AfterCalculate {
			// Subscribers use the standard EventHandler signature. The args they receive are
			// always EventArgs.Empty.
			[MethodImpl(MethodImplOptions.Synchronized)] add { this.afterCalculate = (EventHandler)Delegate.Combine(this.afterCalculate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { this.afterCalculate = (EventHandler)Delegate.Remove(this.afterCalculate, value); }
		}

		#region Designer generated code

		/// <summary>
		/// Assigned a new Container by InitializeComponent from either constructor.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes a new instance and adds it to the specified container.
		/// </summary>
		public OBDELIXExcelAppEvents(System.ComponentModel.IContainer container) {
			// Registering with the container first means disposing that container also disposes
			// this component. A null container throws NullReferenceException here, before
			// InitializeComponent runs.
			container.Add(this);
			// Runs after registration, so components is allocated whether or not a container was
			// given.
			InitializeComponent();
		}
         
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public OBDELIXExcelAppEvents() {
			// This constructor skips container registration. The component then has to be disposed
			// on its own.
			InitializeComponent();
		}

		/// <summary>
		/// Only allocates components and wires no events, so every event field starts out null.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
       
		/// <summary>
		/// Gets the name of the application-level event source component.
		/// </summary>
		[Browsable(false)]
		public override string ClassName { get { return "Microsoft Excel Events"; } }

		/// <summary>
		/// Raises NewWorkbook with this component as sender. With no subscribers it does nothing.
		/// Any handler exception is wrapped by OBDELIXExternalException.Wrap and given to
		/// AddinModule.DoError instead of propagating.
		/// </summary>
		internal void DoNewWorkbook(object workbook) {
			if (this.newWorkbook != null ) {
				try {
					// The chain runs in subscription order. If one handler throws, the handlers
					// after it are not invoked for this raise.
					this.newWorkbook(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Sheet and range are forwarded unchanged, with no type check on either object.
		/// </summary>
		internal void DoSheetSelectionChange(object sheet, object range) {
			if (this.sheetSelectionChange != null) {
				try {
					this.sheetSelectionChange(this, sheet, range);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Cancel round trip: the incoming value seeds the args, handlers may change e2.Cancel, and
		/// the result is written back. For example, if it is called with cancel false and one
		/// handler sets Cancel true, the caller sees true. With no subscribers, cancel is left as
		/// it came in.
		/// </summary>
		internal void DoSheetBeforeDoubleClick(object sheet, object range, ref bool cancel) {
			if (this.sheetBeforeDoubleClick != null) {
				try {
					// All handlers share this single args object. Each one sees the Cancel left by
					// the one before it, and the last handler to write it decides the result.
					OBDELIXExcelSheetBeforeEventArgs e2 = new OBDELIXExcelSheetBeforeEventArgs(sheet, range, cancel);
					this.sheetBeforeDoubleClick(this, e2);
					// Reached only if no handler threw. After an exception the catch skips this
					// line, so cancel keeps its incoming value even if an earlier handler had
					// already set e2.Cancel.
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same round trip as DoSheetBeforeDoubleClick, including keeping the incoming cancel when
		/// a handler throws, but it uses the right-click handler list.
		/// </summary>
		internal void DoSheetBeforeRightClick(object sheet, object range, ref bool cancel) {
			if (this.sheetBeforeRightClick != null) {
				try {
					OBDELIXExcelSheetBeforeEventArgs e2 = new OBDELIXExcelSheetBeforeEventArgs(sheet, range, cancel);
					this.sheetBeforeRightClick(this, e2);
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Plain pattern with no value returned: null check, invoke with the sender and the sheet,
		/// and route any exception to DoError.
		/// </summary>
		internal void DoSheetActivate(object sheet) {
			if (this.sheetActivate != null) {
				try {
					this.sheetActivate(this, sheet);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same pattern as DoSheetActivate, using the deactivate list.
		/// </summary>
		internal void DoSheetDeactivate(object sheet) {
			if (this.sheetDeactivate != null) {
				try {
					this.sheetDeactivate(this, sheet);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same single-object pattern, raised with only the sheet.
		/// </summary>
		internal void DoSheetCalculate(object sheet) {
			if (this.sheetCalculate != null) {
				try {
					this.sheetCalculate(this, sheet);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// The sheet and range reach handlers in the same order as the parameters.
		/// </summary>
		internal void DoSheetChange(object sheet, object range) {
			if (this.sheetChange != null) {
				try {
					this.sheetChange(this, sheet, range);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Returns nothing to the caller, so handlers can observe the open but cannot change its
		/// outcome.
		/// </summary>
		internal void DoWorkbookOpen(object workbook) {
			if (this.workbookOpen != null) {
				try {
					this.workbookOpen(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same single-workbook pattern as DoWorkbookOpen.
		/// </summary>
		internal void DoWorkbookActivate(object workbook) {
			if (this.workbookActivate != null) {
				try {
					this.workbookActivate(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Mirrors DoWorkbookActivate with the deactivate list.
		/// </summary>
		internal void DoWorkbookDeactivate(object workbook) {
			if (this.workbookDeactivate != null) {
				try {
					this.workbookDeactivate(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Uses OBDELIXHostBeforeActionEventArgs, the same args type as DoWorkbookBeforePrint. A
		/// handler that leaves Cancel true sends true back through cancel.
		/// </summary>
		internal void DoWorkbookBeforeClose(object workbook, ref bool cancel) {
			if (this.workbookBeforeClose != null) {
				try {
					OBDELIXHostBeforeActionEventArgs e2 = new OBDELIXHostBeforeActionEventArgs(workbook, cancel);
					this.workbookBeforeClose(this, e2);
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// saveAsUI is a by-value parameter that only reaches handlers through the args. Only
		/// Cancel is copied back, so nothing a handler does changes saveAsUI for the caller.
		/// </summary>
		internal void DoWorkbookBeforeSave(object workbook, System.Boolean saveAsUI, ref bool cancel) {
			if (this.workbookBeforeSave != null) {
				try {
					OBDELIXHostBeforeSaveEventArgs e2 = new OBDELIXHostBeforeSaveEventArgs(workbook, saveAsUI, cancel);
					this.workbookBeforeSave(this, e2);
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same round trip as DoWorkbookBeforeClose, using its own handler list.
		/// </summary>
		internal void DoWorkbookBeforePrint(object workbook, ref bool cancel) {
			if (this.workbookBeforePrint != null) {
				try {
					OBDELIXHostBeforeActionEventArgs e2 = new OBDELIXHostBeforeActionEventArgs(workbook, cancel);
					this.workbookBeforePrint(this, e2);
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Handlers get the workbook and then the sheet, matching this method's parameter order.
		/// </summary>
		internal void DoWorkbookNewSheet(object workbook, object sheet) {
			if (this.workbookNewSheet != null) {
				try {
					this.workbookNewSheet(this, workbook, sheet);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Single-workbook pattern. Errors go to DoError, and nothing is returned.
		/// </summary>
		internal void DoWorkbookAddinInstall(object workbook) {
			if (this.workbookAddinInstall != null) {
				try {
					this.workbookAddinInstall(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Mirrors DoWorkbookAddinInstall with the uninstall list.
		/// </summary>
		internal void DoWorkbookAddinUninstall(object workbook) {
			if (this.workbookAddinUninstall != null) {
				try {
					this.workbookAddinUninstall(this, workbook);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Workbook and window are forwarded as given, in that order.
		/// </summary>
		internal void DoWindowResize(object workbook, object window) {
			if (this.windowResize != null) {
				try {
					this.windowResize(this, workbook, window);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same two-object pattern as DoWindowResize.
		/// </summary>
		internal void DoWindowActivate(object workbook, object window) {
			if (this.windowActivate != null) {
				try {
					this.windowActivate(this, workbook, window);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same two-object pattern, using the deactivate list.
		/// </summary>
		internal void DoWindowDeactivate(object workbook, object window) {
			if (this.windowDeactivate != null) {
				try {
					this.windowDeactivate(this, workbook, window);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards the sheet and hyperlink objects without inspecting them.
		/// </summary>
		internal void DoSheetFollowHyperlink(object sheet, object hyperlink) {
			if (this.sheetFollowHyperlink != null) {
				try {
					this.sheetFollowHyperlink(this, sheet, hyperlink);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards the sheet and pivot table objects unchanged.
		/// </summary>
		internal void DoSheetPivotTableUpdate(object sheet, object pivot) {
			if (this.sheetPivotTableUpdate != null) {
				try {
					this.sheetPivotTableUpdate(this, sheet, pivot);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards the workbook and pivot table. The open-connection method below is identical
		/// apart from its list.
		/// </summary>
		internal void DoWorkbookPivotTableCloseConnection(object workbook, object pivot) {
			if (this.workbookPivotTableCloseConnection != null) {
				try {
					this.workbookPivotTableCloseConnection(this, workbook, pivot);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same as DoWorkbookPivotTableCloseConnection, but raises the open-connection list.
		/// </summary>
		internal void DoWorkbookPivotTableOpenConnection(object workbook, object pivot) {
			if (this.workbookPivotTableOpenConnection != null) {
				try {
					this.workbookPivotTableOpenConnection(this, workbook, pivot);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// The sync type enum passes straight through to handlers.
		/// </summary>
		internal void DoWorkbookSync(object workbook, OBDELIXSyncEventType syncEventType) {
			if (this.workbookSync != null) {
				try {
					this.workbookSync(this, workbook, syncEventType);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// map, url and isRefresh travel one way into the args. cancel is the only value returned,
		/// and it keeps its incoming value when there are no subscribers or when a handler throws.
		/// </summary>
		internal void DoWorkbookBeforeXmlImport(object workbook, object map, string url, bool isRefresh, ref bool cancel) {
			if (this.workbookBeforeXmlImport != null) {
				try {
					OBDELIXExcelWorkbookBeforeXmlImportEventArgs e2 = new OBDELIXExcelWorkbookBeforeXmlImportEventArgs(workbook, map, url, isRefresh, cancel);
					this.workbookBeforeXmlImport(this, e2);
					// Copies back whatever Cancel the last handler left. For example, true in and
					// no change by any handler returns true.
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// No cancel here. The import result is forwarded as given after the workbook, map and
		/// isRefresh.
		/// </summary>
		internal void DoWorkbookAfterXmlImport(object workbook, object map, bool isRefresh, ADXxlXmlImportResult result) {
			if (this.workbookAfterXmlImport != null) {
				try {
					this.workbookAfterXmlImport(this, workbook, map, isRefresh, result);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Same cancel round trip as DoWorkbookBeforeXmlImport, without the isRefresh value.
		/// </summary>
		internal void DoWorkbookBeforeXmlExport(object workbook, object map, string url, ref bool cancel) {
			if (this.workbookBeforeXmlExport != null) {
				try {
					OBDELIXExcelWorkbookBeforeXmlExportEventArgs e2 = new OBDELIXExcelWorkbookBeforeXmlExportEventArgs(workbook, map, url, cancel);
					this.workbookBeforeXmlExport(this, e2);
					cancel = e2.Cancel;
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Positional arguments with no cancel. url and result reach handlers unchanged.
		/// </summary>
		internal void DoWorkbookAfterXmlExport(object workbook, object map, string url, ADXxlXmlExportResult result) {
			if (this.workbookAfterXmlExport != null) {
				try {
					this.workbookAfterXmlExport(this, workbook, map, url, result);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// description and sheet are strings passed along as given, including null, and success is
		/// a plain flag.
		/// </summary>
		internal void DoWorkbookRowsetComplete(object workbook, string description, string sheet, bool success) {
			if (this.workbookRowsetComplete != null) {
				try {
					this.workbookRowsetComplete(this, workbook, description, sheet, success);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Takes no arguments. Handlers get the shared EventArgs.Empty instance, so nothing is
		/// allocated per raise.
		/// </summary>
		internal void DoAfterCalculate() {
			if (this.afterCalculate != null) {
				try {
					this.afterCalculate(this, EventArgs.Empty);
				} catch (Exception ex) {
					this.AddinModule.DoError((object)this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
	}
}
