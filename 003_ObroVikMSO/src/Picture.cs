/*
 * Describes a COM picture object reached through IDispatch: read-only handle, size and type
 * values, a writable palette handle, and a Render call that draws it onto a device context.
 * DefaultMember names Handle, which carries DispId 0, so reading the object as a plain value
 * yields its handle.
 */
namespace ObroVik.MSO;

#region Picture
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
[System.Runtime.InteropServices.ComConversionLoss]
[System.Reflection.DefaultMemberAttribute("Handle")]
public interface Picture	
{
    /// <summary>
    /// The only property with a setter; a 32-bit int aliased to OLE_HANDLE.
    /// </summary>
    [System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")]
    [System.Runtime.InteropServices.DispId(2)]
    int hPal
    {
        [System.Runtime.InteropServices.DispId(2)] get;
        // Getter and setter share DispId 2 and are told apart by the get or put flag of the
        // dispatch call.
        [System.Runtime.InteropServices.DispId(2)] set;
    }

    /// <summary>
    /// Source position and size are in HIMETRIC units per their aliases; the destination values
    /// carry no alias, and prcWBounds goes through as a raw pointer.
    /// </summary>
    [System.Runtime.InteropServices.DispId(6)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void Render(int hdc, int x, int y, int cx, int cy, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_XPOS_HIMETRIC")] int xSrc, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_YPOS_HIMETRIC")] int ySrc, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_XSIZE_HIMETRIC")] int cxSrc, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_YSIZE_HIMETRIC")] int cySrc, System.IntPtr prcWBounds);

	[System.Runtime.InteropServices.ComAliasName("stdole.OLE_HANDLE")]
    [System.Runtime.InteropServices.DispId(0)]
    int Handle
    {
        [System.Runtime.InteropServices.DispId(0)] get;
    }

	/// <summary>
	/// Width and Height are HIMETRIC sizes per their aliases, not pixels.
	/// </summary>
	[System.Runtime.InteropServices.ComAliasName("stdole.OLE_XSIZE_HIMETRIC")]
    [System.Runtime.InteropServices.DispId(4)]
    int Width
    {
        [System.Runtime.InteropServices.DispId(4)] get;
    }

    [System.Runtime.InteropServices.DispId(5)]
    [System.Runtime.InteropServices.ComAliasName("stdole.OLE_YSIZE_HIMETRIC")]
    int Height
    {
        [System.Runtime.InteropServices.DispId(5)] get;
    }

    /// <summary>
    /// Returned as a 16-bit short, unlike the int-typed members.
    /// </summary>
    [System.Runtime.InteropServices.DispId(3)]
    short Type
    {
        [System.Runtime.InteropServices.DispId(3)] get;
    }
}
#endregion
