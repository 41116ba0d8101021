/*
 * Declares two COM interfaces through which managed code drives a document object owned by an
 * external COM server. Neither interface has a managed implementation, so every call is forwarded
 * by the runtime to the underlying COM object, either through its vtable or, for late-bound
 * callers, by the DispId on each member. _XDocument exposes read-only state flags, string
 * properties, related objects and methods. _XDocument2 extends it, redeclaring every base method
 * (not the properties) with new and adding node properties, DOM import and creation, and a
 * dirty-flag setter. Strings cross the boundary as BSTRs, and object results come back as COM
 * interface pointers wrapped by the runtime.
 */
namespace Microsoft.Office.Interop.InfoPath {
    /// <summary>
    /// ComImport marks the interface as a description of an existing COM interface that managed
    /// code never implements. The Guid below becomes the interface identity the runtime asks for
    /// with QueryInterface when the COM object is cast to this type, so changing it makes that cast
    /// fail with an InvalidCastException.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("096CD5B1-0786-11D1-95FA-0080C78EE3BB")]
    public interface _XDocument {
        /// <summary>
        /// InternalCall means the runtime supplies the body and the call is routed into the COM
        /// object's vtable. Each slot is fixed by the member's position in this declaration, so
        /// reordering members or inserting one between existing ones makes calls land on the wrong
        /// COM method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Save();
        
        /// <summary>
        /// The path is marshalled as a BSTR, a length-prefixed COM string allocated for the
        /// duration of the call; a null string reaches the COM side as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void SaveAs([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileUrl);
        
        /// <summary>
        /// A method with no arguments and no return value reports failure only through its HRESULT,
        /// which the runtime turns into a managed exception at the call site.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void Submit();
        
        /// <summary>
        /// The property and its getter carry the same DispId, 5, so late-bound IDispatch callers
        /// and early-bound vtable callers reach the same member. With no setter here, managed
        /// callers of these interfaces can write the flag only through SetDirty on _XDocument2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool IsDirty {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        bool IsReadOnly {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            get;
        }
        
        /// <summary>
        /// IsDOMReadOnly has its own DispId, 39, separate from IsReadOnly at 16. The interface ties
        /// the two flags together in no way, so each must be read on its own.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        bool IsDOMReadOnly {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(39)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool IsNew {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
        }
        
        /// <summary>
        /// The getter's return is marshalled from a BSTR; the runtime copies it into a managed
        /// string and frees the native one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        string URI {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The document comes back as a COM interface pointer wrapped in a runtime callable
        /// wrapper. The wrapper holds a COM reference until it is collected or released with
        /// Marshal.ReleaseComObject.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        MSXML2.IXMLDOMDocument DOM {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Like DOM, the solution object is returned as an interface pointer, so each call yields a
        /// wrapper over the COM object rather than a managed copy.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        SolutionObject Solution {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        ErrorsCollection Errors {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Marshalling as IDispatch types the result as object, so callers get only late-bound
        /// access, through dynamic or reflection, unless they cast to a known COM interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        object Extension {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        ViewObject View {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(12)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        ViewInfosCollection ViewInfos {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(15)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        DataObjectsCollection DataObjects {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Language is the only property in either interface with a setter. Getter and setter share
        /// DispId 19, which IDispatch tells apart as property get and property put.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        string Language {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(19)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The new value goes in as a BSTR. The setter returns nothing, so a value the COM
            // object rejects surfaces only as an exception translated from the failing HRESULT.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(19)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        void ImportFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileURI);
        
        /// <summary>
        /// SetDataVariable and GetDataVariable are keyed by the same int index and carry a BSTR
        /// value. The interface puts no range on lVariableNumber, so which indexes are valid is
        /// decided by the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void SetDataVariable([System.Runtime.InteropServices.InAttribute()] int lVariableNumber, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrVariableValue);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDataVariable([System.Runtime.InteropServices.InAttribute()] int lVariableNumber);
        
        /// <summary>
        /// As with Extension, the result is typed as object and marshalled as IDispatch, leaving
        /// the caller with late-bound access.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        object QueryAdapter {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(23)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Unlike the DOM property, this method takes a BSTR name and returns a document for it;
        /// which names are accepted is decided by the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        MSXML2.IXMLDOMDocument GetDOM([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        void Query();
        
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        bool IsSigned {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(26)]
            get;
        }
        
        /// <summary>
        /// PrintOut, like Query and Submit, takes and returns nothing, so the only feedback a
        /// caller gets is an exception if the HRESULT reports failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        void PrintOut();
        
        /// <summary>
        /// The property has the same name as its type. C# resolves UI in the declaration as the
        /// type, and UI on an instance as this property.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        UI UI {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(28)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// _XDocument2 inherits _XDocument, but the runtime lays out a ComImport interface's vtable
    /// only from the members it declares itself. The base methods are therefore redeclared below
    /// with new so they occupy this interface's own leading slots before the added members. Their
    /// DispIds match the base, so late-bound calls resolve identically through either interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.GuidAttribute("096CD6A8-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface _XDocument2 : _XDocument {
        /// <summary>
        /// new hides the inherited Save: a call through an _XDocument2 reference uses this
        /// declaration's slot, while a call through an _XDocument reference uses the base one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        new void Save();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        new void SaveAs([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileUrl);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        new void Submit();
        
        /// <summary>
        /// The redeclared ImportFile keeps the base signature and DispId 20 exactly; changing
        /// either here would make the two interfaces disagree for the same COM member.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        new void ImportFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileURI);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        new void SetDataVariable([System.Runtime.InteropServices.InAttribute()] int lVariableNumber, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrVariableValue);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        new string GetDataVariable([System.Runtime.InteropServices.InAttribute()] int lVariableNumber);
        
        /// <summary>
        /// The redeclaration keeps the base return marshalling as Interface so results from either
        /// interface come back as the same kind of wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        new MSXML2.IXMLDOMDocument GetDOM([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        new void Query();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        new void PrintOut();
        
        /// <summary>
        /// varMainDOMNode is marshalled with UnmanagedType.Struct, that is as a VARIANT, so any
        /// object is accepted and converted at call time. SetNamedNodeProperty, by contrast, takes
        /// the node as a typed IXMLDOMNode. The property name and bstrDefaultValue go in as BSTRs,
        /// and the result comes back as one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetNamedNodeProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varMainDOMNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPropertyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDefaultValue);
        
        /// <summary>
        /// The node crosses as an interface pointer, so an argument that does not implement
        /// IXMLDOMNode is rejected at compile time rather than inside the COM call. All three
        /// arguments are in-only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        void SetNamedNodeProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxmlMainDOMNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPropertyName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrValue);
        
        /// <summary>
        /// ImportDOM takes an IXMLDOMDocument, so a document obtained from CreateDOM, GetDOM or the
        /// DOM property can be passed directly by type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        void ImportDOM([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMDocument pxDoc);
        
        /// <summary>
        /// The new document is returned as an interface pointer and wrapped like the result of the
        /// DOM property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        MSXML2.IXMLDOMDocument CreateDOM();
        
        /// <summary>
        /// IsDirty on the base interface has only a getter, and this is the only member in either
        /// interface that takes a bool argument. To reach it, callers need an _XDocument2
        /// reference, obtained by casting the COM object, which triggers QueryInterface for this
        /// interface's GUID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(49)]
        void SetDirty([System.Runtime.InteropServices.InAttribute()] bool vfIsDirty);
    }
}
