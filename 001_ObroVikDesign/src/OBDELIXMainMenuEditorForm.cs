using System;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	/// <summary>
	/// Tree editor of a main menu's controls. A main menu is a command bar (the Outlook explorer
	/// and inspector main menus derive from their command bars), so the command bar editor
	/// serves; only the title names the main menu.
	/// </summary>
	[ComVisible(false)]
	internal class OBDELIXMainMenuEditorForm : OBDELIXCommandBarEditorForm
	{
		public OBDELIXMainMenuEditorForm(OBDELIXCustomTreeViewCollectionEditor editor) : base(editor) { }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.Text = this.Context.Instance.GetType().Name + " Controls Collection";
		}
	}
}
