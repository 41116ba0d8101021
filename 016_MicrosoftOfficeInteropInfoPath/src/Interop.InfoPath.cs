/*
 * Declares managed proxies through which .NET code calls COM objects: each class is marked
 * ComImport and each of its members is an extern InternalCall stub with no C# body, so the runtime
 * forwards every call to the wrapped COM object and converts arguments and results on the way. No
 * managed state is kept, so all state lives in the COM object and nothing here enforces a call
 * order. A failing COM result surfaces to the caller as an exception. The GUIDs, dispatch IDs,
 * marshaling attributes, interface member order and enum values must stay equal to the COM type
 * library's, because COM matches types, members and arguments by these and not by the C# names.
 */
namespace Microsoft.Office.Interop.InfoPath {
    
    
    /// <summary>
    /// ComImport plus the GUID below makes the runtime treat an instance of this class as a wrapper
    /// for the COM class with that ID. ClassInterfaceType.None means no extra class interface is
    /// produced, so COM callers see only the interfaces listed in the declaration. Changing the
    /// GUID would bind the wrapper to a different COM class, or to none.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("8075638A-5146-11D5-A672-00B0D022E945")]
    public class ADOAdapterObjectClass : ADOAdapter2, ADOAdapterObject, ADOAdapter, IDataAdapterMOM {
        
        /// <summary>
        /// Public virtual stub callable straight on the class; dispatch ID 8 is the number
        /// late-bound IDispatch callers use to reach it. The node goes across as a COM interface
        /// pointer, and the BSTR result comes back as a managed string. The explicit ADOAdapter
        /// version further down is a separate stub with the same signature that serves calls made
        /// through an ADOAdapter-typed reference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string BuildSQLFromXMLNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pXmlNode);
        
        /// <summary>
        /// Query takes no arguments and returns nothing, so managed code sees its effect only
        /// through the COM object's state afterwards or through an exception when the COM call
        /// fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern void Query();
        
        /// <summary>
        /// Submit follows the same pattern as Query with the next dispatch ID, 13. Being public and
        /// implicit, it can satisfy a same-signature member of any of the implemented interfaces
        /// that the class does not implement explicitly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void Submit();
        
        /// <summary>
        /// Connection is implemented only explicitly, so it is not a member of
        /// ADOAdapterObjectClass itself and can be reached only through an ADOAdapter-typed
        /// reference. Its getter and setter are separate stubs, and each converts the value to or
        /// from a BSTR.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath.ADOAdapter.Connection {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Command has the same explicit, BSTR-marshaled getter and setter as Connection. The
        /// managed side checks nothing about the string, so whatever text is assigned is passed
        /// unchanged to the COM object.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath.ADOAdapter.Command {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Timeout is an int with no MarshalAs, so it crosses as a plain 32-bit integer. The
        /// managed code applies no range check, so zero, negative or very large values reach the
        /// COM object as given and any limit is enforced there.
        /// </summary>
        extern int Microsoft.Office.Interop.InfoPath.ADOAdapter.Timeout {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Explicit ADOAdapter implementation of BuildSQLFromXMLNodes. Which of the two stubs runs
        /// depends only on the static type of the caller's reference, class or ADOAdapter, but both
        /// reach the same COM object with identical marshaling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        extern string Microsoft.Office.Interop.InfoPath.ADOAdapter.BuildSQLFromXMLNodes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pXmlNode);
        
        /// <summary>
        /// Unlike Query, which returns nothing, QueryWithOutput hands its result back as a BSTR
        /// converted to a managed string. It is public and has no explicit counterpart, so it
        /// serves calls both on the class and through any implemented interface that declares it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string QueryWithOutput();
        
        /// <summary>
        /// Returns a BSTR as a managed string. Like the remaining public members of this class, it
        /// has no DispId attribute and no explicit twin.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetErrorXMLForMOM();
        
        /// <summary>
        /// The input XML travels one way only ([In], BSTR), so nothing is copied back into the
        /// managed string after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SubmitWithInput([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrInputXML);
        
        /// <summary>
        /// Takes nothing and returns a BSTR converted to a managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetAdoSubmitName();
        
        /// <summary>
        /// Also a parameterless call returning a BSTR. Any XML it yields is just a string to the
        /// managed side and is not parsed or checked here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GenerateDataSetDiffGramInXml();
        
        /// <summary>
        /// The two Boolean flags travel beside the input string, and the managed code does not tie
        /// them to it. For example, a call with (true, "&lt;a/&gt;", false) sends the flag and the
        /// string exactly as given, and how a true fInputIsNull relates to a non-null bstrInputXML
        /// is decided only by the COM object. The result returns as a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string QueryOrSubmitWithInputOutput([System.Runtime.InteropServices.InAttribute()] bool fInputIsNull, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrInputXML, [System.Runtime.InteropServices.InAttribute()] bool fOutputIsNull);
    }
    
