/*
 * Connects handlers for nine document events to a COM connection point, advising one new sink
 * helper per added handler and keeping each helper with its cookie in a list. The first add
 * creates the connection point and the list lazily through Init, using the container passed to the
 * constructor. Each remove unadvises the first helper whose delegate equals the given handler.
 * Removing the last helper releases the point and nulls the list, so the next add looks the point
 * up again. Every add and remove holds a lock on the provider, and all nine event kinds share one
 * connection point and one list.
 */
namespace Microsoft.Office.Interop.InfoPath
{
	using System.Runtime.InteropServices;
	using System.Collections;
	using System;
	
	 
	
	//===================================================================
	// Connection point container Event provider
	//===================================================================
	
	
	internal sealed partial class _XDocumentEventSink2_EventProvider : _XDocumentEventSink2_Event, IDisposable
	{
		public void add_OnSign(_XDocumentEventSink2_OnSignEventHandler handler)
		{			
			lock (this)
			{
				// Init runs on the first add of any of the nine events, or after the last helper
				// of any kind was removed.
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				// Advise returns the cookie through out; the helper keeps it because Unadvise
				// later needs exactly this value.
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnSignDelegate = handler;
				// Without this entry the remove methods could not find the helper's cookie to
				// unadvise it.
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		/// <summary>
		/// Finds the first sink holding an equal delegate; duplicates need one remove each. With no
		/// sinks yet, or after all were removed, the list is null and this does nothing.
		/// </summary>
		public void remove_OnSign(_XDocumentEventSink2_OnSignEventHandler handler)
		{
			lock (this)
			{
				if(m_aEventSinkHelpers == null)
				{
					return;
				}
				
				// Unlike the other remove methods, this one returns early on a null list instead
				// of treating it as a count of zero.
				int count = m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnSignDelegate != null && sinkHelper.m_OnSignDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						// count is the list size before RemoveAt: with three helpers, say one for
						// OnSign and two for OnLoad, removing the OnSign one sees 3 and leaves the
						// point connected.
						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnSaveRequest(_XDocumentEventSink2_OnSaveRequestEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// Only this delegate is set, so the helper forwards OnSaveRequest calls and
				// ignores the other eight callbacks.
				eventSink.m_OnSaveRequestDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnSaveRequest(_XDocumentEventSink2_OnSaveRequestEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					// The null check skips helpers added for other events; Equals compares
					// delegates by target and method, so a new delegate built from the same method
					// on the same object still matches.
					if(sinkHelper.m_OnSaveRequestDelegate != null && sinkHelper.m_OnSaveRequestDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						// The cookie passed here is the one Advise returned when this helper was
						// added.
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnContextChange(_XDocumentEventSink2_OnContextChangeEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				// Zero is only a placeholder; Advise overwrites it through the out parameter.
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnContextChangeDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnContextChange(_XDocumentEventSink2_OnContextChangeEventHandler handler)
		{
			lock (this)
			{
				
				// A null list means no helper exists yet or the last one was removed; count 0 then
				// skips the loop.
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnContextChangeDelegate != null && sinkHelper.m_OnContextChangeDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							// ReleaseComObject drops the runtime's reference to the connection
							// point; the container itself is kept for the next Init.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnMergeRequest(_XDocumentEventSink2_OnMergeRequestEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				// If Advise throws, the exception leaves the lock and the helper is neither given
				// a handler nor listed, but an Init that ran just before stays in effect.
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnMergeRequestDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnMergeRequest(_XDocumentEventSink2_OnMergeRequestEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnMergeRequestDelegate != null && sinkHelper.m_OnMergeRequestDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							// Nulling the list as well as the point keeps the two in step: either
							// both are set or both are null.
							m_aEventSinkHelpers = null;
						}
						// Only the first match is removed; the break also avoids reading index
						// count-1 after the list shrank by one.
						break;
					}	
				}
			}			
		}
		 

		public void add_OnSubmitRequest(_XDocumentEventSink2_OnSubmitRequestEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// The handler is stored after Advise, so a callback raised during Advise finds a
				// null delegate and is dropped.
				eventSink.m_OnSubmitRequestDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnSubmitRequest(_XDocumentEventSink2_OnSubmitRequestEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					// The cast holds because only _XDocumentEventSink2_SinkHelper instances are
					// ever added to this list.
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnSubmitRequestDelegate != null && sinkHelper.m_OnSubmitRequestDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnVersionUpgrade(_XDocumentEventSink2_OnVersionUpgradeEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// Passing a null handler stores null, so the helper stays advised but forwards
				// nothing, and a remove with null never matches it because of the null check.
				eventSink.m_OnVersionUpgradeDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnVersionUpgrade(_XDocumentEventSink2_OnVersionUpgradeEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnVersionUpgradeDelegate != null && sinkHelper.m_OnVersionUpgradeDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						// Example: with a single OnVersionUpgrade helper, removing it sees count
						// 1, unadvises, then releases the point and nulls the list.
						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnAfterImport(_XDocumentEventSink2_OnAfterImportEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnAfterImportDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnAfterImport(_XDocumentEventSink2_OnAfterImportEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					// A handler not found in the list leaves everything unchanged, including the
					// connection point.
					if(sinkHelper.m_OnAfterImportDelegate != null && sinkHelper.m_OnAfterImportDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnSwitchView(_XDocumentEventSink2_OnSwitchViewEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// Each add creates its own helper and COM connection, so adding one handler twice
				// gives two helpers and two callbacks per event.
				eventSink.m_OnSwitchViewDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnSwitchView(_XDocumentEventSink2_OnSwitchViewEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnSwitchViewDelegate != null && sinkHelper.m_OnSwitchViewDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 

		public void add_OnLoad(_XDocumentEventSink2_OnLoadEventHandler handler)
		{			
			lock (this)
			{
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_XDocumentEventSink2_SinkHelper eventSink = new _XDocumentEventSink2_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// The list adds at the end, so removes search helpers in the order their handlers
				// were added.
				eventSink.m_OnLoadDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnLoad(_XDocumentEventSink2_OnLoadEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_XDocumentEventSink2_SinkHelper sinkHelper = (_XDocumentEventSink2_SinkHelper)m_aEventSinkHelpers[index];

					// When several helpers hold equal OnLoad delegates, the earliest added one is
					// unadvised first.
					if(sinkHelper.m_OnLoadDelegate != null && sinkHelper.m_OnLoadDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}	
				}
			}			
		}
		 
		 
		
		//===================================================================
		// Constructs and initialize event provider
		//===================================================================
		
	    public _XDocumentEventSink2_EventProvider(object cp)
    	{
			// The cast throws InvalidCastException when the object is not a
			// UCOMIConnectionPointContainer; no connection is made until the first add.
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)cp;
		}
		
		
		//===================================================================
		//  Lazy init of the connection point and EventSink collection
		//===================================================================
		
		private void Init()
		{
			UCOMIConnectionPoint cp = null;

			//
			// Locate CP for this EP
			//
			
			Guid g = new Guid(new byte[]{0x63, 0xd5, 0x6c, 0x9, 0x86, 0x7, 0xd1, 0x11, 0x95, 0xfa, 0x0, 0x80, 0xc7, 0x8e, 0xe3, 0xbb});
			// Interop turns a failing HRESULT from FindConnectionPoint into an exception, so the
			// point and the list are then left null and the next add tries again.
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out cp);
			m_ConnectionPoint = (UCOMIConnectionPoint)cp;
			
			//
			// Initialize Sink list
			//
			
			m_aEventSinkHelpers = new ArrayList();
						
		}

		
		public void Dispose()
		{
			// Dispose calls Finalize itself and then SuppressFinalize, so the garbage collector
			// does not call the finalizer a second time.
			Finalize();
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Set once by the constructor and not released here; Init uses it each time the point must
		/// be looked up again.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Shared by all nine events; the add methods test whether it is null to decide if Init is
		/// needed.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;
	}
	 
	 
}
