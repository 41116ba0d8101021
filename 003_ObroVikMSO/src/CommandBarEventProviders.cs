/*
 * Adapts COM connection-point events from command bar buttons and combo boxes to .NET events. Each
 * provider wraps a connection-point container passed in as an object, and on the first added
 * handler it looks up the connection point for a fixed interface identifier. Every added handler
 * gets its own sink helper, which is advised separately, keeps the cookie returned by Advise and
 * forwards the COM callback to that one delegate. Removing a handler unadvises its sink, and
 * removing the last one drops the connection point, so the next add looks it up again. Dispose
 * unadvises every remaining sink under the same lock and releases the connection point.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace ObroVik.MSO
{
    #region _ICommandBarButtonEvents_EventProvider

    /// <summary>
    /// Exposes the Click event over a COM connection point. m_aEventSinkHelpers and
    /// m_ConnectionPoint are created together by Init and cleared together when the last handler is
    /// removed, so a null connection point means no sink from this provider is advised.
    /// </summary>
    internal sealed class _ICommandBarButtonEvents_EventProvider :
        _ICommandBarButtonEvents_Event,
        System.IDisposable
    {
        // events support
        ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until the first Click handler is added, and reset to null when the last one is
        /// removed.
        /// </summary>
        UCOMIConnectionPoint m_ConnectionPoint;
        UCOMIConnectionPointContainer m_ConnectionPointContainer;

        public _ICommandBarButtonEvents_EventProvider(Object A_1)
        {
            // The cast runs at construction, so an argument that does not implement the container
            // interface throws InvalidCastException here rather than on first subscription.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)A_1;

        }// _ICommandBarButtonEvents_EventProvider()

        /// <summary>
        /// Set before any unadvise work, so a second call, from code or from the finalizer, does
        /// nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Finalization runs Dispose, so sinks still advised when the provider is collected are
        /// unadvised then.
        /// </summary>
        ~_ICommandBarButtonEvents_EventProvider()
        {
            Dispose();
        }//_ICommandBarButtonEvents_EventProvider()

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;

                // Locks on this, the same monitor the add and remove accessors take, so the sink
                // list cannot change while it is walked.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // No handler was added, or the last one was removed; nothing from this
                    // provider is advised.
                    if (m_ConnectionPoint == null)
                        return;
                    int nCount = m_aEventSinkHelpers.Count;
                    int nCnt = 0;
                    // Guards the do-while, whose body would otherwise index an empty list.
                    if (nCnt >= nCount)
                        return;
                    do
                    {
                        _ICommandBarButtonEvents_SinkHelper tmp = (_ICommandBarButtonEvents_SinkHelper)(m_aEventSinkHelpers[nCnt]);
                        // Each sink is unadvised with the cookie it stored at Advise time, in list
                        // order.
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        nCnt++;
                    }
                    while (nCnt < nCount);
                    // Reached only after every sink was unadvised; an exception from Unadvise or
                    // the release ends Dispose without rethrowing.
                    Globals.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception) { return; }
                finally { System.Threading.Monitor.Exit(this); }
            }
            System.GC.SuppressFinalize(this);
        }// dispose()

        /// <summary>
        /// Called lazily from the add accessor while the lock is held. It finds the connection
        /// point for the interface identifier built from the 16-byte array and starts an empty sink
        /// list; a failing lookup throws out of the add accessor.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint cpoint = null;

            byte[] byteGuid = { 0x51, 0x03, 0x0C, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };
            System.Guid guid = new System.Guid(byteGuid);

            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cpoint);
            m_ConnectionPoint = cpoint;
            m_aEventSinkHelpers = new ArrayList();
        }// Init() 

        // events
        public event _CommandBarButtonEvents_ClickEventHandler Click
        {
            // Each handler gets its own sink and cookie instead of being combined into one
            // delegate, so adding the same handler twice advises two sinks and Click calls it
            // twice.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ICommandBarButtonEvents_SinkHelper pSink = new _ICommandBarButtonEvents_SinkHelper();
                    int nCookie = 0;
                    // The sink is advised before it is stored; if Advise throws, it never enters
                    // the list and finally still releases the lock.
                    m_ConnectionPoint.Advise(pSink, out nCookie);
                    pSink.m_dwCookie = nCookie;
                    pSink.m_ClickDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
                }
                finally { System.Threading.Monitor.Exit(this); }
            }
            // Removes only the first sink whose delegate equals value, so a handler added twice
            // must be removed twice; an unknown handler is ignored.
            remove
            {
                _ICommandBarButtonEvents_SinkHelper pSink;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_aEventSinkHelpers == null || m_aEventSinkHelpers.Count == 0)
                    {
                        return;
                    }
                    for (int nCnt = 0; nCnt < m_aEventSinkHelpers.Count; nCnt++)
                    {
                        pSink = (_ICommandBarButtonEvents_SinkHelper)m_aEventSinkHelpers[nCnt];
                        if (null != pSink.m_ClickDelegate)
                        {
                            if (pSink.m_ClickDelegate.Equals(value))
                            {
                                // Taken out of the list before Unadvise, and the loop breaks right
                                // after, so the shifted indices are never read.
                                m_aEventSinkHelpers.RemoveAt(nCnt);

                                m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                                // When the last sink goes, both fields are nulled, so the next add
                                // calls Init again for a fresh connection point.
                                if (m_aEventSinkHelpers.Count == 0)
                                {
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally { System.Threading.Monitor.Exit(this); }
            }
        }
    }// _ICommandBarButtonEvents_EventProvider

    #endregion

    #region _ICommandBarButtonEvents_SinkHelper

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event interface, which the
    /// connection point calls into.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _ICommandBarButtonEvents_SinkHelper : _ICommandBarButtonEvents
    {
        /// <summary>
        /// Set by the provider right after Advise; while null, callbacks are ignored.
        /// </summary>
        public _CommandBarButtonEvents_ClickEventHandler m_ClickDelegate = null;
        /// <summary>
        /// Cookie returned by Advise, used by Unadvise in both remove and Dispose.
        /// </summary>
        public int m_dwCookie = 0;
        internal _ICommandBarButtonEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ClickDelegate = null;
        }// _ICommandBarButtonEvents_SinkHelper()

        /// <summary>
        /// Called by COM when the button fires; A_2 is passed by ref, so a handler's change to it
        /// goes back to the caller.
        /// </summary>
        public void Click(ICommandBarButton A_1, ref bool A_2)
        {
            if (m_ClickDelegate != null)
                m_ClickDelegate(A_1, ref A_2);
        }// Click()
    }// _ICommandBarButtonEvents_SinkHelper

    #endregion

    #region _ICommandBarComboBoxEvents_EventProvider

    /// <summary>
    /// Uses the same scheme as the button provider, for the Change event and with a different
    /// interface identifier in Init.
    /// </summary>
    internal sealed class _ICommandBarComboBoxEvents_EventProvider :
        _ICommandBarComboBoxEvents_Event, System.IDisposable
    {
        // events support
        ArrayList m_aEventSinkHelpers;

        UCOMIConnectionPoint m_ConnectionPoint;
        UCOMIConnectionPointContainer m_ConnectionPointContainer;

        public _ICommandBarComboBoxEvents_EventProvider(Object A_1)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)A_1;
        }// _ICommandBarComboBoxEvents_EventProvider()

        /// <summary>
        /// Set before any unadvise work, so finalizer and explicit calls release sinks only once.
        /// </summary>
        private bool disposed = false;

        ~_ICommandBarComboBoxEvents_EventProvider()
        {
            Dispose();
        }//_ICommandBarComboBoxEvents_EventProvider()

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;

                // Same monitor as the Change accessors, so the list cannot change during the walk.
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                        return;
                    int nCount = m_aEventSinkHelpers.Count;
                    int nCnt = 0;
                    if (nCnt >= nCount)
                        return;
                    do
                    {
                        _ICommandBarComboBoxEvents_SinkHelper tmp = (_ICommandBarComboBoxEvents_SinkHelper)(m_aEventSinkHelpers[nCnt]);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        nCnt++;
                    }
                    while (nCnt < nCount);
                    Globals.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception) { return; }
                finally { System.Threading.Monitor.Exit(this); }
            }
            System.GC.SuppressFinalize(this);
        }//dispose()

        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint cpoint = null;

            // A different identifier from the button provider, so this provider attaches to the
            // combo box event connection point.
            byte[] byteGuid = { 0x54, 0x03, 0x0C, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };
            System.Guid guid = new System.Guid(byteGuid);

            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cpoint);
            m_ConnectionPoint = cpoint;

            m_aEventSinkHelpers = new ArrayList();
        }// Init() 

        // events
        public event _CommandBarComboBoxEvents_ChangeEventHandler Change
        {
            // One sink per added handler; a duplicate handler is advised twice and called twice
            // per Change.
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ICommandBarComboBoxEvents_SinkHelper pSink = new _ICommandBarComboBoxEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out nCookie);
                    pSink.m_dwCookie = nCookie;
                    pSink.m_ChangeDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
                }
                finally { System.Threading.Monitor.Exit(this); }
            }
            // Only the first equal delegate is removed; after the last one, both fields go null
            // and a later add runs Init again.
            remove
            {
                _ICommandBarComboBoxEvents_SinkHelper pSink;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_aEventSinkHelpers == null || m_aEventSinkHelpers.Count == 0)
                    {
                        return;
                    }
                    for (int nCnt = 0; nCnt < m_aEventSinkHelpers.Count; nCnt++)
                    {
                        pSink = (_ICommandBarComboBoxEvents_SinkHelper)m_aEventSinkHelpers[nCnt];
                        if (null != pSink.m_ChangeDelegate)
                        {
                            if (pSink.m_ChangeDelegate.Equals(value))
                            {
                                // Removed before Unadvise, and the loop breaks at once, so no
                                // shifted index is read.
                                m_aEventSinkHelpers.RemoveAt(nCnt);

                                m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                                if (m_aEventSinkHelpers.Count == 0)
                                {
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally { System.Threading.Monitor.Exit(this); }
            }
        }

    }// _ICommandBarComboBoxEvents_EventProvider

    #endregion

    #region _ICommandBarComboBoxEvents_SinkHelper

    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _ICommandBarComboBoxEvents_SinkHelper : _ICommandBarComboBoxEvents
    {
        public _CommandBarComboBoxEvents_ChangeEventHandler m_ChangeDelegate = null;
        public int m_dwCookie = 0;
        internal _ICommandBarComboBoxEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangeDelegate = null;
        }// _ICommandBarComboBoxEvents_SinkHelper()

        /// <summary>
        /// Forwards the COM Change callback to the single delegate stored by the provider, or does
        /// nothing while it is null.
        /// </summary>
        public void Change(ICommandBarComboBox A_1)
        {
            if (m_ChangeDelegate != null)
                m_ChangeDelegate(A_1);
        }// Change()
    }// _ICommandBarComboBoxEvents_SinkHelper

    #endregion
}
