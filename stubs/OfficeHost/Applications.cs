// Stands in for the Office application objects the runtime reads late-bound (Excel's Application,
// Workbooks and windows; Outlook's Application, explorers, inspectors, namespace, folders, mail
// items, Outlook bar and property pages), the host's COMAddIn object, its task-pane factory and
// panes, the Tools-for-Office task pane collection, and the ribbon's control and UI objects. Each
// raises its events through connection points, as the real object does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.MSO;

namespace OfficeHost
{
	public abstract class Application : ConnectionPointContainer
	{
		public string Name { get; protected set; }
		public string Version { get; protected set; }
		public string Caption { get { return Name; } }
		public bool Visible { get; set; }
		public CommandBars CommandBars { get; protected set; }
		public readonly CTPFactory TaskPaneFactory;
		protected Application() { TaskPaneFactory = new CTPFactory(this); }
	}

	public class COMAddIn : ICOMAddIn
	{
		public COMAddIn(string progId, string guid) { ProgId = progId; Guid = guid; Description = String.Empty; Connect = true; }
		public string Description { get; set; }
		public string ProgId { get; private set; }
		public string Guid { get; private set; }
		public bool Connect { get; set; }
		public object Object { get; set; }
	}

	#region Excel
	public class Excel : Application
	{
		public Workbooks Workbooks { get; private set; }
		public Workbook ActiveWorkbook { get; internal set; }
		public Window ActiveWindow { get { return ActiveWorkbook == null ? null : ActiveWorkbook.Window; } }
		public Excel(string version)
		{
			Name = "Microsoft Excel"; Version = version;
			Sources("00024413-0000-0000-C000-000000000046");
			CommandBars = new CommandBars(this, "Worksheet Menu Bar", "Standard", "Formatting", "Cell");
			CommandBars.Bars[0].Items.Items.Add(new CommandBarButton(CommandBars.Bars[0], true, 3) { Caption = "&Save" });
			Workbooks = new Workbooks(this);
		}

		/// <summary>Excel started again after it closed: the bars it saved are back.</summary>
		public Excel(string version, Excel previous) : this(version) { CommandBars.Restore(previous.CommandBars); }
	}

	public class Workbooks
	{
		private readonly Excel app;
		internal readonly List<Workbook> Items = new List<Workbook>();
		public Workbooks(Excel app) { this.app = app; }
		public int Count { get { return Items.Count; } }
		public Workbook Item(object index) { return index is string ? Items.First(b => b.Name == (string)index) : Items[Convert.ToInt32(index) - 1]; }

		/// <summary>The user opens a workbook: Excel raises WorkbookOpen, then activates it.</summary>
		public Workbook Open(string name)
		{
			Workbook book = new Workbook(name);
			Items.Add(book);
			app.ActiveWorkbook = book;
			app.Raise("WorkbookOpen", book);
			app.Raise("WorkbookActivate", book);
			return book;
		}
	}

	public class Workbook
	{
		public Workbook(string name) { Name = FullName = name; Window = new Window(name); }
		public string Name { get; private set; }
		public string FullName { get; private set; }
		public Window Window { get; private set; }
		public override string ToString() { return Name; }
	}

	public class Window
	{
		public Window(string caption) { Caption = caption; }
		public string Caption { get; private set; }
	}
	#endregion

	#region Outlook
	public class Outlook : Application
	{
		public Explorers Explorers { get; private set; }
		public Inspectors Inspectors { get; private set; }
		public NameSpace Session { get; private set; }
		public Outlook(string version)
		{
			Name = "Outlook"; Version = version;
			// Outlook 2000's, 2002's and 2003's application event interfaces.
			Sources("0006304E-0000-0000-C000-000000000046", "0006300E-0000-0000-C000-000000000046", "0006302C-0000-0000-C000-000000000046");
			Session = new NameSpace(this);
			Explorers = new Explorers(this);
			Inspectors = new Inspectors(this);
			Bar = new OutlookBarPane();
			Bar.Groups.Add("Outlook Shortcuts", Type.Missing).Shortcuts.Add(Session.Inbox, "Inbox", Type.Missing);
			Explorers.Add(Session.Inbox);
		}
		/// <summary>The Outlook bar: one for the profile, whichever explorer shows it.</summary>
		public readonly OutlookBarPane Bar;
		public Explorer ActiveExplorer { get { return Explorers.Items.LastOrDefault(); } }
		public Inspector ActiveInspector { get { return Inspectors.Items.LastOrDefault(); } }
		public NameSpace GetNamespace(string type) { return Session; }

