/*
 * Extends ADOAdapter with two methods, Query and Submit, that take no arguments, and redeclares
 * the DOM-node method.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [GuidAttribute("096CD5D3-0786-11D1-95FA-0080C78EE3BB")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ADOAdapter2 : ADOAdapter
    {
        /// <summary>
        /// Redeclared with new but with the same dispatch ID 8, so late-bound callers reach the
        /// same member through either interface.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        new string BuildSQLFromXMLNodes([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pXmlNode);

        /// <summary>
        /// Neither method returns a value, and a failing HRESULT from the COM object surfaces as an
        /// exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(12)]
        void Query();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        void Submit();
    }
}
