// The collection editors and the command-bar, context-menu, main-menu and ribbon editor
// forms, opened on a component's collection as Visual Studio opens them: the user adds two
// items and a wrong one (a control under a button, which holds none), and presses OK.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObroVik.MSO;

namespace DesignHost
{
	public static partial class Jobs
	{
		public static void CollectionEditors(TextWriter output)
		{
			using (Document doc = Example.AddinModule())
			{
				// The command bar's "Edit Controls" verb, and the grid's "..." on the menus' Controls.
				output.WriteLine("form " + TreeFormLine(doc, "commandBar1", "Button", () => Document.Verb(doc.DesignerOf(doc["commandBar1"]), "Edit Controls")));
				foreach (string menu in new[] { "contextMenu1", "mainMenu1" })
					output.WriteLine("form " + TreeFormLine(doc, menu, "Button", () => { Grid grid = Grid.For(doc, doc[menu], "Controls"); grid.User = doc.User; grid.Edit(doc.User); }));
				output.WriteLine("form " + TreeFormLine(doc, "ribbonTab1", "Group", () => Document.Verb(doc.DesignerOf(doc["ribbonTab1"]), "Edit Controls")));
				foreach (var (name, property) in new[] { ("AddinModule1", "TaskPanes"), ("AddinModule1", "FolderPages"), ("AddinModule1", "Modules"),
					("commandBarPopup1", "Controls"), ("ribbonComboBox1", "Items"), ("olBarShortcutManager1", "Groups") })
					output.WriteLine("collection " + Try(() => CollectionLine(doc, doc[name] ?? doc.Root, property)));
				var groups = ((OBDELIXOlBarShortcutManager)doc["olBarShortcutManager1"]).Groups;
				if (groups.Count > 0) output.WriteLine("collection " + Try(() => CollectionLine(doc, groups[0], "Shortcuts")));
			}
			using (Document doc = Example.SmartTagModule())
				output.WriteLine("collection " + Try(() => CollectionLine(doc, doc["smartTag1"], "Actions")));
		}

		/// <summary>Opens a tree editor form through open(); in it the user adds two items under the
		/// component's node, one more under the first new item, and presses OK.</summary>
		public static string TreeFormLine(Document doc, string name, string item, Action open)
		{
			IComponent component = doc[name];
			var controls = (IList)TypeDescriptor.GetProperties(component)["Controls"].GetValue(component);
			int before = controls.Count, log = doc.Log.Count;
			string form = null, tree = null;
			doc.User = f =>
			{
				form = f.GetType().Name + " \"" + f.Text + "\"";
				Grid.TreeCommand(f, item, 0);
				Grid.TreeCommand(f, item, 0);
				string refused = Grid.TreeCommand(f, item, 0, -1);
				if (refused != null) doc.Log.Add("error: \"" + item + "\" disabled under " + refused);
				tree = Grid.Tree(f);
				Grid.Click(f, "OK");
			};
			string result = Try(() => { open(); return ""; });
			doc.User = null;
			controls = (IList)TypeDescriptor.GetProperties(component)["Controls"].GetValue(component);
			return string.Format("{0}.Controls in {1}: tree {2}; {3} -> {4} controls: {5}{6}{7}", name, form, tree, before, controls.Count,
				string.Join(", ", controls.Cast<IComponent>().Select(c => c.Site?.Name)), result, string.Concat(doc.Log.Skip(log).Where(l => l.StartsWith("error")).Select(l => "; " + l)));
		}
	}
}