    /// <summary>
    /// FCanCreate marks this COM class as one that can be instantiated. DefaultMember "Name" makes
    /// Name the default member for reflection and late-bound callers, even though Name is declared
    /// only through explicit interface implementations below. The class implements four interfaces,
    /// and members from _Application3 and _Application each get their own explicit stubs.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("8075635F-5146-11D5-A672-00B0D022E945")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public class ApplicationClass : _Application2, Application, _Application3, _Application {
        
        /// <summary>
        /// varInput is marshaled as Struct, meaning a VARIANT, so a boxed value keeps its type
        /// across the call. For example, passing 3.5 sends a double VARIANT, while passing "3.5"
        /// sends a string VARIANT. Category and options go as BSTRs, and the formatted result comes
        /// back as a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string FormatString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varInput, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCategory, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrOptions);
        
        /// <summary>
        /// The optional bForce defaults to false. C# copies a default value into each call site
        /// when compiling, so Quit() on a class reference sends false, and changing this default
        /// affects only callers compiled afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern void Quit([System.Runtime.InteropServices.InAttribute()] bool bForce = false);
        
        /// <summary>
        /// Returns a COM interface pointer wrapped as an ADODB.Recordset runtime-callable wrapper.
        /// The returned COM object stays alive while that wrapper holds its reference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern ADODB.Recordset NewADODBRecordset();
        
        /// <summary>
        /// Same pattern as NewADODBRecordset, with the pointer wrapped as an ADODB.Connection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern ADODB.Connection NewADODBConnection();
        
        /// <summary>
        /// Callers that omit bstrBehavior send the literal "overwrite", compiled into their call
        /// site. Both strings cross as BSTRs, and the method returns nothing, so a rejected URL or
        /// behavior shows up only as an exception from the failing COM call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern void RegisterSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrBehavior = "overwrite");
        
        /// <summary>
        /// Takes one BSTR and returns nothing. As with RegisterSolution, the only failure signal is
        /// the exception raised from a failing COM result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void UnregisterSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURI);
        
        /// <summary>
        /// Same shape as UnregisterSolution, with dispatch ID 14. No managed state records whether
        /// a solution has been cached.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void CacheSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURI);
        
        /// <summary>
        /// Dispatch ID 16 follows CacheSolution's 14. The answer comes back as a managed bool
        /// converted from the COM result, and the destination string is not checked before it is
        /// sent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern bool IsDestinationReachable([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDestination);
        
