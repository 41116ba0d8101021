/*
 * Declares the dispatch event interface for text box events: drag and drop, Change, double-click,
 * DropButtonClick at 2002, error, key and mouse callbacks. It has no Click member.
 */
namespace ObroVik.MSO {

  #region IMSFormsTextBoxEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("8BD21D12-EC42-11CE-9E0D-00AA006002F3")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsTextBoxEvents {
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(2)]
    void Change();
    
    /// <summary>
    /// DblClick binds to -601 as in the other forms interfaces, and this interface declares no
    /// single-click member.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-601)]
    void DblClick(object cancel);
    
    /// <summary>
    /// DropButtonClick uses DispId 2002, the same id it has in the combo box events interface.
    /// </summary>
    [System.Runtime.InteropServices.DispId(2002)]
    void DropButtonClick();
    
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    /// <summary>
    /// keyCode is an object passed by value and shift is a 16-bit value, so reassigning keyCode
    /// inside the handler does not reach the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-602)]
    void KeyDown(object keyCode, short shift);
    
    [System.Runtime.InteropServices.DispId(-603)]
    void KeyPress(object keyAscii);
    
    [System.Runtime.InteropServices.DispId(-604)]
    void KeyUp(object keyCode, short shift);
    
    /// <summary>
    /// Mouse position arrives as single-precision floats, and button and shift as 16-bit values.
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
