/*
 * Declares a one-event dispatch interface that hands the sink each new inspector as an untyped
 * object through DispId 61441.
 */
namespace ObroVik.MSO {

  #region IInspectorsEvents

  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("00063079-0000-0000-C000-000000000046")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public interface IInspectorsEvents {
    [System.Runtime.InteropServices.DispId(61441)]
    void NewInspector(object inspector);
  }

  #endregion

}
