using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	#region Command bars

	/// <summary>
	/// Type of a command bar control, as the host passes it to Controls.Add and FindControl.
	/// </summary>
	public enum MsoControlType
	{
		msoControlCustom = 0, msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4,
		msoControlButtonDropdown = 5, msoControlSplitDropdown = 6, msoControlOCXDropdown = 7, msoControlGenericDropdown = 8,
		msoControlGraphicDropdown = 9, msoControlPopup = 10
	}

	/// <summary>
	/// How a control behaves while an OLE object is in place: kept by the server, the client, both or neither.
	/// </summary>
	public enum MsoControlOLEUsage { msoControlOLEUsageNeither = 0, msoControlOLEUsageServer = 1, msoControlOLEUsageClient = 2, msoControlOLEUsageBoth = 3 }

	/// <summary>
	/// The host's CommandBars collection. Index and the optional arguments are VARIANTs, so
	/// Missing stands for an argument left out.
	/// </summary>
	[ComImport, Guid("000C0302-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ICommandBars
	{
		[DispId(0x60030002)] ICommandBar Add([In, Optional] object Name, [In, Optional] object Position, [In, Optional] object MenuBar, [In, Optional] object Temporary);
		[DispId(0x60030003)] int Count { get; }
		[DispId(0x60030007)] ICommandBarControl FindControl([In, Optional] object Type, [In, Optional] object Id, [In, Optional] object Tag, [In, Optional] object Visible);
		[DispId(0)] ICommandBar this[[In] object Index] { get; }
		[DispId(0x60030017)] ICommandBarControls FindControls([In, Optional] object Type, [In, Optional] object Id, [In, Optional] object Tag, [In, Optional] object Visible);
	}

	/// <summary>
	/// The CommandBars object as the runtime sees it: the collection and its OnUpdate event.
	/// </summary>
	[ComImport, Guid("55F88893-7708-11D1-ACEB-006008961DA5")]
	public interface ICommandBars : _ICommandBars
	{
	}

	/// <summary>
	/// A command bar (toolbar, menu bar or pop-up menu) of the host.
	/// </summary>
	[ComImport, Guid("000C0304-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICommandBar
	{
		[DispId(0x60030001)] bool BuiltIn { get; }
		[DispId(0x60030003)] ICommandBarControls Controls { get; }
		[DispId(0x60030004)] bool Enabled { get; set; }
		[DispId(0x60030009)] string Name { get; set; }
		[DispId(0x6003000B)] string NameLocal { get; set; }
		[DispId(0x6003000C)] object Parent { get; }
		[DispId(0x6003000D)] OBDELIXMsoBarPosition Position { get; set; }
		[DispId(0x60030011)] OBDELIXMsoBarProtection Protection { get; set; }
		[DispId(0x60030012)] int RowIndex { get; set; }
		[DispId(0x60030013)] int Top { get; set; }
		[DispId(0x60030014)] OBDELIXMsoBarType Type { get; }
		[DispId(0x60030005)] int Height { get; set; }
		[DispId(0x60030008)] int Left { get; set; }
		[DispId(0x60030016)] int Width { get; set; }
		[DispId(0x60030002)] string Context { get; set; }
		[DispId(0x6003001C)] int InstanceId { get; }
		[DispId(0x60030015)] bool Visible { get; set; }
		[DispId(0x60030017)] void Delete();
		[DispId(0x60030018)] ICommandBarControl FindControl([In, Optional] object Type, [In, Optional] object Id, [In, Optional] object Tag, [In, Optional] object Visible, [In, Optional] object Recursive);
		[DispId(0x6003001A)] bool AdaptiveMenu { get; set; }
		[DispId(0x6003001B)] int Index { get; }
	}

	/// <summary>
	/// The controls of one command bar; Add's arguments are VARIANTs and Missing leaves one out.
	/// </summary>
	[ComImport, Guid("000C0306-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICommandBarControls
	{
		[DispId(0x60030001)] ICommandBarControl Add([In, Optional] object Type, [In, Optional] object Id, [In, Optional] object Parameter, [In, Optional] object Before, [In, Optional] object Temporary);
		[DispId(0x60030002)] int Count { get; }
		[DispId(0)] ICommandBarControl this[[In] object Index] { get; }
	}

	/// <summary>
	/// One control on a command bar; the base of the button, combo box and pop-up interfaces.
	/// </summary>
	[ComImport, Guid("000C0308-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICommandBarControl
	{
		[DispId(0x60030001)] bool BeginGroup { get; set; }
		[DispId(0x60030002)] bool BuiltIn { get; }
		[DispId(0x60030003)] string Caption { get; set; }
		[DispId(0x60030007)] void Delete([In, Optional] object Temporary);
		[DispId(0x60030008)] string DescriptionText { get; set; }
		[DispId(0x60030009)] bool Enabled { get; set; }
		[DispId(0x6003000C)] int Height { get; set; }
		[DispId(0x6003000D)] int HelpContextId { get; set; }
		[DispId(0x6003000E)] string HelpFile { get; set; }
		[DispId(0x6003000F)] int Id { get; }
		[DispId(0x60030010)] int Index { get; }
		[DispId(0x60030013)] object Move([In, Optional] object Bar, [In, Optional] object Before);
		[DispId(0x60030015)] string OnAction { get; set; }
		[DispId(0x60030016)] ICommandBar Parent { get; }
		[DispId(0x60030017)] string Parameter { get; set; }
		[DispId(0x60030018)] int Priority { get; set; }
		[DispId(0x60030011)] int Left { get; }
		[DispId(0x60030022)] bool IsPriorityDropped { get; }
		[DispId(0x60030019)] void Reset();
		[DispId(0x6003001B)] string Tag { get; set; }
		[DispId(0x6003001C)] string TooltipText { get; set; }
		[DispId(0x6003001D)] int Top { get; }
		[DispId(0x6003001E)] MsoControlType Type { get; }
		[DispId(0x6003001F)] bool Visible { get; set; }
		[DispId(0x60030020)] int Width { get; set; }
		[DispId(0x60030021)] MsoControlOLEUsage OLEUsage { get; set; }
	}

	/// <summary>
	/// A command bar button with its Click event.
	/// </summary>
	[ComImport, Guid("000C030E-0000-0000-C000-000000000046")]
	public interface ICommandBarButton : ICommandBarControl, _ICommandBarButtonEvents_Event
	{
		[DispId(0x60040001)] bool BuiltInFace { get; set; }
		[DispId(0x60040003)] int FaceId { get; set; }
		[DispId(0x60040005)] string ShortcutText { get; set; }
		[DispId(0x60040006)] OBDELIXMsoButtonState State { get; set; }
		[DispId(0x60040007)] OBDELIXMsoButtonStyle Style { get; set; }
		[DispId(0x60040009)] OBDELIXMsoCommandBarButtonHyperlinkType HyperlinkType { get; set; }
		[DispId(0x60040004)] void PasteFace();
		[DispId(0x6004000A)] IPictureDisp Picture { get; set; }
		[DispId(0x6004000B)] IPictureDisp Mask { get; set; }
	}

	/// <summary>
	/// A pop-up control; its CommandBar holds the child controls.
	/// </summary>
	[ComImport, Guid("000C030A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICommandBarPopup : ICommandBarControl
	{
		[DispId(0x60040000)] ICommandBar CommandBar { get; }
		[DispId(0x60040001)] ICommandBarControls Controls { get; }
	}

	/// <summary>
	/// The list and text members of an edit box, drop-down list or combo box control. Lists are
	/// 1-based.
	/// </summary>
	[ComImport, Guid("000C030C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ICommandBarComboBox : ICommandBarControl
	{
		[DispId(0x60040000)] void AddItem([In] string Text, [In, Optional] object Index);
		[DispId(0x60040001)] void Clear();
		[DispId(0x60040002)] int DropDownLines { get; set; }
		[DispId(0x60040004)] int DropDownWidth { get; set; }
		[DispId(0x60040006)] string get_List([In] int Index);
		[DispId(0x60040006)] void set_List([In] int Index, [In] string pbstrItem);
		[DispId(0x60040008)] int ListCount { get; }
		[DispId(0x60040009)] int ListHeaderCount { get; set; }
		[DispId(0x6004000B)] int ListIndex { get; set; }
		[DispId(0x6004000D)] void RemoveItem([In] int Index);
		[DispId(0x6004000E)] OBDELIXMsoComboStyle Style { get; set; }
		[DispId(0x60040010)] string Text { get; set; }
	}

	/// <summary>
	/// A combo box control with its Change event (the Office core event form).
	/// </summary>
	[ComImport, Guid("000C030C-0001-0000-C000-000000000046")]
	public interface ICommandBarComboBox : _ICommandBarComboBox, Microsoft.Office.Core.ICommandBarComboBox
	{
	}

	/// <summary>
	/// Source interface of the CommandBars object: OnUpdate fires whenever the host refreshes its bars.
	/// </summary>
	[ComImport, Guid("000C0352-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICommandBarsEvents
	{
		[DispId(1)] void OnUpdate();
	}

	/// <summary>
	/// Source interface of a command bar button.
	/// </summary>
	[ComImport, Guid("000C0351-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ICommandBarButtonEvents
	{
		[DispId(1)] void Click([In, MarshalAs(UnmanagedType.Interface)] ICommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
	}

	/// <summary>
	/// Event form of _ICommandBarButtonEvents; for a COM object the provider in CommandBarEventProviders.cs
	/// advises the connection point.
	/// </summary>
	[ComEventInterface(typeof(_ICommandBarButtonEvents), typeof(_ICommandBarButtonEvents_EventProvider))]
	public interface _ICommandBarButtonEvents_Event
	{
		event _CommandBarButtonEvents_ClickEventHandler Click;
	}

	/// <summary>
	/// Source interface of a combo box control.
	/// </summary>
	[ComImport, Guid("000C0354-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ICommandBarComboBoxEvents
	{
		[DispId(1)] void Change([In, MarshalAs(UnmanagedType.Interface)] ICommandBarComboBox Ctrl);
	}

	/// <summary>
	/// Event form of _ICommandBarComboBoxEvents; for a COM object the provider in CommandBarEventProviders.cs
	/// advises the connection point.
	/// </summary>
	[ComEventInterface(typeof(_ICommandBarComboBoxEvents), typeof(_ICommandBarComboBoxEvents_EventProvider))]
	public interface _ICommandBarComboBoxEvents_Event
	{
		event _CommandBarComboBoxEvents_ChangeEventHandler Change;
	}

	#endregion

	#region Add-in object, task panes, Outlook inspector

	/// <summary>
	/// The host's COMAddIn object for this add-in, handed to OnConnection; the module keeps it
	/// while connected.
	/// </summary>
	[ComImport, Guid("000C033A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICOMAddIn
	{
	}

	/// <summary>
	/// The host's task pane factory, handed to ICustomTaskPaneConsumer.CTPFactoryAvailable.
	/// </summary>
	[ComImport, Guid("000C033D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICTPFactory
	{
		[DispId(1)] CustomTaskPane CreateCTP([In] string CTPAxID, [In] string CTPTitle, [In, Optional] object CTPParentWindow);
	}

	/// <summary>
	/// Implemented by the add-in module: the host calls it once with its task pane factory.
	/// </summary>
	[ComImport, Guid("000C033E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICustomTaskPaneConsumer
	{
		[DispId(1)] void CTPFactoryAvailable([In, MarshalAs(UnmanagedType.Interface)] ICTPFactory CTPFactoryInst);
	}

	/// <summary>
	/// A host task pane together with its state-change events.
	/// </summary>
	[ComImport, Guid("000C033B-0001-0000-C000-000000000046")]
	public interface CustomTaskPane : IMSOCustomTaskPane, CustomTaskPaneEvents_Event
	{
	}

	/// <summary>
	/// Event form of _CustomTaskPaneEvents.
	/// </summary>
	public interface CustomTaskPaneEvents_Event
	{
		event CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
		event CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;
	}

	public delegate void CustomTaskPaneEvents_VisibleStateChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);

	public delegate void CustomTaskPaneEvents_DockPositionStateChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);

	/// <summary>
	/// An Outlook inspector as far as the runtime reads it early-bound: its command bars.
	/// </summary>
	[ComImport, Guid("00063005-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IOlInspector
	{
		[DispId(8448)] ICommandBars CommandBars { get; }
	}

	#endregion

	/// <summary>
	/// A document's custom properties (Word's CustomDocumentProperties), indexed by name or number.
	/// </summary>
	[ComImport, Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDocumentProperties
	{
		[DispId(0)] IDocumentProperty this[[In] object Index] { get; }
	}

	/// <summary>
	/// One document property: its name and value.
	/// </summary>
	[ComImport, Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDocumentProperty
	{
		[DispId(3)] string Name { get; }
		[DispId(0)] object Value { get; }
	}

	#region Word and Visio application events

	/// <summary>
	/// Word 2000 application events. Dispatch sink: the host matches events by DispId.
	/// </summary>
	[ComImport, Guid("000209FE-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(false)]
	public interface IWordApplicationEvents2
	{
		[DispId(1)] void Startup();
		[DispId(2)] void Quit();
		[DispId(3)] void DocumentChange();
		[DispId(4)] void DocumentOpen(object doc);
		[DispId(6)] void DocumentBeforeClose(object doc, ref bool cancel);
		[DispId(7)] void DocumentBeforePrint(object doc, ref bool cancel);
		[DispId(8)] void DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel);
		[DispId(9)] void NewDocument(object doc);
		[DispId(10)] void WindowActivate(object doc, object wn);
		[DispId(11)] void WindowDeactivate(object doc, object wn);
		[DispId(12)] void WindowSelectionChange(object sel);
		[DispId(13)] void WindowBeforeRightClick(object sel, ref bool cancel);
		[DispId(14)] void WindowBeforeDoubleClick(object sel, ref bool cancel);
	}

	/// <summary>
	/// Word 2002 application events: those of IWordApplicationEvents2 plus e-postage, mail merge and WindowSize.
	/// </summary>
	[ComImport, Guid("00020A00-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(false)]
	public interface IWordApplicationEvents3
	{
		[DispId(1)] void Startup();
		[DispId(2)] void Quit();
		[DispId(3)] void DocumentChange();
		[DispId(4)] void DocumentOpen(object doc);
		[DispId(6)] void DocumentBeforeClose(object doc, ref bool cancel);
		[DispId(7)] void DocumentBeforePrint(object doc, ref bool cancel);
		[DispId(8)] void DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel);
		[DispId(9)] void NewDocument(object doc);
		[DispId(10)] void WindowActivate(object doc, object wn);
		[DispId(11)] void WindowDeactivate(object doc, object wn);
		[DispId(12)] void WindowSelectionChange(object sel);
		[DispId(13)] void WindowBeforeRightClick(object sel, ref bool cancel);
		[DispId(14)] void WindowBeforeDoubleClick(object sel, ref bool cancel);
		[DispId(15)] void EPostagePropertyDialog(object document);
		[DispId(16)] void EPostageInsert(object document);
		[DispId(17)] void MailMergeAfterMerge(object document, object documentResult);
		[DispId(18)] void MailMergeAfterRecordMerge(object document);
		[DispId(19)] void MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel);
		[DispId(20)] void MailMergeBeforeRecordMerge(object document, ref bool cancel);
		[DispId(21)] void MailMergeDataSourceLoad(object document);
		[DispId(22)] void MailMergeDataSourceValidate(object document, ref bool handled);
		[DispId(23)] void MailMergeWizardSendToCustom(object document);
		[DispId(24)] void MailMergeWizardStateChange(object document, ref int fromState, ref int toState, ref bool handled);
		[DispId(25)] void WindowSize(object document, object window);
	}

	/// <summary>
	/// Word 2003 application events: those of IWordApplicationEvents3 plus XML, sync, EPostageInsertEx and MailMergeDataSourceValidate2.
	/// </summary>
	[ComImport, Guid("00020A01-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(false)]
	public interface IWordApplicationEvents4
	{
		[DispId(1)] void Startup();
		[DispId(2)] void Quit();
		[DispId(3)] void DocumentChange();
		[DispId(4)] void DocumentOpen(object doc);
		[DispId(6)] void DocumentBeforeClose(object doc, ref bool cancel);
		[DispId(7)] void DocumentBeforePrint(object doc, ref bool cancel);
		[DispId(8)] void DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel);
		[DispId(9)] void NewDocument(object doc);
		[DispId(10)] void WindowActivate(object doc, object wn);
		[DispId(11)] void WindowDeactivate(object doc, object wn);
		[DispId(12)] void WindowSelectionChange(object sel);
		[DispId(13)] void WindowBeforeRightClick(object sel, ref bool cancel);
		[DispId(14)] void WindowBeforeDoubleClick(object sel, ref bool cancel);
		[DispId(15)] void EPostagePropertyDialog(object document);
		[DispId(16)] void EPostageInsert(object document);
		[DispId(17)] void MailMergeAfterMerge(object document, object documentResult);
		[DispId(18)] void MailMergeAfterRecordMerge(object document);
		[DispId(19)] void MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel);
		[DispId(20)] void MailMergeBeforeRecordMerge(object document, ref bool cancel);
		[DispId(21)] void MailMergeDataSourceLoad(object document);
		[DispId(22)] void MailMergeDataSourceValidate(object document, ref bool handled);
		[DispId(23)] void MailMergeWizardSendToCustom(object document);
		[DispId(24)] void MailMergeWizardStateChange(object document, ref int fromState, ref int toState, ref bool handled);
		[DispId(25)] void WindowSize(object document, object window);
		[DispId(26)] void XMLSelectionChange(object selection, object oldXMLNode, object newXMLNode, ref long reason);
		[DispId(27)] void XMLValidationError(object xmlNode);
		[DispId(28)] void DocumentSync(object document, OBDELIXSyncEventType syncEventType);
		[DispId(29)] void EPostageInsertEx(object document, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, ref bool fCancel);
		[DispId(30)] void MailMergeDataSourceValidate2(object doc, ref bool handled);
	}

	/// <summary>
	/// Visio application events (the connection point 000D0B00 that the Visio sink advises).
	/// </summary>
	[ComImport, Guid("000D0B00-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(false)]
	public interface IVisioApplicationEvents
	{
		void AppActivated(object app);
		void AppDeactivated(object app);
		void AppObjActivated(object app);
		void AppObjDeactivated(object app);
		void BeforeQuit(object app);
		void BeforeModal(object app);
		void AfterModal(object app);
		void WindowOpened(object window);
		void SelectionChanged(object window);
		void BeforeWindowClosed(object window);
		void WindowActivated(object window);
		void BeforeWindowSelDelete(object window);
		void BeforeWindowPageTurn(object window);
		void WindowTurnedToPage(object window);
		void DocumentOpened(object doc);
		void DocumentCreated(object doc);
		void DocumentSaved(object doc);
		void DocumentSavedAs(object doc);
		void DocumentChanged(object doc);
		void BeforeDocumentClose(object doc);
		void StyleAdded(object style);
		void StyleChanged(object style);
		void BeforeStyleDelete(object style);
		void MasterAdded(object master);
		void MasterChanged(object master);
		void BeforeMasterDelete(object master);
		void PageAdded(object page);
		void PageChanged(object page);
		void BeforePageDelete(object page);
		void ShapeAdded(object shape);
		void BeforeSelectionDelete(object selection);
		void ShapeChanged(object shape);
		void SelectionAdded(object selection);
		void BeforeShapeDelete(object shape);
		void TextChanged(object shape);
		void CellChanged(object cell);
		void MarkerEvent(object app, long sequenceNum, string contextString);
		void NoEventsPending(object app);
		void VisioIsIdle(object app);
		void MustFlushScopeBeginning(object app);
		void MustFlushScopeEnded(object app);
		void RunModeEntered(object doc);
		void DesignModeEntered(object doc);
		void BeforeDocumentSave(object doc);
		void BeforeDocumentSaveAs(object doc);
		void FormulaChanged(object cell);
		void ConnectionsAdded(object connects);
		void ConnectionsDeleted(object connects);
		void EnterScope(object app, long nScopeID, string bstrDescription);
		void ExitScope(object app, long nScopeID, string bstrDescription, bool bErrOrCancelled);
		void QueryCancelQuit(object app, ref bool lpboolRet);
		void QuitCanceled(object app);
		void WindowChanged(object window);
		void ViewChanged(object window);
		void QueryCancelWindowClose(object window, ref bool lpboolRet);
		void WindowCloseCanceled(object window);
		void QueryCancelDocumentClose(object doc, ref bool lpboolRet);
		void DocumentCloseCanceled(object doc);
		void QueryCancelStyleDelete(object style, ref bool lpboolRet);
		void StyleDeleteCanceled(object style);
		void QueryCancelMasterDelete(object master, ref bool lpboolRet);
		void MasterDeleteCanceled(object master);
		void QueryCancelPageDelete(object page, ref bool lpboolRet);
		void PageDeleteCanceled(object page);
		void ShapeParentChanged(object shape);
		void BeforeShapeTextEdit(object shape);
		void ShapeExitedTextEdit(object shape);
		void QueryCancelSelectionDelete(object selection, ref bool lpboolRet);
		void SelectionDeleteCanceled(object selection);
		void QueryCancelUngroup(object selection, ref bool lpboolRet);
		void UngroupCanceled(object selection);
		void QueryCancelConvertToGroup(object selection, ref bool lpboolRet);
		void ConvertToGroupCanceled(object selection);
		void QueryCancelSuspend(object app, ref bool lpboolRet);
		void SuspendCanceled(object app);
		void BeforeSuspend(object app);
		void AfterResume(object app);
		void OnKeystrokeMessageForAddon(object msg, ref bool lpboolRet);
	}

	#endregion
}
