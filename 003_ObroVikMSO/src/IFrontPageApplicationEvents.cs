/*
 * Declares a dispatch-only event interface of twelve callbacks for webs, pages and windows, for a
 * managed sink to implement. Calls arrive through IDispatch::Invoke, so each member is found by
 * its DispId, not by its name or position. Renumbering a member stops its event from arriving.
 */
namespace ObroVik.MSO {

  #region IFrontPageApplicationEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("F5D15700-E9D8-11D1-B0DF-00C04FA30A8B")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IFrontPageApplicationEvents {
    [System.Runtime.InteropServices.DispId(1)]
    void OnWebNew(object web);
    
    [System.Runtime.InteropServices.DispId(2)]
    void OnWebOpen(object web);
    
    /// <summary>
    /// cancel is passed by reference, so a value the handler assigns goes back to the code that
    /// raised the event.
    /// </summary>
    [System.Runtime.InteropServices.DispId(3)]
    void OnWebClose(object web, ref bool cancel);
    
    /// <summary>
    /// destination is marshaled as a null-terminated UTF-16 string pointer, while cancel flows back
    /// by reference.
    /// </summary>
    [System.Runtime.InteropServices.DispId(4)]
    void OnBeforeWebPublish(object web, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string destination, ref bool cancel);
    
    [System.Runtime.InteropServices.DispId(5)]
    void OnAfterWebPublish(object web, ref bool success);
    
    [System.Runtime.InteropServices.DispId(6)]
    void OnPageNew(object pageWindow);
    
    [System.Runtime.InteropServices.DispId(7)]
    void OnPageOpen(object pageWindow);
    
    [System.Runtime.InteropServices.DispId(8)]
    void OnPageClose(object pageWindow, ref bool cancel);
    
    /// <summary>
    /// saveAsUI and cancel are both passed by reference, so the handler can change either and the
    /// caller sees the new values.
    /// </summary>
    [System.Runtime.InteropServices.DispId(9)]
    void OnBeforePageSave(object pageWindow, ref bool saveAsUI, ref bool cancel);
    
    [System.Runtime.InteropServices.DispId(10)]
    void OnAfterPageSave(object pageWindow, ref bool success);
    
    [System.Runtime.InteropServices.DispId(11)]
    void WindowActivate(object webWindow);
    
    [System.Runtime.InteropServices.DispId(12)]
    void WindowDeactivate(object webWindow);
  }

  #endregion

}
