/*
 * Receives click callbacks as a COM sink and passes each event object to the delegate field when
 * one is set; with no delegate the call returns without doing anything.
 */
namespace Microsoft.Office.Interop.InfoPath
{
	using System.Runtime.InteropServices;
		
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ButtonEventSink_SinkHelper : _ButtonEventSink
	{	
		public void OnClick(Microsoft.Office.Interop.InfoPath.DocActionEventObject a)
		{
			if(this.m_OnClickDelegate != null)
			{
				m_OnClickDelegate(a);
				return;
			}
			
		}
		 
		
		
		
		public _ButtonEventSink_OnClickEventHandler m_OnClickDelegate;
		/// <summary>
		/// Zero until a caller stores the connection cookie.
		/// </summary>
		public int m_dwCookie;
		
		//
		// Constructor just zeros out the cookie
		//
		
		internal _ButtonEventSink_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnClickDelegate = null;
		}
	};
	 
	 
}
