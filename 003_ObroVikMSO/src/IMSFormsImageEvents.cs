/*
 * Declares the dispatch event interface for image events. It is a reduced set with drag and drop,
 * click, double-click, error and mouse callbacks, but no Change or key events.
 */
namespace ObroVik.MSO {

  #region IMSFormsImageEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("4C5992A5-6926-101B-9992-00000B65C6F9")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsImageEvents {
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    /// <summary>
    /// Click binds to -600 here, the same id the button and label interfaces use, unlike the -610
    /// in the list box and check box interfaces.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-600)]
    void Click();
    
    /// <summary>
    /// cancel is an object passed by value, so a handler can act only through the object it
    /// receives; reassigning the parameter has no effect on the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-601)]
    void DblClick(object cancel);
    
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    [System.Runtime.InteropServices.DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    
    [System.Runtime.InteropServices.DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    
    [System.Runtime.InteropServices.DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  #endregion

}
