/*
 * Declares the dispatch event interface for spin button events: drag and drop, Change, Error, the
 * key events, and SpinUp and SpinDown at DispIds 5 and 6. It has no click or mouse callbacks.
 */
namespace ObroVik.MSO {

  #region IMSFormsSpinButtonEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("79176FB2-B7F2-11CE-97EF-00AA006D2776")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsSpinButtonEvents {
    /// <summary>
    /// dragState is a typed enum, while cancel, data and effect are plain objects; all are passed
    /// by value.
    /// </summary>
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(2)]
    void Change();
    
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    [System.Runtime.InteropServices.DispId(-602)]
    void KeyDown(object keyCode, short shift);
    
    [System.Runtime.InteropServices.DispId(-603)]
    void KeyPress(object keyAscii);
    
    [System.Runtime.InteropServices.DispId(-604)]
    void KeyUp(object keyCode, short shift);
    
    /// <summary>
    /// SpinUp and SpinDown take no arguments, so the only direction a handler learns is from which
    /// member is called.
    /// </summary>
    [System.Runtime.InteropServices.DispId(5)]
    void SpinUp();
    
    [System.Runtime.InteropServices.DispId(6)]
    void SpinDown();
  }

  #endregion

}
