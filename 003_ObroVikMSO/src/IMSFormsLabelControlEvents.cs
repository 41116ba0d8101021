/*
 * Declares the dispatch event interface for label control events. It has the same eight members
 * and DispIds as the image events interface and differs only in its GUID.
 */
namespace ObroVik.MSO {

  #region IMSFormsLabelControlEvents

  /// <summary>
  /// The GUID, not the interface name, decides which event interface this matches, so two
  /// interfaces with identical members stay distinct.
  /// </summary>
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("978C9E22-D4B0-11CE-BF2D-00AA003F40D0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IMSFormsLabelControlEvents {
    [System.Runtime.InteropServices.DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ObroVik.MSO.OBDELIXDragState dragState, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(4)]
    void BeforeDropOrPaste(object cancel, ObroVik.MSO.OBDELIXAction action, object data, float x, float y, object effect, short shift);
    
    [System.Runtime.InteropServices.DispId(-600)]
    void Click();
    
    [System.Runtime.InteropServices.DispId(-601)]
    void DblClick(object cancel);
    
    /// <summary>
    /// number is a 16-bit value and sCode and helpContext are 64-bit longs. description and
    /// cancelDisplay are plain objects passed by value.
    /// </summary>
    [System.Runtime.InteropServices.DispId(-608)]
    void Error(short number, object description, long sCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    
    /// <summary>
    /// Mouse coordinates come as single-precision floats, and button and shift as 16-bit values.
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
