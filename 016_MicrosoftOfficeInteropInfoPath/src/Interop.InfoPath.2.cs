/*
 * Declares managed wrappers for a set of InfoPath COM types so .NET code can call them through the
 * runtime's COM interop. Each pair follows one pattern. A ComImport dual interface fixes the
 * dispatch ids of its members. A ComImport class with ClassInterfaceType.None then implements that
 * interface with extern InternalCall methods that carry the same ids, so the runtime forwards each
 * call to the underlying COM object instead of running a managed body. No state is kept on the
 * managed side: an instance is only a runtime-callable wrapper around a COM object.
 */
namespace Microsoft.Office.Interop.InfoPath {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Collection interface whose only declared member is the enumerator. DispId -4 is the standard
    /// COM new-enum id, and the custom marshaler turns the returned IEnumVARIANT into an
    /// IEnumerator so foreach can walk it. FRestricted hides the member from scripting callers. The
    /// new modifier is needed because IEnumerable already declares GetEnumerator.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("096CD5A4-0786-11D1-95FA-0080C78EE3BB")]
    [ComImport()]
    public interface DataObjects : System.Collections.IEnumerable {
        
        /// <summary>
        /// The GetEnumerator Method 
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// Single-method data source interface. FNonExtensible tells dispatch clients that no members
    /// are added at run time. Query must keep DispId 4 because DataSourceObjectClass repeats that
    /// id for its own Query.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("096CD5A1-0786-11D1-95FA-0080C78EE3BB")]
    [ComImport()]
    public interface DataObject {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Query();
    }
    
    /// <summary>
    /// The DataObjects Class 
    /// </summary>
    [Guid("807563B0-5146-11D5-A672-00B0D022E945")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    public class DataObjectsCollectionClass : DataObjects, DataObjectsCollection, System.Collections.IEnumerable {
        
        /// <summary>
        /// The GetEnumerator Method 
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
            "50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// Class wrapper whose Query carries DispId 4, the same id as DataObject.Query, so a call made
    /// through either the interface or the class reaches one COM member. Creating an instance with
    /// new goes through COM activation for the class GUID rather than managed construction.
    /// </summary>
    [Guid("8075630B-5146-11D5-A672-00B0D022E945")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    public class DataSourceObjectClass : DataObject, DataSourceObject {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Query();
    }
    
    /// <summary>
    /// E-mail adapter interface using dispatch ids 14 to 16. SubmitData hands an MSXML2 node across
    /// as a COM interface pointer, so the callee receives the live DOM object rather than a text
    /// copy of it. The class below also exposes string-returning methods that carry no DispId.
    /// Their strings cross as BSTRs converted by the marshaler, and the two bool arguments of
    /// QueryOrSubmitWithInputOutput use the default COM bool marshaling.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("096CD5D7-0786-11D1-95FA-0080C78EE3BB")]
    [ComImport()]
    public interface EmailAdapter {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Query();
        
        /// <summary>
        /// The Submit Method 
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Submit();
        
        /// <summary>
        /// The SubmitData Method 
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SubmitData([In()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pData);
    }
    
    /// <summary>
    /// The EmailAdapter Class 
    /// </summary>
    [Guid("807563E2-5146-11D5-A672-00B0D022E945")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    public class EmailAdapterObjectClass : EmailAdapter, EmailAdapterObject, IDataAdapterMOM {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Query();
        
        /// <summary>
        /// The Submit Method 
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Submit();
        
        /// <summary>
        /// The SubmitData Method 
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SubmitData([In()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pData);
        
        /// <summary>
        /// The QueryWithOutput Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string QueryWithOutput();
        
        /// <summary>
        /// The GetErrorXMLForMOM Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetErrorXMLForMOM();
        
        /// <summary>
        /// The SubmitWithInput Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SubmitWithInput([In()] [MarshalAs(UnmanagedType.BStr)] string bstrInputXML);
        
        /// <summary>
        /// The GetAdoSubmitName Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAdoSubmitName();
        
        /// <summary>
        /// The GenerateDataSetDiffGramInXml Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GenerateDataSetDiffGramInXml();
        
        /// <summary>
        /// The QueryOrSubmitWithInputOutput Method 
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string QueryOrSubmitWithInputOutput([In()] bool fInputIsNull, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrInputXML, [In()] bool fOutputIsNull);
    }
    
    /// <summary>
    /// Task pane that can navigate to a URL, which travels as a BSTR. Navigate keeps DispId 3 on
    /// both the interface and the class. Because this interface extends TaskPane, the class's
    /// explicit TaskPane entry names an interface it already gets through HTMLTaskPane.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("096CD548-0786-11D1-95FA-0080C78EE3BB")]
    [ComImport()]
    public interface HTMLTaskPane : TaskPane {
        
        /// <summary>
        /// The Navigate Method 
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Navigate([In()] [MarshalAs(UnmanagedType.BStr)] string bstrURL);
    }
    
    /// <summary>
    /// The HTMLTaskPane Class 
    /// </summary>
    [Guid("80756302-5146-11D5-A672-00B0D022E945")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    public class HTMLTaskPaneObjectClass : HTMLTaskPane, HTMLTaskPaneObject, TaskPane {
        
        /// <summary>
        /// The Navigate Method 
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Navigate([In()] [MarshalAs(UnmanagedType.BStr)] string bstrURL);
    }
    
    /// <summary>
    /// Adapter with Query at DispId 4 and Submit at DispId 5, and HWSAdapterObjectClass repeats
    /// both ids. Changing either id on only one side would make late-bound calls and calls through
    /// the class reach different COM members.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("096CD6BF-0786-11D1-95FA-0080C78EE3BB")]
    [ComImport()]
    public interface HWSAdapter {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Query();
        
        /// <summary>
        /// The Submit Method 
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Submit();
    }
    
    /// <summary>
    /// The HWSAdapter Class 
    /// </summary>
    [Guid("807563E4-5146-11D5-A672-00B0D022E945")]
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    public class HWSAdapterObjectClass : HWSAdapter, HWSAdapterObject {
        
        /// <summary>
        /// The Query Method 
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Query();
        
        /// <summary>
        /// The Submit Method 
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Submit();
    }
}
