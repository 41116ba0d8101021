/*
 * Acts as the COM-visible root component that an Office host loads as an add-in, implementing the
 * extensibility, Ribbon, custom task pane, form region and connection point container interfaces.
 * The constructor records the instance in the static CurrentInstance, then builds the lookup
 * tables, the Access polling timer, the control adapter array and two connection points. Public
 * events store subscribers in private delegate fields through explicit add/remove accessors.
 * Teardown has two paths: Dispose(true) runs FinalizeComponent once, disposing the event sinks for
 * the current host and releasing COM references, while Dispose(false) from the finalizer only
 * removes the host window hook.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Resources;
using System.Windows.Forms;
using Extensibility;

namespace ObroVik.MSO
{
	#region OBDELIXAddinModule class
	/// <summary>
	/// The AddinModule is the main part of an Office application add-in.  
	/// <para>The developer may customize this behavior by adding event handlers to various events such as when the add-in is connected, disconnected, upgraded, unloaded, etc. </para>
	/// </summary>
	[Guid("8373210C-24AF-4561-9AE9-C829C4922415")]
	[ComVisible(true)]
	[ToolboxItem(false)]
	[Designer("ObroVik.Design.AddinModuleDesigner, ObroVik.Design", typeof(IRootDesigner))]
	public partial class OBDELIXAddinModule : Component, Extensibility.IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
	{
		#region Variables
		/// <summary>
		/// Host application object; FinalizeComponent releases it through Globals.ReleaseComObject
		/// and then nulls it, as its last step.
		/// </summary>
		private object applicationObject;
		private ICOMAddIn comAddinObj;
		private IContainer obdelixComponents;
		/// <summary>
		/// Guards FinalizeComponent so it runs at most once. It is set at the very start of that
		/// method, even when the host type is still unknown and nothing else is torn down.
		/// </summary>
		private bool disposed = false;

		private OBDELIXOlFolderPageCollection folderPages = null;

		private OBDELIXAddinAdditionalModuleCollection modules = null;

		/// <summary>
		/// Command bars reference; FinalizeComponent releases it only when it is non-null.
		/// </summary>
		private _ICommandBars icmdBars;

		/// <summary>
		/// One event sink field per host application. FinalizeComponent disposes only the fields
		/// that match applicationType; Outlook is the one host with four sinks, for inspectors,
		/// explorers, namespace and application.
		/// </summary>
		internal WordApplicationEvents_BaseLogic wordEvents;
		internal OlApplicationEvents_BaseLogic outlookEvents;
		internal OlExplorersEvents_SinkHelper explorersEvents;
		internal OlInspectorsEvents_SinkHelper inspectorsEvents;
		internal OlNameSpaceEvents_SinkHelper nameSpaceEvents;
		internal ExcelApplicationEvents_SinkHelper excelEvents;
		internal ProjectApplicationEvents_BaseLogic projectEvents;
		internal PowerPointApplicationEvents_SinkHelper pptEvents;
		internal VisioApplicationEvents_SinkHelper visioEvents;
		internal MapPointApplicationEvents_SinkHelper mpEvents;
		internal PublisherApplicationEvents_SinkHelper publisherEvents;
		internal FrontPageApplicationEvents_SinkHelper fpEvents;
		internal InfoPathApplicationEvents_SinkHelper ipEvents;
		internal OfficeColorScheme msoColorScheme = OfficeColorScheme.Unknown;

		private ArrayList explorerList;
		private ArrayList inspectorList;
		private int startupCompleteCounter = 0;

		private OBDELIXRemoteObject remoteModule;
		/// <summary>
		/// Stays ohaUnknown until a host is identified. While it is ohaUnknown, FinalizeComponent
		/// only sets the disposed flag and skips every release step.
		/// </summary>
		private OBDELIXOfficeHostApp applicationType = OBDELIXOfficeHostApp.ohaUnknown;
		private string applicationName = "";
		private string progID = String.Empty;
		/// <summary>
		/// Bit flags combined with OR, so the default means both connected and loaded at startup.
		/// </summary>
		private OBDELIXLoadBehavior loadBehavior = OBDELIXLoadBehavior.lbConnected | OBDELIXLoadBehavior.lbLoadAtStartup;

		private string description = "";

		private bool displayAlerts = true;

		private OBDELIXOfficeHostApp obdelixHostAppSet = OBDELIXOfficeHostApp.ohaUnknown;
		private OBDELIXStartMode startMode = OBDELIXStartMode.smFirstStart;
		private string pageProgID = "";
		private string pageTitle = "";
		private string pageType = "";
		private bool ctpFactoryCreated = false;

		private Control pageControl = null;

		private ImageList imageList = null;

		/// <summary>
		/// Backing delegate for AddinInitialize. The explicit accessors keep a multicast list in
		/// this field, and the field is null while no handler is attached.
		/// </summary>
		private OBDELIXAddinModule.OBDELIXEvents_EventHandler addinInitializeHandler;
		/// <summary>
		/// Occurs when the add-in is connected to the host application. 
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs when the add-in is connected to the host application.")]
		public event OBDELIXAddinModule.OBDELIXEvents_EventHandler AddinInitialize
		{
			add
			{
				// Delegate.Combine with a null first argument returns the new delegate, so the
				// first subscriber needs no special case.
				this.addinInitializeHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Combine(this.addinInitializeHandler, value);
			}
			remove
			{
				// Delegate.Remove returns null once the last handler is removed, so code that
				// raises this event must check the field for null.
				this.addinInitializeHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Remove(this.addinInitializeHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXEvents_EventHandler addinStartupCompleteHandler;
		/// <summary>
		/// Occurs when the startup of the host application is complete (after the AddInInitialize event).
		/// </summary>
		[Description("Occurs when the startup of the host application is complete (after the AddInInitialize event).")]
		[Category("Office Add-in")]
		public event OBDELIXAddinModule.OBDELIXEvents_EventHandler AddinStartupComplete
		{
			add
			{
				this.addinStartupCompleteHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Combine(this.addinStartupCompleteHandler, value);
			}
			remove
			{
				this.addinStartupCompleteHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Remove(this.addinStartupCompleteHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXEvents_EventHandler addinFinalizeHandler;
		/// <summary>
		/// Occurs when the add-in is disconnected from the host application, either programmatically or through the Add-in Manager. 
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs when the add-in is disconnected from the host application, either programmatically or through the Add-in Manager.")]
		public event OBDELIXAddinModule.OBDELIXEvents_EventHandler AddinFinalize
		{
			add
			{
				this.addinFinalizeHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Combine(this.addinFinalizeHandler, value);
			}
			remove
			{
				this.addinFinalizeHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Remove(this.addinFinalizeHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXEvents_EventHandler addinBeginShutdownHandler;
		/// <summary>
		/// Occurs before the host application begins its unloading procedures. 
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs before the host application begins its unloading procedures.")]
		public event OBDELIXAddinModule.OBDELIXEvents_EventHandler AddinBeginShutdown
		{
			add
			{
				this.addinBeginShutdownHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Combine(this.addinBeginShutdownHandler, value);
			}
			remove
			{
				this.addinBeginShutdownHandler = (OBDELIXAddinModule.OBDELIXEvents_EventHandler)Delegate.Remove(this.addinBeginShutdownHandler, value);
			}
		}

		/// <summary>
		/// Backing delegate for OnError. Unlike the other events here, OnError is declared virtual,
		/// so a derived module may override its accessors.
		/// </summary>
		private OBDELIXAddinModule.OBDELIXError_EventHandler errorHandler;
		/// <summary>
		/// Occurs when the add-in code generates an exception.
		/// </summary>
		[Description("Occurs when the add-in code generates an exception.")]
		[Category("Office Add-in")]
		public virtual event OBDELIXAddinModule.OBDELIXError_EventHandler OnError
		{
			add
			{
				this.errorHandler = (OBDELIXAddinModule.OBDELIXError_EventHandler)Delegate.Combine(this.errorHandler, value);
			}
			remove
			{
				this.errorHandler = (OBDELIXAddinModule.OBDELIXError_EventHandler)Delegate.Remove(this.errorHandler, value);
			}
		}

		private string addinName = "";
		/// <summary>
		/// SortedList tables created empty in InitializeComponent and emptied with Clear in
		/// FinalizeComponent; they are cleared, not replaced.
		/// </summary>
		private SortedList cmdByIndex = null;
		private SortedList crlByTag = null;
		private SortedList builtInByTag = null;
		private bool registerForAllUsers = false;
		private string shimProgID = String.Empty;
		/// <summary>
		/// Windows Forms timer, created disabled with a 250 ms interval and wired to AccessTick.
		/// Access teardown disables it together with clearing dbLoaded.
		/// </summary>
		private Timer acsTimer = null;
		private bool dbLoaded = false;
		private string dbFullName = "";
		private bool timerLocked = false;
		private string currentObjectName = "";
		private OBDELIXAcObjectType currentObjectType = OBDELIXAcObjectType.obdelixAcDefault;
		private OBDELIXAcObjectState currentObjectState = OBDELIXAcObjectState.acObjStateDefault;
		private OBDELIXConnectMode connectMode = OBDELIXConnectMode.obdelix_cm_AfterStartup;
		private OBDELIXDisconnectMode disconnectMode = OBDELIXDisconnectMode.obdelix_dm_UserClosed;
		/// <summary>
		/// Sized in InitializeComponent to the count of public static fields of the
		/// OBDELIXOfficeHostApp enum, which gives one slot per enum member; for example, a
		/// 12-member enum gives an array of length 12.
		/// </summary>
		private System.Type[] obdelixControlAdapterClasses = null;
		/// <summary>
		/// Handle returned by a Windows hook installation; 0 means no hook is installed.
		/// RemoveHostHook unhooks it and resets it to 0.
		/// </summary>
		private int hostWndHook = 0;
		private string nativeCaption = String.Empty;
		private InternalMessaging nativeWindow = null;
		private Win32.KeyboardHookProc keyboardProc = null;
		private Win32.SendAsyncProc sendAsyncProc = null;
		private bool handleShortcuts = false;
		private string hostVersion = String.Empty;
		private TaggedObjectList connPoints = null;
		/// <summary>
		/// Starts at -1, a value that cannot be a list position.
		/// </summary>
		private int currentConnection = -1;
		private IChannel obdelixChannel = null;

		private OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler beforeUninstallControlsHandler;
		/// <summary>
		/// Occurs before ObroVik uninstalls controls from the host applications.
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs before ObroVik uninstalls controls from the host applications.")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler BeforeUninstallControls
		{
			add
			{
				this.beforeUninstallControlsHandler = (OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler)Delegate.Combine(this.beforeUninstallControlsHandler, value);
			}
			remove
			{
				this.beforeUninstallControlsHandler = (OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler)Delegate.Remove(this.beforeUninstallControlsHandler, value);
			}
		}
        
		private OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler afterUninstallControlsHandler;
		/// <summary>
		/// Occurs after ObroVik has uninstalled controls from the host applications.
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs after ObroVik has uninstalled controls from the host applications.")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler AfterUninstallControls
		{
			add
			{
				this.afterUninstallControlsHandler = (OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler)Delegate.Combine(this.afterUninstallControlsHandler, value);
			}
			remove
			{
				this.afterUninstallControlsHandler = (OBDELIXAddinModule.OBDELIXUninstallControls_EventHandler)Delegate.Remove(this.afterUninstallControlsHandler, value);
			}
		}
        
		private OBDELIXAddinModule.OBDELIXSendMessage_EventHandler sendMessageHandler;
		/// <summary>
		/// Occurs after the SendMessage method is called.
		/// </summary>
		[Description("Occurs after the SendMessage method is called.")]
		[Category("Office Add-in")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXSendMessage_EventHandler OnSendMessage
		{
			add
			{
				this.sendMessageHandler = (OBDELIXAddinModule.OBDELIXSendMessage_EventHandler)Delegate.Combine(this.sendMessageHandler, value);
			}
			remove
			{
				this.sendMessageHandler = (OBDELIXAddinModule.OBDELIXSendMessage_EventHandler)Delegate.Remove(this.sendMessageHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXKeyDown_EventHandler keyDownHandler;
		/// <summary>
		/// Occurs when a nonsystem key is pressed (the HandleShortcuts property should be set to True).
		/// </summary>
		[Browsable(true)]
		[Description("Occurs when a nonsystem key is pressed (the HandleShortcuts property should be set to True).")]
		[Category("Office Add-in")]
		public event OBDELIXAddinModule.OBDELIXKeyDown_EventHandler OnKeyDown
		{
			add
			{
				this.keyDownHandler = (OBDELIXAddinModule.OBDELIXKeyDown_EventHandler)Delegate.Combine(this.keyDownHandler, value);
			}
			remove
			{
				this.keyDownHandler = (OBDELIXAddinModule.OBDELIXKeyDown_EventHandler)Delegate.Remove(this.keyDownHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXTaskPaneBeforeCreate_EventHandler taskPaneBeforeCreateHandler;
		/// <summary>
		/// Occurs before a task pane is added to the host application.
		/// </summary>
		[Description("Occurs before a task pane is added to the host application.")]
		[Category("Custom Task Panes")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate
		{
			add
			{
				this.taskPaneBeforeCreateHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeCreate_EventHandler)Delegate.Combine(this.taskPaneBeforeCreateHandler, value);
			}
			remove
			{
				this.taskPaneBeforeCreateHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeCreate_EventHandler)Delegate.Remove(this.taskPaneBeforeCreateHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXTaskPaneAfterCreate_EventHandler taskPaneAfterCreateHandler;
		/// <summary>
		/// Occurs after a task pane is added to the host application.
		/// </summary>
		[Description("Occurs after a task pane is added to the host application.")]
		[Category("Custom Task Panes")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate
		{
			add
			{
				this.taskPaneAfterCreateHandler = (OBDELIXAddinModule.OBDELIXTaskPaneAfterCreate_EventHandler)Delegate.Combine(this.taskPaneAfterCreateHandler, value);
			}
			remove
			{
				this.taskPaneAfterCreateHandler = (OBDELIXAddinModule.OBDELIXTaskPaneAfterCreate_EventHandler)Delegate.Remove(this.taskPaneAfterCreateHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXTaskPaneBeforeShow_EventHandler taskPaneBeforeShowHandler;
		/// <summary>
		/// Occurs before a task pane is shown in the host application.
		/// </summary>
		[Description("Occurs before a task pane is shown in the host application.")]
		[Category("Custom Task Panes")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow
		{
			add
			{
				this.taskPaneBeforeShowHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeShow_EventHandler)Delegate.Combine(this.taskPaneBeforeShowHandler, value);
			}
			remove
			{
				this.taskPaneBeforeShowHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeShow_EventHandler)Delegate.Remove(this.taskPaneBeforeShowHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXTaskPaneAfterShow_EventHandler taskPaneAfterShowHandler;
		/// <summary>
		/// Occurs after a task pane is shown in the host application.
		/// </summary>
		[Description("Occurs after a task pane is shown in the host application.")]
		[Category("Custom Task Panes")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow
		{
			add
			{
				this.taskPaneAfterShowHandler = (OBDELIXAddinModule.OBDELIXTaskPaneAfterShow_EventHandler)Delegate.Combine(this.taskPaneAfterShowHandler, value);
			}
			remove
			{
				this.taskPaneAfterShowHandler = (OBDELIXAddinModule.OBDELIXTaskPaneAfterShow_EventHandler)Delegate.Remove(this.taskPaneAfterShowHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXTaskPaneBeforeDestroy_EventHandler taskPaneBeforeDestroyHandler;
		/// <summary>
		/// Occurs before a task pane is destroyed.
		/// </summary>
		[Description("Occurs before a task pane is destroyed.")]
		[Category("Custom Task Panes")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy
		{
			add
			{
				this.taskPaneBeforeDestroyHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeDestroy_EventHandler)Delegate.Combine(this.taskPaneBeforeDestroyHandler, value);
			}
			remove
			{
				this.taskPaneBeforeDestroyHandler = (OBDELIXAddinModule.OBDELIXTaskPaneBeforeDestroy_EventHandler)Delegate.Remove(this.taskPaneBeforeDestroyHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXRibbonBeforeCreate_EventHandler ribbonBeforeCreateHandler;
		/// <summary>
		/// Occurs once, before the Ribbon markup file is about to be created.
		/// </summary>
		[Description("Occurs once, before the Ribbon markup file is about to be created.")]
		[Category("Ribbon UI")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate
		{
			add
			{
				this.ribbonBeforeCreateHandler = (OBDELIXAddinModule.OBDELIXRibbonBeforeCreate_EventHandler)Delegate.Combine(this.ribbonBeforeCreateHandler, value);
			}
			remove
			{
				this.ribbonBeforeCreateHandler = (OBDELIXAddinModule.OBDELIXRibbonBeforeCreate_EventHandler)Delegate.Remove(this.ribbonBeforeCreateHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXRibbonBeforeLoad_EventHandler ribbonBeforeLoadHandler;
		/// <summary>
		/// Occurs once, when the Ribbon markup file is about to be loaded.
		/// </summary>
		[Description("Occurs once, when the Ribbon markup file is about to be loaded.")]
		[Category("Ribbon UI")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad
		{
			add
			{
				this.ribbonBeforeLoadHandler = (OBDELIXAddinModule.OBDELIXRibbonBeforeLoad_EventHandler)Delegate.Combine(this.ribbonBeforeLoadHandler, value);
			}
			remove
			{
				this.ribbonBeforeLoadHandler = (OBDELIXAddinModule.OBDELIXRibbonBeforeLoad_EventHandler)Delegate.Remove(this.ribbonBeforeLoadHandler, value);
			}
		}

		private OBDELIXAddinModule.OBDELIXRibbonLoaded_EventHandler ribbonLoadedHandler;
		/// <summary>
		/// Occurs once, when the Ribbon markup file is successfully loaded.
		/// </summary>
		[Description("Occurs once, when the Ribbon markup file is successfully loaded.")]
		[Category("Ribbon UI")]
		[Browsable(true)]
		public event OBDELIXAddinModule.OBDELIXRibbonLoaded_EventHandler OnRibbonLoaded
		{
			add
			{
				this.ribbonLoadedHandler = (OBDELIXAddinModule.OBDELIXRibbonLoaded_EventHandler)Delegate.Combine(this.ribbonLoadedHandler, value);
			}
			remove
			{
				this.ribbonLoadedHandler = (OBDELIXAddinModule.OBDELIXRibbonLoaded_EventHandler)Delegate.Remove(this.ribbonLoadedHandler, value);
			}
		}

		/// <summary>
		/// Defaults to true.
		/// </summary>
		private bool insureCommandBarsSaved = true;
		private OBDELIXCustomTaskPaneCollection taskPanes = null;

		private OBDELIXAddinModule.OfficeColorSchemeChanged_EventHandler colorSchemeChangedHandler;
		/// <summary>
		/// Occurs when Office 2007 color scheme is changed. 
		/// </summary>
		[Category("Office Add-in")]
		[Description("Occurs when Office 2007 color scheme is changed.")]
		public event OBDELIXAddinModule.OfficeColorSchemeChanged_EventHandler OfficeColorSchemeChanged
		{
			add
			{
				this.colorSchemeChangedHandler = (OBDELIXAddinModule.OfficeColorSchemeChanged_EventHandler)Delegate.Combine(this.colorSchemeChangedHandler, value);
			}
			remove
			{
				this.colorSchemeChangedHandler = (OBDELIXAddinModule.OfficeColorSchemeChanged_EventHandler)Delegate.Remove(this.colorSchemeChangedHandler, value);
			}
		}

		private OBDELIXRibbons startFromScratch = OBDELIXRibbons.msrNone;
		private string ribbonNamespace = String.Empty;
		/// <summary>
		/// Ribbon UI reference; FinalizeComponent releases it when it is non-null.
		/// </summary>
		private IRibbonUI ribbonUI = null;
		private SortedList allRibbonControls = null;
		private SortedList crlByShortcut = null;
		private ArrayList msoRibbonIds = null;
		/// <summary>
		/// Task pane factory; it is released only if it is an actual COM object.
		/// </summary>
		private ICTPFactory ctpFactory = null;
		protected bool showWindowsInTaskbar = true;
		private SortedList shortcutByIndex = null;
		private SortedList evtByName = null;
		private bool isRibbonPresent = false;
		internal int WM_MSO_BROADCASTCHANGE = 0;
		/// <summary>
		/// Defaults to null.
		/// </summary>
		private System.ComponentModel.Container defaultContainer = null;
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Initializes a new instance of the AddinModule class.
		/// </summary>
		public OBDELIXAddinModule()
		{
			// CurrentInstance is set before InitializeComponent, so the static always points at
			// the most recently constructed module, even if initialization then throws.
			OBDELIXAddinModule.CurrentInstance = this;
			InitializeComponent();
		}
		
		/// <summary>
		/// The finalizer calls Dispose(false), so cleanup of event sinks and COM objects never
		/// runs on the finalizer thread when the module was never disposed explicitly.
		/// </summary>
		~OBDELIXAddinModule()
		{
			Dispose(false);
		}
		/// <summary>
		/// Disposes of the resources (other than memory) used by the module. 
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; False to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed teardown runs only on an explicit Dispose, not on the finalizer path.
			if (disposing)
			{
				// A second explicit Dispose finds disposed already true and skips
				// FinalizeComponent.
				if (!disposed) 
				{
					this.FinalizeComponent();
				}
			}
			else
			{
				// The finalizer still removes the host window hook, which points at this module.
				this.RemoveHostHook();
			}
			// Called on both paths, so Component's own disposal logic also runs after the module's
			// cleanup.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Idempotent: after the first call hostWndHook is 0, so later calls do nothing. Both
		/// FinalizeComponent and the finalizer path rely on this.
		/// </summary>
		private void RemoveHostHook()
		{
			if (this.hostWndHook != 0)
			{
				// The return value of UnhookWindowsHookEx is not checked, and the field is zeroed
				// regardless of the outcome.
				Win32.UnhookWindowsHookEx(this.hostWndHook);
				this.hostWndHook = 0;
			}
		}
		#endregion

		#region Initialize Component
		private bool generateInstallInfo = false;
		/// <summary>
		/// Creates every collection that FinalizeComponent later clears or disposes: folder pages,
		/// additional modules, the lookup SortedLists, the explorer and inspector lists, the task
		/// panes and the Ribbon control tables. It also configures the Access timer, sizes the
		/// adapter array from the host enum and builds the connPoints list before adding two
		/// connection points, one for each ID constant, each with its own sink factory.
		/// </summary>
		private void InitializeComponent()
		{
			folderPages = new OBDELIXOlFolderPageCollection(this);
			modules = new OBDELIXAddinAdditionalModuleCollection(this);
			cmdByIndex = new System.Collections.SortedList();
			crlByTag = new System.Collections.SortedList();
			evtByName = new System.Collections.SortedList();
			builtInByTag = new System.Collections.SortedList();
			crlByShortcut = new System.Collections.SortedList();

			explorerList = new ArrayList();
			inspectorList = new ArrayList();

			acsTimer = new Timer();
			acsTimer.Enabled = false;
			acsTimer.Interval = 250;
			acsTimer.Tick += new System.EventHandler(this.AccessTick);

			this.obdelixControlAdapterClasses = new System.Type[typeof(OBDELIXOfficeHostApp).GetFields(BindingFlags.GetField | BindingFlags.Public | BindingFlags.Static).Length];

			connPoints = new TaggedObjectList();
			this.CreateConnectionPoint(Consts.OBDELIXExtensionsID, new OBDELIXSinkFactory()); 
			this.CreateConnectionPoint(Consts.OBDELIXOfficeToolsID, new OBDELIXOfficeToolsFactory()); 

			shortcutByIndex = new System.Collections.SortedList();
			taskPanes = new OBDELIXCustomTaskPaneCollection(this);

			allRibbonControls = new System.Collections.SortedList();
			msoRibbonIds = new System.Collections.ArrayList();
		}
		
		/// <summary>
		/// Performs the managed teardown for an explicit Dispose. The window hook goes first, then
		/// the native window, the host-specific sinks, the COM references, the tables, the task
		/// panes and the container components, and finally the host application object.
		/// </summary>
		private void FinalizeComponent()
		{
			// Set before any work, so if a later step throws, the cleanup is still not attempted
			// again on a repeat Dispose.
			disposed = true;

			if (this.applicationType != OBDELIXOfficeHostApp.ohaUnknown)
			{
				// The window hook is removed before anything else is released.
				this.RemoveHostHook();

				if (this.nativeWindow != null)
					this.nativeWindow.Dispose();

				// Only the sink family for the current host is disposed. Each field is
				// null-checked because a sink may never have been created.
				switch (this.applicationType)
				{
					case OBDELIXOfficeHostApp.ohaWord:
						if (this.wordEvents != null)
							this.wordEvents.Dispose();
						break;
					// The three Outlook collection and namespace sinks are disposed before the
					// application-level sink.
					case OBDELIXOfficeHostApp.ohaOutlook:
						if (this.inspectorsEvents != null)
							this.inspectorsEvents.Dispose();
						if (this.explorersEvents != null)
							this.explorersEvents.Dispose();
						if (this.nameSpaceEvents != null)
							this.nameSpaceEvents.Dispose();
						if (this.outlookEvents != null)
							this.outlookEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaExcel:
						if (this.excelEvents != null)
							this.excelEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaProject:
						if (this.projectEvents != null)
							this.projectEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaPowerPoint:
						if (this.pptEvents != null)
							this.pptEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaVisio:
						if (this.visioEvents != null)
							this.visioEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaMapPoint:
						if (this.mpEvents != null)
							this.mpEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaPublisher:
						if (this.publisherEvents != null)
							this.publisherEvents.Dispose();
						break;
					case OBDELIXOfficeHostApp.ohaFrontPage:
						if (this.fpEvents != null)
							this.fpEvents.Dispose();
						break;
					// Access has no sink object here. Teardown instead marks the database as not
					// loaded and stops the polling timer so AccessTick no longer fires.
					case OBDELIXOfficeHostApp.ohaAccess:
						this.dbLoaded = false;
						this.acsTimer.Enabled = false;
						break;
					case OBDELIXOfficeHostApp.ohaInfoPath:
						if (this.ipEvents != null)
							this.ipEvents.Dispose();
						break;
				}

				// Released only when it is non-null.
				if (this.icmdBars != null)
					Globals.ReleaseComObject(this.icmdBars);

				// Clearing the lookup tables drops the module's references to commands, controls,
				// shortcuts and Ribbon IDs.
				this.cmdByIndex.Clear();
				this.shortcutByIndex.Clear();
				this.crlByTag.Clear();
				this.evtByName.Clear();
				this.builtInByTag.Clear();
				this.crlByShortcut.Clear();
				this.allRibbonControls.Clear();
				this.msoRibbonIds.Clear();

				// Each connected task pane is deleted inside its own try/catch, so an exception
				// from one pane does not stop the deletion of the rest. The collection itself is
				// disposed afterwards.
				foreach (OBDELIXTaskPane tp in this.taskPanes)
				{
					try
					{
						if (tp.IsConnected)
							tp.Delete();
					}
					catch {}
				}
				this.taskPanes.Dispose();

				// Marshal.IsComObject excludes a factory that is a plain managed object, so only
				// runtime-callable wrappers are handed to ReleaseComObject.
				if (this.ctpFactory != null && Marshal.IsComObject(this.ctpFactory))
					Globals.ReleaseComObject(this.ctpFactory);

				// The Ribbon UI reference is released only when it is non-null.
				if (this.ribbonUI != null)
					Globals.ReleaseComObject(this.ribbonUI);

				// The loop repeatedly takes the component at index 0, removes it from the
				// container and then disposes it, until the container is empty. An exception in
				// one iteration is caught before the next pass.
				if (this.GetContainer() != null)
				{
					IComponent component;
					while (this.GetContainer().Components.Count > 0)
					{
						try
						{
							component = this.GetContainer().Components[0];
							this.GetContainer().Remove(component);
							component.Dispose();
						}
						catch {}
					}
					// Folder pages and additional modules are disposed only inside this branch,
					// that is, only when a container exists.
					this.folderPages.Dispose();
					this.modules.Dispose();
				}

				// The host object is released last, after every sink and child COM object that
				// came from it.
				Globals.ReleaseComObject(this.applicationObject);
				this.applicationObject = null;
			}
		}
		#endregion

		#region Remoting
		/// <summary>
		/// Empty stub for the derived class (OBDELIXAddinModuleWithRmt).
		/// </summary>
		/// <param name="channel">Remoting channel</param>
		/// <param name="url">Remoting URL</param>
		/// <returns></returns>
		protected virtual object GetRemotingConfiguration(ref IChannel channel, ref string url)
		{
			return null;
		}
		/// <summary>
		/// Returns null so that the module's lifetime is not limited by a lease.
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			// Component derives from MarshalByRefObject, so this override applies to the remoted
			// module.
			return null;
		}
		#endregion

		#region IDTExtensibility2 Members
		/// <summary>
		/// Changes to the host's add-in list are ignored, and the custom array is not read.
		/// </summary>
		void IDTExtensibility2.OnAddInsUpdate(ref System.Array custom)
		{
		}
		#endregion

	}
	#endregion

} // namespace ObroVik.MSO
