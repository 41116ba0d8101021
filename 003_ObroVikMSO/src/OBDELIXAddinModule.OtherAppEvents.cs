/*
 * Forwards events raised by several Office host applications into the add-in's handler objects and
 * releases the COM arguments those events carry. The MapPoint, Publisher, FrontPage and InfoPath
 * helpers each register themselves as a COM event sink: ConnectTo looks up the host's connection
 * point for one event interface, calls Advise and keeps the returned cookie, and RemoveConnection
 * later uses that cookie to Unadvise. Each event method passes its arguments to the held events
 * object when one is set, so ref flags written by the handler flow back to the host, and then
 * hands COM object arguments to Globals.ReleaseComObject. Quit events first send a "Quit" to every
 * office-tools sink the owner module holds. InfoPath window activation also refreshes the owner's
 * command bars, and InfoPath window and document events add custom task panes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using System.Timers;
using System.Configuration.Install;
using ObroVik.MSO;

#pragma warning disable 1591

namespace ObroVik.MSO
{
    public partial class OBDELIXAddinModule : Component, IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
    {
        #region Visio 2019
        public partial class VisioApplicationEvents_SinkHelper : ObroVik.MSO.IVisioApplicationEvents, IDisposable
        {
            /// <summary>
            /// Timer subclass that adds one slot for a window object; it is private, so only the
            /// Visio sink helper can create or read it.
            /// </summary>
            private class MyTimer : System.Timers.Timer
            {
                /// <summary>
                /// Starts null and the timer class never sets it, so it holds only what the code
                /// creating the timer assigns.
                /// </summary>
                public object window = null;

                public MyTimer()
                    : base()
                { ; }
            }

            /// <summary>IVisioApplicationEvents.WindowCloseCanceled</summary>
            void IVisioApplicationEvents.WindowCloseCanceled(object window)
            {
                // With no handler attached the event is ignored, but the window argument is still
                // released below, so the release never depends on a handler being set.
                if (events != null)
                {
                    events.DoWindowCloseCanceled(window);
                }
                // The release runs after the handler returns, so the handler works with a live
                // object but should not keep it for use after this call.
                Globals.ReleaseComObject(window);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelDocumentClose</summary>
            void IVisioApplicationEvents.QueryCancelDocumentClose(object doc, ref bool lpboolRet)
            {
                // lpboolRet goes to the handler by reference, so whatever it writes becomes the
                // answer the host receives; with no handler the host's incoming value comes back
                // unchanged.
                if (events != null)
                {
                    events.DoQueryCancelDocumentClose(doc, ref lpboolRet);
                }
                // The document is released whether or not the handler asked to cancel the close.
                Globals.ReleaseComObject(doc);
            }
            /// <summary>IVisioApplicationEvents.DocumentCloseCanceled</summary>
            void IVisioApplicationEvents.DocumentCloseCanceled(object doc)
            {
                if (events != null)
                {
                    events.DoDocumentCloseCanceled(doc);
                }
                Globals.ReleaseComObject(doc);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelStyleDelete</summary>
            void IVisioApplicationEvents.QueryCancelStyleDelete(object style, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelStyleDelete(style, ref lpboolRet);
                }
                Globals.ReleaseComObject(style);
            }
            /// <summary>IVisioApplicationEvents.StyleDeleteCanceled</summary>
            void IVisioApplicationEvents.StyleDeleteCanceled(object style)
            {
                if (events != null)
                {
                    events.DoStyleDeleteCanceled(style);
                }
                Globals.ReleaseComObject(style);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelMasterDelete</summary>
            void IVisioApplicationEvents.QueryCancelMasterDelete(object master, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelMasterDelete(master, ref lpboolRet);
                }
                Globals.ReleaseComObject(master);
            }
            /// <summary>IVisioApplicationEvents.MasterDeleteCanceled</summary>
            void IVisioApplicationEvents.MasterDeleteCanceled(object master)
            {
                if (events != null)
                {
                    events.DoMasterDeleteCanceled(master);
                }
                Globals.ReleaseComObject(master);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelPageDelete</summary>
            void IVisioApplicationEvents.QueryCancelPageDelete(object page, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelPageDelete(page, ref lpboolRet);
                }
                Globals.ReleaseComObject(page);
            }
            /// <summary>IVisioApplicationEvents.PageDeleteCanceled</summary>
            void IVisioApplicationEvents.PageDeleteCanceled(object page)
            {
                if (events != null)
                {
                    events.DoPageDeleteCanceled(page);
                }
                Globals.ReleaseComObject(page);
            }
            /// <summary>IVisioApplicationEvents.ShapeParentChanged</summary>
            void IVisioApplicationEvents.ShapeParentChanged(object shape)
            {
                if (events != null)
                {
                    // The shape whose parent changed is released once the handler has read it.
                    events.DoShapeParentChanged(shape);
                }
                Globals.ReleaseComObject(shape);
            }
            /// <summary>IVisioApplicationEvents.BeforeShapeTextEdit</summary>
            void IVisioApplicationEvents.BeforeShapeTextEdit(object shape)
            {
                if (events != null)
                {
                    events.DoBeforeShapeTextEdit(shape);
                }
                Globals.ReleaseComObject(shape);
            }
            /// <summary>IVisioApplicationEvents.ShapeExitedTextEdit</summary>
            void IVisioApplicationEvents.ShapeExitedTextEdit(object shape)
            {
                if (events != null)
                {
                    events.DoShapeExitedTextEdit(shape);
                }
                Globals.ReleaseComObject(shape);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelSelectionDelete</summary>
            void IVisioApplicationEvents.QueryCancelSelectionDelete(object selection, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelSelectionDelete(selection, ref lpboolRet);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.SelectionDeleteCanceled</summary>
            void IVisioApplicationEvents.SelectionDeleteCanceled(object selection)
            {
                if (events != null)
                {
                    events.DoSelectionDeleteCanceled(selection);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelUngroup</summary>
            void IVisioApplicationEvents.QueryCancelUngroup(object selection, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelUngroup(selection, ref lpboolRet);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.UngroupCanceled</summary>
            void IVisioApplicationEvents.UngroupCanceled(object selection)
            {
                if (events != null)
                {
                    events.DoUngroupCanceled(selection);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelConvertToGroup</summary>
            void IVisioApplicationEvents.QueryCancelConvertToGroup(object selection, ref bool lpboolRet)
            {
                if (events != null)
                {
                    events.DoQueryCancelConvertToGroup(selection, ref lpboolRet);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.ConvertToGroupCanceled</summary>
            void IVisioApplicationEvents.ConvertToGroupCanceled(object selection)
            {
                if (events != null)
                {
                    events.DoConvertToGroupCanceled(selection);
                }
                Globals.ReleaseComObject(selection);
            }
            /// <summary>IVisioApplicationEvents.QueryCancelSuspend</summary>
            void IVisioApplicationEvents.QueryCancelSuspend(object app, ref bool lpboolRet)
            {
                if (events != null)
                {
                    // The app argument is also released after forwarding, so a handler must not
                    // store it as a lasting reference to the host application.
                    events.DoQueryCancelSuspend(app, ref lpboolRet);
                }
                Globals.ReleaseComObject(app);
            }
            /// <summary>IVisioApplicationEvents.SuspendCanceled</summary>
            void IVisioApplicationEvents.SuspendCanceled(object app)
            {
                if (events != null)
                {
                    events.DoSuspendCanceled(app);
                }
                Globals.ReleaseComObject(app);
            }
            /// <summary>IVisioApplicationEvents.BeforeSuspend</summary>
            void IVisioApplicationEvents.BeforeSuspend(object app)
            {
                if (events != null)
                {
                    events.DoBeforeSuspend(app);
                }
                Globals.ReleaseComObject(app);
            }
            /// <summary>IVisioApplicationEvents.AfterResume</summary>
            void IVisioApplicationEvents.AfterResume(object app)
            {
                if (events != null)
                {
                    events.DoAfterResume(app);
                }
                Globals.ReleaseComObject(app);
            }
            /// <summary>IVisioApplicationEvents.OnKeystrokeMessageForAddon</summary>
            void IVisioApplicationEvents.OnKeystrokeMessageForAddon(object msg, ref bool lpboolRet)
            {
                if (events != null)
                {
                    // The handler's verdict on the keystroke reaches the host only through
                    // lpboolRet; msg is released as soon as the handler returns.
                    events.DoOnKeystrokeMessageForAddon(msg, ref lpboolRet);
                }
                Globals.ReleaseComObject(msg);
            }
        }

        #endregion

        #region MapPoint 2000-2010

        /// <summary>
        /// With ClassInterfaceType.None, COM sees this class only through the interfaces it
        /// implements, so the host reaches it through IMapPointApplicationEvents.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class MapPointApplicationEvents_SinkHelper : ObroVik.MSO.IMapPointApplicationEvents, IDisposable
        {
            /// <summary>
            /// Connection point returned by the host for the MapPoint event interface; it is held
            /// until RemoveConnection or Dispose releases it.
            /// </summary>
            private UCOMIConnectionPoint m_oConnectionPoint;
            /// <summary>
            /// Advise cookie. Zero means not connected, and ConnectTo refuses to connect again
            /// while it is non-zero.
            /// </summary>
            private System.Int32 m_Cookie;
            /// <summary>
            /// Module that created this helper; Quit uses it to find the office-tools sinks.
            /// </summary>
            private OBDELIXAddinModule owner;
            /// <summary>
            /// Guards Dispose so its release step runs once, whether it is called by code, by the
            /// finalizer, or both.
            /// </summary>
            private bool disposed = false;
            /// <summary>
            /// Receives the forwarded events. It stays null unless ConnectTo was given an
            /// OBDELIXMapPointAppEvents, and while it is null every event except Quit's
            /// office-tools fan-out does nothing.
            /// </summary>
            private OBDELIXMapPointAppEvents events = null;

            /// <summary>
            /// The helper starts disconnected with a zero cookie; it is not attached to any host
            /// until ConnectTo is called.
            /// </summary>
            public MapPointApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
            {
                this.m_oConnectionPoint = null;
                this.m_Cookie = 0;
                this.owner = owner;
            }
            /// <summary>
            /// Runs Dispose for a helper that was never disposed; Dispose calls
            /// GC.SuppressFinalize, so an explicitly disposed helper skips this step.
            /// </summary>
            ~MapPointApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            #region IDisposable

            /// <summary>
            /// Dispose releases the connection point but does not call Unadvise, so
            /// RemoveConnection has to run first if the host should stop calling this sink. After
            /// RemoveConnection the pointer is null and this release is skipped.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    // The flag is set before the release, so a second call skips straight to
                    // SuppressFinalize.
                    disposed = true;
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(this.m_oConnectionPoint);
                }
                GC.SuppressFinalize(this);
            }
            #endregion

            #region Helper methods

            /// <summary>
            /// Locking on the instance keeps ConnectTo and RemoveConnection on one helper from
            /// interleaving. The result is true only when the host handed back a positive cookie.
            /// For example, a first call whose Advise yields cookie 7 returns true; a second call
            /// then returns false at once, and after RemoveConnection resets the cookie to 0 a new
            /// ConnectTo can succeed.
            /// </summary>
            internal bool ConnectTo(System.Object app, System.Object events)
            {
                lock (this)
                {
                    // An existing connection is left as it is, and the handler is not replaced;
                    // RemoveConnection must run before the helper can connect again.
                    if (this.m_Cookie != 0)
                        return false;
                    // The handler is stored before the try block, so it stays set even when the
                    // connection attempt below fails. A non-matching object leaves any earlier
                    // handler in place.
                    if (events is OBDELIXMapPointAppEvents)
                        this.events = events as OBDELIXMapPointAppEvents;
                    try
                    {
                        // Interface ID requested from the host's container; it has to name the
                        // interface this class implements, so that the Advise calls land on the
                        // methods below.
                        System.Guid riid = new System.Guid("91848759-5033-4956-8E9C-B840F11C6045");
                        // If app does not expose a connection point container, the cast throws
                        // InvalidCastException, which is caught and reported as false.
                        UCOMIConnectionPointContainer oConPtCon = (UCOMIConnectionPointContainer)app;
                        oConPtCon.FindConnectionPoint(ref riid, out this.m_oConnectionPoint);
                        // If no connection point comes back, Advise is skipped, the cookie stays 0
                        // and the method returns false.
                        if (this.m_oConnectionPoint != null)
                            this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
                        oConPtCon = null;
                    }
                    catch (Exception e) { return false; }
                    // Success is judged only by the cookie: a value of 7 gives true, and 0 gives
                    // false.
                    return m_Cookie > 0;
                }
            }
            /// <summary>
            /// Can be called whether or not the helper is connected. With a zero cookie nothing is
            /// released, but the fields are still reset.
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        if ((this.m_Cookie != 0) && (this.m_oConnectionPoint != null))
                        {
                            // Unadvise runs before the release, so the host drops its reference to
                            // this sink while the connection point can still be used.
                            this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                            Globals.ReleaseComObject(this.m_oConnectionPoint);
                        }
                    }
                    catch { }
                    finally
                    {
                        // The finally block resets the fields even when Unadvise threw, and the
                        // catch swallows that error, so a later ConnectTo is not blocked by a
                        // stale cookie.
                        this.m_Cookie = 0;
                        this.m_oConnectionPoint = null;
                    }
                }
            }

            #endregion

            #region Implements  ObroVik.MSO.IMapPointApplicationEvents

            /// <summary>IMapPointApplicationEvents.New</summary>
            void IMapPointApplicationEvents.New()
            {
                if (events != null)
                {
                    // MapPoint's New and Open events carry no COM objects, so there is nothing to
                    // release after forwarding.
                    events.DoNew();
                }
            }
            /// <summary>IMapPointApplicationEvents.Open</summary>
            void IMapPointApplicationEvents.Open()
            {
                if (events != null)
                {
                    events.DoOpen();
                }
            }
            /// <summary>IMapPointApplicationEvents.Quit</summary>
            void IMapPointApplicationEvents.Quit()
            {
                // Office-tools sinks are told about Quit before the MapPoint handler runs; the
                // null check covers an owner with no sink registered under that ID.
                ConnectionPoint cSink = owner.FindSink(Consts.OBDELIXOfficeToolsID);
                if (cSink != null)
                    foreach (OBDELIXOfficeToolsSinkClass os in cSink)
                    {
                        // The foreach casts each element to OBDELIXOfficeToolsSinkClass, so an
                        // element of another type would throw here, before the handler below is
                        // reached.
                        os.DoEvent("Quit", null);
                    }

                if (events != null)
                {
                    events.DoQuit();
                }
            }
            /// <summary>IMapPointApplicationEvents.BeforeSave</summary>
            void IMapPointApplicationEvents.BeforeSave(System.Boolean saveAsUI, ref System.Boolean cancel)
            {
                // saveAsUI is passed by value and only cancel is passed by reference, so the
                // handler can veto the save but cannot change the save-as choice.
                if (events != null)
                {
                    events.DoBeforeSave(saveAsUI, ref cancel);
                }
            }
            /// <summary>IMapPointApplicationEvents.BeforeClose</summary>
            void IMapPointApplicationEvents.BeforeClose(ref System.Boolean cancel)
            {
                if (events != null)
                {
                    // When no handler is attached, cancel keeps the value the host passed in, and
                    // the close goes ahead as the host intended.
                    events.DoBeforeClose(ref cancel);
                }
            }
            #endregion
        }
        #endregion

        #region Publisher 2000 - 2019

        /// <summary>
        /// Built like the MapPoint helper but bound to Publisher's event interface; most Publisher
        /// events carry a COM object that is released after forwarding.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class PublisherApplicationEvents_SinkHelper : ObroVik.MSO.IPublisherApplicationEvents, IDisposable
        {
            private UCOMIConnectionPoint m_oConnectionPoint;
            private System.Int32 m_Cookie;
            private OBDELIXAddinModule owner;
            private bool disposed = false;
            /// <summary>
            /// Receives forwarded Publisher events; it stays null unless ConnectTo is given a
            /// matching handler.
            /// </summary>
            private OBDELIXPublisherAppEvents events = null;

            public PublisherApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
            {
                this.m_oConnectionPoint = null;
                this.m_Cookie = 0;
                this.owner = owner;
            }
            /// <summary>
            /// Finalizer backstop; it does nothing once Dispose has run, because Dispose suppresses
            /// finalization.
            /// </summary>
            ~PublisherApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            #region IDisposable

            /// <summary>
            /// Releases the connection point without calling Unadvise, so RemoveConnection should
            /// come first; after RemoveConnection the pointer is null and the release is skipped.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(this.m_oConnectionPoint);
                }
                GC.SuppressFinalize(this);
            }
            #endregion

            #region Helper methods

            /// <summary>
            /// Returns false if the helper is already connected, if app is not a connection point
            /// container, if any interop call throws, or if no positive cookie comes back.
            /// </summary>
            internal bool ConnectTo(System.Object app, System.Object events)
            {
                lock (this)
                {
                    if (this.m_Cookie != 0)
                        return false;
                    // Only an OBDELIXPublisherAppEvents instance becomes the handler. Any other object
                    // leaves events unset.
                    if (events is OBDELIXPublisherAppEvents)
                        this.events = events as OBDELIXPublisherAppEvents;
                    try
                    {
                        // Interface ID of the Publisher event interface this class implements,
                        // looked up on the host's container.
                        System.Guid riid = new System.Guid("00021240-0000-0000-C000-000000000046");
                        UCOMIConnectionPointContainer oConPtCon = (UCOMIConnectionPointContainer)app;
                        oConPtCon.FindConnectionPoint(ref riid, out this.m_oConnectionPoint);
                        if (this.m_oConnectionPoint != null)
                            this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
                        oConPtCon = null;
                    }
                    catch (Exception e) { return false; }
                    return m_Cookie > 0;
                }
            }
            /// <summary>
            /// Unadvises and releases only when both a cookie and a connection point exist; the
            /// fields are reset in every case.
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        if ((this.m_Cookie != 0) && (this.m_oConnectionPoint != null))
                        {
                            this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                            Globals.ReleaseComObject(this.m_oConnectionPoint);
                        }
                    }
                    catch { }
                    finally
                    {
                        this.m_Cookie = 0;
                        this.m_oConnectionPoint = null;
                    }
                }
            }

            #endregion

            #region Implements  ObroVik.MSO.IPublisherApplicationEvents

            /// <summary>IPublisherApplicationEvents.WindowActivate</summary>
            void IPublisherApplicationEvents.WindowActivate(object window)
            {
                // The handler gets the window while it is still live; it is released right after.
                if (events != null)
                {
                    events.DoWindowActivate(window);
                }
                Globals.ReleaseComObject(window);
            }
            /// <summary>IPublisherApplicationEvents.WindowDeactivate</summary>
            void IPublisherApplicationEvents.WindowDeactivate(object window)
            {
                if (events != null)
                {
                    events.DoWindowDeactivate(window);
                }
                Globals.ReleaseComObject(window);
            }
            /// <summary>IPublisherApplicationEvents.WindowPageChange</summary>
            void IPublisherApplicationEvents.WindowPageChange(object view)
            {
                if (events != null)
                {
                    // The view argument is released just like a window or document argument once
                    // the handler is done with it.
                    events.DoWindowPageChange(view);
                }
                Globals.ReleaseComObject(view);
            }
            /// <summary>IPublisherApplicationEvents.Quit</summary>
            void IPublisherApplicationEvents.Quit()
            {
                // Office-tools sinks receive "Quit" before the Publisher handler's DoQuit.
                ConnectionPoint cSink = owner.FindSink(Consts.OBDELIXOfficeToolsID);
                if (cSink != null)
                    foreach (OBDELIXOfficeToolsSinkClass os in cSink)
                    {
                        os.DoEvent("Quit", null);
                    }

                if (events != null)
                {
                    events.DoQuit();
                }
            }
            /// <summary>IPublisherApplicationEvents.NewDocument</summary>
            void IPublisherApplicationEvents.NewDocument(object document)
            {
                if (events != null)
                {
                    events.DoNewDocument(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.DocumentOpen</summary>
            void IPublisherApplicationEvents.DocumentOpen(object document)
            {
                if (events != null)
                {
                    events.DoDocumentOpen(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.DocumentBeforeClose</summary>
            void IPublisherApplicationEvents.DocumentBeforeClose(object document, ref bool cancel)
            {
                if (events != null)
                {
                    // Only cancel comes back from the handler; the document is released whatever
                    // the handler decided.
                    events.DoDocumentBeforeClose(document, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeAfterMerge</summary>
            void IPublisherApplicationEvents.MailMergeAfterMerge(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterMerge(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeAfterRecordMerge</summary>
            void IPublisherApplicationEvents.MailMergeAfterRecordMerge(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeAfterRecordMerge(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeBeforeMerge</summary>
            void IPublisherApplicationEvents.MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel)
            {
                if (events != null)
                {
                    // startRecord and endRecord go to the handler by value, so it can read the
                    // merge range but can only influence the merge through cancel.
                    events.DoMailMergeBeforeMerge(document, startRecord, endRecord, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeBeforeRecordMerge</summary>
            void IPublisherApplicationEvents.MailMergeBeforeRecordMerge(object document, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoMailMergeBeforeRecordMerge(document, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeDataSourceLoad</summary>
            void IPublisherApplicationEvents.MailMergeDataSourceLoad(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeDataSourceLoad(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeWizardSendToCustom</summary>
            void IPublisherApplicationEvents.MailMergeWizardSendToCustom(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardSendToCustom(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeWizardStateChange</summary>
            void IPublisherApplicationEvents.MailMergeWizardStateChange(object document, int fromState)
            {
                if (events != null)
                {
                    // fromState is a plain value passed through unchanged; only the document
                    // argument needs releasing.
                    events.DoMailMergeWizardStateChange(document, fromState);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeDataSourceValidate</summary>
            void IPublisherApplicationEvents.MailMergeDataSourceValidate(object document, ref bool handled)
            {
                if (events != null)
                {
                    // handled is by reference, so the handler can mark the data source validation
                    // as done for the host.
                    events.DoMailMergeDataSourceValidate(document, ref handled);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeInsertBarcode</summary>
            void IPublisherApplicationEvents.MailMergeInsertBarcode(object document, ref bool okToInsert)
            {
                if (events != null)
                {
                    // The handler's answer on whether the barcode may be inserted returns through
                    // okToInsert.
                    events.DoMailMergeInsertBarcode(document, ref okToInsert);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeRecipientListClose</summary>
            void IPublisherApplicationEvents.MailMergeRecipientListClose(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeRecipientListClose(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeGenerateBarcode</summary>
            void IPublisherApplicationEvents.MailMergeGenerateBarcode(object document, ref string bstrString)
            {
                if (events != null)
                {
                    // bstrString is by reference, so a string the handler assigns replaces the
                    // host's value when this call returns.
                    events.DoMailMergeGenerateBarcode(document, ref bstrString);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.MailMergeWizardFollowUpCustom</summary>
            void IPublisherApplicationEvents.MailMergeWizardFollowUpCustom(object document)
            {
                if (events != null)
                {
                    events.DoMailMergeWizardFollowUpCustom(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.BeforePrint</summary>
            void IPublisherApplicationEvents.BeforePrint(object document, ref bool cancel)
            {
                if (events != null)
                {
                    // cancel flows back to the host before printing begins; the document is
                    // released afterwards either way.
                    events.DoBeforePrint(document, ref cancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.AfterPrint</summary>
            void IPublisherApplicationEvents.AfterPrint(object document)
            {
                if (events != null)
                {
                    events.DoAfterPrint(document);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IPublisherApplicationEvents.ShowCatalogUI</summary>
            void IPublisherApplicationEvents.ShowCatalogUI()
            {
                // The catalog UI events carry no arguments, so these two methods only forward.
                if (events != null)
                {
                    events.DoShowCatalogUI();
                }
            }
            /// <summary>IPublisherApplicationEvents.HideCatalogUI</summary>
            void IPublisherApplicationEvents.HideCatalogUI()
            {
                if (events != null)
                {
                    events.DoHideCatalogUI();
                }
            }
            #endregion
        }
        #endregion

        #region FrontPage 2000-2003

        /// <summary>
        /// Same sink shape as the other helpers, bound to the FrontPage event interface; web,
        /// page-window and web-window arguments are released after forwarding.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class FrontPageApplicationEvents_SinkHelper : ObroVik.MSO.IFrontPageApplicationEvents, IDisposable
        {
            private UCOMIConnectionPoint m_oConnectionPoint;
            private System.Int32 m_Cookie;
            private OBDELIXAddinModule owner;
            private bool disposed = false;
            /// <summary>
            /// Receives forwarded FrontPage events; it stays null unless ConnectTo gets an
            /// OBDELIXFrontPageAppEvents.
            /// </summary>
            private OBDELIXFrontPageAppEvents events = null;

            public FrontPageApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
            {
                this.m_oConnectionPoint = null;
                this.m_Cookie = 0;
                this.owner = owner;
            }
            ~FrontPageApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            #region IDisposable

            /// <summary>
            /// Releases the connection point once. Unadvise is left to RemoveConnection.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(this.m_oConnectionPoint);
                }
                GC.SuppressFinalize(this);
            }
            #endregion

            #region Helper methods

            /// <summary>
            /// Connects at most once per cookie lifetime; a failed attempt returns false but keeps
            /// any handler it already stored.
            /// </summary>
            internal bool ConnectTo(System.Object app, System.Object events)
            {
                lock (this)
                {
                    if (this.m_Cookie != 0)
                        return false;
                    if (events is OBDELIXFrontPageAppEvents)
                        this.events = events as OBDELIXFrontPageAppEvents;
                    try
                    {
                        // Interface ID of the FrontPage event interface passed to
                        // FindConnectionPoint.
                        System.Guid riid = new System.Guid("F5D15700-E9D8-11D1-B0DF-00C04FA30A8B");
                        UCOMIConnectionPointContainer oConPtCon = (UCOMIConnectionPointContainer)app;
                        oConPtCon.FindConnectionPoint(ref riid, out this.m_oConnectionPoint);
                        if (this.m_oConnectionPoint != null)
                            this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
                        oConPtCon = null;
                    }
                    catch (Exception e) { return false; }
                    return m_Cookie > 0;
                }
            }
            /// <summary>
            /// Any error from Unadvise or the release is swallowed, and the cookie and pointer are
            /// cleared regardless.
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        if ((this.m_Cookie != 0) && (this.m_oConnectionPoint != null))
                        {
                            this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                            Globals.ReleaseComObject(this.m_oConnectionPoint);
                        }
                    }
                    catch { }
                    finally
                    {
                        this.m_Cookie = 0;
                        this.m_oConnectionPoint = null;
                    }
                }
            }

            #endregion Helper methods

            #region Implements  ObroVik.MSO.IFrontPageApplicationEvents
            /// <summary>IFrontPageApplicationEvents.OnWebNew</summary>
            void IFrontPageApplicationEvents.OnWebNew(object web)
            {
                if (events != null)
                {
                    events.DoOnWebNew(web);
                }
                Globals.ReleaseComObject(web);
            }
            /// <summary>IFrontPageApplicationEvents.OnWebOpen</summary>
            void IFrontPageApplicationEvents.OnWebOpen(object web)
            {
                if (events != null)
                {
                    events.DoOnWebOpen(web);
                }
                Globals.ReleaseComObject(web);
            }
            /// <summary>IFrontPageApplicationEvents.OnWebClose</summary>
            void IFrontPageApplicationEvents.OnWebClose(object web, ref bool cancel)
            {
                if (events != null)
                {
                    // The handler can stop the web from closing by setting cancel.
                    events.DoOnWebClose(web, ref cancel);
                }
                Globals.ReleaseComObject(web);
            }
            /// <summary>IFrontPageApplicationEvents.OnBeforeWebPublish</summary>
            void IFrontPageApplicationEvents.OnBeforeWebPublish(object web, string destination, ref bool cancel)
            {
                if (events != null)
                {
                    // destination is passed by value, so the handler can read the publish target
                    // but can only block the publish through cancel.
                    events.DoOnBeforeWebPublish(web, destination, ref cancel);
                }
                Globals.ReleaseComObject(web);
            }
            /// <summary>IFrontPageApplicationEvents.OnAfterWebPublish</summary>
            void IFrontPageApplicationEvents.OnAfterWebPublish(object web, ref bool success)
            {
                if (events != null)
                {
                    // success is passed by reference, so a handler can change the success flag the
                    // host sees after publishing.
                    events.DoOnAfterWebPublish(web, ref success);
                }
                Globals.ReleaseComObject(web);
            }
            /// <summary>IFrontPageApplicationEvents.OnPageNew</summary>
            void IFrontPageApplicationEvents.OnPageNew(object pageWindow)
            {
                if (events != null)
                {
                    events.DoOnPageNew(pageWindow);
                }
                Globals.ReleaseComObject(pageWindow);
            }
            /// <summary>IFrontPageApplicationEvents.OnPageOpen</summary>
            void IFrontPageApplicationEvents.OnPageOpen(object pageWindow)
            {
                if (events != null)
                {
                    events.DoOnPageOpen(pageWindow);
                }
                Globals.ReleaseComObject(pageWindow);
            }
            /// <summary>IFrontPageApplicationEvents.OnPageClose</summary>
            void IFrontPageApplicationEvents.OnPageClose(object pageWindow, ref bool cancel)
            {
                if (events != null)
                {
                    events.DoOnPageClose(pageWindow, ref cancel);
                }
                Globals.ReleaseComObject(pageWindow);
            }
            /// <summary>IFrontPageApplicationEvents.OnBeforePageSave</summary>
            void IFrontPageApplicationEvents.OnBeforePageSave(object pageWindow, ref bool saveAsUI, ref bool cancel)
            {
                if (events != null)
                {
                    // Both saveAsUI and cancel are passed by reference here, so the handler can
                    // switch the save-as prompt as well as cancel the save.
                    events.DoOnBeforePageSave(pageWindow, ref saveAsUI, ref cancel);
                }
                Globals.ReleaseComObject(pageWindow);
            }
            /// <summary>IFrontPageApplicationEvents.OnAfterPageSave</summary>
            void IFrontPageApplicationEvents.OnAfterPageSave(object pageWindow, ref bool success)
            {
                if (events != null)
                {
                    events.DoOnAfterPageSave(pageWindow, ref success);
                }
                Globals.ReleaseComObject(pageWindow);
            }
            /// <summary>IFrontPageApplicationEvents.WindowActivate</summary>
            void IFrontPageApplicationEvents.WindowActivate(object webWindow)
            {
                if (events != null)
                {
                    // The web window is released after forwarding, as in every other FrontPage
                    // event with a COM argument.
                    events.DoWindowActivate(webWindow);
                }
                Globals.ReleaseComObject(webWindow);
            }
            /// <summary>IFrontPageApplicationEvents.WindowDeactivate</summary>
            void IFrontPageApplicationEvents.WindowDeactivate(object webWindow)
            {
                if (events != null)
                {
                    events.DoWindowDeactivate(webWindow);
                }
                Globals.ReleaseComObject(webWindow);
            }
            #endregion
        }
        #endregion

        #region InfoPath 2002-2019

        /// <summary>
        /// InfoPath sink. Besides forwarding, window activation reattaches the owner's command
        /// bars, and window and document events add custom task panes.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class InfoPathApplicationEvents_SinkHelper : ObroVik.MSO.IInfoPathApplicationEvents, IDisposable
        {
            private UCOMIConnectionPoint m_oConnectionPoint;
            private System.Int32 m_Cookie;
            private OBDELIXAddinModule owner;
            private bool disposed = false;
            /// <summary>
            /// Receives forwarded InfoPath events; it stays null unless ConnectTo gets an
            /// OBDELIXInfoPathAppEvents.
            /// </summary>
            private OBDELIXInfoPathAppEvents events = null;

            public InfoPathApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
            {
                this.m_oConnectionPoint = null;
                this.m_Cookie = 0;
                this.owner = owner;
            }
            ~InfoPathApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            #region IDisposable

            /// <summary>
            /// The disposed flag limits the release step to the first call.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(this.m_oConnectionPoint);
                    if (events != null)
                        Globals.ReleaseComObject(this.events);
                }
                GC.SuppressFinalize(this);
            }

            #endregion IDisposable
            #region Helper methods

            /// <summary>
            /// Returns false when already connected; otherwise it succeeds only if Advise yields a
            /// positive cookie, and any exception in the lookup or Advise turns into false.
            /// </summary>
            internal bool ConnectTo(System.Object app, System.Object events)
            {
                lock (this)
                {
                    if (this.m_Cookie != 0)
                        return false;
                    // Only an OBDELIXInfoPathAppEvents instance becomes the handler.
                    if (events is OBDELIXInfoPathAppEvents)
                        this.events = events as OBDELIXInfoPathAppEvents;
                    try
                    {
                        // Interface ID of the InfoPath event interface passed to
                        // FindConnectionPoint.
                        System.Guid riid = new System.Guid("096CD72D-0786-11D1-95FA-0080C78EE3BB");
                        events = app.GetType().InvokeMember("Events",
                            BindingFlags.GetProperty, null, app, null);
                        UCOMIConnectionPointContainer oConPtCon = (UCOMIConnectionPointContainer)app;
                        oConPtCon.FindConnectionPoint(ref riid, out this.m_oConnectionPoint);
                        if (this.m_oConnectionPoint != null)
                            this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
                        oConPtCon = null;
                    }
                    catch { return false; }
                    return m_Cookie > 0;
                }
            }
            /// <summary>
            /// The cookie and connection point are reset in the finally block even if Unadvise or a
            /// release throws.
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        if ((this.m_Cookie != 0) && (this.m_oConnectionPoint != null))
                        {
                            this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                            Globals.ReleaseComObject(this.m_oConnectionPoint);
                            Globals.ReleaseComObject(this.events);
                        }
                    }
                    catch { }
                    finally
                    {
                        this.m_Cookie = 0;
                        this.m_oConnectionPoint = null;
                    }
                }
            }
            #endregion

            #region Implements  ObroVik.MSO.IInfoPathApplicationEvents

            /// <summary>IInfoPathApplicationEvents.WindowActivate</summary>
            void IInfoPathApplicationEvents.WindowActivate(object document, object window)
            {
                // The outer try/finally makes sure the handler, the task panes and the argument
                // releases run even if the command bar work throws; such an exception still
                // propagates after the finally block.
                try
                {
                    try
                    {
                        // CommandBars is read late-bound from the activated window; if that fails,
                        // the error is swallowed and the bar loop runs with whatever
                        // CommandBarsObj held before.
                        owner.CommandBarsObj = window.GetType().InvokeMember("CommandBars",
                            BindingFlags.GetProperty, null, window, null) as _ICommandBars;
                    }
                    catch { }
                    // Command bars are refreshed only when the owner has a container.
                    if (owner.GetContainer() != null)
                    {
                        OBDELIXCommandBar bar = null;
                        // Walks the owner's registered bars, skips the explorer and inspector bar
                        // types, and ignores components that are not an OBDELIXCommandBar.
                        foreach (System.ComponentModel.IComponent cmp in owner.GetCommandBarList().GetValueList())
                            if (!((cmp is OBDELIXOlExplorerCommandBar) ||
                                (cmp is OBDELIXOlInspectorCommandBar)))
                                if (cmp is OBDELIXCommandBar)
                                {
                                    bar = cmp as OBDELIXCommandBar;
                                    bar.AddinModule = owner;
                                    // SupportedApps is treated as a bit mask. With HostType 0x10,
                                    // SupportedApps 0x13 gives 0x13 & 0x10 = 0x10, which matches,
                                    // so the bar is handled; 0x03 gives 0 and the bar is skipped.
                                    if ((bar.SupportedApps & owner.HostType) == owner.HostType)
                                    {
                                        // The bar object is looked up by name, then the bar is
                                        // added if it was never connected, or only its controls
                                        // are reconnected if it was.
                                        bar.CommandBarObj = owner.FindCommandBarObj(bar.CommandBarName);
                                        if (!((bool)bar._IsConnected))
                                            owner.InternalAddCmdBar(bar, true);
                                        else
                                            bar.ReconnectControls();
                                    }
                                }
                    }
                }
                finally
                {
                    // CommandBarsObj is cleared in every case, so it is only set while this
                    // activation is being handled.
                    owner.CommandBarsObj = null;
                    if (events != null)
                    {
                        // The handler runs after the command bars are refreshed, so it sees bars
                        // already attached to the new window.
                        events.DoWindowActivate(document, window);
                    }
                    // Task panes are added for the activated window only when the owner has a
                    // CTPFactory.
                    if (owner.CTPFactory != null)
                        owner.AddCustomTaskPanes(window, string.Empty);
                    // The document and window are released last, after both the handler and the
                    // task pane code have used them.
                    Globals.ReleaseComObject(document);
                    Globals.ReleaseComObject(window);
                }
            }
            /// <summary>IInfoPathApplicationEvents.WindowDeactivate</summary>
            void IInfoPathApplicationEvents.WindowDeactivate(object document, object window)
            {
                // Both COM arguments are released after forwarding, whether or not a handler is
                // set.
                if (events != null)
                {
                    events.DoWindowDeactivate(document, window);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }
            /// <summary>IInfoPathApplicationEvents.WindowSize</summary>
            void IInfoPathApplicationEvents.WindowSize(object document, object window)
            {
                if (events != null)
                {
                    events.DoWindowSize(document, window);
                }
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }
            /// <summary>IInfoPathApplicationEvents.XDocumentBeforeClose</summary>
            void IInfoPathApplicationEvents.XDocumentBeforeClose(object document, ref bool fCancel)
            {
                if (events != null)
                {
                    // fCancel is by reference, so the handler can keep the form from closing; the
                    // document is released either way.
                    events.DoXDocumentBeforeClose(document, ref fCancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IInfoPathApplicationEvents.XDocumentBeforePrint</summary>
            void IInfoPathApplicationEvents.XDocumentBeforePrint(object document, ref bool fCancel)
            {
                if (events != null)
                {
                    events.DoXDocumentBeforePrint(document, ref fCancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IInfoPathApplicationEvents.XDocumentBeforeSave</summary>
            void IInfoPathApplicationEvents.XDocumentBeforeSave(object document, ref bool fCancel)
            {
                if (events != null)
                {
                    events.DoXDocumentBeforeSave(document, ref fCancel);
                }
                Globals.ReleaseComObject(document);
            }
            /// <summary>IInfoPathApplicationEvents.NewXDocument</summary>
            void IInfoPathApplicationEvents.NewXDocument(object document)
            {
                // Unlike the passed-in document, this window is fetched here from the host, so
                // this method releases it too.
                object window = null;
                try
                {
                    if (events != null)
                    {
                        // The handler runs before the task panes are added.
                        events.DoNewXDocument(document);
                    }
                    // Without a CTPFactory the active window is never looked up.
                    if (owner.CTPFactory != null)
                        try
                        {
                            // ActiveWindow is read late-bound from the owner's host application at
                            // the moment the event fires, so the panes go to whichever window is
                            // active then.
                            window = owner.HostApplication.GetType().InvokeMember("ActiveWindow",
                                BindingFlags.GetProperty, null, owner.HostApplication, null);
                            owner.AddCustomTaskPanes(window, string.Empty);
                        }
                        finally
                        {
                            // The window is released only if the lookup returned one; if the
                            // getter threw, window is still null and the exception propagates
                            // after this block.
                            if (window != null)
                                Globals.ReleaseComObject(window);
                        }
                }
                finally
                {
                    // The outer finally releases the document even when the handler or the task
                    // pane code throws.
                    Globals.ReleaseComObject(document);
                }
            }
            /// <summary>IInfoPathApplicationEvents.XDocumentOpen</summary>
            void IInfoPathApplicationEvents.XDocumentOpen(object document)
            {
                // Same order as NewXDocument: forward the event, add task panes to the host's
                // active window and release it, then release the document in the outer finally.
                object window = null;
                try
                {
                    if (events != null)
                    {
                        events.DoXDocumentOpen(document);
                    }
                    if (owner.CTPFactory != null)
                        try
                        {
                            window = owner.HostApplication.GetType().InvokeMember("ActiveWindow",
                                BindingFlags.GetProperty, null, owner.HostApplication, null);
                            owner.AddCustomTaskPanes(window, string.Empty);
                        }
                        finally
                        {
                            if (window != null)
                                Globals.ReleaseComObject(window);
                        }
                }
                finally
                {
                    Globals.ReleaseComObject(document);
                }
            }
            /// <summary>IInfoPathApplicationEvents.XDocumentChange</summary>
            void IInfoPathApplicationEvents.XDocumentChange()
            {
                // The change event carries no arguments, so there is nothing to release.
                if (events != null)
                {
                    events.DoXDocumentChange();
                }
            }
            /// <summary>IInfoPathApplicationEvents.Quit</summary>
            void IInfoPathApplicationEvents.Quit()
            {
                // Office-tools sinks receive "Quit" before the InfoPath handler's DoQuit, matching
                // the other hosts' Quit handling.
                ConnectionPoint cSink = owner.FindSink(Consts.OBDELIXOfficeToolsID);
                if (cSink != null)
                    foreach (OBDELIXOfficeToolsSinkClass os in cSink)
                    {
                        os.DoEvent("Quit", null);
                    }

                if (events != null)
                {
                    events.DoQuit();
                }
            }
            #endregion
        }
        #endregion InfoPath 2002-2019

    }
}
