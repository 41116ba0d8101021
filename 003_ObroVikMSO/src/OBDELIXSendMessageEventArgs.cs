/*
 * Declares the event-argument classes that carry host application event data to handlers and, for
 * many of them, carry the handler's decision back to the raising code. Each class stores its
 * constructor arguments in private fields. Values the handler should only read get getters alone,
 * while flags such as Cancel, Handled, Dirty or Print, and result slots such as Xml, Manifest or
 * Region, also get setters so the raising code can read back what a handler changed. Most
 * constructors are internal, so handlers receive these objects but cannot build them outside the
 * assembly. OBDELIXRibbonCreateMenuEventArgs goes further: it wraps a ribbon control collection
 * and keeps the add-in module's control registries in step whenever controls are added or removed
 * through it.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
  #region OBDELIX Event Args

  /// <summary>
  /// Event arguments carrying a window message and its parameters.
  /// </summary>
  [ComVisible(false)]
  public class OBDELIXSendMessageEventArgs : EventArgs
  {
    /// <summary>
    /// Raw window message identifier, kept exactly as passed to the constructor.
    /// </summary>
    private int message;
    private IntPtr wParam;
    private IntPtr lParam;

    /// <summary>
    /// No property has a setter, so the message and both parameters are fixed once the object is
    /// built; a handler can inspect the message but not rewrite it.
    /// </summary>
    internal OBDELIXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
    {
      this.message = message;
      this.wParam = wParam;
      this.lParam = lParam;
    }

    /// <summary>
    /// The message identifier.
    /// </summary>
    public int Message
    {
      get
      {
        return this.message;
      }
    }
    /// <summary>
    /// Additional message information. Its meaning depends on the value of the <see cref="Message"/> property.
    /// </summary>
    public IntPtr WParam
    {
      get
      {
        return this.wParam;
      }
    }
    /// <summary>
    /// Additional message information. Its meaning depends on the value of <see cref="Message"/>.
    /// </summary>
    public IntPtr LParam
    {
      get
      {
        return this.lParam;
      }
    }
  }

  /// <summary>
  /// The EventArgs of ObroVik events.
  /// </summary>
  [ComVisible(false)]
  public class OBDELIXErrorEventArgs : EventArgs
  {
    /// <summary>
    /// Starts false in every instance, so an error counts as not handled until a handler sets
    /// Handled to true.
    /// </summary>
    private bool handled;
    private Exception error;

    /// <summary>
    /// Unlike most constructors here, this one is public, so code outside the assembly can also
    /// create error arguments; a null exception is stored as is and later returned by OBDELIXError.
    /// </summary>
    public OBDELIXErrorEventArgs(Exception e)
    {
      this.handled = false;
      this.error = e;
    }

    public bool Handled
    {
      get { return this.handled; }
      set { this.handled = value; }
    }

    public Exception OBDELIXError
    {
      get { return this.error; }
    }
  }

  [ComVisible(false)]
  public class OBDELIXDirtyEventArgs : EventArgs
  {
    /// <summary>
    /// Backing flag for Dirty; the constructor below sets its starting value.
    /// </summary>
    private bool dirty;
    /// <summary>
    /// Dirty starts true, the opposite default to the cancel flags in this file, so a handler that
    /// does nothing leaves the state reported as dirty and must set false to clear it.
    /// </summary>
    internal OBDELIXDirtyEventArgs()
    {
      this.dirty = true;
    }

    public bool Dirty
    {
      get
      {
        return this.dirty;
      }
      set
      {
        this.dirty = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXCancelEventArgs : EventArgs
  {
    private bool cancel;
    /// <summary>
    /// Cancel starts false, so the action goes ahead unless some handler sets Cancel to true.
    /// </summary>
    internal OBDELIXCancelEventArgs()
    {
      this.cancel = false;
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlExplorerBeforeFolderSwitchEventArgs : EventArgs
  {
    private object explorer;
    private object newFolder;
    private bool cancel;

    /// <summary>
    /// The starting value of cancel comes from the caller rather than defaulting to false, so a
    /// handler may see Cancel already true when the host reported it that way.
    /// </summary>
    internal OBDELIXOlExplorerBeforeFolderSwitchEventArgs(object explorer, object newFolder, bool cancel)
    {
      this.explorer = explorer;
      this.newFolder = newFolder;
      this.cancel = cancel;
    }

    public object Explorer
    {
      get { return this.explorer; }
    }

    public object NewFolder
    {
      get { return this.newFolder; }
    }

    /// <summary>
    /// The only writable member; Explorer and NewFolder are fixed, so a handler can stop the folder
    /// switch but cannot redirect it to another folder.
    /// </summary>
    public bool Cancel
    {
      get { return this.cancel; }
      set { this.cancel = value; }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlExplorerBeforeViewSwitchEventArgs : EventArgs
  {
    private object explorer;
    private object newView;
    private bool cancel;

    internal OBDELIXOlExplorerBeforeViewSwitchEventArgs(object explorer, object newView, bool cancel)
    {
      this.explorer = explorer;
      this.newView = newView;
      this.cancel = cancel;
    }

    public object Explorer
    {
      get { return this.explorer; }
    }

    public object NewView
    {
      get { return this.newView; }
    }

    /// <summary>
    /// Only Cancel is writable, so the view to switch to cannot be replaced, only refused.
    /// </summary>
    public bool Cancel
    {
      get { return this.cancel; }
      set { this.cancel = value; }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlExplorerBeforeItemPasteEventArgs : EventArgs
  {
    private object clipboardContent;
    private object folder;
    private bool cancel;

    internal OBDELIXOlExplorerBeforeItemPasteEventArgs(object clipboardContent, object folder, bool cancel)
    {
      this.clipboardContent = clipboardContent;
      this.folder = folder;
      this.cancel = cancel;
    }

    public object ClipboardContent
    {
      get { return this.clipboardContent; }
    }

    public object Folder
    {
      get { return this.folder; }
    }

    /// <summary>
    /// Writable so a handler can block the paste; the clipboard content and target folder stay as
    /// passed in.
    /// </summary>
    public bool Cancel
    {
      get { return this.cancel; }
      set { this.cancel = value; }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlItemSendEventArgs : EventArgs
  {
    private object item;
    private bool cancel;

    internal OBDELIXOlItemSendEventArgs(object item, bool cancel)
    {
      this.item = item;
      this.cancel = cancel;
    }

    public object Item
    {
      get
      {
        return this.item;
      }
    }

    /// <summary>
    /// A handler sets this to true to stop the send; Item is read-only, though the object it refers
    /// to is whatever the caller passed.
    /// </summary>
    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  /// <summary>
  /// Same shape as the other cancellable host arguments: a host object that cannot be swapped plus
  /// a writable Cancel whose start value is given by the caller.
  /// </summary>
  public class OBDELIXHostBeforeActionEventArgs : EventArgs
  {
    private object hostObject;
    private bool cancel;

    internal OBDELIXHostBeforeActionEventArgs(object hostObject, bool cancel)
    {
      this.hostObject = hostObject;
      this.cancel = cancel;
    }

    public object HostObject
    {
      get
      {
        return this.hostObject;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXHostBeforeSaveEventArgs : EventArgs
  {
    private object hostObject;
    private bool saveAsUI;
    private bool cancel;

    internal OBDELIXHostBeforeSaveEventArgs(object hostObject, bool saveAsUI, bool cancel)
    {
      this.hostObject = hostObject;
      this.saveAsUI = saveAsUI;
      this.cancel = cancel;
    }

    public object HostObject
    {
      get
      {
        return this.hostObject;
      }
    }

    /// <summary>
    /// Both SaveAsUI and Cancel have setters, so a handler can change whether the save-as interface
    /// is requested as well as cancel the save entirely.
    /// </summary>
    public bool SaveAsUI
    {
      get
      {
        return this.saveAsUI;
      }
      set
      {
        this.saveAsUI = value;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXHostActionEventArgs : EventArgs
  {
    private bool cancel;

    /// <summary>
    /// Carries no host object, only the cancel flag, for actions where the handler needs nothing
    /// else to decide.
    /// </summary>
    internal OBDELIXHostActionEventArgs(bool cancel)
    {
      this.cancel = cancel;
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXExcelSheetBeforeEventArgs : EventArgs
  {
    private object sheet;
    private object range;
    private bool cancel;

    /// <summary>
    /// Sheet and Range are stored as plain object, so handlers must cast them to the host's own
    /// types before use.
    /// </summary>
    internal OBDELIXExcelSheetBeforeEventArgs(object sheet, object range, bool cancel)
    {
      this.sheet = sheet;
      this.range = range;
      this.cancel = cancel;
    }

    public object Sheet
    {
      get
      {
        return this.sheet;
      }
    }

    public object Range
    {
      get
      {
        return this.range;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXProjectBeforeChangeEventArgs : EventArgs
  {
    private object item;
    private OBDELIXField field;
    private object newValue;
    private bool cancel;

    /// <summary>
    /// Field is typed as OBDELIXField while Item and NewValue are plain objects; none of the three
    /// can be changed by a handler, only Cancel can.
    /// </summary>
    internal OBDELIXProjectBeforeChangeEventArgs(object item, OBDELIXField field, object newValue, bool cancel)
    {
      this.item = item;
      this.field = field;
      this.newValue = newValue;
      this.cancel = cancel;
    }

    public object Item
    {
      get
      {
        return this.item;
      }
    }

    public OBDELIXField Field
    {
      get
      {
        return this.field;
      }
    }

    public object NewValue
    {
      get
      {
        return this.newValue;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXProjectBeforeAssignmentChangeEventArgs : EventArgs
  {
    private object item;
    private OBDELIXAssignmentField field;
    private object newValue;
    private bool cancel;

    /// <summary>
    /// Mirrors OBDELIXProjectBeforeChangeEventArgs but carries an OBDELIXAssignmentField, so
    /// assignment changes and ordinary field changes arrive as distinct argument types.
    /// </summary>
    internal OBDELIXProjectBeforeAssignmentChangeEventArgs(object item, OBDELIXAssignmentField field, object newValue, bool cancel)
    {
      this.item = item;
      this.field = field;
      this.newValue = newValue;
      this.cancel = cancel;
    }

    public object Item
    {
      get
      {
        return this.item;
      }
    }

    public OBDELIXAssignmentField Field
    {
      get
      {
        return this.field;
      }
    }

    public object NewValue
    {
      get
      {
        return this.newValue;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXPublisherBeforeMergeEventArgs : EventArgs
  {
    private object document;
    private long startRecord;
    private long endRecord;
    private bool cancel;

    /// <summary>
    /// Record bounds are held as long; both are read-only, so a handler can cancel the merge but
    /// not narrow the record range.
    /// </summary>
    internal OBDELIXPublisherBeforeMergeEventArgs(object document, long startRecord, long endRecord, bool cancel)
    {
      this.document = document;
      this.startRecord = startRecord;
      this.endRecord = endRecord;
      this.cancel = cancel;
    }

    public object Document
    {
      get
      {
        return this.document;
      }
    }

    public long StartRecord
    {
      get
      {
        return this.startRecord;
      }
    }

    public long EndRecord
    {
      get
      {
        return this.endRecord;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXHostAfterActionEventArgs : EventArgs
  {
    private object hostObject;
    private bool success;

    /// <summary>
    /// Success is settable, so a handler can change the outcome flag after the action has run.
    /// </summary>
    internal OBDELIXHostAfterActionEventArgs(object hostObject, bool success)
    {
      this.hostObject = hostObject;
      this.success = success;
    }

    public object HostObject
    {
      get
      {
        return this.hostObject;
      }
    }

    public bool Success
    {
      get
      {
        return this.success;
      }
      set
      {
        this.success = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXFrontPageBeforeWebPublishEventArgs : EventArgs
  {
    private object web;
    private string destination;
    private bool cancel;

    /// <summary>
    /// Destination is read-only, so a handler can veto the publish but cannot send it elsewhere.
    /// </summary>
    internal OBDELIXFrontPageBeforeWebPublishEventArgs(object web, string destination, bool cancel)
    {
      this.web = web;
      this.destination = destination;
      this.cancel = cancel;
    }

    public object Web
    {
      get
      {
        return this.web;
      }
    }

    public string Destination
    {
      get
      {
        return this.destination;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXWordMailBeforeMergeEventArgs : EventArgs
  {
    private object document;
    private long startRecord;
    private long endRecord;
    private bool cancel;

    /// <summary>
    /// Same layout as the Publisher merge arguments: document, long start and end record, and a
    /// writable Cancel.
    /// </summary>
    internal OBDELIXWordMailBeforeMergeEventArgs(object document, long startRecord, long endRecord, bool cancel)
    {
      this.document = document;
      this.startRecord = startRecord;
      this.endRecord = endRecord;
      this.cancel = cancel;
    }

    public object Document
    {
      get
      {
        return this.document;
      }
    }

    public long StartRecord
    {
      get
      {
        return this.startRecord;
      }
    }

    public long EndRecord
    {
      get
      {
        return this.endRecord;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXWordMailMergeStateChangeEventArgs : EventArgs
  {
    private object document;
    private int fromState;
    private int toState;
    private bool handled;

    /// <summary>
    /// Here the handler may rewrite FromState and ToState as well as Handled, since all three have
    /// setters; only Document is fixed.
    /// </summary>
    internal OBDELIXWordMailMergeStateChangeEventArgs(object document, int fromState, int toState, bool handled)
    {
      this.document = document;
      this.fromState = fromState;
      this.toState = toState;
      this.handled = handled;
    }

    public object Document
    {
      get
      {
        return this.document;
      }
    }

    public int FromState
    {
      get
      {
        return this.fromState;
      }
      set
      {
        this.fromState = value;
      }
    }

    public int ToState
    {
      get
      {
        return this.toState;
      }
      set
      {
        this.toState = value;
      }
    }

    public bool Handled
    {
      get
      {
        return this.handled;
      }
      set
      {
        this.handled = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXWordXMLSelectionChangeEventArgs : EventArgs
  {
    private object selection;
    private object oldXMLNode;
    private object newXMLNode;
    private long reason;

    /// <summary>
    /// Reason is stored as long and has a setter, while the selection and both XML nodes are
    /// read-only.
    /// </summary>
    internal OBDELIXWordXMLSelectionChangeEventArgs(object selection, object oldXMLNode, object newXMLNode, long reason)
    {
      this.selection = selection;
      this.oldXMLNode = oldXMLNode;
      this.newXMLNode = newXMLNode;
      this.reason = reason;
    }

    public object Selection
    {
      get
      {
        return this.selection;
      }
    }

    public object OldXMLNode
    {
      get
      {
        return this.oldXMLNode;
      }
    }

    public object NewXMLNode
    {
      get
      {
        return this.newXMLNode;
      }
    }

    public long Reason
    {
      get
      {
        return this.reason;
      }
      set
      {
        this.reason = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXWordEPostageInsertExEventArgs : EventArgs
  {
    private object document;
    private int cpDeliveryAddrStart;
    private int cpDeliveryAddrEnd;
    private int cpReturnAddrStart;
    private int cpReturnAddrEnd;
    private int xaWidth;
    private int yaHeight;
    private string bstrPrinterName;
    private string bstrPaperFeed;
    private bool fPrint;
    private bool fCancel;

    /// <summary>
    /// Of the eleven values, only Print and Cancel can be changed by a handler; address positions,
    /// size, printer name and paper feed are exposed through read-only properties whose names drop
    /// the field prefixes.
    /// </summary>
    internal OBDELIXWordEPostageInsertExEventArgs(object document, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, bool fCancel)
    {
      this.document = document;
      this.cpDeliveryAddrStart = cpDeliveryAddrStart;
      this.cpDeliveryAddrEnd = cpDeliveryAddrEnd;
      this.cpReturnAddrStart = cpReturnAddrStart;
      this.cpReturnAddrEnd = cpReturnAddrEnd;
      this.xaWidth = xaWidth;
      this.yaHeight = yaHeight;
      this.bstrPrinterName = bstrPrinterName;
      this.bstrPaperFeed = bstrPaperFeed;
      this.fPrint = fPrint;
      this.fCancel = fCancel;
    }

    public object Document
    {
      get
      {
        return this.document;
      }
    }

    public int DeliveryAddrStart
    {
      get
      {
        return this.cpDeliveryAddrStart;
      }
    }

    public int DeliveryAddrEnd
    {
      get
      {
        return this.cpDeliveryAddrEnd;
      }
    }

    public int ReturnAddrStart
    {
      get
      {
        return this.cpReturnAddrStart;
      }
    }

    public int ReturnAddrEnd
    {
      get
      {
        return this.cpReturnAddrEnd;
      }
    }

    /// <summary>
    /// Exposes the xaWidth field under the shorter name Width; Height below does the same for
    /// yaHeight.
    /// </summary>
    public int Width
    {
      get
      {
        return this.xaWidth;
      }
    }

    public int Height
    {
      get
      {
        return this.yaHeight;
      }
    }

    public string PrinterName
    {
      get
      {
        return this.bstrPrinterName;
      }
    }

    public string PaperFeed
    {
      get
      {
        return this.bstrPaperFeed;
      }
    }

    /// <summary>
    /// Writable so a handler can turn printing on or off; the starting value is the fPrint argument
    /// given to the constructor.
    /// </summary>
    public bool Print
    {
      get
      {
        return this.fPrint;
      }
      set
      {
        this.fPrint = value;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.fCancel;
      }
      set
      {
        this.fCancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXProjectLoadWebPageEventArgs : EventArgs
  {
    private object window;
    private string targetPage;

    /// <summary>
    /// Only TargetPage has a setter, so a handler can replace the page to load while the window
    /// stays fixed.
    /// </summary>
    internal OBDELIXProjectLoadWebPageEventArgs(object window, string targetPage)
    {
      this.window = window;
      this.targetPage = targetPage;
    }

    public object Window
    {
      get
      {
        return this.window;
      }
    }

    public string TargetPage
    {
      get
      {
        return this.targetPage;
      }
      set
      {
        this.targetPage = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXExcelWorkbookBeforeXmlImportEventArgs : EventArgs
  {
    private object workbook;
    private object map;
    private string url;
    private bool isRefresh;
    private bool cancel;

    /// <summary>
    /// IsRefresh is read-only, so a handler learns whether the import is a refresh but can only
    /// react by setting Cancel.
    /// </summary>
    internal OBDELIXExcelWorkbookBeforeXmlImportEventArgs(object workbook, object map, string url, bool isRefresh, bool cancel)
    {
      this.workbook = workbook;
      this.map = map;
      this.url = url;
      this.isRefresh = isRefresh;
      this.cancel = cancel;
    }

    public object Workbook
    {
      get
      {
        return this.workbook;
      }
    }

    public object Map
    {
      get
      {
        return this.map;
      }
    }

    public string Url
    {
      get
      {
        return this.url;
      }
    }

    public bool IsRefresh
    {
      get
      {
        return this.isRefresh;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXExcelWorkbookBeforeXmlExportEventArgs : EventArgs
  {
    private object workbook;
    private object map;
    private string url;
    private bool cancel;

    /// <summary>
    /// Same as the import arguments without IsRefresh; Url is read-only, so the export target
    /// cannot be redirected through these arguments.
    /// </summary>
    internal OBDELIXExcelWorkbookBeforeXmlExportEventArgs(object workbook, object map, string url, bool cancel)
    {
      this.workbook = workbook;
      this.map = map;
      this.url = url;
      this.cancel = cancel;
    }

    public object Workbook
    {
      get
      {
        return this.workbook;
      }
    }

    public object Map
    {
      get
      {
        return this.map;
      }
    }

    public string Url
    {
      get
      {
        return this.url;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXTaskPaneCreateEventArgs : EventArgs
  {
    private bool cancel;
    private object window;

    /// <summary>
    /// Parameter order here is cancel first, then window, the reverse of most other constructors in
    /// this file.
    /// </summary>
    internal OBDELIXTaskPaneCreateEventArgs(bool cancel, object window)
    {
      this.cancel = cancel;
      this.window = window;
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }

    public object Window
    {
      get
      {
        return this.window;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXTaskPaneShowEventArgs : EventArgs
  {
    private bool cancel;
    private OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance;

    internal OBDELIXTaskPaneShowEventArgs(bool cancel, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance)
    {
      this.cancel = cancel;
      this.instance = instance;
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }

    /// <summary>
    /// Typed as object even though the field is OBDELIXCustomTaskPaneInstance, so callers must cast to
    /// use it.
    /// </summary>
    public object Instance
    {
      get
      {
        return this.instance;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOptionPageAddEventArgs : EventArgs
  {
    private bool cancel;
    private OBDELIXOlFolderPage folderPage;

    /// <summary>
    /// The constructor takes the folder page first and cancel second, but assigns cancel first; the
    /// order of assignment has no effect since the fields are independent.
    /// </summary>
    internal OBDELIXOptionPageAddEventArgs(OBDELIXOlFolderPage folderPage, bool cancel)
    {
      this.cancel = cancel;
      this.folderPage = folderPage;
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }

    public OBDELIXOlFolderPage FolderPage
    {
      get
      {
        return this.folderPage;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXDocumentInspectEventArgs : EventArgs
  {
    private object doc;
    private OBDELIXDocInspectorStatus status;
    private string result;
    private string action;

    /// <summary>
    /// Status, Result and Action all have setters, so a handler reports the inspection outcome by
    /// writing into these arguments.
    /// </summary>
    internal OBDELIXDocumentInspectEventArgs(object doc, OBDELIXDocInspectorStatus status, string result, string action)
    {
      this.doc = doc;
      this.status = status;
      this.result = result;
      this.action = action;
    }

    public object Doc
    {
      get
      {
        return this.doc;
      }
    }

    public OBDELIXDocInspectorStatus Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }

    public string Result
    {
      get
      {
        return this.result;
      }
      set
      {
        this.result = value;
      }
    }

    public string Action
    {
      get
      {
        return this.action;
      }
      set
      {
        this.action = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXDocumentFixEventArgs : EventArgs
  {
    private object doc;
    private int hWnd;
    private OBDELIXDocInspectorStatus status;
    private string result;

    /// <summary>
    /// The window handle is received and stored as a 32-bit int rather than IntPtr.
    /// </summary>
    internal OBDELIXDocumentFixEventArgs(object doc, int hWnd, OBDELIXDocInspectorStatus status, string result)
    {
      this.doc = doc;
      this.hWnd = hWnd;
      this.status = status;
      this.result = result;
    }

    public object Doc
    {
      get
      {
        return this.doc;
      }
    }

    /// <summary>
    /// The int field is returned boxed as object, so a caller has to cast it back to int to use the
    /// value.
    /// </summary>
    public object HWnd
    {
      get
      {
        return this.hWnd;
      }
    }

    public OBDELIXDocInspectorStatus Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }

    public string Result
    {
      get
      {
        return this.result;
      }
      set
      {
        this.result = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXRibbonOnActionEventArgs : EventArgs
  {
    /// <summary>
    /// Each constructor sets only some fields; the rest keep these initial values, so a property
    /// can be read after any constructor without meeting null strings.
    /// </summary>
    IRibbonControl control;
    //--- for getPressed
    bool pressed = false;
    //--- for onChange
    string selectedId = String.Empty;
    /// <summary>
    /// Starts at -1 and changes only through the (control, selectedId, selectedIndex) constructor;
    /// every other constructor leaves it at -1.
    /// </summary>
    int selectedIndex = -1;
    //--- all callbacks
    bool cancelDefault = false;
    //--- for getText
    string text = String.Empty;

    /// <summary>
    /// With only a control given, Pressed and CancelDefault are false, SelectedId and Text are
    /// empty and SelectedIndex is -1.
    /// </summary>
    internal OBDELIXRibbonOnActionEventArgs(IRibbonControl control)
    {
      this.control = control;
    }
    internal OBDELIXRibbonOnActionEventArgs(IRibbonControl control, bool cancelDefault)
    {
      this.control = control;
      this.cancelDefault = cancelDefault;
    }
    internal OBDELIXRibbonOnActionEventArgs(IRibbonControl control, bool pressed, bool cancelDefault)
    {
      this.control = control;
      this.pressed = pressed;
      this.cancelDefault = cancelDefault;
    }
    /// <summary>
    /// For example, constructing with (control, "item2", 1) gives SelectedId "item2" and
    /// SelectedIndex 1, while Pressed and CancelDefault stay false and Text stays empty.
    /// </summary>
    internal OBDELIXRibbonOnActionEventArgs(IRibbonControl control, string selectedId, int selectedIndex)
    {
      this.control = control;
      this.selectedId = selectedId;
      this.selectedIndex = selectedIndex;
    }
    /// <summary>
    /// Overload resolution picks this constructor for a single string after the control, and the
    /// (control, bool) one for a single bool, so the argument type decides which field is filled.
    /// </summary>
    internal OBDELIXRibbonOnActionEventArgs(IRibbonControl control, String text)
    {
      this.control = control;
      this.text = text;
    }

    public IRibbonControl Control { get { return control; } }

    public bool Pressed { get { return pressed; } }
    public string SelectedId { get { return selectedId; } }
    public int SelectedIndex { get { return selectedIndex; } }
    /// <summary>
    /// The only settable member, so CancelDefault is the one value a handler can pass back to the
    /// raising code.
    /// </summary>
    public bool CancelDefault { get { return cancelDefault; } set { cancelDefault = value; } }
    public string Text { get { return text; } }
  }

  [ComVisible(false)]
  public class OBDELIXRibbonOnCreateMenuEventArgs : EventArgs
  {
    IRibbonControl control;
    bool dynamic;
    string xmlContent = String.Empty;
    /// <summary>
    /// Without arguments the control is null and Dynamic is false, so a handler reading Control
    /// must allow for null.
    /// </summary>
    internal OBDELIXRibbonOnCreateMenuEventArgs()
    {
      this.control = null;
      this.dynamic = false;
    }

    internal OBDELIXRibbonOnCreateMenuEventArgs(IRibbonControl control, bool dynamic)
    {
      this.control = control;
      this.dynamic = dynamic;
    }

    public IRibbonControl Control { get { return control; } }
    /// <summary>
    /// Starts as an empty string; a handler supplies the menu content by assigning XML here.
    /// </summary>
    public string XmlContent { get { return xmlContent; } set { xmlContent = value; } }
    /// <summary>
    /// Internal, so Dynamic is visible only inside the assembly and handlers elsewhere cannot read
    /// it.
    /// </summary>
    internal bool Dynamic { get { return dynamic; } }
  }


  [ComVisible(false)]
  public class OBDELIXRibbonBeforeLoadEventArgs : EventArgs
  {
    /// <summary>
    /// Both fields start empty but are overwritten by the only constructor, so their values are
    /// whatever the caller passed, including null.
    /// </summary>
    string ribbonId = String.Empty;
    string xml = String.Empty;

    internal OBDELIXRibbonBeforeLoadEventArgs(string ribbonId, string xml)
    {
      this.ribbonId = ribbonId;
      this.xml = xml;
    }
    public string RibbonId { get { return ribbonId; } }
    /// <summary>
    /// Xml is writable while RibbonId is not, so a handler can replace the ribbon markup for a
    /// given ribbon but cannot change which ribbon it is.
    /// </summary>
    public string Xml { get { return xml; } set { xml = value; } }
  }


  [ComVisible(false)]
  public class OBDELIXPublisherGenerateBarcodeEventArgs : EventArgs
  {
    private object document;
    private string barCode;

    internal OBDELIXPublisherGenerateBarcodeEventArgs(object document, string barCode)
    {
      this.document = document;
      this.barCode = barCode;
    }

    public object Document
    {
      get
      {
        return this.document;
      }
    }

    /// <summary>
    /// Writable so a handler can supply or replace the bar code string for the document.
    /// </summary>
    public string BarCode
    {
      get
      {
        return this.barCode;
      }
      set
      {
        this.barCode = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlBeforeFolderSharingDialogEventArgs : EventArgs
  {
    private object folderToShare;
    private bool cancel;

    internal OBDELIXOlBeforeFolderSharingDialogEventArgs(object folderToShare, bool cancel)
    {
      this.folderToShare = folderToShare;
      this.cancel = cancel;
    }

    public object FolderToShare
    {
      get
      {
        return this.folderToShare;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlPageChangeEventArgs : EventArgs
  {
    private string activePageName;

    internal OBDELIXOlPageChangeEventArgs(string activePageName)
    {
      this.activePageName = activePageName;
    }

    /// <summary>
    /// Writable, so a handler can change the active page name that the raising code reads back.
    /// </summary>
    public string ActivePageName
    {
      get
      {
        return activePageName;
      }
      set
      {
        this.activePageName = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXRibbonCreateMenuEventArgs : EventArgs
  {
    /// <summary>
    /// Every operation below delegates to this collection; its Owner supplies the add-in module for
    /// the members that need the registries.
    /// </summary>
    OBDELIXRibbonControlCollection collection;

    internal OBDELIXRibbonCreateMenuEventArgs(OBDELIXRibbonControlCollection collection)
    {
      this.collection = collection;
    }

    /// <summary>
    /// Read-only indexer; what happens for an index out of range is decided by the wrapped
    /// collection.
    /// </summary>
    public OBDELIXRibbonCustomControl this[int index]
    {
      get { return collection[index]; }
    }

    /// <summary>
    /// Adds the control to the wrapped collection and, when that succeeds, registers it with its
    /// add-in module so it can later be found by Id.
    /// </summary>
    public OBDELIXRibbonCustomControl AddControl(OBDELIXRibbonCustomControl control)
    {
      // Only the empty string is rejected here; a null Id is not equal to String.Empty and
      // therefore passes this test.
      if (control.AsRibbon.Id == String.Empty)
      {
        throw new ApplicationException("The 'Id' property of the Ribbon control is empty.");
      }
      else
      {
        OBDELIXRibbonCustomControl newControl = collection.Add(control);
        // When Add returns null nothing is registered, and null is handed back to the caller.
        if(newControl != null)
        {
          OBDELIXAddinModule addin = newControl.AsRibbon.OBDELIXModule;
          // The new control takes the Ribbons value of the collection's owner, so it belongs to
          // the same ribbon set as the menu it is added to.
          newControl.AsRibbon.Ribbons = collection.Owner.AsRibbon.Ribbons;
          // Registration is skipped when the Id is already present, so with two controls both
          // using Id "btn1" the second stays in this collection but the registry keeps pointing to
          // the first, and the second is not added to the Mso list either.
          if (!addin.RibbonControlsCollection.Contains(newControl.AsRibbon.Id))
          {
            addin.RibbonControlsCollection[newControl.AsRibbon.Id] = newControl;
            // Only controls with a non-empty IdMso are also added to MsoRibbonControlsCollection.
            if(newControl.AsRibbon.IdMso != String.Empty)
            {
              addin.MsoRibbonControlsCollection.Add(newControl);
            }
          }
        }
        return newControl;
      }
    }

    /// <summary>
    /// Unregisters every child from the add-in registries before clearing; the loop must run first,
    /// because after collection.Clear the children can no longer be reached by index.
    /// </summary>
    public void Clear()
    {
      IADXRibbonComponent component;
      // The module is taken once from the collection's owner and used for every child, unlike
      // RemoveAt and Remove, which use each control's own module.
      OBDELIXAddinModule addin = collection.Owner.AsRibbon.OBDELIXModule;
      for (int i = 0; i < collection.Count; i++)
      {
        component = collection[i].AsRibbon;
        addin.RibbonControlsCollection.Remove(component.Id);
        addin.MsoRibbonControlsCollection.Remove(component);
      }
      collection.Clear();
    }

    public void RemoveAt(int index)
    {
      // The component is fetched before the collection changes, because after RemoveAt the index
      // refers to a different control or none.
      IADXRibbonComponent component = collection[index].AsRibbon;
      // When AsRibbon is null the registries are left untouched, but the item is still removed
      // from the collection below.
      if (component != null)
      {
        OBDELIXAddinModule addin = component.OBDELIXModule;
        addin.RibbonControlsCollection.Remove(component.Id);
        addin.MsoRibbonControlsCollection.Remove(component);
      }
      collection.RemoveAt(index);
    }

    public int IndexOf(OBDELIXRibbonCustomControl control)
    {
      return collection.IndexOf(control);
    }

    /// <summary>
    /// Checks membership in this collection only, without consulting the add-in registries.
    /// </summary>
    public bool Contains(object control)
    {
      return collection.Contains(control);
    }

    /// <summary>
    /// Resolves the Id through the add-in first and then checks that the found control lives in
    /// this collection, so an Id registered for a control in another menu returns false.
    /// </summary>
    public bool Contains(string id)
    { 
      OBDELIXAddinModule addin = collection.Owner.AsRibbon.OBDELIXModule;
      // The as cast yields null when FindRibbonControl returns nothing or a non-ribbon object, and
      // the method then returns false.
      IADXRibbonComponent component = addin.FindRibbonControl(id) as IADXRibbonComponent;
      return ((component != null) && (collection.Contains(component)));
    }

    /// <summary>
    /// Unregisters the control by its Id and from the Mso list, then removes it from the
    /// collection; the control argument is dereferenced without a null check.
    /// </summary>
    public void Remove(OBDELIXRibbonCustomControl control)
    {
      OBDELIXAddinModule addin = control.AsRibbon.OBDELIXModule;
      addin.RibbonControlsCollection.Remove(control.AsRibbon.Id);
      addin.MsoRibbonControlsCollection.Remove(control);
      collection.Remove(control);
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlGetFormRegionStorageEventArgs : EventArgs
  {
    private string formRegionName;
    private object item;
    private int lcid;
    private OBDELIXOlFormRegionMode formRegionMode;
    private OBDELIXOlFormRegionSize formRegionSize;
    /// <summary>
    /// Starts null; a handler returns the form region data by assigning a byte array, and it stays
    /// null if no handler does.
    /// </summary>
    private byte[] region = null;

    internal OBDELIXOlGetFormRegionStorageEventArgs(string formRegionName, object item, int lcid, OBDELIXOlFormRegionMode formRegionMode, OBDELIXOlFormRegionSize formRegionSize)
    {
      this.formRegionName = formRegionName;
      this.item = item;
      this.lcid = lcid;
      this.formRegionMode = formRegionMode;
      this.formRegionSize = formRegionSize;
    }

    public string FormRegionName
    {
      get
      {
        return formRegionName;
      }
    }

    public object Item
    {
      get
      {
        return item;
      }
    }

    public int LCID
    {
      get
      {
        return lcid;
      }
    }

    public OBDELIXOlFormRegionMode FormRegionMode
    {
      get
      {
        return formRegionMode;
      }
    }

    public OBDELIXOlFormRegionSize FormRegionSize
    {
      get
      {
        return formRegionSize;
      }
    }

    public byte[] Region
    {
      get
      {
        return region;
      }
      set
      {
        region = value;
      }
    }

  }

  [ComVisible(false)]
  public class OBDELIXOlGetFormRegionManifestEventArgs : EventArgs
  {
    private string formRegionName;
    private int lcid;
    /// <summary>
    /// Starts null and stays null unless a handler assigns the manifest text.
    /// </summary>
    private string manifest = null;

    internal OBDELIXOlGetFormRegionManifestEventArgs(string formRegionName, int lcid)
    {
      this.formRegionName = formRegionName;
      this.lcid = lcid;
    }

    public string FormRegionName
    {
      get
      {
        return formRegionName;
      }
    }

    public int LCID
    {
      get
      {
        return lcid;
      }
    }

    public string Manifest
    {
      get
      {
        return manifest;
      }
      set
      {
        manifest = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXOlGetFormRegionIconEventArgs : EventArgs
  {
    private string formRegionName;
    private int lcid;
    private OBDELIXOlFormRegionIcon icon;
    /// <summary>
    /// Starts null; Icon tells which icon is requested and a handler answers by setting IconObj.
    /// </summary>
    private object iconObj = null;

    internal OBDELIXOlGetFormRegionIconEventArgs(string formRegionName, int lcid, OBDELIXOlFormRegionIcon icon)
    {
      this.formRegionName = formRegionName;
      this.lcid = lcid;
      this.icon = icon;
    }

    public string FormRegionName
    {
      get
      {
        return formRegionName;
      }
    }

    public int LCID
    {
      get
      {
        return lcid;
      }
    }

    public OBDELIXOlFormRegionIcon Icon
    {
      get
      {
        return icon;
      }
    }

    public object IconObj
    {
      get
      {
        return iconObj;
      }
      set
      {
        iconObj = value;
      }
    }
  }

  [ComVisible(false)]
  public class OBDELIXKeyDownEventArgs : EventArgs
  {
    private int virtualKey;
    private int keystrokeFlags;
    private bool ctrl;
    private bool shift;
    private bool handled;

    /// <summary>
    /// Key code, flags and modifier states are fixed at construction; only Handled can be changed,
    /// and its starting value is taken from the caller.
    /// </summary>
    internal OBDELIXKeyDownEventArgs(int virtualKey, int keystrokeFlags, bool ctrl, bool shift, bool handled)
    {
      this.virtualKey = virtualKey;
      this.keystrokeFlags = keystrokeFlags;
      this.ctrl = ctrl;
      this.shift = shift;
      this.handled = handled;
    }

    public int VirtualKey
    {
      get
      {
        return virtualKey;
      }
    }

    public int KeystrokeFlags
    {
      get
      {
        return keystrokeFlags;
      }
    }

    public bool Ctrl
    {
      get
      {
        return ctrl;
      }
    }

    public bool Shift
    {
      get
      {
        return shift;
      }
    }

    public bool Handled
    {
      get
      {
        return handled;
      }
      set
      {
        handled = value;
      }
    }
  }

  #endregion
}
