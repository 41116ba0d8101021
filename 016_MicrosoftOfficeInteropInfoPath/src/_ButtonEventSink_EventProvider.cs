/*
 * Connects .NET OnClick subscribers to a COM connection point. The first add calls Init to look up
 * the connection point and create the list. Each add advises a new _ButtonEventSink_SinkHelper
 * that holds one delegate and its cookie. Each remove unadvises the first matching helper and
 * releases the connection point once none remain. Both accessors lock on the instance.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.InfoPath;
    
    internal sealed partial class _ButtonEventSink_EventProvider : _ButtonEventSink_Event, IDisposable
    {
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers = null;
        private UCOMIConnectionPoint m_ConnectionPoint = null;
        /// <summary>
        /// Runs only while m_ConnectionPoint is null. If FindConnectionPoint throws, both fields
        /// stay unset and the next add tries again.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint tmpConnectionPoint = null;
            // Selects which of the container's connection points the helpers are advised on.
            Guid _SinkIID = new Guid("096CD6AB-0786-11D1-95FA-0080C78EE3BB");
            m_ConnectionPointContainer.FindConnectionPoint(ref _SinkIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public event _ButtonEventSink_OnClickEventHandler OnClick
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ButtonEventSink_SinkHelper _EventSinkHelper = new _ButtonEventSink_SinkHelper();
                    int _Cookie = 0;
                    // Every handler gets its own connection and cookie, so adding the same
                    // delegate twice advises two helpers.
                    m_ConnectionPoint.Advise(_EventSinkHelper, out _Cookie);
                    _EventSinkHelper.m_dwCookie = _Cookie;
                    _EventSinkHelper.m_OnClickDelegate = value;
                    m_aEventSinkHelpers.Add(_EventSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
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
                            _ButtonEventSink_SinkHelper _EventSinkHelper = (_ButtonEventSink_SinkHelper)m_aEventSinkHelpers[_Index];
                            // Only the first helper whose OnClick delegate equals value is
                            // removed. For example, adding handler h twice and removing it once
                            // leaves one helper advised and the connection point open.
                            if (_EventSinkHelper.m_OnClickDelegate != null && _EventSinkHelper.m_OnClickDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(_Index);
                                m_ConnectionPoint.Unadvise(_EventSinkHelper.m_dwCookie);
                                // _Count was taken before RemoveAt, so 1 means the list has just
                                // become empty and the connection point can be released.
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
        /// <summary>
        /// The cast queries the COM object for the container interface and throws if the object
        /// lacks it. Connecting waits until the first add.
        /// </summary>
        public _ButtonEventSink_EventProvider(object ContainerObject)
        {
            m_ConnectionPointContainer = ((UCOMIConnectionPointContainer)(ContainerObject));
        }
        public void Dispose()
        {
            // Runs any Finalize override now through reflection, then suppresses the garbage
            // collector's own finalizer call.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
