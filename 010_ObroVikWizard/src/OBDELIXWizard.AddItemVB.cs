/*
 * Adds one new Visual Basic item to a Visual Studio project through the EnvDTE automation model,
 * picking the template from the wizard name passed in customParams[0]. The project's References
 * collection is read once through late-bound reflection on project.Object, and the same object is
 * then used by whichever branch runs to add missing assemblies. The host's registry root is cut
 * down to its last path segment and handed to every template render. The order of steps is fixed:
 * check the project type, edit references, render the template, then hand the rendered text to
 * AddProjectItem. The XLL module branch does more: it checks the Loader folder and its manifest
 * before anything else, renames the loader DLL and updates the setup project, and writes the new
 * class name into the manifest only after the item was added.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Configuration;
using EnvDTE;
using System.Resources;

namespace ObroVik.Wizard
{
	public partial class OBDELIXWizard : IDTWizard, System.Windows.Forms.IWin32Window
	{
        /// <summary>
        /// Adds one VB item to an ObroVik project, chosen by the wizard name in
        /// customParams[0]. Most branches follow the same three steps: add any missing library
        /// references, render the matching VB template, and add the rendered item. The first branch
        /// whose name matches returns, so the order of the checks decides nothing as long as the
        /// names stay distinct.
        /// </summary>
        private wizardResult AddItemToVBProject(string projectName, ProjectItems projectItems, string newItemLocation, 
			string newItemName, string productInstallDirectory, bool runSilent, object[] customParams, string sdkRoot)
		{
			// Stays null when the reflection call below throws; every branch tests it, so
			// reference edits are skipped and the item is still rendered.
			object objReferences = null;
			// Every branch depends on this check. A project that is not an ObroVik project
			// gets a warning box and a failure result before anything is changed.
			if (!IsOBDELIXProject(projectItems.ContainingProject))
			{
				// The same message and failure result are reused by the XLL branch for its own
				// loader checks, so the user cannot tell from the dialog which check failed.
				MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returning here means no reference is added and no template is rendered for a
                // project that fails the type check.
                return wizardResult.wizardResultFailure;
			}
			// The full registry root is a backslash-separated path; Path.GetFileName keeps only
			// its last segment, so a root of "A\\B\\C" becomes "C" before it reaches any template.
			string registryRoot = this.application.RegistryRoot;
			registryRoot = Path.GetFileName(registryRoot);
			try
			{
				// The project that owns the target folder, not the currently selected one, is the
				// one whose references are edited.
				Project project = projectItems.ContainingProject;
				// References is read by name through InvokeMember because project.Object is typed
				// as object here; any exception leaves objReferences null rather than stopping the
				// wizard.
				objReferences = project.Object.GetType().InvokeMember("References", BindingFlags.GetProperty, null, project.Object, null);
			}
			catch
			{
			}

			// Holders for the result of each late-bound Find or Add call; they carry nothing from
			// one branch to the next, since each branch assigns them before use.
			object objPropertyReferences;
			// Used as the value for both CopyLocal and SpecificVersion; it is set to false before
			// each of the two property writes.
			bool bCopyLocal;
			object objRefRTDLib;
			object objRef3;
			object objRef4;

			// Trim strips surrounding whitespace so a padded entry still matches; a null or
			// non-string first element throws here before any branch runs.
			string strWizardName = ((string)customParams[0]).Trim();
			// Every branch passes this same literal on to RenderTemplateVB, so the match string
			// and the wizard name given to the template must stay in step if either is changed.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLPROPERTYPAGEWIZ"))
			{
				// All reference edits for the branch share one try, so the first failing Find, Add
				// or property write skips the rest of the reference steps while the template is
				// still rendered and added.
				try
				{
					if (objReferences != null)
					{
						// Find returns null when no reference with that name is present, so Add
						// runs only on the first use and running the wizard again does not add a
						// duplicate.
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						// The three assemblies are checked in a fixed order, and each Find is
						// independent of the one before it, so an existing reference to one does
						// not stop the others from being added.
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							// Add returns the new reference object, which is kept so its
							// properties can be set by reflection on the next lines.
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							// CopyLocal and SpecificVersion are set to false only for a reference
							// that was just added; a reference that already existed keeps whatever
							// settings it had.
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                
			    // This branch alone calls SetGACParameter, and it does so before the template is
			    // rendered, using the trimmed registry root.
			    SetGACParameter(OBDELIXProjectLang.VB, projectName, projectItems, registryRoot);
                // The rendered text is passed straight to AddProjectItem, and its result becomes
                // this method's result, so a failed add is reported as failure to the caller.
                string script = RenderTemplateVB(TemplateType96.OlPropertyPageVB, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation,
                                    projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
            }
			// Adds the same three references as the property page branch but skips
			// SetGACParameter.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = ADDINMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}

            	// The local only gives the boolean argument a name; it is false here, as the
            	// literal is in every other branch.
            	bool addDefaultAddinProject = false;
                string script = RenderTemplateVB(TemplateType96.AddinModuleVB, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, 
                                        newItemLocation, projectName, addDefaultAddinProject, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// From here on, each module or event class branch repeats the same reference block and
			// differs only in the template type and the wizard name passed to the renderer.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}

                string script = RenderTemplateVB(TemplateType96.AddinAdditionalModuleVB, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// The Excel add-in module uses the same three references as the general add-in module;
			// only the template differs.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = EXCELADDINMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.ExcelAddinModuleVB, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}

			// The three Outlook event class branches that follow are matched by different
			// literals; OLITEMSEVENTSCLASSWIZ and OLITEMEVENTSCLASSWIZ differ only by one letter,
			// so a typo in either one sends the request to the other template.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.OlItemsEventsClassVB, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// Renders the folders events class once the same three references are in place.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.OlFoldersEventsClassVB, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// Renders the single item events class, distinct from the items events class matched
			// above.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.OlItemEventsClassVB, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// Renders the worksheet events class after ensuring the same reference set.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.XlWorksheetEventsClassVB, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// Renders the worksheet module after ensuring the same reference set.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLWORKSHEETMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.XlWorksheetModuleVB, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}

			// Renders the document module after ensuring the same reference set.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = WDDOCUMENTMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.WdDocumentModuleVB, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// This branch touches no references at all, so it behaves the same whether or not
			// objReferences could be read.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = CLICKONCEMODULEWIZ"))
			{
                string script = RenderTemplateVB(TemplateType96.ClickOnceModuleVB, "WIZARD_NAME = CLICKONCEMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}


			// Unlike the XLL module branch further down, this one makes no Loader folder or
			// manifest check before rendering.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLLADDITIONALMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						if (null == objPropertyReferences)
						{
							objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
						}
						objPropertyReferences = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
						if (null == objPropertyReferences)
						{
							objPropertyReferences = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
							bCopyLocal = false;
							objPropertyReferences.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objPropertyReferences, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.XllAdditionalModuleVB, "WIZARD_NAME = XLLADDITIONALMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}
			// Only the RTD assembly is ensured here; the three references added by the other
			// branches are not checked or added.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = RTDSERVERMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						// Uses its own holder variable for the RTD reference, which follows the
						// same find, add, then clear CopyLocal and SpecificVersion pattern.
						objRefRTDLib = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.RTD.2005.dll"});
						if (null == objRefRTDLib)
						{
							objRefRTDLib = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.RTD.2005.dll"});
							bCopyLocal = false;
							objRefRTDLib.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objRefRTDLib, new object[] {bCopyLocal});
							bCopyLocal = false;
							objRefRTDLib.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objRefRTDLib, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
                string script = RenderTemplateVB(TemplateType96.RtdServerModuleVB, "WIZARD_NAME = RTDSERVERMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot);
                return AddProjectItem(script, projectItems);
			}

			// This test is the if of an if-else whose else holds the XLL module check, so the XLL
			// branch is reached only when this name does not match.
			if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = SMARTTAGMODULEWIZ"))
			{
				try
				{
					if (objReferences != null)
					{
						// Only the smart tag assembly is ensured for this branch.
						objRef3 = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.SmartTag.2005.dll"});
						if (null == objRef3)
						{
							objRef3 = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.SmartTag.2005.dll"});
							bCopyLocal = false;
							objRef3.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objRef3, new object[] {bCopyLocal});
							bCopyLocal = false;
							objRef3.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objRef3, new object[] {bCopyLocal});
						}
					}
				}
				catch
				{
				}
				// Two items are produced: the module from SmartTagModuleVB is added first, and the
				// second item is attempted only when that add reports success.
				if (AddProjectItem(RenderTemplateVB(TemplateType96.SmartTagModuleVB, "WIZARD_NAME = SMARTTAGMODULEWIZ", newItemName,
                                        newItemLocation, projectName, false, sdkRoot, registryRoot), projectItems) == wizardResult.wizardResultSuccess)
				{
					// The second item's name is the first one's base name plus "Impl.vb", so
					// "Tags.vb" gives "TagsImpl.vb"; it is rendered with the same wizard name as
					// the first, and its add result is returned. If the first add failed, control
					// leaves the if-else and ends in the failure at the end of the method.
					return AddProjectItem(RenderTemplateVB(TemplateType96.SmartTagAdditionalModuleVB, "WIZARD_NAME = SMARTTAGMODULEWIZ",
                                        Path.GetFileNameWithoutExtension(newItemName) + "Impl.vb", newItemLocation,
                                        projectName, false, sdkRoot, registryRoot), projectItems);
				}
			}
			else
			{
				// The XLL module branch checks the project's loader files before it edits
				// references, so a project without them fails with no change made.
				if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLLMODULEWIZ"))
				{
					string manifestAssemblyName = string.Empty;
					// The loader folder sits next to the project file, so a project at
					// "Work\\A.vbproj" gives "Work\\Loader".
					string loaderFolder = Path.Combine(Path.GetDirectoryName(projectItems.ContainingProject.FullName), "Loader");
					// The manifest must exist before anything else is read, because the assembly
					// name used below comes from it.
					if (!File.Exists(Path.Combine(loaderFolder, "adxloader.dll.manifest")))
					{
						MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return wizardResult.wizardResultFailure;
					}
					// GetAssemblyNameFromManifest returns the name the loader file is renamed to;
					// an empty result is treated as the wrong project type.
					manifestAssemblyName = this.GetAssemblyNameFromManifest(Path.Combine(loaderFolder, "adxloader.dll.manifest"));
					if (manifestAssemblyName != string.Empty)
					{
						// Either the loader under its plain name or the one already renamed with
						// the manifest name must be present; with a manifest name of "Xl", either
						// "adxloader.dll" or "adxloader.Xl.dll" passes this check.
						if (!(File.Exists(Path.Combine(loaderFolder, "adxloader.dll")) 
                            || File.Exists(Path.Combine(loaderFolder, "adxloader." + manifestAssemblyName + ".dll"))))
						{
							MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return wizardResult.wizardResultFailure;
						}
					}
					else
					{
						MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return wizardResult.wizardResultFailure;
					}
					// When the references collection could not be read, none of the steps below
					// run and control falls through to the failure result at the end, so no item
					// is added.
					if (objReferences != null)
					{
						// The same three references as in the other add-in branches are ensured,
						// inside their own try so a failure here does not stop the loader rename
						// or the render.
						try
						{
							objRef4 = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
							if (null == objRef4)
							{
								objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"Extensibility.dll"});
							}
							objRef4 = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
							if (null == objRef4)
							{
								objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"System.Configuration.Install.dll"});
							}
							objRef4 = objReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
							if (null == objRef4)
							{
								objRef4 = objReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objReferences, new object[] {"ObroVik.MSO.2005.dll"});
								bCopyLocal = false;
								objRef4.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, objRef4, new object[] {bCopyLocal});
								bCopyLocal = false;
								objRef4.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, objRef4, new object[] {bCopyLocal});
							}
						}
						catch
						{
						}
						// The empty-name case has already returned above, so at this point this
						// test always passes.
						if (manifestAssemblyName != string.Empty)
						{
							// The rename runs only while the loader still has its plain name; once
							// it has been renamed, later runs go straight to rendering the module.
							if (File.Exists(Path.Combine(loaderFolder, "adxloader.dll")))
							{
								// A failure anywhere in the removal, the move or the setup project
								// update is swallowed, and the item is still rendered and added
								// below.
								try
								{
									// With a manifest name of "Xl", the loader becomes
									// "adxloader.Xl.dll" in the same folder.
									string destFileName = Path.Combine(loaderFolder, "adxloader." + manifestAssemblyName + ".dll");
									// EnvDTE item collections are indexed from 1, so the loop runs
									// from 1 to Count inclusive.
									for (int i = 1; i <= projectItems.Count; i++)
									{
										// Only the first top-level item named "Loader" is
										// searched; an empty folder ends the search without
										// removing anything.
										if (NativeMethods.CompareOBDELIXStrings(projectItems.Item(i).Name, "Loader"))
										{
											ProjectItem projectItem = projectItems.Item(i);
											if (projectItem.ProjectItems.Count <= 0)
											{
												break;
											}
											for (int j = 1; j <= projectItem.ProjectItems.Count; j++)
											{
												// The entry for the plain-named loader is removed
												// from the project before the file is moved, so the
												// project does not keep an entry for a file name
												// that will no longer exist.
												if (NativeMethods.CompareOBDELIXStrings(projectItem.ProjectItems.Item(j).Name, "adxloader.dll"))
												{
													projectItem.ProjectItems.Item(j).Remove();
													break;
												}
											}
											// Stops the outer loop after the Loader folder has
											// been handled, whether or not a matching entry was
											// found.
											break;
										}
									}
									// File.Move throws when the target name already exists, for
									// example when both loader files are present; the catch then
									// also skips the setup project update on the next line.
									File.Move(Path.Combine(loaderFolder, "adxloader.dll"), destFileName);
									// The setup project is updated with the new loader file name
									// only after the move succeeded.
									this.ModifySetupProject(projectName, projectItems.ContainingProject, "adxloader." + manifestAssemblyName + ".dll");
								}
								catch
								{
								}
							}
							// The module is rendered whether or not the rename above ran or
							// failed; only the add result decides what happens next.
							wizardResult tempResult = AddProjectItem(RenderTemplateVB(TemplateType96.XllModuleVB,
                                        "WIZARD_NAME = XLLMODULEWIZ", newItemName, newItemLocation, projectName, false,
                                        sdkRoot, registryRoot), projectItems);
                            if (tempResult == wizardResult.wizardResultSuccess)
							{
								// The manifest gets the new item's name without its extension, so
								// "Functions.vb" writes "Functions"; this happens only after a
								// successful add, so a failed add leaves the manifest unchanged.
								this.SetXllClassNameInManifest(Path.Combine(loaderFolder, "adxloader.dll.manifest"), Path.GetFileNameWithoutExtension(newItemName));
							}
							// The add result is returned even when the manifest could not be
							// updated, since that call's outcome is not checked here.
							return tempResult;
						}
					}
				}
			}
            // Reached when no wizard name matched, when the first smart tag item failed to add, or
            // when the XLL branch could not read the references collection.
            return wizardResult.wizardResultFailure;
        }
	}
}
