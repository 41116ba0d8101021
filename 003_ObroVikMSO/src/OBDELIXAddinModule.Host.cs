using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;

namespace ObroVik.MSO
{
	/// <summary>
	/// The add-in module's connection to its host: IDTExtensibility2.OnConnection/OnDisconnection,
	/// the host and registration properties, the lookup tables of its components, error reporting,
	/// messages and the keyboard hook.
	/// </summary>
	public partial class OBDELIXAddinModule
	{
		#region IDTExtensibility2
		/// <summary>
		/// Keeps the host application and learns which host it is; the host's command bars are
		/// fetched for later use. A host that loads the add-in after its own startup never calls
		/// OnStartupComplete, so the module runs it here itself.
		/// </summary>
		void IDTExtensibility2.OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			this.applicationObject = application;
			this.comAddinObj = addInInst as ICOMAddIn;
			this.connectMode = (OBDELIXConnectMode)connectMode;
			try
			{
				this.progID = this.GetProgID();
				this.obdelixComponents = this.GetContainer();
				this.SetHostApplication();
				this.icmdBars = this.GetAppCommandBars();
			}
			catch (Exception e) { this.DoError(this, e); }
			if (this.connectMode != OBDELIXConnectMode.obdelix_cm_Startup)
				((IDTExtensibility2)this).OnStartupComplete(ref custom);
		}

