/*
 * Declares a dual COM interface that lets managed code read and set two strings and an integer on
 * an unmanaged adapter object, and pass that object an MSXML DOM node to get a string back.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid sends casts and calls on this interface to the underlying COM
    /// object instead of to any managed implementation.
    /// </summary>
    [ComImport]
    [GuidAttribute("096CD653-0786-11D1-95FA-0080C78EE3BB")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ADOAdapter
    {
        /// <summary>
        /// The getter and setter share dispatch ID 5, and the string crosses the boundary as a BSTR
        /// in both directions.
        /// </summary>
        [DispIdAttribute(5)]
        string Connection { [return: MarshalAsAttribute(UnmanagedType.BStr)] [DispIdAttribute(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispIdAttribute(5)] [MethodImpl(MethodImplOptions.InternalCall)] [param: InAttribute()] [param: MarshalAsAttribute(UnmanagedType.BStr)] set; }

        [DispIdAttribute(6)]
        string Command { [return: MarshalAsAttribute(UnmanagedType.BStr)] [DispIdAttribute(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispIdAttribute(6)] [MethodImpl(MethodImplOptions.InternalCall)] [param: InAttribute()] [param: MarshalAsAttribute(UnmanagedType.BStr)] set; }

        [DispIdAttribute(7)]
        int Timeout { [DispIdAttribute(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispIdAttribute(7)] [MethodImpl(MethodImplOptions.InternalCall)] [param: InAttribute()] set; }

        /// <summary>
        /// The node is passed as a COM interface pointer, and the result is marshaled back from a
        /// BSTR.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        string BuildSQLFromXMLNodes([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pXmlNode);
    }
}
