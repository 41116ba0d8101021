using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelteLor;

namespace ObroVik.Design
{
	/// <summary>
	/// Creates a new document or template of the host named by ModuleType ("Word") through the
	/// host's automation object, marks it with the custom property PropertyName = PropertyValue
	/// by which the module finds it, and saves it as FullName. OK closes the dialog only when the
	/// file was written.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXCreateDocumentForm : Form
	{
		private TextBox fileBox = new TextBox();
		private RadioButton documentButton = new RadioButton(), templateButton = new RadioButton();
		private string moduleType = "Word", dialogText = string.Empty;

		public OBDELIXCreateDocumentForm()
		{
			Label fileLabel = new Label();
			Button browse = new Button(), ok = new Button(), cancel = new Button();
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(400, 110);
			fileLabel.Text = "File name:"; fileLabel.Bounds = new Rectangle(8, 12, 70, 20);
			this.fileBox.Bounds = new Rectangle(80, 10, 280, 20);
			browse.Text = "..."; browse.Bounds = new Rectangle(366, 9, 26, 22);
			browse.Click += new EventHandler(this.OnBrowse);
			this.documentButton.Bounds = new Rectangle(80, 40, 120, 20);
			this.documentButton.Checked = true;
			this.templateButton.Text = "Template"; this.templateButton.Bounds = new Rectangle(210, 40, 120, 20);
			this.documentButton.CheckedChanged += new EventHandler(this.OnSwitch);
			ok.Text = "OK"; ok.Bounds = new Rectangle(236, 78, 75, 23);
			ok.Click += new EventHandler(this.OnOK);
			cancel.Text = "Cancel"; cancel.DialogResult = DialogResult.Cancel; cancel.Bounds = new Rectangle(317, 78, 75, 23);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
			this.Controls.AddRange(new Control[] { fileLabel, this.fileBox, browse, this.documentButton, this.templateButton, ok, cancel });
		}

		/// <summary>The designer of the module the document is created for.</summary>
		public MSFormsDesigner Designer { get; set; }
		/// <summary>The host, the first part of its ProgID ("Word" for Word.Application).</summary>
		public string ModuleType { get { return moduleType; } set { moduleType = value; } }
		/// <summary>The caption of the document choice; the other choice is a template.</summary>
		public string SwitchText { get { return documentButton.Text; } set { documentButton.Text = value; } }
		/// <summary>The title of the save-file dialog.</summary>
		public string DialogText { get { return dialogText; } set { dialogText = value; } }
		public string FullName { get { return fileBox.Text; } set { fileBox.Text = value; } }
		public string PropertyName { get; set; }
		public string PropertyValue { get; set; }

		/// <summary>A template takes .dot, a document .doc.</summary>
		private void OnSwitch(object sender, EventArgs e)
		{
			if (this.FullName.Length > 0)
				this.FullName = Path.ChangeExtension(this.FullName, this.templateButton.Checked ? ".dot" : ".doc");
		}

		private void OnBrowse(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Title = this.dialogText;
				dlg.Filter = this.templateButton.Checked ? "Templates (*.dot)|*.dot" : "Documents (*.doc)|*.doc";
				dlg.FileName = this.FullName;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					this.FullName = dlg.FileName;
			}
		}

		private void OnOK(object sender, EventArgs e)
		{
			object app = null;
			try
			{
				Type appType = Type.GetTypeFromProgID(this.moduleType + ".Application", true);
				app = Activator.CreateInstance(appType);
				object documents = appType.InvokeMember("Documents", BindingFlags.GetProperty, null, app, null);
				object doc = documents.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, documents, null);
				if (!string.IsNullOrEmpty(this.PropertyName))
				{
					object props = doc.GetType().InvokeMember("CustomDocumentProperties", BindingFlags.GetProperty, null, doc, null);
					// 4 = msoPropertyTypeString.
					props.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, props, new object[] { this.PropertyName, false, 4, this.PropertyValue });
				}
				// 0 = wdFormatDocument, 1 = wdFormatTemplate.
				doc.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, doc, new object[] { this.FullName, this.templateButton.Checked ? 1 : 0 });
				doc.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, doc, null);
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				OBDELIXExceptionManager.ShowDialog("ObroVik .NET", "Unable to create " + this.FullName + ".", ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex,
					MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
			}
			finally
			{
				if (app != null)
				{
					try { app.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, app, null); } catch { }
					Globals.ReleaseComObject(app);
				}
			}
		}
	}
}
