// The example's Tools-for-Office add-in (004), as an add-in author writes it: a module built on
// OBDELIXAddin with one Tools-for-Office task pane holding the example add-in's UserControl; its
// handler prints what reaches it. It is kept in the host's assembly, so that the example add-in
// (ExampleAddin.dll) needs no 004, which a designer's registration domain could not load for it.
using System.ComponentModel;
using System.Runtime.InteropServices;
using ObroVik.MSO;
using ObroVik.MSO.OfficeTools;

namespace OfficeHost
{
	[Guid("6A1C7F00-5E2B-4C1D-9E3A-0B1D2C3E4F54"), ProgId("OfficeHost.ToolsAddin"), ComVisible(true)]
	public class ToolsAddin : OBDELIXAddin
	{
		private readonly IContainer components = new Container();
		public readonly ObroVik.MSO.OfficeTools.OBDELIXTaskPane Pane = new ObroVik.MSO.OfficeTools.OBDELIXTaskPane();

		public ToolsAddin()
		{
			Pane.ControlProgID = "ExampleAddin.PaneControl";
			Pane.Title = "Tools Pane";
			Pane.SupportedApps = OBDELIXOfficeHostApp.ohaExcel;
			TaskPanes.Add(Pane);
			Pane.VisibleStateChange += (sender, pane) => ExampleAddin.AddinModule.Log.WriteLine("  add-in: Tools-for-Office pane visible state changed to {0}", ((CustomTaskPane)pane).Visible);
			AddinName = "Example Tools Add-in";
			SupportedApps = OBDELIXOfficeHostApp.ohaExcel;
		}

		public override IContainer GetContainer() { return components; }
	}
}
