#region using directives
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
#endregion

namespace ObroVik.OL.Design{
	/// <summary>
	///  OBDELIXOlFormsCollectionEditor class is a UITypeEditor for OBDELIXOlFormsCollection items (OBDELIXOlForm).
	/// </summary>
	public class OBDELIXOlFormsCollectionEditor : CollectionEditor {
		/// <summary>
		/// Holds the dialog this editor has open. The check in EditValue opens a second editor when
		/// this one is visible.
		/// </summary>
		private CollectionForm collectionForm = null;
		private Type collectionType = null;
		// Set before the base constructor runs: Mono's CollectionEditor asks CreateNewItemTypes() from there.
		private Type[] types = new Type[]{typeof(OBDELIXOlFormsCollectionItem)};
		
		/// <summary>
		/// The collection type is kept so a nested edit can build a second editor for the same
		/// type.
		/// </summary>
		public OBDELIXOlFormsCollectionEditor(Type type) : base(type) {
			collectionType = type;
			// The editor creates only OBDELIXOlFormsCollectionItem. Adding a type here adds it to
			// the editor's Add drop-down.
			types = new Type[]{typeof(OBDELIXOlFormsCollectionItem)};
		}

		/// <summary>
		/// Returns the single item type, so the Add button creates no other kind of item.
		/// </summary>
		protected override Type[] CreateNewItemTypes() {
			return types;
		}

		/// <summary>
		/// One editor instance drives one collection dialog. A nested request while that dialog is
		/// shown goes to a fresh instance rather than reusing it.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value) {

			// The dialog is modal, so a second request can only come from inside it, such as
			// editing a nested collection.
			if(collectionForm != null && collectionForm.Visible) {
				// A modal dialog box is opened. Thus, we need another instance of the editor.
				OBDELIXOlFormsCollectionEditor newOBDELIXOlFormsCollectionEditor = 
					new OBDELIXOlFormsCollectionEditor(collectionType);
				return ((UITypeEditor)newOBDELIXOlFormsCollectionEditor).EditValue(context, provider, value);
			}
			else {
				// With no visible dialog, the standard collection editing flow runs.
				return base.EditValue(context, provider, value);
			}
		}

		/// <summary>
		/// Detaches all three handlers once the dialog is disposed, so a disposed form keeps no
		/// references to this editor.
		/// </summary>
		internal void FormDisposed(object sender, EventArgs args) {
			Form f = sender as Form;
			if(f != null) {
				f.Disposed -= new EventHandler(FormDisposed);
				f.Load -= new EventHandler(FormLoad);
				f.VisibleChanged -= new EventHandler(VisibleChanged);
			}
		}

		/// <summary>
		/// Settings are saved each time the dialog is hidden, not only on disposal. A dialog closed
		/// and reopened keeps what was saved.
		/// </summary>
		internal void VisibleChanged(object sender, EventArgs args) {
			Form f = sender as Form;
			if(f != null && !f.Visible)
				ObroVik.Extensions.Design.DesignStorage.SaveFormSetings(f);
		}
		/// <summary>
		/// Restores the stored dialog settings before the form is first shown.
		/// </summary>
		internal void FormLoad(object sender, EventArgs args) {
			Form f = sender as Form;
			if(f != null)
				ObroVik.Extensions.Design.DesignStorage.LoadFormSetings(f);
		}
		
		/// <summary>
		/// Adapts the standard collection dialog: it stores and restores its settings, names it
		/// after the collection type, and shows a single Close button.
		/// </summary>
		protected override CollectionForm CreateCollectionForm() {
			CollectionForm res = base.CreateCollectionForm();
			Form cf = res;
			// The handlers are hooked here because this is where the form is created. FormDisposed
			// removes them again.
			if(cf != null) {
				cf.Disposed += new EventHandler(FormDisposed);
				cf.Load += new EventHandler(FormLoad);
				cf.VisibleChanged += new EventHandler(VisibleChanged);
			}
			// The title comes from the collection type's name, for example
			// "OBDELIXOlFormsCollection Editor".
			Type t = typeof(OBDELIXOlFormsCollection);
			cf.Text = t.Name + " Editor";

			// The standard dialog's child controls are matched by their Name. Controls with other
			// names are left as they are.
			foreach(Control child in cf.Controls){
				switch(child.Name) {
					case "helpButton":
						child.Visible = false;
						break;
					// Cancel is hidden, so the edits made in the dialog are not offered for
					// rollback through a Cancel button.
					case "cancelButton":
						child.Visible = false;
						break;
					// The remaining button is relabelled Close and shifted right by 130 pixels.
					case "okButton":
						child.Text = "Close";
						child.Left = child.Left + 130;
						break;
					// The member list label reads "Pages".
					case "membersLabel":
						child.Text = "Pages";
						break;
				}
			}

			// A sizable tool window border lets the user resize the dialog. Its settings are saved
			// when it is hidden.
			cf.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			return res;
		}
	}
}
