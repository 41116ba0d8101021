/*
 * Edits task-pane collections through the standard collection editor, with its form restyled.
 * EditValue hands the call to a new editor of the same collection type when the stored form field
 * holds a visible form, and otherwise uses the base editor. CreateCollectionForm takes the base
 * form, hides the help and cancel buttons, turns OK into a Close button shifted to the right,
 * retitles the form and relabels the member list, and makes the form a sizable tool window.
 */
#pragma warning restore 1591
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.Design{
	/// <summary>
	///  Summary description for OBDELIXTaskPaneCollectionEditor.
	/// </summary>
	[ComVisible(false)]	
	public class OBDELIXTaskPaneCollectionEditor : CollectionEditor{
		/// <summary>
		/// Kept so that EditValue can build a second editor for the same collection type.
		/// </summary>
		private Type collectionType = null;
		CollectionForm collectionForm = null;

        /// <summary>
        /// Constructor
        /// </summary>	
        public OBDELIXTaskPaneCollectionEditor(Type type) : base(type){
			this.collectionType = type;
		}
		/// <summary>
		/// Overrides System.Drawing.Design.UITypeEditor.EditValue
		/// </summary>	
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){
			if (collectionForm != null && collectionForm.Visible){
				OBDELIXTaskPaneCollectionEditor editor = new OBDELIXTaskPaneCollectionEditor(this.collectionType);
				return editor.EditValue(context, provider, value);
			}
			return base.EditValue(context, provider, value);
		}

        /// <summary>
        /// Overrides System.Windows.Forms.Design.CollectionEditor.CreateCollectionForm
        /// </summary>
		protected override CollectionEditor.CollectionForm CreateCollectionForm(){
            // The base form is cast to Form to reach its controls. The same object is returned, so
            // the base editor keeps working with it.
            CollectionForm form1 = base.CreateCollectionForm();
            Form form = (Form)form1;
            form.Text = "OBDELIXTaskPane Collection Editor";
            // Controls are matched by Name. A control whose name is not in this switch is left as
            // it is, and a name that is not present simply changes nothing.
            foreach (Control control in form.Controls){
                switch (control.Name){
                    case "helpButton":
                        control.Visible = false;
                        break;
                    case "cancelButton":
                        control.Visible = false;
                        break;
                    case "okButton":
                        control.Text = "Close";
                        control.Left += 130;
                        break;
                    case "membersLabel":
                        control.Text = "Panes";
                        break;
                }
            }
            // A sizable tool window can be resized by the user and has a smaller caption bar than
            // a standard window.
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            return form1;
        }
	}
}
