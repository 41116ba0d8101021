/*
 * Declares COM interop types through which managed code drives the host application's
 * user-permission, view and view-list objects; none of them has a managed body. Each interface is
 * ComImport and dual, so the order of its members fixes its vtable slots for early-bound calls,
 * and each DispId serves late-bound IDispatch calls. The classes carry a Guid and
 * ClassInterfaceType.None and implement those interfaces with extern members, so the runtime
 * forwards every call to the wrapped COM object. Strings cross as BSTRs, object arguments as
 * VARIANTs and interface results as wrapped COM pointers, and the collection types turn the COM
 * enumerator into a .NET IEnumerator so foreach works.
 */
namespace Microsoft.Office.Interop.InfoPath {
    
    
    /// <summary>
    /// The Guid is the interface IID used when the runtime queries the COM object for this
    /// interface, so it must match the type library exactly or casts to this interface fail at run
    /// time.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("096CD6CB-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Reflection.DefaultMemberAttribute("UserId")]
    [System.Runtime.InteropServices.ComImport()]
    public interface UserPermission {
        
        /// <summary>
        /// Remove takes no arguments and returns nothing; the call goes to vtable slot one after
        /// the IDispatch methods on early binding, or to DispId 4 when invoked through IDispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        void Remove();
    }

    /// <summary>
    /// ClassInterfaceType.None means no extra class interface is generated, so callers reach the
    /// object only through the interfaces listed in the base list; with ComImport this Guid is the
    /// CLSID the runtime uses when code writes new UserPermissionObjectClass().
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("80756314-5146-11D5-A672-00B0D022E945")]
    [System.Reflection.DefaultMemberAttribute("UserId")]
    [System.Runtime.InteropServices.ComImport()]
    public class UserPermissionObjectClass : UserPermission, UserPermissionObject {
        
        /// <summary>
        /// Declared extern and virtual with no body, so the runtime routes the call through the COM
        /// object's UserPermission implementation; the DispId repeats the interface's value and
        /// should stay in step with it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void Remove();
    }

    /// <summary>
    /// Methods here occupy vtable slots in exactly the order written, so inserting, removing or
    /// reordering members shifts every later slot and sends early-bound calls to the wrong native
    /// method.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("096CD55D-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.ComImport()]
    public interface View {
        
        /// <summary>
        /// The view name crosses as a BSTR; a null string is marshaled as a null BSTR pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void SwitchView([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void ForceUpdate();
        
        /// <summary>
        /// DisableAutoUpdate and EnableAutoUpdate take no arguments, so any pairing of the two is
        /// left to the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void DisableAutoUpdate();
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void EnableAutoUpdate();
        
        /// <summary>
        /// Both the destination and the format are passed as separate BSTRs with no managed
        /// validation; any rejection comes back from the COM call as an exception built from its
        /// failure HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void Export([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFormat);
        
        /// <summary>
        /// The returned COM pointer is wrapped in a runtime callable wrapper typed as
        /// XMLNodesCollection, so the caller holds a reference to the COM object rather than a copy
        /// of its nodes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        XMLNodesCollection GetSelectedNodes();
        
        /// <summary>
        /// Both arguments are optional VARIANTs; from C# an omitted argument is passed as
        /// Type.Missing, which marshals as a missing parameter rather than as an empty or null
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        XMLNodesCollection GetContextNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        /// <summary>
        /// The start node must be an IXMLDOMNode interface pointer, while the end node and view
        /// context are optional VARIANTs, so only the start is required.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void SelectNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnStartNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varEndNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void SelectText([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnField, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        /// <summary>
        /// The action name is a BSTR and the XML to edit an optional VARIANT, so callers that do
        /// not target a specific node can leave the second argument out.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void ExecuteAction([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAction, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varXmlToEdit);
    }

    /// <summary>
    /// View2 repeats the View members so that its own vtable lists every slot in order; a ComImport
    /// interface does not take its base interface's slots into its layout, so dropping a repeated
    /// member here would shift all following slots.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("096CD70C-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.ComImport()]
    public interface View2 : View {
        
        /// <summary>
        /// Name is read-only and uses DispId 1, which is absent from View, so it is reachable only
        /// through View2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// SwitchView hides the View method of the same signature; a call through a View2 reference
        /// uses this interface's slot, and one through a View reference uses View's.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void SwitchView([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName);
        
        /// <summary>
        /// Window adds DispId 4, absent from View, and is returned as a wrapped interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Window Window {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void ForceUpdate();
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void DisableAutoUpdate();
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void EnableAutoUpdate();
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void Export([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFormat);
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        XMLNodesCollection GetSelectedNodes();
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        XMLNodesCollection GetContextNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void SelectNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnStartNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varEndNode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void SelectText([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnField, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varViewContext);
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void ExecuteAction([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrAction, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varXmlToEdit);
        
        /// <summary>
        /// Unlike the other VARIANT parameters, varExporter carries no Optional attribute, so every
        /// call must supply it, passing Type.Missing if no exporter object is meant.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void ExportAsFixedFormat([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFormat, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varExporter);
    }

    /// <summary>
    /// ViewInfo2 adds a name getter and a settable IsDefault flag; both accessors of each property
    /// share one DispId, and IDispatch tells them apart by the property-get or property-put call
    /// kind.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("096CD5FB-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ViewInfo2 : ViewInfo {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        bool IsDefault {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            // The setter's value is marshaled in only; for a bool on a dual interface this
            // normally crosses as a VARIANT_BOOL.
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }

    /// <summary>
    /// The class implements ViewInfo, ViewInfoObject and ViewInfo2, so one runtime callable wrapper
    /// answers casts to any of the three by querying the COM object for each IID.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("80756337-5146-11D5-A672-00B0D022E945")]
    [System.Runtime.InteropServices.ComImport()]
    public class ViewInfoObjectClass : ViewInfo, ViewInfoObject, ViewInfo2 {

        /// <summary>
        /// Explicit interface implementation hides Name from the class's public surface, so callers
        /// must cast to ViewInfo2 to read it; the body is extern and runs in the COM object.
        /// </summary>
        extern string ViewInfo2.Name {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// IsDefault is likewise reachable only through a ViewInfo2 reference, and both its getter
        /// and setter are forwarded to the COM object.
        /// </summary>
        extern bool ViewInfo2.IsDefault {
            get;
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }

    /// <summary>
    /// Unlike the other interfaces here, ViewInfos omits FNonExtensible, which allows the object's
    /// IDispatch to expose members beyond those described in its type information.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("096CD601-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ViewInfos : System.Collections.IEnumerable {
        
        /// <summary>
        /// DispId -4 is the standard enumerator DispId, so foreach in managed code and For Each in
        /// late-bound callers both reach this member; FRestricted hides it from scripting and
        /// object browsers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d5" +
            "0a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Listing IEnumerable again in the base list makes the class itself usable directly in foreach
    /// without first casting to ViewInfos.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("80756338-5146-11D5-A672-00B0D022E945")]
    [System.Runtime.InteropServices.ComImport()]
    public class ViewInfosCollectionClass : ViewInfos, ViewInfosCollection, System.Collections.IEnumerable {
        
        /// <summary>
        /// The value 1 is numerically the same restricted flag the interface spells as FRestricted,
        /// so both declarations describe the member the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute((short)1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d5" +
            "0a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
}
