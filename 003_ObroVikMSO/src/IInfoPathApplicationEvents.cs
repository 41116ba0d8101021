/*
 * Declares a dispatch-only event interface with ten callbacks for window activity, the document
 * lifecycle and quitting. Each member is bound by its DispId through IDispatch, so ids 1 to 10
 * must stay as declared. Window and document objects arrive as COM interface pointers typed as
 * object.
 */
namespace ObroVik.MSO {

  #region IInfoPathApplicationEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("096CD72D-0786-11D1-95FA-0080C78EE3BB")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IInfoPathApplicationEvents {
    /// <summary>
    /// Both arguments are marked In with UnmanagedType.Interface, so they are passed as COM
    /// interface pointers and no changes flow back. WindowDeactivate and WindowSize follow the same
    /// pattern.
    /// </summary>
    [System.Runtime.InteropServices.DispId(1)]
    void WindowActivate([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object window);
    
    [System.Runtime.InteropServices.DispId(2)]
    void WindowDeactivate([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object window);
    
    [System.Runtime.InteropServices.DispId(3)]
    void WindowSize([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object window);
    
    /// <summary>
    /// fCancel is marked In and Out and passed by reference, so the value it holds on entry reaches
    /// the handler and whatever the handler leaves in it is copied back. XDocumentBeforePrint and
    /// XDocumentBeforeSave have the same shape.
    /// </summary>
    [System.Runtime.InteropServices.DispId(4)]
    void XDocumentBeforeClose([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Out()] ref bool fCancel);
    
    [System.Runtime.InteropServices.DispId(5)]
    void XDocumentBeforePrint([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Out()] ref bool fCancel);
    
    [System.Runtime.InteropServices.DispId(6)]
    void XDocumentBeforeSave([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Out()] ref bool fCancel);
    
    /// <summary>
    /// NewXDocument and XDocumentOpen pass only the document, as an interface pointer marked In, so
    /// nothing flows back to the caller.
    /// </summary>
    [System.Runtime.InteropServices.DispId(7)]
    void NewXDocument([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document);
    
    [System.Runtime.InteropServices.DispId(8)]
    void XDocumentOpen([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] object document);
    
    /// <summary>
    /// Quit and XDocumentChange take no arguments, so a handler gets no document reference from
    /// these two events.
    /// </summary>
    [System.Runtime.InteropServices.DispId(9)]
    void Quit();
    
    [System.Runtime.InteropServices.DispId(10)]
    void XDocumentChange();
  }

  #endregion

}
