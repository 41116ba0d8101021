/*
 * Receives the nine document callbacks as a COM sink and passes each event object unchanged to the
 * matching delegate field, or returns without doing anything when that field is null. The provider
 * creates one helper per added handler and sets exactly one of the nine delegates. It also stores
 * the cookie from Advise in m_dwCookie so it can unadvise that helper later.
 */
namespace Microsoft.Office.Interop.InfoPath
{
	using System.Runtime.InteropServices;
		
	/// <summary>
	/// With no class interface, COM reaches the object only through the _XDocumentEventSink2
	/// interface it implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _XDocumentEventSink2_SinkHelper : _XDocumentEventSink2
	{	
		public void OnSign(Microsoft.Office.Interop.InfoPath.SignEventObject a)
		{
			if(this.m_OnSignDelegate != null)
			{
				m_OnSignDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnSaveRequest(Microsoft.Office.Interop.InfoPath.SaveEventObject a)
		{
			if(this.m_OnSaveRequestDelegate != null)
			{
				m_OnSaveRequestDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnContextChange(Microsoft.Office.Interop.InfoPath.DocContextChangeEventObject a)
		{
			if(this.m_OnContextChangeDelegate != null)
			{
				m_OnContextChangeDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnMergeRequest(Microsoft.Office.Interop.InfoPath.MergeEventObject a)
		{
			if(this.m_OnMergeRequestDelegate != null)
			{
				m_OnMergeRequestDelegate(a);
				return;
			}
			
		}
		 
		
		/// <summary>
		/// OnSubmitRequest takes a DocReturnEvent, the same type as OnLoad, and hands it to its
		/// delegate as is.
		/// </summary>
		public void OnSubmitRequest(Microsoft.Office.Interop.InfoPath.DocReturnEvent a)
		{
			if(this.m_OnSubmitRequestDelegate != null)
			{
				m_OnSubmitRequestDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnVersionUpgrade(Microsoft.Office.Interop.InfoPath.VersionUpgradeEventObject a)
		{
			if(this.m_OnVersionUpgradeDelegate != null)
			{
				m_OnVersionUpgradeDelegate(a);
				return;
			}
			
		}
		 
		
		/// <summary>
		/// OnAfterImport and OnSwitchView both take a DocEvent; each still forwards only to its own
		/// delegate.
		/// </summary>
		public void OnAfterImport(Microsoft.Office.Interop.InfoPath.DocEvent a)
		{
			if(this.m_OnAfterImportDelegate != null)
			{
				m_OnAfterImportDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnSwitchView(Microsoft.Office.Interop.InfoPath.DocEvent a)
		{
			if(this.m_OnSwitchViewDelegate != null)
			{
				m_OnSwitchViewDelegate(a);
				return;
			}
			
		}
		 
		
		public void OnLoad(Microsoft.Office.Interop.InfoPath.DocReturnEvent a)
		{
			if(this.m_OnLoadDelegate != null)
			{
				m_OnLoadDelegate(a);
				return;
			}
			
		}
		 
		
		
		
		/// <summary>
		/// Each field is null unless the provider assigned it; a helper built for one event leaves
		/// the other eight null, so those callbacks return at once.
		/// </summary>
		public _XDocumentEventSink2_OnSignEventHandler m_OnSignDelegate;
		public _XDocumentEventSink2_OnSaveRequestEventHandler m_OnSaveRequestDelegate;
		public _XDocumentEventSink2_OnContextChangeEventHandler m_OnContextChangeDelegate;
		public _XDocumentEventSink2_OnMergeRequestEventHandler m_OnMergeRequestDelegate;
		public _XDocumentEventSink2_OnSubmitRequestEventHandler m_OnSubmitRequestDelegate;
		public _XDocumentEventSink2_OnVersionUpgradeEventHandler m_OnVersionUpgradeDelegate;
		public _XDocumentEventSink2_OnAfterImportEventHandler m_OnAfterImportDelegate;
		public _XDocumentEventSink2_OnSwitchViewEventHandler m_OnSwitchViewDelegate;
		public _XDocumentEventSink2_OnLoadEventHandler m_OnLoadDelegate;
		/// <summary>
		/// Zero until the provider copies in the cookie from Advise.
		/// </summary>
		public int m_dwCookie;
		
		//
		// Constructor just zeros out the cookie
		//
		
		internal _XDocumentEventSink2_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnSignDelegate = null;
			m_OnSaveRequestDelegate = null;
			m_OnContextChangeDelegate = null;
			m_OnMergeRequestDelegate = null;
			m_OnSubmitRequestDelegate = null;
			m_OnVersionUpgradeDelegate = null;
			m_OnAfterImportDelegate = null;
			m_OnSwitchViewDelegate = null;
			m_OnLoadDelegate = null;
		}
	};
	 
	 
}
