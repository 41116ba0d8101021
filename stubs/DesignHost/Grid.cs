// Stands in for the row of Visual Studio's property grid that edits one property of a sited
// component: the context and the drop-down/dialog service it hands the property's editor, and
// the user's clicks in the drop-down or the dialog the editor shows.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DesignHost
{
	public class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		readonly Document document;
		public object Instance { get; }
		public PropertyDescriptor PropertyDescriptor { get; }
		/// <summary>What the user does in the editor's drop-down control or dialog.</summary>
		public Action<Control> User;
		public string Shown;

		public Grid(Document document, object component, string property)
		{
			this.document = document;
			Instance = component;
			PropertyDescriptor = TypeDescriptor.GetProperties(component)[property] ?? throw new ArgumentException("no property " + property);
		}

		public IContainer Container { get { return document?.Host.Container; } }
		public object GetService(Type t)
		{
			if (t == typeof(IWindowsFormsEditorService)) return this;
			return document?.Surface.GetService(t);
		}
		public void OnComponentChanged() { ((IComponentChangeService)GetService(typeof(IComponentChangeService)))?.OnComponentChanged(Instance, PropertyDescriptor, null, null); }
		public bool OnComponentChanging() { ((IComponentChangeService)GetService(typeof(IComponentChangeService)))?.OnComponentChanging(Instance, PropertyDescriptor); return true; }
		public void CloseDropDown() { }
		public void DropDownControl(Control control) { Shown = control.GetType().Name; User?.Invoke(control); }

		/// <summary>The dialog opens (not modally, so nothing waits on a click) and the user acts in it.</summary>
		public DialogResult ShowDialog(Form dialog)
		{
			Shown = dialog.Text;
			return Drive(dialog, User);
		}

		public static DialogResult Drive(Form dialog, Action<Control> user)
		{
			dialog.Show();
			Application.DoEvents();
			try { user?.Invoke(dialog); }
			finally { dialog.Hide(); }
			return dialog.DialogResult;
		}

		public UITypeEditor Editor { get { return (UITypeEditor)PropertyDescriptor.GetEditor(typeof(UITypeEditor)); } }
		public string Text { get { return PropertyDescriptor.Converter.ConvertToString(this, PropertyDescriptor.GetValue(Instance)); } }

		/// <summary>Opens the property's editor as the grid's "..." or arrow button does and sets what it returns.</summary>
		public object Edit(Action<Control> user)
		{
			User = user;
			object value = Editor.EditValue(this, this, PropertyDescriptor.GetValue(Instance));
			if (!PropertyDescriptor.IsReadOnly) PropertyDescriptor.SetValue(Instance, value);
			return value;
		}

		/// <summary>Picks one of the converter's standard values from the grid's drop-down list, as for a property with no editor.</summary>
		public object Choose(string text)
		{
			object value = PropertyDescriptor.Converter.GetStandardValues(this).Cast<object>().First(v => PropertyDescriptor.Converter.ConvertToString(this, v) == text);
			PropertyDescriptor.SetValue(Instance, value);
			return value;
		}

		public static Grid For(Document document, object component, string property) { return new Grid(document, component, property); }

		// The user's clicks: the items checked in a checked list, or the one picked in a list.
		public static Action<Control> Check(params string[] items)
		{
			return control =>
			{
				var box = Find<ListBox>(control);
				if (box is CheckedListBox checks)
					for (int i = 0; i < box.Items.Count; i++) checks.SetItemChecked(i, items.Contains(box.Items[i].ToString()));
				else box.SelectedIndex = box.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(items[0]);
			};
		}
		public static void Click(Control form, string text)
		{
			Button button = All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
			button.PerformClick();
			Application.DoEvents();
		}
		/// <summary>In a tree editor form: the node at the path of child indexes picked, then the context menu's command.</summary>
		/// A disabled command can't be clicked: the node's text is returned then.
		public static string TreeCommand(Control form, string command, params int[] path)
		{
			var tree = Find<TreeView>(form);
			TreeNode node = tree.Nodes[path[0]];
			foreach (int i in path.Skip(1)) node = node.Nodes[i < 0 ? node.Nodes.Count + i : i];
			tree.SelectedNode = node;
			Application.DoEvents();
			MenuItem item = tree.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == command);
			if (!item.Enabled) return node.Text;
			item.PerformClick();
			Application.DoEvents();
			return null;
		}
		public static string Tree(Control form)
		{
			return Nodes(Find<TreeView>(form).Nodes);
		}
		static string Nodes(TreeNodeCollection nodes)
		{
			return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "[" + Nodes(n.Nodes) + "]" : "")));
		}

		public static T Find<T>(Control control) where T : Control { return All(control).OfType<T>().First(); }
		public static System.Collections.Generic.IEnumerable<Control> All(Control control)
		{
			yield return control;
			foreach (Control child in control.Controls)
				foreach (Control c in All(child)) yield return c;
		}
	}
}