		/// <summary>
		/// Records how the add-in goes; when the user unloads it, its command bars and built-in
		/// control hooks are removed from the host. AddinFinalize and the plug-ins' AddinFinalize
		/// run before the module releases the host.
		/// </summary>
		void IDTExtensibility2.OnDisconnection(ext_DisconnectMode removeMode, ref Array custom)
		{
			this.disconnectMode = (OBDELIXDisconnectMode)removeMode;
			if (this.disconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
			{
				foreach (OBDELIXCommandBar bar in new ArrayList(this.cmdByIndex.GetValueList()))
				{
					try { bar.Uninstall(false); }
					catch (Exception e) { this.DoError(this, e); }
				}
				foreach (OBDELIXBuiltInControl control in new ArrayList(this.builtInByTag.GetValueList()))
				{
					try { control.Uninstall(); }
					catch (Exception e) { this.DoError(this, e); }
				}
			}
			if (this.addinFinalizeHandler != null)
			{
				try { this.addinFinalizeHandler(this, EventArgs.Empty); }
				catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
			}
			try
			{
				ConnectionPoint cp = this.FindSink(Consts.OBDELIXExtensionsID);
				if (cp != null)
					foreach (OBDELIXExtensionsSinkClass sink in cp)
						sink.DoEvent("AddinFinalize", new object[] { this, EventArgs.Empty });
			}
			catch (Exception ex) { this.DoError(this, OBDELIXExtensionsException.Wrap(ex, Consts.OBDELIXExtensionsID.ToString("D"))); }
			Globals.ReleaseComObject(this.comAddinObj);
			this.comAddinObj = null;
			this.Dispose();
		}
		#endregion

		#region Host
		/// <summary>
		/// Finds the host from the application's Name (e.g. "Microsoft Excel") among the host
		/// names, in the order of OBDELIXOfficeHostApp's fields, and reads its Version.
		/// </summary>
		internal void SetHostApplication()
		{
			this.applicationName = Convert.ToString(this.applicationObject.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, this.applicationObject, null));
			this.hostVersion = Convert.ToString(this.applicationObject.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, this.applicationObject, null));
			this.applicationType = OBDELIXOfficeHostApp.ohaUnknown;
			FieldInfo[] hosts = typeof(OBDELIXOfficeHostApp).GetFields(BindingFlags.Public | BindingFlags.Static);
			for (int i = 1; i < hosts.Length; i++)
				if (Globals.IndexOfOBDELIXString(this.applicationName, Consts.obdelixOfficeAppNames[i]) >= 0)
				{
					this.applicationType = (OBDELIXOfficeHostApp)hosts[i].GetValue(null);
					break;
				}
			// Office 2007 gave Excel, Word, PowerPoint and Access the ribbon; Office 2010 gave it
			// to the other hosts that still shipped (MapPoint never had one).
			int major = 0;
			Int32.TryParse(this.hostVersion.Split('.')[0], out major);
			const OBDELIXOfficeHostApp ribbon2007 = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaPowerPoint | OBDELIXOfficeHostApp.ohaAccess;
			this.isRibbonPresent = (major >= 12 && (this.applicationType & ribbon2007) != 0)
				|| (major >= 14 && this.applicationType != OBDELIXOfficeHostApp.ohaMapPoint && this.applicationType != OBDELIXOfficeHostApp.ohaUnknown);
		}

		/// <summary>
		/// The host's CommandBars; Outlook keeps them on its active explorer.
		/// </summary>
		internal _ICommandBars GetAppCommandBars()
		{
			object owner = this.applicationObject;
			if (owner == null) return null;
			try
			{
				if (this.applicationType == OBDELIXOfficeHostApp.ohaOutlook)
					owner = owner.GetType().InvokeMember("ActiveExplorer", BindingFlags.GetProperty, null, owner, null);
				if (owner == null) return null;
				return owner.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, owner, null) as _ICommandBars;
			}
			catch { return null; }
		}

		/// <summary>The ProgID the add-in is registered under (its ProgId attribute, else its full type name).</summary>
		public string GetProgID()
		{
			return Marshal.GenerateProgIdForType(this.GetType());
		}

		/// <summary>The container of the add-in's components; a module made in the designer returns its own.</summary>
		public virtual IContainer GetContainer()
		{
			return this.defaultContainer;
		}

		[Browsable(false)]
		public object HostApplication { get { return this.applicationObject; } }

		[Browsable(false)]
		public OBDELIXOfficeHostApp HostType { get { return this.applicationType; } }

		[Browsable(false)]
		public string HostVersion { get { return this.hostVersion; } }

		[Browsable(false)]
		public OBDELIXDisconnectMode DisconnectMode { get { return this.disconnectMode; } }

		[Browsable(false)]
		public bool IsRibbonPresent { get { return this.isRibbonPresent; } }

		/// <summary>The host's CommandBars object the module works with at the moment.</summary>
		[Browsable(false)]
		public object CommandBarsObj
		{
			get { return this.icmdBars; }
			set { this.icmdBars = value as _ICommandBars; }
		}

		/// <summary>The adapter class registered for the current host, or null.</summary>
		internal Type ControlAdapterClass
		{
			get { return this.obdelixControlAdapterClasses[Globals.IndexOfApp(this.applicationType)]; }
		}
		#endregion

		#region Properties
		[Category("Office Add-in"), DefaultValue(""), Description("The add-in's name, shown in the host's COM Add-ins dialog.")]
		public string AddinName { get { return this.addinName; } set { this.addinName = value; } }

		[Category("Office Add-in"), DefaultValue(""), Description("The add-in's description, shown in the host's COM Add-ins dialog.")]
		public string Description { get { return this.description; } set { this.description = value; } }

		[Category("Office Add-in"), DefaultValue(OBDELIXLoadBehavior.lbConnected | OBDELIXLoadBehavior.lbLoadAtStartup), Description("How the host loads the add-in.")]
		[Editor("ObroVik.Design.OBDELIXLoadBehaviorEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor)), TypeConverter("ObroVik.Design.OBDELIXLoadBehaviorConvertor, ObroVik.Design")]
		public OBDELIXLoadBehavior LoadBehavior { get { return this.loadBehavior; } set { this.loadBehavior = value; } }

		[Category("Office Add-in"), DefaultValue(false), Description("Registers the add-in for all users (HKLM) as well as the current one.")]
		public bool RegisterForAllUsers { get { return this.registerForAllUsers; } set { this.registerForAllUsers = value; } }

		[Category("Office Add-in"), DefaultValue(true), Description("Shows warnings while the add-in is unregistered.")]
		public bool DisplayAlerts { get { return this.displayAlerts; } set { this.displayAlerts = value; } }

		[Category("Office Add-in"), DefaultValue(OBDELIXOfficeHostApp.ohaUnknown), Description("The host applications the add-in is registered for.")]
		[Editor("ObroVik.Design.OBDELIXSupportedAppsEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor)), TypeConverter("ObroVik.Design.OBDELIXHostAppSetConvertor, ObroVik.Design")]
		public OBDELIXOfficeHostApp SupportedApps { get { return this.obdelixHostAppSet; } set { this.obdelixHostAppSet = value; } }

		[Category("Office Add-in"), DefaultValue(false), Description("Installs a keyboard hook so that shortcuts and OnKeyDown reach the add-in.")]
		public bool HandleShortcuts { get { return this.handleShortcuts; } set { this.handleShortcuts = value; } }

		[Category("Office Add-in"), DefaultValue(null), Description("The images of the add-in's command bar controls and ribbon controls.")]
		public ImageList Images { get { return this.imageList; } set { this.imageList = value; } }

		[Category("Ribbon UI"), DefaultValue(""), Description("The namespace of the controls shared between add-ins.")]
		public string Namespace { get { return this.ribbonNamespace; } set { this.ribbonNamespace = value == null ? String.Empty : value; } }

		[Category("Ribbon UI"), DefaultValue(OBDELIXRibbons.msrNone), Description("The ribbons built from scratch.")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor)), TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		public OBDELIXRibbons StartFromScratch { get { return this.startFromScratch; } set { this.startFromScratch = value; } }

		[Category("Office Add-in"), Description("The additional modules loaded with the add-in.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXAddinAdditionalModuleCollection Modules { get { return this.modules; } }

		[Category("Outlook"), Description("The Outlook folder property pages.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXOlFolderPageCollection FolderPages { get { return this.folderPages; } }

		[Category("Custom Task Panes"), Description("The add-in's custom task panes.")]
		[Editor("ObroVik.Design.OBDELIXTaskPaneCollectionEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXCustomTaskPaneCollection TaskPanes { get { return this.taskPanes; } }

		[Category("Outlook"), DefaultValue(""), Description("The ProgID of the Outlook options page.")]
		public string PageProgID { get { return this.pageProgID; } set { this.pageProgID = value; } }

		[Category("Outlook"), DefaultValue(""), Description("The title of the Outlook options page.")]
		public string PageTitle { get { return this.pageTitle; } set { this.pageTitle = value; } }

		[Category("Outlook"), DefaultValue(""), Description("The type name of the Outlook options page.")]
		public string PageType { get { return this.pageType; } set { this.pageType = value; } }

		[Category("Outlook"), DefaultValue(null), Description("The control shown as the Outlook options page.")]
		public Control PageControl { get { return this.pageControl; } set { this.pageControl = value; } }
		#endregion

		#region Components
		[Browsable(false)]
		public int CommandBarsCount { get { return this.cmdByIndex.Count; } }

		/// <summary>The command bar at the index, or null outside 0 to CommandBarsCount - 1.</summary>
		public OBDELIXCommandBar CommandBars(int index)
		{
			return (index >= 0 && index < this.cmdByIndex.Count) ? this.cmdByIndex[index] as OBDELIXCommandBar : null;
		}

		/// <summary>The command bar whose CommandBarTag is the tag (the name of its registry key), or null.</summary>
		internal OBDELIXCommandBar CommandBarByTag(string tag)
		{
			foreach (OBDELIXCommandBar bar in this.cmdByIndex.GetValueList())
				if (Globals.CompareOBDELIXStrings(bar.CommandBarTag, tag)) return bar;
			return null;
		}

		internal SortedList GetCommandBarList() { return this.cmdByIndex; }

		internal SortedList GetControlTagList() { return this.crlByTag; }

		internal SortedList GetBuiltInControlTagList() { return this.builtInByTag; }

		internal ArrayList GetExplorerList() { return this.explorerList; }

		internal ArrayList GetInspectorList() { return this.inspectorList; }

		/// <summary>
		/// The buttons and keyboard shortcuts by shortcut text; the keyboard hook posts the
		/// position of the pressed one. Built on first use.
		/// </summary>
		internal SortedList GetControlShortcutList()
		{
			if (this.crlByShortcut.Count == 0)
			{
				foreach (object c in this.crlByTag.GetValueList())
					if (c is OBDELIXCommandBarButton && !String.IsNullOrEmpty((c as OBDELIXCommandBarButton)._ShortcutText))
						this.crlByShortcut[(c as OBDELIXCommandBarButton)._ShortcutText] = c;
				foreach (OBDELIXKeyboardShortcut s in this.shortcutByIndex.GetValueList())
					if (!String.IsNullOrEmpty(s.ShortcutText))
						this.crlByShortcut[s.ShortcutText] = s;
			}
			return this.crlByShortcut;
		}

		/// <summary>Adds a control made at run time to the module's components and its tag table.</summary>
		internal void AddToContainer(IComponent component)
		{
			if (this.obdelixComponents == null)
				this.obdelixComponents = this.defaultContainer = new System.ComponentModel.Container();
			if (component.Site == null)
				this.obdelixComponents.Add(component);
			if (component is OBDELIXCommandBarControl)
				this.crlByTag[(component as OBDELIXCommandBarControl).ControlTag] = component;
		}

		/// <summary>Removes a command bar or control from the module's components and tables.</summary>
		internal void DeleteFromContainer(IComponent component)
		{
			if (this.obdelixComponents != null && component.Site != null && component.Site.Container == this.obdelixComponents)
				this.obdelixComponents.Remove(component);
			if (component is OBDELIXCommandBarControl)
				this.crlByTag.Remove((component as OBDELIXCommandBarControl).ControlTag);
			int i = this.cmdByIndex.IndexOfValue(component);
			if (i >= 0)
			{
				ArrayList bars = new ArrayList(this.cmdByIndex.GetValueList());
				bars.RemoveAt(i);
				this.cmdByIndex.Clear();
				for (int k = 0; k < bars.Count; k++) this.cmdByIndex[k] = bars[k];
			}
		}

		/// <summary>The host command bar of that name, or null.</summary>
		internal object FindCommandBarObj(string name)
		{
			if (this.icmdBars == null) this.icmdBars = this.GetAppCommandBars();
			if (this.icmdBars == null) return null;
			try { return this.icmdBars[name]; }
			catch { return null; }
		}

		/// <summary>The control of the given type and tag among all the host's command bars, or null.</summary>
		internal object FindControlObj(object type, object tag)
		{
			if (this.icmdBars == null) this.icmdBars = this.GetAppCommandBars();
			if (this.icmdBars == null) return null;
			try { return this.icmdBars.FindControl(type, Type.Missing, tag, Type.Missing); }
			catch { return null; }
		}

		/// <summary>The control of the given type and tag on one command bar (and its pop-ups), or null.</summary>
		internal object FindControlObj(object commandBar, object type, object tag)
		{
			ICommandBar bar = commandBar as ICommandBar;
			if (bar == null) return null;
			try { return bar.FindControl(type, Type.Missing, tag, Type.Missing, true); }
			catch { return null; }
		}
		#endregion

		#region Outlook item types
		// Outlook's OlObjectClass numbers of the inspector item types, in the order of the
		// OBDELIXOlInspectorItemTypes bits (olRecipient = 1 ... olReport = 131072).
		private static readonly int[] olInspectorClasses = { 4, 26, 53, 54, 55, 56, 57, 40, 42, 43, 45, 48, 49, 50, 51, 52, 69, 46 };

		/// <summary>True when the explorer item types include the folder's OlItemType (olMailItem = 0 is bit 1).</summary>
		internal bool CheckOlExplorerItemTypes(OBDELIXOlExplorerItemTypes itemTypes, int itemType)
		{
			return itemType >= 0 && itemType < 31 && ((int)itemTypes & (1 << itemType)) != 0;
		}

		/// <summary>True when the inspector item types include the item's OlObjectClass.</summary>
		internal bool CheckOlInspectorItemTypes(OBDELIXOlInspectorItemTypes itemTypes, int itemClass)
		{
			int i = Array.IndexOf(olInspectorClasses, itemClass);
			return i >= 0 && ((int)itemTypes & (1 << i)) != 0;
		}

		/// <summary>
		/// A folder matches when the bar's folder name is the folder's path, "*" or empty, or its
		/// folder list holds the path.
		/// </summary>
		private static bool FolderMatches(string barFolder, string folderName, OBDELIXFolderNamesCollection folderNames)
		{
			return barFolder == folderName || Globals.CompareOBDELIXStrings(barFolder, "*") || barFolder == String.Empty
				|| (folderNames != null && folderNames.IndexOf(folderName) >= 0);
		}

		internal bool CheckExplorerCommandBarVisible(string barFolder, string folderName, OBDELIXFolderNamesCollection folderNames, OBDELIXOlExplorerItemTypes itemTypes, int itemType)
		{
			return FolderMatches(barFolder, folderName, folderNames) && this.CheckOlExplorerItemTypes(itemTypes, itemType);
		}

		internal bool CheckInspectorCommandBarVisible(string barFolder, string folderName, OBDELIXFolderNamesCollection folderNames, OBDELIXOlInspectorItemTypes itemTypes, int itemClass)
		{
			return FolderMatches(barFolder, folderName, folderNames) && this.CheckOlInspectorItemTypes(itemTypes, itemClass);
		}
		#endregion

		#region Errors and events
		/// <summary>
		/// Raises OnError; an error no handler takes is shown to the user (written to stderr
		/// when nobody can see a dialog).
		/// </summary>
		internal void DoError(object sender, Exception e)
		{
			OBDELIXErrorEventArgs args = new OBDELIXErrorEventArgs(e);
			if (this.errorHandler != null)
			{
				try { this.errorHandler(sender, args); }
				catch (Exception error) { e = error; }
			}
			if (!args.Handled)
				OBDELIXExceptionManager.ShowDialog(this.AddinName != String.Empty ? this.AddinName : this.GetType().Name,
					String.Format("{0} error: the add-in has fired an exception.", this.GetType().Name), e,
					MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// For the designers: reports an error of a design-time action as the module's own.
		/// </summary>
		public void ShowErrorDialog(object sender, Exception e)
		{
			DoError(sender, OBDELIXExternalException.Wrap(e));
		}

		internal void DoOfficeColorSchemeChanged(OfficeColorScheme scheme)
		{
			if (this.colorSchemeChangedHandler != null)
			{
				try { this.colorSchemeChangedHandler(this, scheme); }
				catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
			}
		}

		internal void DoOnKeyDown(int virtualKey, int keystrokeFlags, ref bool handled)
		{
			if (this.keyDownHandler == null) return;
			OBDELIXKeyDownEventArgs e = new OBDELIXKeyDownEventArgs(virtualKey, keystrokeFlags,
				(Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, handled);
			try { this.keyDownHandler(this, e); }
			catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
			handled = e.Handled;
		}

		internal void DoOnSendMessage(object sender, Message m)
		{
			if (this.sendMessageHandler != null)
			{
				try { this.sendMessageHandler(this, new OBDELIXSendMessageEventArgs(m.Msg, m.WParam, m.LParam)); }
				catch (Exception error) { this.DoError(this, OBDELIXExternalException.Wrap(error)); }
			}
		}

		/// <summary>
		/// Posts a message to the module's hidden window; it comes back through OnSendMessage (or
		/// the module's own handling of its private messages) on the host's UI thread.
		/// </summary>
		public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
		{
			if (this.nativeWindow == null || this.nativeWindow.Handle == IntPtr.Zero) return;
			if (this.sendAsyncProc != null)
				Win32.SendMessageCallback(this.nativeWindow.Handle, message, wParam, lParam, this.sendAsyncProc, UIntPtr.Zero);
			else
				Win32.PostMessage(this.nativeWindow.Handle, message, wParam, lParam);
		}

		/// <summary>Completion of an asynchronous SendMessage: its result is kept on the window.</summary>
		internal void SendAsyncProcHandler(IntPtr hWnd, uint uMsg, UIntPtr dwData, IntPtr lResult)
		{
			if (this.nativeWindow != null)
				this.nativeWindow.resultValue = lResult.ToInt32();
		}

		/// <summary>
		/// Keyboard hook: on a key press the OnKeyDown handlers get the key (synchronously, through
		/// the hidden window) and a pressed shortcut of a button or keyboard shortcut is posted to
		/// the window; a handled key or shortcut does not reach the host.
		/// </summary>
		internal int GetMsgProc(int code, IntPtr wParam, IntPtr lParam)
		{
			if (code == 0 && (lParam.ToInt64() & 0x80000000L) == 0 && this.nativeWindow != null)
			{
				bool handled = false;
				if (this.keyDownHandler != null)
				{
					Win32.SendMessage(this.nativeWindow.Handle, 1624, wParam, lParam);
					handled = this.nativeWindow.resultValue == 1;
				}
				Keys key = (Keys)wParam.ToInt32();
				if (key != Keys.ControlKey && key != Keys.ShiftKey && key != Keys.Menu)
				{
					string text = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToInvariantString(key | Control.ModifierKeys);
					int index = this.GetControlShortcutList().IndexOfKey(text);
					if (index >= 0)
					{
						Win32.PostMessage(this.nativeWindow.Handle, 256, new IntPtr(index), IntPtr.Zero);
						handled = true;
					}
				}
				if (handled) return 1;
			}
			return Win32.CallNextHookEx(this.hostWndHook, code, wParam, lParam);
		}

		/// <summary>
		/// Access raises no events of its own: every 250 ms the module compares the open database
		/// and the current object with what it saw last and raises the Access events.
		/// </summary>
		private void AccessTick(object sender, EventArgs e)
		{
			if (this.timerLocked || this.applicationObject == null) return;
			this.timerLocked = true;
			OBDELIXAccessAppEvents events = this.evtByName["Microsoft Access Events"] as OBDELIXAccessAppEvents;
			try
			{
				string name = String.Empty;
				object db = null;
				try
				{
					db = this.applicationObject.GetType().InvokeMember("CurrentDb", BindingFlags.InvokeMethod, null, this.applicationObject, null);
					if (db != null) name = Convert.ToString(db.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, db, null));
				}
				catch { }
				finally { Globals.ReleaseComObject(db); }
				if (name != this.dbFullName && this.dbLoaded)
				{
					this.dbLoaded = false;
					this.dbFullName = String.Empty;
					if (events != null) events.DoCloseDatabase();
				}
				if (name != String.Empty && !this.dbLoaded)
				{
					this.dbLoaded = true;
					this.dbFullName = name;
					if (events != null) events.DoOpenDatabase();
				}
				if (this.dbLoaded)
				{
					Type t = this.applicationObject.GetType();
					string objName = Convert.ToString(t.InvokeMember("CurrentObjectName", BindingFlags.GetProperty, null, this.applicationObject, null));
					OBDELIXAcObjectType objType = (OBDELIXAcObjectType)Convert.ToInt32(t.InvokeMember("CurrentObjectType", BindingFlags.GetProperty, null, this.applicationObject, null));
					// SysCmd(acSysCmdGetObjectState = 10, type, name) gives the open/dirty/new bits.
					OBDELIXAcObjectState objState = (OBDELIXAcObjectState)Convert.ToInt32(t.InvokeMember("SysCmd", BindingFlags.InvokeMethod, null, this.applicationObject, new object[] { 10, (int)objType, objName }));
					if (objName != this.currentObjectName || objType != this.currentObjectType || objState != this.currentObjectState)
					{
						this.currentObjectName = objName;
						this.currentObjectType = objType;
						this.currentObjectState = objState;
						if (events != null) events.DoCurrentObjectChanged(objName, objType, objState);
					}
				}
				if (events != null) events.DoAccessIdle();
			}
			catch (Exception error) { this.DoError(this, error); }
			finally { this.timerLocked = false; }
		}
		#endregion
	}
}
