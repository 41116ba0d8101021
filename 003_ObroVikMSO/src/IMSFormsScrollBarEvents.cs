/*
 * Declares the dispatch event interface for scroll bar events: drag and drop, Change, Error, the
 * key events, and Scroll at DispId 7. It has no click or mouse callbacks.
 */
namespace ObroVik.MSO {

  #region IMSFormsScrollBarEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("7B020EC2-AF6C-11CE-9F46-00AA00574A4F")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsScrollBarEvents {
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(2)]
    void Change();
    
    /// <summary>
    /// Error's description and cancelDisplay are objects passed by value, so only changes made
    /// through those objects can reach the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    [System.Runtime.InteropServices.DispId(-602)]
    void KeyDown(object keyCode, short shift);
    
    [System.Runtime.InteropServices.DispId(-603)]
    void KeyPress(object keyAscii);
    
    [System.Runtime.InteropServices.DispId(-604)]
    void KeyUp(object keyCode, short shift);
    
    /// <summary>
    /// Scroll has its own DispId 7 and takes no arguments, so the event carries no position or
    /// amount.
    /// </summary>
    [System.Runtime.InteropServices.DispId(7)]
    void Scroll();
  }

  #endregion

}
