namespace ObroVik.MSO.OfficeTools
{
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PelteLor;

	/// <summary>
	/// The add-in module of a Tools-for-Office add-in. Its task panes (OfficeTools.OBDELIXTaskPane)
	/// live in the Tools-for-Office custom task pane collection, and its code groups name the
	/// assemblies that registration grants permission sets to.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXAddin : ObroVik.MSO.OBDELIXAddinModule
	{
		private OBDELIXCodeGroupCollection codeGroups;
		private object customTaskPanes = null;

		public OBDELIXAddin() { codeGroups = new OBDELIXCodeGroupCollection(this); }

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(OBDELIXCodeGroupCollectionConverter))]
		[Description("The code groups that grant permission sets to the add-in's assemblies.")]
		public OBDELIXCodeGroupCollection CodeGroups { get { return codeGroups; } }

		/// <summary>
		/// The Tools-for-Office custom task pane collection of the add-in; a closed pane is removed
		/// from it.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object CustomTaskPanes { get { return customTaskPanes; } set { customTaskPanes = value; } }

		internal new object CTPFactory { get { return customTaskPanes; } }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				codeGroups.Clear();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The code groups of an add-in; a group added here is owned by the add-in.
	/// </summary>
	[ComVisible(false)]
	public sealed class OBDELIXCodeGroupCollection : CollectionBase
	{
		private OBDELIXAddin owner;
		internal OBDELIXCodeGroupCollection(OBDELIXAddin owner) { this.owner = owner; }

		public OBDELIXAddin Owner { get { return owner; } }
		public OBDELIXCodeGroup this[int index] { get { return (OBDELIXCodeGroup)List[index]; } }
		public int Add(OBDELIXCodeGroup codeGroup) { return List.Add(codeGroup); }
		public void AddRange(OBDELIXCodeGroup[] codeGroups) { foreach (OBDELIXCodeGroup g in codeGroups) List.Add(g); }
		public void Remove(OBDELIXCodeGroup codeGroup) { if (List.Contains(codeGroup)) List.Remove(codeGroup); }
		public bool Contains(OBDELIXCodeGroup codeGroup) { return List.Contains(codeGroup); }

		protected override void OnInsertComplete(int index, object value) { (value as OBDELIXCodeGroup).SetCollection(this); }
		protected override void OnRemoveComplete(int index, object value) { (value as OBDELIXCodeGroup).SetCollection(null); }
		protected override void OnClear() { foreach (OBDELIXCodeGroup g in List) g.SetCollection(null); }
	}

	/// <summary>
	/// A drop-down list of names for a string property; a click on a name picks it.
	/// </summary>
	public abstract class OBDELIXNameListEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;

		protected abstract ICollection GetNames(ITypeDescriptorContext context, IServiceProvider provider);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return (context != null && context.Instance != null) ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null)
				return value;
			edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc == null)
				return value;
			ListBox listBox = new ListBox();
			listBox.BorderStyle = BorderStyle.None;
			listBox.MouseUp += delegate { edSvc.CloseDropDown(); };
			try
			{
				foreach (string name in GetNames(context, provider))
					listBox.Items.Add(name);
				if (value is string && (string)value != string.Empty)
					listBox.SelectedIndex = listBox.FindStringExact((string)value);
				edSvc.DropDownControl(listBox);
				if (listBox.SelectedIndex != -1)
					value = (string)listBox.SelectedItem;
			}
			catch (Exception error)
			{
				OBDELIXExceptionManager.ShowDialog(error.Source, error.Message, error, MessageBoxButtons.OK, MessageBoxIcon.Error,
					OBDELIXExceptionManager.UserErrorDefaultButton.Default);
			}
			finally { listBox.Dispose(); }
			return value;
		}
	}

	/// <summary>
	/// Lists the references of the project being designed (late-bound: ProjectItem.ContainingProject
	/// .Object.References, each Reference's Name).
	/// </summary>
	public class OBDELIXReferencesEditor : OBDELIXNameListEditor
	{
		protected override ICollection GetNames(ITypeDescriptorContext context, IServiceProvider provider)
		{
			ArrayList names = new ArrayList();
			object item = provider.GetService(typeof(EnvDTE.ProjectItem));
			if (item == null)
				return names;
			object project = item.GetType().InvokeMember("ContainingProject", BindingFlags.GetProperty, null, item, null);
			object vsProject = project.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, project, null);
			IEnumerable references = vsProject.GetType().InvokeMember("References", BindingFlags.GetProperty, null, vsProject, null) as IEnumerable;
			if (references != null)
				foreach (object reference in references)
					names.Add(Convert.ToString(reference.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, reference, null)));
			names.Sort();
			return names;
		}
	}

	/// <summary>
	/// Lists the named permission sets of the machine security policy level (FullTrust,
	/// Internet, ...).
	/// </summary>
	public class OBDELIXPermissionSetEditor : OBDELIXNameListEditor
	{
		protected override ICollection GetNames(ITypeDescriptorContext context, IServiceProvider provider)
		{
			ArrayList names = new ArrayList();
			IEnumerator levels = SecurityManager.PolicyHierarchy();
			while (levels.MoveNext())
			{
				PolicyLevel level = (PolicyLevel)levels.Current;
				if (level.Label == "Machine")
					foreach (System.Security.NamedPermissionSet set in level.NamedPermissionSets)
						names.Add(set.Name);
			}
			names.Sort();
			return names;
		}
	}
}
