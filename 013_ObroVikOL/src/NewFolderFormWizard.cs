/*
 * Implements an IDE add-item wizard that generates a form source file from a COM template
 * generator and adds it to the current project. The IDE calls Execute, which reads the context and
 * custom parameters into instance fields and finds the project kind. It then makes sure the needed
 * assembly reference exists and picks the target folder. Next, RenderTemplate fetches the template
 * text and expands each "[% name %]" directive through ProcessString and EvaluateFragment, which
 * read those same fields. Finally, AddProjectItem copies the result into the project and
 * OpenDesigner opens it. ComHelper and the two static registration hooks add or remove a "Control"
 * registry subkey under the class's CLSID during COM registration.
 */
namespace ObroVik.OL
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.IO;
	using System.Text;
	using System.Xml.Schema;
	using System.Reflection;
	using EnvDTE;
	using System.DirectoryServices;
	using System.Globalization;
	using System.Security.Principal;
	using PelteLor;

	/// <summary>
	/// COM-visible wizard class, identified to the IDE by the GUID and ProgId below; it also
	/// implements IWin32Window so that message boxes can use the IDE main window as their owner.
	/// </summary>
	[GuidAttribute("ADE6F0D5-0005-406d-B0BF-F9879F000002")]
	[ProgId("ADXOL2003.NewFolderFormWizard")]
	public sealed class NewFolderFormWizard : IDTWizard, IWin32Window
	{
		private DTE application;
		private string _sProjectname;
		/// <summary>
		/// Stays empty until Execute finds a project whose name matches _sProjectname; an empty
		/// value selects the diagnostic branch and leads to the "Unsupported project type"
		/// exception.
		/// </summary>
		private string _sProjectKind = string.Empty;
		private ProjectItems _projitems;
        private ProjectItem _selectedProjItem;
		/// <summary>
		/// Target directory for the generated file; Execute replaces it with the selected folder's
		/// path when a folder is selected.
		/// </summary>
		private string _sNewItemDir;
		private string _sNewItemName;
		private string _sLangInstallDir;
		private bool _bRunSilent = false;
		private string _sTemplateFileControl = "";
		private string _sTemplateFileHTM = "";
		private string _sWizardName = "";
		/// <summary>
		/// Dotted folder path relative to the project, such as "Forms.Sub", which the NameSpace
		/// fragment appends to the project's default namespace.
		/// </summary>
		private string _currentSubNameSpace;
		/// <summary>
		/// Makes every CompareOBDELIXStrings call a case-insensitive comparison under the invariant
		/// culture, independent of the user's locale.
		/// </summary>
		private CultureInfo wizardLocalization = CultureInfo.InvariantCulture;

		/// <summary>
		/// Reports an error through the shared exception dialog and writes it to the trace;
		/// pressing Cancel rethrows the exception to the caller, while any other button swallows
		/// it.
		/// </summary>
		private void DoError(System.Exception e, Object sender, string whereHappened)
		{
			string MsgbarString = "Error occured in " + whereHappened + " . See 'Details' section to get more detailed information about the error.";
			System.Diagnostics.Trace.WriteLine (e.Message, MsgbarString);

			if (OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: ", sender.GetType().FullName), 
				MsgbarString, e, MessageBoxButtons.OKCancel, MessageBoxIcon.Error,
				OBDELIXExceptionManager.UserErrorDefaultButton.Button3) == DialogResult.Cancel)
				throw(e);
		}

		/// <summary>
		/// Project-kind GUID strings, written in upper case so that an uppercased Project.Kind can
		/// be matched against them exactly in switch statements.
		/// </summary>
		internal class NativeMethods
		{
			public const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
			public const string VBProjectKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
			public const string VCProjectKind = "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}";
			public const string JSharpProjectKind = "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}";
			public const string ChromeProjectKind = "{656346D9-4656-40DA-A068-22D5425D4639}";
		}

		// IWin32Window member

		public IntPtr Handle
		{
			// Returns the IDE main window handle, so dialogs owned by this object are parented to
			// the IDE.
			get { return ((_DTE)application).MainWindow.HWnd; }
		}

		/// <summary>
		/// Depth-first search for a project by case-insensitive name, starting at the given project
		/// and descending into any item whose Object is itself a Project. Returns the first match,
		/// or null when nothing matches or the start is null.
		/// </summary>
		public Project GetProject(Project project, string projectName)
		{
			if(project == null)
				return null;

			if(CompareOBDELIXStrings(project.Name, projectName))
				return project;

			Project subproject = null;
			if(project.ProjectItems != null)
			{
				// Automation collections are indexed from 1, so the loop runs from 1 to Count
				// inclusive.
				for(int i = 1; i <= project.ProjectItems.Count; i++)
				{
					subproject = project.ProjectItems.Item(i).Object as Project;
					if(subproject != null)
					{
						Project found = GetProject(subproject, projectName);
						if(found != null)
							return found;
					}
				}
			}
			return null;
		}

		private bool IsChrome 
		{ 
			// Uppercases the kind first because the constant is upper case and CompareTo is
			// otherwise case-sensitive here.
			get {return (_sProjectKind.ToUpper().CompareTo(NativeMethods.ChromeProjectKind) == 0);}
		}

		// IDTWizard member
	
		public void Execute(System.Object Application, IntPtr hwndOwner, 
							ref object[] ContextParams, ref object[] CustomParams,
							ref wizardResult retval)
		{
			try
			{
				application = (DTE) Application;
				string sWizardType = (string)ContextParams.GetValue(0);

				// Compared case-insensitively against the wizard-type GUID the IDE passes as the
				// first context parameter; only the second branch does any work.
				if (String.Compare(sWizardType, "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}", true)==0)
				{
					// This is a wizard that gets executed before opening the project

					string sProjectDirectory = (string)ContextParams.GetValue(1);
					string sProjectName = (string)ContextParams.GetValue(2);
					string sInstallationDir = (string)ContextParams.GetValue(3);
					bool bSilent = (bool)ContextParams.GetValue(4);
					string sSafeprojectname = (string)ContextParams.GetValue(5);
					bool bCreateNewSolution = (bool)ContextParams.GetValue(6);
					// The project-creation context is read but never acted on, so the wizard
					// always reports failure for it.
					retval = wizardResult.wizardResultFailure;
				}
				else if (String.Compare(sWizardType, "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", true)==0)
				{
					// This is a wizard that gets executed when new item added to a project
					
					_sProjectname = (string)ContextParams.GetValue(1);
					_projitems = (ProjectItems) ContextParams.GetValue(2);
					_sNewItemDir = (string)ContextParams.GetValue(3);
					_sNewItemName = (string)ContextParams.GetValue(4);

					_sLangInstallDir = (string)ContextParams.GetValue(5);
                    // The silent flag is optional: index 6 is read only when the array has at
                    // least seven elements, otherwise _bRunSilent keeps its default of false.
                    if (ContextParams.GetUpperBound(0) >= 6)
						_bRunSilent = (bool)ContextParams.GetValue(6);

					try
					{
						// Captures a single selected non-file item, such as a folder, so the new
						// file lands inside it; any exception while reading the selection just
						// clears it.
						if (application.SelectedItems != null && application.SelectedItems.Count == 1)
						{
							SelectedItem selectedItem = application.SelectedItems.Item(1);
							if(selectedItem.ProjectItem != null)
							{
								this._selectedProjItem = selectedItem.ProjectItem;
								if(this._selectedProjItem != null)
								{
									// A selected physical file can't hold child items, so it is
									// dropped and the host-supplied collection is used instead.
									if(this.CompareOBDELIXStrings(this._selectedProjItem.Kind, ProjectItemKinds.PhysicalFile))
										this._selectedProjItem = null;
								}
							}
						}
					}
					catch(System.Exception)
					{
                        this._selectedProjItem = null;
					}

					foreach (string CustomParam in CustomParams)
					{
						// Find the "=" sign.

						int nPos = CustomParam.IndexOf("=");
						// Each custom parameter must contain "="; for example "WIZARD_NAME =
						// ADXOLFOLDERFORM" splits at index 12 into key "WIZARD_NAME" and value
						// "ADXOLFOLDERFORM", both trimmed. Unknown keys are ignored.
						if (nPos < 0)
							throw(new System.Exception("Bad parameter format. Expected [Key]=[Value]. Got\n\n"+CustomParam));
					
						// Key is everything before this position.

						string sKey = CustomParam.Substring(0, nPos).Trim();
		
						// Value is everything to the right.

						string sValue = CustomParam.Substring(nPos+1).Trim();

						switch (sKey)
						{
							case "TEMPLATE_FILE_CONTROL":
								// Values may themselves contain "[% %]" directives, which are
								// expanded here.
								_sTemplateFileControl = ProcessString(sValue);
								break;
							case "TEMPLATE_FILE_HTM":
								_sTemplateFileHTM = ProcessString(sValue);
								break;
								case "WIZARD_NAME":
								_sWizardName = ProcessString(sValue);
								break;
						}
					}

					Project currentProject = null;

					// Looks through every top-level solution project (including nested ones via
					// GetProject) for the name the IDE passed, and records its kind.
					for(int i = 1; i <= ((_Solution) application.Solution).Projects.Count; i ++)
					{
						currentProject = GetProject(((_Solution) application.Solution).Projects.Item(i), this._sProjectname);
						if(currentProject != null)
						{
							this._sProjectKind = currentProject.Kind;
							break;
						}
					}

					// Diagnostic text that is only shown as part of the unsupported-project-type
					// exception message below.
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(Environment.NewLine + "New ADXOLForm Wizard ...");

					if(this._sProjectKind == string.Empty)
					{
						sb.Append(Environment.NewLine + "Current project: " + this._sProjectname + ".");
						for(int i = 1; i <= ((_Solution) application.Solution).Projects.Count; i ++)
							sb.Append(Environment.NewLine + "Project[" + i.ToString() + "]: " + ((_Solution) application.Solution).Projects.Item(i).Name + ".");
						sb.Append(Environment.NewLine + "Current project kind: [not found]");
					}
					else
						sb.Append(Environment.NewLine + "Current project kind: [" + this._sProjectKind + "]");

					object currentProjectObject = _projitems.ContainingProject.Object;
					object references = null;
					references = SolutionManager.GetReferences(currentProjectObject, this.IsChrome);
				
					// Unlike the parsed keys above, the wizard name is matched against the whole
					// trimmed first custom parameter, so it must read exactly like "WIZARD_NAME =
					// ADXOLFOLDERFORM" apart from letter case.
					string tmpWizardName = ((string)CustomParams.GetValue(0)).Trim();

					// Items may only be added to projects that already reference ObroVik.MSO.
					if(!SolutionManager.ExistsReference(currentProjectObject, "ObroVik.MSO", this.IsChrome))
					{
						// Stops early with failure when the project lacks the base reference,
						// after tracing and showing a message box.
						retval = wizardResult.wizardResultFailure;
						System.Diagnostics.Trace.WriteLine("This item can be added to an ObroVik 2009 for .NET project only." + Environment.NewLine + "(ObroVik.MSO)");
						MessageBox.Show("This item can be added to an ObroVik 2009 for .NET project only." + Environment.NewLine, "ObroVik 2009 for .NET");
						return;
					}

					// Records whether the wizard added a reference itself, so that setup
					// instructions are shown after the item is created.
					bool newRefAdded = false;
					object referenceItemObject = null;

					// The four checks are independent, but their strings differ, so at most one of
					// them runs; each reuses an existing reference or adds the matching assembly.
					if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
					{
						referenceItemObject = SolutionManager.FindReference(references, "ObroVik.OL.2003", this.IsChrome);
						if (referenceItemObject == null)
						{
							newRefAdded = true;
							referenceItemObject = SolutionManager.AddReferenceToProject(currentProjectObject, "ObroVik.OL.2003.dll", "ObroVik.OL.2003", this.IsChrome);
						}
					}

					if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
					{
						referenceItemObject = SolutionManager.FindReference(references, "ObroVik.XL.2003", this.IsChrome);
						if (referenceItemObject == null)
						{
							newRefAdded = true;
							referenceItemObject = SolutionManager.AddReferenceToProject(currentProjectObject, "ObroVik.XL.2003.dll", "ObroVik.XL.2003", this.IsChrome);
						}
					}

					if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
					{
						referenceItemObject = SolutionManager.FindReference(references, "ObroVik.WD.2003", this.IsChrome);
						if (referenceItemObject == null)
						{
							newRefAdded = true;
							referenceItemObject = SolutionManager.AddReferenceToProject(currentProjectObject, "ObroVik.WD.2003.dll", "ObroVik.WD.2003", this.IsChrome);
						}
					}
				
					if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
					{
						referenceItemObject = SolutionManager.FindReference(references, "ObroVik.PP.2003", this.IsChrome);
						if (referenceItemObject == null)
						{
							newRefAdded = true;
							referenceItemObject = SolutionManager.AddReferenceToProject(currentProjectObject, "ObroVik.PP.2003.dll", "ObroVik.PP.2003", this.IsChrome);
						}
					}
									
					// A null reference here means no branch matched or adding the reference
					// returned null; for a recognised wizard name this becomes an exception that
					// the outer catch reports.
					if(referenceItemObject == null)
					{
						retval = wizardResult.wizardResultFailure;
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
							throw new System.Exception("To add new Excel forms you should add an Excel Forms Manager to the add-in module");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
							throw new System.Exception("To add new Outlook forms you should add an Outlook Forms Manager to the add-in module");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
							throw new System.Exception("To add new Word forms you should add an Word Forms Manager to the add-in module");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
							throw new System.Exception("To add new PowerPoint task panes you should add an PowerPoint Task Panes Manager to the add-in module");
					}					

					// IDE prompts are suppressed while the item is added, and the previous setting
					// is restored in the finally block even if adding fails.
					bool oldSuppressUI = application.SuppressUI;
					application.SuppressUI = true;
					try
					{
						ProjectItems projitems = null;

						// The selected folder's own item collection becomes the target when it has
						// one; otherwise the collection supplied by the IDE is used.
						if(this._selectedProjItem != null)
							projitems = this._selectedProjItem.ProjectItems;

						if (projitems == null)
							projitems = _projitems;

						this._currentSubNameSpace = GetSubNameSpace(projitems);

						// For a selected folder, the directory the file is written to becomes the
						// folder's path, so that RenderTemplate writes into it.
						if(this._selectedProjItem != null)
							if(this.ProjectItemIsFolder(this._selectedProjItem))
								this._sNewItemDir = GetProjectItemFirstFileName(this._selectedProjItem);

						// Dispatches on the uppercased project kind; any kind without a case,
						// including an empty one, throws with the diagnostic text attached.
						switch(_sProjectKind.ToUpper())
						{
							case NativeMethods.CSharpProjectKind:
								retval = AddItemToCSharpProject(this._sProjectname, projitems, _sNewItemDir, _sNewItemName, CustomParams);
								break;
							case NativeMethods.VBProjectKind:
								retval = AddItemToVBProject(this._sProjectname, projitems, _sNewItemDir, _sNewItemName, CustomParams);
								break;
							case NativeMethods.ChromeProjectKind:
								retval = AddItemToChromeProject(this._sProjectname, projitems, _sNewItemDir, _sNewItemName, CustomParams);
								break;
							default:
								throw(new System.Exception("Unsupported project type " + _sProjectKind.ToUpper() + "." + Environment.NewLine + "C# "+ NativeMethods.CSharpProjectKind 
									+ Environment.NewLine + "VB " + NativeMethods.VBProjectKind
									+ Environment.NewLine + "Chrome " + NativeMethods.ChromeProjectKind 
									+ Environment.NewLine + sb.ToString()));
						}

						// Runs only after a supported project type was handled, because the
						// default case throws before reaching this line.
						OpenDesigner(currentProject, this._sNewItemName);
					}
					finally
					{
						application.SuppressUI = oldSuppressUI;
					}
					// Success is set only after the finally block has restored SuppressUI.
					retval = wizardResult.wizardResultSuccess;
					if(newRefAdded)
					{
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
							MessageBox.Show("For the task pane to work, you have to add the Excel Task Manager to the add-in module and set it up as described in the product documentation.", "ObroVik 2009 for .NET");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
							MessageBox.Show("For the form to work, you have to add the Outlook Forms Manager to the add-in module and set it up as described in the product documentation.", "ObroVik 2009 for .NET");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
							MessageBox.Show("For the task pane to work, you have to add the Word Task Manager to the add-in module and set it up as described in the product documentation.", "ObroVik 2009 for .NET");
						if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
							MessageBox.Show("For the task pane to work, you have to add the PowerPoint Task Manager to the add-in module and set it up as described in the product documentation.", "ObroVik 2009 for .NET");
					}
				}
				else
				{
					// Unsupported wizard ...
					retval = wizardResult.wizardResultFailure;
				}
			}
			catch(System.Exception e)
			{
                // Every failure in Execute is reported here and turned into a failure result
                // instead of propagating to the IDE.
                OBDELIXExceptionManager.DoError(e, this, "NewFolderFormWizard.Execute");
				retval = wizardResult.wizardResultFailure;
			}
		}

		/// <summary>
		/// Looks through the project's top-level items whose value is a Project. Inside each one,
		/// the first item whose name equals the new file's base name is opened in designer view and
		/// activated. When such a project has no items, its own name is compared instead. Errors go
		/// to the exception dialog.
		/// </summary>
		private void OpenDesigner(Project currentProject, string _sNewItemName)
		{
			try
			{
				object currentItem = null;
				Project selectedItemProject=null;
				ProjectItems _projitems_ = null;
				Window w=null;
				for(int i = 1; i <= currentProject.ProjectItems.Count; i ++)
				{
					currentItem = currentProject.ProjectItems.Item(i);
					selectedItemProject = currentItem as Project;
					if(selectedItemProject != null)
					{
						_projitems_ =  selectedItemProject.ProjectItems;
						if(_projitems_ != null && _projitems_.Count > 0)
						{
							// The inner break only leaves this inner loop, so the scan of the
							// remaining top-level items continues.
							for(int tt = 1; tt <= _projitems_.Count; tt ++)
								if(CompareOBDELIXStrings(_projitems_.Item(tt).Name, Path.GetFileNameWithoutExtension(_sNewItemName)))
								{
									ProjectItem projItem = (ProjectItem)_projitems_.Item(tt);
									w = (Window) projItem.Open(Constants.vsViewKindDesigner);
									w.Activate ();
									break;
								}
						}
						else if(CompareOBDELIXStrings(Path.GetFileNameWithoutExtension(currentProject.ProjectItems.Item(i).Name), Path.GetFileNameWithoutExtension(_sNewItemName)))
						{
							ProjectItem projItem = (ProjectItem)currentProject.ProjectItems.Item(i);
							w = (Window) projItem.Open(Constants.vsViewKindDesigner);
							w.Activate ();
							break;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				OBDELIXExceptionManager.DoError(e, this, "OpenDesigner");
			}
		}

		/// <summary>
		/// Chooses a template number from the wizard name for projects of the C# kind, using "'" as
		/// the line separator; the other AddItemTo methods follow the same pattern with their own
		/// numbers and separators. An unmatched name yields a failure result.
		/// </summary>
		private wizardResult AddItemToCSharpProject(string projectName, ProjectItems projectItems, string newItemDir, string newItemName, object[] customParams)
		{
			string tmpWizardName = ((string)customParams.GetValue(0)).Trim();
			// Each matching branch renders the template into a temporary file and then adds that
			// file to the project.
			if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
				return AddProjectItem(RenderTemplate(5101, newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
				return AddProjectItem(RenderTemplate(6101, newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
				return AddProjectItem(RenderTemplate(7101, newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
				return AddProjectItem(RenderTemplate(8101, newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			else return wizardResult.wizardResultFailure;
		}

		private wizardResult AddItemToChromeProject(string projectName, ProjectItems projectItems, string newItemDir, string newItemName, object[] customParams)
		{
			string tmpWizardName = ((string)customParams.GetValue(0)).Trim();
			if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
				return AddProjectItem(RenderTemplate(5801, newItemName, newItemDir, projectName, projectItems, '@'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
				return AddProjectItem(RenderTemplate(6801, newItemName, newItemDir, projectName, projectItems, '@'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
				return AddProjectItem(RenderTemplate(7801, newItemName, newItemDir, projectName, projectItems, '@'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
				return AddProjectItem(RenderTemplate(8801, newItemName, newItemDir, projectName, projectItems, '@'), projectItems);
			else return wizardResult.wizardResultFailure;
		}

		private wizardResult AddItemToVBProject(string projectName, ProjectItems projectItems, string newItemDir, string newItemName, object[] customParams)
		{
			string tmpWizardName = ((string)customParams.GetValue(0)).Trim();
			if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
				return AddProjectItem(RenderTemplate(5201, newItemName, newItemDir, projectName, projectItems, ';'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXXLFORM"))
				return AddProjectItem(RenderTemplate(6201, newItemName, newItemDir, projectName, projectItems, ';'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXWDFORM"))
				return AddProjectItem(RenderTemplate(7201, newItemName, newItemDir, projectName, projectItems, ';'), projectItems);
			else if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXXPPFORM"))
				return AddProjectItem(RenderTemplate(8201, newItemName, newItemDir, projectName, projectItems, ';'), projectItems);
			else return wizardResult.wizardResultFailure;
		}

		private wizardResult AddItemToJSharpProject(string projectName, ProjectItems projectItems, string newItemDir, string newItemName, object[] customParams)
		{
			string tmpWizardName = ((string)customParams.GetValue(0)).Trim();
			if(this.CompareOBDELIXStrings(tmpWizardName, "WIZARD_NAME = ADXOLFOLDERFORM"))
				return AddProjectItem(RenderTemplate(5301, newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			else return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Returns the first file path the item reports, or an empty string for a null item or an
		/// item with no files; other errors are rethrown with the method name prefixed.
		/// </summary>
		private string GetProjectItemFirstFileName(ProjectItem projectItem)
		{
			if(projectItem == null)
				return System.String.Empty;
			try
			{
				if(projectItem.FileCount > 0)
					return (string)projectItem.get_FileNames(0);
				else
					return System.String.Empty;
			}
			catch(System.Exception ex)
			{
				throw(new System.Exception("GetProjectItemFirstFileName: " + ex.Message));
			}
		}

		/// <summary>
		/// Copies the rendered file into the project and opens it in code view. When the copy ends
		/// up at a different path from the source, the source file is deleted; when the paths are
		/// the same (compared case-insensitively), the file is kept. On error, DoError shows the
		/// dialog and the method returns failure unless Cancel rethrows.
		/// </summary>
		private wizardResult AddProjectItem(string fileName, ProjectItems projectItems)
		{
			try
			{
				ProjectItem projectItem = null;
				projectItem = projectItems.AddFromFileCopy(fileName);
				string firstProjectItemFile = GetProjectItemFirstFileName(projectItem);
				if(!CompareOBDELIXStrings(fileName, firstProjectItemFile))
					File.Delete(fileName);
				projectItem.Open(Constants.vsViewKindCode).Activate();
			}
			catch(Exception ex)
			{
				this.DoError(this, ex);
				return wizardResult.wizardResultFailure;
			}
			return wizardResult.wizardResultSuccess;
		}

		private bool ProjectItemIsFolder(ProjectItem projectItem)
		{
			return this.CompareOBDELIXStrings(projectItem.Kind, ProjectItemKinds.PhysicalFolder);
		}

		/// <summary>
		/// Builds a sub-namespace from a folder's path relative to the project directory. Example:
		/// project file C:\p\A.csproj with a folder path C:\p\Forms\Sub\ gives "\Forms\Sub\", then
		/// ".Forms.Sub.", and after trimming one character from each end, "Forms.Sub". Returns
		/// empty when the parent isn't a folder item.
		/// </summary>
		private string GetSubNameSpace(ProjectItems projectItems)
		{
			try
			{
				string result = string.Empty;
				ProjectItem parent = projectItems.Parent as ProjectItem;
				if(parent == null)
					return result;
				if(ProjectItemIsFolder(parent))
				{
					// if parent is the folder
					string firstFileName = GetProjectItemFirstFileName(parent);
					string curDir = Path.GetDirectoryName(parent.ContainingProject.FileName);
					string s1 = firstFileName.Replace(curDir, string.Empty);
					string result2 = s1.Replace(Path.DirectorySeparatorChar, '.');
					// Both Remove calls assume the relative path begins and ends with a separator;
					// a shorter string makes Remove throw, which the catch rethrows with a prefix.
					result2 = result2.Remove(0, 1);
					result2 = result2.Remove(result2.Length - 1, 1);
					return result2;
				}
				return System.String.Empty;
			}
			catch(System.Exception ex)
			{
				throw(new System.Exception("GetSubNameSpace: " + ex.Message));
			}
		}


		//This method renders template from ADXOLUtils.ADXOLTemplateGenerator and saves to temporary file.
		private string RenderTemplate(int template, string newItemName, string destdir, string projectName, ProjectItems projectItems, char separator)
		{
			FileStream fs = null;
			StreamWriter sw = null;
			object generatorObj = null;

			try
			{
				// The generator is created late-bound from its ProgId, so a missing registration
				// shows up here as a null type and becomes an exception.
				Type generator_type = System.Type.GetTypeFromProgID("ADXOLUtils.ADXOLTemplateGenerator");
				if(generator_type == null) throw new System.Exception("Class ADXOLUtils.ADXOLTemplateGenerator is not registered.");
				generatorObj = Activator.CreateInstance(generator_type);

				string ns = projectName;
				for (int i = 1; i <= projectItems.ContainingProject.Properties.Count; i++)
				{
					if(projectItems.ContainingProject.Properties.Item(i).Name == "DefaultNamespace")
					{
						ns = (string) projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}

				//Get template as one big string.

				string s = Convert.ToString(generatorObj.GetType().InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, generatorObj, new object[] { template}));
				// The template arrives as one string in which the caller's separator character
				// marks line breaks; each piece is expanded and written as its own line.
				string [] lines = s.Split(separator);

				if (lines.Length>0)
				{
					//Do interpolation of strings.

					for(int i = 0; i < lines.Length; ++i)
						lines[i] = ProcessString(lines[i]);

					//Save to file.

					fs = new FileStream(Path.Combine(destdir, newItemName), FileMode.Create, FileAccess.Write);
					// FileMode.Create overwrites any existing file with the same name in the
					// target directory.
					sw = new StreamWriter(fs);
					for (int i=0; i<lines.Length; i++)
						sw.WriteLine(lines[i]);
					sw.Close();
					fs.Close();

					//Return path of this file.

					return Path.Combine(destdir, newItemName);
				}
				else
					Marshal.ReleaseComObject(generatorObj);
			}
			catch (Exception ex)
			{
				// On failure, the error is reported, the COM object is released and the streams
				// are closed; the method then returns an empty string instead of a path.
				this.DoError(this, ex);
				if (generatorObj != null)
					Marshal.ReleaseComObject(generatorObj);

				if (sw != null)
					sw.Close();
				if (fs != null)
					fs.Close();
			}
			return string.Empty;
		}

		private wizardResult ProcessDocument(TextDocument td)
		{
			//
			// Create an edit point
			//
			EditPoint ep = td.StartPoint.CreateEditPoint();
			// Edit points that hold the ends of the current start and end markers during the
			// search.
			EditPoint spO = null;
			EditPoint spT = null;
			EditPoint fnd = null;
			
			try
			{

				TextRanges md = null;
				// Each pass finds the next start marker, locates the matching end marker after it
				// and evaluates the trimmed text between them. The whole block is then replaced
				// with the result, and the search resumes from the end marker's position. A start
				// marker without an end marker aborts with a message box and a cancel result.
				while (ep.FindPattern("[%", 0, ref spO, ref md))
				{
					fnd = spO.CreateEditPoint();
					if (!fnd.FindPattern("%]", 0, ref spT, ref md))
						throw(new System.Exception("Mismatched directive block! No end marker %] found."));
				
					string fragment = spO.GetText(fnd);
					fragment = fragment.Trim();
					string ep_text = this.EvaluateFragment(fragment);
					ep.Delete(spT);
					ep.Insert(ep_text);
					ep.MoveToPoint(spT);
				}
				return wizardResult.wizardResultSuccess;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return wizardResult.wizardResultCancel;
			}
		}

		//This method processes usual string and evaluates preprocessor commands ([% and %])
		
		private string ProcessString(string s)
		{
			try
			{
				// Expands one directive at a time, always the first start marker, until none
				// remain. Example: "A[%FileName%]B" with new item "Form1.cs" yields fragment
				// "FileName" from index 3 to 11; indices 1 to 12 are removed, and "Form1.cs" is
				// inserted to give "AForm1.csB".
				while (s.IndexOf("[%") >= 0)
				{
					int iStartFragment = s.IndexOf("[%");
					int iFragmentStart = iStartFragment + 2;
					int iFragmentEnd = s.IndexOf("%]");
					int iEndFragment = iFragmentEnd + 2;
					// A start marker without any end marker raises an exception, which the catch
					// reports; the string is then returned with its expansions done so far.
					if (iFragmentEnd < 0)
						throw(new System.Exception("No end marker %] found in '" + s + "'!"));
					string fragment = s.Substring(iFragmentStart, iFragmentEnd - iFragmentStart);
					fragment = fragment.Trim();
					string soutput = this.EvaluateFragment(fragment);
					s = s.Remove(iStartFragment, iEndFragment - iStartFragment);
					s = s.Insert(iStartFragment, soutput);
				}				
				return s;
			}
			catch (Exception ex)
			{
				DoError(ex, this, this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
				return s;
			}

		}
		/// <summary>
		/// Maps a directive name (case-sensitive) to its replacement text, using the wizard's
		/// fields. An unrecognised name is returned as visible "[Unknown fragment: ...]" text in
		/// the generated output instead of an error.
		/// </summary>
		private string EvaluateFragment(string fragment)
		{
			string result = "";
			switch (fragment)
			{
				// Emits a language-specific alias import only when the project already has a
				// reference whose name matches the interop assembly name; otherwise the result is
				// empty.
				case "OutlookInterop":

					object currentProjectObject = _projitems.ContainingProject.Object;
					object references = null;
					references = SolutionManager.GetReferences(currentProjectObject, this.IsChrome);

					object referenceItemObject = null;
					referenceItemObject = SolutionManager.FindReference(references, "Microsoft.Office.Interop.Outlook", this.IsChrome);

					if(referenceItemObject != null)
					{
						string refName = string.Empty;
						refName = SolutionManager.ReferenceName(referenceItemObject, this.IsChrome);
						if(this.CompareOBDELIXStrings(refName, "Microsoft.Office.Interop.Outlook"))
						{
							switch(_sProjectKind.ToUpper())
							{
								case NativeMethods.CSharpProjectKind:
									result = "using Outlook = Microsoft.Office.Interop.Outlook;";
									break;
								case NativeMethods.VBProjectKind:
									result = "Imports Outlook = Microsoft.Office.Interop.Outlook";
									break;
								case NativeMethods.JSharpProjectKind:
									result = string.Empty;
									break;
								case NativeMethods.ChromeProjectKind:
									result = "," + Environment.NewLine + "  Microsoft.Office.Interop.Outlook";
									break;
								default:
									throw(new System.Exception("Unsupported project type " + _sProjectKind.ToUpper() + "." + Environment.NewLine + "C# " + NativeMethods.CSharpProjectKind 
										+	Environment.NewLine + "VB " + NativeMethods.VBProjectKind
											+	Environment.NewLine + "Chrome " + NativeMethods.ChromeProjectKind));
							}
						}
					}
					else
						result = String.Empty;
					break;

				// Supplies the base class name for the generated form; projects of the JSharp kind
				// get an empty string, and unknown kinds throw.
				case "ParentClass":
					switch(_sProjectKind.ToUpper())
					{
						case NativeMethods.CSharpProjectKind:
							result = "ObroVik.OL.OBDELIXOlForm"; 
							break;
						case NativeMethods.VBProjectKind:
							result = "ObroVik.OL.OBDELIXOlForm";
							break;
						case NativeMethods.JSharpProjectKind:
							result = string.Empty;
							break;
						case NativeMethods.ChromeProjectKind:
							result = "ObroVik.OL.OBDELIXOlForm"; 
							break;
						default:
							throw(new System.Exception("Unsupported project type " + _sProjectKind.ToUpper() + "." + Environment.NewLine + "C# " + NativeMethods.CSharpProjectKind 
								+	Environment.NewLine + "VB " + NativeMethods.VBProjectKind
								+	Environment.NewLine + "Chrome " + NativeMethods.ChromeProjectKind));
					}
					break;

				case "FullFileName":
					result = Path.Combine(_sNewItemDir, _sNewItemName);
					break;
				case "FileName":
					result = Path.GetFileName(_sNewItemName);
					break;
				case "FileNameBase":
					result = Path.GetFileNameWithoutExtension(_sNewItemName);
					break;
				case "Directory":
					result = _sNewItemDir;
					break;
				case "FullUserName":
					result = GetFullName(Environment.UserDomainName + "\\" + Environment.UserName);
					break;
				case "NameSpace":
					// Combines the project's default namespace with the folder sub-namespace, for
					// example "MyAddin" and "Forms.Sub" give "MyAddin.Forms.Sub". Any failure is
					// swallowed, leaving an empty result.
					try
					{
						EnvDTE.Property propertyItem = _projitems.ContainingProject.Properties.Item("DefaultNamespace");
						result = propertyItem.Value as string + (_currentSubNameSpace.Length > 0 ? "." + _currentSubNameSpace : _currentSubNameSpace);
					}
					catch
					{
					}
					break;
				case "DomainName":
					result = Environment.UserDomainName;
					break;
				case "UserName":
					result = Environment.UserName;
					break;
				case "DomainUserName":
					WindowsIdentity wi = WindowsIdentity.GetCurrent();
					result = wi.Name;
					break;
				case "MachineName":
					result = Environment.MachineName;
					break;
				case "ProjectName":
					result = _sProjectname;
					break;
				case "CurDate":
					// Formatted with the current culture's short date pattern.
					result = System.DateTime.Today.ToShortDateString();
					break;
				default:
					result =  "[Unknown fragment: " + fragment + "]";
					break;
			}

			return result;
		}
		
		private string GetFullName(string strLogin)
		{
			string sFullName="";

			int Pos=strLogin.IndexOf('\\');

			if (Pos==-1)
				Pos=strLogin.IndexOf('@');

			string sDomain,sUser;
			if (Pos!=-1)
			{
				sDomain=strLogin.Substring(0,Pos);
				sUser=strLogin.Substring(Pos+1);
			}
			else
			{
				sDomain=Environment.MachineName;
				sUser=strLogin;
			}

			DirectoryEntry de=null;
			de=new DirectoryEntry("WinNT://"+sDomain+"/"+sUser);
			PropertyCollection Props=de.Properties;
			object o=Props["FullName"].Value;


			sFullName=o.ToString();

			return sFullName;
		}

		/// <summary>
		/// Turns any schema validation event into an exception carrying its severity and message.
		/// </summary>
		private static void ValidationHandler(object sender, ValidationEventArgs args)
		{
			string sException = args.Severity + " " + args.Message;
			throw(new System.Exception(sException));
		}

		/// <summary>
		/// Case-insensitive comparison under wizardLocalization; two null strings compare as equal.
		/// </summary>
		private bool CompareOBDELIXStrings(string str1, string str2)
		{
			if(string.Compare(str1, str2, true, wizardLocalization)==0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Same dialog-and-rethrow-on-Cancel behaviour as the other DoError overload, but without
		/// tracing and with a message built from the sender's type name.
		/// </summary>
		private void DoError(Object sender, System.Exception e)
		{
			string MsgbarString = "Error occured in the code of " + sender.GetType().Name + " . See 'Details' section to get more detailed information about the error.";

			if (OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the add-in installation has fired an exception. ", sender.GetType().FullName), 
						MsgbarString, e, MessageBoxButtons.OKCancel, MessageBoxIcon.Error,
						OBDELIXExceptionManager.UserErrorDefaultButton.Button3) == DialogResult.Cancel)
				throw(e);
		}

	/// <summary>
	/// This class is used to handle calls to the registry.
	/// </summary>
	internal class ComHelper
	{
		/// <summary>
		/// Opens the CLSID key for the type's GUID with write access and creates an empty "Control"
		/// subkey. Nothing happens if the CLSID key doesn't exist, and registry errors are
		/// swallowed after the keys are closed.
		/// </summary>
		public static void ControlRegister(Type t)
		{
			Microsoft.Win32.RegistryKey aKey=null;
			Microsoft.Win32.RegistryKey cKey=null;

			try
			{
				aKey=Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{"+t.GUID.ToString()+"}",true);			
				if(aKey!=null)
				{
					cKey=aKey.CreateSubKey("Control");
					if (cKey!=null)
						cKey.Close();

					aKey.Close();
					
				}
			}
			catch
			{
				if (aKey!=null) aKey.Close();
				if (cKey!=null) cKey.Close();
			}

		}

		/// <summary>
		/// Deletes the "Control" subkey; passing false means a missing subkey raises no error. Any
		/// other error is swallowed after the key is closed.
		/// </summary>
		public static void ControlUnregister(Type t)
		{
			Microsoft.Win32.RegistryKey aKey=null;
			try
			{
				aKey=Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{"+t.GUID.ToString()+"}",true);			
				if(aKey!=null)
				{
					aKey.DeleteSubKey("Control",false);
					aKey.Close();
				}			
			}
			catch
			{
				if (aKey!=null) aKey.Close();
			}

		}
	}

		/// <summary>
		/// Called by COM registration of the assembly so that the "Control" subkey is added for
		/// this class.
		/// </summary>
		[ComRegisterFunctionAttribute]
		public static void RegisterFunction(Type t)
		{
			NewFolderFormWizard.ComHelper.ControlRegister(t);
		}

		/// <summary>
		/// Called when the assembly is unregistered from COM so that the "Control" subkey is
		/// removed.
		/// </summary>
		[ComUnregisterFunctionAttribute]
		public static void UnregisterFunction(Type t)
		{
			NewFolderFormWizard.ComHelper.ControlUnregister(t);
		}
	}
}
