/*
 * Lets the Visual Studio designer manage the documents and MSForms controls of a document module
 * through the automation object DTEObj and a registered COM helper. ScanDocuments, AddDocument and
 * ExcludeDocument reach the first active solution project by a late-bound read of
 * ActiveSolutionProjects and walk its item tree recursively. The Add verbs share one pattern:
 * GetTypeName maps a fixed index to a type name through the COM helper, the designer host resolves
 * and creates that type inside a transaction, and the new component is selected.
 * OnVerbAddMSFormsControl lets the user pick one of these verbs from a dialog. Initialize must run
 * first, because it stores the module that ScanMSFormsControls and ScanProperties read.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;


namespace ObroVik.Design
{
	public class MSFormsDesigner : AddinContainerDesigner
	{
        /// <summary>
        /// The designed component cast to a document module; it is null when Initialize received a
        /// component of any other type.
        /// </summary>
        private ObroVik.MSO.OBDELIXDocumentModule instance;
        private string itemFullName = String.Empty;

		public MSFormsDesigner() : base()
		{
        }

        /// <summary>
        /// Fills the list depth-first with the bare file names of items whose extension matches
        /// either given extension, such as "Book1.xls" when documentExt is ".xls". A matching item
        /// is listed and not opened further, while every other item is searched through its own
        /// ProjectItems. The collection is 1-based, so the loop runs from 1 to Count inclusive.
        /// </summary>
        private void ProcessItems(EnvDTE.ProjectItems rootObj, ListBox listBox, string documentExt, string templateExt)
        {
            int i;
            string name;
            EnvDTE.ProjectItem projectItem = null;
            for (i = 1; i <= rootObj.Count; i++)
            {
                projectItem = rootObj.Item(i);
                name = projectItem.Name;
                if (Globals.CompareOBDELIXStrings(Path.GetExtension(name), templateExt) ||
                    Globals.CompareOBDELIXStrings(Path.GetExtension(name), documentExt))
                {
                    listBox.Items.Add(Path.GetFileName(name));
                }
                else
                    this.ProcessItems(projectItem.ProjectItems, listBox, documentExt, templateExt);
            }
        }

        /// <summary>
        /// The base version returns null; as a virtual member it can be overridden by derived
        /// designers.
        /// </summary>
        internal virtual object FindDocument(object collection, string docFullName)
        {
            return null;
        }

        /// <summary>
        /// GetDTE is called first, and a null DTEObj after it raises an error. With no active
        /// project the list is left as it was. Only the first active project is scanned.
        /// </summary>
        public void ScanDocuments(ListBox listBox, string documentExt, string templateExt)
        {
            EnvDTE.Project project = null;

            GetDTE();

            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            // The property is read by late-bound reflection, so it must exist on the automation
            // object at run time.
            Array prjObjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
                BindingFlags.GetProperty, null, DTEObj, null) as Array;

            if (prjObjs.Length == 0)
                return;

            try
            {
                // BeginUpdate stops redrawing during the many Add calls. The matching EndUpdate
                // sits in the finally block, so the list redraws even if the walk throws.
                listBox.BeginUpdate();
                project = prjObjs.GetValue(0) as EnvDTE.Project;
                ProcessItems(project.ProjectItems, listBox, documentExt, templateExt);
            }
            finally
            {
                listBox.EndUpdate();
            }

        }

        public virtual void ScanMSFormsControls(ListBox listBox, ObroVik.MSO.ADXMSFormsControl control)
        {
            GetDTE();

            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            // Only records the full item name of the module's document. A null module from
            // Initialize would make this call fail.
            this.GetFullItemName(instance.GetDocumentName());
            
        }

        public virtual void ScanProperties(ListBox listBox, String documentName, ArrayList values)
        {
            GetDTE();

            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");

            this.GetFullItemName(instance.GetDocumentName());

        }

        /// <summary>
        /// Removes the first item at a level whose file name matches, then stops scanning that
        /// level. The search continues into the children of every non-matching item.
        /// </summary>
        private void RemoveItem(EnvDTE.ProjectItems rootObj, string itemName)
        {
            int i;
            string name;
            EnvDTE.ProjectItem projectItem = null;

            for (i = 1; i <= rootObj.Count; i++)
            {
                projectItem = rootObj.Item(i);
                name = projectItem.Name;
                if (Globals.CompareOBDELIXStrings(Path.GetFileName(name), itemName))
                {
                    projectItem.Remove();
                    return;
                }
                
                this.RemoveItem(projectItem.ProjectItems, itemName);
            }
        }

        /// <summary>
        /// This does not call GetDTE, so DTEObj must already be set, for example by an earlier
        /// ScanDocuments. A same-named item is removed before the file is added, so adding it again
        /// replaces the entry instead of duplicating it. Returns the bare file name, or an empty
        /// string when there is no active project.
        /// </summary>
        public string AddDocument(String fileName)
        {
            Array prjObjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
                BindingFlags.GetProperty, null, DTEObj, null) as Array;

            if (prjObjs.Length == 0)
                return String.Empty;

            EnvDTE.Project prjObj = prjObjs.GetValue(0) as EnvDTE.Project;

            this.RemoveItem(prjObj.ProjectItems, Path.GetFileName(fileName));
            
            EnvDTE.ProjectItems pis = prjObj.ProjectItems;
            pis.AddFromFile(fileName);

            return Path.GetFileName(fileName);
        }

        /// <summary>
        /// Takes the item out of the project tree by file name only, so the directory part of
        /// fileName is ignored. Does nothing when no project is active.
        /// </summary>
        public void ExcludeDocument(String fileName)
        {
            Array prjObjs = DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
                BindingFlags.GetProperty, null, DTEObj, null) as Array;

            if (prjObjs.Length == 0)
                return;

            EnvDTE.Project prjObj = prjObjs.GetValue(0) as EnvDTE.Project;
            this.RemoveItem(prjObj.ProjectItems, Path.GetFileName(fileName));
        }

		public override void Initialize(IComponent component)
		{
            // Stored before base initialization so the field is set whenever the base code runs.
            instance = component as ObroVik.MSO.OBDELIXDocumentModule;		
			base.Initialize(component);
		}

		/// <summary>
		/// Tries three ProgIDs in order and uses the first that is registered, throwing if none is.
		/// It then calls GetTypeName on a fresh COM instance by late binding, passing the index the
		/// caller chose.
		/// </summary>
		private string GetTypeName(int index)
		{
			string result = "";
			Type type = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
			if (type == null)
				type = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
			if (type == null)
				type = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
			if (type == null)
				throw new Exception("Class DTTools is not registered.");
			object obj = Activator.CreateInstance(type);
			result = Convert.ToString(obj.GetType().InvokeMember("GetTypeName", BindingFlags.InvokeMethod, null, obj, new object[] {index}));
			// Releases the COM object at once instead of leaving it for garbage collection.
			Marshal.ReleaseComObject(obj);
			obj = null;
			return result;
		}

        /// <summary>
        /// Ends every running process with the given name. Exceptions for a single process, such as
        /// one that exits meanwhile, are swallowed so the rest are still handled.
        /// </summary>
        public void KillProcess(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            for (int i = 0; i < processes.Length; i++)
            {
                try
                {
                    if (!processes[i].HasExited)
                    {
                        processes[i].Kill();
                        processes[i].Close();
                    }
                }
                catch
                {
                }
            }
        }

        #region Verbs

        /// <summary>
        /// Shows the control picker and runs the Add verb matching the first selected row, rows 0
        /// to 10. A cancelled dialog, an empty selection or any other index adds nothing. The form
        /// is disposed in the finally block even when the chosen verb throws.
        /// </summary>
        protected void OnVerbAddMSFormsControl(object sender, EventArgs e)
        {
            ADXMSFormsControlsForm frmControls = null;

            try
            {
                frmControls = new ADXMSFormsControlsForm();

                if (frmControls.ShowDialog() == DialogResult.OK &&
                    frmControls.ControlsView.SelectedIndices.Count > 0)
                {
                    switch (frmControls.ControlsView.SelectedIndices[0])
                    {
                        case 0:
                            this.OnVerbAddCommandButton(this, EventArgs.Empty);
                            break;

                        case 1:
                            this.OnVerbAddCheckBox(this, EventArgs.Empty);
                            break;

                        case 2:
                            this.OnVerbAddComboBox(this, EventArgs.Empty);
                            break;

                        case 3:
                            this.OnVerbAddImage(this, EventArgs.Empty);
                            break;

                        case 4:
                            this.OnVerbAddLabel(this, EventArgs.Empty);
                            break;

                        case 5:
                            this.OnVerbAddListBox(this, EventArgs.Empty);
                            break;

                        case 6:
                            this.OnVerbAddOptionButton(this, EventArgs.Empty);
                            break;

                        case 7:
                            this.OnVerbAddScrollBar(this, EventArgs.Empty);
                            break;

                        case 8:
                            this.OnVerbAddSpinButton(this, EventArgs.Empty);
                            break;

                        case 9:
                            this.OnVerbAddTextBox(this, EventArgs.Empty);
                            break;
                        case 10:
                            this.OnVerbAddToggleButton(this, EventArgs.Empty);
                            break;
                    }
                }
            }
            finally
            {
                if (frmControls != null)
                    frmControls.Dispose();
            }

        }
		
		/// <summary>
		/// Like every Add verb below, this differs from the others only in its index and
		/// transaction text. It does nothing when there is no designer host or the host cannot
		/// resolve the type. GetTypeName throws when the COM helper is not registered.
		/// </summary>
		protected void OnVerbAddCheckBox(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(17));
				if(type != null)
				{
					// Disposing a DesignerTransaction that was never committed cancels it, so a
					// failing CreateComponent rolls the change back.
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsCheckBox..."))
					{
						IComponent comp = host.CreateComponent(type);
						// Committed before selecting, so the new component already exists in the
						// host when the selection service receives it.
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}
			}
		}
		
		protected void OnVerbAddComboBox(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(16));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsComboBox..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}
			}
		}

		protected void OnVerbAddCommandButton(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(15));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsCommandButton..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}
			}
		}
		
		protected void OnVerbAddImage(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(14));
				if(type != null)
				{
                    using (System.ComponentModel.Design.DesignerTransaction t =
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsImage..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}				
			}
		}
		
		protected void OnVerbAddLabel(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(13));
				if(type != null)
				{
                    using (System.ComponentModel.Design.DesignerTransaction t =
                        host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsLabelControl..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}			
			}
		}

		protected void OnVerbAddListBox(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(12));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsListBox..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}			
			}
		}
		
		protected void OnVerbAddOptionButton(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(11));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsOptionButton..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}				
			}
		}
		
		protected void OnVerbAddScrollBar(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(10));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsScrollBar..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}			
			}
		}
		
		protected void OnVerbAddSpinButton(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(9));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsSpinButton..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}				
			}
		}
		
		protected void OnVerbAddTextBox(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(8));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsTextBox..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}				
			}
		}
		
		protected void OnVerbAddToggleButton(object sender, EventArgs e)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null) 
			{
				Type type = host.GetType(GetTypeName(7));
				if(type != null)
				{
					using (System.ComponentModel.Design.DesignerTransaction t = 
						host.CreateTransaction("Creating new ObroVik.MSO.ADXMSFormsToggleButton..."))
					{
						IComponent comp = host.CreateComponent(type);
						t.Commit();
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if(service != null) 
							service.SetSelectedComponents( new IComponent[] { comp } );
					}
				}				
			}
		}
        #endregion
    }
}
