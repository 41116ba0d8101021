/*
 * A design-time drop-down editor for a string property. EditValue fills a sorted list box through
 * the ADXXFormsItemDesigner attached to the edited component and shows that list in the property
 * grid's drop-down. It returns the chosen entry when that entry differs from the current value.
 * Subclasses supply PropertyName, and the list is filled only when it matches the edited
 * property's name. A mouse-up on the list closes the drop-down.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace ObroVik.Extensions.Design
{
	public abstract class OBDELIXProgIdEditor: UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private ListBox listBox = null;
		private string newValue = string.Empty;

		/// <summary>
		/// Trims both strings, then compares them case-insensitively with the invariant culture, so
		/// " Name " and "name" match.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if( string.Compare(str1.Trim(), str2.Trim(), true, System.Globalization.CultureInfo.InvariantCulture) == 0 )
				return true;
			return false;
		} 
		public abstract string PropertyName();

		public string NewValue
		{
			get{ return newValue; }
			set{ newValue = value; }
		}

		public OBDELIXProgIdEditor()
		{
			this.listBox = new ListBox();
			this.listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
			this.listBox.BorderStyle = BorderStyle.None;
			this.listBox.Sorted = true;
			this.listBox.HorizontalScrollbar = true;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Reset on each call, so NewValue reflects only a pick made during the latest edit.
			this.newValue = string.Empty;
			try
			{
				this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if  (this.edSvc != null)
				{
					IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host != null)
					{
						IDesigner designer = host.GetDesigner((IComponent)context.Instance);
						if (designer is ADXXFormsItemDesigner)
						{
							this.listBox.Items.Clear();
							if (OBDELIXProgIdEditor.CompareOBDELIXStrings(context.PropertyDescriptor.Name, this.PropertyName()))
								(designer as ADXXFormsItemDesigner).ScanADXXForms(listBox);
							// DropDownControl blocks until the drop-down is closed (here by
							// listBox_MouseUp), so the selection is read only after the user has
							// picked.
							this.edSvc.DropDownControl(this.listBox);

							if (this.listBox.SelectedIndex > -1 && (string)value != (string)listBox.Items[this.listBox.SelectedIndex])
							{
								this.newValue = (string)listBox.Items[this.listBox.SelectedIndex];
								value = this.newValue;
							}
						}
					}
				}
			}
			catch(Exception e) 
			{
				// Any failure while querying services or filling the list is shown in a message
				// box, and the incoming value is returned unchanged.
				MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return value;
		}
		private void listBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.edSvc.CloseDropDown();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}
	}
}
