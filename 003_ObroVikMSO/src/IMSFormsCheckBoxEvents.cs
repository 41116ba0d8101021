/*
 * Declares the dispatch event interface for check box events. It has the button set plus Change at
 * DispId 2, and it binds Click to -610 instead of -600.
 */
namespace ObroVik.MSO {

  #region IMSFormsCheckBoxEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("8BD21D42-EC42-11CE-9E0D-00AA006002F3")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsCheckBoxEvents {
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(2)]
    void Change();
    
    /// <summary>
    /// Click uses -610 here, while the button, image and label interfaces use -600. Copying a Click
    /// member between these interfaces without its DispId would bind it to a different event.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-610)]
    void Click();
    
    [System.Runtime.InteropServices.DispId(-601)]
    void DblClick(object cancel);
    
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    /// <summary>
    /// keyCode is an object passed by value, so reassigning it locally changes nothing for the
    /// caller. shift is a 16-bit value.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-602)]
    void KeyDown(object keyCode, short shift);
    
    [System.Runtime.InteropServices.DispId(-603)]
    void KeyPress(object keyAscii);
    
    [System.Runtime.InteropServices.DispId(-604)]
    void KeyUp(object keyCode, short shift);
    
    /// <summary>
    /// button and shift arrive as 16-bit shorts, and x and y as single-precision floats.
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
