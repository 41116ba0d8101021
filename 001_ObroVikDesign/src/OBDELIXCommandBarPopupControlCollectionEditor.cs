/*
 * Supplies the collection editor for the controls of a command bar popup. It offers five control
 * types and the same reshaped dialog as the top-level command bar editor. CreateCollectionForm
 * stores the form it builds in collectionForm, and EditValue checks that field. When the form is
 * already visible, the edit is handed to a new editor of the same collection type instead of
 * re-entering this one.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using ObroVik.MSO;

namespace ObroVik.Design
{
	#region OBDELIXCommandBarPopupControlCollectionEditor class

	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXCommandBarPopupControlCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// This list has no dropdown-list or advanced control types, unlike the top-level command
		/// bar editor.
		/// </summary>
		// Set here, not in the constructor: Mono's CollectionEditor asks for the item types from its own constructor.
		private Type[] types = new System.Type[]{
                                         typeof(OBDELIXCommandBarButton),
                                         typeof(OBDELIXCommandBarComboBox),
                                         typeof(OBDELIXCommandBarEdit),
									     typeof(OBDELIXCommandBarPopup),
                                         typeof(OBDELIXCommandBarControl)};
		/// <summary>
		/// Assigned only by CreateCollectionForm and null until the first dialog is built.
		/// EditValue reads it to detect that this editor's dialog is on screen.
		/// </summary>
		private CollectionEditor.CollectionForm collectionForm = null;
		private System.Type collectionType = null;
		public OBDELIXCommandBarPopupControlCollectionEditor(System.Type type)
			: base(type)
		{
			// Kept so EditValue can construct a second editor for exactly the same collection
			// type.
			collectionType = type;
		}

		protected override System.Type[] CreateNewItemTypes()
		{
			return types;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (collectionForm != null && collectionForm.Visible)
			{
				// A new editor has no form yet, so its base EditValue builds and shows a separate
				// dialog rather than reusing the one already open.
				OBDELIXCommandBarPopupControlCollectionEditor ce = new OBDELIXCommandBarPopupControlCollectionEditor(collectionType);
				return ce.EditValue(context, provider, value);
			}
			else
				return base.EditValue(context, provider, value);
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			collectionForm = base.CreateCollectionForm();
			System.Windows.Forms.Form f = collectionForm;
			f.Text = "OBDELIXCommandBarControl Collection Editor";
			// Only direct children of the form are visited and matched by name. The Close button
			// is shifted 130 pixels right, so a Left of 300 becomes 430.
			foreach (System.Windows.Forms.Control c in f.Controls)
			{
				switch (c.Name)
				{
					case "helpButton":
						c.Visible = false;
						break;
					case "cancelButton":
						c.Visible = false;
						break;
					case "okButton":
						c.Text = "Close";
						c.Left = c.Left + 130;
						break;
					case "membersLabel":
						c.Text = "Controls";
						break;
				}
			}
			// SizableToolWindow lets the user resize the dialog while giving it a tool-window
			// frame.
			f.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			return collectionForm;
		}
	}

	#endregion

}
