/*
 * Declares managed views of COM interfaces for a document object and its event sink, plus one
 * delegate type matching each sink callback. Calls on these interfaces go through the COM vtable
 * in declaration order, and each member also carries a DispId for late-bound IDispatch calls.
 * Strings cross the boundary as BSTRs, and object results come back as interface or IDispatch
 * pointers. The sink interfaces describe callbacks that the COM side invokes, each with an event
 * object argument. No state is held here; all behaviour lives in the COM objects behind these
 * declarations.
 */
using System;
using System.Runtime.InteropServices;
using MSXML2;

namespace Microsoft.Office.Interop.InfoPath
{
	/// <summary>
	/// The CLR does not carry base-interface vtable slots into a ComImport interface, so every
	/// inherited member is redeclared with new, in slot order. Every member shown here is such a
	/// redeclaration, so the slots this interface adds are only the ones it repeats.
	/// </summary>
	[ComImport, Guid("096CD6B6-0786-11d1-95FA-0080C78EE3BB"), TypeLibType(4288)]
	public interface _XDocument3 : _XDocument2
	{
		/// <summary>
		/// Declaration order is vtable order. Moving, inserting or removing a member shifts every
		/// later slot, and early-bound calls then reach the wrong native method.
		/// </summary>
		[DispId(1)]
		new void Save();

		[DispId(2)]
		new void SaveAs([In][MarshalAs(UnmanagedType.BStr)] string bstrFileUrl);

		[DispId(3)]
		new void Submit();

		[DispId(5)]
		new bool IsDirty
		{
			[DispId(5)]
			get;
		}

		[DispId(16)]
		new bool IsReadOnly
		{
			[DispId(16)]
			get;
		}

		/// <summary>
		/// DispIds need not follow declaration order: 5, 16, 39, then 6 here. Only the vtable
		/// depends on position. Late binding uses these numbers, so keep each one paired with its
		/// member.
		/// </summary>
		[DispId(39)]
		new bool IsDOMReadOnly
		{
			[DispId(39)]
			get;
		}

		[DispId(6)]
		new bool IsNew
		{
			[DispId(6)]
			get;
		}

