// Steps of a session for Outlook's extras (the Outlook bar, the Options dialog, a folder's
// Properties, the inspector's command bar), and the "officetools" run: the Tools-for-Office
// runtime loading the example's Tools-for-Office add-in into Excel and driving its task pane.
using System;
using System.IO;
using System.Linq;
using Extensibility;
using ObroVik.MSO;

namespace OfficeHost
{
	public partial class Session
	{
		/// <summary>The user looks at the Outlook bar, opens Options and the Inbox's Properties (pressing OK in each), and clicks the inspector's button.</summary>
		void OutlookExtras()
		{
			Outlook app = (Outlook)App;
			Out.WriteLine("Outlook bar: {0}", OutlookBar(app));
			ShowPages("Options dialog", app.Options());
			ShowPages("Properties of 'Inbox'", app.Session.Properties(app.Session.Inbox));
			Out.WriteLine("Inspector '{0}' bars: {1}", app.ActiveInspector.Caption, Describe(app.ActiveInspector));
			CommandBarButton button = (CommandBarButton)app.ActiveInspector.CommandBars.FindControl(Type.Missing, Type.Missing, "Example.ReplyLater", Type.Missing);
			Out.WriteLine("Click on '{0}' -> default action '{1}'", button.Caption, button.Execute());
		}

		void ShowPages(string dialog, PropertyPages pages)
		{
			Out.WriteLine("{0} -> pages: {1}", dialog, String.Join(", ", pages.Pages.Select(p => "'" + p.Key + "' (" + p.Value.GetType().Name + ")")));
			foreach (string box in pages.Show()) Out.WriteLine("  message box: {0}", box);
			Out.WriteLine("  user presses OK");
			pages.Ok();
		}

		public static string OutlookBar(Outlook app)
		{
			return String.Join(", ", app.Bar.Groups.List.Select(g => g.Name + " [" + String.Join(", ", g.Shortcuts.List.Select(s => s.Name + " -> " + (s.Target is Folder ? ((Folder)s.Target).FolderPath : s.Target))) + "]"));
		}

		static string Describe(Inspector inspector) { return String.Join(", ", ((CommandBars)inspector.CommandBars).Bars.Select(Describe)); }

		/// <summary>The Tools-for-Office runtime loads the example's ToolsAddin into Excel, handing it its pane collection, which is its task-pane factory too.</summary>
		public static ToolsAddin LoadTools(Excel excel, CustomTaskPaneCollection panes)
		{
			ToolsAddin module = new ToolsAddin { CustomTaskPanes = panes };
			Array custom = new object[0];
			((IDTExtensibility2)module).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, new COMAddIn(module.GetProgID(), module.GetType().GUID.ToString("B")), ref custom);
			((ICustomTaskPaneConsumer)module).CTPFactoryAvailable(panes);
			((IDTExtensibility2)module).OnStartupComplete(ref custom);
			return module;
		}

		public static void OfficeTools(TextWriter output)
		{
			ExampleAddin.AddinModule.Log = output;
			Excel excel = new Excel("14.0");
			CustomTaskPaneCollection panes = new CustomTaskPaneCollection(excel);
			output.WriteLine("== {0} {1} loads the Tools-for-Office add-in OfficeHost.ToolsAddin (OnConnection, its pane collection as task-pane factory, OnStartupComplete)", excel.Name, excel.Version);
			ToolsAddin module = LoadTools(excel, panes);
			ToolsTaskPane pane = (ToolsTaskPane)panes.Panes.Single();
			OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance = module.Pane[pane.Window];
			output.WriteLine("Task pane '{0}' added to the add-in's collection with {1}, visible {2}", pane.Title, pane.Control.GetType().Name, pane.Visible);
			instance.Visible = false;
			output.WriteLine("Add-in hides it -> visible {0}", pane.Visible);
			instance.Visible = true;
			output.WriteLine("Add-in shows it -> visible {0}", pane.Visible);
			pane.Visible = false;
			output.WriteLine("User closes it -> add-in's instance visible {0}", instance.Visible);
			Array custom = new object[0];
			((IDTExtensibility2)module).OnBeginShutdown(ref custom);
			((IDTExtensibility2)module).OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			output.WriteLine("OnDisconnection (user unloads the add-in) -> panes in the collection: {0}; its control disposed: {1}", panes.Panes.Count, pane.Control.IsDisposed);
		}
	}
}
