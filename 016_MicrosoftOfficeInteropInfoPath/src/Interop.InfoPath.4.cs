/*
 * Declares managed wrappers for COM objects that represent a form view, a web-service data
 * adapter, a window and a collection of windows. None of the members hold managed logic. Each
 * extern member marked InternalCall is routed by the runtime to the wrapped COM object, and its
 * attributes fix the dispatch id and how arguments cross the boundary: strings as BSTR, objects as
 * interface pointers or VARIANTs. The interfaces describe the COM contracts, and each class
 * implements several of them at once, some members as public virtual methods and others only as
 * explicit interface members. So the member a caller reaches depends on the static type of the
 * reference it holds, and no state is kept on the managed side.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Because of ComImport, this Guid is the COM class id, so constructing the type with new asks
    /// COM to create that object; its members have no managed bodies. ClassInterfaceType.None means
    /// no class interface is generated, so COM clients see the object only through its listed
    /// interfaces.
    /// </summary>
    [ComImport()]
    [GuidAttribute("80756392-5146-11D5-A672-00B0D022E945")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ViewObjectClass : Microsoft.Office.Interop.InfoPath.View, Microsoft.Office.Interop.InfoPath.ViewObject, Microsoft.Office.Interop.InfoPath.View2
    {
        /// <summary>
        /// The view name crosses as a BSTR, and a null string reaches the COM side as a null BSTR
        /// rather than an empty one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern void SwitchView([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        public virtual extern void ForceUpdate();
        
        /// <summary>
        /// DisableAutoUpdate and EnableAutoUpdate are separate calls with no managed counter or
        /// guard, so nothing on this side tracks whether updates are currently disabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(7)]
        public virtual extern void DisableAutoUpdate();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        public virtual extern void EnableAutoUpdate();
        
        /// <summary>
        /// Both the target and the format are passed through unchanged with no managed checks, so a
        /// rejected value surfaces as an exception raised from the failing COM result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(9)]
        public virtual extern void Export([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrURL, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrFormat);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Microsoft.Office.Interop.InfoPath.XMLNodesCollection GetSelectedNodes();
        
        /// <summary>
        /// Both arguments are optional VARIANTs; a caller leaves one out by passing Type.Missing,
        /// which reaches COM as a missing-argument VARIANT rather than as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Microsoft.Office.Interop.InfoPath.XMLNodesCollection GetContextNodes([InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        /// <summary>
        /// The start node must be an MSXML DOM node passed as an interface pointer, while the end
        /// node and view context travel as optional VARIANTs, so only the start node is required.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(12)]
        public virtual extern void SelectNodes([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnStartNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varEndNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        public virtual extern void SelectText([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnField, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        /// <summary>
        /// The action name goes as a BSTR and the XML to edit as an optional VARIANT, so only the
        /// action name is required.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(14)]
        public virtual extern void ExecuteAction([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrAction, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varXmlToEdit);
        
        /// <summary>
        /// The members from here to ExecuteAction are explicit View2 implementations without their
        /// own DispId, reached only through a View2 reference; Name and Window exist on this class
        /// only here, so reading them needs a cast to View2.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath.View2.Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.SwitchView([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        /// <summary>
        /// The returned pointer is wrapped as the Window interface declared further down, giving
        /// access to the window that shows this view.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.Window Microsoft.Office.Interop.InfoPath.View2.Window
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.ForceUpdate();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.DisableAutoUpdate();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.EnableAutoUpdate();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.Export([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrURL, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrFormat);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern Microsoft.Office.Interop.InfoPath.XMLNodesCollection Microsoft.Office.Interop.InfoPath.View2.GetSelectedNodes();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern Microsoft.Office.Interop.InfoPath.XMLNodesCollection Microsoft.Office.Interop.InfoPath.View2.GetContextNodes([InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.SelectNodes([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnStartNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varEndNode, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.SelectText([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pxnField, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varViewContext);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.View2.ExecuteAction([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrAction, [InAttribute()] [OptionalAttribute()] [MarshalAs(UnmanagedType.Struct)] object varXmlToEdit);
        
        /// <summary>
        /// ExportAsFixedFormat has no DispId, and its exporter argument is a VARIANT that is not
        /// marked optional, so every call must supply a value, Type.Missing included.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExportAsFixedFormat([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrURL, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrFormat, [InAttribute()] [MarshalAs(UnmanagedType.Struct)] object varExporter);
    }
    
    /// <summary>
    /// The web-service adapter contract exposes the WSDL location as read-only, while the operation
    /// and input text can be both read and replaced; all three travel as BSTRs.
    /// </summary>
    [ComImport()]
    [GuidAttribute("096CD654-0786-11D1-95FA-0080C78EE3BB")]
    [TypeLibTypeAttribute(4288)]
    public interface WebServiceAdapter
    {
        [DispIdAttribute(5)]
        string WSDLURL
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The getter and setter share dispatch id 6, as a COM property get/put pair does, so both
        /// address the same property on the COM object.
        /// </summary>
        [DispIdAttribute(6)]
        string Operation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(6)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Input likewise pairs get and put on dispatch id 7, and its value is carried as a plain
        /// string rather than as a DOM node.
        /// </summary>
        [DispIdAttribute(7)]
        string Input
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(7)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
    
    /// <summary>
    /// Adds the adapter's actions on top of the base contract; their dispatch ids 11 to 13 do not
    /// collide with the base properties at 5 to 7.
    /// </summary>
    [ComImport()]
    [TypeLibTypeAttribute(4288)]
    [GuidAttribute("096CD5D4-0786-11D1-95FA-0080C78EE3BB")]
    public interface WebServiceAdapter2 : Microsoft.Office.Interop.InfoPath.WebServiceAdapter
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        void Query();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(12)]
        void Submit();
        
        /// <summary>
        /// Takes a DOM node and returns a DOM node, both as interface pointers;
        /// GenerateDataSetDiffGramInXml on the class instead takes nothing and returns text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MSXML2.IXMLDOMNode GenerateDataSetDiffGram([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pNode);
    }
    
    /// <summary>
    /// Query, Submit and GenerateDataSetDiffGram are public virtual with the same dispatch ids as
    /// WebServiceAdapter2, so the same members answer through a class reference or a
    /// WebServiceAdapter2 reference.
    /// </summary>
    [ComImport()]
    [GuidAttribute("8075638B-5146-11D5-A672-00B0D022E945")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WebServiceAdapterObjectClass : Microsoft.Office.Interop.InfoPath.WebServiceAdapter2, Microsoft.Office.Interop.InfoPath.WebServiceAdapterObject, Microsoft.Office.Interop.InfoPath.WebServiceAdapter, Microsoft.Office.Interop.InfoPath.IDataAdapterMOM
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        public virtual extern void Query();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(12)]
        public virtual extern void Submit();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern MSXML2.IXMLDOMNode GenerateDataSetDiffGram([InAttribute()] [MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMNode pNode);
        
        /// <summary>
        /// WSDLURL, Operation and Input are explicit WebServiceAdapter members and not public on
        /// the class, so code holding a WebServiceAdapterObjectClass must cast to
        /// WebServiceAdapter, or to WebServiceAdapter2 which inherits them, to use them.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath.WebServiceAdapter.WSDLURL
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        extern string Microsoft.Office.Interop.InfoPath.WebServiceAdapter.Operation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        extern string Microsoft.Office.Interop.InfoPath.WebServiceAdapter.Input
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The members from here on carry no DispId; unlike Query, which returns nothing,
        /// QueryWithOutput hands its result back as a BSTR string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string QueryWithOutput();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetErrorXMLForMOM();
        
        /// <summary>
        /// Unlike Submit, which takes no arguments, SubmitWithInput receives the XML to send
        /// directly as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SubmitWithInput([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrInputXML);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAdoSubmitName();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GenerateDataSetDiffGramInXml();
        
        /// <summary>
        /// The two flags are separate booleans beside the XML string, and nothing here links
        /// fInputIsNull to whether bstrInputXML is null, so a caller must set the flag and the
        /// string consistently itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string QueryOrSubmitWithInputOutput([InAttribute()] bool fInputIsNull, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bstrInputXML, [InAttribute()] bool fOutputIsNull);
    }

    /// <summary>
    /// CommandBars comes back as a late-bound IDispatch wrapped in object, while the other getters
    /// return typed interfaces; Close and Activate act on the window, and Active and Type only read
    /// its state.
    /// </summary>
    [ComImport()]
    [TypeLibTypeAttribute(4288)]
    [GuidAttribute("096CD595-0786-11D1-95FA-0080C78EE3BB")]
    public interface Window
    {
        [DispIdAttribute(1)]
        object CommandBars
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// fForce defaults to false, so Close() with no argument sends false across the COM
        /// boundary.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void Close([InAttribute()] bool fForce = false);
        
        [DispIdAttribute(3)]
        _XDocument XDocument
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispIdAttribute(4)]
        Microsoft.Office.Interop.InfoPath.MailEnvelopeObject MailEnvelope
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispIdAttribute(5)]
        bool Active
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            get;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        void Activate();
        
        [DispIdAttribute(7)]
        Microsoft.Office.Interop.InfoPath.XdWindowType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(7)]
            get;
        }
        
        [DispIdAttribute(9)]
        Microsoft.Office.Interop.InfoPath.TaskPanesCollection TaskPanes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispIdAttribute(9)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// Window2 redeclares only Close and Activate with Window's dispatch ids 2 and 6. Without new
    /// these hide the base members, so a call through a Window2 reference binds to these
    /// declarations while the remaining properties are still inherited from Window.
    /// </summary>
    [ComImport()]
    [TypeLibTypeAttribute(4288)]
    [GuidAttribute("096CD5F7-0786-11D1-95FA-0080C78EE3BB")]
    public interface Window2 : Microsoft.Office.Interop.InfoPath.Window
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void Close([InAttribute()] bool fForce = false);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        void Activate();
    }
    
    /// <summary>
    /// Close and Activate are public virtual, matching Window2, while all eight Window members are
    /// also implemented explicitly below. So the member that runs depends on whether the caller
    /// holds the class, a Window2 reference or a Window reference.
    /// </summary>
    [ComImport()]
    [GuidAttribute("8075635A-5146-11D5-A672-00B0D022E945")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WindowObjectClass : Microsoft.Office.Interop.InfoPath.Window2, Microsoft.Office.Interop.InfoPath.WindowObject, Microsoft.Office.Interop.InfoPath.Window
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern void Close([InAttribute()] bool fForce = false);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        public virtual extern void Activate();
        
        /// <summary>
        /// CommandBars, XDocument, MailEnvelope, Active, Type and TaskPanes exist on this class
        /// only as explicit Window members, so reaching them requires casting to Window or Window2.
        /// </summary>
        extern object Microsoft.Office.Interop.InfoPath.Window.CommandBars
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Through a Window reference, the default for fForce comes from the Window declaration,
        /// which is also false, so Close() there still sends false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.Window.Close([InAttribute()] bool fForce = false);
        
        extern _XDocument Microsoft.Office.Interop.InfoPath.Window.XDocument
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        extern Microsoft.Office.Interop.InfoPath.MailEnvelopeObject Microsoft.Office.Interop.InfoPath.Window.MailEnvelope
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        extern bool Microsoft.Office.Interop.InfoPath.Window.Active
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath.Window.Activate();
        
        extern Microsoft.Office.Interop.InfoPath.XdWindowType Microsoft.Office.Interop.InfoPath.Window.Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        extern Microsoft.Office.Interop.InfoPath.TaskPanesCollection Microsoft.Office.Interop.InfoPath.Window.TaskPanes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// Windows redeclares GetEnumerator with new so its callers bind to the COM enumerator member,
    /// with its dispatch id and marshaler, instead of the plain IEnumerable one.
    /// </summary>
    [ComImport()]
    [TypeLibTypeAttribute(4160)]
    [GuidAttribute("096CD58B-0786-11D1-95FA-0080C78EE3BB")]
    public interface Windows : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM id for a collection's new-enumerator member, and the
        /// custom marshaler wraps the COM enumerator it returns as a .NET IEnumerator, which lets
        /// foreach walk the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// A single public GetEnumerator matches the signature of both Windows and IEnumerable, so
    /// foreach on the class, on a Windows reference or on an IEnumerable reference reaches the same
    /// COM enumerator.
    /// </summary>
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [GuidAttribute("80756359-5146-11D5-A672-00B0D022E945")]
    public class WindowsCollectionClass : Microsoft.Office.Interop.InfoPath.Windows, Microsoft.Office.Interop.InfoPath.WindowsCollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Carries the same dispatch id and marshaler as the Windows declaration, so enumerating
        /// through the class behaves the same as enumerating through the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        [TypeLibFunc(1)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
}
