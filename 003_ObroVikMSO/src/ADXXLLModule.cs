using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	/// <summary>
	/// The Excel automation (XLL) add-in module. Its public static methods, and those of its
	/// additional modules (XLLContainer classes), are the worksheet functions; the function
	/// categories, function descriptors and parameter descriptors on it describe them. Excel loads
	/// it through the loader "adxloader.&lt;assembly&gt;.dll" that registration lists in Excel's
	/// OPEN options.
	/// </summary>
	[ToolboxItem(false), ComVisible(true)]
	[Designer("ObroVik.Design.XLLModuleDesigner, ObroVik.Design", typeof(IRootDesigner))]
	public class ADXXLLModule : Component
	{
		private bool loadAtStartup = true;
		private OBDELIXError_EventHandler onError = null;

		[Category("XLL Add-in"), Description("Occurs when the add-in code generates an exception.")]
		public event OBDELIXError_EventHandler OnError { add { onError += value; } remove { onError -= value; } }

		[DefaultValue(true), Category("XLL Add-in"), Description("True if Excel loads the add-in at startup.")]
		public bool LoadAtStartup { get { return loadAtStartup; } set { loadAtStartup = value; } }

		/// <summary>
		/// Reports an error of the add-in's own code; OnError handlers can set Handled to stop the
		/// dialog.
		/// </summary>
		public void ShowErrorDialog(object sender, Exception e)
		{
			DoError(sender, OBDELIXExternalException.Wrap(e));
		}

		internal void DoError(object sender, Exception e)
		{
			OBDELIXErrorEventArgs err = new OBDELIXErrorEventArgs(e);
			if (onError != null)
				onError(err);
			if (err.Handled)
				return;
			string message = (e is OBDELIXExternalException)
				? string.Format("An error occured in the code of the {0} add-in. See 'Details' section to get more detailed information about the error.", this.GetType().Name)
				: "An error occured in the code of ObroVik .NET (XLL Add-in) library. See 'Details' section to get more detailed information about the error.";
			OBDELIXExceptionManager.ShowDialog(String.Format("{0} error: the add-in has fired an exception. ", sender.GetType().FullName),
				message, e, MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// Takes the add-in off Excel's startup list: removes, for every installed Excel version, the
		/// OPEN options of the current user that load this add-in's loader. Registration tools call it
		/// (non-public, on the direct base type) before they remove their own entries.
		/// </summary>
		internal void UninstallXLL()
		{
			string loader = "adxloader." + Path.GetFileNameWithoutExtension(GetType().Assembly.Location) + ".dll";
			foreach (int version in Globals.GetInstalledExcelVersions())
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", version), true))
				{
					if (key.CurrentKey == null)
						continue;
					foreach (string name in key.CurrentKey.GetValueNames())
						if (Globals.IndexOfOBDELIXString(name, "OPEN") == 0 &&
							Globals.IndexOfOBDELIXString(Convert.ToString(key.CurrentKey.GetValue(name)), loader) >= 0)
							key.CurrentKey.DeleteValue(name, false);
				}
			}
		}
	}

	/// <summary>
	/// An additional XLL module (an XLLContainer class) whose public static methods are further
	/// worksheet functions of the add-in.
	/// </summary>
	[ToolboxItem(false), ComVisible(false)]
	[Designer("ObroVik.Design.XLLContainerDesigner, ObroVik.Design", typeof(IRootDesigner))]
	public class ADXXLLAdditionalModule : Component
	{
	}

	/// <summary>
	/// A function category of the Excel function wizard, holding the descriptors of its functions.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false)]
	[Designer("ObroVik.Design.OBDELIXExcelFunctionCategoryDesigner, ObroVik.Design")]
	public class OBDELIXExcelFunctionCategory : Component
	{
		private string categoryName = String.Empty;
		private OBDELIXExcelFunctionDescriptorCollection functionDescriptors;

		public OBDELIXExcelFunctionCategory(IContainer container) : this() { container.Add(this); }
		public OBDELIXExcelFunctionCategory() { functionDescriptors = new OBDELIXExcelFunctionDescriptorCollection(this); }

		[DefaultValue(""), Description("The name of the category in the Excel function wizard.")]
		public string CategoryName { get { return categoryName; } set { categoryName = (value == null) ? String.Empty : value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The functions of the category.")]
		[TypeConverter("ObroVik.Design.OBDELIXExcelFunctionCollectionConverter, ObroVik.Design")]
		public OBDELIXExcelFunctionDescriptorCollection FunctionDescriptors { get { return functionDescriptors; } }
	}

	/// <summary>
	/// Describes one worksheet function, named after the public static method that implements it.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false), ComVisible(false)]
	[Designer("ObroVik.Design.OBDELIXExcelFunctionDesigner, ObroVik.Design")]
	public class OBDELIXExcelFunctionDescriptor : Component
	{
		private string functionName = String.Empty;
		private string description = String.Empty;
		private OBDELIXExcelParameterDescriptorCollection parameterDescriptors;
		internal OBDELIXExcelFunctionDescriptorCollection collection = null;

		public OBDELIXExcelFunctionDescriptor(IContainer container) : this() { container.Add(this); }
		public OBDELIXExcelFunctionDescriptor() { parameterDescriptors = new OBDELIXExcelParameterDescriptorCollection(this); }

		[DefaultValue(""), Description("The name of the method that implements the function.")]
		[Editor("ObroVik.Design.OBDELIXExcelFunctionDescriptorEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string FunctionName { get { return functionName; } set { functionName = (value == null) ? String.Empty : value; } }

		[DefaultValue(""), Localizable(true), Description("The description shown in the Excel function wizard.")]
		public string Description { get { return description; } set { description = (value == null) ? String.Empty : value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The parameters of the function.")]
		[TypeConverter("ObroVik.Design.OBDELIXExcelParameterCollectionConverter, ObroVik.Design")]
		public OBDELIXExcelParameterDescriptorCollection ParameterDescriptors { get { return parameterDescriptors; } }

		[Browsable(false)]
		public OBDELIXExcelFunctionDescriptorCollection Collection { get { return collection; } }
	}

	/// <summary>
	/// Describes one parameter of a worksheet function.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false), ComVisible(false)]
	[Designer("ObroVik.Design.OBDELIXExcelParameterDesigner, ObroVik.Design")]
	public class OBDELIXExcelParameterDescriptor : Component
	{
		private string parameterName = String.Empty;
		private string description = String.Empty;
		internal OBDELIXExcelParameterDescriptorCollection collection = null;

		public OBDELIXExcelParameterDescriptor(IContainer container) { container.Add(this); }
		public OBDELIXExcelParameterDescriptor() { }

		[DefaultValue(""), Description("The name of the method parameter.")]
		[Editor("ObroVik.Design.OBDELIXExcelParameterDescriptorEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string ParameterName { get { return parameterName; } set { parameterName = (value == null) ? String.Empty : value; } }

		[DefaultValue(""), Localizable(true), Description("The description shown in the Excel function wizard.")]
		public string Description { get { return description; } set { description = (value == null) ? String.Empty : value; } }

		[Browsable(false)]
		public OBDELIXExcelParameterDescriptorCollection Collection { get { return collection; } }
	}

	/// <summary>
	/// The function descriptors of a category; a descriptor added here gets it as Collection.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXExcelFunctionDescriptorCollection : CollectionBase
	{
		private OBDELIXExcelFunctionCategory owner;
		internal OBDELIXExcelFunctionDescriptorCollection(OBDELIXExcelFunctionCategory owner) { this.owner = owner; }
		public OBDELIXExcelFunctionCategory Owner { get { return owner; } }
		public OBDELIXExcelFunctionDescriptor this[int index] { get { return (OBDELIXExcelFunctionDescriptor)List[index]; } }
		public int Add(OBDELIXExcelFunctionDescriptor descriptor) { return List.Add(descriptor); }
		public void AddRange(OBDELIXExcelFunctionDescriptor[] descriptors) { foreach (OBDELIXExcelFunctionDescriptor d in descriptors) List.Add(d); }
		public void Remove(OBDELIXExcelFunctionDescriptor descriptor) { List.Remove(descriptor); }
		protected override void OnInsertComplete(int index, object value) { (value as OBDELIXExcelFunctionDescriptor).collection = this; }
		protected override void OnRemoveComplete(int index, object value) { (value as OBDELIXExcelFunctionDescriptor).collection = null; }
		protected override void OnClear() { foreach (OBDELIXExcelFunctionDescriptor d in List) d.collection = null; }
	}

	/// <summary>
	/// The parameter descriptors of a function; a descriptor added here gets it, and so the
	/// function as Collection.Owner.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXExcelParameterDescriptorCollection : CollectionBase
	{
		private OBDELIXExcelFunctionDescriptor owner;
		internal OBDELIXExcelParameterDescriptorCollection(OBDELIXExcelFunctionDescriptor owner) { this.owner = owner; }
		public OBDELIXExcelFunctionDescriptor Owner { get { return owner; } }
		public OBDELIXExcelParameterDescriptor this[int index] { get { return (OBDELIXExcelParameterDescriptor)List[index]; } }
		public int Add(OBDELIXExcelParameterDescriptor descriptor) { return List.Add(descriptor); }
		public void AddRange(OBDELIXExcelParameterDescriptor[] descriptors) { foreach (OBDELIXExcelParameterDescriptor d in descriptors) List.Add(d); }
		public void Remove(OBDELIXExcelParameterDescriptor descriptor) { List.Remove(descriptor); }
		protected override void OnInsertComplete(int index, object value) { (value as OBDELIXExcelParameterDescriptor).collection = this; }
		protected override void OnRemoveComplete(int index, object value) { (value as OBDELIXExcelParameterDescriptor).collection = null; }
		protected override void OnClear() { foreach (OBDELIXExcelParameterDescriptor d in List) d.collection = null; }
	}
}
