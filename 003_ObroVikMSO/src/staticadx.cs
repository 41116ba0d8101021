/*
 * Declares managed views of COM interfaces that an office host exposes: event interfaces for the
 * application, items, the namespace, a second application and a forms toggle button, plus the host
 * application object and a custom task pane. Each event interface is dispatch-only, so a managed
 * sink that implements it is called through IDispatch::Invoke, and calls are matched to methods by
 * DispId, not by name or order. IOutlookApp and IMSOCustomTaskPane have no InterfaceType
 * attribute, so they default to dual, and their declaration order also sets their vtable slots.
 * The types hold no state; they only describe the signatures the runtime uses to marshal calls.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.InteropServices;
using System.Configuration.Install;
				
namespace ObroVik.MSO
{
	#region -- ObroVik.MSO MSO Connections ---------------------

	/// <summary>
	/// With ComImport the runtime uses this Guid as the interface ID when it queries the COM
	/// object, so a wrong value makes that lookup fail. ComVisible(false) keeps the type out of any
	/// type library exported from this assembly.
	/// </summary>
	[ComImport, Guid("0006304E-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IOutlookApplicationEvents
	{
		/// <summary>
		/// Because the interface is dispatch-only, this DispId is what routes the call to the
		/// method. Renaming the method is harmless, but changing the number stops delivery.
		/// </summary>
		[DispId(61442)]
		void ItemSend(object item, ref bool cancel);
		[DispId(61443)]
		void NewMail();
		[DispId(61444)]
		void Reminder(object item);
		[DispId(61445)]
		void OptionsPagesAdd(object pages);
		[DispId(61446)]
		void Startup();
		[DispId(61447)]
		void Quit();
	}

	/// <summary>
	/// Repeats the six events of IOutlookApplicationEvents with the same DispIds, adds three more,
	/// and uses a different Guid. Here those six return int, which creates no vtable layout to
	/// break because calls arrive by DispId.
	/// </summary>
	[ComImport, Guid("0006300E-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IOutlookApplicationEvents_10
	{
		[DispId(61442)]
		int ItemSend(object item, ref bool cancel);
		[DispId(61443)]
		int NewMail();
		[DispId(61444)]
		int Reminder(object item);
		[DispId(61445)]
		int OptionsPagesAdd(object pages);
		[DispId(61446)]
		int Startup();
		[DispId(61447)]
		int Quit();
		[DispId(64106)]
		void AdvancedSearchComplete(object searchObject);
		[DispId(64107)]
		void AdvancedSearchStopped(object searchObject);
		[DispId(64144)]
		void MAPILogonComplete();
	}

	/// <summary>
	/// Superset of IOutlookApplicationEvents_10 that keeps the same DispIds for shared members and
	/// adds context menu, item load and folder sharing events.
	/// </summary>
	[ComImport, Guid("0006302C-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IOutlookApplicationEvents_11
	{
		[DispId(61442)]
		int ItemSend(object item, ref bool cancel);
		[DispId(61443)]
		int NewMail();
		[DispId(61444)]
		int Reminder(object item);
		[DispId(61445)]
		int OptionsPagesAdd(object pages);
		[DispId(61446)]
		int Startup();
		[DispId(61447)]
		int Quit();
		[DispId(64106)]
		int AdvancedSearchComplete(object searchObject);
		[DispId(64107)]
		int AdvancedSearchStopped(object searchObject);
		[DispId(64144)]
		int MAPILogonComplete();
		/// <summary>
		/// LPWStr marshals this argument as a null-terminated UTF-16 pointer rather than a BSTR.
		/// </summary>
		[DispId(64181)]
		void NewMailEx([MarshalAs(UnmanagedType.LPWStr)] string entryIDCollection);
		[DispId(64318)]
		int AttachmentContextMenuDisplay(object commandBar, object attachmentSelection);
		[DispId(64322)]
		void FolderContextMenuDisplay(object commandBar, object folder);
		[DispId(64323)]
		void StoreContextMenuDisplay(object commandBar, object store);
		[DispId(64324)]
		void ShortcutContextMenuDisplay(object commandBar, object shortcut);
		/// <summary>
		/// Declared after 64322 to 64324 even though its DispId is lower; order does not matter
		/// here because dispatch goes by number.
		/// </summary>
		[DispId(64320)]
		void ViewContextMenuDisplay(object commandBar, object view);
		[DispId(64321)]
		void ItemContextMenuDisplay(object commandBar, object selection);
		/// <summary>
		/// The parameter uses the declared OBDELIXOlContextMenu type, while its sibling events take
		/// object.
		/// </summary>
		[DispId(64422)]
		void ContextMenuClose(OBDELIXOlContextMenu contextMenu);
		[DispId(64423)]
		void ItemLoad(object item);
		/// <summary>
		/// The by-reference bool lets the handler's assignment travel back to the code that raised
		/// the event.
		/// </summary>
		[DispId(64513)]
		void BeforeFolderSharingDialog(object folderToShare, ref bool cancel);
	}

	/// <summary>
	/// Has every member of IOutlookItemEvents with the same DispIds, then adds eight more starting
	/// at BeforeDelete. Its Guid differs, so it is a separate event interface and not an extension
	/// of the other.
	/// </summary>
	[ComImport, Guid("0006302B-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IOutlookItemEvents_10
	{
		[DispId(61443)]
		void Open(ref bool cancel);
		[DispId(61446)]
		void CustomAction(object action, object response, ref bool cancel);
		[DispId(61448)]
		void CustomPropertyChange([MarshalAs(UnmanagedType.LPWStr)] string name);
		[DispId(62568)]
		void Forward(object forward, ref bool cancel);
		[DispId(61444)]
		void Close(ref bool cancel);
		[DispId(61449)]
		void PropertyChange([MarshalAs(UnmanagedType.LPWStr)] string name);
		[DispId(61441)]
		void Read();
		[DispId(62566)]
		void Reply(object response, ref bool cancel);
		[DispId(62567)]
		void ReplyAll(object response, ref bool cancel);
		[DispId(61445)]
		void Send(ref bool cancel);
		[DispId(61442)]
		void Write(ref bool cancel);
		[DispId(61450)]
		void BeforeCheckNames(ref bool cancel);
		[DispId(61451)]
		void AttachmentAdd(object attachment);
		[DispId(61452)]
		void AttachmentRead(object attachment);
		[DispId(61453)]
		void BeforeAttachmentSave(object attachment, ref bool cancel);
		/// <summary>
		/// DispIds in this block are not ascending (64430, 64432, 64431); only the numbers matter
		/// to dispatch.
		/// </summary>
		[DispId(64117)]
		void BeforeDelete(object item, ref bool cancel);
		[DispId(64430)]
		void AttachmentRemove(object attachment);
		[DispId(64432)]
		void BeforeAttachmentAdd(object attachment, ref bool cancel);
		[DispId(64431)]
		void BeforeAttachmentPreview(object attachment, ref bool cancel);
		[DispId(64427)]
		void BeforeAttachmentRead(object attachment, ref bool cancel);
		[DispId(64434)]
		void BeforeAttachmentWriteToTempFile(object attachment, ref bool cancel);
		[DispId(64429)]
		void Unload();
		[DispId(64514)]
		void BeforeAutoSave(ref bool cancel);
	}
	
	/// <summary>
	/// Base set of item events. Each member reappears with the same DispId in
	/// IOutlookItemEvents_10.
	/// </summary>
	[ComImport, Guid("0006303A-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IOutlookItemEvents
	{
		[DispId(61443)]  
		void Open(ref bool cancel);			
		[DispId(61446)]   
		void CustomAction(object action, object response, ref bool cancel);
		[DispId(61448)]   
		void CustomPropertyChange([MarshalAs(UnmanagedType.LPWStr)]string name);
		[DispId(62568)]   
		void Forward(object forward, ref bool cancel);
		[DispId(61444)]   
		void Close(ref bool cancel);
		[DispId(61449)]   
		void PropertyChange([MarshalAs(UnmanagedType.LPWStr)]string name);
		[DispId(61441)]   
		void Read();
		[DispId(62566)]  
		void Reply(object response, ref bool cancel);
		[DispId(62567)]   
		void ReplyAll(object response, ref bool cancel);
		[DispId(61445)]   
		void Send(ref bool cancel); 
		[DispId(61442)]   
		void Write(ref bool cancel);
		[DispId(61450)]  
		void BeforeCheckNames(ref bool cancel);
		[DispId(61451)]  
		void AttachmentAdd(object attachment);
		[DispId(61452)]  
		void AttachmentRead(object attachment);
		[DispId(61453)]   
		void BeforeAttachmentSave(object attachment, ref bool cancel);
	}

	/// <summary>
	/// Without an InterfaceType attribute this is treated as a dual interface, so early-bound calls
	/// go through vtable slots in declaration order. Reordering, inserting or removing members
	/// would shift every call that follows. Unlike the other interfaces here, it is internal.
	/// </summary>
	[ComImport, Guid("00063001-0000-0000-C000-000000000046")]
	internal interface IOutlookApp
	{
		[DispId(61440)]
		object Application
		{
			// The MarshalAs on the getter's return hands the host's interface pointer back as an
			// object, which callers cast or late-bind to use.
			[DispId(61440)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(61450)]
		int Class
		{
			[DispId(61450)] get;
		}
		[DispId(61451)]
		object Session
		{
			[DispId(61451)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(61441)]
		object Parent
		{
			[DispId(61441)] [return: MarshalAs(UnmanagedType.IDispatch)] get;
		}
		
		[DispId(276)]
		object Assistant
		{
			[DispId(276)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(12289)]
		string Name
		{
			[DispId(12289)] [return: MarshalAs(UnmanagedType.BStr)] get;
		}
		[DispId(278)]
		string Version
		{
			[DispId(278)] [return: MarshalAs(UnmanagedType.BStr)] get;
		}
		[DispId(273)]
		[return: MarshalAs(UnmanagedType.Interface)]
        object ActiveExplorer();
		[DispId(274)]
		[return: MarshalAs(UnmanagedType.Interface)]
        object ActiveInspector();
		[DispId(266)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateItem([In]int ItemType);
		/// <summary>
		/// InFolder is marshalled as a VARIANT and marked Optional, so callers can pass
		/// Type.Missing to leave it out.
		/// </summary>
		[DispId(267)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateItemFromTemplate([In, MarshalAs(UnmanagedType.BStr)]string TemplatePath, [In, Optional, MarshalAs(UnmanagedType.Struct)]object InFolder);
		[DispId(277)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateObject([In, MarshalAs(UnmanagedType.BStr)]string ObjectName);
		[DispId(272)]
		[return: MarshalAs(UnmanagedType.Interface)]
        object GetNamespace([In, MarshalAs(UnmanagedType.BStr)]string Type);
		[DispId(275)]
        void Quit();
		[DispId(280)]
		object COMAddIns
		{
			[DispId(280)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(281)]
		object Explorers
		{
			[DispId(281)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(282)]
		object Inspectors
		{
			[DispId(282)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(283)]
		object LanguageSettings
		{
			[DispId(283)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		[DispId(284)]
		string ProductCode
		{
			[DispId(284)] [return: MarshalAs(UnmanagedType.BStr)] get;
		}
		[DispId(285)]
		object AnswerWizard
		{
			[DispId(285)] [return: MarshalAs(UnmanagedType.Interface)] get;
		}
		/// <summary>
		/// This is the only settable property on the interface; [param: In] marks the setter's
		/// value as passed in only.
		/// </summary>
		[DispId(286)]
		object FeatureInstall
		{
			[DispId(286)] get; [param: In]
			[DispId(286)] set;
		}
		[DispId(287)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object ActiveWindow();
	}

	/// <summary>
	/// Dispatch-only event interface with five consecutive DispIds that are used exactly as given.
	/// </summary>
	[ComImport, Guid("91848759-5033-4956-8E9C-B840F11C6045"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IMapPointApplicationEvents
	{
		[DispId(100930817)]
		void New();
		[DispId(100930818)]
		void Open();
		[DispId(100930819)]
		void Quit();
		/// <summary>
		/// saveAsUI arrives by value, while cancel is by reference so the handler's value is
		/// returned to the raiser.
		/// </summary>
		[DispId(100930820)]
		void BeforeSave(bool saveAsUI, ref bool cancel);
		[DispId(100930821)]
		void BeforeClose(ref bool cancel);
	}

	/// <summary>
	/// OptionsPagesAdd uses DispId 61445, the same number as the application-level event of that
	/// name. It lives on a different interface, so the two do not clash.
	/// </summary>
	[ComImport, Guid("0006308C-0000-0000-C000-000000000046"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface INameSpaceEvents
	{
		[DispId(61445)]
		void OptionsPagesAdd(object pages, object folder);
		[DispId(64557)]
		void AutoDiscoverComplete();
	}

	/// <summary>
	/// Also dual by default, so the order from Title through Delete is its vtable layout.
	/// DefaultMember("Title") matches DispId 0, the dispatch default value, so late-bound access to
	/// the pane without a member name reads Title.
	/// </summary>
	[ComImport, Guid("000C033B-0000-0000-C000-000000000046"), 
	DefaultMember("Title"),
	 ComVisible(false)]
	public interface IMSOCustomTaskPane
	{
		[DispId(0)]
		string Title
		{
			[DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get;
		}
		[DispId(1)]
		object Application
		{
			[DispId(1)] [return: MarshalAs(UnmanagedType.IDispatch)] get;
		}
		[DispId(2)]
		object Window
		{
			[DispId(2)] [return: MarshalAs(UnmanagedType.IDispatch)] get;
		}
		[DispId(3)]
		bool Visible
		{
			[DispId(3)] get; [param: In]
			[DispId(3)] set;
		}
		[DispId(4)]
		object ContentControl
		{
			[DispId(4)] [return: MarshalAs(UnmanagedType.IDispatch)] get;
		}
		[DispId(5)]
		int Height
		{
			[DispId(5)] get; [param: In]
			[DispId(5)] set;
		}
		[DispId(6)]
		int Width
		{
			[DispId(6)] get; [param: In]
			[DispId(6)] set;
		}
		[DispId(7)]
		ADXCTPDockPosition DockPosition
		{
			[DispId(7)] get; [param: In]
			[DispId(7)] set;
		}
		[DispId(8)]
		ADXCTPDockPositionRestrict DockPositionRestrict
		{
			[DispId(8)] get; [param: In]
			[DispId(8)] set;
		}
		[DispId(9)]
		void Delete();
	}

	/// <summary>
	/// Events of a forms toggle control. Like the other event interfaces it is dispatch-only, so
	/// handlers bind by DispId.
	/// </summary>
	[ComImport, Guid("8BD21D62-EC42-11CE-9E0D-00AA006002F3"), 
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 ComVisible(false)]
	public interface IMSFormsToggleButtonEvents
	{
		[DispId(3)]
		void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
		[DispId(4)]
		void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
		[DispId(2)]
		void Change();
		/// <summary>
		/// Negative DispIds fall in the range OLE Automation reserves for standard stock members
		/// rather than custom ones.
		/// </summary>
		[DispId(-610)]
		void Click();
		[DispId(-601)]
		void DblClick(object cancel);
		[DispId(-608)]
		void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)]string source, [MarshalAs(UnmanagedType.LPWStr)]string helpFile, long helpContext, object cancelDisplay);
		[DispId(-602)]
		void KeyDown(object keyCode, short shift);
		[DispId(-603)]
		void KeyPress(object keyAscii);
		[DispId(-604)]
		void KeyUp(object keyCode, short shift);
		[DispId(-605)]
		void MouseDown(short button, short shift, float x, float y);
		[DispId(-606)]
		void MouseMove(short button, short shift, float x, float y);
		[DispId(-607)]
		void MouseUp(short button, short shift, float x, float y);
	}
	
	#endregion
}
