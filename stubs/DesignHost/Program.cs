// Stands in for Visual Studio's designer window: `DesignHost [11|12|13|14 ...] [--window [seconds]]`
// runs the design-time jobs on the example's documents and prints what each showed, then (with
// --window, or with no argument) opens the documents: the component tray of each module on a tab,
// its designer verbs on the tray's context menu, and a PropertyGrid over the selected component.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace DesignHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string[] jobs = args.TakeWhile(a => a != "--window").ToArray();
			if (jobs.Length > 0) Dialogs.Start();
			int failed = 0;
			foreach (string job in jobs)
				failed += Jobs.Run(job, Console.Out) ? 0 : 1;
			int i = Array.IndexOf(args, "--window");
			if (args.Length == 0 || i >= 0)
			{
				// In the window a person answers the dialogs.
				Dialogs.Stop();
				int seconds = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 0;
				Application.Run(Window(Example.All().ToList(), seconds));
			}
			return failed;
		}

		public static Form Window(List<Document> documents, int seconds)
		{
			var form = new Form { Text = "DesignHost - ObroVik designers", Width = 900, Height = 640, StartPosition = FormStartPosition.CenterScreen };
			var tabs = new TabControl { Dock = DockStyle.Fill };
			foreach (Document doc in documents)
			{
				var grid = new PropertyGrid { Dock = DockStyle.Fill };
				var tray = (Control)doc.Tray.GetView(ViewTechnology.Default);
				var split = new SplitContainer { Dock = DockStyle.Fill };
				form.Load += delegate { split.SplitterDistance = 260; };
				split.Panel1.Controls.Add(tray);
				split.Panel2.Controls.Add(grid);
				var selection = (ISelectionService)doc.Surface.GetService(typeof(ISelectionService));
				selection.SelectionChanged += delegate { grid.SelectedObject = selection.PrimarySelection; };
				var menu = new ContextMenuStrip();
				menu.Opening += delegate
				{
					menu.Items.Clear();
					var component = selection.PrimarySelection as IComponent;
					IDesigner designer = component != null ? doc.DesignerOf(component) : null;
					if (designer != null)
						foreach (DesignerVerb verb in designer.Verbs)
						{
							DesignerVerb v = verb;
							menu.Items.Add(v.Text, null, delegate { try { v.Invoke(); } catch (Exception e) { doc.Log.Add(v.Text + ": " + e.Message); } });
						}
				};
				tray.ContextMenuStrip = menu;
				var page = new TabPage(doc.Name);
				page.Controls.Add(split);
				tabs.TabPages.Add(page);
				selection.SetSelectedComponents(new[] { doc.Host.Container.Components.Count > 1 ? doc.Host.Container.Components[1] : doc.Root });
			}
			form.Controls.Add(tabs);
			if (seconds > 0)
			{
				var timer = new Timer { Interval = seconds * 1000 };
				timer.Tick += delegate { form.Close(); };
				timer.Start();
			}
			form.FormClosed += delegate { foreach (Document doc in documents) { foreach (string line in doc.Log) Console.WriteLine(doc.Name + ": " + line); doc.Dispose(); } };
			return form;
		}
	}
}
