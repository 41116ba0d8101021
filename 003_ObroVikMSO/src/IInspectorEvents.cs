/*
 * Declares a three-member dispatch event interface for activation, deactivation and close, none
 * with arguments or a result. Events arrive by DispId, so 61441, 61446 and 61448 must match the
 * event source.
 */
namespace ObroVik.MSO {

  #region IInspectorEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("0006307D-0000-0000-C000-000000000046")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IInspectorEvents {
    [System.Runtime.InteropServices.DispId(61441)]
		void Activate();

    [System.Runtime.InteropServices.DispId(61446)]
		void Deactivate();
    
    [System.Runtime.InteropServices.DispId(61448)]
    void Close();
  }

  #endregion

}
