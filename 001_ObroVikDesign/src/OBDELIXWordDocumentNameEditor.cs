#pragma warning restore 1591
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.Design{
	/// <summary>
	///   A OBDELIXWordDocumentNameEditor object is the UI type designer.
	/// </summary>	
	/// <remarks>
	///   <para><b>Required imports (C#):</b></para>
	///   <code>using System.ComponentModel;
	/// using System.ComponentModel.Design;
	/// using System.Drawing.Design;
	/// using System.Windows.Forms.Design;</code>
	///   <para><b>Required imports (VB.NET):</b></para>
	///   <code>Imports System.ComponentModel
	/// Imports System.ComponentModel.Design
	/// Imports System.Drawing.Design
	/// Imports System.Windows.Forms.Design</code>
	/// </remarks>
	[ComVisible(false)]	
	public class OBDELIXWordDocumentNameEditor : UITypeEditor{
		private bool created = false;

		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
		private System.Windows.Forms.ListBox listBox = null;
		private String newValue = String.Empty;

		/// <summary>
		///   You must create an instance of the OBDELIXWordDocumentNameEditor object to hant it to the item's property grid.
		/// </summary>	
		public OBDELIXWordDocumentNameEditor(){
			listBox = new System.Windows.Forms.ListBox();
			listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
			listBox.BorderStyle = BorderStyle.None;
			listBox.Sorted = false;
			listBox.HorizontalScrollbar = true;
		}

		/// <summary>
		///   Represents the given document name. Designtime access only.
		/// </summary>
		public String NewValue
		{
			get  {
				return newValue;
			} 
			set  {
				newValue = value;
				if (newValue == String.Empty)
				  created = false;
			} 
		}

		/// <summary>
		///   Indicates whether the new document has been created.
		/// </summary>
		public bool Created{
			get  {
				return created;
			} 
		}

		/// <summary>
		///   Show the dialog that allows the user to select and change new values for the property.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides context about a property's formatting context.</param>
		/// <param name="provider">An IServiceProvider that is used to allocate editor resources during the current editing session.</param>
		/// <param name="value">A value to edit.</param> 
		/// <returns>The new value of the property, if the value of the property was changed; otherwise, the old value.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){
			created = false;
			newValue = String.Empty;
			// Editing only happens with a component instance and a service provider; otherwise the
			// incoming value is returned unchanged, with Created false and NewValue empty after
			// the reset above.
			if (context != null && context.Instance != null && provider != null){
				try{
					edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService) provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
					if (edSvc != null){
						IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
						if (host != null){
							IDesigner designer = host.GetDesigner(context.Instance as IComponent);
							if (designer is MSFormsDesigner){
								listBox.Items.Clear();
								listBox.Items.Add(" < Create... >");
								listBox.Items.Add(" < Browse... >");
								(designer as MSFormsDesigner).ScanDocuments(listBox, ".DOC", ".DOT");
								edSvc.DropDownControl(listBox);
								// FindString does a prefix search, so a document name beginning
								// with the same text as a command entry would match that entry's
								// index instead; the command entries stay at indexes 0 and 1.
								if (listBox.SelectedIndex == listBox.FindString(" < Browse... >")){
									using(System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()){
										openFileDialog.AddExtension = false;
										openFileDialog.CheckFileExists = true;
										openFileDialog.CheckPathExists = true;
										openFileDialog.DefaultExt = "doc";
										openFileDialog.DereferenceLinks = false;
										openFileDialog.Filter = "Microsoft Word Files (*.doc;*.dot)|*.doc;*.dot";
										openFileDialog.FilterIndex = 0;
										openFileDialog.Multiselect = false;
										openFileDialog.ReadOnlyChecked = false;
										openFileDialog.RestoreDirectory = true;
										openFileDialog.ShowReadOnly = false;
										openFileDialog.Title = "Add Word Document/Template";
										if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK){
											bool inList = false;
											String fileName = System.IO.Path.GetFileName(openFileDialog.FileName);
											// The loop starts at 2 to skip the two command
											// entries, so only scanned or previously added
											// document names are compared with the chosen file
											// name.
											for(int i = 2; i < listBox.Items.Count; i++){
												if (Globals.CompareOBDELIXStrings((string)listBox.Items[i], fileName)){
													inList = true;
													break;
												}
											}
											// The duplicate check uses the picked file name, but
											// the list is extended with the name returned by
											// AddDocument; an empty return means the document was
											// not added and the old value is kept.
											fileName = (designer as MSFormsDesigner).AddDocument(openFileDialog.FileName);
											if (fileName != String.Empty){
												if (!inList)
													listBox.Items.Add(fileName);
											}
											else
												return value;
											// The property only changes when the returned name
											// differs, which keeps the designer from seeing a
											// change when the same document is picked again.
											if ((string)value != fileName){
												newValue = fileName;
												value = newValue;
											}
										}
									}
								}
								else if (listBox.SelectedIndex == listBox.FindString(" < Create... >")){
									OBDELIXCreateDocumentForm dlg = null;
									try{
										dlg = new OBDELIXCreateDocumentForm();
										dlg.Designer = designer as MSFormsDesigner;
										dlg.ModuleType = "Word";
										dlg.Text = "Create a new Word document/template.";
										dlg.SwitchText = "Document";
										dlg.DialogText = "Save Word Document/Template";
										(designer as MSFormsDesigner).GetDTE();
										String projectFullName = (designer as MSFormsDesigner).GetProjectFullName();
										// The suggested file goes in the project folder, named
										// after the active document with a .doc extension, for
										// example a project under C:\Proj and an active document
										// Form1.cs give C:\Proj\Form1.doc.
										dlg.FullName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(projectFullName), System.IO.Path.GetFileNameWithoutExtension((designer as MSFormsDesigner).GetActiveDocument())) + ".doc";
										dlg.PropertyName = "_OBDELIX_" + System.IO.Path.GetFileNameWithoutExtension(projectFullName);
										dlg.PropertyValue = "Created for the " + System.IO.Path.GetFileNameWithoutExtension(projectFullName) + " project.";
										// The dialog can return OK without the file being written,
										// so the file must also exist before anything is added to
										// the list.
										if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && System.IO.File.Exists(dlg.FullName)){
											bool inList = false;
											String fileName = System.IO.Path.GetFileName(dlg.FullName);
											for(int i = 2; i < listBox.Items.Count; i++){
												if (Globals.CompareOBDELIXStrings((string)listBox.Items[i], fileName)){
													inList = true;
													break;
												}
											}
											fileName = (designer as MSFormsDesigner).AddDocument(dlg.FullName);
											if (fileName != String.Empty){
												// Created is set only after AddDocument succeeds, so
												// a failed add leaves Created false.
												created = true;
												if (!inList)
													listBox.Items.Add(fileName);
								                // PropertyId and PropertyValue are optional on the
								                // edited component; each one is set only when
								                // TypeDescriptor finds it.
								                PropertyDescriptor ID = TypeDescriptor.GetProperties(context.Instance)["PropertyId"];
								                if (ID != null)
									                ID.SetValue(context.Instance, dlg.PropertyName);
								                PropertyDescriptor Value = TypeDescriptor.GetProperties(context.Instance)["PropertyValue"];
								                if (Value != null)
									                Value.SetValue(context.Instance, dlg.PropertyValue);
											}
											else
												return value;
											if ((string)value != fileName){
												newValue = fileName;
												value = newValue;
											}
										}
									}
									finally{
										if (dlg != null)
											dlg.Dispose();
									}
								}
								else if (listBox.SelectedIndex > 0 && (string)value != (string)listBox.Items[listBox.SelectedIndex]){
									newValue = (string)listBox.Items[listBox.SelectedIndex];
									value = newValue;
								}
							}
						}
					}
				}
				catch(System.Exception ex){
					// Any failure, including one from the designer or a file dialog, is shown to
					// the user and the last value assigned is returned, so the property grid never
					// sees the exception.
					System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
			}
			return value;
		}

		/// <summary>
		/// Any mouse release, even on the current item, commits the selection by closing the
		/// drop-down that DropDownControl is waiting on.
		/// </summary>
		private void listBox_MouseUp(object sender, MouseEventArgs e){
			edSvc.CloseDropDown();
		}		
		#region UITypeEditor overrides
		///<summary>
		/// The GetEditStyle call indicates to the designer which edit style we're using—
		///System.Drawing.Design.UITypeEditorEditStyle.DropDown for example.
		///</summary>
		///<param name="context"> An ITypeDescriptorContext that provides a format context.</param> 
		///<returns> A member of System.Drawing.Design.UITypeEditorEditStyle.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			
			return base.GetEditStyle(context);
		}
		#endregion
	}
}
