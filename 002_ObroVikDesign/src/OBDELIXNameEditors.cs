using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.Design
{
	/// <summary>
	/// A drop-down of names the root designer finds in the active project. The chosen name is
	/// kept in NewValue until the designer's ComponentChanging check has read and cleared it.
	/// </summary>
	[ComVisible(false)]
	public abstract class OBDELIXNameListEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private ListBox listBox = null;
		private string newValue = string.Empty;

		protected OBDELIXNameListEditor()
		{
			this.listBox = new ListBox();
			this.listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
			this.listBox.BorderStyle = BorderStyle.None;
			this.listBox.Sorted = true;
			this.listBox.HorizontalScrollbar = true;
		}

		public string NewValue
		{
			get { return newValue; }
			set { newValue = value; }
		}

		/// <summary>Fills the list through the root designer; false when it has none for the instance.</summary>
		protected abstract bool Scan(object rootDesigner, ITypeDescriptorContext context, ListBox listBox);

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			this.newValue = string.Empty;
			try
			{
				this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (this.edSvc != null && host != null)
				{
					this.listBox.Items.Clear();
					if (this.Scan(host.GetDesigner(host.RootComponent), context, this.listBox))
					{
						this.edSvc.DropDownControl(this.listBox);
						if (this.listBox.SelectedIndex > -1 && (string)value != (string)this.listBox.Items[this.listBox.SelectedIndex])
						{
							this.newValue = (string)this.listBox.Items[this.listBox.SelectedIndex];
							value = this.newValue;
						}
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return value;
		}

		private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			this.edSvc.CloseDropDown();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}
	}

	/// <summary>
	/// The ProgID and type-name properties of the add-in module's items: an additional module's
	/// ModuleProgID, a task pane's ControlProgID (the ProgID a custom task pane is created by) and
	/// a folder page's PageType (a property page's type name).
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXProgIdEditor : OBDELIXNameListEditor
	{
		protected override bool Scan(object rootDesigner, ITypeDescriptorContext context, ListBox listBox)
		{
			AddinModuleDesigner designer = rootDesigner as AddinModuleDesigner;
			if (designer == null)
				return false;
			if (context.Instance is ObroVik.MSO.OBDELIXAddinAdditionalModuleItem)
				designer.ScanAdditionalModules(listBox);
			else if (context.Instance is ObroVik.MSO.OBDELIXTaskPane)
				designer.ScanTaskPanes(listBox, true);
			else if (context.Instance is ObroVik.MSO.OBDELIXOlFolderPage)
				designer.ScanOlPropertyPages(listBox, false);
			else
				return false;
			return true;
		}
	}

	/// <summary>A function descriptor's FunctionName: the functions of the XLL module's classes.</summary>
	[ComVisible(false)]
	public class OBDELIXExcelFunctionDescriptorEditor : OBDELIXNameListEditor
	{
		protected override bool Scan(object rootDesigner, ITypeDescriptorContext context, ListBox listBox)
		{
			if (rootDesigner is XLLModuleDesigner)
				(rootDesigner as XLLModuleDesigner).ScanFunctions(listBox);
			else if (rootDesigner is XLLContainerDesigner)
				(rootDesigner as XLLContainerDesigner).ScanFunctions(listBox);
			else
				return false;
			return true;
		}
	}

	/// <summary>A parameter descriptor's ParameterName: the parameters of the function its owner names.</summary>
	[ComVisible(false)]
	public class OBDELIXExcelParameterDescriptorEditor : OBDELIXNameListEditor
	{
		protected override bool Scan(object rootDesigner, ITypeDescriptorContext context, ListBox listBox)
		{
			ObroVik.MSO.OBDELIXExcelParameterDescriptor parameter = context.Instance as ObroVik.MSO.OBDELIXExcelParameterDescriptor;
			if (parameter == null)
				return false;
			string functionName = parameter.Collection.Owner.FunctionName;
			if (rootDesigner is XLLModuleDesigner)
				(rootDesigner as XLLModuleDesigner).ScanParameters(listBox, functionName);
			else if (rootDesigner is XLLContainerDesigner)
				(rootDesigner as XLLContainerDesigner).ScanParameters(listBox, functionName);
			else
				return false;
			return true;
		}
	}
}
