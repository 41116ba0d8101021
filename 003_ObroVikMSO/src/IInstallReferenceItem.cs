/*
 * Declares an IUnknown-based interface whose one method returns an unmanaged pointer to reference
 * data along with a raw HRESULT.
 */
namespace ObroVik.MSO {

  #region IInstallReferenceItem

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [System.Runtime.InteropServices.GuidAttribute("582DAC66-E678-449F-ABA6-6FAAEC8A9394")]
  internal interface IInstallReferenceItem {
		/// <summary>
		/// Failure arrives as the returned int, not as an exception, and ppRefData is a raw IntPtr
		/// that the caller must read with marshaling calls.
		/// </summary>
		[System.Runtime.InteropServices.PreserveSig]
		int GetReference(out System.IntPtr ppRefData, uint dwFlags, System.IntPtr pvReserved);
  }

  #endregion

}
