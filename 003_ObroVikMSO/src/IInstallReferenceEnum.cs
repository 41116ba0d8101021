/*
 * Declares an IUnknown-based enumerator interface that yields install reference items one at a
 * time, and its vtable slot order must match the native definition.
 */
namespace ObroVik.MSO {

  #region IInstallReferenceEnum

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [System.Runtime.InteropServices.GuidAttribute("56B1A988-7C0C-4AA2-8639-C3EB5A90226F")]
  internal interface IInstallReferenceEnum {
    /// <summary>
    /// PreserveSig returns the raw HRESULT as an int instead of throwing, so callers must test it
    /// before using ppRefItem.
    /// </summary>
    [System.Runtime.InteropServices.PreserveSig]
    int GetNextInstallReferenceItem([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] 
			out IInstallReferenceItem ppRefItem, int dwFlags, System.IntPtr pvReserved);
  }

  #endregion

}