		/// <summary>Sends a mail item: ItemSend may cancel it; a sent item goes to Sent Items and its inspector closes.</summary>
		public bool Send(MailItem item)
		{
			object[] args = { item, false };
			Raise("ItemSend", args);
			if ((bool)args[1]) return false;
			item.Sent = true;
			Session.SentItems.Items.Add(item);
			foreach (Inspector open in Inspectors.Items.Where(i => i.CurrentItem == item).ToArray()) open.Close(0);
			return true;
		}

		/// <summary>The user opens Tools, Options: Outlook raises OptionsPagesAdd with the dialog's pages.</summary>
		public PropertyPages Options() { PropertyPages pages = new PropertyPages(); Raise("OptionsPagesAdd", pages); return pages; }
	}

	public class NameSpace : ConnectionPointContainer
	{
		public readonly Folder Root, Inbox, SentItems;
		public NameSpace(Outlook app)
		{
			Sources("0006308C-0000-0000-C000-000000000046");
			Folders = new OlItems<Folder>();
			Root = new Folder("Personal Folders", this, 0);
			Inbox = new Folder("Inbox", Root, 0);
			SentItems = new Folder("Sent Items", Root, 0);
		}
		public string Type { get { return "MAPI"; } }
		public Folder GetDefaultFolder(object folderType) { return Convert.ToInt32(folderType) == 5 ? SentItems : Inbox; }
		public OlItems<Folder> Folders { get; private set; }

		/// <summary>The user opens a folder's Properties: the namespace raises OptionsPagesAdd with the dialog's pages and the folder.</summary>
		public PropertyPages Properties(Folder folder) { PropertyPages pages = new PropertyPages(); Raise("OptionsPagesAdd", pages, folder); return pages; }
	}

	/// <summary>Outlook's folder interface: the runtime asks an object for it to know a folder, then reads these by name.</summary>
	[Guid("00063006-0000-0000-C000-000000000046")]
	public interface MAPIFolder
	{
		string Name { get; }
		object Parent { get; }
	}

	public interface INamed { string Name { get; } }

	/// <summary>An Outlook collection: Item by 1-based number or by name (an error when there is none), Count, Remove by number.</summary>
	public class OlItems<T> where T : class, INamed
	{
		public readonly List<T> List = new List<T>();
		public int Count { get { return List.Count; } }
		public T Item(object index)
		{
			int i = index is string ? List.FindIndex(x => x.Name == (string)index) + 1 : Convert.ToInt32(index);
			if (i < 1 || i > List.Count) throw new COMException("Array index out of bounds: " + index);
			return List[i - 1];
		}
		public void Remove(int index) { Item(index); List.RemoveAt(index - 1); }
		internal T Insert(T item, object index)
		{
			int i = CommandBars.GivenArg(index) ? Convert.ToInt32(index) : 0;
			if (i >= 1 && i <= List.Count) List.Insert(i - 1, item); else List.Add(item);
			return item;
		}
	}

	public class Folder : MAPIFolder, INamed
	{
		internal readonly List<object> Items = new List<object>();
		public Folder(string name, object parent, int itemType)
		{
			Name = name; Parent = parent; DefaultItemType = itemType; Folders = new OlItems<Folder>();
			if (parent is Folder) ((Folder)parent).Folders.List.Add(this); else ((NameSpace)parent).Folders.List.Add(this);
		}
		public string Name { get; private set; }
		public object Parent { get; private set; }
		public int DefaultItemType { get; private set; }
		public OlItems<Folder> Folders { get; private set; }
		public string FolderPath { get { return (Parent is Folder ? ((Folder)Parent).FolderPath : "") + "\\" + Name; } }
	}

	/// <summary>
	/// The Outlook bar pane; its Contents (the bar's storage) are the pane itself here: groups of
	/// shortcuts, each shortcut to a folder or to what its target string names.
	/// </summary>
	public class OutlookBarPane : INamed
	{
		public string Name { get { return "OutlookBar"; } }
		public OutlookBarPane Contents { get { return this; } }
		public OutlookBarGroups Groups { get; private set; }
		public OutlookBarPane() { Groups = new OutlookBarGroups(); }
	}

	public class OutlookBarGroups : OlItems<OutlookBarGroup>
	{
		public int Class { get { return 65; } }
		public OutlookBarGroup Add(string name, object index = null) { return Insert(new OutlookBarGroup { Name = name }, index); }
	}

	public class OutlookBarGroup : INamed
	{
		public string Name { get; set; }
		public OBDELIXOlBarShortcutViewType ViewType { get; set; }
		public OutlookBarShortcuts Shortcuts { get; private set; }
		public OutlookBarGroup() { Shortcuts = new OutlookBarShortcuts(); }
	}

