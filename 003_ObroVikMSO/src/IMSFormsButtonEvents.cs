/*
 * Declares the dispatch event interface a managed sink implements to receive button events: drag
 * and drop, click, double-click, error, key and mouse. Calls come through IDispatch by DispId, so
 * the negative ids and ids 3 and 4 must stay as given for the handler members to be reached.
 */
namespace ObroVik.MSO {

  #region IMSFormsButtonEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("7B020EC1-AF6C-11CE-9F46-00AA00574A4F")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsButtonEvents {
    /// <summary>
    /// cancel and effect are plain objects passed by value, so reassigning either parameter inside
    /// the handler does not reach the caller. Any change must go through the object received.
    /// </summary>
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(-600)]
    void Click();
    
    [System.Runtime.InteropServices.DispId(-601)]
    void DblClick(object cancel);
    
    /// <summary>
    /// sCode and helpContext are C# long, a 64-bit integer. source and helpFile are marshaled as
    /// null-terminated UTF-16 pointers.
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
    /// The handler receives button and shift as 16-bit shorts and the position as single-precision
    /// floats.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    
    [System.Runtime.InteropServices.DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    
    [System.Runtime.InteropServices.DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  #endregion

}
