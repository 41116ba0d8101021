using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Extensibility;
using Microsoft.Win32;
using ObroVik.MSO;
using OfficeHost;
using Xunit;

namespace ObroVik.Tests
{
	/// <summary>The add-in runtime driven by the Office stand-in with the example add-ins.</summary>
	public class OfficeHostTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test reads only its own log. Tests
		/// assert on substrings, on the last line, or on the order of lines.
		/// </summary>
		private readonly StringWriter log = new StringWriter();
		/// <summary>
		/// The empty custom array passed by ref to every IDTExtensibility2 call.
		/// </summary>
		private Array custom = new object[0];

		/// <summary>
		/// Hands the module the factory before OnStartupComplete; the task pane test expects the
		/// pane to exist in the factory once Start returns.
		/// </summary>
		private Session Start(Application app)
		{
			Session s = new Session(app, log);
			s.Connect(ext_ConnectMode.ext_cm_Startup);
			((ICustomTaskPaneConsumer)s.Module).CTPFactoryAvailable(app.TaskPaneFactory);
			s.Addin.OnStartupComplete(ref custom);
			return s;
		}

		/// <summary>
		/// Finds the hello button by its tag and leaves the other criteria as Missing. Other tests
		/// compare its identity and click it.
		/// </summary>
		private CommandBarButton HelloButton(Session s) { return (CommandBarButton)s.Bars.FindControl(Type.Missing, Type.Missing, "Example.SayHello", Type.Missing); }

		public void Dispose()
		{
			// DeleteSubKeyTree with false does not throw when a test never wrote the key.
			foreach (string host in new[] { "Excel", "Outlook" })
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\" + host + @"\AddIns\ExampleAddin.AddinModule", false);
		}

