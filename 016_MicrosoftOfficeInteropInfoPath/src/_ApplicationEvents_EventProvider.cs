/*
 * Bridges COM connection-point events from an application object to .NET event subscribers. The
 * constructor only stores the container. The first add on any of the ten events calls Init, which
 * looks up the connection point and creates the helper list. Each add builds a fresh
 * _ApplicationEvents_SinkHelper that holds just that one delegate, advises it on the shared
 * connection point and records its cookie. Each remove finds the helper that carries that
 * delegate, unadvises it, and releases the connection point once the list becomes empty. Every
 * accessor locks on the instance, so only one thread at a time changes the list or the connection
 * point.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.InfoPath;
    
    internal sealed partial class _ApplicationEvents_EventProvider : _ApplicationEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and read only by Init, which asks it for the connection
        /// point.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one helper for each live subscription, across all ten events. It is null before
        /// the first add and becomes null again after the last remove, together with
        /// m_ConnectionPoint.
        /// </summary>
        private ArrayList m_aEventSinkHelpers = null;
        /// <summary>
        /// Null means either that Init has not run or that the last subscriber was removed. Each
        /// add accessor tests this field to decide whether to call Init.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint = null;
        /// <summary>
        /// Called under the lock from an add accessor, and only while m_ConnectionPoint is null. At
        /// that point the list is null as well, so creating a new list loses no helpers.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint tmpConnectionPoint = null;
            // Interface ID passed to FindConnectionPoint to pick which of the container's
            // connection points the sinks are advised on.
            Guid _SinkIID = new Guid("096CD72D-0786-11D1-95FA-0080C78EE3BB");
            // A failing HRESULT is raised as an exception here, before either field is assigned.
            // m_ConnectionPoint then stays null, and the next add calls Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref _SinkIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        #region _ApplicationEvents_Event Members

        /// <summary>
        /// Each accessor pair below follows the same pattern and differs only in which helper
        /// delegate field it sets or compares.
        /// </summary>
        public event _ApplicationEvents_XDocumentChangeEventHandler XDocumentChange
        {
            // Subscribes one delegate. The helper made here carries only this event's delegate, so
            // the source gets a separate connection for every handler added, even for several
            // handlers on the same event.
            add
            {
                // All accessors lock on the same instance. Two first subscribers therefore cannot
                // both see a null connection point and both run Init.
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // Advise hands the managed helper to COM as the sink and returns a cookie that
                    // identifies this one connection. If Advise throws, the helper never reaches
                    // the list, so no remove will find it.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    // Unadvise needs this cookie to cut exactly this connection, and the helper is
                    // the only place it is kept.
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_XDocumentChangeDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes at most one helper per call: the first one whose XDocumentChange delegate
            // equals value. A delegate added twice needs two removes. Nothing changes if no helper
            // matches or the list is null.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    // The count is taken before any removal. A null list, meaning nothing was
                    // added or everything was removed, gives 0 and skips the loop.
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            // Helpers created for other events have null here and are passed over.
                            // Delegate.Equals compares target and method, so a separately built
                            // delegate for the same method and instance still matches the stored
                            // one.
                            if (_EventSinkHelper.m_XDocumentChangeDelegate != null && _EventSinkHelper.m_XDocumentChangeDelegate.Equals(value))
                            {
                                // Example: the list is [Quit helper, XDocumentChange helper] and
                                // _Count is 2. Index 0 has a null delegate here and is skipped.
                                // Index 1 matches and is removed and unadvised. Because _Count is
                                // not 1, the connection point stays open for the Quit helper.
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // _Count is the size before RemoveAt, so 1 means the list is now
                                // empty. The connection point is released and both fields are
                                // nulled, so the next add runs Init from scratch.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Leaving right after RemoveAt means the shifted indices of the
                                // remaining helpers are never read.
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_QuitEventHandler Quit
        {
            // The helper still receives every _ApplicationEvents call from the source. It forwards
            // only Quit, because all of its other delegate fields stay null.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // The same lazy Init check appears in every add accessor, so whichever event
                    // is subscribed first sets up the shared connection point.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_QuitDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Only helpers whose m_QuitDelegate is set can match here, so a Quit remove never
            // unadvises a helper that was added for another event.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_QuitDelegate != null && _EventSinkHelper.m_QuitDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                if (_Count == 1)
                                {
                                    // ReleaseComObject drops the runtime's reference to the
                                    // connection point. The field must not be used afterwards,
                                    // which is why it is set to null immediately.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_XDocumentOpenEventHandler XDocumentOpen
        {
            // The provider only stores the delegate. The document argument reaches the handler
            // later through the helper's XDocumentOpen method.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // Each Advise yields its own cookie, so two helpers advised for the same
                    // handler can be unadvised independently.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_XDocumentOpenDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removing a handler that was never added does nothing: the loop ends without a match
            // and no field changes.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_XDocumentOpenDelegate != null && _EventSinkHelper.m_XDocumentOpenDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // The last-helper test counts subscriptions for all events, not
                                // just XDocumentOpen. While other events still have helpers, the
                                // connection point is kept.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_NewXDocumentEventHandler NewXDocument
        {
            // Adds one more connection on the shared point. For example, three handlers spread
            // over any events mean three advised helpers, each called by the source for every
            // event it raises.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_NewXDocumentDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // The scan runs from index 0 in add order, so when duplicates exist, the
            // earliest-added matching helper is the one unadvised.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_NewXDocumentDelegate != null && _EventSinkHelper.m_NewXDocumentDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // Only the removal of the very last helper, for whichever event it
                                // was, tears down the connection point.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_XDocumentBeforeSaveEventHandler XDocumentBeforeSave
        {
            // The helper passes Cancel by reference to this handler, so a value the handler sets
            // is written back to the COM caller.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // If the source calls the sink between this Advise and the two assignments
                    // that follow, the helper's null check makes that call do nothing.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_XDocumentBeforeSaveDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Same single-match removal as the other events, compared against
            // m_XDocumentBeforeSaveDelegate.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_XDocumentBeforeSaveDelegate != null && _EventSinkHelper.m_XDocumentBeforeSaveDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // A list that held this helper plus others keeps the connection
                                // point open after this removal.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_XDocumentBeforePrintEventHandler XDocumentBeforePrint
        {
            // As with the save event, the handler gets a by-reference Cancel through the helper.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // The cookie is read only after Advise succeeds, and the helper is listed only
                    // after that, so a failed Advise leaves the list unchanged.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_XDocumentBeforePrintDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Matches on m_XDocumentBeforePrintDelegate only. A helper for the save or close event
            // with the same handler method is a different delegate type and lives in a different
            // field.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_XDocumentBeforePrintDelegate != null && _EventSinkHelper.m_XDocumentBeforePrintDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // When this is the sole subscription, removing it also releases
                                // the connection point.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_XDocumentBeforeCloseEventHandler XDocumentBeforeClose
        {
            // The handler's Cancel argument is passed through by reference, just as for save and
            // print.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // The helper object is what COM calls back into, and the list entry keeps that
                    // object reachable until remove takes it out.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_XDocumentBeforeCloseDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Performs one unadvise per matching call, found by a linear scan of all helpers.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_XDocumentBeforeCloseDelegate != null && _EventSinkHelper.m_XDocumentBeforeCloseDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // _Count is captured before RemoveAt, so this test means the list
                                // has just become empty.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_WindowSizeEventHandler WindowSize
        {
            // The handler receives the document and window arguments exactly as the helper gets
            // them from the source.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // A fresh helper and cookie are created even when the same delegate is already
                    // subscribed.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_WindowSizeDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Delegate equality decides the match, so unsubscribing needs a delegate equal to the
            // one that was added.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_WindowSizeDelegate != null && _EventSinkHelper.m_WindowSizeDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // Releasing here and nulling both fields returns the provider to
                                // its just-constructed state.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_WindowDeactivateEventHandler WindowDeactivate
        {
            // Same single-delegate helper pattern, storing the handler in
            // m_WindowDeactivateDelegate.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // The connection point used here is the one shared by all ten events, created
                    // by whichever add ran Init.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_WindowDeactivateDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // If the list is null, the count is 0 and the accessor returns without touching the
            // connection point.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_WindowDeactivateDelegate != null && _EventSinkHelper.m_WindowDeactivateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // A remove that leaves the list empty releases the COM connection
                                // point.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        public event _ApplicationEvents_WindowActivateEventHandler WindowActivate
        {
            // Same single-delegate helper pattern, storing the handler in
            // m_WindowActivateDelegate.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ApplicationEvents_SinkHelper _EventSinkHelper = new _ApplicationEvents_SinkHelper();
                    int _Cookie = 0;
                    // Each handler gets its own advised helper and its own cookie.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_WindowActivateDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Only the first helper whose m_WindowActivateDelegate equals value is removed.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    int _Index = 0;
                    int _Count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    if (_Index < _Count)
                    {
                        do
                        {
                            _ApplicationEvents_SinkHelper _EventSinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[_Index];
                            if (_EventSinkHelper.m_WindowActivateDelegate != null && _EventSinkHelper.m_WindowActivateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // Because the count is taken before removal, a value of 1 means no
                                // subscriptions remain.
                                if (_Count == 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            _Index++;
                        }
                        while (_Index < _Count);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// On a COM object this cast queries for the connection-point container interface and
        /// throws InvalidCastException if the object lacks it. Nothing is advised until the first
        /// add.
        /// </summary>
        public _ApplicationEvents_EventProvider(object ContainerObject)
        {
            m_ConnectionPointContainer = ((UCOMIConnectionPointContainer)(ContainerObject));
        }
        /// <summary>
        /// Invokes Finalize through reflection; MethodInfo.Invoke dispatches virtually, so any
        /// finalizer override on this type runs now, and without one, object's empty Finalize runs.
        /// SuppressFinalize then stops the garbage collector from running it a second time.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
