/*
 * Supplies the designer's collection editor for command bar controls. It offers seven control
 * types for new items and reshapes the standard collection dialog. The base CollectionEditor calls
 * CreateNewItemTypes to fill its Add choices and CreateCollectionForm to build the dialog, which
 * is then retitled, trimmed and made resizable before it is returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using ObroVik.MSO;

namespace ObroVik.Design
{
	#region OBDELIXCommandBarControlCollectionEditor class
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXCommandBarControlCollectionEditor : CollectionEditor
	{
		private Type[] types = null;
	
		public OBDELIXCommandBarControlCollectionEditor(Type type)
			: base(type)
		{
			// The first entry, OBDELIXCommandBarButton, is what the plain Add button creates. The
			// rest are offered in the Add button's drop-down list.
			types = new Type[]{
                                  typeof(OBDELIXCommandBarButton),
                                  typeof(OBDELIXCommandBarComboBox),
                                  typeof(OBDELIXCommandBarEdit),
								  typeof(OBDELIXCommandBarPopup),
                                  typeof(OBDELIXCommandBarDropDownList),
                                  typeof(OBDELIXCommandBarControl),
                                  typeof(OBDELIXCommandBarAdvancedControl)};
		}

		protected override System.Type[] CreateNewItemTypes()
		{
			return types;
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			System.Windows.Forms.Form f = form;
			f.Text = "OBDELIXCommandBarControl Collection Editor";
			// Only the form's direct children are enumerated, and each is matched by its Name, so
			// a control the base form does not name this way is left untouched.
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
						// Shifts the renamed button right by 130 pixels; a button at Left 300 ends
						// at 430.
						c.Left = c.Left + 130;
						break;
					case "membersLabel":
						c.Text = "Controls";
						break;
				}
			}
			f.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			return form;
		}
	}
	#endregion

}
