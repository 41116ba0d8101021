using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using ObroVik.MSO;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    /// <summary>
    /// Collection editor whose Add button creates OBDELIXRibbonItem entries. It restyles the stock
    /// CollectionEditor form: Help and Cancel are hidden, OK reads "Close", and the members label
    /// reads "Controls".
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXRibbonItemCollectionEditor : CollectionEditor
    {
        // With a single item type, the base editor's Add button creates this type directly
        // instead of offering a type choice. Set here, not in the constructor: Mono's
        // CollectionEditor asks for the item types from its own constructor.
        private Type[] types = new Type[1] { typeof(OBDELIXRibbonItem)};
        public OBDELIXRibbonItemCollectionEditor(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Gets the data types that this collection editor can contain.
        /// </summary>
        /// <returns>An array of data types that this collection can contain.</returns>
        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }
        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm collectionForm = base.CreateCollectionForm();

            // Keys are the Name values of controls inside the base CollectionForm. Only indices 0,
            // 1, 2 and 12 are acted on below; the other entries match but leave their controls
            // unchanged.
            Hashtable futureResize = new Hashtable(500);
            futureResize.Add("helpButton", 0);
            futureResize.Add("cancelButton", 1);
            futureResize.Add("okButton", 2);
            futureResize.Add("groupBox1", 3);
            futureResize.Add("addDownButton", 4);
            futureResize.Add("removeButton", 5);
            futureResize.Add("addButton", 6);
            futureResize.Add("propertyBrowser", 7);
            futureResize.Add("propertiesLabel", 8);
            futureResize.Add("downButton", 9);
            futureResize.Add("upButton", 10);
            futureResize.Add("listbox", 11);
            futureResize.Add("membersLabel", 12);

            Form cForm = (Form)collectionForm;
            cForm.Text = "OBDELIXRibbonItem Collection Editor";

            foreach (Control ctrl in cForm.Controls)
            {
                // Hashtable's indexer throws on a null key, so unnamed controls must be skipped
                // before the lookup.
                if (ctrl.Name == null)
                    continue;
                object index = futureResize[ctrl.Name];
                // A name missing from the table yields null, and unboxing null to int would throw,
                // so such controls are passed over.
                if (index == null)
                    continue;
                switch ((int)index)
                {
                    // Help and Cancel are hidden, leaving OK, renamed "Close", as the button that
                    // ends the dialog.
                    case 0:
                        ctrl.Visible = false;
                        break;
                    case 1:
                        ctrl.Visible = false;
                        break;
                    case 2:
                        ctrl.Text = "Close";
                        // Moves the button 130 pixels right of where the base form placed it.
                        ctrl.Left = ctrl.Left + 130;
                        break;
                    case 12:
                        ctrl.Text = "Controls";
                        break;
                }
            }
            // A sizable tool window keeps the thin caption but lets the user resize the editor.
            cForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            return collectionForm;
        }
    }

    /// <summary>
    /// Quick Access Toolbar editor. Because there are two item types, Add can create either a
    /// button or a separator.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXRibbonQATControlCollectionEditor : CollectionEditor
    {
        private Type[] types = null;
        public OBDELIXRibbonQATControlCollectionEditor(Type type)
            : base(type)
        {
            this.types = new Type[2] {typeof(OBDELIXRibbonButton), typeof(OBDELIXRibbonSeparator) };
        }

        /// <summary>
        /// Gets the data types that this collection editor can contain.
        /// </summary>
        /// <returns>An array of data types that this collection can contain.</returns>
        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }
        /// <summary>
        /// Same restyling as OBDELIXRibbonItemCollectionEditor; the name table and cases are
        /// duplicated and must be changed in both places.
        /// </summary>
        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm collectionForm = base.CreateCollectionForm();

            Hashtable futureResize = new Hashtable(500);
            futureResize.Add("helpButton", 0);
            futureResize.Add("cancelButton", 1);
            futureResize.Add("okButton", 2);
            futureResize.Add("groupBox1", 3);
            futureResize.Add("addDownButton", 4);
            futureResize.Add("removeButton", 5);
            futureResize.Add("addButton", 6);
            futureResize.Add("propertyBrowser", 7);
            futureResize.Add("propertiesLabel", 8);
            futureResize.Add("downButton", 9);
            futureResize.Add("upButton", 10);
            futureResize.Add("listbox", 11);
            futureResize.Add("membersLabel", 12);
            
            Form cForm = (Form)collectionForm;
            cForm.Text = "OBDELIXRibbonQuickAccessToolbar Collection Editor";

            foreach (Control ctrl in cForm.Controls)
            {
                if (ctrl.Name == null)
                    continue;
                object index = futureResize[ctrl.Name];
                if (index == null)
                    continue;
                switch ((int)index)
                {
                    case 0:
                        ctrl.Visible = false;
                        break;
                    case 1:
                        ctrl.Visible = false;
                        break;
                    case 2:
                        ctrl.Text = "Close";
                        ctrl.Left = ctrl.Left + 130;
                        break;
                    case 12:
                        ctrl.Text = "Controls";
                        break;
                }
            }
            cForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            return collectionForm;
        }
    }
    
    /// <summary>
    /// Edit style None means the property grid shows no button for this property, so no editor is
    /// opened from the grid.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXRibbonContextEditor:System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }
    }
}
