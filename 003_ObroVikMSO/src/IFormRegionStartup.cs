/*
 * Declares a COM interface with four calls keyed by form-region name and locale: three return
 * storage, a manifest and an icon, and one runs before a region is shown. ComImport with the fixed
 * GUID gives it the identity the runtime queries for. It has no InterfaceType attribute, so it is
 * treated as dual, and both the order of the four members and their DispIds must match the COM
 * definition.
 */
namespace ObroVik.MSO {

  #region IFormRegionStartup

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("00063059-0000-0000-C000-000000000046")]
  internal interface IFormRegionStartup {
    /// <summary>
    /// The result is marshaled as a VARIANT, so the object returned must be a type a VARIANT can
    /// hold. formRegionName crosses as a BSTR, and item crosses as an IDispatch pointer.
    /// </summary>
    [System.Runtime.InteropServices.DispId(64310)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    object GetFormRegionStorage([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string formRegionName, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object item, [System.Runtime.InteropServices.In()] int lcid, [System.Runtime.InteropServices.In()] ObroVik.MSO.OBDELIXOlFormRegionMode formRegionMode, [System.Runtime.InteropServices.In()] ObroVik.MSO.OBDELIXOlFormRegionSize formRegionSize);
    
    /// <summary>
    /// formRegion crosses as a plain interface pointer rather than through IDispatch, and nothing
    /// is returned.
    /// </summary>
    [System.Runtime.InteropServices.DispId(64317)]
    void BeforeFormRegionShow([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] 
			object formRegion);
    
    [System.Runtime.InteropServices.DispId(64563)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    object GetFormRegionManifest([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string formRegionName, [System.Runtime.InteropServices.In()] int lcid);
    
    /// <summary>
    /// lcid is a Windows locale identifier passed as an int, and icon is a typed enum rather than a
    /// raw number.
    /// </summary>
    [System.Runtime.InteropServices.DispId(64564)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    object GetFormRegionIcon([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string formRegionName, [System.Runtime.InteropServices.In()] int lcid, [System.Runtime.InteropServices.In()] ObroVik.MSO.OBDELIXOlFormRegionIcon icon);
  }

  #endregion

}
