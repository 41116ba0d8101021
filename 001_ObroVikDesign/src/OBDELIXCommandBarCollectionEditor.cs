/*
 * Defines a menu item that carries a Type, and a command-bar collection editor that limits its
 * item types to OBDELIXCommandBarControl and shows an OBDELIXCommandBarEditorForm.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;

namespace ObroVik.Design
{
    internal class OBDELIXTypeMenuItem : MenuItem
    {
        private Type itemType;

        /// <summary>
        /// The menu text is the type's short Name, so itemType must not be null.
        /// </summary>
        public OBDELIXTypeMenuItem(Type itemType, EventHandler handler)
            : base(itemType.Name, handler)
        {
            this.itemType = itemType;
        }

        public Type ItemType
        {
            get { return this.itemType; }
        }
    }
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXCommandBarCollectionEditor : OBDELIXCustomTreeViewCollectionEditor
    {
        public OBDELIXCommandBarCollectionEditor(Type type)
            : base(type)
        {
            // Assigns the inherited types array a single entry.
            this.types = new Type[1] { typeof(ObroVik.MSO.OBDELIXCommandBarControl)};
        }
        protected override OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm CreateCollectionForm()
        {
            return new OBDELIXCommandBarEditorForm(this);
        }
    }
}
