using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ObroVik.MSO;

namespace ObroVik.Design
{
	#region OBDELIXLoadBehaviorEditor editor
	/// <summary>
	/// Custom UITypeEditor for the LoadBehavior collection editor
	/// </summary>
	/// 
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXLoadBehaviorEditor : UITypeEditor
	{
		/// <summary>
		/// The service is set on each edit. The list box is created once and reused on every
		/// drop-down, so its checks are reset from the value each time.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		private CheckedListBox listBox = null;
		/// <summary>
		/// Constructor
		/// </summary>
		public OBDELIXLoadBehaviorEditor()
			: base()
		{
			// Create checked list box control
			listBox = new CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
			// The item order is meaningful: EditValue addresses these entries by position 0–3.
			listBox.BeginUpdate();
			listBox.Items.Add("Connected");
			listBox.Items.Add("LoadAtStartup");
			listBox.Items.Add("LoadOnDemand");
			listBox.Items.Add("ConnectFirstTime");
			listBox.EndUpdate();
		}

		/// <summary>
		/// Occurring when the Custom editor is need to be activated.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			// Without a context instance or a provider, the value is returned unchanged.
			if (context != null && context.Instance != null && provider != null)
			{
				try
				{
					// Returns null outside a drop-down-capable host. In that case no editing
					// happens and the value is returned as is.
					edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (edSvc != null)
					{
						// Set the checked elements according to the value
						OBDELIXLoadBehavior lb = (OBDELIXLoadBehavior)value;
						// Bits 1, 2, 8 and 16 map to items 0–3. For example, a value of 3 checks
						// Connected and LoadAtStartup.
						listBox.SetItemCheckState(0, ((int)lb & 1) == 1 ? CheckState.Checked : CheckState.Unchecked); // Connected 
						listBox.SetItemCheckState(1, ((int)lb & 2) == 2 ? CheckState.Checked : CheckState.Unchecked); // LoadAtStartup
						listBox.SetItemCheckState(2, ((int)lb & 8) == 8 ? CheckState.Checked : CheckState.Unchecked); // LoadOnDemand
						listBox.SetItemCheckState(3, ((int)lb & 16) == 16 ? CheckState.Checked : CheckState.Unchecked); // ConnectFirstTime

						// Blocks until the drop-down closes, so the checks read below are the
						// user's final choice.
						edSvc.DropDownControl(listBox);

						// Generate the calculated value
						lb = OBDELIXLoadBehavior.lbDisconnected;
						if (listBox.GetItemCheckState(0) == CheckState.Checked) lb |= OBDELIXLoadBehavior.lbConnected;
						if (listBox.GetItemCheckState(1) == CheckState.Checked) lb |= OBDELIXLoadBehavior.lbLoadAtStartup;
						if (listBox.GetItemCheckState(2) == CheckState.Checked) lb |= OBDELIXLoadBehavior.lbLoadOnDemand;
						if (listBox.GetItemCheckState(3) == CheckState.Checked) lb |= OBDELIXLoadBehavior.lbConnectFirstTime;

						// calculated new value
						value = lb;
					}
				}
				catch (Exception ex)
				{
					// Any failure, such as a value that is not an OBDELIXLoadBehavior, is shown to the
					// user, and the original value is returned.
					MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return value;
		}

		/// <summary>
		/// Specifies the UITypeEditorEditStyle that may be used by the current value.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Offers the drop-down only when there is an instance to edit, which matches the check
			// in EditValue.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			else
				return base.GetEditStyle(context);
		}
	}
	#endregion
}
