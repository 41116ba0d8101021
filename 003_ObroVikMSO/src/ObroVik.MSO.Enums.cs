using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO 
{
// The namespace-level enums and delegates from A to E and from S to Z (ObroVik.MSO.EnumsFtoR.cs holds F
// to R). Enums that mirror a host's enum keep the host's numbers, because the event sinks cast the
// host's values to them unchanged.

[ComVisible(false)]
public delegate void OBDELIXAccessObjectChanged_EventHandler(object sender, string name, OBDELIXAcObjectType objType, OBDELIXAcObjectState objState);

/// <summary>
/// Access object state bits; acObjStateDefault (0) is "no state known yet".
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXAcObjectState
{
  acObjStateDefault = 0,
  acObjStateOpen = 1,
  acObjStateDirty = 2,
  acObjStateNew = 4,
}

/// <summary>
/// Access object types; obdelixAcDefault is -1, as in the host.
/// </summary>
[ComVisible(false)]
public enum OBDELIXAcObjectType
{
  obdelixAcDefault = -1,
  obdelixAcTable = 0,
  obdelixAcQuery = 1,
  obdelixAcForm = 2,
  obdelixAcReport = 3,
  obdelixAcMacro = 4,
  obdelixAcModule = 5,
  obdelixAcDataAccessPage = 6,
  obdelixAcServerView = 7,
  obdelixAcDiagram = 8,
  obdelixAcStoredProcedure = 9,
  obdelixAcFunction = 10,
}

/// <summary>
/// MS Forms drop or paste action, passed unchanged from the control's BeforeDropOrPaste event.
/// </summary>
[ComVisible(false)]
public enum OBDELIXAction
{
  fmActionCut = 0,
  fmActionCopy = 1,
  fmActionPaste = 2,
  fmActionDragDrop = 3,
}

[ComVisible(false)]
public delegate void OBDELIXActionEx_EventHandler(object sender, OBDELIXCancelEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXAction_EventHandler(object sender);

/// <summary>
/// Project assignment fields, as the host numbers them.
/// </summary>
[ComVisible(false)]
public enum OBDELIXAssignmentField
{
  pjAssignmentCost = 255852547,
  pjAssignmentFinish = 255852553,
  pjAssignmentStart = 255852552,
  pjAssignmentUnits = 255852545,
  pjAssignmentWork = 255852546,
}

/// <summary>
/// Project baselines: blBaseline is the first one, then Baseline1 to Baseline10.
/// </summary>
[ComVisible(false)]
public enum OBDELIXBaselines
{
  blBaseline = 0,
  blBaseline1 = 1,
  blBaseline2 = 2,
  blBaseline3 = 3,
  blBaseline4 = 4,
  blBaseline5 = 5,
  blBaseline6 = 6,
  blBaseline7 = 7,
  blBaseline8 = 8,
  blBaseline9 = 9,
  blBaseline10 = 10,
}

[ComVisible(false)]
public delegate void OBDELIXChange_EventHandler(object sender);

[ComVisible(false)]
public delegate void OBDELIXClick_EventHandler(object sender);

/// <summary>
/// How the add-in was connected; the numbers are those of IDTExtensibility2's ext_ConnectMode.
/// </summary>
[ComVisible(false)]
public enum OBDELIXConnectMode
{
  obdelix_cm_AfterStartup = 0,
  obdelix_cm_Startup = 1,
  obdelix_cm_External = 2,
}

/// <summary>
/// Where a custom task pane is docked; the numbers are the host's.
/// </summary>
[ComVisible(false)]
public enum ADXCTPDockPosition
{
  ctpDockPositionLeft = 0,
  ctpDockPositionTop = 1,
  ctpDockPositionRight = 2,
  ctpDockPositionBottom = 3,
  ctpDockPositionFloating = 4,
}

/// <summary>
/// Which edges a custom task pane may not be docked to; the numbers are the host's.
/// </summary>
[ComVisible(false)]
public enum ADXCTPDockPositionRestrict
{
  ctpDockPositionRestrictNone = 0,
  ctpDockPositionRestrictNoChange = 1,
  ctpDockPositionRestrictNoHorizontal = 2,
  ctpDockPositionRestrictNoVertical = 3,
}

/// <summary>
/// Flags: the Outlook window kinds a task pane is shown in.
/// </summary>
[ComVisible(false), Flags]
public enum ADXCTPOutlookWindow
{
  olExplorers = 1,
  olInspectors = 2,
}

[ComVisible(false)]
public delegate void OBDELIXCustomTaskPane_EventHandler(object sender, object taskPane);

/// <summary>
/// How the add-in was disconnected; the numbers are those of IDTExtensibility2's
/// ext_DisconnectMode, which OnDisconnection casts to this enum.
/// </summary>
[ComVisible(false)]
public enum OBDELIXDisconnectMode
{
  obdelix_dm_HostShutdown = 0,
  obdelix_dm_UserClosed = 1,
}

[ComVisible(false)]
public delegate void OBDELIXDirty_EventHandler(object sender, OBDELIXDirtyEventArgs e);

[ComVisible(false)]
public enum OBDELIXDocInspectorStatus
{
  disDocOk = 0,
  disIssueFound = 1,
  disError = 2,
}

/// <summary>
/// MS Forms drag state, passed unchanged from the control's BeforeDragOver event.
/// </summary>
[ComVisible(false)]
public enum OBDELIXDragState
{
  fmDragStateEnter = 0,
  fmDragStateLeave = 1,
  fmDragStateOver = 2,
}

[ComVisible(false)]
public delegate void OBDELIXError_EventHandler(OBDELIXErrorEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXEvents_EventHandler(object sender, EventArgs e);

[ComVisible(false)]
public delegate void OBDELIXExcelHyperlink_EventHandler(object sender, object sheet, object hyperlink);

[ComVisible(false)]
public delegate void OBDELIXExcelPivotTable_EventHandler(object sender, object workbook, object pivotTable);

[ComVisible(false)]
public delegate void OBDELIXExcelSheetBefore_EventHandler(object sender, OBDELIXExcelSheetBeforeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXExcelSheetPivotTableUpdate_EventHandler(object sender, object sheet, object pivotTable);

[ComVisible(false)]
public delegate void OBDELIXExcelSheet_EventHandler(object sender, object sheet, object range);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookAfterXmlExport_EventHandler(object sender, object workbook, object map, string url, ADXxlXmlExportResult result);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookAfterXmlImport_EventHandler(object sender, object workbook, object map, bool isRefresh, ADXxlXmlImportResult result);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookBeforeXmlExport_EventHandler(object sender, OBDELIXExcelWorkbookBeforeXmlExportEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookBeforeXmlImport_EventHandler(object sender, OBDELIXExcelWorkbookBeforeXmlImportEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookRowsetComplete_EventHandler(object sender, object workbook, string description, string sheet, bool success);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbookSync_EventHandler(object sender, object workbook, OBDELIXSyncEventType syncEventType);

[ComVisible(false)]
public delegate void OBDELIXExcelWorkbook_EventHandler(object sender, object workbook, object sheet);

/// <summary>
/// Project task and resource fields, as the host numbers them.
/// </summary>
[ComVisible(false)]
public enum OBDELIXField
{
  pjTaskDuration = 188743683,
  pjTaskFinish = 188743713,
  pjTaskName = 188743694,
  pjTaskStart = 188743715,
  pjResourceName = 205520996,
}

/// <summary>
/// Office 2007 color schemes, read from the Theme value (1 Blue, 2 Silver, 3 Black).
/// </summary>
[ComVisible(false)]
public enum OfficeColorScheme
{
  Unknown = 0,
  Blue = 1,
  Silver = 2,
  Black = 3,
}

/// <summary>
/// Flags: the ribbons a ribbon component is shown in. The Outlook bits follow the masks of
/// OBDELIXAddinModule.RibbonCallbacks.cs (MailRibbons 3, MeetingRequestRibbons 12, ... SharingRibbons 393216);
/// the order is the one the designer's editor lists.
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXRibbons
{
  msrNone = 0,
  msrOutlookMailRead = 1,
  msrOutlookMailCompose = 2,
  msrOutlookMeetingRequestRead = 4,
  msrOutlookMeetingRequestSend = 8,
  msrOutlookAppointment = 16,
  msrOutlookContact = 32,
  msrOutlookJournal = 64,
  msrOutlookTask = 128,
  msrOutlookDistributionList = 256,
  msrOutlookReport = 512,
  msrOutlookResend = 1024,
  msrOutlookResponseRead = 2048,
  msrOutlookResponseCompose = 4096,
  msrOutlookResponseCounterPropose = 8192,
  msrOutlookRSS = 16384,
  msrOutlookPostRead = 32768,
  msrOutlookPostCompose = 65536,
  msrOutlookSharingRead = 131072,
  msrOutlookSharingCompose = 262144,
  msrOutlookExplorer = 524288,
  msrExcelWorkbook = 1048576,
  msrWordDocument = 2097152,
  msrAccessDatabase = 4194304,
  msrPowerPointPresentation = 8388608,
}

/// <summary>
/// Project: what a baseline is saved from (the current values, the baseline, or one of Baseline1
/// to Baseline10).
/// </summary>
[ComVisible(false)]
public enum OBDELIXSaveBaselineFrom
{
  sbfCopyCurrent = 0,
  sbfCopyBaseline = 1,
  sbfCopyBaseline1 = 2,
  sbfCopyBaseline2 = 3,
  sbfCopyBaseline3 = 4,
  sbfCopyBaseline4 = 5,
  sbfCopyBaseline5 = 6,
  sbfCopyBaseline6 = 7,
  sbfCopyBaseline7 = 8,
  sbfCopyBaseline8 = 9,
  sbfCopyBaseline9 = 10,
  sbfCopyBaseline10 = 11,
}

/// <summary>
/// Project: the interim plan (Start1/Finish1 to Start10/Finish10) a baseline is saved into.
/// </summary>
[ComVisible(false)]
public enum OBDELIXSaveBaselineTo
{
  sbtIntoStart1Finish1 = 0,
  sbtIntoStart2Finish2 = 1,
  sbtIntoStart3Finish3 = 2,
  sbtIntoStart4Finish4 = 3,
  sbtIntoStart5Finish5 = 4,
  sbtIntoStart6Finish6 = 5,
  sbtIntoStart7Finish7 = 6,
  sbtIntoStart8Finish8 = 7,
  sbtIntoStart9Finish9 = 8,
  sbtIntoStart10Finish10 = 9,
}

/// <summary>
/// The declaration order is the order of Consts.obdelixStartModeNames ("FIRSTSTART", "NORMAL",
/// "UNINSTALL"), which IndexOfStartUp relies on.
/// </summary>
[ComVisible(false)]
public enum OBDELIXStartMode
{
  smFirstStart = 0,
  smNormal = 1,
  smUninstall = 2,
}

/// <summary>
/// Document sync events, passed unchanged from the host's Sync events.
/// </summary>
[ComVisible(false)]
public enum OBDELIXSyncEventType
{
  setDownloadInitiated = 0,
  setDownloadSucceeded = 1,
  setDownloadFailed = 2,
  setUploadInitiated = 3,
  setUploadSucceeded = 4,
  setUploadFailed = 5,
  setDownloadNoChange = 6,
  setOffline = 7,
}

[ComVisible(false)]
public delegate void OBDELIXVisioEnterScope_EventHandler(object sender, object app, long nScopeID, string bstrDescription);

[ComVisible(false)]
public delegate void OBDELIXVisioExitScope_EventHandler(object sender, object app, long nScopeID, string bstrDescription, bool bErrOrCancelled);

[ComVisible(false)]
public delegate void OBDELIXVisioMarker_EventHandler(object sender, object app, long sequenceNum, string contextString);

[ComVisible(false)]
public delegate void OBDELIXWordDocumentSync_EventHandler(object sender, object document, OBDELIXSyncEventType syncEventType);

[ComVisible(false)]
public delegate void OBDELIXWordEPostageInsertEx_EventHandler(object sender, OBDELIXWordEPostageInsertExEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXWordMailAfterMerge_EventHandler(object sender, object document, object documentResult);

[ComVisible(false)]
public delegate void OBDELIXWordMailBeforeMerge_EventHandler(object sender, OBDELIXWordMailBeforeMergeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXWordMailMergeStateChange_EventHandler(object sender, OBDELIXWordMailMergeStateChangeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXWordMailMerge_EventHandler(object sender, object document);

[ComVisible(false)]
public delegate void OBDELIXWordXMLSelectionChange_EventHandler(object sender, OBDELIXWordXMLSelectionChangeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXWordXMLValidationError_EventHandler(object sender, object xmlNode);

/// <summary>
/// Excel cell error values, as CVErr puts them in the low word of the error code.
/// </summary>
[ComVisible(false)]
public enum ADXxlCVError
{
  xlErrDiv0 = 2007,
  xlErrNA = 2042,
  xlErrName = 2029,
  xlErrNull = 2000,
  xlErrNum = 2036,
  xlErrRef = 2023,
  xlErrValue = 2015,
}

[ComVisible(false)]
public enum ADXxlXmlExportResult
{
  xlXmlExportSuccess = 0,
  xlXmlExportValidationFailed = 1,
}

[ComVisible(false)]
public enum ADXxlXmlImportResult
{
  xlXmlImportSuccess = 0,
  xlXmlImportElementsTruncated = 1,
  xlXmlImportValidationFailed = 2,
}
}
