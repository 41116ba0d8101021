/*
 * Receives COM events from the Word and Outlook host applications, their command bars and the
 * Outlook reminders collection, and passes each one on to the add-in's handler object. The command
 * bar, reminder and Outlook sinks share one shape. ConnectTo finds the host's connection point by
 * interface ID and calls Advise, storing the returned cookie. IsConnected reports whether that
 * cookie is positive, and RemoveConnection calls Unadvise and resets the fields so the sink can
 * connect again. Event methods forward to the handler only when one was kept at connect time, then
 * hand the COM arguments they received to Globals.ReleaseComObject. The Outlook sinks share a base
 * class that also owns a reminders sink and adds option pages and context menu controls for the
 * module.
 */
using System.ComponentModel;
using Extensibility;
using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ObroVik.MSO
{
    #region OBDELIXAddinModule
    public partial class OBDELIXAddinModule
    {
        #region event sink: Word
        public partial class WordApplicationEvents3_SinkHelper : WordApplicationEvents_BaseLogic, ObroVik.MSO.IWordApplicationEvents3
        {
            /// <summary>
            /// Forwards the double-click to the handler. The cancel flag is passed by reference, so
            /// a value the handler writes into it goes back to the caller. The selection is handed
            /// to Globals.ReleaseComObject after the handler returns, whether or not a handler
            /// exists, so a handler must not keep it for later use.
            /// </summary>
            void IWordApplicationEvents3.WindowBeforeDoubleClick(object sel, ref bool cancel)
            {
                // events comes from WordApplicationEvents_BaseLogic; when it is null no handler
                // was kept, and the method only hands the argument to ReleaseComObject.
                if (events != null)
                {
                    events.DoWindowBeforeDoubleClick(sel, ref cancel);
                }
                Globals.ReleaseComObject(sel);
            }

            /// <summary>
            /// Same shape as the double-click: the handler may set cancel, and the selection is
            /// released once it returns.
            /// </summary>
            void IWordApplicationEvents3.WindowBeforeRightClick(object sel, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoWindowBeforeRightClick(sel, ref cancel);
                }
                Globals.ReleaseComObject(sel);
            }

            /// <summary>
            /// Each COM argument gets its own release call, the document first and then the window,
            /// both after the handler has run.
            /// </summary>
            void IWordApplicationEvents3.WindowDeactivate(object doc, object wn)
            {
                if (events != null)
                {
                    events.DoWindowDeactivate(doc, wn);
                }
                Globals.ReleaseComObject(doc);
                Globals.ReleaseComObject(wn);
            }

            /// <summary>
            /// Only the selection is passed, and it is released after forwarding.
            /// </summary>
            void IWordApplicationEvents3.WindowSelectionChange(object sel)
            {
                if (events != null)
                {
                    events.DoWindowSelectionChange(sel);
                }
                Globals.ReleaseComObject(sel);
            }

            /// <summary>
            /// Forwards the document and releases it; nothing flows back to the caller.
            /// </summary>
            void IWordApplicationEvents3.EPostagePropertyDialog(object document)
            {
                if (events != null)
                {
                    events.DoEPostagePropertyDialog(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents3.EPostageInsert(object document)
            {
                if (events != null)
                {
                    events.DoEPostageInsert(document);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// Two COM objects arrive here, the source document and the merge result, and both are
            /// released after forwarding.
            /// </summary>
            void IWordApplicationEvents3.MailMergeAfterMerge(object document, object documentResult)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterMerge(document, documentResult);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(documentResult);
            }

            void IWordApplicationEvents3.MailMergeAfterRecordMerge(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterRecordMerge(document);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// The record range arrives as plain values and is passed through unchanged; only
            /// cancel can flow back to the caller.
            /// </summary>
            void IWordApplicationEvents3.MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoMailMergeBeforeMerge(document, startRecord, endRecord, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents3.MailMergeBeforeRecordMerge(object document, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoMailMergeBeforeRecordMerge(document, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents3.MailMergeDataSourceLoad(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceLoad(document);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// The handled flag is by reference, so the handler's value returns to the caller.
            /// </summary>
            void IWordApplicationEvents3.MailMergeDataSourceValidate(object document, ref bool handled)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceValidate(document, ref handled);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents3.MailMergeWizardSendToCustom(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardSendToCustom(document);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// fromState, toState and handled are all by reference, so values the handler writes
            /// into any of them are passed back to the caller; the document is still released
            /// afterwards.
            /// </summary>
            void IWordApplicationEvents3.MailMergeWizardStateChange(object document, ref int fromState, ref int toState, ref bool handled)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardStateChange(document, ref fromState, ref toState, ref handled);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// Document and window are released after forwarding, in that order.
            /// </summary>
            void IWordApplicationEvents3.WindowSize(object document, object window)
            {
                if (events != null)
                {
                    events.DoWindowSize(document, window);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// ClassInterfaceType.None generates no class interface, so COM reaches this object only
        /// through the interfaces it implements.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class WordApplicationEvents4_SinkHelper : WordApplicationEvents_BaseLogic, IWordApplicationEvents4
        {
            #region constructor
            /// <summary>
            /// All connection state lives in WordApplicationEvents_BaseLogic; the constructor only
            /// passes the owner on.
            /// </summary>
            public WordApplicationEvents4_SinkHelper(OBDELIXAddinModule owner)
                : base(owner)
            {
            }

            /// <summary>
            /// The finalizer ends in the base class Dispose.
            /// </summary>
            ~WordApplicationEvents4_SinkHelper()
            {
                Dispose();
            }
            #endregion

            /// <summary>
            /// Supplies the interface ID that WordApplicationEvents_BaseLogic asks for through this
            /// override.
            /// </summary>
            protected override string GetGUID()
            {
                return "00020A01-0000-0000-C000-000000000046";
            }

            /// <summary>
            /// Document close, change, open, new document, window activate and sync go to methods
            /// of WordApplicationEvents_BaseLogic rather than straight to the handler, and this
            /// class hands none of their arguments to ReleaseComObject itself.
            /// </summary>
            void IWordApplicationEvents4.DocumentBeforeClose(object doc, ref bool cancel)
            {
                DoDocumentBeforeClose(doc, ref cancel);
            }

            void IWordApplicationEvents4.DocumentBeforePrint(object doc, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoDocumentBeforePrint(doc, ref cancel);
                }
                Globals.ReleaseComObject(doc);
            }

            void IWordApplicationEvents4.DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoDocumentBeforeSave(doc, ref saveAsUI, ref cancel);
                }
                Globals.ReleaseComObject(doc);
            }

            void IWordApplicationEvents4.DocumentChange()
            {
                DoDocumentChange();
            }

            void IWordApplicationEvents4.DocumentOpen(object doc)
            {
                DoDocumentOpen(doc);
            }

            void IWordApplicationEvents4.NewDocument(object doc)
            {
                DoNewDocument(doc);
            }

            /// <summary>
            /// Quit also goes through the base class.
            /// </summary>
            void IWordApplicationEvents4.Quit()
            {
                DoQuit();
            }

            /// <summary>
            /// Startup carries no COM argument, so there is nothing to release.
            /// </summary>
            void IWordApplicationEvents4.Startup()
            {
                if (events != null)
                {
                    events.DoStartup();
                }
            }

            void IWordApplicationEvents4.WindowActivate(object doc, object wn)
            {
                DoWindowActivate(doc, wn);
            }

            /// <summary>
            /// From here through WindowSize the methods repeat those of
            /// WordApplicationEvents3_SinkHelper one for one, each forwarding to the handler and
            /// then releasing its COM arguments.
            /// </summary>
            void IWordApplicationEvents4.WindowBeforeDoubleClick(object sel, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoWindowBeforeDoubleClick(sel, ref cancel);
                }
                Globals.ReleaseComObject(sel);
            }

            void IWordApplicationEvents4.WindowBeforeRightClick(object sel, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoWindowBeforeRightClick(sel, ref cancel);
                }
                Globals.ReleaseComObject(sel);
            }

            void IWordApplicationEvents4.WindowDeactivate(object doc, object wn)
            {
                if (events != null)
                {
                    events.DoWindowDeactivate(doc, wn);
                }
                Globals.ReleaseComObject(doc);
                Globals.ReleaseComObject(wn);
            }

            void IWordApplicationEvents4.WindowSelectionChange(object sel)
            {
                if (events != null)
                {
                    events.DoWindowSelectionChange(sel);
                }
                Globals.ReleaseComObject(sel);
            }

            void IWordApplicationEvents4.EPostagePropertyDialog(object document)
            {
                if (events != null)
                {
                    events.DoEPostagePropertyDialog(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.EPostageInsert(object document)
            {
                if (events != null)
                {
                    events.DoEPostageInsert(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeAfterMerge(object document, object documentResult)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterMerge(document, documentResult);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(documentResult);
            }

            void IWordApplicationEvents4.MailMergeAfterRecordMerge(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterRecordMerge(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoMailMergeBeforeMerge(document, startRecord, endRecord, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeBeforeRecordMerge(object document, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoMailMergeBeforeRecordMerge(document, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeDataSourceLoad(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceLoad(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeDataSourceValidate(object document, ref bool handled)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceValidate(document, ref handled);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeWizardSendToCustom(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardSendToCustom(document);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.MailMergeWizardStateChange(object document, ref int fromState, ref int toState, ref bool handled)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardStateChange(document, ref fromState, ref toState, ref handled);
                }
                Globals.ReleaseComObject(document);
            }

            void IWordApplicationEvents4.WindowSize(object document, object window)
            {
                if (events != null)
                {
                    events.DoWindowSize(document, window);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }

            /// <summary>
            /// Three COM objects arrive here and all three are released after forwarding; reason is
            /// by reference, so the handler's value returns to the caller.
            /// </summary>
            void IWordApplicationEvents4.XMLSelectionChange(object selection, object oldXMLNode, object newXMLNode, ref long reason)
            {
                if (events != null)
                {
                    events.DoXMLSelectionChange(selection, oldXMLNode, newXMLNode, ref reason);
                }
                Globals.ReleaseComObject(selection);
                Globals.ReleaseComObject(oldXMLNode);
                Globals.ReleaseComObject(newXMLNode);
            }

            /// <summary>
            /// The XML node is released once the handler returns.
            /// </summary>
            void IWordApplicationEvents4.XMLValidationError(object xmlNode)
            {
                if (events != null)
                {
                    events.DoXMLValidationError(xmlNode);
                }
                Globals.ReleaseComObject(xmlNode);
            }

            /// <summary>
            /// Sync events are passed to the base class with the sync type unchanged.
            /// </summary>
            void IWordApplicationEvents4.DocumentSync(object document, OBDELIXSyncEventType syncEventType)
            {
                DoDocumentSync(document, syncEventType);
            }

            /// <summary>
            /// The address offsets, size and printer strings are plain values passed straight
            /// through; only the document is released, and only fCancel flows back.
            /// </summary>
            void IWordApplicationEvents4.EPostageInsertEx(object document, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, ref bool fCancel)
            {
                if (events != null)
                {
                    events.DoEPostageInsertEx(document, cpDeliveryAddrStart, cpDeliveryAddrEnd, cpReturnAddrStart, cpReturnAddrEnd, xaWidth, yaHeight, bstrPrinterName, bstrPaperFeed, fPrint, ref fCancel);
                }
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// Same handling as MailMergeDataSourceValidate, through the handler's second validate
            /// method.
            /// </summary>
            void IWordApplicationEvents4.MailMergeDataSourceValidate2(object doc, ref bool handled)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceValidate2(doc, ref handled);
                }
                Globals.ReleaseComObject(doc);
            }
        }
        #endregion

        #region event sink: CommandBars
        /// <summary>
        /// Listens to the command bars collection. On each update it reattaches the module's
        /// Outlook context menus for matching Outlook hosts, then tells the handler.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class CommandBarsEvents_SinkHelper : ICommandBarsEvents, IDisposable
        {
            #region Member Variables
            /// <summary>
            /// Set by FindConnectionPoint during ConnectTo and cleared by RemoveConnection.
            /// </summary>
            private UCOMIConnectionPoint m_oConnectionPoint;
            /// <summary>
            /// Cookie returned by Advise; 0 means not connected, and ConnectTo refuses to run again
            /// while it is non-zero.
            /// </summary>
            private int m_Cookie;
            /// <summary>
            /// Module whose host type, host version, command bar list and built-in control list
            /// OnUpdate reads.
            /// </summary>
            private OBDELIXAddinModule module;
            /// <summary>
            /// Guards Dispose so its release step runs once.
            /// </summary>
            private bool disposed = false;

            /// <summary>
            /// Handler that receives DoCommandBarsUpdate. It stays null when ConnectTo was given a
            /// handler of another type; OnUpdate then still does its menu work but forwards
            /// nothing.
            /// </summary>
            private OBDELIXOutlookAppEvents events = null;
            #endregion

            #region constructor
            /// <summary>
            /// Starts unconnected: no connection point and a zero cookie.
            /// </summary>
            public CommandBarsEvents_SinkHelper(OBDELIXAddinModule module)
            {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.module = module;
            }

            /// <summary>
            /// The finalizer runs the same Dispose as an explicit call.
            /// </summary>
            ~CommandBarsEvents_SinkHelper()
            {
                Dispose();
            }
            #endregion

            #region ConnectionPoint SinkHelper implementation
            /// <summary>
            /// The disposed flag makes second and later calls do nothing but SuppressFinalize.
            /// Dispose does not call Unadvise; RemoveConnection is the step that detaches the sink,
            /// so it belongs before Dispose.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (m_oConnectionPoint != null)
                    {
                        Globals.ReleaseComObject(m_oConnectionPoint);
                    }
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Returns whether or not we have a connection
            /// </summary>
            public bool IsConnected
            {
                // A cookie counts as connected only when it is positive.
                get { return m_Cookie > 0; }
            }

            /// <summary>
            /// Connects to the ConnectionPoint
            /// </summary>
            /// <param name="commandBars">CommandBars object to listen to</param>
            /// <returns>True on success</returns>
            internal bool ConnectTo(object commandBars, object events)
            {
                // Locks on the sink so ConnectTo and RemoveConnection do not interleave.
                lock (this)
                {
                    // A second ConnectTo while connected returns false and leaves the first
                    // connection and its handler as they were, since the handler is stored only
                    // after this check.
                    if (m_Cookie != 0)
                        return false;

                    // Handlers of any type other than OBDELIXOutlookAppEvents are ignored, and
                    // the sink then connects without forwarding events.
                    if (events is OBDELIXOutlookAppEvents)
                        this.events = events as OBDELIXOutlookAppEvents;

                    // A failure in the lookup or in Advise is caught and reported as false. A null
                    // commandBars, or one that is not a connection point container, skips the
                    // lookup and also yields false because the cookie stays 0.
                    try
                    {
                        if (commandBars != null)
                        {
                            // The connection point is looked up by this fixed interface ID.
                            Guid guidApplicationEvents = new Guid("000C0352-0000-0000-C000-000000000046");

                            UCOMIConnectionPointContainer oContainer =
                                commandBars as UCOMIConnectionPointContainer;
                            if (oContainer != null)
                            {
                                oContainer.FindConnectionPoint(ref guidApplicationEvents,
                                    out m_oConnectionPoint);
                                // Advise registers this object with the host and writes the cookie
                                // that IsConnected and RemoveConnection rely on.
                                if (m_oConnectionPoint != null)
                                    m_oConnectionPoint.Advise(this, out m_Cookie);
                                // Only the local reference is cleared; commandBars itself is
                                // neither stored nor released by this sink.
                                oContainer = null;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    // Success is judged only by the cookie, so a container without the connection
                    // point returns false.
                    return m_Cookie > 0;
                }
            }

            /// <summary>
            /// Disconnect the current connection point
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        // Unadvise is attempted only when both a cookie and a connection point
                        // exist.
                        if ((m_Cookie != 0) && (m_oConnectionPoint != null))
                        {
                            m_oConnectionPoint.Unadvise(m_Cookie);
                            Globals.ReleaseComObject(m_oConnectionPoint);
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // finally resets both fields even when Unadvise throws, so IsConnected
                        // turns false and ConnectTo may be called again.
                        m_Cookie = 0;
                        m_oConnectionPoint = null;
                    }
                }
            }
            #endregion

            #region ICommandBarsEvents implementation
            /// <summary>
            /// Runs on each command bar update. For an Outlook host where IndexOfOBDELIXString
            /// returns -1 for both "9." and "12." in the host version, it takes each Outlook
            /// context menu named "Context Menu" or "Folder Context Menu", looks its bar up again
            /// by name, reconnects its controls and re-adds its built-in controls. The handler is
            /// notified afterwards for every host.
            /// </summary>
            void ICommandBarsEvents.OnUpdate()
            {
                if (module.HostType == OBDELIXOfficeHostApp.ohaOutlook &&
                    Globals.IndexOfOBDELIXString(module.HostVersion, "9.") == -1 &&
                    Globals.IndexOfOBDELIXString(module.HostVersion, "12.") == -1)
                {
                    // Without a container there are no component lists to walk, so only the
                    // handler is notified.
                    if (module.GetContainer() != null)
                    {
                        try
                        {
                            // Entries of the command bar list that are not context menus are
                            // skipped.
                            foreach (IComponent cmd in module.GetCommandBarList().GetValueList())
                            {
                                if (cmd is OBDELIXContextMenu)
                                {
                                    OBDELIXContextMenu ctx = cmd as OBDELIXContextMenu;
                                    if (ctx.SupportedApp == OBDELIXOfficeHostApp.ohaOutlook)
                                    {
                                        if (Globals.CompareOBDELIXStrings(ctx.CommandBarName, "Context Menu") ||
                                           Globals.CompareOBDELIXStrings(ctx.CommandBarName, "Folder Context Menu"))
                                        {
                                            // CommandBarsObj is cleared right before
                                            // FindCommandBarObj looks the bar up by name.
                                            module.CommandBarsObj = null;
                                            ctx.AddinModule = module;
                                            ctx.CommandBarObj = module.FindCommandBarObj(ctx.CommandBarName);
                                            // If the lookup returns null, the menu is left with no
                                            // bar object and its controls are not reconnected on
                                            // this update.
                                            if (ctx.CommandBarObj != null)
                                            {
                                                // The menu's protection is saved and set to no
                                                // protection so ReconnectControls and the built-in
                                                // control additions can change the bar; finally
                                                // restores the saved value even when one of them
                                                // throws.
                                                OBDELIXMsoBarProtection protect = ctx.Protection;
                                                try
                                                {
                                                    ctx.Protection = OBDELIXMsoBarProtection.obdelixMsoBarNoProtection;
                                                    ctx.ReconnectControls();
                                                    // Only built-in controls whose CommandBar is this
                                                    // menu are added here; controls with no bar are
                                                    // handled after the loop.
                                                    foreach (IComponent btn in module.GetBuiltInControlTagList().GetValueList())
                                                    {
                                                        if ((btn is OBDELIXBuiltInControl) && ((btn as OBDELIXBuiltInControl).CommandBar == ctx))
                                                            module.InternalAddBuiltInControl(btn as OBDELIXBuiltInControl);
                                                    }
                                                }
                                                finally
                                                {
                                                    ctx.Protection = protect;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Built-in controls with no CommandBar are re-added on every update.
                            // Every entry in the list is cast to OBDELIXBuiltInControl, so an
                            // entry of any other type ends in the empty catch below and skips the
                            // rest of the loop.
                            foreach (IComponent btn in module.GetBuiltInControlTagList().GetValueList())
                            {
                                if ((btn as OBDELIXBuiltInControl).CommandBar == null)
                                {
                                    module.InternalAddBuiltInControl(btn as OBDELIXBuiltInControl);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // The handler is told of the update last, for every host type, even when the menu
                // work above failed, because that work swallows its own exceptions.
                if (events != null)
                {
                    events.DoCommandBarsUpdate();
                }
            }
            #endregion
        }
        #endregion

        #region event sink: Outlook
        #region reminders
        /// <summary>
        /// Connects to a reminders collection passed in by DoConnectToReminders and forwards
        /// reminder events to the handler. Unlike the command bar sink, it keeps the collection
        /// object and releases it on disconnect or dispose.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class RemindersEvents_SinkHelper : IRemindersEvents, IDisposable
        {
            #region Member Variables
            private UCOMIConnectionPoint m_oConnectionPoint;
            private int m_Cookie;
            private OBDELIXAddinModule owner;
            private bool disposed = false;
            /// <summary>
            /// Reminders object from ConnectTo. It is stored before the connection is attempted, so
            /// it is kept, and later released, even when connecting fails.
            /// </summary>
            private object remindersObj = null;

            /// <summary>
            /// Handler for reminder events; stays null when ConnectTo receives a handler of another
            /// type.
            /// </summary>
            private OBDELIXOutlookAppEvents events = null;
            #endregion

            #region constructor
            public RemindersEvents_SinkHelper(OBDELIXAddinModule owner)
            {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.owner = owner;
            }

            ~RemindersEvents_SinkHelper()
            {
                Dispose();
            }
            #endregion

            #region ConnectionPoint SinkHelper implementation
            /// <summary>
            /// Releases the stored reminders object and connection point once; like the command bar
            /// sink it does not call Unadvise.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (remindersObj != null)
                        Globals.ReleaseComObject(remindersObj);
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(m_oConnectionPoint);
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Returns whether or not we have a connection
            /// </summary>
            public bool IsConnected
            {
                get { return m_Cookie > 0; }
            }

            /// <summary>
            /// Same steps as the command bar sink with its own interface ID. A null reminders
            /// argument, which DoConnectToReminders passes when reading the property failed,
            /// returns false without throwing.
            /// </summary>
            internal bool ConnectTo(object reminders, object events)
            {
                lock (this)
                {
                    if (m_Cookie != 0)
                        return false;

                    if (events is OBDELIXOutlookAppEvents)
                        this.events = events as OBDELIXOutlookAppEvents;

                    try
                    {
                        remindersObj = reminders;
                        if (remindersObj != null)
                        {
                            Guid guidApplicationEvents = new Guid("000630B2-0000-0000-C000-000000000046");
                            UCOMIConnectionPointContainer oContainer =
                                remindersObj as UCOMIConnectionPointContainer;
                            if (oContainer != null)
                            {
                                oContainer.FindConnectionPoint(ref guidApplicationEvents,
                                    out m_oConnectionPoint);
                                if (m_oConnectionPoint != null)
                                    m_oConnectionPoint.Advise(this, out m_Cookie);
                                oContainer = null;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    return m_Cookie > 0;
                }
            }

            /// <summary>
            /// Disconnect the current connection point
            /// </summary>
            internal void RemoveConnection()
            {
                // Besides calling Unadvise, it releases the stored reminders object and clears it
                // in finally, so a later Dispose finds nothing left to release.
                lock (this)
                {
                    try
                    {
                        if ((m_Cookie != 0) && (m_oConnectionPoint != null))
                        {
                            m_oConnectionPoint.Unadvise(m_Cookie);
                            Globals.ReleaseComObject(m_oConnectionPoint);
                        }
                        if (remindersObj != null)
                            Globals.ReleaseComObject(remindersObj);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        m_Cookie = 0;
                        remindersObj = null;
                        m_oConnectionPoint = null;
                    }
                }
            }
            #endregion

            #region IRemindersEvents implementation
            /// <summary>
            /// No COM argument here, so only cancel is passed back.
            /// </summary>
            void IRemindersEvents.BeforeReminderShow(ref bool cancel)
            {
                if (events != null)
                {
                    events.DoBeforeReminderShow(ref cancel);
                }
            }

            /// <summary>
            /// The reminder object is released after the handler returns, as in the change, fire
            /// and snooze events.
            /// </summary>
            void IRemindersEvents.ReminderAdd(object reminderObj)
            {
                if (events != null)
                {
                    events.DoReminderAdd(reminderObj);
                }
                Globals.ReleaseComObject(reminderObj);
            }

            void IRemindersEvents.ReminderChange(object reminderObj)
            {
                if (events != null)
                {
                    events.DoReminderChange(reminderObj);
                }
                Globals.ReleaseComObject(reminderObj);
            }

            void IRemindersEvents.ReminderFire(object reminderObj)
            {
                if (events != null)
                {
                    events.DoReminderFire(reminderObj);
                }
                Globals.ReleaseComObject(reminderObj);
            }

            /// <summary>
            /// Carries no argument, so nothing is released.
            /// </summary>
            void IRemindersEvents.ReminderRemove()
            {
                if (events != null)
                {
                    events.DoReminderRemove();
                }
            }

            void IRemindersEvents.Snooze(object reminderObj)
            {
                if (events != null)
                {
                    events.DoSnooze(reminderObj);
                }
                Globals.ReleaseComObject(reminderObj);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Shared connection logic for the two Outlook application sinks. Subclasses supply the
        /// connection point ID through GetGUID and implement the event interface. This class
        /// connects, disconnects, starts the handler once connected, and carries out item send,
        /// option page and context menu work. It also owns a reminders sink that is created and
        /// disposed with it.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public abstract class OlApplicationEvents_BaseLogic : IDisposable
        {
            #region Member Variables
            private UCOMIConnectionPoint m_oConnectionPoint;
            private int m_Cookie;
            private OBDELIXAddinModule owner;
            private string hostVersion;
            #endregion

            /// <summary>
            /// Called by ConnectTo on each connect attempt to build the ID passed to
            /// FindConnectionPoint; a string that is not a valid GUID makes the Guid constructor
            /// throw, which ConnectTo turns into false.
            /// </summary>
            abstract protected string GetGUID();

            private bool disposed = false;

            /// <summary>
            /// Protected so the subclasses' event methods can forward straight to the handler.
            /// </summary>
            protected OBDELIXOutlookAppEvents events = null;
            /// <summary>
            /// Created in the constructor for each instance and connected only by
            /// DoConnectToReminders.
            /// </summary>
            private OBDELIXAddinModule.RemindersEvents_SinkHelper remindersCollection = null;

            #region constructor
            public OlApplicationEvents_BaseLogic(OBDELIXAddinModule owner, string hostVersion)
            {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.owner = owner;
                this.remindersCollection = new OBDELIXAddinModule.RemindersEvents_SinkHelper(this.owner);
                this.hostVersion = hostVersion;
            }
            #endregion

            #region ConnectionPoint SinkHelper implementation
            /// <summary>
            /// Disposes the reminders sink as well as releasing this sink's connection point, once.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    this.remindersCollection.Dispose();
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(m_oConnectionPoint);
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Casts app directly, so an app that is not a connection point container, or a null
            /// app, throws inside the try and yields false. On success with a handler set,
            /// DoStartup is called here; the subclasses' Startup event methods do nothing, so this
            /// call starts the handler.
            /// </summary>
            internal virtual bool ConnectTo(object app, object events)
            {
                lock (this)
                {
                    if (m_Cookie != 0)
                        return false;

                    if (events is OBDELIXOutlookAppEvents)
                        this.events = events as OBDELIXOutlookAppEvents;

                    try
                    {
                        Guid guidApplicationEvents = new Guid(GetGUID());
                        UCOMIConnectionPointContainer oContainer = (UCOMIConnectionPointContainer)app;
                        oContainer.FindConnectionPoint(ref guidApplicationEvents, out m_oConnectionPoint);
                        if (m_oConnectionPoint != null)
                        {
                            m_oConnectionPoint.Advise(this, out m_Cookie);
                        }
                        oContainer = null;
                    }
                    catch
                    {
                        return false;
                    }
                    if ((m_Cookie > 0) && (this.events != null))
                    {
                        this.events.DoStartup();
                    }
                    return m_Cookie > 0;
                }
            }

            /// <summary>
            /// Disconnect the current connection point
            /// </summary>
            internal void RemoveConnection()
            {
                // The reminders sink is disconnected first and outside this object's lock; it
                // takes its own lock.
                this.remindersCollection.RemoveConnection();
                lock (this)
                {
                    try
                    {
                        if ((m_Cookie != 0) && (m_oConnectionPoint != null))
                        {
                            m_oConnectionPoint.Unadvise(m_Cookie);
                            Globals.ReleaseComObject(m_oConnectionPoint);
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        m_Cookie = 0;
                        m_oConnectionPoint = null;
                    }
                }
            }
            #endregion

            #region implementation
            /// <summary>
            /// The item is released after the handler has had the chance to set cancel.
            /// </summary>
            internal void DoItemSend(object item, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoItemSend(item, ref cancel);
                }
                Globals.ReleaseComObject(item);
            }

            /// <summary>
            /// Adds at most one options page before forwarding. A non-empty PageProgID wins over
            /// PageType, and when both are empty no page is added. In every case the handler's
            /// DoOptionsPagesAdd runs and pages is released at the end.
            /// </summary>
            internal void DoOptionsPagesAdd(object pages)
            {
                if (owner.PageProgID != string.Empty)
                {
                    bool cancel = false;
                    OBDELIXOlFolderPage page = new OBDELIXOlFolderPage();
                    page.SetModule(owner);
                    page.PageTitle = owner.PageTitle;
                    page.PageProgID = owner.PageProgID;
                    if (events != null)
                    {
                        // The handler sees the prepared page and may change its title or ProgID,
                        // which are read after it returns, or set cancel to skip the Add.
                        events.DoBeforeOptionPageAdd(page, ref cancel);
                    }
                    // PageControl is cleared before Add in this branch, so a control the handler
                    // set on the page is not used; the page is added by ProgID.
                    page.PageControl = null;
                    if (!cancel)
                    {
                        try
                        {
                            // An empty title is replaced by a default; for example, with a ProgID
                            // set and PageTitle empty, the page is added under the title "New
                            // Page".
                            string pageTitle = "New Page";
                            if (page.PageTitle != String.Empty)
                                pageTitle = page.PageTitle;
                            // Add is called late-bound, by name through reflection, on the pages
                            // object with ProgID and title; an exception is passed to
                            // owner.DoError and the method goes on.
                            pages.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null,
                                pages, new object[] { page.PageProgID, pageTitle });
                        }
                        catch (Exception ex)
                        {
                            owner.DoError(this, ex);
                        }
                    }
                }
                else if (owner.PageType != string.Empty)
                {
                    bool cancel = false;
                    OBDELIXOlFolderPage page = new OBDELIXOlFolderPage();
                    page.SetModule(owner);
                    page.PageTitle = owner.PageTitle;
                    page.PageType = owner.PageType;
                    // In this branch the owner's control object is handed over as the page
                    // content, and the title is passed as set, without the default used above.
                    page.PageControl = owner.PageControl;
                    if (events != null)
                    {
                        events.DoBeforeOptionPageAdd(page, ref cancel);
                    }
                    if (!cancel)
                    {
                        try
                        {
                            pages.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null,
                                pages, new object[] { page.PageControl, page.PageTitle });
                        }
                        catch (Exception ex)
                        {
                            owner.DoError(this, ex);
                        }
                    }
                    // The page's reference to the control is cleared after Add, whether Add ran,
                    // was cancelled or failed.
                    page.PageControl = null;
                }
                if (events != null)
                {
                    events.DoOptionPagesAdd(pages);
                }
                // Pages is released only after the handler has seen it.
                Globals.ReleaseComObject(pages);
            }

            /// <summary>
            /// Reads the host's Reminders property late-bound. If the read throws, reminders stays
            /// null and the reminders sink's ConnectTo returns false. The handler passed on is
            /// this.events, the one ConnectTo already kept, so reminder events reach the same
            /// handler.
            /// </summary>
            internal void DoConnectToReminders(object app, object events)
            {
                object reminders = null;
                try
                {
                    reminders = app.GetType().InvokeMember("Reminders",
                        BindingFlags.GetProperty, null, app, null);
                }
                catch
                {
                }
                // The result is not checked; a failed reminders connection leaves the main
                // connection in place.
                remindersCollection.ConnectTo(reminders, this.events);
            }

            /// <summary>
            /// Attaches a command bar object supplied by the caller to each Outlook context menu
            /// whose CommandBarName matches commandBarName, then reconnects its controls. Unlike
            /// OnUpdate, the bar is not looked up by name and there is no host version check.
            /// </summary>
            internal void DoAddContextMenu(string commandBarName, object commandBar)
            {
                if (owner.GetContainer() != null)
                {
                    try
                    {
                        foreach (IComponent cmd in owner.GetCommandBarList().GetValueList())
                        {
                            if (cmd is OBDELIXContextMenu)
                            {
                                OBDELIXContextMenu ctx = cmd as OBDELIXContextMenu;
                                if (ctx.SupportedApp == OBDELIXOfficeHostApp.ohaOutlook)
                                {
                                    if (Globals.CompareOBDELIXStrings(ctx.CommandBarName, commandBarName))
                                    {
                                        ctx.AddinModule = owner;
                                        ctx.CommandBarObj = commandBar;
                                        if (ctx.CommandBarObj != null)
                                        {
                                            // Protection is lifted only for the reconnect and the
                                            // built-in control additions, and restored in finally.
                                            OBDELIXMsoBarProtection protect = ctx.Protection;
                                            try
                                            {
                                                ctx.Protection = OBDELIXMsoBarProtection.obdelixMsoBarNoProtection;
                                                ctx.ReconnectControls();
                                                foreach (IComponent btn in owner.GetBuiltInControlTagList().GetValueList())
                                                {
                                                    if ((btn is OBDELIXBuiltInControl) && ((btn as OBDELIXBuiltInControl).CommandBar == ctx))
                                                        owner.InternalAddBuiltInControl(btn as OBDELIXBuiltInControl);
                                                }
                                            }
                                            finally
                                            {
                                                ctx.Protection = protect;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Runs once the matching loop ends, whether or not a menu matched. The
                        // whole body sits in an empty catch, so an error at any point ends the
                        // remaining work with no report.
                        foreach (IComponent btn in owner.GetBuiltInControlTagList().GetValueList())
                        {
                            if ((btn as OBDELIXBuiltInControl).CommandBar == null)
                            {
                                owner.InternalAddBuiltInControl(btn as OBDELIXBuiltInControl);
                            }
                        }
                    }
                    catch 
                    { 
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Sink for IOutlookApplicationEvents. It does not override ConnectTo, so it never connects
        /// the reminders sink.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class OlApplicationEvents_SinkHelper : OlApplicationEvents_BaseLogic, ObroVik.MSO.IOutlookApplicationEvents
        {
            public OlApplicationEvents_SinkHelper(OBDELIXAddinModule owner, string hostVersion)
                : base(owner, hostVersion)
            {
            }

            ~OlApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            /// <summary>
            /// The ID returned here is the one the base ConnectTo passes to FindConnectionPoint.
            /// </summary>
            protected override string GetGUID()
            {
                return "0006304E-0000-0000-C000-000000000046";
            }

            /// <summary>
            /// Routed through DoItemSend, which releases the item after forwarding.
            /// </summary>
            void IOutlookApplicationEvents.ItemSend(object item, ref bool cancel)
            {
                DoItemSend(item, ref cancel);
            }

            void IOutlookApplicationEvents.NewMail()
            {
                if (events != null)
                {
                    events.DoNewMail();
                }
            }

            /// <summary>
            /// The item is released after the handler returns.
            /// </summary>
            void IOutlookApplicationEvents.Reminder(object item)
            {
                if (events != null)
                {
                    events.DoReminder(item);
                }
                Globals.ReleaseComObject(item);
            }

            void IOutlookApplicationEvents.OptionsPagesAdd(object pages)
            {
                DoOptionsPagesAdd(pages);
            }

            /// <summary>
            /// Does nothing; the handler's DoStartup is called from ConnectTo instead.
            /// </summary>
            void IOutlookApplicationEvents.Startup()
            {
            }

            /// <summary>
            /// Quit has no argument, so nothing is released.
            /// </summary>
            void IOutlookApplicationEvents.Quit()
            {
                if (events != null)
                {
                    events.DoQuit();
                }
            }
        }

        [ClassInterface(ClassInterfaceType.None)]
        public partial class OlApplicationEvents_10_SinkHelper : OlApplicationEvents_BaseLogic, ObroVik.MSO.IOutlookApplicationEvents_10
        {
            /// <summary>
            /// Sink for IOutlookApplicationEvents_10, whose event methods return an int.
            /// </summary>
            public OlApplicationEvents_10_SinkHelper(OBDELIXAddinModule owner, string hostVersion)
                : base(owner, hostVersion)
            {
            }

            ~OlApplicationEvents_10_SinkHelper()
            {
                Dispose();
            }

            protected override string GetGUID()
            {
                return "0006300E-0000-0000-C000-000000000046";
            }

            /// <summary>
            /// Connects the reminders sink only after the main connection succeeds; a failed
            /// reminders connection does not change the returned result.
            /// </summary>
            internal override bool ConnectTo(object app, object events)
            {
                bool success = base.ConnectTo(app, events);
                if (success)
                    DoConnectToReminders(app, events);
                return success;
            }

            #region IOutlookApplicationEvents_10 Members
            /// <summary>
            /// Each method of this interface returns 0 to the caller whatever the handler did;
            /// ItemSend routes through DoItemSend so the item is released there.
            /// </summary>
            int IOutlookApplicationEvents_10.ItemSend(object item, ref bool cancel)
            {
                DoItemSend(item, ref cancel);
                return 0;
            }

            int IOutlookApplicationEvents_10.NewMail()
            {
                if (events != null)
                {
                    events.DoNewMail();
                }
                return 0;
            }

            int IOutlookApplicationEvents_10.Reminder(object item)
            {
                if (events != null)
                {
                    events.DoReminder(item);
                }
                Globals.ReleaseComObject(item);
                return 0;
            }

            int IOutlookApplicationEvents_10.OptionsPagesAdd(object pages)
            {
                DoOptionsPagesAdd(pages);
                return 0;
            }

            /// <summary>
            /// Returns 0 only; startup is driven from ConnectTo.
            /// </summary>
            int IOutlookApplicationEvents_10.Startup()
            {
                return 0;
            }

            int IOutlookApplicationEvents_10.Quit()
            {
                if (events != null)
                {
                    events.DoQuit();
                }
                return 0;
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
