/*
 * Defines three editors on the OBDELIXCustomTreeViewCollectionEditor base that differ only in the
 * item type put into the inherited types array and the form that CreateCollectionForm returns. The
 * main-menu and context-menu editors use OBDELIXCommandBarControl, and the ribbon editor uses
 * OBDELIXRibbonTab.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXMainMenuCollectionEditor : OBDELIXCustomTreeViewCollectionEditor
    {
        public OBDELIXMainMenuCollectionEditor(Type type)
            : base(type)
        {
            // A one-element array, so OBDELIXCommandBarControl is the only item type, the same one
            // the command-bar editor uses.
            this.types = new Type[1] { typeof(ObroVik.MSO.OBDELIXCommandBarControl) };
        }
        protected override OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm CreateCollectionForm()
        {
            // Each form is built with the editor itself as its argument.
            return new OBDELIXMainMenuEditorForm(this);
        }
    }
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXContextMenuCollectionEditor : OBDELIXCustomTreeViewCollectionEditor
    {
        public OBDELIXContextMenuCollectionEditor(Type type)
            : base(type)
        {
            this.types = new Type[1] { typeof(ObroVik.MSO.OBDELIXCommandBarControl) };
        }
        protected override OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm CreateCollectionForm()
        {
            return new OBDELIXContextMenuEditorForm(this);
        }
    }
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXRibbonCollectionEditor : OBDELIXCustomTreeViewCollectionEditor
    {
        public OBDELIXRibbonCollectionEditor(Type type)
            : base(type)
        {
            // Here the single item type is the ribbon tab rather than a command-bar control.
            this.types = new Type[1] { typeof(ObroVik.MSO.OBDELIXRibbonTab) };
        }
        protected override OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm CreateCollectionForm()
        {
            return new OBDELIXRibbonEditorForm(this);
        }
    }
}