		[DispId(7)]
		new string URI
		{
			[DispId(7)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(8)]
		new IXMLDOMDocument DOM
		{
			[DispId(8)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(9)]
		new SolutionObject Solution
		{
			[DispId(9)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(10)]
		new ErrorsCollection Errors
		{
			[DispId(10)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(11)]
		new object Extension
		{
			[DispId(11)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(12)]
		new ViewObject View
		{
			[DispId(12)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(15)]
		new ViewInfosCollection ViewInfos
		{
			[DispId(15)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(18)]
		new DataObjectsCollection DataObjects
		{
			[DispId(18)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// A property with both accessors takes two vtable slots, getter then setter. Both
		/// accessors repeat the property's DispId so that IDispatch get and put calls resolve to
		/// the same member.
		/// </summary>
		[DispId(19)]
		new string Language
		{
			[DispId(19)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(19)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(20)]
		new void ImportFile([In][MarshalAs(UnmanagedType.BStr)] string bstrFileURI);

		/// <summary>
		/// The variable number goes across as a plain 32-bit int, and the value as a BSTR.
		/// GetDataVariable uses the same int to read it back as a BSTR.
		/// </summary>
		[DispId(21)]
		new void SetDataVariable([In] int lVariableNumber, [In][MarshalAs(UnmanagedType.BStr)] string bstrVariableValue);

		[DispId(22)]
		[return: MarshalAs(UnmanagedType.BStr)]
		new string GetDataVariable([In] int lVariableNumber);

		[DispId(23)]
		new object QueryAdapter
		{
			[DispId(23)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// The name is marshalled as a BSTR, and the result is an MSXML IXMLDOMDocument interface
		/// pointer.
		/// </summary>
		[DispId(24)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IXMLDOMDocument GetDOM([In][MarshalAs(UnmanagedType.BStr)] string bstrName);

		[DispId(25)]
		new void Query();

		[DispId(26)]
		new bool IsSigned
		{
			[DispId(26)]
			get;
		}

		[DispId(27)]
		new void PrintOut();

		[DispId(28)]
		new UI UI
		{
			[DispId(28)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(41)]
		new string Role
		{
			[DispId(41)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(41)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// The node argument is marshalled as a VARIANT, so callers may pass any object the COM
		/// side accepts. SetNamedNodeProperty below instead requires a typed IXMLDOMNode.
		/// </summary>
		[DispId(43)]
		[return: MarshalAs(UnmanagedType.BStr)]
		new string GetNamedNodeProperty([In][MarshalAs(UnmanagedType.Struct)] object varMainDOMNode, [In][MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In][MarshalAs(UnmanagedType.BStr)] string bstrDefaultValue);

		[DispId(44)]
		new void SetNamedNodeProperty([In][MarshalAs(UnmanagedType.Interface)] IXMLDOMNode pxmlMainDOMNode, [In][MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In][MarshalAs(UnmanagedType.BStr)] string bstrValue);

		/// <summary>
		/// DispId 42 sits after 43 and 44 because the vtable position is fixed by where it is
		/// declared, not by its DispId.
		/// </summary>
		[DispId(42)]
		new DataAdaptersCollection DataAdapters
		{
			[DispId(42)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(45)]
		new void ImportDOM([In][MarshalAs(UnmanagedType.Interface)] IXMLDOMDocument pxDoc);

		[DispId(40)]
		new SignedDataBlocksCollection SignedDataBlocks
		{
			[DispId(40)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(46)]
		new bool IsRecovered
		{
			[DispId(46)]
			get;
		}

		[DispId(47)]
		new UtilObject Util
		{
			[DispId(47)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(48)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IXMLDOMDocument CreateDOM();

		/// <summary>
		/// The flag is passed as a managed bool under default interop marshalling.
		/// </summary>
		[DispId(49)]
		new void SetDirty([In] bool vfIsDirty);

		/// <summary>
		/// Both workflow getters return a late-bound IDispatch object typed as object. Callers must
		/// cast it or use dynamic dispatch to reach its members.
		/// </summary>
		[DispId(52)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object GetWorkflowTasks();

		[DispId(53)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object GetWorkflowTemplates();

		[DispId(56)]
		new void CloseDocument();

		[DispId(58)]
		new void NotifyHost([In][MarshalAs(UnmanagedType.BStr)] string bstrNotification);
	}

	/// <summary>
	/// An outgoing interface: the COM document calls these methods and a managed object implements
	/// them. OnLoad and OnSubmitRequest get a DocReturnEvent, while OnSwitchView and OnAfterImport
	/// get a plain DocEvent.
	/// </summary>
	[ComImport, Guid("096CD551-0786-11d1-95FA-0080C78EE3BB"), TypeLibType(4288)]
	public interface _XDocumentEventSink
	{
		[DispId(1)]
		void OnLoad([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);

		[DispId(2)]
		void OnSwitchView([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

		[DispId(3)]
		void OnAfterImport([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

		[DispId(4)]
		void OnVersionUpgrade([In][MarshalAs(UnmanagedType.Interface)] VersionUpgradeEventObject pEvent);

		[DispId(5)]
		void OnSubmitRequest([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);
	}

	/// <summary>
	/// Repeats the five base callbacks with the same DispIds 1 to 5, again for vtable layout, then
	/// appends DispIds 6 to 9. An implementer must supply all nine.
	/// </summary>
	[ComImport, Guid("096CD563-0786-11d1-95FA-0080C78EE3BB"), TypeLibType(4288)]
	public interface _XDocumentEventSink2 : _XDocumentEventSink
	{
		[DispId(1)]
		new void OnLoad([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);

		[DispId(2)]
		new void OnSwitchView([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

		[DispId(3)]
		new void OnAfterImport([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

		[DispId(4)]
		new void OnVersionUpgrade([In][MarshalAs(UnmanagedType.Interface)] VersionUpgradeEventObject pEvent);

		[DispId(5)]
		new void OnSubmitRequest([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);

		/// <summary>
		/// Each added callback receives its own event object interface rather than DocEvent.
		/// </summary>
		[DispId(6)]
		void OnMergeRequest([In][MarshalAs(UnmanagedType.Interface)] MergeEventObject pEvent);

		[DispId(7)]
		void OnContextChange([In][MarshalAs(UnmanagedType.Interface)] DocContextChangeEventObject pEvent);

		[DispId(8)]
		void OnSaveRequest([In][MarshalAs(UnmanagedType.Interface)] SaveEventObject pEvent);

		[DispId(9)]
		void OnSign([In][MarshalAs(UnmanagedType.Interface)] SignEventObject pEvent);
	}

	/// <summary>
	/// Each delegate mirrors the parameter list of the matching _XDocumentEventSink2 method, one
	/// per callback. ComVisible(false) and the hidden flag keep them out of what COM sees.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnAfterImportEventHandler([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnContextChangeEventHandler([In][MarshalAs(UnmanagedType.Interface)] DocContextChangeEventObject pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnLoadEventHandler([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnMergeRequestEventHandler([In][MarshalAs(UnmanagedType.Interface)] MergeEventObject pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnSaveRequestEventHandler([In][MarshalAs(UnmanagedType.Interface)] SaveEventObject pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnSignEventHandler([In][MarshalAs(UnmanagedType.Interface)] SignEventObject pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnSubmitRequestEventHandler([In][MarshalAs(UnmanagedType.Interface)] DocReturnEvent pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnSwitchViewEventHandler([In][MarshalAs(UnmanagedType.Interface)] DocEvent pEvent);

	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void _XDocumentEventSink2_OnVersionUpgradeEventHandler([In][MarshalAs(UnmanagedType.Interface)] VersionUpgradeEventObject pEvent);
}
