/*
 * Subscribes to COM events on a host folder's Items collection and forwards item add, change and
 * remove notifications to abstract handlers that a subclass implements. The abstract class owns
 * one main sink helper for the folder it connects to, plus a list of extra helpers built during a
 * recursive connect by walking each Folders collection depth first with GetFirst and GetNext. Each
 * helper finds the items connection point, advises itself, and once that succeeds also advises a
 * second helper on the folder's own connection point. Every helper reports back to the same
 * wrapper, so one subclass instance handles events for a whole folder tree.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections;

namespace ObroVik.MSO {
	/// <summary>
	/// Subclasses supply the three Process handlers; every sub-helper is created with this instance
	/// as its wrapper, so events from any connected subfolder land here too.
	/// </summary>
	public abstract class OBDELIXOutlookItemsEvents : IDisposable
	{
		/// <summary>
		/// Created once in the constructor and reused by every ConnectTo call; FolderObj and
		/// IsConnected read straight from it.
		/// </summary>
		private OBDELIXOlItemsEvents_SinkHelper sinkHelper;

		public abstract void ProcessItemAdd(object item);
		public abstract void ProcessItemChange(object item);
		/// <summary>
		/// The remove notification carries no item, so the handler cannot tell which item went
		/// away.
		/// </summary>
		public abstract void ProcessItemRemove();

		private bool disposed = false;
		private OBDELIXAddinModule module = null;
		/// <summary>
		/// Filled by ScanSubFolders; DisconnectSubFolders unadvises its entries but leaves them in
		/// the list, and Free disposes them.
		/// </summary>
		private ArrayList subEvents = null;       

		public OBDELIXOutlookItemsEvents(OBDELIXAddinModule module)
		{
			if (module == null)
			{
				throw new ApplicationException("The reference is not set to an instance of the OBDELIXAddinModule class.");
			}
			this.module = module;
			// The helper receives both the module and this wrapper so its callbacks can route
			// events and errors back.
			sinkHelper = new OBDELIXOlItemsEvents_SinkHelper(module, this);
			subEvents = new ArrayList();
		}
		~OBDELIXOutlookItemsEvents()
		{
			Dispose();
		}
		public void Dispose()
		{
			this.Free();
			GC.SuppressFinalize(this);
		}
		private void Free()
		{
			if (!disposed)
			{
				// Set before any release so a second Dispose, or the finalizer after Dispose, does
				// nothing.
				disposed = true;
				if (subEvents.Count > 0)
				{
					foreach (OBDELIXOlItemsEvents_SinkHelper helper in subEvents)
					{
						helper.Dispose();
					}
				}
				// The main helper is disposed after all subfolder helpers.
				sinkHelper.Dispose();				
			}
		}

		public object FolderObj
		{
			get {return sinkHelper.FolderObj;}
		}
		public OBDELIXAddinModule Module
		{
			get {return module;}
		}
		public bool IsConnected
		{
			get { return sinkHelper.IsConnected;}
		}
			
		public bool ConnectTo(object olFolder, bool eventClassReleasesComObject)
		{	
			// Even a non-recursive connect unadvises subfolder helpers from an earlier recursive
			// connect, so their events stop.
			DisconnectSubFolders();
			return sinkHelper.ConnectTo(olFolder, eventClassReleasesComObject);
		}
		public bool ConnectTo(OBDELIXOlDefaultFolders folderType, bool eventClassReleasesComObject)
		{
			DisconnectSubFolders();
			return sinkHelper.ConnectTo(folderType, eventClassReleasesComObject);
		}
		
    /// <summary>
    /// Returns false if the subfolder walk throws, although the main folder stays connected and
    /// helpers added before the failure remain in subEvents.
    /// </summary>
    public bool ConnectTo(object olFolder, bool eventClassReleasesComObject, bool recursive)
    {
      DisconnectSubFolders();
      bool res = sinkHelper.ConnectTo(olFolder, eventClassReleasesComObject);
      if (res)
      {
        if (recursive)
        {
          try
          {
            // The walk starts from the folder object the main helper now holds.
            ConnectToFolders(sinkHelper.FolderObj);
          }
          catch
          {
            return false;
          }
        }
      }
      return res;
    }
    public bool ConnectTo(OBDELIXOlDefaultFolders folderType, bool eventClassReleasesComObject, bool recursive)
    {
      DisconnectSubFolders();
      bool res = sinkHelper.ConnectTo(folderType, eventClassReleasesComObject);
      if (res)
      {
        if (recursive)
        {
          try
          {
            ConnectToFolders(sinkHelper.FolderObj);
          }
          catch
          {
            return false;
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Reads Folders by late binding; the collection is released in finally even if the scan
    /// throws.
    /// </summary>
    private void ConnectToFolders(object folderObj)
    {
      object foldersObj = null;
      try
      {
        foldersObj = folderObj.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, folderObj, null);
        ScanSubFolders(foldersObj);
      }
      finally
      {
        if (foldersObj != null)
        {
          Globals.ReleaseComObject(foldersObj);
        }
      }
    }
    /// <summary>
    /// Depth first: each child gets its own helper, then its Folders are scanned before moving on
    /// with GetNext. For children B (containing C) and D, helpers are added in the order B, C, D. A
    /// Count of zero does nothing, and an exception from GetFirst or GetNext is treated as the end
    /// of the list.
    /// </summary>
    private void ScanSubFolders(object foldersObj)
    {
      OBDELIXOlItemsEvents_SinkHelper helper;
      int cnt = Convert.ToInt32(foldersObj.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, foldersObj, null));
      if (cnt > 0)
      {
        object folderObj = null;
        try
        {
          folderObj = foldersObj.GetType().InvokeMember("GetFirst", BindingFlags.InvokeMethod, null, foldersObj, null);
        }
        catch
        {}

        if (folderObj != null)
        {
          helper = new OBDELIXOlItemsEvents_SinkHelper(module, this);
          // Passing true makes the helper own the child folder and release it on RemoveConnection;
          // a helper that fails to connect is dropped without Dispose.
          if (helper.ConnectTo(folderObj, true))
          {
            subEvents.Add(helper);
          }

          object subFoldersObj = null;
          try
          {
            subFoldersObj = folderObj.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, folderObj, null);
            ScanSubFolders(subFoldersObj);
          }
          finally
          {
            if (subFoldersObj != null)
            {
              Globals.ReleaseComObject(subFoldersObj);
            }
          }

          // The loop ends when GetNext returns null or throws.
          do
          {
            folderObj = null;
            try
            {
              folderObj = foldersObj.GetType().InvokeMember("GetNext", BindingFlags.InvokeMethod, null, foldersObj, null);
            }
            catch
            {}
            if (folderObj != null)
            {
              helper = new OBDELIXOlItemsEvents_SinkHelper(module, this);
              if (helper.ConnectTo(folderObj, true))
              {
                subEvents.Add(helper);
              }
                            
              subFoldersObj = null;
              try
              {
                subFoldersObj = folderObj.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, folderObj, null);
                ScanSubFolders(subFoldersObj);
              }
              finally
              {
                if (subFoldersObj != null)
                {
                  Globals.ReleaseComObject(subFoldersObj);
                }
              }
            }
          }
          while(folderObj != null);
        }
      }
    }

    /// <summary>
    /// Only unadvises; the helper objects stay in subEvents and are freed on Dispose.
    /// </summary>
    public void DisconnectSubFolders()
    {
      if (subEvents.Count > 0)
      {
        foreach (OBDELIXOlItemsEvents_SinkHelper helper in subEvents)
        {
          helper.RemoveConnection();
        }
      }
    }
    /// <summary>
    /// Subfolder helpers are unadvised before the main one.
    /// </summary>
    public void RemoveConnection()
		{	
      DisconnectSubFolders();
      sinkHelper.RemoveConnection();
		}

    /// <summary>
    /// The default does nothing; override to act on the move or to set the cancel flag.
    /// </summary>
    public virtual void ProcessBeforeFolderMove(Object moveTo, OBDELIXCancelEventArgs e)
    {}
    public virtual void ProcessBeforeItemMove(Object item, Object moveTo, OBDELIXCancelEventArgs e)
    {
    }
	}

	/// <summary>
	/// With ClassInterfaceType.None, COM sees only the interfaces this class implements, which is
	/// what Advise needs from a sink.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class OBDELIXOlItemsEvents_SinkHelper : IFolderItemsEvents, IDisposable
  {
		/// <summary>
		/// A scratch reference used for both containers in turn; ConnectTo sets it back to null.
		/// </summary>
		private UCOMIConnectionPointContainer	oConnPointContainer;
		private	System.Runtime.InteropServices.UCOMIConnectionPoint m_oConnectionPoint;
    private System.Runtime.InteropServices.UCOMIConnectionPoint m_oConnectionPoint12;
    /// <summary>
    /// A nonzero cookie marks an active advise; ConnectTo and RemoveConnection test m_Cookie to
    /// decide whether a connection exists.
    /// </summary>
    private int m_Cookie;
    private int m_Cookie12;
    private object olFolderObj;
		private OBDELIXAddinModule module;

    private OBDELIXOutlookItemsEvents wrapper;
		private bool disposed = false;		
		/// <summary>
		/// When true, RemoveConnection also passes the folder to Globals.ReleaseComObject.
		/// </summary>
		private bool owner4Folder = false;
		private object olItems = null;
		private bool connected = false;

    /// <summary>
    /// One per helper, built in the constructor and advised on the folder connection point;
    /// disposed in Free.
    /// </summary>
    private OBDELIXOlItemsEvents_12_SinkHelper folder12Events = null;

		internal OBDELIXOlItemsEvents_SinkHelper(OBDELIXAddinModule module, OBDELIXOutlookItemsEvents wrapper)
		{
			oConnPointContainer = null;
			m_oConnectionPoint = null;
      m_oConnectionPoint12 = null;
      m_Cookie = 0;
      m_Cookie12 = 0;
			this.module = module;
			olFolderObj = null;
			this.wrapper = wrapper;
      folder12Events = new OBDELIXOlItemsEvents_12_SinkHelper(module, wrapper);
    }
		~OBDELIXOlItemsEvents_SinkHelper()
		{
			Dispose();
		}
		public void Dispose()
		{
			this.Free();
			GC.SuppressFinalize(this);
		}
		private void Free()
		{
			if (!disposed)
			{
				disposed = true;

				this.RemoveConnection();
				if (folder12Events != null) folder12Events.Dispose();
			}
		}
		
		internal object FolderObj
		{
			get	{return olFolderObj;}
		}
		internal bool IsConnected
		{
			get { return connected;}
		}
		
		/// <summary>
		/// Returns false at once unless the host type is ohaOutlook. Any exception during setup is
		/// swallowed, and the result is just the connected flag.
		/// </summary>
		internal bool	ConnectTo(object olFolder, bool own)
		{
			lock(this)
			{
        System.IntPtr pIUnknownFolderPtr = IntPtr.Zero;
        System.IntPtr pIUnknownItemPtr = IntPtr.Zero;
        System.IntPtr pIUnknownFolder12Ptr = IntPtr.Zero;
        if (module.HostType != OBDELIXOfficeHostApp.ohaOutlook)
        {
          return false;
        }
        // Drops any earlier advise first, so reconnecting one helper never leaves two live
        // subscriptions.
        if (m_Cookie != 0) this.RemoveConnection();
				try
				{
					// Stored before the interface check, so FolderObj refers to the passed object
					// even when connecting fails.
					olFolderObj = olFolder;
                    Guid ClassGuid = new Guid("00063006-0000-0000-C000-000000000046"); // Folder
					
					pIUnknownFolderPtr = Marshal.GetIUnknownForObject(olFolderObj);
					// If the object lacks the folder interface, nothing is advised and the method
					// returns false.
					Marshal.QueryInterface(pIUnknownFolderPtr, ref ClassGuid, out pIUnknownItemPtr);
					if (pIUnknownItemPtr != IntPtr.Zero)
					{
						owner4Folder = own;
						olItems = olFolder.GetType().InvokeMember("Items",BindingFlags.GetProperty,null,olFolder,null);
						ClassGuid = new Guid("00063077-0000-0000-C000-000000000046"); // ItemsEvents
						oConnPointContainer = (UCOMIConnectionPointContainer)olItems;
						oConnPointContainer.FindConnectionPoint(ref ClassGuid, out m_oConnectionPoint);
						if(m_oConnectionPoint != null)
						{		
							m_oConnectionPoint.Advise(this, out m_Cookie);
							// Success needs a positive cookie; a zero or negative cookie leaves
							// the helper disconnected.
							connected = (m_Cookie > 0);
						}
            // The folder-level advise is tried only after the items advise succeeded, and its
            // failure does not change the result.
            if (connected)
            {
              ClassGuid = new Guid("00063006-0000-0000-C000-000000000046"); // Folder
              Marshal.QueryInterface(pIUnknownFolderPtr, ref ClassGuid, out pIUnknownFolder12Ptr);
              if (pIUnknownFolder12Ptr != IntPtr.Zero)
              {
                oConnPointContainer = olFolderObj as UCOMIConnectionPointContainer;
                if(oConnPointContainer != null)
                {
                  ClassGuid = new Guid("000630F7-0000-0000-C000-000000000046"); // FolderEvents_12
                  oConnPointContainer.FindConnectionPoint(ref ClassGuid, out m_oConnectionPoint12);
                  if(m_oConnectionPoint12 != null)
                  {		
                    m_oConnectionPoint12.Advise(folder12Events, out m_Cookie12);
                  }
                }
              }
            }
						oConnPointContainer = null;
					}
				}
				catch
				{}
				finally
				{
          // Only the raw IUnknown pointers taken here are released; olFolderObj and olItems stay
          // held until RemoveConnection.
          if (pIUnknownFolderPtr != IntPtr.Zero) Marshal.Release(pIUnknownFolderPtr);
          if (pIUnknownItemPtr != IntPtr.Zero) Marshal.Release(pIUnknownItemPtr);
          if (pIUnknownFolder12Ptr != IntPtr.Zero) Marshal.Release(pIUnknownFolder12Ptr);
        }
			}
			return connected;
		}
		/// <summary>
		/// Gets the folder through GetNamespace("MAPI"), then Session.GetDefaultFolder with the
		/// enum value cast to Int32; the namespace and session are released in finally, while the
		/// folder is kept.
		/// </summary>
		internal bool ConnectTo(OBDELIXOlDefaultFolders folderType, bool own)
		{
			lock(this)
			{
        object objSession = null;
        object objNS = null;
        System.IntPtr pIUnknownFolderPtr = IntPtr.Zero;
        System.IntPtr pIUnknownFolder12Ptr = IntPtr.Zero;
        if (module.HostType != OBDELIXOfficeHostApp.ohaOutlook)
        {
          return false;
        }
        if (m_Cookie != 0) this.RemoveConnection();
				try
				{
					objNS = module.HostApplication.GetType().InvokeMember("GetNamespace", BindingFlags.InvokeMethod, null, module.HostApplication, new object[]{"MAPI"});
					objSession = objNS.GetType().InvokeMember("Session",BindingFlags.GetProperty,null, objNS, null);
					olFolderObj = objSession.GetType().InvokeMember("GetDefaultFolder", BindingFlags.InvokeMethod, null, objSession, new object[]{(Int32)folderType});
					// Unlike the object overload, no interface check runs before Items is read.
					if (olFolderObj != null)
					{
						owner4Folder = own;
						olItems = olFolderObj.GetType().InvokeMember("Items",BindingFlags.GetProperty,null,olFolderObj,null);
						Guid ClassGuid = new Guid("00063077-0000-0000-C000-000000000046"); // ItemsEvents
						oConnPointContainer = (UCOMIConnectionPointContainer)olItems;
						oConnPointContainer.FindConnectionPoint(ref ClassGuid, out m_oConnectionPoint);
						if(m_oConnectionPoint != null)
						{
							m_oConnectionPoint.Advise(this, out m_Cookie);
							connected = (m_Cookie > 0);
						}
            if (connected)
            {
              ClassGuid = new Guid("00063006-0000-0000-C000-000000000046"); // Folder
              pIUnknownFolderPtr = Marshal.GetIUnknownForObject(olFolderObj);
              Marshal.QueryInterface(pIUnknownFolderPtr, ref ClassGuid, out pIUnknownFolder12Ptr);
              if (pIUnknownFolder12Ptr != IntPtr.Zero)
              {
                oConnPointContainer = olFolderObj as UCOMIConnectionPointContainer;
                if(oConnPointContainer != null)
                {
                  ClassGuid = new Guid("000630F7-0000-0000-C000-000000000046"); // FolderEvents_12
                  oConnPointContainer.FindConnectionPoint(ref ClassGuid, out m_oConnectionPoint12);
                  if(m_oConnectionPoint12 != null)
                  {		
                    m_oConnectionPoint12.Advise(folder12Events, out m_Cookie12);
                  }
                }
              }
            }
						oConnPointContainer = null;
					}
				}
				catch
				{}
				finally
				{
          if (pIUnknownFolderPtr != IntPtr.Zero) Marshal.Release(pIUnknownFolderPtr);
          if (pIUnknownFolder12Ptr != IntPtr.Zero) Marshal.Release(pIUnknownFolder12Ptr);
          if (objSession != null) Globals.ReleaseComObject(objSession);
					if (objNS != null) Globals.ReleaseComObject(objNS);
				}
			}

			return connected;
		}
		
		/// <summary>
		/// Monitor locks are reentrant, so calling this from inside ConnectTo's lock does not
		/// block. Errors while unadvising are swallowed, but finally always resets every field,
		/// leaving the helper ready to reconnect.
		/// </summary>
		internal void	RemoveConnection()
		{
			lock(this)
			{
				try
				{
					if((m_Cookie != 0)&&(m_oConnectionPoint != null))
					{
						m_oConnectionPoint.Unadvise(m_Cookie);
						Globals.ReleaseComObject(m_oConnectionPoint);
						Globals.ReleaseComObject(olItems);
            // The folder-level subscription is undone only if it was advised.
            if (m_Cookie12 != 0)
            {
              m_oConnectionPoint12.Unadvise(m_Cookie12);
              Globals.ReleaseComObject(m_oConnectionPoint12);
            }
						// A helper given own=false leaves the caller's folder reference alone.
						if (owner4Folder) Globals.ReleaseComObject(olFolderObj);
					}
				}
				catch
				{}
				finally
				{
					m_Cookie = 0;
          m_Cookie12 = 0;
          olItems = null;
					connected = false;
					olFolderObj = null;
					owner4Folder = false;
					m_oConnectionPoint = null;
          m_oConnectionPoint12 = null;
        }
			}
		}
			
		/// <summary>
		/// A handler exception goes to module.DoError instead of back to the COM caller; the item
		/// is then passed to Globals.ReleaseComObject, so handlers should not keep it after
		/// returning.
		/// </summary>
		void  IFolderItemsEvents.ItemAdd(object item)
		{
			try
			{
				wrapper.ProcessItemAdd(item);
			}
			catch (Exception ex)
			{
        module.DoError(this, OBDELIXExternalException.Wrap(ex));
      }
			finally 
			{
				Globals.ReleaseComObject(item);
			}
		}
		void  IFolderItemsEvents.ItemChange(object item)
		{
			try
			{
				wrapper.ProcessItemChange(item);
			}
			catch (Exception ex)
			{
        module.DoError(this, OBDELIXExternalException.Wrap(ex));
      }
			finally 
			{
				Globals.ReleaseComObject(item);
			}
		}
		/// <summary>
		/// Same error routing as the other callbacks, but there is no item to release.
		/// </summary>
		void  IFolderItemsEvents.ItemRemove()
		{
			try
			{
				wrapper.ProcessItemRemove();
			}
			catch (Exception ex)
			{
        module.DoError(this, OBDELIXExternalException.Wrap(ex));
      }
		}
  }
}
