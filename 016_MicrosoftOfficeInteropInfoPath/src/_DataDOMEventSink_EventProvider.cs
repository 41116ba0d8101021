/*
 * Turns subscriptions to three data-change events into COM connection-point advisements, with one
 * sink helper per added handler. The first add looks up the connection point from the container
 * given to the constructor and creates the sink list. Each add then advises a fresh helper,
 * records its cookie and handler, and keeps it in the list. Removing unadvises the first helper
 * holding an equal delegate; when that was the only helper left, it releases the point and drops
 * the list so a later add starts over. Every add and remove locks on the provider instance.
 */
namespace Microsoft.Office.Interop.InfoPath
{
	using System.Runtime.InteropServices;
	using System.Collections;
	using System;
	
	 
	
	//===================================================================
	// Connection point container Event provider
	//===================================================================
	
	
	internal sealed partial class _DataDOMEventSink_EventProvider : _DataDOMEventSink_Event, IDisposable
	{
		public void add_OnAfterChange(_DataDOMEventSink_OnAfterChangeEventHandler handler)
		{			
			lock (this)
			{
				// Null both before the first add and after the last remove released the point, so
				// Init runs again in either case.
				if(m_ConnectionPoint == null)
				{
					Init();
				}
					
				//
				// Create a new sink
				//				
				_DataDOMEventSink_SinkHelper eventSink = new _DataDOMEventSink_SinkHelper();
				int cookie = 0;
			
				// Advise runs before the delegate is stored, so a callback arriving in that gap
				// reaches a helper whose delegate is still null and does nothing; if Advise
				// throws, the helper never reaches the list.
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnAfterChangeDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		/// <summary>
		/// Removes only the first sink whose delegate equals the handler; a handler added twice
		/// needs two removes. Calling this before any add, or after the last sink was removed,
		/// finds a null list and does nothing.
		/// </summary>
		public void remove_OnAfterChange(_DataDOMEventSink_OnAfterChangeEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_DataDOMEventSink_SinkHelper sinkHelper = (_DataDOMEventSink_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnAfterChangeDelegate != null && sinkHelper.m_OnAfterChangeDelegate.Equals(handler))
					{				
						m_aEventSinkHelpers.RemoveAt(index);						
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

						// count is the size before RemoveAt, so 1 means the removed helper was the
						// last one; with both an OnAfterChange and an OnValidate handler added,
						// removing one sees count 2 and keeps the point connected.
						if(count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stopping here also keeps the loop from indexing past the list, since
						// count was not lowered after RemoveAt.
						break;
					}	
				}
			}			
		}
		 

		public void add_OnValidate(_DataDOMEventSink_OnValidateEventHandler handler)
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
				_DataDOMEventSink_SinkHelper eventSink = new _DataDOMEventSink_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				// Only this one delegate is set on the helper, so its other two callbacks forward
				// nothing.
				eventSink.m_OnValidateDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnValidate(_DataDOMEventSink_OnValidateEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_DataDOMEventSink_SinkHelper sinkHelper = (_DataDOMEventSink_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnValidateDelegate != null && sinkHelper.m_OnValidateDelegate.Equals(handler))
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
		 

		public void add_OnBeforeChange(_DataDOMEventSink_OnBeforeChangeEventHandler handler)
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
				_DataDOMEventSink_SinkHelper eventSink = new _DataDOMEventSink_SinkHelper();
				int cookie = 0;
			
				m_ConnectionPoint.Advise(eventSink, out cookie);					
				eventSink.m_dwCookie = cookie;
				eventSink.m_OnBeforeChangeDelegate = handler;
				m_aEventSinkHelpers.Add(eventSink);				
			}				
		}

		public void remove_OnBeforeChange(_DataDOMEventSink_OnBeforeChangeEventHandler handler)
		{
			lock (this)
			{
				
				int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
		
				for (int index = 0; index < count; index++)
				{
					_DataDOMEventSink_SinkHelper sinkHelper = (_DataDOMEventSink_SinkHelper)m_aEventSinkHelpers[index];

					if(sinkHelper.m_OnBeforeChangeDelegate != null && sinkHelper.m_OnBeforeChangeDelegate.Equals(handler))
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
		
	    public _DataDOMEventSink_EventProvider(object cp)
    	{
			// The cast throws InvalidCastException if the object does not implement
			// UCOMIConnectionPointContainer; nothing is connected until the first add.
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
			
			Guid g = new Guid(new byte[]{0x67, 0xd5, 0x6c, 0x9, 0x86, 0x7, 0xd1, 0x11, 0x95, 0xfa, 0x0, 0x80, 0xc7, 0x8e, 0xe3, 0xbb});
			// The container returns the connection point matching the GUID built above; the sink
			// list is created only here, so the Add calls made after Init can rely on it.
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out cp);
			m_ConnectionPoint = (UCOMIConnectionPoint)cp;
			
			//
			// Initialize Sink list
			//
			
			m_aEventSinkHelpers = new ArrayList();
						
		}

		
		public void Dispose()
		{
			// Dispose invokes Finalize itself, then SuppressFinalize keeps the garbage collector
			// from calling the finalizer a second time.
			Finalize();
			GC.SuppressFinalize(this);
		}
		
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Null until the first add and again after the last remove; holds the helpers in the order
		/// they were added.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;
	}
	 
	 
}
