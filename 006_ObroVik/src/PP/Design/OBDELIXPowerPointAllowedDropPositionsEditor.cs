/*
 * Provides a drop-down editor that shows the four drop positions as a checked list and returns the
 * flags left checked. One CheckedListBox is built in the constructor and reused for every edit.
 * EditValue copies the current bits into its check states, opens it through the Windows Forms
 * editor service, and then rebuilds the value from the checks.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;


namespace ObroVik.PP.Design
{
	#region OBDELIXPowerPointAllowedDropPositionsEditor
	public class OBDELIXPowerPointAllowedDropPositionsEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private CheckedListBox listBox = null;

		public OBDELIXPowerPointAllowedDropPositionsEditor()
		{
			this.listBox = new CheckedListBox();
			this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBox.BeginUpdate();
			// The order of these items fixes the indices EditValue uses: 0 is Bottom, 1 is Left, 2
			// is Right and 3 is Top.
			this.listBox.Items.Add("Bottom");
			this.listBox.Items.Add("Left");
			this.listBox.Items.Add("Right");
			this.listBox.Items.Add("Top");
			this.listBox.EndUpdate();	
			this.listBox.Height = 290;
			this.listBox.Width = 170;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value)
		{
			 if ((context != null) && (context.Instance != null) && (provider != null))
			{
				try
				{
					this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (this.edSvc != null)
					{   
					    OBDELIXPowerPointAllowedDropPositions obdelixPowerPointAllowedDropPositions = (OBDELIXPowerPointAllowedDropPositions)value;
						// Each index maps to one bit: index 0 to 2, 1 to 8, 2 to 4 and 3 to 1. A
						// value holding bits 2 and 1 therefore checks Bottom and Top.
						this.listBox.SetItemCheckState(0, 
							((int)obdelixPowerPointAllowedDropPositions & 2) == 2 ? CheckState.Checked : CheckState.Unchecked);

						this.listBox.SetItemCheckState(1, 
							((int)obdelixPowerPointAllowedDropPositions & 8) == 8 ? CheckState.Checked : CheckState.Unchecked);

						this.listBox.SetItemCheckState(2, 
							((int)obdelixPowerPointAllowedDropPositions & 4) == 4 ? CheckState.Checked : CheckState.Unchecked);

						this.listBox.SetItemCheckState(3, 
							((int)obdelixPowerPointAllowedDropPositions & 1) == 1 ? CheckState.Checked : CheckState.Unchecked);
						// This call blocks until the drop-down closes, so the check states read
						// below are the final choice.
						this.edSvc.DropDownControl(this.listBox);
						// The result is rebuilt from zero, so unchecked items clear their flags
						// and any bits outside the four are dropped.
						obdelixPowerPointAllowedDropPositions = (OBDELIXPowerPointAllowedDropPositions)0;

						if (this.listBox.GetItemCheckState(0) == CheckState.Checked)
							obdelixPowerPointAllowedDropPositions |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointBottom;
						if (this.listBox.GetItemCheckState(1) == CheckState.Checked)
							obdelixPowerPointAllowedDropPositions |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointLeft;
						if (this.listBox.GetItemCheckState(2) == CheckState.Checked)
							obdelixPowerPointAllowedDropPositions |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointRight;
						if (this.listBox.GetItemCheckState(3) == CheckState.Checked)
							obdelixPowerPointAllowedDropPositions |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointTop;

						value = obdelixPowerPointAllowedDropPositions;
					}
				}
				catch (Exception Ex)
				{
					// Any error, including a value that cannot be cast to the flags type, is shown
					// in a message box. The unchanged value is then returned, because value is
					// only replaced on success.
					MessageBox.Show(Ex.Message, Ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return value;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}
	}
	#endregion
}
