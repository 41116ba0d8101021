using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Design
{
	/// <summary>The designers' "About" box: product, version and the licence status they pass.</summary>
	[ComVisible(false)]
	public class About : Form
	{
		private Label statusLabel = new Label();

		public About()
		{
			Label product = new Label();
			Button ok = new Button();
			this.Text = "About ObroVik .NET";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(300, 110);
			product.Text = "ObroVik .NET, version " + typeof(About).Assembly.GetName().Version;
			product.Bounds = new Rectangle(12, 12, 276, 20);
			this.statusLabel.Bounds = new Rectangle(12, 40, 276, 20);
			ok.Text = "OK"; ok.DialogResult = DialogResult.OK; ok.Bounds = new Rectangle(213, 76, 75, 23);
			this.AcceptButton = this.CancelButton = ok;
			this.Controls.AddRange(new Control[] { product, this.statusLabel, ok });
		}

		/// <summary>The licence status line.</summary>
		public string Status
		{
			get { return statusLabel.Text; }
			set { statusLabel.Text = value; }
		}
	}

	/// <summary>OK/Cancel dialog around one control, the frame of the small dialogs below.</summary>
	[ComVisible(false)]
	public class OBDELIXListDialog : Form
	{
		protected OBDELIXListDialog(string text, Control list)
		{
			Button ok = new Button(), cancel = new Button();
			this.Text = text;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(280, 266);
			list.Bounds = new Rectangle(8, 8, 264, 216);
			ok.Text = "OK"; ok.DialogResult = DialogResult.OK; ok.Bounds = new Rectangle(116, 234, 75, 23);
			cancel.Text = "Cancel"; cancel.DialogResult = DialogResult.Cancel; cancel.Bounds = new Rectangle(197, 234, 75, 23);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
			this.Controls.AddRange(new Control[] { list, ok, cancel });
		}
	}

	/// <summary>The "Add Events" dialog: one box per application-events component; checked means
	/// the module holds one.</summary>
	[ComVisible(false)]
	public class OBDELIXEventsForm : OBDELIXListDialog
	{
		private CheckedListBox chkBox;

		public OBDELIXEventsForm() : this(new CheckedListBox()) { }
		private OBDELIXEventsForm(CheckedListBox box) : base("Application Events", box)
		{
			this.chkBox = box;
			box.CheckOnClick = true;
		}

		public CheckedListBox ChkBox { get { return chkBox; } }
	}

	/// <summary>The "Add MS Forms control" dialog. The row order is the order MSFormsDesigner
	/// maps the selected index to its add-verbs; a double click picks the row.</summary>
	[ComVisible(false)]
	public class ADXMSFormsControlsForm : OBDELIXListDialog
	{
		private ListView controlsView;

		public ADXMSFormsControlsForm() : this(new ListView()) { }
		private ADXMSFormsControlsForm(ListView view) : base("MS Forms Controls", view)
		{
			this.controlsView = view;
			view.View = View.List;
			view.MultiSelect = false;
			view.HideSelection = false;
			foreach (string name in new string[] { "CommandButton", "CheckBox", "ComboBox", "Image", "Label", "ListBox", "OptionButton", "ScrollBar", "SpinButton", "TextBox", "ToggleButton" })
				view.Items.Add(name);
			view.DoubleClick += delegate { if (view.SelectedIndices.Count > 0) this.DialogResult = DialogResult.OK; };
		}

		public ListView ControlsView { get { return controlsView; } }
	}
}
