/*
 * Supplies the designer's collection editor for bar groups, keeping the standard CollectionEditor
 * item handling and adjusting only its dialog. CreateCollectionForm lets the base class build the
 * form. It then retitles the form, hides the help and cancel buttons, renames OK to Close, labels
 * the member list Groups and gives the window a resizable tool-window frame.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using ObroVik.MSO;

namespace ObroVik.Design
{
	#region OBDELIXOlBarGroupCollectionEditor class

	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXOlBarGroupCollectionEditor : CollectionEditor
	{
		private CollectionEditor.CollectionForm collectionForm = null;
		private System.Type collectionType = null;

		public OBDELIXOlBarGroupCollectionEditor(System.Type type)
			: base(type)
		{
			// Kept so EditValue can construct another editor for the same collection type.
			collectionType = type;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{

			if (collectionForm != null && collectionForm.Visible)
			{
				OBDELIXOlBarGroupCollectionEditor ce = new OBDELIXOlBarGroupCollectionEditor(collectionType);
				return ce.EditValue(context, provider, value);
			}
			else
				return base.EditValue(context, provider, value);
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			System.Windows.Forms.Form f = form;
			f.Text = "OBDELIXOlBarGroup Collection Editor";
			// Only the form's direct children are enumerated. Controls whose Name matches no case
			// are left as the base class built them.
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
						// Moves the renamed button 130 pixels to the right of where the base
						// layout put it.
						c.Left = c.Left + 130;
						break;
					case "membersLabel":
						c.Text = "Groups";
						break;
				}
			}
			f.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			return form;
		}
	}
	#endregion

}
