// The example add-in built on the runtime, as an add-in author writes it: a command bar with a
// button and a popup, a ribbon tab with a group and a button, a task pane with a UserControl,
// an Excel and an Outlook app-events component, and Outlook's extras (an inspector command bar
// with a button, an options page, a folder page, an Outlook bar group with a shortcut); each
// handler prints what reaches it.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.MSO;

namespace ExampleAddin
{
	[Guid("6A1C7F00-5E2B-4C1D-9E3A-0B1D2C3E4F51"), ProgId("ExampleAddin.AddinModule"), ComVisible(true)]
	public class AddinModule : OBDELIXAddinModule
	{
		public static TextWriter Log = Console.Out;
		private IContainer components;
		public OBDELIXCommandBar CommandBar;
		public OBDELIXCommandBarButton Button;
		public OBDELIXCommandBarPopup Popup;
		public OBDELIXCommandBarButton PopupButton;
		public OBDELIXRibbonTab Tab;
		public OBDELIXRibbonGroup Group;
		public OBDELIXRibbonButton RibbonButton;
		public OBDELIXRibbonButton ExcelOnlyButton;
		public OBDELIXTaskPane Pane;
		public OBDELIXExcelAppEvents ExcelEvents;
		public OBDELIXOutlookAppEvents OutlookEvents;
		public OBDELIXOlInspectorCommandBar InspectorBar;
		public OBDELIXCommandBarButton ReplyLater;
		public OBDELIXOlFolderPage InboxPage;
		public OBDELIXOlBarShortcutManager Shortcuts;

		public AddinModule() { InitializeComponent(); }

		public override IContainer GetContainer() { return components; }

