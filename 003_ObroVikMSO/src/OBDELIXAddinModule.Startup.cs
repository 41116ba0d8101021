/*
 * Runs the add-in module's startup and shutdown inside an Office host and creates its custom task
 * panes. OnStartupComplete first reads or seeds the per-user start mode in the registry. It then
 * raises AddinInitialize to managed handlers and extension sinks, and runs either host-specific
 * setup or Install. Next it raises AddinStartupComplete and connects the event sink helper that
 * fits the host type and version, replaying events for windows or documents that were already
 * open. OnBeginShutdown records the disconnect mode, raises AddinBeginShutdown and, for Publisher,
 * clears InPublisherPresent for unconnected persistent command bars and controls.
 * AddCustomTaskPanes creates one pane instance per parent window and sets LockUpdates around the
 * create and show handlers.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Configuration.Install;
using Microsoft.Win32;
using ObroVik.MSO;

#region restricted by compiler
    #pragma warning disable 0169,0618,0649,1591,8600,8602
#endregion

namespace ObroVik.MSO
{
    public partial class OBDELIXAddinModule : System.ComponentModel.Component,
        Extensibility.IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints {
        void Extensibility.IDTExtensibility2.OnStartupComplete(ref System.Array custom) {
            // The counter lets only the first call do any work: that call raises it to 1 and runs
            // the sequence, and every later call sees a value above 1 and returns at once.
            ++this.startupCompleteCounter;
            if (1 < this.startupCompleteCounter) return;
            try {
                // Opened without write access. The key path comes from the host type and ProgID.
                // If the key exists, the stored start mode is parsed. If not, the key is created
                // and seeded with the values written below.
                using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(this.applicationType, this.progID), false)) {
                    if (key.CurrentKey != null) {
                        // A missing value reads as an empty string. If no listed name matches the
                        // stored text, the loop ends and startMode keeps its current value.
                        string sStartMode = (string) key.CurrentKey.GetValue("OBDELIXStartMode", "");
                        for (int i = 0; i < Consts.obdelixStartModeNames.Length; i++) {
                            // A non-negative result counts as a match, and the first name in list
                            // order that matches wins.
                            int k = Globals.IndexOfOBDELIXString(sStartMode, Consts.obdelixStartModeNames[i]);
                            if (k >= 0) {
                                // This maps the matched name index to the enum field at the same
                                // position, so obdelixStartModeNames must list its entries in the same
                                // order as the public static fields of OBDELIXStartMode.
                                this.startMode = (OBDELIXStartMode) this.startMode.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField)[i].GetValue(this.startMode);
                                break;
                            }
                        }
                    } else {
                        // There is no key yet, so it is created and filled with the friendly name,
                        // description, command-line flag, load behavior and the first-start mode
                        // name.
                        key.CreateKey(GetRegKey(this.applicationType, this.progID));
                        if (key.CurrentKey != null) {
                            // Falls back to the runtime type name when AddinName is empty.
                            key.CurrentKey.SetValue("FriendlyName", (this.AddinName != String.Empty) ? this.AddinName : base.GetType().Name);
                            key.CurrentKey.SetValue("Description", this.Description);
                            key.CurrentKey.SetValue("CommandLineSafe", 0);
                            key.CurrentKey.SetValue("LoadBehavior", (int) this.LoadBehavior);
                            // Stores the name found at the index IndexOfStartUp gives for
                            // smFirstStart. The registry block near the end of this method
                            // overwrites it with the normal name once startMode is smNormal.
                            key.CurrentKey.SetValue("OBDELIXStartMode", Consts.obdelixStartModeNames[this.IndexOfStartUp(OBDELIXStartMode.smFirstStart)]);
                        }
                    }
                }
            }
            catch (Exception ex) { this.DoError(this, ex); }

            this.CommandBarsObj = this.GetAppCommandBars();
            // The caption is unique for each load: the add-in name, an underscore and a new GUID
            // in braces format, such as "MyAddin_{...}". The hidden messaging window created next
            // uses it as its name.
            this.nativeCaption = this.AddinName + "_" + Guid.NewGuid().ToString("B");
            this.nativeWindow = new InternalMessaging(this.nativeCaption, this);
            // Only a host version string that starts with "12." registers the broadcast message
            // and reads the Office theme. For any other version, msoColorScheme is not set here.
            if (Globals.IndexOfOBDELIXString(this.hostVersion, "12.") == 0) {
                this.WM_MSO_BROADCASTCHANGE =
                    Win32.RegisterWindowMessage("WM_MSO_BROADCASTCHANGE");
                // Blue stays the result when the Common key is missing, or when Theme is absent
                // (read as 0) or holds a value outside 1 to 3.
                this.msoColorScheme = OfficeColorScheme.Blue;
                using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Office\\12.0\\Common", false)) {
                    if (key.CurrentKey != null) {
                        int theme = (int) key.CurrentKey.GetValue("Theme", 0);
                        switch (theme) {
                            case 1:
                                // Blue = 1
                                this.msoColorScheme = OfficeColorScheme.Blue;
                                break;
                            case 2:
                                // Silver = 2
                                this.msoColorScheme = OfficeColorScheme.Silver;
                                break;
                            case 3:
                                // Black = 3
                                this.msoColorScheme = OfficeColorScheme.Black;
                                break;
                        }
                    }
                }
            }
            // AddinInitialize handlers run before Install and before any host events are
            // connected. An exception from a handler is reported and startup carries on.
            if (this.addinInitializeHandler != null) {
                try { this.addinInitializeHandler(this, EventArgs.Empty); }
                catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
            }
            try {
                // FindSink returns null when there is no connection point for the extensions ID.
                // If a sink throws, the loop stops and the remaining sinks get no call. The error
                // is wrapped with the ID in "D" format (hyphenated, no braces) and reported.
                ConnectionPoint cp =
                    this.FindSink(Consts.OBDELIXExtensionsID);
                if (cp != null) {
                    // Each extension sink gets AddinInitialize at the same point as the managed
                    // AddinInitialize event.
                    foreach (OBDELIXExtensionsSinkClass sink in cp) {
                        sink.DoEvent("AddinInitialize", new object[]{this, EventArgs.Empty});
                    }
                }
            }
            catch (Exception ex) {
                this.DoError(this, OBDELIXExtensionsException.Wrap(ex, Consts.OBDELIXExtensionsID.ToString("D")));
            }
            // Access and MapPoint skip Install. Access starts its polling timer with the
            // current-object state reset, and MapPoint only wires up the first
            // OBDELIXMapPointAppEvents component it finds.
            if (this.applicationType == OBDELIXOfficeHostApp.ohaAccess) {
                this.currentObjectName = String.Empty;
                this.currentObjectType = OBDELIXAcObjectType.obdelixAcDefault;
                this.currentObjectState = OBDELIXAcObjectState.acObjStateDefault;
                this.timerLocked = false;
                this.acsTimer.Enabled = true;
            } else if (this.applicationType == OBDELIXOfficeHostApp.ohaMapPoint) {
                // Registering the component in evtByName under its ClassName makes it available to
                // the evtByName lookup done when the MapPoint sink helper connects further down.
                for (int i = 0; i < this.obdelixComponents.Components.Count; i++) {
                    IComponent component = this.obdelixComponents.Components[i];
                    if (component is OBDELIXMapPointAppEvents) {
                        ((OBDELIXMapPointAppEvents) component).AddinModule = this;
                        this.evtByName[((OBDELIXMapPointAppEvents) component).ClassName] = component;
                        break;
                    }
                }
            } else this.Install();

            // AddinStartupComplete fires after Install or the host-specific setup but before the
            // host application events are connected below, so no application event sink is
            // attached yet when these handlers run.
            if (this.addinStartupCompleteHandler != null) {
                try { this.addinStartupCompleteHandler(this, EventArgs.Empty); }
                catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
            }
            try {
                ConnectionPoint cp =
                    this.FindSink(Consts.OBDELIXExtensionsID);
                if (cp != null) {
                    foreach (OBDELIXExtensionsSinkClass sink in cp) {
                        sink.DoEvent("AddinStartupComplete", new object[]{this, EventArgs.Empty});
                    }
                }
            }
            catch (Exception ex) {
                this.DoError(this, OBDELIXExtensionsException.Wrap(ex, Consts.OBDELIXExtensionsID.ToString("D")));
            }
            // Opened with write access this time. Once startMode is smNormal, the stored mode is
            // set to the normal name. For any other mode, the value written on first start is left
            // unchanged.
            try {
                using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(this.applicationType, this.progID), true)) {
                    if (key.CurrentKey != null && this.startMode == OBDELIXStartMode.smNormal) {
                        key.CurrentKey.SetValue("OBDELIXStartMode", Consts.obdelixStartModeNames[this.IndexOfStartUp(OBDELIXStartMode.smNormal)]);
                    }
                }
            }
            catch (Exception ex) { this.DoError(this, ex); }
            // Each host gets the sink helper variant for its version prefix. ConnectTo also
            // receives the component that evtByName holds under that host's events key.
            switch (this.applicationType) {
                case OBDELIXOfficeHostApp.ohaOutlook:
                    object outlookOther = evtByName["Microsoft Outlook Events"];
                    // Outlook 11 and 12 share the newest helper, 10 has its own, and any other
                    // version string falls through to the base helper.
                    if (Globals.IndexOfOBDELIXString(this.hostVersion, "11.") == 0 ||
                        Globals.IndexOfOBDELIXString(this.hostVersion, "12.") == 0) {
                        this.outlookEvents = new OlApplicationEvents_11_SinkHelper(this, this.hostVersion);
                    }
                    else if (Globals.IndexOfOBDELIXString(this.hostVersion, "10.") == 0) {
                        this.outlookEvents = new OlApplicationEvents_10_SinkHelper(this, this.hostVersion);
                    }
                    else {
                        this.outlookEvents = new OlApplicationEvents_SinkHelper(this, this.hostVersion);
                    }
                    this.outlookEvents.ConnectTo(this.applicationObject, outlookOther);
                    this.nameSpaceEvents = new OlNameSpaceEvents_SinkHelper(this);
                    this.nameSpaceEvents.ConnectTo(this.applicationObject, outlookOther);
                    this.explorersEvents = new OlExplorersEvents_SinkHelper(this);
                    // The replay depends on ConnectTo's result. Only when the explorers sink has
                    // connected is an explorer that is already open passed to DoNewExplorer, so
                    // handlers see it as if it had just opened.
                    if (this.explorersEvents.ConnectTo(this.applicationObject, outlookOther)) {
                        object explorer = null;
                        // A late-bound property read. Any failure, or no active explorer, leaves
                        // explorer null and skips the replay.
                        try { explorer = this.applicationObject.GetType().InvokeMember("ActiveExplorer", BindingFlags.GetProperty, null, this.applicationObject, null); }
                        catch {}
                        if (explorer != null) {
                            this.explorersEvents.DoNewExplorer(null, explorer);
                        }
                    }
                    this.inspectorsEvents = new OlInspectorsEvents_SinkHelper(this);
                    // Inspectors follow the same rule: the active inspector is replayed through
                    // DoNewInspector only when the sink connected and the read returned an object.
                    if (this.inspectorsEvents.ConnectTo(this.applicationObject, outlookOther)) {
                        object inspector = null;
                        try { inspector = this.applicationObject.GetType().InvokeMember("ActiveInspector", BindingFlags.GetProperty, null, this.applicationObject, null); }
                        catch {}
                        if (inspector != null) {
                            this.inspectorsEvents.DoNewInspector(null, inspector);
                        }
                    }
                    break;
                case OBDELIXOfficeHostApp.ohaWord:
                    // Word 11 and 12 use the Events4 helper, 10 uses Events3, and every other
                    // version uses Events2.
                    if (Globals.IndexOfOBDELIXString(this.hostVersion, "11.") == 0 ||
                        Globals.IndexOfOBDELIXString(this.hostVersion, "12.") == 0) {
                        this.wordEvents = new WordApplicationEvents4_SinkHelper(this);
                    }
                    else if (Globals.IndexOfOBDELIXString(this.hostVersion, "10.") == 0) {
                        this.wordEvents = new WordApplicationEvents3_SinkHelper(this);
                    }
                    else this.wordEvents = new WordApplicationEvents2_SinkHelper(this);
                    this.wordEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft Word Events"]);
                    object documents = null;
                    {
                        object words = null;
                        try {
                            if (Globals.IndexOfOBDELIXString(this.hostVersion, "12.") == 0) {
                                // Only a "12." host reads ShowWindowsInTaskbar. The same prefix
                                // also decides below whether a window activation is replayed.
                                this.showWindowsInTaskbar =
                                    Convert.ToBoolean(this.applicationObject.GetType().InvokeMember("ShowWindowsInTaskbar",
                                    BindingFlags.GetProperty, null, this.applicationObject, null));
                            }
                            documents = this.applicationObject.GetType().InvokeMember("Documents",
                                BindingFlags.GetProperty, null, this.applicationObject, null);
                            int documentsCount = Convert.ToInt32(documents.GetType().InvokeMember("Count", BindingFlags.GetProperty,
                                null, documents, null));
                            // Nothing is replayed when no document is open. Otherwise the active
                            // document is fed to the sink as if its events had just occurred.
                            if (documentsCount > 0) {
                                object document = this.applicationObject.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty,
                                    null, this.applicationObject, null);
                                words = document.GetType().InvokeMember("Words", BindingFlags.GetProperty, null, document, null);
                                int wordsCount = Convert.ToInt32(words.GetType().InvokeMember("Count", BindingFlags.GetProperty,
                                    null, words, null));
                                // The word count picks the replayed event: a Words.Count of 2 or
                                // more gives DoDocumentOpen, and a count of 1 (or 0) gives
                                // DoNewDocument.
                                if (wordsCount > 1) this.wordEvents.DoDocumentOpen(document);
                                else this.wordEvents.DoNewDocument(document);

                                if (Globals.IndexOfOBDELIXString(this.hostVersion, "12.") == 0) {
                                    object window = this.applicationObject.GetType().InvokeMember("ActiveWindow",
                                        BindingFlags.GetProperty, null, this.applicationObject, null);
                                    this.wordEvents.DoWindowActivate(document, window);
                                }
                            }
                        }
                        finally {
                            // The finally block releases the COM references taken here even when a
                            // late-bound call throws. The exception itself is not caught in this
                            // method and leaves OnStartupComplete.
                            if (words != null) Globals.ReleaseComObject(words);
                            if (documents != null) Globals.ReleaseComObject(documents);
                        }
                    }
                    break;
                case OBDELIXOfficeHostApp.ohaExcel:
                    this.excelEvents = new ExcelApplicationEvents_SinkHelper(this);
                    // Task panes are added only when the Excel sink connected and a task pane
                    // factory exists. The null parent makes CreateCTP receive Type.Missing.
                    if (this.excelEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft Excel Events"])) {
                        if (this.CTPFactory != null) this.AddCustomTaskPanes(null, String.Empty);
                    }

                    object workbooks = null;
                    try {
                        workbooks = this.applicationObject.GetType().InvokeMember("Workbooks", BindingFlags.GetProperty,
                            null, this.applicationObject, null);
                        int workbooksCount = Convert.ToInt32(workbooks.GetType().InvokeMember("Count", BindingFlags.GetProperty,
                            null, workbooks, null));
                        if (workbooksCount > 0) {
                            object window = null;
                            object book = null;
                            try {
                                book = this.applicationObject.GetType().InvokeMember("ActiveWorkbook",
                                    BindingFlags.GetProperty, null, this.applicationObject, null);
                                window = this.applicationObject.GetType().InvokeMember("ActiveWindow",
                                    BindingFlags.GetProperty, null, this.applicationObject, null);
                                // Replays the creation and then the activation of the active
                                // workbook and its window, so handlers get a sequence for a
                                // workbook that was already open at startup. A null workbook skips
                                // all three calls.
                                if (book != null) {
                                    this.excelEvents.DoNewWorkbook(book);
                                    this.excelEvents.DoWorkbookActivate(book);
                                    this.excelEvents.DoWindowActivate(book, window);
                                }
                            }
                            finally {
                                // Window and workbook are released first, and the outer finally
                                // then releases the Workbooks collection.
                                if (window != null) Globals.ReleaseComObject(window);
                                if (book != null) Globals.ReleaseComObject(book);
                            }
                        }
                    }
                    finally {
                        if (workbooks != null) Globals.ReleaseComObject(workbooks);
                    }
                    break;
                case OBDELIXOfficeHostApp.ohaProject:
                    // Project versions starting with "9." use the first helper, and every other
                    // version uses the second.
                    if (Globals.IndexOfOBDELIXString(this.hostVersion, "9.") == 0) {
                        this.projectEvents = new ProjectApplicationEvents_SinkHelper(this);
                    } else {
                        this.projectEvents = new ProjectApplicationEvents2_SinkHelper(this);
                    }
                    this.projectEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft Project Events"]);
                    break;
                case OBDELIXOfficeHostApp.ohaPowerPoint:
                    this.pptEvents = new PowerPointApplicationEvents_SinkHelper(this);
                    if (this.pptEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft PowerPoint Events"])) {
                        // For PowerPoint, panes are not added inline. When the sink has connected
                        // and a factory exists, message 1424 is sent through SendMessage instead.
                        if (this.CTPFactory != null) this.SendMessage(1424, IntPtr.Zero, IntPtr.Zero);
                    }
                    break;
                case OBDELIXOfficeHostApp.ohaVisio:
                    this.visioEvents = new VisioApplicationEvents_SinkHelper(this);
                    this.visioEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft Visio Events"]);
                    break;
                case OBDELIXOfficeHostApp.ohaMapPoint:
                    this.mpEvents = new MapPointApplicationEvents_SinkHelper(this);
                    this.mpEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft MapPoint Events"]);
                    break;
                case OBDELIXOfficeHostApp.ohaPublisher:
                    this.publisherEvents = new PublisherApplicationEvents_SinkHelper(this);
                    this.publisherEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft Publisher Events"]);
                    break;
                case OBDELIXOfficeHostApp.ohaFrontPage:
                    this.fpEvents = new FrontPageApplicationEvents_SinkHelper(this);
                    this.fpEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft FrontPage Events"]);
                    break;
                case OBDELIXOfficeHostApp.ohaAccess:
                    // Access connects no application sink here and only adds task panes when a
                    // factory exists.
                    if (this.CTPFactory != null) this.AddCustomTaskPanes(null, String.Empty);
                    break;
                case OBDELIXOfficeHostApp.ohaInfoPath:
                    this.ipEvents = new InfoPathApplicationEvents_SinkHelper(this);
                    this.ipEvents.ConnectTo(this.applicationObject, this.evtByName["Microsoft InfoPath Events"]);
                    break;
            }
            // When shortcut handling is on, a keyboard hook (WH_KEYBOARD, type 2) is installed for
            // the current thread only. The delegates are kept in fields so the garbage collector
            // does not free them while native code holds the callback.
            if (this.handleShortcuts) {
                lock (this) {
                    this.keyboardProc = new Win32.KeyboardHookProc(this.GetMsgProc);
                    this.sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);
                    this.hostWndHook = Win32.SetWindowsHookEx(2 /*WH_KEYBOARD*/, this.keyboardProc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
                }
            }
        }

        void Extensibility.IDTExtensibility2.OnBeginShutdown(ref System.Array custom) {
            // Only the first element of custom is checked. An enum value becomes the disconnect
            // mode, and any other type leaves disconnectMode unchanged.
            if (custom != null && custom.Length > 0) {
                object arg1 = custom.GetValue(0);
                if (arg1.GetType().IsEnum) this.disconnectMode = (OBDELIXDisconnectMode) arg1;
            }
            // Shutdown notifies managed handlers first and extension sinks second, the same order
            // startup uses.
            if (this.addinBeginShutdownHandler != null) {
                try { this.addinBeginShutdownHandler(this, EventArgs.Empty); }
                catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
            }
            try {
                ConnectionPoint cp =
                    this.FindSink(Consts.OBDELIXExtensionsID);
                if (cp != null) {
                    foreach (OBDELIXExtensionsSinkClass sink in cp) {
                        sink.DoEvent("AddinBeginShutdown", new object[]{this, EventArgs.Empty});
                    }
                }
            }
            catch (Exception ex) {
                this.DoError(this, OBDELIXExtensionsException.Wrap(ex, Consts.OBDELIXExtensionsID.ToString("D")));
            }
            if (this.applicationType == OBDELIXOfficeHostApp.ohaMapPoint) {
                try {
                    // MapPoint gets a late-bound RemoveCommands call with this module as its
                    // argument. A failure is reported, and shutdown continues.
                    this.applicationObject.GetType().InvokeMember("RemoveCommands", BindingFlags.InvokeMethod, null, this.applicationObject, new object[]{this});
                }
                catch (Exception error) { this.DoError(this, error); }
            } else if (this.applicationType == OBDELIXOfficeHostApp.ohaPublisher) {
                // Publisher: InPublisherPresent is reset to zero for persistent command bars and controls that are not connected
                for (int i = 0; i < this.CommandBarsCount; i++) {
                    // Only persistent bars are visited. Temporary bars and their controls are
                    // skipped entirely.
                    if (!this.CommandBars(i).Temporary) {
                        for (int k = 0; k < this.CommandBars(i).Controls.Count; k++) {
                            try {
                                // A control's key is the add-in key plus "\Controls\" plus the
                                // control tag. If the key is missing, the control is left
                                // untouched. An error on one control is reported, and the loop
                                // moves on to the next control.
                                using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(
                                    this.applicationType, this.progID) + "\\Controls\\" +
                                    this.CommandBars(i).Controls[k]._ControlTag, true)) {
                                    if (key.CurrentKey != null) {
                                        // Non-temporary popups are walked recursively, so controls
                                        // nested at any depth are handled too.
                                        if (this.CommandBars(i).Controls[k] is OBDELIXCommandBarPopup && !this.CommandBars(i).Controls[k].Temporary) {
                                            this.SetPublisherPresentKeyInPopup(this.CommandBars(i).Controls[k] as OBDELIXCommandBarPopup);
                                        }
                                        if (!this.CommandBars(i).Controls[k].IsConnected && !this.CommandBars(i).Controls[k].Temporary) {
                                            key.CurrentKey.SetValue("InPublisherPresent", 0);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { this.DoError(this, ex);}
                        }
                        // After its controls, the bar's own key under "\CommandBars\" plus the bar
                        // tag is cleared, but only when the bar is not connected.
                        try {
                            using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(
                                this.applicationType, this.progID) + "\\CommandBars\\" +
                                this.CommandBars(i).CommandBarTag, true)) {
                                if (key.CurrentKey != null && !this.CommandBars(i).IsConnected) {
                                    key.CurrentKey.SetValue("InPublisherPresent", 0);
                                }
                            }
                        }
                        catch (Exception ex) { this.DoError(this, ex); }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the control rule to every control of a popup. It recurses into a nested popup
        /// only when that popup's own registry key exists, and each control's errors are reported
        /// separately.
        /// </summary>
        private void SetPublisherPresentKeyInPopup(OBDELIXCommandBarPopup popup) {
            for (int i = 0; i < popup.Controls.Count; i++) {
                try {
                    using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(
                        this.applicationType, this.progID) + "\\Controls\\" +
                        popup.Controls[i]._ControlTag, true)) {
                        if (key.CurrentKey != null) {
                            if (popup.Controls[i] is OBDELIXCommandBarPopup) {
                                this.SetPublisherPresentKeyInPopup(popup.Controls[i] as OBDELIXCommandBarPopup);
                            }
                            if (!popup.Controls[i].IsConnected && !popup.Controls[i].Temporary) {
                                key.CurrentKey.SetValue("InPublisherPresent", 0);
                            }
                        }
                    }
                }
                catch (Exception ex) { this.DoError(this, ex); }
            }
        }
        /// <summary>
        /// Returns ctpFactory. Callers in this file skip pane creation when it is null.
        /// </summary>
        [Browsable(false)]
        internal ICTPFactory CTPFactory { get {return this.ctpFactory;} }
        /// <summary>
        /// Updates on the pane are locked while handlers run. The finally block unlocks them even
        /// when there are no handlers, and a sender that is not an OBDELIXTaskPane throws a
        /// NullReferenceException there.
        /// </summary>
        internal void DoDisposeContentControl(object sender, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance) {
            try {
                if (this.taskPaneBeforeDestroyHandler != null) {
                    (sender as OBDELIXTaskPane).AsCTP.LockUpdates = true;
                    try { this.taskPaneBeforeDestroyHandler(sender, instance, instance.Control); }
                    catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
                }
            }
            finally {(sender as OBDELIXTaskPane).AsCTP.LockUpdates = false;}
        }
        /// <summary>
        /// Creates or refreshes every matching task pane for parent, which is either a host window
        /// or null for the application level. For Outlook, parent's IUnknown is first queried for
        /// two interface IDs. Support for the first sets isOlExplorer, and support for the second
        /// sets isOlInspector.
        /// </summary>
        internal void AddCustomTaskPanes(object parent, string outlookFolderName) {
            string title;
            bool isOlExplorer = false;
            bool isOlInspector = false;
            Guid iid;
            IntPtr ptr;
            IntPtr pUnk = IntPtr.Zero;
            if (this.HostType == OBDELIXOfficeHostApp.ohaOutlook) {
                iid = Guid.Empty;
                ptr = IntPtr.Zero;
                pUnk = IntPtr.Zero;
                try {
                    // GetIUnknownForObject adds a reference, which the outer finally block
                    // releases.
                    pUnk = Marshal.GetIUnknownForObject(parent);
                    try {
                        try {
                            iid = new Guid("00063003-0000-0000-C000-000000000046");
                            // An unsupported interface leaves ptr zero, so the flag stays false. A
                            // supported one is released right away because only the answer is
                            // needed.
                            Marshal.QueryInterface(pUnk, ref iid, out ptr);
                            if (ptr != IntPtr.Zero) isOlExplorer = true;
                        }
                        catch {}
                    }
                    finally {
                        if (ptr != IntPtr.Zero) Marshal.Release(ptr);
                    }
                    // The inspector check runs only when parent is not an explorer, so at most one
                    // flag ends up true.
                    if (!isOlExplorer) {
                        ptr = IntPtr.Zero;
                        try {
                            try {
                                iid = new Guid("00063005-0000-0000-C000-000000000046");
                                Marshal.QueryInterface(pUnk, ref iid, out ptr);
                                if (ptr != IntPtr.Zero) isOlInspector = true;
                            }
                            catch {}
                        }
                        finally {
                            if (ptr != IntPtr.Zero) Marshal.Release(ptr);
                        }
                    }

                }
                finally {
                    if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
                }
            }
            foreach (OBDELIXTaskPane pane in this.TaskPanes) {
                // SupportedApps is a flag set, and a pane is skipped unless it contains the
                // current host's flag. For example, a pane set to Excel and Word is skipped in
                // Outlook.
                if ((pane.SupportedApps & this.applicationType) != this.applicationType) continue;
                title = pane.Title;
                if (title == String.Empty) title = "My Custom Pane";
                // Panes with an empty ControlProgID are never created or updated.
                if (pane.ControlProgID != String.Empty) {
                    pane.AsCTP.AddinModule = this;
                    try {
                        // Only these six hosts create panes. The continue in the default case
                        // moves on to the next pane.
                        switch(this.HostType) {
                            case OBDELIXOfficeHostApp.ohaExcel:
                            case OBDELIXOfficeHostApp.ohaWord:
                            case OBDELIXOfficeHostApp.ohaOutlook:
                            case OBDELIXOfficeHostApp.ohaPowerPoint:
                            case OBDELIXOfficeHostApp.ohaAccess:
                            case OBDELIXOfficeHostApp.ohaInfoPath:
                                break;
                            default:
                                continue;
                        }
                        if (this.HostType == OBDELIXOfficeHostApp.ohaWord) {
                            // Word instances whose window has closed are dropped before the pane
                            // is checked, so IsTaskPaneAdded sees only live windows.
                            this.FixUnusedPaneWord(pane);
                        } else if (this.HostType == OBDELIXOfficeHostApp.ohaInfoPath) {
                            this.FixUnusedPaneInfoPath(pane);
                        } else if (this.HostType == OBDELIXOfficeHostApp.ohaOutlook && !this.IsTaskPaneAllowed(pane, isOlExplorer, isOlInspector)) {
                            continue;
                        }
                        // A pane already added for this parent is only updated. For a new one, the
                        // before-create handler can stop creation by setting Cancel.
                        if (!pane.IsTaskPaneAdded(parent)) {
                            OBDELIXTaskPaneCreateEventArgs evtTPCreate =
                                new OBDELIXTaskPaneCreateEventArgs(false, parent);
                            if (this.taskPaneBeforeCreateHandler != null) {
                                try {
                                    pane.AsCTP.LockUpdates = true;
                                    this.taskPaneBeforeCreateHandler(pane, evtTPCreate);
                                }
                                catch(Exception ex) { this.DoError(this, OBDELIXExternalException.Wrap(ex)); }
                                finally {(pane as OBDELIXTaskPane).AsCTP.LockUpdates = false;}
                            }
                            if (evtTPCreate.Cancel) continue;
                            // CreateCTP receives Type.Missing when parent is null. Connect links
                            // the new native pane to this pane object and returns the instance,
                            // and a null result skips all later handlers.
                            OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance =
                                pane.Connect(ctpFactory.CreateCTP(pane.ControlProgID,
                                title, (parent == null) ? Type.Missing : parent), (parent == null) ? Type.Missing : parent);
                            if (instance != null) {
                                if (this.taskPaneAfterCreateHandler != null) {
                                    try {
                                        pane.AsCTP.LockUpdates = true;
                                        this.taskPaneAfterCreateHandler(pane, instance, instance.Control);
                                    }
                                    catch(Exception ex) { this.DoError(this, OBDELIXExternalException.Wrap(ex)); }
                                    finally {(pane as OBDELIXTaskPane).AsCTP.LockUpdates = false;}
                                }
                                // The before-show handler sets the initial visibility: Cancel set
                                // to true hides the new instance. If the handler throws, the
                                // visibility assignment is skipped and the error is reported.
                                if (this.taskPaneBeforeShowHandler != null) {
                                    try {
                                        pane.AsCTP.LockUpdates = true;
                                        OBDELIXTaskPaneShowEventArgs evtTPShow =
                                            new OBDELIXTaskPaneShowEventArgs(false, instance);
                                        this.taskPaneBeforeShowHandler(pane, evtTPShow);
                                        (instance as OBDELIXTaskPane.IADXCustomTaskPaneInstanceAdapter).Visibility = !evtTPShow.Cancel;
                                    }
                                    catch(Exception ex) { this.DoError(this, OBDELIXExternalException.Wrap(ex)); }
                                    finally {(pane as OBDELIXTaskPane).AsCTP.LockUpdates = false;}
                                }
                                // Update runs first, and the instance is then read again from the
                                // pane's indexer, so the after-show check uses the state after
                                // Update. AfterShow fires only when that instance is visible.
                                pane.Update(parent);
                                instance = pane[parent];
                                if (instance != null) {
                                    if ((instance.Visible) && (this.taskPaneAfterShowHandler != null)) {
                                        try { this.taskPaneAfterShowHandler(pane, instance); }
                                        catch(Exception ex) { this.DoError(this, OBDELIXExternalException.Wrap(ex)); }
                                    }
                                }
                            }
                        } else pane.Update(parent);
                    }
                    catch (Exception error) { this.DoError(this, error); }
                }
            }
        }
        /// <summary>
        /// Only one window kind is tested: the explorer flag when isExplorer is true, otherwise the
        /// inspector flag. With neither flag set, the pane is rejected.
        /// </summary>
        private bool IsTaskPaneAllowed(OBDELIXTaskPane p, bool isExplorer, bool isInspector) {
            if (isExplorer) {
                if ((p.OutlookWindows & ADXCTPOutlookWindow.olExplorers) == ADXCTPOutlookWindow.olExplorers) return true;
            }
            else if (isInspector) {
                if ((p.OutlookWindows & ADXCTPOutlookWindow.olInspectors) == ADXCTPOutlookWindow.olInspectors) return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes pane instances whose key matches no open Word window, and does so only for a
        /// connected pane. For example, with two windows and keys A and B where only A matches, B
        /// is deleted. Any failure ends the scan silently, and the remaining instances are kept.
        /// </summary>
        private void FixUnusedPaneWord(OBDELIXTaskPane pane) {
            object windows = null;
            object[] argsW = new object[1];
            try {
                if (pane.IsConnected) {
                    windows = this.HostApplication.GetType().InvokeMember("Windows", BindingFlags.GetProperty, null, this.HostApplication, null);
                    int windowsCount = Convert.ToInt32(windows.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, windows, null));
                    foreach (int key in pane.AsCTP.InstancesList) {
                        bool found = false;
                        IntPtr pUnk = IntPtr.Zero;
                        // Word's Windows collection is indexed from 1 to Count.
                        for (int i = 1; i <= windowsCount; i++) {
                            object windItem = null;
                            try {
                                argsW[0] = i;
                                windItem = windows.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, windows, argsW);
                                pUnk = Marshal.GetIUnknownForObject(windItem);
                                // An instance key is compared with the window's IUnknown pointer
                                // value. The loop stops at the first match.
                                if (pUnk.ToInt32() == key) {
                                    found = true;
                                    break;
                                }
                            }
                            finally {
                                // Each window's IUnknown reference and COM object are released on
                                // every pass, whether or not it matched.
                                if (pUnk != IntPtr.Zero) Marshal.Release(pUnk);
                                if (windItem != null) Globals.ReleaseComObject(windItem);
                            }
                        }
                        if (!found) pane.DeleteByKey(key);
                    }
                }
            }
            catch { }
            finally {if (windows != null) Globals.ReleaseComObject(windows);}
        }
    }
}
