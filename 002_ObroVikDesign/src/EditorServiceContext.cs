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
	/// Lets a designer verb open the UI type editor of one property of its component, as the
	/// property grid would: the editor gets this object as its context and editor service, and
	/// the new value is set through the property descriptor so the change service sees it.
	/// </summary>
	[ComVisible(false)]
	internal class EditorServiceContext : IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
	{
		private ComponentDesigner designer;
		private PropertyDescriptor targetProperty;
		private IComponentChangeService changeService;

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop)
		{
			this.designer = designer;
			this.targetProperty = prop;
		}

		/// <summary>Edits objectToChange.propName with its editor and returns the edited value.</summary>
		public static object EditValue(ComponentDesigner designer, object objectToChange, string propName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(objectToChange)[propName];
			EditorServiceContext context = new EditorServiceContext(designer, prop);
			UITypeEditor editor = prop.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
			object value = prop.GetValue(objectToChange);
			object newValue = editor.EditValue(context, context, value);
			if (newValue != value)
				prop.SetValue(objectToChange, newValue);
			return newValue;
		}

		private IComponentChangeService ChangeService
		{
			get
			{
				if (changeService == null)
					changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
				return changeService;
			}
		}

		public IContainer Container { get { return designer.Component.Site != null ? designer.Component.Site.Container : null; } }
		public object Instance { get { return designer.Component; } }
		public PropertyDescriptor PropertyDescriptor { get { return targetProperty; } }

		public void OnComponentChanged()
		{
			if (ChangeService != null)
				ChangeService.OnComponentChanged(designer.Component, targetProperty, null, null);
		}

		public bool OnComponentChanging()
		{
			if (ChangeService != null)
			{
				try { ChangeService.OnComponentChanging(designer.Component, targetProperty); }
				catch (CheckoutException e) { if (e == CheckoutException.Canceled) return false; throw; }
			}
			return true;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return designer.Component.Site != null ? designer.Component.Site.GetService(serviceType) : null;
		}

		private Form dropDownForm;

		/// <summary>With no property grid to drop it from, the control is shown in a small modal
		/// window until the editor calls CloseDropDown.</summary>
		public void DropDownControl(Control control)
		{
			using (dropDownForm = new Form())
			{
				dropDownForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				dropDownForm.ShowInTaskbar = false;
				dropDownForm.StartPosition = FormStartPosition.CenterParent;
				dropDownForm.Text = targetProperty.DisplayName;
				dropDownForm.ClientSize = control.Size;
				control.Dock = DockStyle.Fill;
				dropDownForm.Controls.Add(control);
				ShowDialog(dropDownForm);
				dropDownForm.Controls.Remove(control);
			}
			dropDownForm = null;
		}

		public void CloseDropDown()
		{
			if (dropDownForm != null)
				dropDownForm.Close();
		}

		/// <summary>Shows the editor's form owned by the designer host's dialog owner window.</summary>
		public DialogResult ShowDialog(Form dialog)
		{
			IUIService uiService = (IUIService)this.GetService(typeof(IUIService));
			if (uiService != null)
				return uiService.ShowDialog(dialog);
			return dialog.ShowDialog(designer.Component as IWin32Window);
		}
	}
}