		[Fact]
		public void LifeCycleRaisesTheModuleEventsOnceInOrder()
		{
			Session s = new Session(new Outlook("14.0"), log);
			s.Connect(ext_ConnectMode.ext_cm_Startup);
			Assert.Equal(OBDELIXOfficeHostApp.ohaOutlook, s.Module.HostType);
			// Connecting alone logs nothing.
			Assert.Equal("", log.ToString());
			s.Addin.OnAddInsUpdate(ref custom);
			s.Addin.OnStartupComplete(ref custom);
			s.Addin.OnStartupComplete(ref custom);
			s.Addin.OnBeginShutdown(ref custom);
			s.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			// Only lines starting with "Addin" are kept after their prefix is stripped. The second
			// OnStartupComplete must not add a line, and OnAddInsUpdate must not show up here
			// either.
			Assert.Equal(new[] { "AddinInitialize in ohaOutlook", "AddinStartupComplete", "AddinBeginShutdown", "AddinFinalize" },
				log.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("  add-in: ", "")).Where(l => l.StartsWith("Addin")));
			// After disconnection the module no longer holds the host application.
			Assert.Null(s.Module.HostApplication);
		}

		[Fact]
		public void CommandBarAndControlsAreCreatedInTheHostAndAClickReachesTheAddin()
		{
			Session s = Start(new Excel("14.0"));
			CommandBar bar = (CommandBar)s.App.CommandBars["Example Bar"];
			// Items.Items is a zero-based list, so the next line's [1] is "More".
			Assert.Equal(new[] { "Say Hello", "More" }, bar.Items.Items.Select(c => c.Caption));
			CommandBarPopup popup = (CommandBarPopup)bar.Items.Items[1];
			Assert.Equal("About", popup.Controls[1].Caption);
			// A click must come back to the add-in and appear in the log.
			Assert.Equal("", HelloButton(s).Execute());
			Assert.Contains("command-bar button 'Say Hello' clicked", log.ToString());
		}

		[Fact]
		public void GetCustomUIBuildsTheRibbonAndItsCallbacksReachTheComponents()
		{
			Session s = Start(new Excel("14.0"));
			XmlDocument doc = s.LoadRibbon("Microsoft.Excel.Workbook");
			XmlElement button = (XmlElement)doc.GetElementsByTagName("button")[0];
			Assert.Equal("helloButton", button.GetAttribute("id"));
			// The getLabel attribute names the callback; Session.Callback invokes it for a control
			// with the button's id.
			Assert.Equal("Hello", s.Callback(button.GetAttribute("getLabel"), new RibbonControl("helloButton", null, "")));
			Assert.Contains("getLabel_Callback -> label 'Example'", log.ToString());
			Assert.Contains("ribbon button 'helloButton' clicked", log.ToString());
		}

		[Fact]
		public void TaskPaneIsCreatedWithTheUserControlShownHiddenAndDocked()
		{
			Session s = Start(new Excel("14.0"));
			TaskPane pane = s.App.TaskPaneFactory.Panes.Single();
			Assert.IsType<ExampleAddin.PaneControl>(pane.ContentControl);
			Assert.Equal("Example Pane", pane.Title);
			// The module's Pane is indexed by the host window to reach the instance for that
			// window.
			OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance = s.Module.Pane[pane.Window];
			// Visibility and docking flow both ways. Setting them on the instance changes the host
			// pane. Setting the pane's DockPosition on the module reaches the existing pane too.
			instance.Visible = false;
			Assert.False(pane.Visible);
			instance.Visible = true;
			instance.DockPosition = ADXCTPDockPosition.ctpDockPositionLeft;
			Assert.True(pane.Visible);
			Assert.Equal(ADXCTPDockPosition.ctpDockPositionLeft, pane.DockPosition);
			s.Module.Pane.DockPosition = ADXCTPDockPosition.ctpDockPositionBottom;
			Assert.Equal(ADXCTPDockPosition.ctpDockPositionBottom, pane.DockPosition);
			// The host side hides the pane, as a user closing it would. The instance must follow,
			// and the change must be the last line logged.
			pane.Visible = false;
			Assert.False(instance.Visible);
			Assert.EndsWith("task pane visible state changed to False" + Environment.NewLine, log.ToString());
		}

		[Fact]
		public void HostEventsReachTheAppEventsComponents()
		{
			Session excel = Start(new Excel("14.0"));
			((Excel)excel.App).Workbooks.Open("Budget.xlsx");
			// Both sessions share one log, so each host's event line is checked in the same text.
			Session outlook = Start(new Outlook("14.0"));
			Outlook app = (Outlook)outlook.App;
			// Send returns true here: no handler cancelled the item.
			Assert.True(app.Send(new MailItem("Report")));
			Assert.Contains("Excel WorkbookOpen 'Budget.xlsx'", log.ToString());
			Assert.Contains("Outlook ItemSend 'Report'", log.ToString());
		}

		[Fact]
		public void AnExtendedExplorerEventOfOutlook2010ReachesTheAddinAndCanCancel()
		{
			Session s = Start(new Outlook("14.0"));
			// The handler's Cancel has to come back in args[0], the by-ref flag the explorer event
			// was raised with.
			s.Module.OutlookEvents.ExplorerBeforeItemCopy += (sender, e) => e.Cancel = true;
			object[] args = { false };
			Assert.Equal(1, ((Outlook)s.App).ActiveExplorer.Raise("BeforeItemCopy", args));
			Assert.True((bool)args[0]);
		}

		[Fact]
		public void ExplorerCommandBarGoesOnEveryExplorerOfItsFolders()
		{
			Session s = new Session(new Outlook("14.0"), log);
			// The bar is created on the module's container before Connect, so the runtime builds
			// it during connection.
			OBDELIXOlExplorerCommandBar bar = new OBDELIXOlExplorerCommandBar(s.Module.GetContainer());
			bar.CommandBarName = "Mail Tools";
			bar.Temporary = true;
			bar.UseForRibbon = true;
			s.Connect(ext_ConnectMode.ext_cm_Startup);
			s.Addin.OnStartupComplete(ref custom);
			Outlook app = (Outlook)s.App;
			Assert.NotNull(app.ActiveExplorer.CommandBars.Bars.SingleOrDefault(b => b.Name == "Mail Tools"));
			// An explorer opened after startup must also get the bar.
			Explorer second = app.Explorers.Add(app.Session.SentItems);
			Assert.NotNull(second.CommandBars.Bars.SingleOrDefault(b => b.Name == "Mail Tools"));
		}

		[Fact]
		public void InspectorBarIsBuiltForTheFolderAndItsClickReachesTheAddin()
		{
			Session s = Start(new Outlook("14.0"));
			Outlook app = (Outlook)s.App;
			Inspector inspector = app.Inspectors.Add(new MailItem("Draft"));
			// Opening an inspector is logged with the folder it was built for.
			Assert.Contains(@"NewInspector in folder 'Personal Folders\Inbox'", log.ToString());
			((CommandBarButton)inspector.CommandBars.FindControl(Type.Missing, Type.Missing, "Example.ReplyLater", Type.Missing)).Execute();
			Assert.Contains("inspector button 'Reply Later' clicked", log.ToString());
			// After the user unloads the add-in, a new inspector must not get the button.
			s.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			Assert.Null(app.Inspectors.Add(new MailItem("Next")).CommandBars.FindControl(Type.Missing, Type.Missing, "Example.ReplyLater", Type.Missing));
		}

		[Fact]
		public void OptionsAndInboxPropertiesGetTheAddinsPagesAndOkAppliesThem()
		{
			Session s = Start(new Outlook("14.0"));
			Outlook app = (Outlook)s.App;
			PropertyPages options = app.Options(), inbox = app.Session.Properties(app.Session.Inbox);
			Assert.Equal("Example", Assert.Single(options.Pages).Key);
			Assert.IsType<ExampleAddin.FolderPage>(Assert.Single(inbox.Pages).Value);
			// Sent Items gets no page; only the Inbox's properties carry the add-in's folder page.
			Assert.Empty(app.Session.Properties(app.Session.SentItems).Pages);
			options.Ok();
			inbox.Ok();
			Assert.Contains("OptionsPage applied", log.ToString());
			Assert.Contains("FolderPage applied", log.ToString());
		}

		[Fact]
		public void ShortcutManagerAddsItsGroupAndShortcutAndUnloadingRemovesThem()
		{
			Session s = Start(new Outlook("14.0"));
			Outlook app = (Outlook)s.App;
			// The shortcut's target must be the same Inbox folder object, not a copy.
			Assert.Same(app.Session.Inbox, app.Bar.Groups.Item("Example").Shortcuts.Item("Example Inbox").Target);
			s.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			// Unloading leaves only the group the host started with.
			Assert.Equal(new[] { "Outlook Shortcuts" }, app.Bar.Groups.List.Select(g => g.Name));
		}

		[Fact]
		public void AShortcutFindsItsFolderPastAnEarlierRootWhoseNameBeginsTheSame()
		{
			Outlook app = new Outlook("14.0");
			// Adds a root folder named "Personal" to the session's folders.
			new Folder("Personal", app.Session, 0);
			app.Session.Folders.List.Reverse(); // "Personal" is listed before "Personal Folders"
			Start(app);
			Assert.Same(app.Session.Inbox, app.Bar.Groups.Item("Example").Shortcuts.Item("Example Inbox").Target);
		}

		[Fact]
		public void ToolsForOfficePaneIsAddedToTheCollectionShownHiddenAndRemovedOnUnload()
		{
			Excel excel = new Excel("14.0");
			CustomTaskPaneCollection panes = new CustomTaskPaneCollection(excel);
			// No Session is used here, so the example module is given the log directly.
			ExampleAddin.AddinModule.Log = log;
			ToolsAddin module = Session.LoadTools(excel, panes);
			ToolsTaskPane pane = (ToolsTaskPane)Assert.Single(panes.Panes);
			Assert.IsType<ExampleAddin.PaneControl>(pane.Control);
			module.Pane[pane.Window].Visible = false;
			Assert.False(pane.Visible);
			pane.Visible = true;
			Assert.EndsWith("Tools-for-Office pane visible state changed to True" + Environment.NewLine, log.ToString());
			((IDTExtensibility2)module).OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			Assert.Empty(panes.Panes);
		}

		[Fact]
		public void AutomationAddinRegistersItsOpenEntryOnceAndUnregisters()
		{
			Session.InstallExcel(true);
			try
			{
				ExampleAddin.Functions.Register(typeof(ExampleAddin.Functions));
				// The second Register must not add a second value: the key ends with exactly one
				// named "OPEN".
				ExampleAddin.Functions.Register(typeof(ExampleAddin.Functions));
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Session.ExcelOptions))
					Assert.Equal(new[] { "OPEN" }, k.GetValueNames());
				ExampleAddin.Functions functions = new ExampleAddin.Functions();
				Excel excel = new Excel("14.0");
				((IDTExtensibility2)functions).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, null, ref custom);
				Assert.Same(excel, functions.HostApplication);
				ExampleAddin.Functions.Unregister(typeof(ExampleAddin.Functions));
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Session.ExcelOptions))
					Assert.Empty(k.GetValueNames());
			}
			finally { Session.InstallExcel(false); }
		}

		[Fact]
		public void FirstStartWritesTheHostsAddinKeyAndUninstallRemovesIt()
		{
			Session.InstallExcel(true);
			try
			{
				Session s = new Session(new Excel("14.0"), log);
				// With an AfterStartup connect, the host's add-in key must already hold these
				// values on return.
				s.Connect(ext_ConnectMode.ext_cm_AfterStartup);
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Session.ExcelKey))
				{
					Assert.Equal("Example Add-in", k.GetValue("FriendlyName"));
					Assert.Equal(3, k.GetValue("LoadBehavior"));
					Assert.Equal("FIRSTSTART", k.GetValue("OBDELIXStartMode"));
				}
				s.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
				// UninstallControls runs after disconnection and must delete the whole key.
				new ExampleAddin.AddinModule().UninstallControls();
				Assert.Null(Registry.CurrentUser.OpenSubKey(Session.ExcelKey));
			}
			finally { Session.InstallExcel(false); }
		}

		[Fact]
		public void RibbonXmlNestsGroupsAndButtonsAndLeavesOutAControlOfAnotherHost()
		{
			Session s = Start(new Outlook("14.0"));
			((Outlook)s.App).Inspectors.Add(new MailItem("Draft"));
			XmlDocument doc = s.LoadRibbon("Microsoft.Outlook.Mail.Compose");
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			// The prefix binds the customUI namespace the ribbon XML is written in, so XPath can
			// match its elements.
			ns.AddNamespace("c", "http://schemas.microsoft.com/office/2006/01/customui");
			Assert.NotNull(doc.SelectSingleNode("/c:customUI/c:ribbon/c:tabs/c:tab[@id='exampleTab']/c:group[@id='exampleGroup']/c:button[@id='helloButton']", ns));
			// sumButton must be left out of Outlook's compose ribbon.
			Assert.Null(doc.SelectSingleNode("//c:button[@id='sumButton']", ns));
			// The explorer ribbon must have no tab at all.
			Assert.Null(s.LoadRibbon("Microsoft.Outlook.Explorer").SelectSingleNode("//*[local-name()='tab']"));
		}

		[Fact]
		public void UnloadingTheAddinRemovesItsControlsButHostShutdownLeavesThemToTheHost()
		{
			Session closed = Start(new Excel("14.0"));
			// A user unload removes both the bar and the popup's About control.
			closed.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			Assert.DoesNotContain(closed.App.CommandBars.Bars, b => b.Name == "Example Bar");
			Assert.Null(closed.App.CommandBars.FindControl(Type.Missing, Type.Missing, "Example.About", Type.Missing));
			Session shutDown = Start(new Excel("14.0"));
			// A host shutdown leaves the bar for the host to keep.
			shutDown.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			Assert.Contains(shutDown.App.CommandBars.Bars, b => b.Name == "Example Bar");
		}

		[Fact]
		public void ASecondConnectFindsItsBarAlreadyThereAndUsesIt()
		{
			Excel excel = new Excel("14.0");
			Session first = new Session(excel, log);
			// Making every control and the bar non-temporary lets them survive the first session.
			foreach (OBDELIXCommandBarControl c in new OBDELIXCommandBarControl[] { first.Module.Button, first.Module.Popup, first.Module.PopupButton })
				c.Temporary = false;
			first.Module.CommandBar.Temporary = false;
			first.Connect(ext_ConnectMode.ext_cm_AfterStartup);
			first.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			// The restarted Excel is built from the first one and already shows the bar before the
			// second connect.
			Excel restarted = new Excel("14.0", excel);
			CommandBar bar = (CommandBar)restarted.CommandBars["Example Bar"];
			CommandBarButton saved = (CommandBarButton)bar.Items.Items[0];
			Session second = new Session(restarted, log);
			second.Connect(ext_ConnectMode.ext_cm_AfterStartup);
			// The second connect must reuse the bar and its two controls instead of adding more,
			// and must attach to the saved button object.
			Assert.Single(restarted.CommandBars.Bars, b => b.Name == "Example Bar");
			Assert.Equal(2, bar.Items.Count);
			Assert.Same(saved, HelloButton(second));
			saved.Execute();
			// The click is logged exactly once.
			Assert.Single(log.ToString().Split('\n'), l => l.Contains("'Say Hello' clicked"));
		}

		[Fact]
		public void NextPastTheLastConnectionPointFetchesWhatRemainsAndReturnsFalse()
		{
			Session s = Start(new Excel("14.0"));
			UCOMIEnumConnectionPoints points;
			((UCOMIConnectionPointContainer)s.Module).EnumConnectionPoints(out points);
			points.Reset();
			UCOMIConnectionPoint[] fetched = new UCOMIConnectionPoint[3];
			int count;
			// Asking for three points returns 1 (S_FALSE) with two fetched, so the module exposes
			// exactly two connection points.
			Assert.Equal(1, points.Next(3, fetched, out count));
			Assert.Equal(2, count);
			Assert.NotNull(fetched[1]);
			// Past the end, Next fetches nothing and still returns S_FALSE.
			Assert.Equal(1, points.Next(1, fetched, out count));
			Assert.Equal(0, count);
		}

		[Fact]
		public void AHostEventWithNoHandlerIsTakenQuietly()
		{
			Session s = Start(new Outlook("14.0"));
			string errors = "";
			// Any error the runtime reports is collected here and marked handled.
			s.Module.OnError += (sender, e) => { errors += e.OBDELIXError.Message; e.Handled = true; };
			// NewMail and an ItemSend have no handler in this test, yet neither call may report an
			// error.
			Assert.Equal(1, s.App.Raise("NewMail"));
			Assert.True(((Outlook)s.App).Send(new MailItem("Plain")));
			Assert.Equal("", errors);
		}
	}
}