        /// <summary>
        /// This explicit _Application3 block declares getter-only properties: ApplicationClass has
        /// no public Name, Windows, XDocuments, ActiveWindow, Version or LanguageSettings of its
        /// own, so callers need an _Application3 or _Application reference, or late binding, to
        /// read them.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath._Application3.Name {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The collection comes back as an interface pointer wrapped for managed use. Each read is
        /// a new COM call, so holding the result avoids repeated crossings.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.WindowsCollection Microsoft.Office.Interop.InfoPath._Application3.Windows {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Same pattern as Windows, returning the XDocuments interface wrapped as a managed object.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.XDocuments Microsoft.Office.Interop.InfoPath._Application3.XDocuments {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// ActiveWindow returns a Window interface wrapper. Its result can differ between reads
        /// because each read asks the COM object again.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.Window Microsoft.Office.Interop.InfoPath._Application3.ActiveWindow {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Version is a BSTR returned as a managed string, and the managed code does not parse it.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath._Application3.Version {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Typed as object and marshaled as IDispatch, so the caller gets a late-bound wrapper with
        /// no members known at compile time and must use dynamic or reflection to use it.
        /// </summary>
        extern object Microsoft.Office.Interop.InfoPath._Application3.LanguageSettings {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Explicit _Application3 counterpart of the public FormatString above, with the same
        /// VARIANT and BSTR marshaling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        extern string Microsoft.Office.Interop.InfoPath._Application3.FormatString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varInput, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCategory, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrOptions);
        
        /// <summary>
        /// A call through an _Application3 reference takes its default for bForce from the
        /// interface's own declaration, not from this one. C# picks default values by the static
        /// type of the reference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath._Application3.Quit([System.Runtime.InteropServices.InAttribute()] bool bForce = false);
        
        /// <summary>
        /// Explicit counterparts of the public ADODB factory methods. Each call returns a wrapper
        /// for a newly obtained COM interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        extern ADODB.Recordset Microsoft.Office.Interop.InfoPath._Application3.NewADODBRecordset();
        
        /// <summary>
        /// Same as the explicit NewADODBRecordset stub, returning an ADODB.Connection wrapper
        /// instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        extern ADODB.Connection Microsoft.Office.Interop.InfoPath._Application3.NewADODBConnection();
        
        /// <summary>
        /// User appears only in the _Application3 block, not in the _Application block below, so an
        /// _Application-typed reference cannot reach it.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.UserObject Microsoft.Office.Interop.InfoPath._Application3.User {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// As with Quit, a caller holding an _Application3 reference gets the interface's declared
        /// default for bstrBehavior, not necessarily this one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath._Application3.RegisterSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURL, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrBehavior = "overwrite");
        
        /// <summary>
        /// Explicit version of the public UnregisterSolution, with the same single BSTR argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath._Application3.UnregisterSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURI);
        
        /// <summary>
        /// Explicit version of the public CacheSolution, again taking one BSTR argument and
        /// returning nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath._Application3.CacheSolution([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSolutionURI);
        
        /// <summary>
        /// The integer from COM is converted to XdMachineOnlineState without a range check, so a
        /// value outside the enum's declared members would still be returned as that number.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.XdMachineOnlineState Microsoft.Office.Interop.InfoPath._Application3.MachineOnlineState {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Explicit counterpart of the public IsDestinationReachable, with identical BSTR input and
        /// bool result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern bool Microsoft.Office.Interop.InfoPath._Application3.IsDestinationReachable([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDestination);
        
        /// <summary>
        /// UsableWidth and UsableHeight are plain ints that exist only on _Application3, with no
        /// public or _Application counterpart.
        /// </summary>
        extern int Microsoft.Office.Interop.InfoPath._Application3.UsableWidth {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        extern int Microsoft.Office.Interop.InfoPath._Application3.UsableHeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// GetSolutionURI is public only, with no explicit twin and no DispId. It maps a cache ID
        /// string to a result string, both as BSTRs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetSolutionURI([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCacheID);
        
        /// <summary>
        /// This explicit _Application block repeats the first members of the _Application3 block as
        /// separate stubs. Both blocks reach the same COM object, and which one runs depends on the
        /// interface type the caller holds.
        /// </summary>
        extern string Microsoft.Office.Interop.InfoPath._Application.Name {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Same Windows getter as in the _Application3 block, reached through an _Application
        /// reference instead.
        /// </summary>
        extern Microsoft.Office.Interop.InfoPath.WindowsCollection Microsoft.Office.Interop.InfoPath._Application.Windows {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        extern Microsoft.Office.Interop.InfoPath.XDocuments Microsoft.Office.Interop.InfoPath._Application.XDocuments {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        extern Microsoft.Office.Interop.InfoPath.Window Microsoft.Office.Interop.InfoPath._Application.ActiveWindow {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        extern string Microsoft.Office.Interop.InfoPath._Application.Version {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        extern object Microsoft.Office.Interop.InfoPath._Application.LanguageSettings {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Same FormatString marshaling as the other two versions: a VARIANT input and BSTR
        /// category, options and result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        extern string Microsoft.Office.Interop.InfoPath._Application.FormatString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varInput, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCategory, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrOptions);
        
        /// <summary>
        /// A call through _Application likewise takes its bForce default from that interface's
        /// declaration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern void Microsoft.Office.Interop.InfoPath._Application.Quit([System.Runtime.InteropServices.InAttribute()] bool bForce = false);
        
        /// <summary>
        /// Explicit _Application version of NewADODBRecordset, returning a Recordset wrapper like
        /// the others.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        extern ADODB.Recordset Microsoft.Office.Interop.InfoPath._Application.NewADODBRecordset();
        
        /// <summary>
        /// Explicit _Application version of NewADODBConnection, returning a Connection wrapper like
        /// the others.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        extern ADODB.Connection Microsoft.Office.Interop.InfoPath._Application.NewADODBConnection();
    }
    
    /// <summary>
    /// Int-backed enum whose members are numbered without gaps from 0 to 175. Only the number
    /// crosses the COM boundary, so renumbering a member would silently send a different command
    /// while still compiling.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FAC23FC1-6D62-4625-BB6D-551CE08057BB")]
    public enum CommandIds {
        
        /// <summary>
        /// Many settings use separate IDs for reading and writing. For example, SetFindString is 86
        /// and GetFindString is 87, so code that both writes and reads a value needs both members.
        /// </summary>
        ShowMergeFormDialog = 0,
        
        ShowImportFormDataDialog = 1,
        
        ShowExportToWebDialog = 2,
        
        WorkOffline = 3,
        
        Close = 4,
        
        Save = 5,
        
        SaveAs = 6,
        
        ShowExportToExcelDialog = 7,
        
        Submit = 8,
        
        GetSubmitButtonCaption = 9,
        
        GotoNextErrorOnView = 10,
        
        ShowCurrentErrorMessage = 11,
        
        ShowSetLanguageDialog = 12,
        
        InsertPictureFromFile = 13,
        
        ShowInsertTableDialog = 14,
        
        ShowSplitCellsDialog = 15,
        
        ShowTablePropertiesDialog = 16,
        
        ShowFormatPictureDialog = 17,
        
        ShowBordersShadingDialog = 18,
        
        ShowInsertHyperlinkDialog = 19,
        
        ShowEditHyperlinkDialog = 20,
        
        InsertNumberedList = 21,
        
        InsertBulletedList = 22,
        
        FormatPainterApplyFormatting = 23,
        
        FormatPainterCopyFormatting = 24,
        
        FormatPainterApplyFormattingPersistent = 25,
        
        SetFontFormattingBold = 26,
        
        SetFontFormattingItalic = 27,
        
        SetFontFormattingUnderline = 28,
        
        SetFontFormattingSuperscript = 29,
        
        SetFontFormattingSubscript = 30,
        
        SetFontFormattingStrikethrough = 31,
        
        AlignTextLeft = 32,
        
        AlignTextCenter = 33,
        
        AlignTextRight = 34,
        
        AlignTextJustify = 35,
        
        SetTextDirectionDefault = 36,
        
        SetTextDirectionLeftToRight = 37,
        
        SetTextDirectionRightToLeft = 38,
        
        SetSingleLineSpacing = 39,
        
        Set15LineSpacing = 40,
        
        SetDoubleLineSpacing = 41,
        
        InsertNumberedListDecimal = 42,
        
        InsertNumberedListAlphaLowercase = 43,
        
        InsertNumberedListAlphaUppercase = 44,
        
        InsertNumberedListRomanLowercase = 45,
        
        InsertNumberedListRomanUppercase = 46,
        
        InsertBulletedListSolidCircle = 47,
        
        InsertBulletedListEmptyCircle = 48,
        
        InsertBulletedListSolidSquare = 49,
        
        DrawTable = 50,
        
        EraseTable = 51,
        
        Cut = 52,
        
        Copy = 53,
        
        Paste = 54,
        
        SelectAll = 55,
        
        Undo = 56,
        
        Redo = 57,
        
        ClearNumberedList = 58,
        
        ClearBulletedList = 59,
        
        DecreaseIndent = 60,
        
        IncreaseIndent = 61,
        
        InsertRowAbove = 62,
        
        InsertRowBelow = 63,
        
        InsertColumnLeft = 64,
        
        InsertColumnRight = 65,
        
        DeleteSelectedTable = 66,
        
        DeleteSelectedRows = 67,
        
        DeleteSelectedColumns = 68,
        
        SelectTable = 69,
        
        SelectRows = 70,
        
        SelectColumns = 71,
        
        SelectCell = 72,
        
        MergeCells = 73,
        
        SetTableHorizontalAlignment = 74,
        
        GetTableHorizontalAlignment = 75,
        
        SetTableDirection = 76,
        
        GetTableDirection = 77,
        
        InsertHorizontalLine = 78,
        
        ShowInsertSymbolDialog = 79,
        
        InsertImage = 80,
        
        InsertHyperlink = 81,
        
        SelectHyperlink = 82,
        
        SetAutoSpaceBetweenAsianAndLatinText = 83,
        
        SetAutoSpaceBetweenAsianTextAndNumbers = 84,
        
        ClearAutoSpace = 85,
        
        SetFindString = 86,
        
        GetFindString = 87,
        
        SetReplaceWithString = 88,
        
        GetReplaceWithString = 89,
        
        SetFindReplaceOptionWholeWordOnly = 90,
        
        SetFindReplaceOptionMatchCase = 91,
        
        SetFindReplaceOptionUseWildcards = 92,
        
        SetFindReplaceOptionSearchDirection = 93,
        
        GetFindReplaceOptionSearchDirection = 94,
        
        Replace = 95,
        
        ReplaceAll = 96,
        
        GetDefaultHighlightColor = 97,
        
        GetDefaultFontColor = 98,
        
        ShowSetSelectedTextFontColorDialog = 99,
        
        ShowSetSelectedTextHighlightColorDialog = 100,
        
        GetFontsAvailableCount = 101,
        
        GetFontAvailableByIndex = 102,
        
        GetFontSizesAvailableCount = 103,
        
        GetFontSizeAvailableByIndex = 104,
        
        SetSelectedTextFontSize = 105,
        
        SetSelectedTextFont = 106,
        
        GotoFirstErrorOnView = 107,
        
        ShowDigitalSignaturesDialog = 108,
        
        ClearFontFormatting = 109,
        
        SetFontFormattingHeading1 = 110,
        
        SetFontFormattingHeading2 = 111,
        
        SetFontFormattingHeading3 = 112,
        
        SetFontFormattingHeading4 = 113,
        
        SetFontFormattingHeading5 = 114,
        
        SetFontFormattingHeading6 = 115,
        
        SetFontFormattingNormal = 116,
        
        DecreaseFontSizeBy2 = 117,
        
        IncreaseFontSizeBy2 = 118,
        
        FindReplaceFindNext = 119,
        
        SetSelectedTextHighlightColor = 120,
        
        SetSelectedTextFontColor = 121,
        
        SetSelectedTextBackgroundColor = 122,
        
        GetSelectedTextFontSize = 123,
        
        GetSelectedTextFont = 124,
        
        GetSelectedTextFontColor = 125,
        
        GetSelectedTextHighlightColor = 126,
        
        GetSelectedTextBackgroundColor = 127,
        
        InsertTable = 128,
        
        IgnoreMisspelledWord = 129,
        
        IgnoreAllOfMisspelledWord = 130,
        
        AddWordToDictionary = 131,
        
        FindNextMisspelledWord = 132,
        
        CorrectMisspelledWord = 133,
        
        CorrectAllOfMisspelledWord = 134,
        
        DeleteMisspelledWord = 135,
        
        SetSpellingOptionCheckAsYouType = 136,
        
        GetSpellingSuggestionsCount = 137,
        
        GetSpellingSuggestion = 138,
        
        GetCurrentMisspelledWord = 139,
        
        GetSelectedRowHeight = 140,
        
        SetSelectedRowHeight = 141,
        
        GetSelectedColumnWidth = 142,
        
        SetSelectedColumnWidth = 143,
        
        SelectNextRow = 144,
        
        SelectPreviousRow = 145,
        
        SelectNextColumn = 146,
        
        SelectPreviousColumn = 147,
        
        GetSelectedCellVerticalAlignment = 148,
        
        GetSelectedCellTopPadding = 149,
        
        GetSelectedCellLeftPadding = 150,
        
        GetSelectedCellBottomPadding = 151,
        
        GetSelectedCellRightPadding = 152,
        
        SetSelectedCellPadding = 153,
        
        SetSelectedCellAlignmentMiddle = 154,
        
        SetSelectedCellAlignmentTop = 155,
        
        SetSelectedCellAlignmentBottom = 156,
        
        SplitCells = 157,
        
        GetHyperlinkDisplayText = 158,
        
        GetHyperlinkAddress = 159,
        
        RemoveHyperlink = 160,
        
        SetPictureInlineWithText = 161,
        
        SetPictureToLeftOfText = 162,
        
        SetPictureToRightOfText = 163,
        
        SetPictureHeight = 164,
        
        SetPictureWidth = 165,
        
        SetPictureAlternativeText = 166,
        
        GetPictureHeight = 167,
        
        GetPictureWidth = 168,
        
        GetPictureAlternativeText = 169,
        
        GetPictureTextWrapping = 170,
        
        GetFindReplaceState = 171,
        
        /// <summary>
        /// The FormatPainter members are 23, 24, 25 and this one, 172, so related commands do not
        /// share a single numeric range. Code that tests by interval would miss members like this
        /// one.
        /// </summary>
        FormatPainterCopyFormattingPersistent = 172,
        
        ShowExportToPDFXPSDialog = 173,
        
        IsFormDirectionRightToLeft = 174,
        
        IsFormDirectionLeftToRight = 175,
    }
    
    /// <summary>
    /// Dual, non-extensible dispatch interface: callable through its COM vtable and through
    /// IDispatch, with no members added at run time. For a ComImport interface the order of the
    /// declared methods fixes their vtable slots, so reordering them would make each call land on a
    /// different COM method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("096CD5D6-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface DAVAdapter {
        
        /// <summary>
        /// Dispatch IDs 10, 11 and 12 on these three methods must match the COM definitions,
        /// because late-bound callers look members up by these numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void Query();
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void Submit();
        
        /// <summary>
        /// The data node goes in one direction only, as an MSXML2 DOM interface pointer. The
        /// managed code does not check it, so a null or wrongly typed node reaches the COM object
        /// as passed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void SubmitData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pData);
    }
    
    /// <summary>
    /// Each of the three public virtual methods implicitly implements the DAVAdapter member with
    /// the same signature and repeats its dispatch ID. There are no explicit stubs, so class and
    /// interface references reach the same three stubs.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("807563E3-5146-11D5-A672-00B0D022E945")]
    public class DAVAdapterObjectClass : DAVAdapter, DAVAdapterObject {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Query();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern void Submit();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern void SubmitData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] MSXML2.IXMLDOMNode pData);
    }
    
    /// <summary>
    /// Dispatch interface that also extends IEnumerable, so a DataAdapters reference can be used in
    /// foreach.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("096CD692-0786-11D1-95FA-0080C78EE3BB")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface DataAdapters : System.Collections.IEnumerable {
        
        /// <summary>
        /// Dispatch ID -4 is the standard COM ID for getting a new enumerator, and FRestricted
        /// hides it from scripting callers. The custom marshaler turns the COM enumerator into a
        /// managed IEnumerator. The "new" modifier hides IEnumerable's own GetEnumerator, so this
        /// marshaled declaration is the one that applies.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cu" +
            "stomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d5" +
            "0a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The single public GetEnumerator below satisfies both DataAdapters.GetEnumerator and
    /// IEnumerable.GetEnumerator because their signatures match. Enumerating an instance therefore
    /// always goes through the custom marshaler.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("807563E1-5146-11D5-A672-00B0D022E945")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataAdaptersCollectionClass : DataAdapters, DataAdaptersCollection, System.Collections.IEnumerable {
        
        /// <summary>
        /// The MarshalType string names the same marshaler type as the split string on the
        /// interface above, where the compiler joins three literals into one. Items come from
        /// IEnumerator.Current typed as object, so callers must cast each one to the interface they
        /// expect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
}
