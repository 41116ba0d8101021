using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Design
{
	/// <summary>What a column shows over a clicked cell to edit it.</summary>
	[ComVisible(false)]
	public enum OBDELIXListViewActivatedEmbeddedTypes
	{
		None,
		ComboBox
	}

	/// <summary>A details-view column whose cells may be edited through an embedded control.</summary>
	[ComVisible(false)]
	public class OBDELIXListViewColumn : ColumnHeader
	{
		private OBDELIXListViewActivatedEmbeddedTypes activatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
		private ContentAlignment textAlignment = ContentAlignment.MiddleLeft;

		public OBDELIXListViewColumn(string name) { this.Name = name; }

		public OBDELIXListViewActivatedEmbeddedTypes ActivatedEmbeddedType
		{
			get { return activatedEmbeddedType; }
			set { activatedEmbeddedType = value; }
		}

		/// <summary>Only the horizontal part counts: a details view has one line per row.</summary>
		public ContentAlignment TextAlignment
		{
			get { return textAlignment; }
			set
			{
				textAlignment = value;
				int v = (int)value;
				this.TextAlign = (v & 0x444) != 0 ? HorizontalAlignment.Right : (v & 0x222) != 0 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
			}
		}
	}

	/// <summary>A row with one sub-item for every column, so SubItems[i] stands for column i.</summary>
	[ComVisible(false)]
	public class OBDELIXListViewItem : ListViewItem
	{
		public OBDELIXListViewItem(string text, int columns) : base(text)
		{
			for (int i = 1; i < columns; i++)
				this.SubItems.Add(string.Empty);
		}
	}

	/// <summary>The list of the host configuration dialog: rows are added by text, cells of a
	/// ComboBox column are chosen from a drop-down shown over the clicked cell.</summary>
	[ComVisible(false)]
	public class OBDELIXListView : ListView
	{
		private ComboBox editor = new ComboBox();
		private OBDELIXListViewItem editedItem;
		private int editedColumn;

		public OBDELIXListView()
		{
			this.View = View.Details;
			this.FullRowSelect = true;
			this.GridLines = true;
			this.HideSelection = false;
			this.editor.DropDownStyle = ComboBoxStyle.DropDownList;
			this.editor.Visible = false;
			this.editor.SelectionChangeCommitted += new EventHandler(this.EndEdit);
			this.editor.Leave += new EventHandler(this.EndEdit);
			this.Controls.Add(this.editor);
		}

		/// <summary>The values the drop-down of a ComboBox column offers.</summary>
		public readonly System.Collections.ArrayList ComboItems = new System.Collections.ArrayList();

		public new OBDELIXItemCollection Items { get { return new OBDELIXItemCollection(this); } }

		public class OBDELIXItemCollection
		{
			private OBDELIXListView owner;
			internal OBDELIXItemCollection(OBDELIXListView owner) { this.owner = owner; }
			public int Count { get { return owner.BaseItems.Count; } }
			public OBDELIXListViewItem this[int index] { get { return (OBDELIXListViewItem)owner.BaseItems[index]; } }
			public OBDELIXListViewItem Add(string text)
			{
				OBDELIXListViewItem item = new OBDELIXListViewItem(text, Math.Max(owner.Columns.Count, 2));
				owner.BaseItems.Add(item);
				return item;
			}
		}

		private ListView.ListViewItemCollection BaseItems { get { return base.Items; } }

		/// <summary>Opens the drop-down over the clicked cell of a ComboBox column; a row whose
		/// host is not installed can't be edited.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ListViewHitTestInfo hit = this.HitTest(e.X, e.Y);
			if (hit.Item == null || hit.SubItem == null)
				return;
			int col = hit.Item.SubItems.IndexOf(hit.SubItem);
			OBDELIXListViewColumn column = col >= 0 && col < this.Columns.Count ? this.Columns[col] as OBDELIXListViewColumn : null;
			if (column == null || column.ActivatedEmbeddedType != OBDELIXListViewActivatedEmbeddedTypes.ComboBox || hit.SubItem.Text == "Not Installed")
				return;
			this.editedItem = hit.Item as OBDELIXListViewItem;
			this.editedColumn = col;
			this.editor.Items.Clear();
			this.editor.Items.AddRange(this.ComboItems.ToArray());
			if (!this.editor.Items.Contains(hit.SubItem.Text))
				this.editor.Items.Add(hit.SubItem.Text);
			this.editor.SelectedItem = hit.SubItem.Text;
			this.editor.Bounds = hit.SubItem.Bounds;
			this.editor.Visible = true;
			this.editor.Focus();
		}

		private void EndEdit(object sender, EventArgs e)
		{
			if (this.editedItem != null && this.editor.SelectedItem != null)
				this.editedItem.SubItems[this.editedColumn].Text = this.editor.SelectedItem.ToString();
			this.editedItem = null;
			this.editor.Visible = false;
		}
	}

	/// <summary>
	/// The "Host configuration" dialog: one row per Office host with the .NET runtime its
	/// .config file pins ("Default" for none). The designers fill and read HostList.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXHostConfigForm : OBDELIXListDialog
	{
		private OBDELIXListView hostList;

		public OBDELIXHostConfigForm() : this(new OBDELIXListView()) { }
		private OBDELIXHostConfigForm(OBDELIXListView list) : base("Host Configuration", list)
		{
			this.hostList = list;
			// "Default" leaves the host to pick its runtime; the others are the runtimes found
			// beside the one running here (v1.1.4322, v2.0.50727, v4.0.30319, ...).
			list.ComboItems.Add("Default");
			DirectoryInfo root = Directory.GetParent(RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			if (root != null && root.Exists)
				foreach (DirectoryInfo dir in root.GetDirectories("v*"))
					if (File.Exists(Path.Combine(dir.FullName, "mscorlib.dll")))
						list.ComboItems.Add(dir.Name);
		}

		public OBDELIXListView HostList { get { return hostList; } }
	}
}
