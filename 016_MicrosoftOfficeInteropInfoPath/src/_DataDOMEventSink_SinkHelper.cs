/*
 * Acts as the COM sink for the three data-change callbacks, passing each call's event object to
 * the matching delegate field and doing nothing when that field is null. The provider sets only
 * one delegate per helper and writes in the cookie that Advise returned, which it later uses to
 * unadvise.
 */
namespace Microsoft.Office.Interop.InfoPath
{
	using System.Runtime.InteropServices;
		
	/// <summary>
	/// No class interface is generated, so COM sees only the implemented sink interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _DataDOMEventSink_SinkHelper : _DataDOMEventSink
	{	
		public void OnAfterChange(Microsoft.Office.Interop.InfoPath.DataDOMEventObject a)
		{
			if(this.m_OnAfterChangeDelegate != null)
			{
				m_OnAfterChangeDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnValidate(Microsoft.Office.Interop.InfoPath.DataDOMEventObject a)
		{
			if(this.m_OnValidateDelegate != null)
			{
				m_OnValidateDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnBeforeChange(Microsoft.Office.Interop.InfoPath.DataDOMEventObject a)
		{
			if(this.m_OnBeforeChangeDelegate != null)
			{
				m_OnBeforeChangeDelegate(a);
				return;
			}
			
		}
		 
		
		
		
		public _DataDOMEventSink_OnAfterChangeEventHandler m_OnAfterChangeDelegate;
		public _DataDOMEventSink_OnValidateEventHandler m_OnValidateDelegate;
		public _DataDOMEventSink_OnBeforeChangeEventHandler m_OnBeforeChangeDelegate;
		public int m_dwCookie;
		
		//
		// Constructor just zeros out the cookie
		//
		
		internal _DataDOMEventSink_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnAfterChangeDelegate = null;
			m_OnValidateDelegate = null;
			m_OnBeforeChangeDelegate = null;
		}
	};
	 
	 
}