	public class OutlookBarShortcuts : OlItems<OutlookBarShortcut>
	{
		public OutlookBarShortcut Add(object target, string name, object index = null) { return Insert(new OutlookBarShortcut { Target = target, Name = name }, index); }
	}

	public class OutlookBarShortcut : INamed
	{
		public string Name { get; set; }
		public object Target { get; internal set; }
	}

	/// <summary>
	/// The pages of Outlook's Options dialog or of a folder's Properties: Add takes a page's control
	/// (or its ProgID) and the tab's title.
	/// </summary>
	public class PropertyPages
	{
		public readonly List<KeyValuePair<string, Control>> Pages = new List<KeyValuePair<string, Control>>();
		public void Add(object page, string title) { Pages.Add(new KeyValuePair<string, Control>(title, page as Control ?? CTPFactory.Create((string)page))); }

		/// <summary>
		/// The dialog opens and shows its pages (their windows are made and loaded); the user reads
		/// and closes each message box that comes up meanwhile. Returns what the boxes said.
		/// </summary>
		public List<string> Show()
		{
			List<string> boxes = new List<string>();
			using (Form dialog = new Form())
			using (Timer user = new Timer { Interval = 200 })
			{
				user.Tick += delegate
				{
					foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
					{
						// Mono's message box keeps its text in a field of its own.
						var text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						boxes.Add((box.Text == "" ? "" : box.Text + ": ") + (text == null ? "" : text.GetValue(box)));
						box.Close();
					}
				};
				user.Start();
				foreach (KeyValuePair<string, Control> page in Pages) dialog.Controls.Add(page.Value);
				dialog.Show();
				dialog.Controls.Clear();
			}
			return boxes;
		}

		/// <summary>The user presses OK: Outlook applies each page that says it is dirty.</summary>
		public void Ok() { foreach (IPropertyPage page in Pages.Select(p => p.Value).OfType<IPropertyPage>()) if (page.Dirty) page.Apply(); }
	}

	public class Explorers : ConnectionPointContainer
	{
		private readonly Outlook app;
		internal readonly List<Explorer> Items = new List<Explorer>();
		public Explorers(Outlook app) { this.app = app; Sources("00063078-0000-0000-C000-000000000046"); }
		public int Count { get { return Items.Count; } }
		public Explorer Item(object index) { return Items[Convert.ToInt32(index) - 1]; }
		public Explorer Add(object folder) { Explorer e = new Explorer(app, (Folder)folder); Items.Add(e); Raise("NewExplorer", e); return e; }
	}

	public class Explorer : ConnectionPointContainer
	{
		private readonly Outlook app;
		public Explorer(Outlook app, Folder folder)
		{
			this.app = app; CurrentFolder = folder;
			Sources("0006304F-0000-0000-C000-000000000046", "0006300F-0000-0000-C000-000000000046");
			CommandBars = new CommandBars(this, "Menu Bar", "Standard", "Advanced");
			Panes = new OlItems<OutlookBarPane>();
			Panes.List.Add(app.Bar);
		}
		public CommandBars CommandBars { get; private set; }
		public OlItems<OutlookBarPane> Panes { get; private set; }
		public Folder CurrentFolder { get; private set; }
		public string Caption { get { return CurrentFolder.Name + " - Microsoft Outlook"; } }
		public void Activate() { Raise("Activate"); }
		public void Close() { Raise("Close"); app.Explorers.Items.Remove(this); }
	}

	public class Inspectors : ConnectionPointContainer
	{
		private readonly Outlook app;
		internal readonly List<Inspector> Items = new List<Inspector>();
		public Inspectors(Outlook app) { this.app = app; Sources("00063079-0000-0000-C000-000000000046"); }
		public int Count { get { return Items.Count; } }
		public Inspector Item(object index) { return Items[Convert.ToInt32(index) - 1]; }
		public Inspector Add(object item) { Inspector i = new Inspector(app, item); Items.Add(i); Raise("NewInspector", i); return i; }
	}

	public class Inspector : ConnectionPointContainer, IOlInspector
	{
		private readonly Outlook app;
		private readonly CommandBars bars;
		public Inspector(Outlook app, object item)
		{
			this.app = app; CurrentItem = item;
			Sources("0006307D-0000-0000-C000-000000000046", "0006302A-0000-0000-C000-000000000046");
			bars = new CommandBars(this, "Menu Bar", "Standard");
		}
		public ICommandBars CommandBars { get { return bars; } }
		public object CurrentItem { get; private set; }
		public bool IsWordMail() { return false; }
		public string Caption { get { return Convert.ToString(CurrentItem); } }
		public void Close(object saveMode) { Raise("Close"); app.Inspectors.Items.Remove(this); }
	}

