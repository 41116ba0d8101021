// Stands in for Office starting an add-in built on the runtime: "excel" or "outlook" plays that
// host and drives the example add-in as Office does (OnConnection, the ribbon, the task-pane
// factory, OnAddInsUpdate, OnStartupComplete, a click, a host event, Outlook's extras,
// OnBeginShutdown, OnDisconnection); "officetools" loads the Tools-for-Office example into Excel;
// "register" writes and removes the add-in's keys; no argument runs all four.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Extensibility;
using Microsoft.Win32;
using ObroVik.MSO;

namespace OfficeHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string what = args.Length > 0 ? args[0] : "all";
			if (what == "all" || what == "excel") new Session(new Excel("14.0"), Console.Out).Run();
			if (what == "all" || what == "outlook") new Session(new Outlook("14.0"), Console.Out).Run();
			if (what == "all" || what == "officetools") Session.OfficeTools(Console.Out);
			if (what == "all" || what == "register") Session.Registration(Console.Out);
			return 0;
		}
	}

	/// <summary>One load of the example add-in into one host, step by step.</summary>
	public partial class Session
	{
		public readonly Application App;
		public readonly ExampleAddin.AddinModule Module = new ExampleAddin.AddinModule();
		public readonly RibbonUI Ribbon = new RibbonUI();
		public readonly TextWriter Out;
		private Array custom = new object[0];
		public IDTExtensibility2 Addin { get { return Module; } }
		public CommandBars Bars { get { return App is Outlook ? ((Outlook)App).ActiveExplorer.CommandBars : App.CommandBars; } }

		public Session(Application app, TextWriter output) { App = app; Out = output; ExampleAddin.AddinModule.Log = output; }

		public void Run()
		{
			Out.WriteLine("== {0} {1} loads {2}", App.Name, App.Version, Module.GetProgID());
			Connect(ext_ConnectMode.ext_cm_Startup);
			Out.WriteLine("OnConnection -> host {0}, ribbon {1}", Module.HostType, Module.IsRibbonPresent);
			string ribbonId = App is Excel ? "Microsoft.Excel.Workbook" : "Microsoft.Outlook.Mail.Compose";
			if (App is Excel) LoadRibbon(ribbonId);
			((ICustomTaskPaneConsumer)Module).CTPFactoryAvailable(App.TaskPaneFactory);
			Out.WriteLine("CTPFactoryAvailable");
			Addin.OnAddInsUpdate(ref custom);
			Out.WriteLine("OnAddInsUpdate");
			Addin.OnStartupComplete(ref custom);
			Out.WriteLine("OnStartupComplete -> host bars: {0}", String.Join(", ", Bars.Bars.Select(Describe)));
			if (App is Excel)
			{
				// Excel loads the automation add-in too and calls its worksheet function by name.
				ExampleAddin.Functions functions = new ExampleAddin.Functions();
				((IDTExtensibility2)functions).OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
				Out.WriteLine("Automation add-in {0}: =Twice(21) -> {1}", functions.GetType().FullName, functions.GetType().GetMethod("Twice").Invoke(functions, new object[] { 21.0 }));
				((IDTExtensibility2)functions).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			}
			if (App is Outlook)
			{
				// Composing a mail opens an inspector; Office asks for that ribbon then.
				MailItem mail = new MailItem("Quarterly report");
				((Outlook)App).Inspectors.Add(mail);
				Out.WriteLine("Inspector opened for '{0}'", mail);
				LoadRibbon(ribbonId);
				OutlookExtras();
			}
			CommandBarButton button = (CommandBarButton)Bars.FindControl(Type.Missing, Type.Missing, "Example.SayHello", Type.Missing);
			Out.WriteLine("Click on '{0}' -> default action '{1}'", button.Caption, button.Execute());
			foreach (TaskPane pane in App.TaskPaneFactory.Panes)
			{
				OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance = Module.Pane[pane.Window];
				Out.WriteLine("Task pane '{0}' created with {1}, visible {2}", pane.Title, pane.ContentControl.GetType().Name, pane.Visible);
				instance.Visible = false;
				Out.WriteLine("Add-in hides it -> visible {0}", pane.Visible);
				instance.Visible = true;
				Out.WriteLine("Add-in shows it -> visible {0}", pane.Visible);
				pane.Visible = false;
				Out.WriteLine("User closes it -> add-in's instance visible {0}", instance.Visible);
			}
			if (App is Excel) Out.WriteLine("Workbook '{0}' opened", ((Excel)App).Workbooks.Open("Budget.xlsx"));
			else
			{
				MailItem mail = (MailItem)((Outlook)App).ActiveInspector.CurrentItem;
				Out.WriteLine("Item sent -> {0}; inspectors open: {1}", ((Outlook)App).Send(mail), ((Outlook)App).Inspectors.Count);
			}
			Addin.OnBeginShutdown(ref custom);
			Out.WriteLine("OnBeginShutdown");
			Addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			Out.WriteLine("OnDisconnection (user unloads the add-in) -> host bars: {0}; control left: {1}", String.Join(", ", Bars.Bars.Select(Describe)),
				Bars.FindControl(Type.Missing, Type.Missing, "Example.SayHello", Type.Missing) != null);
			if (App is Outlook)
			{
				Out.WriteLine("  Outlook bar: {0}", OutlookBar((Outlook)App));
				Inspector next = ((Outlook)App).Inspectors.Add(new MailItem("Next"));
				Out.WriteLine("  a new inspector's bars: {0}", Describe(next));
			}
		}

		public void Connect(ext_ConnectMode mode)
		{
			Addin.OnConnection(App, mode, new COMAddIn(Module.GetProgID(), Module.GetType().GUID.ToString("B")), ref custom);
		}

		/// <summary>Office asks for the ribbon XML, calls onLoad, then each control's label callback; the user clicks the first button.</summary>
		public XmlDocument LoadRibbon(string ribbonId)
		{
			string xml = ((IRibbonExtensibility)Module).GetCustomUI(ribbonId);
			Out.WriteLine("GetCustomUI({0}):", ribbonId);
			Out.WriteLine(xml);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("c", doc.DocumentElement.NamespaceURI);
			Callback(doc.DocumentElement.GetAttribute("onLoad"), Ribbon);
			foreach (XmlElement e in doc.SelectNodes("//c:*[@getLabel]", ns))
				Out.WriteLine("  {0} -> label '{1}'", e.GetAttribute("getLabel"), Callback(e.GetAttribute("getLabel"), Control(e)));
			XmlElement button = (XmlElement)doc.SelectSingleNode("//c:button[@onAction]", ns);
			if (button != null)
			{
				Out.WriteLine("  user clicks '{0}': {1}", button.GetAttribute("id"), button.GetAttribute("onAction"));
				Callback(button.GetAttribute("onAction"), Control(button));
			}
			return doc;
		}

		private RibbonControl Control(XmlElement e)
		{
			object context = App is Outlook ? (object)((Outlook)App).ActiveInspector : App is Excel ? ((Excel)App).ActiveWindow : null;
			return new RibbonControl(e.GetAttribute("id"), context, e.GetAttribute("tag"));
		}

		/// <summary>A ribbon callback, called by name on the add-in as IDispatch does.</summary>
		public object Callback(string name, params object[] args)
		{
			return Module.GetType().GetMethod(name).Invoke(Module, args);
		}

		static string Describe(CommandBar bar)
		{
			return bar.BuiltIn ? bar.Name : bar.Name + " [" + String.Join(", ", bar.AllControls().Select(c => c.Caption + (c.Tag != "" ? "#" + c.Tag : ""))) + "]";
		}

		public const string ExcelKey = @"Software\Microsoft\Office\Excel\AddIns\ExampleAddin.AddinModule";
		public const string ExcelOptions = @"Software\Microsoft\Office\14.0\Excel\Options";

		/// <summary>What an installed Excel 2010 leaves in the registry: its ProgID, install root and options key.</summary>
		public static void InstallExcel(bool installed)
		{
			if (installed)
			{
				using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(@"Excel.Application\CLSID")) k.SetValue("", "{00024500-0000-0000-C000-000000000046}");
				using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\14.0\Excel\InstallRoot")) k.SetValue("Path", @"C:\Program Files\Microsoft Office\Office14\");
				Registry.CurrentUser.CreateSubKey(ExcelOptions).Close();
			}
			else
			{
				Registry.ClassesRoot.DeleteSubKeyTree("Excel.Application", false);
				Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office\14.0", false);
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\14.0", false);
			}
		}

		/// <summary>
		/// The add-in's keys: its COM classes registered by the runtime's loader support (which calls
		/// the automation add-in's registration method: Excel's OPEN value), its AddIns key written on
		/// its first start in a host, removed by UninstallControls (the setup runs it), then the
		/// classes unregistered.
		/// </summary>
		public static void Registration(TextWriter output)
		{
			output.WriteLine("== Registration (Excel 14.0 installed)");
			InstallExcel(true);
			// The runtime's COM registration of the add-in's classes asks Marshal.IsTypeVisibleFromCom,
			// which Mono lacks: it fails (2) as the code reports it; the registration methods are
			// then called as RegAsm calls them.
			string identity = typeof(ExampleAddin.AddinModule).Assembly.FullName;
			Registry.CurrentUser.CreateSubKey(@"Software\Classes").Close();
			output.WriteLine("OBDELIXLoaderSupport.RegistrationService_2(register, user) -> {0}", new OBDELIXLoaderSupport().RegistrationService_2(true, identity, false, false));
			ExampleAddin.Functions.Register(typeof(ExampleAddin.Functions));
			output.WriteLine("Functions' ComRegisterFunction:");
			PrintKey(output, ExcelOptions);
			Session s = new Session(new Excel("14.0"), output);
			s.Connect(ext_ConnectMode.ext_cm_AfterStartup);
			output.WriteLine("First start:");
			PrintKey(output, ExcelKey);
			s.Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref s.custom);
			new ExampleAddin.AddinModule().UninstallControls();
			output.WriteLine("UninstallControls:");
			PrintKey(output, ExcelKey);
			ExampleAddin.Functions.Unregister(typeof(ExampleAddin.Functions));
			output.WriteLine("Functions' ComUnregisterFunction:");
			PrintKey(output, ExcelOptions);
			InstallExcel(false);
		}

		static void PrintKey(TextWriter output, string path)
		{
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(path))
				output.WriteLine("  HKCU\\{0}: {1}", path, k == null ? "(none)" : String.Join(", ", k.GetValueNames().Select(n => n + "=" + k.GetValue(n))));
		}
	}
}
