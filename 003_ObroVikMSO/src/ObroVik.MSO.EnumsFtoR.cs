/*
 * Defines the delegate signatures that event handlers must match and the integer codes used for
 * host-application settings; it has no methods, fields or shared state. Every delegate returns
 * void and takes the raising object as its first parameter. Host-side objects such as documents,
 * windows, items, folders and selections arrive typed as object, so a handler must check and cast
 * them before use. Each enum member has an explicit value, so reordering declarations never
 * changes a member's number. The enums marked Flags hold bit masks that callers combine with | and
 * test with &.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO 
{
/// <summary>
/// Every type in this file except OBDELIXOfficeHostApp is marked ComVisible(false), so none of them
/// appear in the exported COM type library and only managed add-in code can use them.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXFrontPageBeforeWebPublish_EventHandler(object sender, OBDELIXFrontPageBeforeWebPublishEventArgs e);

/// <summary>
/// Beyond sender, the only data this handler gets is one OBDELIXHostActionEventArgs instance,
/// unlike the window and active-object handlers below, which pass host objects as separate
/// parameters.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXHostAction_EventHandler(object sender, OBDELIXHostActionEventArgs e);

/// <summary>
/// hostObj is typed object because the signature names no host type, so a handler should test its
/// runtime type, for example with is or as, before casting.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXHostActiveObject_EventHandler(object sender, object hostObj);

[ComVisible(false)]
public delegate void OBDELIXHostAfterAction_EventHandler(object sender, OBDELIXHostAfterActionEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXHostBeforeAction_EventHandler(object sender, OBDELIXHostBeforeActionEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXHostBeforeSave_EventHandler(object sender, OBDELIXHostBeforeSaveEventArgs e);

/// <summary>
/// Arrives as the owning host object followed by the window. Both are object, so a handler that
/// swaps them still compiles and only fails at run time.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXHostWindow_EventHandler(object sender, object hostObj, object window);

/// <summary>
/// Same shape as OBDELIXInfoPathDocument_EventHandler plus a trailing OBDELIXCancelEventArgs, so
/// these handlers take three arguments after sender, not two.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXInfoPathDocumentBeforeAction_EventHandler(object sender, object document, OBDELIXCancelEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXInfoPathDocument_EventHandler(object sender, object document);

[ComVisible(false)]
public delegate void OBDELIXInfoPathWindow_EventHandler(object sender, object document, object window);

/// <summary>
/// Expand is 0 even though it is listed last, so default(OBDELIXJustificationMode) and an uninitialised
/// field mean Expand, not Compress.
/// </summary>
[ComVisible(false)]
public enum OBDELIXJustificationMode
{
  jmJustificationModeCompress = 1,
  jmJustificationModeCompressKana = 2,
  jmJustificationModeExpand = 0,
}

[ComVisible(false)]
public delegate void OBDELIXKeyDown_EventHandler(object sender, OBDELIXKeyDownEventArgs e);

[ComVisible(false)]
public enum OBDELIXLetterStyle
{
  /// <summary>
  /// lsFullBlock is 0, so default(OBDELIXLetterStyle) and an unset field mean full block.
  /// </summary>
  lsFullBlock = 0,
  lsModifiedBlock = 1,
  lsSemiBlock = 2,
}

/// <summary>
/// Top is 0, so default(OBDELIXLetterheadLocation) means hlLetterTop. Keep these numbers as they are,
/// because stored values depend on them.
/// </summary>
[ComVisible(false)]
public enum OBDELIXLetterheadLocation
{
  hlLetterBottom = 1,
  hlLetterLeft = 2,
  hlLetterRight = 3,
  hlLetterTop = 0,
}

/// <summary>
/// Bit mask: lbConnected | lbLoadAtStartup = 1 | 2 = 3, and with Flags, ToString on 3 prints
/// "lbConnected, lbLoadAtStartup". lbDisconnected is 0, so (value &amp; lbDisconnected) is 0 for
/// every value. Test for it with value == lbDisconnected instead.
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXLoadBehavior
{
  lbDisconnected = 0,
  lbConnected = 1,
  lbLoadAtStartup = 2,
  lbLoadOnDemand = 8,
  lbConnectFirstTime = 16,
}

[ComVisible(false)]
public enum ADXMSFormsAlignment
{
  /// <summary>
  /// faAlignmentLeft is 0, so an unset alignment means left.
  /// </summary>
  faAlignmentLeft = 0,
  faAlignmentRight = 1,
}

[ComVisible(false)]
public enum ADXMSFormsBackStyle
{
  fbsBackStyleTransparent = 0,
  fbsBackStyleOpaque = 1,
}

[ComVisible(false)]
public enum ADXMSFormsBorderStyle
{
  fbsBorderStyleNone = 0,
  fbsBorderStyleSingle = 1,
}

[ComVisible(false)]
public enum ADXMSFormsButtonEffect
{
  fbeButtonEffectFlat = 0,
  fbeuttonEffectSunken = 2,
}

/// <summary>
/// Values start at 1, so default(ADXMSFormsDisplayStyle) is 0, which no member names.
/// Enum.IsDefined returns false for it and ToString prints "0", so assign a member explicitly.
/// </summary>
[ComVisible(false)]
public enum ADXMSFormsDisplayStyle
{
  fdsDisplayStyleText = 1,
  fdsDisplayStyleList = 2,
  fdsDisplayStyleCombo = 3,
  fdsDisplayStyleCheckBox = 4,
  fdsDisplayStyleOptionButton = 5,
  fdsDisplayStyleToggle = 6,
  fdsDisplayStyleDropList = 7,
}

[ComVisible(false)]
public enum ADXMSFormsDragBehavior
{
  fdbDragBehaviorDisabled = 0,
  fdbDragBehaviorEnabled = 1,
}

[ComVisible(false)]
public enum ADXMSFormsDropButtonStyle
{
  fdbsDropButtonStylePlain = 0,
  fdbsDropButtonStyleArrow = 1,
  fdbsDropButtonStyleEllipsis = 2,
  fdbsDropButtonStyleReduce = 3,
}

[ComVisible(false)]
public enum ADXMSFormsEnterFieldBehavior
{
  fefbEnterFieldBehaviorSelectAll = 0,
  fefbEnterFieldBehaviorRecallSelection = 1,
}

/// <summary>
/// Values run without gaps from 0 to 12. Casting an int to an enum never throws, so a stored 13
/// becomes an unnamed ADXMSFormsIMEMode. Check it with Enum.IsDefined when codes come from outside.
/// </summary>
[ComVisible(false)]
public enum ADXMSFormsIMEMode
{
  fimIMEModeNoControl = 0,
  fimIMEModeOn = 1,
  fimIMEModeOff = 2,
  fimIMEModeDisable = 3,
  fimIMEModeHiragana = 4,
  fimIMEModeKatakana = 5,
  fimIMEModeKatakanaHalf = 6,
  fimIMEModeAlphaFull = 7,
  fimIMEModeAlpha = 8,
  fimIMEModeHangulFull = 9,
  fimIMEModeHangul = 10,
  fimIMEModeHanziFull = 11,
  fimIMEModeHanzi = 12,
}

[ComVisible(false)]
public enum ADXMSFormsListStyle
{
  flsListStylePlain = 0,
  flsListStyleOption = 1,
}

[ComVisible(false)]
public enum ADXMSFormsMatchEntry
{
  fmeMatchEntryFirstLetter = 0,
  fmeMatchEntryComplete = 1,
  fmeMatchEntryNone = 2,
}

[ComVisible(false)]
public enum ADXMSFormsMousePointer
{
  fmpMousePointerDefault = 0,
  fmpMousePointerArrow = 1,
  fmpMousePointerCross = 2,
  fmpMousePointerIBeam = 3,
  fmpMousePointerSizeNESW = 6,
  fmpMousePointerSizeNS = 7,
  fmpMousePointerSizeNWSE = 8,
  fmpMousePointerSizeWE = 9,
  fmpMousePointerUpArrow = 10,
  fmpMousePointerHourGlass = 11,
  fmpMousePointerNoDrop = 12,
  fmpMousePointerAppStarting = 13,
  fmpMousePointerHelp = 14,
  fmpMousePointerSizeAll = 15,
  /// <summary>
  /// Custom is 99, far above the rest, so a range check such as value &lt;= fmpMousePointerSizeAll
  /// leaves it out.
  /// </summary>
  fmpMousePointerCustom = 99,
}

[ComVisible(false)]
public enum ADXMSFormsMultiSelect
{
  fmsMultiSelectSingle = 0,
  fmsMultiSelectMulti = 1,
  fmsMultiSelectExtended = 2,
}

/// <summary>
/// Auto is -1, so default(ADXMSFormsOrientation) and an unset field mean vertical, not automatic.
/// </summary>
[ComVisible(false)]
public enum ADXMSFormsOrientation
{
  foOrientationAuto = -1,
  foOrientationVertical = 0,
  foOrientationHorizontal = 1,
}

[ComVisible(false)]
public enum ADXMSFormsPictureAlignment
{
  fpaPictureAlignmentTopLeft = 0,
  fpaPictureAlignmentTopRight = 1,
  fpaPictureAlignmentCenter = 2,
  fpaPictureAlignmentBottomLeft = 3,
  fpaPictureAlignmentBottomRight = 4,
}

[ComVisible(false)]
public enum ADXMSFormsPicturePosition
{
  fppPicturePositionLeftTop = 0,
  fppPicturePositionLeftCenter = 1,
  fppPicturePositionLeftBottom = 2,
  fppPicturePositionRightTop = 3,
  fppPicturePositionRightCenter = 4,
  fppPicturePositionRightBottom = 5,
  fppPicturePositionAboveLeft = 6,
  fppPicturePositionAboveCenter = 7,
  fppPicturePositionAboveRight = 8,
  fppPicturePositionBelowLeft = 9,
  fppPicturePositionBelowCenter = 10,
  fppPicturePositionBelowRight = 11,
  fppPicturePositionCenter = 12,
}

[ComVisible(false)]
public enum ADXMSFormsPictureSizeMode
{
  fpsmPictureSizeModeClip = 0,
  fpsmPictureSizeModeStretch = 1,
  fpsmPictureSizeModeZoom = 3,
}

[ComVisible(false)]
public enum ADXMSFormsShowDropButtonWhen
{
  fsdbShowDropButtonWhenNever = 0,
  fsdbShowDropButtonWhenFocus = 1,
  fsdbShowDropButtonWhenAlways = 2,
}

[ComVisible(false)]
public enum ADXMSFormsStyle
{
  fsStyleDropDownCombo = 0,
  fsStyleDropDownList = 2,
}

/// <summary>
/// Starts at 1 like ADXMSFormsDisplayStyle, so the default value 0 names no alignment.
/// </summary>
[ComVisible(false)]
public enum ADXMSFormsTextAlign
{
  fmTextAlignLeft = 1,
  fmTextAlignCenter = 2,
  fmTextAlignRight = 3,
}

/// <summary>
/// cancel and effect are declared object and not ref. A handler that assigns to them only rebinds
/// its own parameter, so any effect on the caller has to go through the object passed in. x and y
/// are single-precision floats.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXMsfBeforeDragOver_EventHandler(object sender, object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);

[ComVisible(false)]
public delegate void OBDELIXMsfBeforeDropOrPaste_EventHandler(object sender, object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);

[ComVisible(false)]
public delegate void OBDELIXMsfDblClick_EventHandler(object sender, object cancel);

/// <summary>
/// Widths are mixed: number is a 16-bit short, while sCode and helpContext are 64-bit long. A
/// method group converts to a delegate only when value-type parameters match exactly, so a handler
/// declared with int for any of these will not bind.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXMsfError_EventHandler(object sender, short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay);

/// <summary>
/// KeyDown and KeyUp have identical signatures but are distinct delegate types. An instance of one
/// can't be assigned to the other, although the same method can be converted to either.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXMsfKeyDown_EventHandler(object sender, object keyCode, short shift);

[ComVisible(false)]
public delegate void OBDELIXMsfKeyPress_EventHandler(object sender, object keyAscii);

[ComVisible(false)]
public delegate void OBDELIXMsfKeyUp_EventHandler(object sender, object keyCode, short shift);

/// <summary>
/// MouseDown, MouseMove and MouseUp share one parameter list, so a single method taking (object,
/// short, short, float, float) can be subscribed to all three.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXMsfMouseDown_EventHandler(object sender, short button, short shift, float x, float y);

[ComVisible(false)]
public delegate void OBDELIXMsfMouseMove_EventHandler(object sender, short button, short shift, float x, float y);

[ComVisible(false)]
public delegate void OBDELIXMsfMouseUp_EventHandler(object sender, short button, short shift, float x, float y);

[ComVisible(false)]
public enum OBDELIXMsoBarPosition
{
  /// <summary>
  /// obdelixMsoBarLeft is 0, so default(OBDELIXMsoBarPosition) means left, not top.
  /// </summary>
  obdelixMsoBarLeft = 0,
  obdelixMsoBarTop = 1,
  obdelixMsoBarRight = 2,
  obdelixMsoBarBottom = 3,
  obdelixMsoBarFloating = 4,
  obdelixMsoBarPopup = 5,
  obdelixMsoBarMenuBar = 6,
}

/// <summary>
/// Flags enum. Each restriction is one bit, and they combine; for example NoMove | NoResize = 6 and
/// NoCustomize | NoMove | NoResize = 7. obdelixMsoBarNoProtection is 0, the empty set, so
/// HasFlag(obdelixMsoBarNoProtection) is always true.
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXMsoBarProtection
{
  obdelixMsoBarNoChangeDock = 16,
  obdelixMsoBarNoChangeVisible = 8,
  obdelixMsoBarNoCustomize = 1,
  obdelixMsoBarNoHorizontalDock = 64,
  obdelixMsoBarNoMove = 4,
  obdelixMsoBarNoProtection = 0,
  obdelixMsoBarNoResize = 2,
  obdelixMsoBarNoVerticalDock = 32,
}

[ComVisible(false)]
public enum OBDELIXMsoBarType
{
  obdelixMsoBarTypeNormal = 0,
  obdelixMsoBarTypeMenuBar = 1,
  obdelixMsoBarTypePopup = 2,
}

[ComVisible(false)]
public enum OBDELIXMsoButtonState
{
  /// <summary>
  /// Down is -1 and Up is 0, so an unset state reads as up. Mixed is 2, so a check such as state
  /// &gt; 0 matches only Mixed.
  /// </summary>
  obdelixMsoButtonDown = -1, 
  obdelixMsoButtonMixed = 2,
  obdelixMsoButtonUp = 0,
}

[ComVisible(false)]
public enum OBDELIXMsoButtonStyle
{
  /// <summary>
  /// Not Flags. Numerically IconAndCaption (3) equals Icon (1) | Caption (2), and
  /// IconAndWrapCaptionBelow (15) equals IconAndWrapCaption (7) | 8. ToString on a value that
  /// matches a member prints that name, so (OBDELIXMsoButtonStyle)3 prints
  /// obdelixMsoButtonIconAndCaption.
  /// </summary>
  obdelixMsoButtonAutomatic = 0,
  obdelixMsoButtonCaption = 2,
  obdelixMsoButtonIcon = 1,
  obdelixMsoButtonIconAndCaption = 3,
  obdelixMsoButtonIconAndCaptionBelow = 11,
  obdelixMsoButtonIconAndWrapCaption = 7,
  obdelixMsoButtonIconAndWrapCaptionBelow = 15,
  obdelixMsoButtonWrapCaption = 14,
}

[ComVisible(false)]
public enum OBDELIXMsoComboStyle
{
  obdelixMsoComboNormal = 0,
  obdelixMsoComboLabel = 1,
}

[ComVisible(false)]
public enum OBDELIXMsoCommandBarButtonHyperlinkType
{
  /// <summary>
  /// None is 0, so a new or unset button has no hyperlink behaviour selected.
  /// </summary>
  obdelixMsoCommandBarButtonHyperlinkNone = 0,
  obdelixMsoCommandBarButtonHyperlinkOpen = 1,
  obdelixMsoCommandBarButtonHyperlinkInsertPicture = 2,
}

[ComVisible(false)]
public enum OBDELIXNativeMSFControl
{
  /// <summary>
  /// Runs from 1 to 11 with nothing at 0, so default(OBDELIXNativeMSFControl) names no control.
  /// </summary>
  msfCheckBox = 1,
  msfComboBox = 2,
  msfCommandButton = 3,
  msfImage = 4,
  msfLabel = 5,
  msfListBox = 6,
  msfOptionButton = 7,
  msfScrollBar = 8,
  msfSpinButton = 9,
  msfTextBox = 10,
  msfToggleButton = 11,
}

/// <summary>
/// Not Flags, so obdelixOlActionShow | obdelixOlActionEnable gives 3, which no member names. Pick
/// exactly one action.
/// </summary>
[ComVisible(false)]
public enum ADXOLItemTypeAction
{
  obdelixOlActionNone = 0,
  obdelixOlActionShow = 1,
  obdelixOlActionEnable = 2,
}

/// <summary>
/// One bit per host, from 1 up to 8192. A mask can name several hosts, for example ohaExcel |
/// ohaWord | ohaOutlook = 7, and a single host is tested with (mask &amp; ohaWord) != 0. All
/// fourteen bits set give 16383. ohaUnknown is 0 and matches no host bit.
/// </summary>
[Flags, ComVisible(true)]
public enum OBDELIXOfficeHostApp
{
  ohaUnknown = 0,
  ohaExcel = 1,
  ohaWord = 2,
  ohaOutlook = 4,
  ohaPowerPoint = 8,
  ohaAccess = 16,
  ohaProject = 32,
  ohaFrontPage = 64,
  ohaMapPoint = 128,
  ohaVisio = 256,
  ohaPublisher = 512,
  ohaInfoPath = 1024,
  /// <summary>Hosts the designer's main-menu editor also names (one "Menu Bar" each).</summary>
  ohaOneNote = 2048,
  ohaWordPad = 4096,
  ohaSmartTag = 8192,
}

[ComVisible(false)]
public enum OBDELIXOlBarShortcutViewType
{
  /// <summary>
  /// Large icons are 0, so they are the default view type.
  /// </summary>
  obdelixOlLargeIcon = 0,
  obdelixOlSmallIcon = 1,
}

[ComVisible(false)]
public delegate void OBDELIXOlBeforeFolderSharingDialog_EventHandler(object sender, OBDELIXOlBeforeFolderSharingDialogEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlBeforeFormRegionShow_EventHandler(object sender, object formRegion);

[ComVisible(false)]
public delegate void OBDELIXOlBeforeOptionPageAdd_EventHandler(object sender, OBDELIXOptionPageAddEventArgs e);

/// <summary>
/// Unlike the other reminder handler, this one receives no reminder object, only the cancel
/// arguments.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXOlBeforeReminderShow_EventHandler(object sender, OBDELIXCancelEventArgs e);

[ComVisible(false)]
public enum OBDELIXOlContextMenu
{
  olItemContextMenu = 0,
  olViewContextMenu = 1,
  olFolderContextMenu = 2,
  olAttachmentContextMenu = 3,
  olStoreContextMenu = 4,
  olShortcutContextMenu = 5,
}

/// <summary>
/// Close handlers get the menu kind as an OBDELIXOlContextMenu value.
/// OBDELIXOlContextMenu_EventHandler instead receives the command bar and the target as objects and
/// no menu kind.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXOlContextMenuClose_EventHandler(object sender, OBDELIXOlContextMenu contextMenu);

[ComVisible(false)]
public delegate void OBDELIXOlContextMenu_EventHandler(object sender, object commandBar, object target);

/// <summary>
/// Values start at 3 and skip several numbers, so default(OBDELIXOlDefaultFolders) is 0 and names
/// no folder. Cast stored integers only after an Enum.IsDefined check.
/// </summary>
[ComVisible(false)]
public enum OBDELIXOlDefaultFolders
{
  olFolderDeletedItems = 3,
  olFolderOutbox = 4,
  olFolderSentMail = 5,
  olFolderInbox = 6,
  olFolderCalendar = 9,
  olFolderContacts = 10,
  olFolderJournal = 11,
  olFolderNotes = 12,
  olFolderTasks = 13,
  olFolderDrafts = 16,
  olPublicFoldersAllPublicFolders = 18,
  olFolderConflicts = 19,
  olFolderSyncIssues = 20,
  olFolderLocalFailures = 21,
  olFolderServerFailures = 22,
  olFolderJunk = 23,
}

[ComVisible(false)]
public delegate void OBDELIXOlExplorerBeforeFolderSwitch_EventHandler(object sender, OBDELIXOlExplorerBeforeFolderSwitchEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlExplorerBeforeItemPaste_EventHandler(object sender, OBDELIXOlExplorerBeforeItemPasteEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlExplorerBeforeViewSwitch_EventHandler(object sender, OBDELIXOlExplorerBeforeViewSwitchEventArgs e);

/// <summary>
/// Bit mask of item types: olMailItem | olContactItem = 1 | 4 = 5, and ToString prints "olMailItem,
/// olContactItem". olUnknownItem is 0, so compare with == to detect it.
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXOlExplorerItemTypes
{
  olUnknownItem = 0,
  olMailItem = 1,
  olAppointmentItem = 2,
  olContactItem = 4,
  olTaskItem = 8,
  olJournalItem = 16,
  olNoteItem = 32,
  olPostItem = 64,
  olDistributionListItem = 128,
}

[ComVisible(false)]
public delegate void OBDELIXOlExplorer_EventHandler(object sender, object explorer);

/// <summary>
/// Members are declared in name order, not value order. Values run from 1 to 12 with nothing at 0,
/// so an unset icon is unnamed.
/// </summary>
[ComVisible(false)]
public enum OBDELIXOlFormRegionIcon
{
  olFormRegionIconDefault = 1,
  olFormRegionIconEncrypted = 9,
  olFormRegionIconForwarded = 5,
  olFormRegionIconPage = 11,
  olFormRegionIconRead = 3,
  olFormRegionIconRecurring = 12,
  olFormRegionIconReplied = 4,
  olFormRegionIconSigned = 8,
  olFormRegionIconSubmitted = 7,
  olFormRegionIconUnread = 2,
  olFormRegionIconUnsent = 6,
  olFormRegionIconWindow = 10,
}

[ComVisible(false)]
public enum OBDELIXOlFormRegionMode
{
  /// <summary>
  /// Read is 0, so an unset mode means read, not compose.
  /// </summary>
  olFormRegionRead = 0,
  olFormRegionCompose = 1,
  olFormRegionPreview = 2,
}

[ComVisible(false)]
public enum OBDELIXOlFormRegionSize
{
  olFormRegionTypeSeparate = 0,
  olFormRegionTypeAdjoining = 1,
}

[ComVisible(false)]
public delegate void OBDELIXOlGetFormRegionIcon_EventHandler(object sender, OBDELIXOlGetFormRegionIconEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlGetFormRegionManifest_EventHandler(object sender, OBDELIXOlGetFormRegionManifestEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlGetFormRegionStorage_EventHandler(object sender, OBDELIXOlGetFormRegionStorageEventArgs e);

/// <summary>
/// Eighteen single-bit members from 1 to 131072. A mask with all of them set is 262143, and
/// olUnknown (0) is the empty mask.
/// </summary>
[ComVisible(false), Flags]
public enum OBDELIXOlInspectorItemTypes
{
  olUnknown = 0,
  olRecipient = 1,
  olAppointment = 2,
  olMeetingRequest = 4,
  olMeetingCancellation = 8,
  olMeetingResponseNegative = 16,
  olMeetingResponsePositive = 32,
  olMeetingResponseTentative = 64,
  olContact = 128,
  olJournal = 256,
  olMail = 512,
  olPost = 1024,
  olTask = 2048,
  olTaskRequest = 4096,
  olTaskRequestUpdate = 8192,
  olTaskRequestAccept = 16384,
  olTaskRequestDecline = 32768,
  olDistributionList = 65536,
  olReport = 131072,
}

/// <summary>
/// Besides the inspector object, the folder arrives as a plain string name, not as a folder object.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXOlInspector_EventHandler(object sender, object inspector, string folderName);

[ComVisible(false)]
public delegate void OBDELIXOlItemSend_EventHandler(object sender, OBDELIXOlItemSendEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlItem_EventHandler(object sender, object item);

[ComVisible(false)]
public delegate void OBDELIXOlNamespaceBeforeOptionPageAdd_EventHandler(object sender, object folder, OBDELIXOptionPageAddEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlNamespaceOptionPages_EventHandler(object sender, object optionPages, object folder);

[ComVisible(false)]
public delegate void OBDELIXOlNewMailEx_EventHandler(object sender, string entryIDCollection);

[ComVisible(false)]
public delegate void OBDELIXOlOptionPages_EventHandler(object sender, object optionPages);

[ComVisible(false)]
public delegate void OBDELIXOlPageChange_EventHandler(object sender, OBDELIXOlPageChangeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXOlReminder_EventHandler(object sender, object reminderObj);

[ComVisible(false)]
public delegate void OBDELIXOlSyncObjectEnd_EventHandler(object sender, object syncObject);

/// <summary>
/// The error arrives as an int code with a text description. The sync object is passed again, so
/// one handler can serve several sync objects.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXOlSyncObjectError_EventHandler(object sender, object syncObject, int code, string description);

/// <summary>
/// value and max are int, so a percentage computed as value * 100 / max uses integer division. With
/// 3 and 12 it gives 25, and it throws DivideByZeroException when max is 0.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXOlSyncObjectProgress_EventHandler(object sender, object syncObject, OBDELIXOlSyncState state, string description, int value, int max);

[ComVisible(false)]
public delegate void OBDELIXOlSyncObjectStart_EventHandler(object sender, object syncObject);

[ComVisible(false)]
public enum OBDELIXOlSyncState
{
  ssSyncStopped = 0,
  ssSyncStarted = 1,
}

/// <summary>
/// Starts at 1, so default(OBDELIXParseMsoXmlTypeAs) is 0 and matches neither pxtDefault nor
/// pxtControl.
/// </summary>
[ComVisible(false)]
public enum OBDELIXParseMsoXmlTypeAs
{
  pxtDefault = 1,
  pxtControl = 2,
}

[ComVisible(false)]
public delegate void OBDELIXPowerPointPresentationSync_EventHandler(object sender, object presentation, object syncEventType);

[ComVisible(false)]
public delegate void OBDELIXPowerPointSlideShowNextClick_EventHandler(object sender, object slideShowWindow, object effect);

[ComVisible(false)]
public delegate void OBDELIXPowerPointSlideShow_EventHandler(object sender, object window);

/// <summary>
/// The "2" variant passes assignment, field, new value and info as separate parameters.
/// OBDELIXProjectBeforeAssignmentChange_EventHandler wraps its data in one event-args object
/// instead.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectBeforeAssignmentChange2_EventHandler(object sender, object assigment, OBDELIXAssignmentField field, object newVal, object info);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeAssignmentChange_EventHandler(object sender, OBDELIXProjectBeforeAssignmentChangeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeChange_EventHandler(object sender, OBDELIXProjectBeforeChangeEventArgs e);

/// <summary>
/// interim and allTasks are both bool, with enum arguments between them. Swapping the two bools in
/// a handler compiles silently, so keep to this parameter order.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectBeforeClearBaseline_EventHandler(object sender, object project, bool interim, OBDELIXBaselines bl, OBDELIXSaveBaselineTo interimFrom, bool allTasks, object info);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeClose_EventHandler(object sender, object info);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeResourceChange2_EventHandler(object sender, object res, OBDELIXField field, object newVal, object Info);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeSave2_EventHandler(object sender, object project, bool saveAsUi, object info);

/// <summary>
/// Four bool parameters carry the baseline options: interim, allTasks, rollupToSummaryTasks and
/// rollupFromSubtasks. Because they share a type, only their position tells them apart.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectBeforeSaveBaseline_EventHandler(object sender, object project, bool interim, OBDELIXBaselines bl, OBDELIXSaveBaselineFrom interimCopy, OBDELIXSaveBaselineTo interimInto, bool allTasks, bool rollupToSummaryTasks, bool rollupFromSubtasks, object Info);

[ComVisible(false)]
public delegate void OBDELIXProjectBeforeTaskChange2_EventHandler(object sender, object task, OBDELIXField field, object newVal, object info);

[ComVisible(false)]
public delegate void OBDELIXProjectInfo_EventHandler(object sender, object project, object info);

[ComVisible(false)]
public delegate void OBDELIXProjectLoadWebPage_EventHandler(object sender, OBDELIXProjectLoadWebPageEventArgs e);

/// <summary>
/// The new project arrives as an object together with an int id.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectNew_EventHandler(object sender, object project, int id);

/// <summary>
/// The before-change handler receives projectHasViewWindow and an info object. The after-change
/// OBDELIXProjectWindowViewChange_EventHandler instead receives a success flag and no info.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectWindowBeforeViewChange_EventHandler(object sender, object window, object prevView, object newView, bool projectHasViewWindow, object Info);

[ComVisible(false)]
public delegate void OBDELIXProjectWindowGoalAreaChange_EventHandler(object sender, object window, int goalArea);

[ComVisible(false)]
public delegate void OBDELIXProjectWindowSelectionChange_EventHandler(object sender, object window, object selection, object selType);

[ComVisible(false)]
public delegate void OBDELIXProjectWindowSidepaneDisplayChange_EventHandler(object sender, object window, bool close);

/// <summary>
/// ID is an int and isGoalArea tells whether it refers to a goal area.
/// OBDELIXProjectWindowGoalAreaChange_EventHandler passes only goalArea.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXProjectWindowSidepaneTaskChange_EventHandler(object sender, object window, int ID, bool isGoalArea);

[ComVisible(false)]
public delegate void OBDELIXProjectWindowViewChange_EventHandler(object sender, object window, object prevView, object newView, bool success);

[ComVisible(false)]
public delegate void OBDELIXProjectWorkpaneDisplayChange_EventHandler(object sender, bool displayState);

/// <summary>
/// NoProtection is -1 and AllowOnlyRevisions is 0, so default(OBDELIXProtectionType) or an unset field
/// means revisions-only protection, not "no protection". Set ptNoProtection explicitly.
/// </summary>
[ComVisible(false)]
public enum OBDELIXProtectionType
{
  ptAllowOnlyComments = 1,
  ptAllowOnlyFormFields = 2,
  ptAllowOnlyRevisions = 0,
  ptNoProtection = -1,
}

[ComVisible(false)]
public delegate void OBDELIXPublisherBeforeMerge_EventHandler(object sender, OBDELIXPublisherBeforeMergeEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXPublisherGenerateBarcode_EventHandler(object sender, OBDELIXPublisherGenerateBarcodeEventArgs e);

/// <summary>
/// Only the previous wizard state, fromState, is passed. The new state is not a parameter.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXPublisherWizardStateChange_EventHandler(object sender, object document, int fromState);

[ComVisible(false)]
public delegate void OBDELIXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

/// <summary>
/// Takes System.EventArgs, which carries no data. This is the only use of the System namespace
/// among these declarations.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXRibbonBeforeItemsAdd_EventHandler(object sender, EventArgs e);

[ComVisible(false)]
public delegate void OBDELIXRibbonBeforeLoad_EventHandler(object sender, OBDELIXRibbonBeforeLoadEventArgs e);

[ComVisible(false)]
public enum OBDELIXRibbonCommandTarget
{
  /// <summary>
  /// Button is 0, so an unset target means a plain button.
  /// </summary>
  Button = 0,
  ToggleButton = 1,
  CheckBox = 2,
}

/// <summary>
/// Gets both the pressed flag and an OBDELIXCancelEventArgs. OBDELIXRibbonOnAction_EventHandler has
/// the same parameters without the cancel argument.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXRibbonCommand_EventHandler(object sender, IRibbonControl control, bool pressed, OBDELIXCancelEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXRibbonCreateMenu_EventHandler(object sender, OBDELIXRibbonCreateMenuEventArgs e);

[ComVisible(false)]
public delegate void OBDELIXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

[ComVisible(false)]
public delegate void OBDELIXRibbonOnActionChange_EventHandler(object sender, IRibbonControl Control, string text);

/// <summary>
/// Receives the selection both as selectedId and as selectedIndex, so a handler can use whichever
/// it needs.
/// </summary>
[ComVisible(false)]
public delegate void OBDELIXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl Control, string selectedId, int selectedIndex);

[ComVisible(false)]
public delegate void OBDELIXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

[ComVisible(false)]
public enum OBDELIXRibbonXBoxStyle
{
  /// <summary>
  /// Horizontal is 0 and therefore the default box style.
  /// </summary>
  Horizontal = 0,
  Vertical = 1,
}

[ComVisible(false)]
public enum OBDELIXRibbonXControlSize
{
  /// <summary>
  /// OBDELIXRibbonXControlSize and OBDELIXRibbonXItemSize both name 1 as Large, but they are
  /// distinct types. Passing one where the other is expected needs an explicit cast.
  /// </summary>
  Regular = 0,
  Large = 1,
}

[ComVisible(false)]
public enum OBDELIXRibbonXItemSize
{
  /// <summary>
  /// Normal is 0 here where the control-size enum uses Regular, so default(OBDELIXRibbonXItemSize)
  /// is Normal.
  /// </summary>
  Normal = 0,
  Large = 1,
}
}