	public class MailItem
	{
		public MailItem(string subject) { Subject = subject; }
		public string Subject { get; set; }
		public int Class { get { return 43; } }
		public string MessageClass { get { return "IPM.Note"; } }
		public bool Sent { get; internal set; }
		public override string ToString() { return Subject; }
	}
	#endregion

	#region Task panes and ribbon
	/// <summary>
	/// The host's task-pane factory: it makes the pane's content from its ProgID (the class carrying
	/// that ProgId among the loaded assemblies, as COM finds the registered class) and keeps the panes.
	/// </summary>
	public class CTPFactory : ICTPFactory
	{
		protected readonly Application App;
		public readonly List<TaskPane> Panes = new List<TaskPane>();
		public CTPFactory(Application app) { App = app; }

		public virtual CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
		{
			TaskPane pane = new TaskPane(App, CTPTitle, CommandBars.GivenArg(CTPParentWindow) ? CTPParentWindow : App, Create(CTPAxID));
			Panes.Add(pane);
			return pane;
		}

		/// <summary>An ActiveX control by its ProgID: the class carrying it among the loaded assemblies.</summary>
		public static Control Create(string progId)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetExportedTypes())
				.FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == progId));
			if (type == null) throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));
			return (Control)Activator.CreateInstance(type);
		}
	}

	/// <summary>
	/// The Tools-for-Office runtime's custom task pane collection of an add-in: Add puts a
	/// UserControl in a new pane of a window, Remove takes a pane away. The runtime hands it to the
	/// add-in as its task-pane factory too: a pane asked for by ProgID gets a control of that class.
	/// </summary>
	public class CustomTaskPaneCollection : CTPFactory
	{
		public CustomTaskPaneCollection(Application app) : base(app) { }
		public override CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow) { return Add((UserControl)Create(CTPAxID), CTPTitle, CTPParentWindow); }
		public ToolsTaskPane Add(UserControl control, string title, object window)
		{
			ToolsTaskPane pane = new ToolsTaskPane(App, title, CommandBars.GivenArg(window) ? window : App, control);
			Panes.Add(pane);
			return pane;
		}
		public void Remove(ToolsTaskPane pane)
		{
			if (!Panes.Remove(pane)) throw new ArgumentException("The task pane is not in the collection");
			pane.Delete();
		}
	}

	/// <summary>A Tools-for-Office task pane: its Control, and VisibleChanged and DockPositionChanged raised with the pane as sender.</summary>
	public class ToolsTaskPane : TaskPane
	{
		public ToolsTaskPane(object app, string title, object window, UserControl content) : base(app, title, window, content)
		{
			VisibleStateChange += pane => { if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty); };
			DockPositionStateChange += pane => { if (DockPositionChanged != null) DockPositionChanged(this, EventArgs.Empty); };
		}
		public UserControl Control { get { return (UserControl)ContentControl; } }
		public event EventHandler VisibleChanged;
		public event EventHandler DockPositionChanged;
	}

	public class TaskPane : CustomTaskPane
	{
		private readonly object app, window;
		private readonly Control content;
		private bool visible;
		private ADXCTPDockPosition dock = ADXCTPDockPosition.ctpDockPositionRight;
		public TaskPane(object app, string title, object window, Control content) { this.app = app; Title = title; this.window = window; this.content = content; Width = 200; Height = 400; }

		public string Title { get; private set; }
		public object Application { get { return app; } }
		public object Window { get { return window; } }
		public object ContentControl { get { return content; } }
		public int Height { get; set; }
		public int Width { get; set; }
		public bool Visible
		{
			get { return visible; }
			set { if (visible == value) return; visible = value; if (VisibleStateChange != null) VisibleStateChange(this); }
		}
		public ADXCTPDockPosition DockPosition
		{
			get { return dock; }
			set { if (dock == value) return; dock = value; if (DockPositionStateChange != null) DockPositionStateChange(this); }
		}
		public ADXCTPDockPositionRestrict DockPositionRestrict { get; set; }
		public void Delete() { visible = false; content.Dispose(); }
		public event CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
		public event CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;
	}

	public class RibbonControl : IRibbonControl
	{
		public RibbonControl(string id, object context, string tag) { Id = id; Context = context; Tag = tag; }
		public string Id { get; private set; }
		public object Context { get; private set; }
		public string Tag { get; private set; }
	}

	public class RibbonUI : IRibbonUI
	{
		public readonly List<string> Invalidated = new List<string>();
		public void Invalidate() { Invalidated.Add("*"); }
		public void InvalidateControl(string ControlID) { Invalidated.Add(ControlID); }
	}
	#endregion
}
