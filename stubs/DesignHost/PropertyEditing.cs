// Property editing of the runtime's components on the add-in module, as the property
// grid does it: each property's drop-down editor, the user's choice in it, and what the
// property's converter shows afterwards.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObroVik.MSO;

namespace DesignHost
{
	public static partial class Jobs
	{
		public static void PropertyEditing(TextWriter output)
		{
			using (Document doc = Example.AddinModule())
			{
				var module = (OBDELIXAddinModule)doc.Root;
				module.Images = new ImageList();
				module.Images.Images.Add(new Bitmap(16, 16));
				module.Images.Images.Add(new Bitmap(16, 16));
				foreach (var (name, property, choice) in new[] {
					("AddinModule1", "LoadBehavior", new[] { "Connected", "LoadOnDemand" }),
					("AddinModule1", "SupportedApps", new[] { "Excel", "Outlook" }),
					("AddinModule1", "StartFromScratch", new[] { "ExcelWorkbook", "WordDocument" }),
					("commandBar1", "SupportedApps", new[] { "Word" }),
					("ribbonTab1", "Ribbons", new[] { "OutlookMailRead", "OutlookContact" }),
					("commandBarButton1", "ShortcutText", new[] { "Ctrl+Shift+K" }),
					("commandBarButton1", "OlExplorerItemTypes", new[] { "Mail", "Task" }),
					("commandBarButton1", "OlInspectorItemTypes", new[] { "Appointment" }),
					("taskPane1", "SupportedApps", new[] { "Excel", "PowerPoint" }),
					("taskPane1", "OutlookWindows", new[] { "Inspectors" }), ("taskPane1", "ControlProgID", new[] { "Example.Pane1" }) })
					output.WriteLine("edit " + Try(() => EditLine(doc, doc[name] ?? doc.Root, property, Grid.Check(choice))));
				// The GUID editor asks first; the user answers Yes.
				Dialogs.Answer = "Yes";
				output.WriteLine("edit " + Try(() => EditLine(doc, doc["commandBarButton1"], "ControlTag", null)));
				Dialogs.Answer = null;
				// No drop-down editor: the grid lists the converter's standard values.
				foreach (var (name, property, choice) in new[] { ("ribbonTab1", "Context", "Excel.TabSetChartTools"), ("commandBarButton1", "Image", "1"), ("ribbonButton1", "Image", "0") })
					output.WriteLine("choose " + Try(() =>
					{
						Grid grid = Grid.For(doc, doc[name], property);
						string before = grid.Text;
						grid.Choose(choice);
						return string.Format("{0}.{1}: {2} -> {3} (of {4} values)", name, property, before, grid.Text, grid.PropertyDescriptor.Converter.GetStandardValues(grid).Count);
					}));
				// The image index editor paints the chosen image in the grid's row.
				using (var bitmap = new Bitmap(16, 16))
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					Grid grid = Grid.For(doc, doc["ribbonButton1"], "Image");
					grid.Editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(grid, 0, graphics, new Rectangle(0, 0, 16, 16)));
					output.WriteLine("paint ribbonButton1.Image " + grid.Editor.GetType().Name + ": " + (grid.Editor.GetPaintValueSupported(grid) ? "painted" : "none"));
				}
				foreach (string line in doc.Log) if (!line.StartsWith("added") && !line.StartsWith("changed")) output.WriteLine("log " + line);
			}
			// The editors that fill their drop-down through the module's own designer, which the host answers for the root.
			using (Document doc = new Document("WordDocumentModule1", typeof(OBDELIXWordDocumentModule)))
				output.WriteLine("edit " + Try(() => EditLine(doc, doc.Root, "Document", Grid.Check(" < Create... >"))) + "; the host's designer of the module: " + doc.DesignerOf(doc.Root).GetType().Name);
			using (Document doc = new Document("XLLModule1", typeof(ADXXLLModule)))
			{
				var function = doc.Add<OBDELIXExcelFunctionDescriptor>("function1");
				doc.Add<OBDELIXExcelFunctionCategory>("category1").FunctionDescriptors.Add(function);
				function.ParameterDescriptors.Add(doc.Add<OBDELIXExcelParameterDescriptor>("parameter1"));
				foreach (var (component, property) in new (object, string)[] { (function, "FunctionName"), (function.ParameterDescriptors[0], "ParameterName") })
					output.WriteLine("edit " + Try(() => EditLine(doc, component, property, Grid.Check("Sum"))));
			}
		}

		static string Try(Func<string> run)
		{
			int seen = Dialogs.Seen.Count;
			string result;
			try { result = run(); }
			catch (Exception e) { e = e is System.Reflection.TargetInvocationException ? e.InnerException : e; result = e.GetType().Name + ": " + e.Message.Split('\n')[0]; }
			// When setting a value through the Windows Forms property grid throws, the grid shows
			// the error in a dialog. Here Try catches the exception instead and returns its type
			// and the first line of its message, unwrapping a TargetInvocationException first. It
			// then appends each dialog recorded since the run began.
			lock (Dialogs.Seen) for (int i = seen; i < Dialogs.Seen.Count; i++) result += "; dialog " + Dialogs.Seen[i];
			return result;
		}
	}
}
