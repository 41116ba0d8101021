/*
 * Exposes a COM document object to managed code as a runtime-callable wrapper class, so managed
 * callers can save, submit, query, print and read the form's XML DOM and host-side state. None of
 * the members has a managed body: each is marked InternalCall, and the runtime forwards it to the
 * underlying COM object through the interface that declares it. The same operations appear up to
 * three times, once as public virtual methods and again as explicit members of _XDocument3 and
 * _XDocument, so the call works through whichever interface reference the caller holds. Failing
 * HRESULTs surface as exceptions, because no member asks to preserve the signature.
 */
namespace Microsoft.Office.Interop.InfoPath {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using MSXML2;
    using ADODB;

    /// <summary>
    /// ComImport with this Guid makes the Guid the class identifier, so constructing the class asks
    /// COM to create that object rather than running managed code. ClassInterfaceType.None
    /// generates no class interface, so callers see only the listed interfaces. The
    /// source-interface list is null-separated and ends with an empty entry, which is why the
    /// string ends in two nulls.
    /// </summary>
    [
        ComImport(),
        Guid("807563C8-5146-11D5-A672-00B0D022E945"),
        ClassInterface(ClassInterfaceType.None),
        ComSourceInterfacesAttribute(
            "Microsoft.Office.Interop.InfoPath._XDocumentEventSink2\0" +
            "\0")
    ]
    public class XDocumentClass : _XDocument2, Microsoft.Office.Interop.InfoPath.XDocument, Microsoft.Office.Interop.InfoPath._XDocumentEventSink2_Event, Microsoft.Office.Interop.InfoPath._XDocument3, Microsoft.Office.Interop.InfoPath._XDocument {
        /// <summary>
        /// Saves to the document's current location; the public members carry DispIds so late-bound
        /// IDispatch callers reach the same entry points by number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Save();

        /// <summary>
        /// The URL is passed as a COM BSTR; a null string reaches the host as a null BSTR and the
        /// host decides how to treat it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SaveAs([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileUrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Submit();

        /// <summary>
        /// Takes the file's location as a string, so the host resolves and reads the file, not
        /// managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void ImportFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileURI);

        /// <summary>
        /// Values are stored per integer variable number and always travel as strings; the host
        /// gives meaning to each number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern void SetDataVariable([In] int lVariableNumber, [In] [MarshalAs(UnmanagedType.BStr)] string bstrVariableValue);

        /// <summary>
        /// Counterpart of SetDataVariable for the same integer variable number, returning the
        /// stored value as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDataVariable([In] int lVariableNumber);

        /// <summary>
        /// Looks up a DOM by name on the host side and returns it as an MSXML2 interface pointer,
        /// not a managed XmlDocument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IXMLDOMDocument GetDOM([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        public virtual extern void Query();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern void PrintOut();

        /// <summary>
        /// The node argument is marshalled as a VARIANT, so any value the marshaller can wrap is
        /// accepted here. The setter below demands an IXMLDOMNode interface instead, which makes
        /// the two sides of the pair asymmetric for callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetNamedNodeProperty([In] [MarshalAs(UnmanagedType.Struct)] object varMainDOMNode, [In] [MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDefaultValue);