		private void InitializeComponent()
		{
			components = new Container();
			CommandBar = new OBDELIXCommandBar(components);
			Button = new OBDELIXCommandBarButton(components);
			Popup = new OBDELIXCommandBarPopup(components);
			PopupButton = new OBDELIXCommandBarButton(components);
			Tab = new OBDELIXRibbonTab(components);
			Group = new OBDELIXRibbonGroup(components);
			RibbonButton = new OBDELIXRibbonButton(components);
			ExcelOnlyButton = new OBDELIXRibbonButton(components);
			Pane = new OBDELIXTaskPane();
			ExcelEvents = new OBDELIXExcelAppEvents(components);
			OutlookEvents = new OBDELIXOutlookAppEvents(components);
			InspectorBar = new OBDELIXOlInspectorCommandBar(components);
			ReplyLater = new OBDELIXCommandBarButton(components);
			InboxPage = new OBDELIXOlFolderPage();
			Shortcuts = new OBDELIXOlBarShortcutManager(components);

			CommandBar.CommandBarName = "Example Bar";
			CommandBar.CommandBarTag = "5f0b8c2e-7d41-4a36-9b1e-2c8d4e6f1a03";
			CommandBar.Temporary = true;
			CommandBar.UseForRibbon = true;
			CommandBar.SupportedApps = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaOutlook;
			CommandBar.Controls.Add(Button);
			CommandBar.Controls.Add(Popup);
			Button.Caption = "Say Hello";
			Button.ControlTag = "Example.SayHello";
			Button.Temporary = true;
			Button.Click += sender => Log.WriteLine("  add-in: command-bar button '{0}' clicked", ((OBDELIXCommandBarButton)sender).Caption);
			Popup.Caption = "More";
			Popup.ControlTag = "Example.More";
			Popup.Temporary = true;
			Popup.Controls.Add(PopupButton);
			PopupButton.Caption = "About";
			PopupButton.ControlTag = "Example.About";
			PopupButton.Temporary = true;

			Tab.Id = "exampleTab";
			Tab.Caption = "Example";
			Tab.Ribbons = OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrOutlookMailCompose;
			Tab.Controls.Add(Group);
			Group.Id = "exampleGroup";
			Group.Caption = "Greetings";
			Group.Ribbons = Tab.Ribbons;
			Group.Controls.Add(RibbonButton);
			Group.Controls.Add(ExcelOnlyButton);
			RibbonButton.Id = "helloButton";
			RibbonButton.Caption = "Hello";
			RibbonButton.Ribbons = Tab.Ribbons;
			RibbonButton.OnClick += (sender, control, pressed) => Log.WriteLine("  add-in: ribbon button '{0}' clicked", control.Id);
			ExcelOnlyButton.Id = "sumButton";
			ExcelOnlyButton.Caption = "Sum";
			ExcelOnlyButton.Ribbons = OBDELIXRibbons.msrExcelWorkbook;

			Pane.ControlProgID = "ExampleAddin.PaneControl";
			Pane.Title = "Example Pane";
			Pane.SupportedApps = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaOutlook;
			TaskPanes.Add(Pane);
			Pane.VisibleStateChange += (sender, pane) => Log.WriteLine("  add-in: task pane visible state changed to {0}", ((CustomTaskPane)pane).Visible);

			ExcelEvents.WorkbookOpen += (sender, book) => Log.WriteLine("  add-in: Excel WorkbookOpen '{0}'", book);
			OutlookEvents.ItemSend += (sender, e) => Log.WriteLine("  add-in: Outlook ItemSend '{0}'", e.Item);
			OutlookEvents.NewInspector += (sender, inspector, folder) => Log.WriteLine("  add-in: Outlook NewInspector in folder '{0}'", folder);

			InspectorBar.CommandBarName = "Example Mail Bar";
			InspectorBar.Temporary = true;
			InspectorBar.UseForRibbon = true;
			InspectorBar.Controls.Add(ReplyLater);
			ReplyLater.Caption = "Reply Later";
			ReplyLater.ControlTag = "Example.ReplyLater";
			ReplyLater.Temporary = true;
			ReplyLater.Click += sender => Log.WriteLine("  add-in: inspector button '{0}' clicked", ((OBDELIXCommandBarButton)sender).Caption);

			PageType = typeof(OptionsPage).FullName;
			PageTitle = "Example";
			PageControl = new OptionsPage();
			InboxPage.FolderName = @"Personal Folders\Inbox";
			InboxPage.PageType = typeof(FolderPage).FullName;
			InboxPage.PageTitle = "Example Folder";
			FolderPages.Add(InboxPage);

			OBDELIXOlBarGroup group = new OBDELIXOlBarGroup();
			OBDELIXOlBarShortcut shortcut = new OBDELIXOlBarShortcut();
			group.Caption = "Example";
			shortcut.Caption = "Example Inbox";
			shortcut.Target = @"Personal Folders\Inbox";
			group.Shortcuts.Add(shortcut);
			Shortcuts.Groups.Add(group);

			AddinName = "Example Add-in";
			Description = "The runtime's example add-in";
			SupportedApps = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaOutlook;
			AddinInitialize += (s, e) => Log.WriteLine("  add-in: AddinInitialize in {0}", HostType);
			AddinStartupComplete += (s, e) => Log.WriteLine("  add-in: AddinStartupComplete");
			AddinBeginShutdown += (s, e) => Log.WriteLine("  add-in: AddinBeginShutdown");
			AddinFinalize += (s, e) => Log.WriteLine("  add-in: AddinFinalize");
		}
	}

	/// <summary>The add-in's page in Outlook's Options dialog; Outlook applies it when the user presses OK.</summary>
	public class OptionsPage : OBDELIXOlPropertyPage
	{
		public OptionsPage() { Apply += (s, e) => AddinModule.Log.WriteLine("  add-in: {0} applied", GetType().Name); }
	}

	/// <summary>The add-in's page in the Properties of the folder its FolderName names.</summary>
	public class FolderPage : OptionsPage { }

	/// <summary>The task pane's content: the host creates it by its ProgID.</summary>
	[Guid("6A1C7F00-5E2B-4C1D-9E3A-0B1D2C3E4F52"), ProgId("ExampleAddin.PaneControl"), ComVisible(true)]
	public class PaneControl : UserControl
	{
		public PaneControl() { Controls.Add(new Label { Text = "Hello from the example pane", Dock = DockStyle.Fill }); }
	}
}

namespace ExampleAddin
{
	/// <summary>The example's Excel automation add-in: a worksheet function, registered with the add-in's COM classes.</summary>
	[Guid("6A1C7F00-5E2B-4C1D-9E3A-0B1D2C3E4F53"), ProgId("ExampleAddin.Functions"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
	public class Functions : OBDELIXExcelAddinModule
	{
		public double Twice(double x) { return 2 * x; }

		[ComRegisterFunction]
		public static void Register(Type t) { OBDELIXExcelAddinRegister(t); }

		[ComUnregisterFunction]
		public static void Unregister(Type t) { OBDELIXExcelAddinUnregister(t); }
	}
}
