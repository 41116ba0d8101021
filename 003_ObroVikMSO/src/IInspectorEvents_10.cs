/*
 * Declares a dispatch event interface that repeats the activate, deactivate and close ids of
 * IInspectorEvents and adds window-change and page events.
 */
namespace ObroVik.MSO {

  #region IInspectorEvents_10

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("0006302A-0000-0000-C000-000000000046")]
  [System.Runtime.InteropServices.ComVisible(false)]
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  public interface IInspectorEvents_10 {
    /// <summary>
    /// Unlike the void declarations in IInspectorEvents with the same DispIds, these return int, so
    /// a handler must produce a value that goes back as the Invoke result.
    /// </summary>
    [System.Runtime.InteropServices.DispId(61441)]
			int Activate();
    
    [System.Runtime.InteropServices.DispId(61446)]
			int Deactivate();
    
    [System.Runtime.InteropServices.DispId(61448)]
			int Close();
    
    /// <summary>
    /// cancel is passed by reference, so the handler's assignment reaches the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispId(64017)]
			int BeforeMaximize(ref bool cancel);
    
    [System.Runtime.InteropServices.DispId(64018)]
			int BeforeMinimize(ref bool cancel);
    
    [System.Runtime.InteropServices.DispId(64019)]
			int BeforeMove(ref bool cancel);
    
    [System.Runtime.InteropServices.DispId(64020)]
			int BeforeSize(ref bool cancel);
    
    /// <summary>
    /// activePageName is a BSTR passed by reference, so a new string assigned by the handler is
    /// marshaled back.
    /// </summary>
    [System.Runtime.InteropServices.DispId(64500)]
    void PageChange([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
			ref string activePageName);
  }

  #endregion

}
