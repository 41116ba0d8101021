/*
 * Relays host application events to .NET subscribers. Each event has three parts: a private
 * delegate field, add and remove accessors that lock on this instance, and an internal Do method
 * that code elsewhere in the assembly calls to raise it. A Do method does nothing when the field
 * is null. Otherwise it calls the handlers, either with plain arguments or with an event-args
 * object, and it hands Cancel, a page name or a looked-up object back to the caller through a ref
 * parameter or the return value. Any exception a handler throws is caught, wrapped with
 * OBDELIXExternalException.Wrap and passed to AddinModule.DoError instead of being rethrown. The
 * delegate fields are the only per-event state, and the constructors run InitializeComponent to
 * create the components container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
namespace ObroVik.MSO {

    /// <summary>
    /// The ObroVik implementation of the application-level events provider for Microsoft Outlook.
    /// </summary>
    [ComVisible(false)]
    [ToolboxBitmap(typeof(OBDELIXOutlookAppEvents), "Outlook.bmp")]
    [ToolboxItem(false), DesignTimeVisible(true)]
    public class OBDELIXOutlookAppEvents : OBDELIXBaseAppEvents {

        /// <summary>
        /// Multicast list of ItemSend subscribers. It is null until the first handler is added, and
        /// it returns to null when the last one is removed. Every Do method relies on that null to
        /// mean "nobody listening".
        /// </summary>
        private OBDELIXOlItemSend_EventHandler itemSend = null;

        /// <summary>
        /// NewMail subscribers use the standard System.EventHandler shape, so the raiser has no
        /// payload to pass and nothing to read back.
        /// </summary>
        private System.EventHandler newMailHandler = null;

        /// <summary>
        /// Backs the public event named Reminder. It uses the same OBDELIXOlItem_EventHandler type
        /// as itemLoad, so one handler method can be attached to both.
        /// </summary>
        private OBDELIXOlItem_EventHandler reminderHandler = null;

        /// <summary>
        /// Subscribers for OptionPagesAdd. Their handler receives the pages object directly, with
        /// no args wrapper.
        /// </summary>
        private OBDELIXOlOptionPages_EventHandler optionPagesAdd = null;

        /// <summary>
        /// Subscribers for BeforeOptionPageAdd. It is one of the cancellable events, whose raiser
        /// copies Cancel back to the caller.
        /// </summary>
        private OBDELIXOlBeforeOptionPageAdd_EventHandler beforeOptionPageAdd = null;

        /// <summary>
        /// Startup subscribers, raised with empty arguments and no value returned.
        /// </summary>
        private System.EventHandler startupHandler = null;

        /// <summary>
        /// Quit subscribers, raised the same way as startupHandler.
        /// </summary>
        private System.EventHandler quitHandler = null;

        /// <summary>
        /// NewInspector subscribers. All five inspector window fields share
        /// OBDELIXOlInspector_EventHandler, which takes the inspector object and a folder name
        /// string.
        /// </summary>
        private OBDELIXOlInspector_EventHandler newInspector = null;

        /// <summary>
        /// InspectorActivate subscribers, using the same handler shape as newInspector.
        /// </summary>
        private OBDELIXOlInspector_EventHandler inspectorActivate = null;

        /// <summary>
        /// InspectorAddCommandBars subscribers, using the same handler shape as the other inspector
        /// window events.
        /// </summary>
        private OBDELIXOlInspector_EventHandler inspectorAddCommandBars = null;

        /// <summary>
        /// InspectorDeactivate subscribers.
        /// </summary>
        private OBDELIXOlInspector_EventHandler inspectorDeactivate = null;

        /// <summary>
        /// InspectorClose subscribers. Its raiser receives more arguments than the handler type
        /// accepts.
        /// </summary>
        private OBDELIXOlInspector_EventHandler inspectorClose = null;

        /// <summary>
        /// NewExplorer subscribers. Most explorer notifications share
        /// OBDELIXOlExplorer_EventHandler, which takes only the explorer object.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler newExplorer = null;

        /// <summary>
        /// ExplorerActivate subscribers, receiving just the explorer.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerActivate = null;

        /// <summary>
        /// ExplorerAddCommandBars subscribers, receiving just the explorer.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerAddCommandBars = null;

        /// <summary>
        /// ExplorerFolderSwitch subscribers, raised after the switch. The cancellable variant
        /// before the switch is explorerBeforeFolderSwitch.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerFolderSwitch = null;

        /// <summary>
        /// ExplorerClose subscribers.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerClose = null;

        /// <summary>
        /// Subscribers to the cancellable folder-switch event. These handlers get an args object
        /// that carries the explorer, the target folder and Cancel.
        /// </summary>
        private OBDELIXOlExplorerBeforeFolderSwitch_EventHandler explorerBeforeFolderSwitch = null;

        /// <summary>
        /// ExplorerViewSwitch subscribers, notified after the view changes.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerViewSwitch = null;

        /// <summary>
        /// Subscribers to the cancellable view-switch event. The args carry the explorer, the new
        /// view and Cancel.
        /// </summary>
        private OBDELIXOlExplorerBeforeViewSwitch_EventHandler explorerBeforeViewSwitch = null;

        /// <summary>
        /// ExplorerDeactivate subscribers.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerDeactivate = null;

        /// <summary>
        /// ExplorerSelectionChange subscribers. The handler gets only the explorer and must read
        /// the selection from it.
        /// </summary>
        private OBDELIXOlExplorer_EventHandler explorerSelectionChange = null;

        /// <summary>
        /// NamespaceOptionPagesAdd subscribers. The handler receives both the pages object and the
        /// folder they belong to.
        /// </summary>
        private OBDELIXOlNamespaceOptionPages_EventHandler namespaceOptionPagesAdd = null;

        /// <summary>
        /// NamespaceBeforeOptionPageAdd subscribers. Unlike beforeOptionPageAdd, this handler type
        /// takes the folder as a separate argument in addition to the args.
        /// </summary>
        private OBDELIXOlNamespaceBeforeOptionPageAdd_EventHandler namespaceBeforeOptionPageAdd = null;

        /// <summary>
        /// CommandBarsUpdate subscribers, a plain System.EventHandler.
        /// </summary>
        private System.EventHandler commandBarsUpdateHandler = null;

        /// <summary>
        /// AdvancedSearchComplete subscribers. This field and advancedSearchStopped share
        /// OBDELIXHostActiveObject_EventHandler, which takes the search object.
        /// </summary>
        private OBDELIXHostActiveObject_EventHandler advancedSearchComplete = null;

        /// <summary>
        /// AdvancedSearchStopped subscribers, receiving the same kind of search object.
        /// </summary>
        private OBDELIXHostActiveObject_EventHandler advancedSearchStopped = null;

        /// <summary>
        /// Subscribers to the public MAPILogonComplete event, a plain System.EventHandler with no
        /// payload.
        /// </summary>
        private System.EventHandler mAPILogonComplete = null;

        /// <summary>
        /// ExplorerBeforeMaximize subscribers. The eight window and clipboard "Before" fields typed
        /// OBDELIXHostAction_EventHandler all receive an OBDELIXHostActionEventArgs that holds only
        /// Cancel.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeMaximize = null;

        /// <summary>
        /// ExplorerBeforeMinimize subscribers, using the cancel-only args.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeMinimize = null;

        /// <summary>
        /// ExplorerBeforeMove subscribers, using the cancel-only args.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeMove = null;

        /// <summary>
        /// ExplorerBeforeSize subscribers, using the cancel-only args.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeSize = null;

        /// <summary>
        /// ExplorerBeforeItemCopy subscribers. Like explorerBeforeItemCut, they are told nothing
        /// about which items are involved.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeItemCopy = null;

        /// <summary>
        /// ExplorerBeforeItemCut subscribers, using the cancel-only args.
        /// </summary>
        private OBDELIXHostAction_EventHandler explorerBeforeItemCut = null;

        /// <summary>
        /// ExplorerBeforeItemPaste subscribers. Unlike copy and cut, this one has its own handler
        /// type, whose args carry the clipboard content and the target folder.
        /// </summary>
        private OBDELIXOlExplorerBeforeItemPaste_EventHandler explorerBeforeItemPaste = null;

        /// <summary>
        /// InspectorBeforeMaximize subscribers, the inspector counterpart of
        /// explorerBeforeMaximize.
        /// </summary>
        private OBDELIXHostAction_EventHandler inspectorBeforeMaximize = null;

        /// <summary>
        /// InspectorBeforeMinimize subscribers.
        /// </summary>
        private OBDELIXHostAction_EventHandler inspectorBeforeMinimize = null;

        /// <summary>
        /// InspectorBeforeMove subscribers.
        /// </summary>
        private OBDELIXHostAction_EventHandler inspectorBeforeMove = null;

        /// <summary>
        /// InspectorBeforeSize subscribers.
        /// </summary>
        private OBDELIXHostAction_EventHandler inspectorBeforeSize = null;

        /// <summary>
        /// NewMailEx subscribers. The handler receives the entry-ID string exactly as the raiser
        /// was given it.
        /// </summary>
        private OBDELIXOlNewMailEx_EventHandler newMailEx = null;

        /// <summary>
        /// BeforeReminderShow subscribers. Their args type is OBDELIXCancelEventArgs rather than
        /// one of the richer args classes.
        /// </summary>
        private OBDELIXOlBeforeReminderShow_EventHandler beforeReminderShow = null;

        /// <summary>
        /// ReminderAdd subscribers. ReminderAdd, ReminderChange, ReminderFire and Snooze share
        /// OBDELIXOlReminder_EventHandler and receive the reminder object.
        /// </summary>
        private OBDELIXOlReminder_EventHandler reminderAdd = null;

        /// <summary>
        /// ReminderChange subscribers.
        /// </summary>
        private OBDELIXOlReminder_EventHandler reminderChange = null;

        /// <summary>
        /// ReminderFire subscribers.
        /// </summary>
        private OBDELIXOlReminder_EventHandler reminderFire = null;

        /// <summary>
        /// ReminderRemove subscribers. Unlike the other reminder fields, this is a plain
        /// EventHandler, so handlers are not told which reminder went away.
        /// </summary>
        private System.EventHandler reminderRemove = null;

        /// <summary>
        /// Snooze subscribers, receiving the reminder object.
        /// </summary>
        private OBDELIXOlReminder_EventHandler snooze = null;

        /// <summary>
        /// AttachmentContextMenuDisplay subscribers. All six "ContextMenuDisplay" fields share
        /// OBDELIXOlContextMenu_EventHandler, which takes the command bar plus one object
        /// describing what was right-clicked.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler attachmentContextMenuDisplay = null;

        /// <summary>
        /// FolderContextMenuDisplay subscribers. The second handler argument is the folder.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler folderContextMenuDisplay = null;

        /// <summary>
        /// StoreContextMenuDisplay subscribers. The second handler argument is the store.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler storeContextMenuDisplay = null;

        /// <summary>
        /// ShortcutContextMenuDisplay subscribers. The second handler argument is the shortcut.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler shortcutContextMenuDisplay = null;

        /// <summary>
        /// ViewContextMenuDisplay subscribers. The second handler argument is the view.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler viewContextMenuDisplay = null;

        /// <summary>
        /// ItemContextMenuDisplay subscribers. The second handler argument is the item selection.
        /// </summary>
        private OBDELIXOlContextMenu_EventHandler itemContextMenuDisplay = null;

        /// <summary>
        /// ContextMenuClose subscribers, told which kind of menu closed.
        /// </summary>
        private OBDELIXOlContextMenuClose_EventHandler contextMenuClose = null;

        /// <summary>
        /// ItemLoad subscribers, sharing the handler type of reminderHandler.
        /// </summary>
        private OBDELIXOlItem_EventHandler itemLoad = null;

        /// <summary>
        /// BeforeFolderSharingDialog subscribers. Their args carry the folder and Cancel.
        /// </summary>
        private OBDELIXOlBeforeFolderSharingDialog_EventHandler beforeFolderSharingDialog = null;

        /// <summary>
        /// PageChange subscribers. Their args carry a page name that the raiser reads back after
        /// the handlers run.
        /// </summary>
        private OBDELIXOlPageChange_EventHandler pageChange = null;

        /// <summary>
        /// AutoDiscoverComplete subscribers, a plain EventHandler.
        /// </summary>
        private System.EventHandler autoDiscoverComplete = null;

        /// <summary>
        /// Handlers for OnGetFormRegionStorage. The four form-region fields back events whose
        /// raisers return a value taken from the args object, or return nothing.
        /// </summary>
        private OBDELIXOlGetFormRegionStorage_EventHandler getFormRegionStorage = null;

        /// <summary>
        /// Handlers for OnBeforeFormRegionShow, which receive the form region object directly.
        /// </summary>
        private OBDELIXOlBeforeFormRegionShow_EventHandler beforeFormRegionShow = null;

        /// <summary>
        /// Handlers for OnGetFormRegionManifest. The raiser returns whatever the handlers store in
        /// e.Manifest.
        /// </summary>
        private OBDELIXOlGetFormRegionManifest_EventHandler getFormRegionManifest = null;

        /// <summary>
        /// Handlers for OnGetFormRegionIcon. The raiser returns whatever the handlers store in
        /// e.IconObj.
        /// </summary>
        private OBDELIXOlGetFormRegionIcon_EventHandler getFormRegionIcon = null;

        /// <summary>
        /// SyncError subscribers. The handler gets the sync object, an integer code and a
        /// description, passed separately.
        /// </summary>
        private OBDELIXOlSyncObjectError_EventHandler syncError = null;

        /// <summary>
        /// SyncProgress subscribers. The handler gets five values: sync object, state, description,
        /// value and max.
        /// </summary>
        private OBDELIXOlSyncObjectProgress_EventHandler syncProgress = null;

        /// <summary>
        /// SyncEnd subscribers, receiving the sync object.
        /// </summary>
        private OBDELIXOlSyncObjectEnd_EventHandler syncEnd = null;

        /// <summary>
        /// SyncStart subscribers, receiving the sync object.
        /// </summary>
        private OBDELIXOlSyncObjectStart_EventHandler syncStart = null;

        /// <summary>
        /// Designer container, created by InitializeComponent. It is null only before the
        /// constructor body reaches that call.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// OBDELIXOutlookAppEvents constructor
        /// </summary>
        /// <param name="container">Container where to place the component</param>
        public OBDELIXOutlookAppEvents(IContainer container) {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            // InitializeComponent runs only after container.Add has returned. A null container
            // therefore throws NullReferenceException first, and components is never created for
            // that instance.
            InitializeComponent();
        }

        /// <summary>
        /// Required for Windows.Forms Class Composition Designer support
        /// </summary>
        public OBDELIXOutlookAppEvents() {
            //
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();
        }

        /// <summary>
        /// The method is required for the Controls Container Designer support
        /// </summary>
        private void InitializeComponent() {
            //
            // OBDELIXOutlookAppEvents
            //
            components = new Container();
        }

        /// <summary>
        /// A string identifying the loaded add-in
        /// </summary>
        [Browsable(false)]
        public override string ClassName { get { return ("Microsoft Outlook Events"); } }

        /// <summary>
        /// Occurs whenever an item is sent, either by the user through an Inspector (before the inspector is closed, but after the user clicks the Send button) or when the Send method is used in a program.
        /// </summary>
        [Category("Application")]
        [Description("Occurs whenever an item is sent, either by the user through an Inspector (before the inspector is closed, but after the user clicks the Send button) or when the Send method is used in a program.")]
        public event OBDELIXOlItemSend_EventHandler ItemSend {
            // MethodImplOptions.Synchronized makes this accessor lock on the instance itself.
            // Every add and remove accessor in the class carries it, so subscriptions to any of
            // these events on one object never interleave. The += builds a new combined delegate
            // and stores it in itemSend.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { itemSend += value; }
            // The -= removes the last occurrence of an equal delegate. Removing a handler that was
            // never added leaves itemSend as it was. Removing the only remaining handler sets it
            // back to null.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { itemSend -= value; }
        }
        /// <summary>
        /// Raises ItemSend and reports the outcome through the ref cancel. Example: the caller
        /// passes false, one handler sets e.Cancel to true, and cancel comes back true. With no
        /// subscribers, or if a handler throws, cancel is returned exactly as passed in.
        /// </summary>
        internal void DoItemSend(object item, ref bool cancel) {
            // The method returns at once when nobody is subscribed, so no args object is allocated
            // and cancel is not touched.
            if (itemSend != null) {
                try {
                    // The incoming cancel is handed to the args constructor along with the item,
                    // so the args start from the caller's value.
                    OBDELIXOlItemSendEventArgs e = new OBDELIXOlItemSendEventArgs(item, cancel);
                    // Every handler in the multicast list runs in subscription order against this
                    // one args object. A later handler can therefore see and overwrite the Cancel
                    // a previous handler set, and the last write wins.
                    itemSend(this, e);
                    // This copy-back is reached only when every handler returned normally. An
                    // exception skips it and also stops any handlers after the one that threw.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // The exception is not rethrown here. It is wrapped by
                    // OBDELIXExternalException.Wrap and reported through AddinModule.DoError, with
                    // this component as the first argument.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when one or more new e-mail messages are received in the Inbox.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when one or more new e-mail messages are received in the Inbox.")]
        public event System.EventHandler NewMail {
            // Same instance lock as ItemSend. The field holds an immutable delegate chain, and
            // this line replaces it with the combined chain.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { newMailHandler += value; }
            // Removing a handler that is not attached has no effect and raises no error.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { newMailHandler -= value; }
        }
        /// <summary>
        /// Raises NewMail with no payload. Nothing flows back to the caller, so the method's only
        /// observable effects are the handlers themselves and any reported error.
        /// </summary>
        internal void DoNewMail() {
            if (newMailHandler != null) {
                try {
                    // EventArgs.Empty is a single shared instance, so this raise allocates no
                    // args.
                    newMailHandler(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // If the first of two handlers throws, the second never runs. The failure
                    // reaches AddinModule.DoError instead of the caller.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs immediately before a reminder is displayed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs immediately before a reminder is displayed.")]
        public event OBDELIXOlItem_EventHandler Reminder {
            // Serialized with all the other accessors by the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { reminderHandler += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { reminderHandler -= value; }
        }
        /// <summary>
        /// Forwards item unchanged as the handler's second argument. A null item is passed on as
        /// null, because no args wrapper or check sits in between.
        /// </summary>
        internal void DoReminder(object item) {
            if (reminderHandler != null) {
                try {
                    // Handler signature is (sender, item). The sender is always this component.
                    reminderHandler(this, item);
                }
                catch (Exception e) {
                    // Same reporting path as every other raiser in this class.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Outlook updates its option page collection.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when Outlook updates its option page collection.")]
        public event OBDELIXOlOptionPages_EventHandler OptionPagesAdd {
            // Subscription for the OptionPagesAdd handlers, serialized by the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { optionPagesAdd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { optionPagesAdd -= value; }
        }
        /// <summary>
        /// Passes the pages object straight to the handlers. Whatever they add to it is visible to
        /// the caller through that same object; no separate result is returned.
        /// </summary>
        internal void DoOptionPagesAdd(object pages) {
            if (optionPagesAdd != null) {
                try {
                    // Handlers share the one pages object, so pages added by an earlier handler
                    // are already present when a later one runs.
                    optionPagesAdd(this, pages);
                }
                catch (Exception e) {
                    // Any handler failure is reported and swallowed, so the caller continues as if
                    // the event completed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a new option page is added to the collection of Outlook option pages.
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a new option page is added to the collection of Outlook option pages.")]
        public event OBDELIXOlBeforeOptionPageAdd_EventHandler BeforeOptionPageAdd {
            // Subscription for BeforeOptionPageAdd, guarded like every other accessor.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { beforeOptionPageAdd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { beforeOptionPageAdd -= value; }
        }
        /// <summary>
        /// Cancellable raise. page and the caller's cancel go into an
        /// OBDELIXOptionPageAddEventArgs, and after the handlers run cancel takes e.Cancel. With no
        /// subscribers, cancel is left as the caller set it.
        /// </summary>
        internal void DoBeforeOptionPageAdd(OBDELIXOlFolderPage page, ref bool cancel) {
            if (beforeOptionPageAdd != null) {
                try {
                    // The same args class is reused by DoNamespaceBeforeOptionPageAdd, where it
                    // holds a folder page.
                    OBDELIXOptionPageAddEventArgs e = new OBDELIXOptionPageAddEventArgs(page, cancel);
                    beforeOptionPageAdd(this, e);
                    // If two handlers disagree, the one that ran last decides, because both write
                    // the same e.Cancel.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // After an exception, cancel keeps the value the caller passed rather than
                    // anything a handler wrote before the throw.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Microsoft Outlook is starting, but after all add-in programs have been loaded.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when Microsoft Outlook is starting, but after all add-in programs have been loaded.")]
        public event System.EventHandler Startup {
            // Startup subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { startupHandler += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { startupHandler -= value; }
        }
        /// <summary>
        /// Raises Startup with empty arguments. Handlers that subscribe after this call has run get
        /// no replay; the raiser keeps no record of having fired.
        /// </summary>
        internal void DoStartup() {
            if (startupHandler != null) {
                try {
                    // Handler exceptions stop the remaining startup handlers in the chain.
                    startupHandler(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // The wrapped exception is reported instead of escaping to whatever code
                    // called DoStartup.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Microsoft Outlook begins to close.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when Microsoft Outlook begins to close.")]
        public event System.EventHandler Quit {
            // Quit subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { quitHandler += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { quitHandler -= value; }
        }
        /// <summary>
        /// Raises Quit with EventArgs.Empty. There is no cancel parameter, so handlers cannot stop
        /// the close from here.
        /// </summary>
        internal void DoQuit() {
            if (quitHandler != null) {
                try {
                    // All quit handlers run synchronously on the calling thread before this method
                    // returns.
                    quitHandler(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // Reported through AddinModule.DoError like every other raiser.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs whenever a new inspector window is opened, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspectors")]
        [Description("Occurs whenever a new inspector window is opened, either as a result of user action or through program code.")]
        public event OBDELIXOlInspector_EventHandler NewInspector {
            // NewInspector subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { newInspector += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { newInspector -= value; }
        }
        /// <summary>
        /// Forwards the inspector object and folderName as two separate handler arguments. Neither
        /// is checked, so null or empty values reach handlers unchanged.
        /// </summary>
        internal void DoNewInspector(object inspector, string folderName) {
            if (newInspector != null) {
                try {
                    // Three-argument call: the sender, the inspector and the folder name.
                    newInspector(this, inspector, folderName);
                }
                catch (Exception e) {
                    // A failing handler is reported, and the remaining NewInspector handlers are
                    // skipped.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an inspector becomes the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an inspector becomes the active window, either as a result of user action or through program code.")]
        public event OBDELIXOlInspector_EventHandler InspectorActivate {
            // InspectorActivate subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorActivate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorActivate -= value; }
        }
        /// <summary>
        /// Same argument shape as DoNewInspector. The inspector and folder name are passed through
        /// without an args object, so handlers cannot return anything to the caller.
        /// </summary>
        internal void DoInspectorActivate(object inspector, string folderName) {
            if (inspectorActivate != null) {
                try {
                    // Handlers run in the order they were added.
                    inspectorActivate(this, inspector, folderName);
                }
                catch (Exception e) {
                    // Reported the same way as in DoNewInspector.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before ObroVik adds command bars to the active inspector.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs before ObroVik adds command bars to the active inspector.")]
        public event OBDELIXOlInspector_EventHandler InspectorAddCommandBars {
            // InspectorAddCommandBars subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorAddCommandBars += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorAddCommandBars -= value; }
        }
        /// <summary>
        /// Raises InspectorAddCommandBars with the inspector and folder name. The method returns
        /// nothing and has no cancel, so handlers can only act on the inspector object itself.
        /// </summary>
        internal void DoInspectorAddCommandBars(object inspector, string folderName) {
            if (inspectorAddCommandBars != null) {
                try {
                    // Runs synchronously, so all handlers have finished before the caller
                    // continues with its own command bar work.
                    inspectorAddCommandBars(this, inspector, folderName);
                }
                catch (Exception e) {
                    // An exception in one handler does not reach the caller.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an inspector stops being the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an inspector stops being the active window, either as a result of user action or through program code.")]
        public event OBDELIXOlInspector_EventHandler InspectorDeactivate {
            // InspectorDeactivate subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorDeactivate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorDeactivate -= value; }
        }
        /// <summary>
        /// Forwards the inspector and folder name to the deactivation handlers, with the same
        /// pass-through shape as activation.
        /// </summary>
        internal void DoInspectorDeactivate(object inspector, string folderName) {
            if (inspectorDeactivate != null) {
                try {
                    // No result is read back.
                    inspectorDeactivate(this, inspector, folderName);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the inspector associated with a Microsoft Outlook item is being closed.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the inspector associated with a Microsoft Outlook item is being closed.")]
        public event OBDELIXOlInspector_EventHandler InspectorClose {
            // InspectorClose subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorClose += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorClose -= value; }
        }
        /// <summary>
        /// Handlers receive only the inspector and folderName, because the handler type has no slot
        /// for the integer parameter.
        /// </summary>
        internal void DoInspectorClose(object inspector, string folderName, int itemClass) {
            if (inspectorClose != null) {
                try {
                    // The call matches the other inspector events, so one handler method can serve
                    // NewInspector, InspectorClose and the rest.
                    inspectorClose(this, inspector, folderName);
                }
                catch (Exception e) {
                    // Failures while closing are reported instead of propagated.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs whenever a new explorer window is opened, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorers")]
        [Description("Occurs whenever a new explorer window is opened, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorer_EventHandler NewExplorer {
            // NewExplorer subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { newExplorer += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { newExplorer -= value; }
        }
        /// <summary>
        /// Passes only the explorer object. Handlers get no folder name, unlike the inspector
        /// events.
        /// </summary>
        internal void DoNewExplorer(object explorer) {
            if (newExplorer != null) {
                try {
                    // Two-argument call: the sender and the explorer.
                    newExplorer(this, explorer);
                }
                catch (Exception e) {
                    // Reported through AddinModule.DoError.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an explorer becomes the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an explorer becomes the active window, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerActivate {
            // ExplorerActivate subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerActivate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerActivate -= value; }
        }
        /// <summary>
        /// Raises ExplorerActivate with the explorer object and returns nothing.
        /// </summary>
        internal void DoExplorerActivate(object explorer) {
            if (explorerActivate != null) {
                try {
                    // Every activation handler runs before this returns, unless one of them
                    // throws.
                    explorerActivate(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before ObroVik adds command bars to the active explorer.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before ObroVik adds command bars to the active explorer.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerAddCommandBars {
            // ExplorerAddCommandBars subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerAddCommandBars += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerAddCommandBars -= value; }
        }
        /// <summary>
        /// Explorer counterpart of DoInspectorAddCommandBars. It passes just the explorer and has
        /// no cancel or result.
        /// </summary>
        internal void DoExplorerAddCommandBars(object explorer) {
            if (explorerAddCommandBars != null) {
                try {
                    // The explorer object is the only channel through which handlers can influence
                    // anything.
                    explorerAddCommandBars(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the explorer goes to a new folder, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the explorer goes to a new folder, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerFolderSwitch {
            // ExplorerFolderSwitch subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerFolderSwitch += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerFolderSwitch -= value; }
        }
        /// <summary>
        /// After-the-fact notification with the explorer only. Handlers must query it for the
        /// folder now shown.
        /// </summary>
        internal void DoExplorerFolderSwitch(object explorer) {
            if (explorerFolderSwitch != null) {
                try {
                    // Handlers run in subscription order.
                    explorerFolderSwitch(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when when an explorer is being closed.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when when an explorer is being closed.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerClose {
            // ExplorerClose subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerClose += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerClose -= value; }
        }
        /// <summary>
        /// Raises ExplorerClose with the explorer being closed. There is no cancel parameter here.
        /// </summary>
        internal void DoExplorerClose(object explorer) {
            if (explorerClose != null) {
                try {
                    // All close handlers run synchronously on the calling thread.
                    explorerClose(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before the explorer goes to a new folder, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before the explorer goes to a new folder, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorerBeforeFolderSwitch_EventHandler ExplorerBeforeFolderSwitch {
            // ExplorerBeforeFolderSwitch subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeFolderSwitch += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeFolderSwitch -= value; }
        }
        /// <summary>
        /// Cancellable raise before a folder switch. explorer, newFolder and the caller's cancel
        /// are packed into one args object, and cancel is updated from it. Example: cancel false
        /// in, a handler sets e.Cancel true, true out.
        /// </summary>
        internal void DoExplorerBeforeFolderSwitch(object explorer, object newFolder, ref bool cancel) {
            if (explorerBeforeFolderSwitch != null) {
                try {
                    // newFolder is stored in the args, so handlers can inspect the destination
                    // before deciding.
                    OBDELIXOlExplorerBeforeFolderSwitchEventArgs e = new OBDELIXOlExplorerBeforeFolderSwitchEventArgs(explorer, newFolder, cancel);
                    explorerBeforeFolderSwitch(this, e);
                    // Skipped if a handler threw, leaving the caller's original cancel.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the view in the explorer changes, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the view in the explorer changes, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerViewSwitch {
            // ExplorerViewSwitch subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerViewSwitch += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerViewSwitch -= value; }
        }
        /// <summary>
        /// Notification after the view changed. Only the explorer is passed.
        /// </summary>
        internal void DoExplorerViewSwitch(object explorer) {
            if (explorerViewSwitch != null) {
                try {
                    // Handlers run in subscription order.
                    explorerViewSwitch(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before the explorer changes to a new view, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before the explorer changes to a new view, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorerBeforeViewSwitch_EventHandler ExplorerBeforeViewSwitch {
            // ExplorerBeforeViewSwitch subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeViewSwitch += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeViewSwitch -= value; }
        }
        /// <summary>
        /// Cancellable raise before a view change. explorer, newView and cancel go into the args,
        /// and only Cancel is read back afterwards.
        /// </summary>
        internal void DoExplorerBeforeViewSwitch(object explorer, object newView, ref bool cancel) {
            if (explorerBeforeViewSwitch != null) {
                try {
                    // newView travels inside the args rather than as a separate handler argument.
                    OBDELIXOlExplorerBeforeViewSwitchEventArgs e = new OBDELIXOlExplorerBeforeViewSwitchEventArgs(explorer, newView, cancel);
                    explorerBeforeViewSwitch(this, e);
                    // Last handler to set Cancel determines the value returned to the caller.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // On failure, cancel stays as passed in.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an explorer stops being the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an explorer stops being the active window, either as a result of user action or through program code.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerDeactivate {
            // ExplorerDeactivate subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerDeactivate += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerDeactivate -= value; }
        }
        /// <summary>
        /// Raises ExplorerDeactivate with just the explorer and returns nothing.
        /// </summary>
        internal void DoExplorerDeactivate(object explorer) {
            if (explorerDeactivate != null) {
                try {
                    // Handlers run in subscription order.
                    explorerDeactivate(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically.")]
        public event OBDELIXOlExplorer_EventHandler ExplorerSelectionChange {
            // ExplorerSelectionChange subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerSelectionChange += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerSelectionChange -= value; }
        }
        /// <summary>
        /// Passes the explorer only. The new selection is not supplied, so handlers read it from
        /// the explorer object.
        /// </summary>
        internal void DoExplorerSelectionChange(object explorer) {
            if (explorerSelectionChange != null) {
                try {
                    // Runs every handler synchronously.
                    explorerSelectionChange(this, explorer);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Outlook updates the option pages collections of folders.
        /// </summary>
        [Category("Namespace")]
        [Description("Occurs when Outlook updates the option pages collections of folders.")]
        public event OBDELIXOlNamespaceOptionPages_EventHandler NamespaceOptionPagesAdd {
            // NamespaceOptionPagesAdd subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { namespaceOptionPagesAdd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { namespaceOptionPagesAdd -= value; }
        }
        /// <summary>
        /// Forwards both the pages collection and the owning folder as separate arguments, with no
        /// args wrapper and no return value.
        /// </summary>
        internal void DoNamespaceOptionPagesAdd(object pages, object folder) {
            if (namespaceOptionPagesAdd != null) {
                try {
                    // Three-argument call: the sender, the pages and the folder.
                    namespaceOptionPagesAdd(this, pages, folder);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a new option page is added to the collection of Outlook option pages.
        /// </summary>
        [Category("Namespace")]
        [Description("Occurs before a new option page is added to the collection of Outlook option pages.")]
        public event OBDELIXOlNamespaceBeforeOptionPageAdd_EventHandler NamespaceBeforeOptionPageAdd {
            // NamespaceBeforeOptionPageAdd subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { namespaceBeforeOptionPageAdd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { namespaceBeforeOptionPageAdd -= value; }
        }
        /// <summary>
        /// Cancellable raise for folder option pages. cancel is seeded into the args and copied
        /// back from e.Cancel once the handlers return.
        /// </summary>
        internal void DoNamespaceBeforeOptionPageAdd(OBDELIXOlFolderPage folderPage, object folder, ref bool cancel) {
            if (namespaceBeforeOptionPageAdd != null) {
                try {
                    OBDELIXOptionPageAddEventArgs e = new OBDELIXOptionPageAddEventArgs(folderPage, cancel);
                    // The folder is passed as its own handler argument and is not stored in the
                    // args. Only the page and cancel flag live in OBDELIXOptionPageAddEventArgs, and
                    // only Cancel is read back.
                    namespaceBeforeOptionPageAdd(this, folder, e);
                    // An exception in the handlers skips this line, so cancel keeps the caller's
                    // value.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Outlook updates its command bars.
        /// </summary>
        [Category("Command Bars")]
        [Description("Occurs when Outlook updates its command bars.")]
        public event System.EventHandler CommandBarsUpdate {
            // CommandBarsUpdate subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { commandBarsUpdateHandler += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { commandBarsUpdateHandler -= value; }
        }
        /// <summary>
        /// Raises CommandBarsUpdate with EventArgs.Empty. Handlers get no indication of which bars
        /// changed.
        /// </summary>
        internal void DoCommandBarsUpdate() {
            if (commandBarsUpdateHandler != null) {
                try {
                    // All handlers run before the method returns.
                    commandBarsUpdateHandler(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the AdvancedSearch method has completed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when the AdvancedSearch method has completed.")]
        public event OBDELIXHostActiveObject_EventHandler AdvancedSearchComplete {
            // AdvancedSearchComplete subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { advancedSearchComplete += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { advancedSearchComplete -= value; }
        }
        /// <summary>
        /// Passes the finished search object straight through; null is forwarded as null.
        /// </summary>
        internal void DoAdvancedSearchComplete(object searchObj) {
            if (advancedSearchComplete != null) {
                try {
                    // Two-argument call: the sender and the search object.
                    advancedSearchComplete(this, searchObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when a specified Search object's Stop method has been executed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when a specified Search object's Stop method has been executed.")]
        public event OBDELIXHostActiveObject_EventHandler AdvancedSearchStopped {
            // AdvancedSearchStopped subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { advancedSearchStopped += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { advancedSearchStopped -= value; }
        }
        /// <summary>
        /// Same shape as DoAdvancedSearchComplete, with the same handler type, so one handler can
        /// observe both completion and stopping.
        /// </summary>
        internal void DoAdvancedSearchStopped(object searchObj) {
            if (advancedSearchStopped != null) {
                try {
                    // Handlers run in subscription order.
                    advancedSearchStopped(this, searchObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs after the user has logged onto the system.
        /// </summary>
        [Category("Application")]
        [Description("Occurs after the user has logged onto the system.")]
        public event System.EventHandler MAPILogonComplete {
            // Subscription for the MAPILogonComplete event under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mAPILogonComplete += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mAPILogonComplete -= value; }
        }
        /// <summary>
        /// Raises the logon-complete event with no payload and nothing returned.
        /// </summary>
        internal void DoMAPILogonComplete() {
            if (mAPILogonComplete != null) {
                try {
                    // Uses the shared EventArgs.Empty instance.
                    mAPILogonComplete(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an Explorer is maximized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an Explorer is maximized by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeMaximize {
            // ExplorerBeforeMaximize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeMaximize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeMaximize -= value; }
        }
        /// <summary>
        /// Raises ExplorerBeforeMaximize. OBDELIXHostActionEventArgs carries only the cancel flag,
        /// seeded from the caller and copied back.
        /// </summary>
        internal void DoExplorerBeforeMaximize(ref bool cancel) {
            // Skips the args allocation entirely when nobody has subscribed, leaving cancel
            // untouched.
            if (explorerBeforeMaximize != null) {
                try {
                    // A new args object per raise, so the Cancel value from a previous maximize
                    // never carries over.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeMaximize(this, e);
                    // Copy-back happens only if every handler returned normally.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the active Explorer is minimized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the active Explorer is minimized by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeMinimize {
            // ExplorerBeforeMinimize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeMinimize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeMinimize -= value; }
        }
        /// <summary>
        /// Cancellable raise holding only Cancel. It uses the same pattern as
        /// DoExplorerBeforeMaximize: seed from the caller, run the handlers, copy e.Cancel back.
        /// </summary>
        internal void DoExplorerBeforeMinimize(ref bool cancel) {
            if (explorerBeforeMinimize != null) {
                try {
                    // Seeded with the caller's cancel value.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeMinimize(this, e);
                    // Example: cancel false in; first handler sets true, second sets false; false
                    // comes back.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed; cancel keeps its original value.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the Explorer is moved by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the Explorer is moved by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeMove {
            // ExplorerBeforeMove subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeMove += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeMove -= value; }
        }
        /// <summary>
        /// Cancellable move notification. Handlers learn nothing about the target position; they
        /// can only set Cancel.
        /// </summary>
        internal void DoExplorerBeforeMove(ref bool cancel) {
            if (explorerBeforeMove != null) {
                try {
                    // Args hold only the cancel flag.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeMove(this, e);
                    // The value written here is the only result of the raise.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the user sizes the current Explorer. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the user sizes the current Explorer. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeSize {
            // ExplorerBeforeSize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeSize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeSize -= value; }
        }
        /// <summary>
        /// Cancellable size notification with the same cancel-only args as the other window events.
        /// </summary>
        internal void DoExplorerBeforeSize(ref bool cancel) {
            if (explorerBeforeSize != null) {
                try {
                    // Seeded from the caller.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeSize(this, e);
                    // Copied back after all handlers finish.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an item is copied. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an item is copied. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeItemCopy {
            // ExplorerBeforeItemCopy subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeItemCopy += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeItemCopy -= value; }
        }
        /// <summary>
        /// Cancellable copy notification. No item or folder is passed, so handlers decide without
        /// context from these arguments.
        /// </summary>
        internal void DoExplorerBeforeItemCopy(ref bool cancel) {
            if (explorerBeforeItemCopy != null) {
                try {
                    // Cancel-only args.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeItemCopy(this, e);
                    // Returned to the caller through the ref parameter.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an item is cut from a folder. This method can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an item is cut from a folder. This method can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler ExplorerBeforeItemCut {
            // ExplorerBeforeItemCut subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeItemCut += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeItemCut -= value; }
        }
        /// <summary>
        /// Cancellable cut notification, shaped the same as DoExplorerBeforeItemCopy.
        /// </summary>
        internal void DoExplorerBeforeItemCut(ref bool cancel) {
            if (explorerBeforeItemCut != null) {
                try {
                    // Cancel-only args seeded from the caller.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    explorerBeforeItemCut(this, e);
                    // Last write to e.Cancel wins.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when a Microsoft Outlook item is pasted. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when a Microsoft Outlook item is pasted. This event can be cancelled after it has started.")]
        public event OBDELIXOlExplorerBeforeItemPaste_EventHandler ExplorerBeforeItemPaste {
            // ExplorerBeforeItemPaste subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { explorerBeforeItemPaste += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { explorerBeforeItemPaste -= value; }
        }
        /// <summary>
        /// Cancellable paste notification. clipboardContent and the target folder travel inside the
        /// args with cancel, and only Cancel is copied back.
        /// </summary>
        internal void DoExplorerBeforeItemPaste(object clipboardContent, object folder, ref bool cancel) {
            if (explorerBeforeItemPaste != null) {
                try {
                    // Both objects are handed to the args constructor; a null clipboardContent or
                    // folder is passed along as given.
                    OBDELIXOlExplorerBeforeItemPasteEventArgs e = new OBDELIXOlExplorerBeforeItemPasteEventArgs(clipboardContent, folder, cancel);
                    explorerBeforeItemPaste(this, e);
                    // Cancel is the only value read back from the args.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an Inspector is maximized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an Inspector is maximized by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler InspectorBeforeMaximize {
            // InspectorBeforeMaximize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorBeforeMaximize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorBeforeMaximize -= value; }
        }
        /// <summary>
        /// Inspector counterpart of DoExplorerBeforeMaximize. It uses the same cancel-only args and
        /// the same copy-back rule.
        /// </summary>
        internal void DoInspectorBeforeMaximize(ref bool cancel) {
            if (inspectorBeforeMaximize != null) {
                try {
                    // Seeded from the caller.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    inspectorBeforeMaximize(this, e);
                    // Reached only when no handler threw.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the active Inspector is minimized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the active Inspector is minimized by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler InspectorBeforeMinimize {
            // InspectorBeforeMinimize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorBeforeMinimize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorBeforeMinimize -= value; }
        }
        /// <summary>
        /// Cancellable minimize notification for an inspector, using the cancel-only args.
        /// </summary>
        internal void DoInspectorBeforeMinimize(ref bool cancel) {
            if (inspectorBeforeMinimize != null) {
                try {
                    // New args on each call.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    inspectorBeforeMinimize(this, e);
                    // Written back through the ref parameter.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the Inspector is moved by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the Inspector is moved by the user. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler InspectorBeforeMove {
            // InspectorBeforeMove subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorBeforeMove += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorBeforeMove -= value; }
        }
        /// <summary>
        /// Cancellable move notification for an inspector.
        /// </summary>
        internal void DoInspectorBeforeMove(ref bool cancel) {
            if (inspectorBeforeMove != null) {
                try {
                    // Seeded from the caller.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    inspectorBeforeMove(this, e);
                    // Copied back after the handlers run.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the user sizes the current Inspector. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the user sizes the current Inspector. This event can be cancelled after it has started.")]
        public event OBDELIXHostAction_EventHandler InspectorBeforeSize {
            // InspectorBeforeSize subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { inspectorBeforeSize += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { inspectorBeforeSize -= value; }
        }
        /// <summary>
        /// Cancellable size notification for an inspector, the last of the cancel-only window
        /// events.
        /// </summary>
        internal void DoInspectorBeforeSize(ref bool cancel) {
            if (inspectorBeforeSize != null) {
                try {
                    // Seeded from the caller.
                    OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
                    inspectorBeforeSize(this, e);
                    // Copied back after the handlers run.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when one or more new items are received in the Inbox.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when one or more new items are received in the Inbox.")]
        public event OBDELIXOlNewMailEx_EventHandler NewMailEx {
            // NewMailEx subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { newMailEx += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { newMailEx -= value; }
        }
        /// <summary>
        /// Passes entryIDCollection through as one string without splitting or validating it.
        /// Handlers receive null or empty exactly as given.
        /// </summary>
        internal void DoNewMailEx(string entryIDCollection) {
            if (newMailEx != null) {
                try {
                    // Two-argument call: the sender and the string.
                    newMailEx(this, entryIDCollection);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before the Reminder dialog box is displayed.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs before the Reminder dialog box is displayed.")]
        public event OBDELIXOlBeforeReminderShow_EventHandler BeforeReminderShow {
            // BeforeReminderShow subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { beforeReminderShow += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { beforeReminderShow -= value; }
        }
        /// <summary>
        /// Cancellable raise. After the handlers run, cancel receives e.Cancel; with no
        /// subscribers, or when a handler throws, cancel keeps the caller's value.
        /// </summary>
        internal void DoBeforeReminderShow(ref bool cancel) {
            if (beforeReminderShow != null) {
                try {
                    // Built with the parameterless constructor, so the args hold no reminder data
                    // for the handlers.
                    OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs();
                    beforeReminderShow(this, e);
                    // The final e.Cancel after all handlers becomes the result.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs after a reminder is added.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs after a reminder is added.")]
        public event OBDELIXOlReminder_EventHandler ReminderAdd {
            // ReminderAdd subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { reminderAdd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { reminderAdd -= value; }
        }
        /// <summary>
        /// Forwards the new reminder object unchanged.
        /// </summary>
        internal void DoReminderAdd(object reminderObj) {
            if (reminderAdd != null) {
                try {
                    // Runs every handler in order.
                    reminderAdd(this, reminderObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs after a reminder has been modified.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs after a reminder has been modified.")]
        public event OBDELIXOlReminder_EventHandler ReminderChange {
            // ReminderChange subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { reminderChange += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { reminderChange -= value; }
        }
        /// <summary>
        /// Forwards the modified reminder object; no details of what changed are supplied.
        /// </summary>
        internal void DoReminderChange(object reminderObj) {
            if (reminderChange != null) {
                try {
                    // Handlers run synchronously.
                    reminderChange(this, reminderObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before the reminder is executed.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs before the reminder is executed.")]
        public event OBDELIXOlReminder_EventHandler ReminderFire {
            // ReminderFire subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { reminderFire += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { reminderFire -= value; }
        }
        /// <summary>
        /// Forwards the reminder about to fire. There is no cancel, so handlers cannot suppress it
        /// through this call.
        /// </summary>
        internal void DoReminderFire(object reminderObj) {
            if (reminderFire != null) {
                try {
                    // Handlers run synchronously.
                    reminderFire(this, reminderObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when a Reminder object has been removed from the collection.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs when a Reminder object has been removed from the collection.")]
        public event System.EventHandler ReminderRemove {
            // ReminderRemove subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { reminderRemove += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { reminderRemove -= value; }
        }
        /// <summary>
        /// Raises ReminderRemove with EventArgs.Empty. Unlike its neighbours, no reminder object
        /// reaches the handlers.
        /// </summary>
        internal void DoReminderRemove() {
            if (reminderRemove != null) {
                try {
                    // Shared empty args instance.
                    reminderRemove(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when a reminder is dismissed using the Snooze button.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs when a reminder is dismissed using the Snooze button.")]
        public event OBDELIXOlReminder_EventHandler Snooze {
            // Snooze subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { snooze += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { snooze -= value; }
        }
        /// <summary>
        /// Forwards the snoozed reminder object to handlers.
        /// </summary>
        internal void DoSnooze(object reminderObj) {
            if (snooze != null) {
                try {
                    // Handlers run in subscription order.
                    snooze(this, reminderObj);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a collection of attachments (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a collection of attachments (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler AttachmentContextMenuDisplay {
            // AttachmentContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { attachmentContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { attachmentContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Passes the menu's commandBar and the attachment selection as two separate arguments.
        /// Handlers change the menu through the commandBar object itself, since nothing is
        /// returned.
        /// </summary>
        internal void DoAttachmentContextMenuDisplay(object commandBar, object attachmentSelection) {
            if (attachmentContextMenuDisplay != null) {
                try {
                    // All handlers see the same commandBar, so controls added by one are present
                    // when the next runs.
                    attachmentContextMenuDisplay(this, commandBar, attachmentSelection);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a folder (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a folder (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler FolderContextMenuDisplay {
            // FolderContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { folderContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { folderContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Same shape as the attachment variant, with the folder as the second object.
        /// </summary>
        internal void DoFolderContextMenuDisplay(object commandBar, object folder) {
            if (folderContextMenuDisplay != null) {
                try {
                    // Handlers run in subscription order.
                    folderContextMenuDisplay(this, commandBar, folder);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a store (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a store (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler StoreContextMenuDisplay {
            // StoreContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { storeContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { storeContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Same shape, with the store as the second object.
        /// </summary>
        internal void DoStoreContextMenuDisplay(object commandBar, object store) {
            if (storeContextMenuDisplay != null) {
                try {
                    // Handlers run in subscription order.
                    storeContextMenuDisplay(this, commandBar, store);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a shortcut (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a shortcut (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler ShortcutContextMenuDisplay {
            // ShortcutContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { shortcutContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { shortcutContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Same shape, with the shortcut as the second object.
        /// </summary>
        internal void DoShortcutContextMenuDisplay(object commandBar, object shortcut) {
            if (shortcutContextMenuDisplay != null) {
                try {
                    // Handlers run in subscription order.
                    shortcutContextMenuDisplay(this, commandBar, shortcut);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a view (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a view (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler ViewContextMenuDisplay {
            // ViewContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { viewContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { viewContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Same shape, with the view as the second object.
        /// </summary>
        internal void DoViewContextMenuDisplay(object commandBar, object view) {
            if (viewContextMenuDisplay != null) {
                try {
                    // Handlers run in subscription order.
                    viewContextMenuDisplay(this, commandBar, view);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before a context menu is displayed for a collection of Outlook items (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a context menu is displayed for a collection of Outlook items (Outlook 2007).")]
        public event OBDELIXOlContextMenu_EventHandler ItemContextMenuDisplay {
            // ItemContextMenuDisplay subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { itemContextMenuDisplay += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { itemContextMenuDisplay -= value; }
        }
        /// <summary>
        /// Same shape, with the item selection as the second object.
        /// </summary>
        internal void DoItemContextMenuDisplay(object commandBar, object selection) {
            if (itemContextMenuDisplay != null) {
                try {
                    // Handlers run in subscription order.
                    itemContextMenuDisplay(this, commandBar, selection);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs after a context menu is closed (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs after a context menu is closed (Outlook 2007).")]
        public event OBDELIXOlContextMenuClose_EventHandler ContextMenuClose {
            // ContextMenuClose subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { contextMenuClose += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { contextMenuClose -= value; }
        }
        /// <summary>
        /// Raises ContextMenuClose. The menu kind arrives as a typed OBDELIXOlContextMenu value, unlike
        /// the untyped objects of the display events.
        /// </summary>
        internal void DoContextMenuClose(OBDELIXOlContextMenu contextMenu) {
            // Nothing is done when no handler is attached.
            if (contextMenuClose != null) {
                try {
                    // Passes the enum value straight through.
                    contextMenuClose(this, contextMenu);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when an Outlook item is loaded into memory (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs when an Outlook item is loaded into memory (Outlook 2007).")]
        public event OBDELIXOlItem_EventHandler ItemLoad {
            // ItemLoad subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { itemLoad += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { itemLoad -= value; }
        }
        /// <summary>
        /// Forwards the loaded item object unchanged, through the same handler type as the Reminder
        /// event.
        /// </summary>
        internal void DoItemLoad(object item) {
            if (itemLoad != null) {
                try {
                    // Handlers run synchronously.
                    itemLoad(this, item);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs before the Sharing dialog box is displayed for a selected Folder object (Outlook 2007).
        /// </summary>
        [Category("Application")]
        [Description("Occurs before the Sharing dialog box is displayed for a selected Folder object (Outlook 2007).")]
        public event OBDELIXOlBeforeFolderSharingDialog_EventHandler BeforeFolderSharingDialog {
            // BeforeFolderSharingDialog subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { beforeFolderSharingDialog += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { beforeFolderSharingDialog -= value; }
        }
        /// <summary>
        /// Cancellable raise. folderToShare and the caller's cancel go into the args, and cancel is
        /// updated from e.Cancel when the handlers return normally.
        /// </summary>
        internal void DoBeforeFolderSharingDialog(object folderToShare, ref bool cancel) {
            if (beforeFolderSharingDialog != null) {
                try {
                    // The folder is stored in the args, so handlers can inspect it before
                    // deciding.
                    OBDELIXOlBeforeFolderSharingDialogEventArgs e = new OBDELIXOlBeforeFolderSharingDialogEventArgs(folderToShare, cancel);
                    beforeFolderSharingDialog(this, e);
                    // Last handler to set Cancel decides.
                    cancel = e.Cancel;
                }
                catch (Exception e) {
                    // On failure, cancel keeps the caller's value.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when the active form page changes, either programmatically or by user action, on an Inspector object (Outlook 2007).
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the active form page changes, either programmatically or by user action, on an Inspector object (Outlook 2007).")]
        public event OBDELIXOlPageChange_EventHandler PageChange {
            // PageChange subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { pageChange += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { pageChange -= value; }
        }
        /// <summary>
        /// The page name is both input and output. Example: the caller passes "A", a handler sets
        /// e.ActivePageName to "B", and the caller's variable becomes "B". With no subscribers it
        /// stays "A".
        /// </summary>
        internal void DoPageChange(ref string activePageName) {
            if (pageChange != null) {
                try {
                    // Seeds the args with the current page name.
                    OBDELIXOlPageChangeEventArgs e = new OBDELIXOlPageChangeEventArgs(activePageName);
                    pageChange(this, e);
                    // Whatever e.ActivePageName holds after the last handler is written back. This
                    // is skipped if any handler threw.
                    activePageName = e.ActivePageName;
                }
                catch (Exception e) {
                    // Reported and swallowed; activePageName is left unchanged.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
            
        }

        /// <summary>
        /// Occurs after Outlook has finished accessing the auto-discovery service of an Exchange server and has the related information available in NameSpace.AutoDiscoverXml (Outlook 2007).
        /// </summary>
        [Category("Namespace")]
        [Description("Occurs after Outlook has finished accessing the auto-discovery service of an Exchange server and has the related information available in NameSpace.AutoDiscoverXml (Outlook 2007).")]
        public event System.EventHandler AutoDiscoverComplete {
            // AutoDiscoverComplete subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { autoDiscoverComplete += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { autoDiscoverComplete -= value; }
        }
        /// <summary>
        /// Raises AutoDiscoverComplete with no payload; handlers must fetch any data themselves.
        /// </summary>
        internal void DoAutoDiscoverComplete() {
            if (autoDiscoverComplete != null) {
                try {
                    // Shared empty args instance.
                    autoDiscoverComplete(this, EventArgs.Empty);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Obtains appropriate storage for a form region based on the specified information.
        /// </summary>
        [Category("Form Regions")]
        [Description("Obtains appropriate storage for a form region based on the specified information.")]
        public event OBDELIXOlGetFormRegionStorage_EventHandler OnGetFormRegionStorage {
            // OnGetFormRegionStorage subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getFormRegionStorage += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getFormRegionStorage -= value; }
        }
        /// <summary>
        /// Returns the storage object the handlers place in e.Region. All five inputs are packed
        /// into one args object. The result is null in two cases: no subscriber, or a handler
        /// throws.
        /// </summary>
        internal object DoGetFormRegionStorage(string formRegionName, object item, int lcid, OBDELIXOlFormRegionMode formRegionMode, OBDELIXOlFormRegionSize formRegionSize) {
            if (getFormRegionStorage != null) {
                try {
                    // Every input is packed into the args; handlers read them there, not as
                    // separate arguments.
                    OBDELIXOlGetFormRegionStorageEventArgs e = new OBDELIXOlGetFormRegionStorageEventArgs(formRegionName, item, lcid, formRegionMode, formRegionSize);
                    getFormRegionStorage(this, e);
                    // If several handlers set Region, only the last value is returned.
                    return e.Region;
                }
                catch (Exception e) {
                    // After reporting, control falls through to the null return below.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
            
            // Reached when nobody subscribed or a handler failed.
            return null;
        }

        /// <summary>
        /// Allows an add-in to update the user interface of a form region before it is displayed.
        /// </summary>
        [Category("Form Regions")]
        [Description("Allows an add-in to update the user interface of a form region before it is displayed.")]
        public event OBDELIXOlBeforeFormRegionShow_EventHandler OnBeforeFormRegionShow {
            // OnBeforeFormRegionShow subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { beforeFormRegionShow += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { beforeFormRegionShow -= value; }
        }
        /// <summary>
        /// Passes the form region object straight to the handlers, which adjust it in place;
        /// nothing is returned.
        /// </summary>
        internal void DoBeforeFormRegionShow(object formRegion) {
            if (beforeFormRegionShow != null) {
                try {
                    // Handlers run in subscription order.
                    beforeFormRegionShow(this, formRegion);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Obtains the XML manifest for a form region.
        /// </summary>
        [Category("Form Regions")]
        [Description("Obtains the XML manifest for a form region.")]
        public event OBDELIXOlGetFormRegionManifest_EventHandler OnGetFormRegionManifest {
            // OnGetFormRegionManifest subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getFormRegionManifest += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getFormRegionManifest -= value; }
        }
        /// <summary>
        /// Returns e.Manifest as set by the handlers for the given formRegionName and lcid. It
        /// returns null when none is subscribed or one throws.
        /// </summary>
        internal object DoGetFormRegionManifest(string formRegionName, int lcid) {
            if (getFormRegionManifest != null) {
                try {
                    // Name and locale id are the only inputs carried in the args.
                    OBDELIXOlGetFormRegionManifestEventArgs e = new OBDELIXOlGetFormRegionManifestEventArgs(formRegionName, lcid);
                    getFormRegionManifest(this, e);
                    // The last handler's assignment to Manifest is what the caller receives.
                    return e.Manifest;
                }
                catch (Exception e) {
                    // Falls through to the null return after reporting.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }

            // Null also results when handlers ran but none assigned Manifest, if the args leave it
            // null by default.
            return null;
        }

        /// <summary>
        /// Obtains an icon image that will be displayed for a particular type of icon for the form region.
        /// </summary>
        [Category("Form Regions")]
        [Description("Obtains an icon image that will be displayed for a particular type of icon for the form region.")]
        public event OBDELIXOlGetFormRegionIcon_EventHandler OnGetFormRegionIcon {
            // OnGetFormRegionIcon subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { getFormRegionIcon += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { getFormRegionIcon -= value; }
        }
        /// <summary>
        /// Returns e.IconObj for the requested icon kind. It follows the same null rules as the
        /// other form-region lookups.
        /// </summary>
        internal object DoGetFormRegionIcon(string formRegionName, int lcid, OBDELIXOlFormRegionIcon icon) {
            if (getFormRegionIcon != null) {
                try {
                    // The icon kind is passed in alongside the name and locale, so one handler can
                    // answer every kind.
                    OBDELIXOlGetFormRegionIconEventArgs e = new OBDELIXOlGetFormRegionIconEventArgs(formRegionName, lcid, icon);
                    getFormRegionIcon(this, e);
                    // The last assignment to IconObj wins.
                    return e.IconObj;
                }
                catch (Exception e) {
                    // Falls through to the null return after reporting.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }

            // Null when no subscriber exists or a handler failed.
            return null;
        }

        /// <summary>
        /// Occurs when Microsoft Outlook encounters an error while synchronizing a user’s folders using the specified Send\Receive group.
        /// </summary>
        [Category("Sync Objects")]
        [Description("Occurs when Microsoft Outlook encounters an error while synchronizing a user’s folders using the specified Send\\Receive group.")]
        public event OBDELIXOlSyncObjectError_EventHandler SyncError {
            // SyncError subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { syncError += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { syncError -= value; }
        }
        /// <summary>
        /// Forwards the sync object, error code and description as separate arguments without
        /// interpreting the code.
        /// </summary>
        internal void DoSyncError(object syncObject, int code, string description) {
            if (syncError != null) {
                try {
                    // Four-argument call: the sender, the sync object, the code and the
                    // description.
                    syncError(this, syncObject, code, description);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs periodically while Microsoft Outlook is synchronizing a user’s folders using the specified Send\Receive group.
        /// </summary>
        [Category("Sync Objects")]
        [Description("Occurs periodically while Microsoft Outlook is synchronizing a user’s folders using the specified Send\\Receive group.")]
        public event OBDELIXOlSyncObjectProgress_EventHandler SyncProgress {
            // SyncProgress subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { syncProgress += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { syncProgress -= value; }
        }
        /// <summary>
        /// Forwards state, description, value and max unchanged. No relation between value and max
        /// is checked here.
        /// </summary>
        internal void DoSyncProgress(object syncObject, OBDELIXOlSyncState state, string description, int value, int max) {
            if (syncProgress != null) {
                try {
                    // Six-argument call; the order must match the
                    // OBDELIXOlSyncObjectProgress_EventHandler signature.
                    syncProgress(this, syncObject, state, description, value, max);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }
        
        /// <summary>
        /// Occurs immediately after Microsoft Outlook finishes synchronizing a user’s folders using the specified Send\Receive group.
        /// </summary>
        [Category("Sync Objects")]
        [Description("Occurs immediately after Microsoft Outlook finishes synchronizing a user’s folders using the specified Send\\Receive group.")]
        public event OBDELIXOlSyncObjectEnd_EventHandler SyncEnd {
            // SyncEnd subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { syncEnd += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { syncEnd -= value; }
        }
        /// <summary>
        /// Forwards the finished sync object.
        /// </summary>
        internal void DoSyncEnd(object syncObject) {
            if (syncEnd != null) {
                try {
                    // Handlers run synchronously.
                    syncEnd(this, syncObject);
                }
                catch (Exception e) {
                    // Reported and swallowed.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }

        /// <summary>
        /// Occurs when Microsoft Outlook begins synchronizing a user’s folders using the specified Send\Receive group.
        /// </summary>
        [Category("Sync Objects")]
        [Description("Occurs when Microsoft Outlook begins synchronizing a user’s folders using the specified Send\\Receive group.")]
        public event OBDELIXOlSyncObjectStart_EventHandler SyncStart {
            // SyncStart subscription under the instance lock.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { syncStart += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { syncStart -= value; }
        }
        /// <summary>
        /// Forwards the sync object that is starting.
        /// </summary>
        internal void DoSyncStart(object syncObject) {
            if (syncStart != null) {
                try {
                    // Handlers run in subscription order.
                    syncStart(this, syncObject);
                }
                catch (Exception e) {
                    // Reported and swallowed, like every raiser in this class.
                    AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
                }
            }
        }
    }
}
