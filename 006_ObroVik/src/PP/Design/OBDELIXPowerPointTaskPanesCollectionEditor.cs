/*
 * Customizes the designer's collection dialog for task pane items. New entries are limited to one
 * item type. The dialog built by the base editor is retitled, made a sizable tool window, and
 * loses its help and cancel buttons. Handlers attached to the dialog pass it to DesignStorage when
 * it loads and again each time it is hidden, and they detach themselves when it is disposed.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace ObroVik.PP.Design
{
	#region OBDELIXPowerPointTaskPanesCollectionEditor
	internal class OBDELIXPowerPointTaskPanesCollectionEditor : CollectionEditor
	{
		public OBDELIXPowerPointTaskPanesCollectionEditor(Type type) : base(type) 
		{
			// The type recorded here supplies the dialog title in CreateCollectionForm.
			this.collectionType = type;
			// Only OBDELIXPowerPointTaskPanesCollectionItem can be added through the editor.
			this.types = new Type[] {typeof(OBDELIXPowerPointTaskPanesCollectionItem)};
		}

		private CollectionEditor.CollectionForm collectionForm = null;
		private Type collectionType = null;
		// Set before the base constructor runs: Mono's CollectionEditor asks CreateNewItemTypes() from there.
		private Type[] types = new Type[] {typeof(OBDELIXPowerPointTaskPanesCollectionItem)};

		/// <summary>
		/// The base editor calls this to learn which item types it may create, and the array holds
		/// only the task pane item type.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return this.types;
		}

		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if (this.collectionForm != null && this.collectionForm.Visible)
			{
				OBDELIXPowerPointTaskPanesCollectionEditor ed = new OBDELIXPowerPointTaskPanesCollectionEditor(this.collectionType);
				return ed.EditValue(context, provider, value);
			}
			return base.EditValue(context, provider, value);
		}

		#region Position and size of dialogs
		internal void FormDisposed(object sender, EventArgs args)
		{
			Form form = sender as Form;
			if (form != null)
			{
				// Removes the three handlers attached in CreateCollectionForm, so the disposed
				// dialog keeps no delegates pointing back to this editor.
				form.Disposed -= new EventHandler(this.FormDisposed);
				form.Load -= new EventHandler(this.FormLoad);
				form.VisibleChanged -= new EventHandler(this.VisibleChanged);
			}
		}

		internal void FormLoad(object sender, EventArgs args)
		{
			Form form = sender as Form;
			if (form != null) 
				ObroVik.Extensions.Design.DesignStorage.LoadFormSetings(form);
		}

		internal void VisibleChanged(object sender, EventArgs args)
		{
			Form form = sender as Form;
			// Only the change to hidden triggers a save; showing the dialog also raises this event
			// but saves nothing.
			if (form != null)
				if (!form.Visible)
					ObroVik.Extensions.Design.DesignStorage.SaveFormSetings(form);
		}


        /// <summary>
        /// Maps control names of the base dialog to small ids for the switch below. It is built
        /// once on first use and shared by all editor instances.
        /// </summary>
        private static Hashtable ControlIndex;
		protected override CollectionForm CreateCollectionForm()
		{
            if (ControlIndex == null)
            {
                ControlIndex = new Hashtable(26);
                ControlIndex.Add("helpButton", 0);
                ControlIndex.Add("cancelButton", 1);
                ControlIndex.Add("okButton", 2);
                ControlIndex.Add("groupBox1", 3);
                ControlIndex.Add("addDownButton", 4);
                ControlIndex.Add("removeButton", 5);
                ControlIndex.Add("addButton", 6);
                ControlIndex.Add("propertyBrowser", 7);
                ControlIndex.Add("propertiesLabel", 8);
                ControlIndex.Add("downButton", 9);
                ControlIndex.Add("upButton", 10);
                ControlIndex.Add("listbox", 11);
                ControlIndex.Add("membersLabel", 12);
			}

			CollectionForm form = base.CreateCollectionForm();
			Form collForm = form as Form;
			if (collForm != null)
			{
				collForm.Disposed += new EventHandler(this.FormDisposed);
				collForm.Load += new EventHandler(this.FormLoad);
				collForm.VisibleChanged += new EventHandler(this.VisibleChanged);
			}
			// For a collection type named ItemsCollection, the title reads "ItemsCollection
			// Editor".
			form.Text = this.collectionType.Name + " Editor";
			// Only direct children of the dialog are visited. For a name missing from the table,
			// the Hashtable indexer returns null and the control is left unchanged. Ids 0 and 1
			// hide the help and cancel buttons, 2 renames OK to Close and moves it 130 pixels
			// right, 12 renames the members label, and the other ids change nothing.
			foreach (Control ctrl in form.Controls)
			{
				string name = ctrl.Name;
				object id;
				if (name != null && (id = ControlIndex[name]) != null)
				{
					switch ((int)id)
					{
						case 0:
							ctrl.Visible = false;
							break;
                        case 2:
                            ctrl.Text = "Close";
						    ctrl.Left += 130;
							break;
						case 12:
							ctrl.Text = "Pages";
							break;
                        case 1:
                            {
                                ctrl.Visible = false;
                                break;
                            }
						default:
							break;
					}
				}
			}

			form.FormBorderStyle = FormBorderStyle.SizableToolWindow;

			return form;
		}
		#endregion
	}
	#endregion
}