        /// <summary>
        /// The property name and value go to the host as BSTRs, alongside the node given as an
        /// IXMLDOMNode interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(44)]
        public virtual extern void SetNamedNodeProperty([In] [MarshalAs(UnmanagedType.Interface)] IXMLDOMNode pxmlMainDOMNode, [In] [MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrValue);

        /// <summary>
        /// Hands an existing MSXML2 document to the host as an interface pointer, so the host works
        /// on that COM object, not on a managed copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(45)]
        public virtual extern void ImportDOM([In] [MarshalAs(UnmanagedType.Interface)] IXMLDOMDocument pxDoc);

        /// <summary>
        /// Returns a fresh MSXML2 document from the host, so it lives on the COM side like the one
        /// GetDOM returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(48)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IXMLDOMDocument CreateDOM();

        /// <summary>
        /// In COM interop the bool is marshalled by default as a VARIANT_BOOL, where true is minus
        /// one and false is zero, not as a one-byte value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern void SetDirty([In] bool vfIsDirty);

        /// <summary>
        /// Has no DispId and returns a bare IDispatch as object, so callers must bind to the result
        /// late or cast it to an interface they know.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetWorkflowTasks();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetWorkflowTemplates();

        /// <summary>
        /// No DispId either; like every member here, it only forwards to the COM object, and the
        /// host decides what closing means.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseDocument();

        /// <summary>
        /// Sends a free-form notification string to the host, with no return value coming back to
        /// the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void NotifyHost([In] [MarshalAs(UnmanagedType.BStr)] string bstrNotification);

        /// <summary>
        /// From here on, explicit _XDocument3 members are reached only through an _XDocument3
        /// reference; each is forwarded through that interface's own slot, not through the public
        /// method of the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.Save();

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.SaveAs([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileUrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.Submit();

        /// <summary>
        /// Read-only flag properties like this one come back from the host as VARIANT_BOOL and are
        /// converted to a managed bool.
        /// </summary>
        extern bool _XDocument3.IsDirty {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument3.IsReadOnly {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument3.IsDOMReadOnly {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument3.IsNew {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern string _XDocument3.URI {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Returns the main form DOM as an MSXML2 interface; changes made through it act on the
        /// host's live document.
        /// </summary>
        extern MSXML2.IXMLDOMDocument _XDocument3.DOM {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern SolutionObject _XDocument3.Solution {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Errors is the form's own errors collection, as the host returns it; it is not the ADO
        /// one.
        /// </summary>
        extern ErrorsCollection _XDocument3.Errors {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Typed as object and marshalled as IDispatch, so members on the result are bound at run
        /// time.
        /// </summary>
        extern object _XDocument3.Extension {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        extern ViewObject _XDocument3.View {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern ViewInfosCollection _XDocument3.ViewInfos {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern DataObjectsCollection _XDocument3.DataObjects {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// One of the two read-write properties on this interface; the getter returns a BSTR and
        /// the setter below takes one.
        /// </summary>
        extern string _XDocument3.Language {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // The setter's value parameter is marshalled in only, as a BSTR.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.ImportFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileURI);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.SetDataVariable([In] int lVariableNumber, [In] [MarshalAs(UnmanagedType.BStr)] string bstrVariableValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _XDocument3.GetDataVariable([In] int lVariableNumber);

        /// <summary>
        /// Returns an IDispatch whose members depend on the host, so it is typed object, like
        /// Extension.
        /// </summary>
        extern object _XDocument3.QueryAdapter {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Same lookup by name as the public GetDOM, reached through the _XDocument3 slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern MSXML2.IXMLDOMDocument _XDocument3.GetDOM([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.Query();

        extern bool _XDocument3.IsSigned {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.PrintOut();

        extern UI _XDocument3.UI {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Read-write like Language; the setter hands the new role name to the host as a BSTR.
        /// </summary>
        extern string _XDocument3.Role {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Keeps the same VARIANT-typed node argument as the public GetNamedNodeProperty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _XDocument3.GetNamedNodeProperty([In] [MarshalAs(UnmanagedType.Struct)] object varMainDOMNode, [In] [MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrDefaultValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.SetNamedNodeProperty([In] [MarshalAs(UnmanagedType.Interface)] IXMLDOMNode pxmlMainDOMNode, [In] [MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrValue);

        extern DataAdaptersCollection _XDocument3.DataAdapters {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.ImportDOM([In] [MarshalAs(UnmanagedType.Interface)] IXMLDOMDocument pxDoc);

        /// <summary>
        /// Returns the signed data blocks as a host collection interface, alongside the IsSigned
        /// flag above.
        /// </summary>
        extern SignedDataBlocksCollection _XDocument3.SignedDataBlocks {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern bool _XDocument3.IsRecovered {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern UtilObject _XDocument3.Util {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Explicit CreateDOM and SetDirty appear on _XDocument3 but not on _XDocument below, so a
        /// caller holding only an _XDocument reference cannot reach them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern IXMLDOMDocument _XDocument3.CreateDOM();

        /// <summary>
        /// Same VARIANT_BOOL marshalling as the public SetDirty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument3.SetDirty([In] bool vfIsDirty);

        /// <summary>
        /// Explicit _XDocument members repeat the shape of the _XDocument3 set and forward through
        /// _XDocument's slots; the run ends at UI, with no Role, DataAdapters, ImportDOM or other
        /// later members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.Save();

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.SaveAs([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileUrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.Submit();

        /// <summary>
        /// Same flag, read through the _XDocument slot instead of _XDocument3.
        /// </summary>
        extern bool _XDocument.IsDirty {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument.IsReadOnly {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument.IsDOMReadOnly {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern bool _XDocument.IsNew {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        extern string _XDocument.URI {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        extern MSXML2.IXMLDOMDocument _XDocument.DOM {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern SolutionObject _XDocument.Solution {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Same host errors collection as on _XDocument3, reached through the _XDocument slot.
        /// </summary>
        extern ErrorsCollection _XDocument.Errors {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern object _XDocument.Extension {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        extern ViewObject _XDocument.View {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern ViewInfosCollection _XDocument.ViewInfos {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        extern DataObjectsCollection _XDocument.DataObjects {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Read-write on this interface too, with the same BSTR marshalling in both directions.
        /// </summary>
        extern string _XDocument.Language {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.ImportFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrFileURI);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.SetDataVariable([In] int lVariableNumber, [In] [MarshalAs(UnmanagedType.BStr)] string bstrVariableValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _XDocument.GetDataVariable([In] int lVariableNumber);

        /// <summary>
        /// Late-bound IDispatch result, as on _XDocument3.
        /// </summary>
        extern object _XDocument.QueryAdapter {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern MSXML2.IXMLDOMDocument _XDocument.GetDOM([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.Query();

        extern bool _XDocument.IsSigned {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Forwards to the host through _XDocument's slot with no arguments and no result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void _XDocument.PrintOut();

        /// <summary>
        /// Last member of the _XDocument set; returns the host's UI object as an interface pointer.
        /// </summary>
        extern UI _XDocument.UI {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
