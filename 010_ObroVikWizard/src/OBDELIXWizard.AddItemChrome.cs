/*
 * Adds a new source item to an open project based on a wizard name and a numbered template.
 * AddItemToChromeProject matches the trimmed wizard name from the custom parameters and, for most
 * wizards, adds a fixed set of assembly references. It then passes a template number to
 * RenderTemplateChrome, which returns a file path, and hands that path to AddChromeProjectItem or
 * AddProjectItem. Those helpers add the file, open it in a text editor and save the project.
 * RenderTemplateCSharp fills a template from a COM template generator by replacing placeholder
 * tokens and writes the result to disk; AddVCProjectItem does the adding step for header/source
 * pairs.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using System.Data.SqlClient;
using System.Resources;
using System.Configuration.Install;

using EnvDTE;

namespace ObroVik.Wizard
{
#region OBDELIXWizard

public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
		/// <summary>
		/// Returns wizardResultFailure if the project is rejected, the wizard name matches no
		/// branch, or a branch's checks fail; otherwise it returns whatever the add helper returns
		/// for the rendered file.
		/// </summary>
		private wizardResult AddItemToChromeProject(string projectName, ProjectItems projectItems, string newItemLocation, string newItemName, string productInstallDirectory, bool runSilent, object[] customParams, string sdkRoot) 
		{
			// Rejects the call with a warning box before anything is changed, so no references or
			// files are touched for a foreign project.
			if (!IsOBDELIXProject(projectItems.ContainingProject)) 
			{
                MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return wizardResult.wizardResultFailure;
			}
			References refs = null;
			// RegistryRoot is a registry path, and GetFileName keeps only its last segment, e.g.
			// "Software\Microsoft\VisualStudio\8.0" becomes "8.0"; that short value is passed to
			// every template render.
			var registryName = this.application.RegistryRoot;
			registryName = Path.GetFileName(registryName);
            VSProject vsProj;
			// If the project's Object is not a VSProject, the exception is swallowed and refs
			// stays null, so every branch below skips adding references but still renders the
			// item.
			try
			{
				vsProj = projectItems.ContainingProject.Object as VSProject;
				refs = vsProj.References;
			}
			catch 
			{
				
			}
			// The first custom parameter must be a string holding the wizard name; surrounding
			// whitespace is removed before the comparisons below.
			string wizard_name = ((string) customParams[0]).Trim();
			if (NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = OLPROPERTYPAGEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						// A failing Add is ignored, so the item is still generated even when a
						// reference cannot be added.
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				
				// Only this branch calls SetGACParameter, and it does so before the template is
				// rendered and the item added.
				SetGACParameter(OBDELIXProjectLang.Chrome, projectName, projectItems, registryName);
				// Template 166 is rendered into newItemLocation under newItemName, and the
				// returned path is added to the project.
				return AddChromeProjectItem(RenderTemplateChrome(166, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = ADDINMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				// The add-in module is always rendered unshimmed here; RenderTemplateChrome
				// receives false for the shim flag.
				bool shimed  = false;
				return AddChromeProjectItem(RenderTemplateChrome(158, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, newItemLocation, projectName, shimed, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(162, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = EXCELADDINMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(163, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(169, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(168, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(170, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(167, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = XLWORKSHEETMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(164, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = WDDOCUMENTMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(165, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = CLICKONCEMODULEWIZ")) 
			{
				// This branch adds no references and goes straight to rendering template 198.
				return AddChromeProjectItem(RenderTemplateChrome(198, "WIZARD_NAME = CLICKONCEMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = XLLADDITIONALMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddChromeProjectItem(RenderTemplateChrome(204, "WIZARD_NAME = XLLADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = RTDSERVERMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						// RTD server items get only their own reference, and the file is added
						// with AddProjectItem, which saves the containing project rather than the
						// collection's parent.
						refs.Add("ObroVik.RTD.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				return AddProjectItem(RenderTemplateChrome(159, "WIZARD_NAME = RTDSERVERMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = SMARTTAGMODULEWIZ")) 
			{
				if (refs != null) 
				{
					try 
					{
						refs.Add("ObroVik.SmartTag.2005.dll");
					} 
					catch 
					{
						
					}		
				}
				// Smart tag items produce two files: the second is rendered only when the first
				// was added successfully, and a failed first add falls through to the final
				// failure return.
				if (AddProjectItem(RenderTemplateChrome(160, "WIZARD_NAME = SMARTTAGMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems) == wizardResult.wizardResultSuccess) 
				{
					// The second file's name comes from the first one, e.g. "MyTag.pas" becomes
					// "MyTagImpl.pas", and it is rendered from template 161 into the same folder.
					return AddProjectItem(RenderTemplateChrome(161, "WIZARD_NAME = SMARTTAGMODULEWIZ", Path.GetFileNameWithoutExtension(newItemName) + "Impl.pas", newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
				}
			} 
			else if(NativeMethods.CompareOBDELIXStrings(wizard_name, "WIZARD_NAME = XLLMODULEWIZ")) 
			{
				var loaderAssemblyName = string.Empty;
				// The loader files are expected in a "Loader" subfolder next to the project file.
				var obdelixLoaderFolder = Path.Combine(Path.GetDirectoryName(projectItems.ContainingProject.FullName), "Loader");
				// Without the loader manifest the project is treated as the wrong type and nothing
				// is changed.
				if(!File.Exists(Path.Combine(obdelixLoaderFolder, "adxloader.dll.manifest"))) 
				{
                    MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return wizardResult.wizardResultFailure;
				}
				// The assembly name read from the manifest is used to build the renamed loader
				// file name "adxloader.<name>.dll".
				loaderAssemblyName = this.GetAssemblyNameFromManifest(Path.Combine(obdelixLoaderFolder, "adxloader.dll.manifest"));
				if(loaderAssemblyName != string.Empty) 
				{
					// Accepts the project if either the original adxloader.dll or the already
					// renamed loader exists, so running the wizard a second time after the rename
					// still passes.
					if(!File.Exists(Path.Combine(obdelixLoaderFolder, "adxloader.dll"))&& !File.Exists(Path.Combine(obdelixLoaderFolder, "adxloader." + loaderAssemblyName + ".dll"))) 
					{
                        MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return wizardResult.wizardResultFailure;
					}
				}
				else 
				{
                    // An empty assembly name from the manifest is also reported as the wrong
                    // project type.
                    MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return wizardResult.wizardResultFailure;
				}

				if (refs != null) 
				{
					try 
					{
						refs.Add("Extensibility.dll");
						refs.Add("System.Configuration.Install.dll");
						refs.Add("ObroVik.MSO.2005.dll");
					} 
					catch 
					{
						
					}		
                    // In this branch the loader rename, the template render and the manifest
                    // update all run only when refs was obtained.
                    if (loaderAssemblyName != string.Empty) 
                    {
                        // The rename happens only while the unrenamed adxloader.dll is present;
                        // once it has been moved, later runs skip this block.
                        if (File.Exists(Path.Combine(obdelixLoaderFolder, "adxloader.dll"))) 
                        {
                            try 
                            {
                                string newFileName = Path.Combine(obdelixLoaderFolder, "adxloader." + loaderAssemblyName + ".dll");
                                // File.Move throws if the target name already exists; that and any
                                // failure in ModifySetupProject are swallowed, and the template is
                                // still rendered.
                                File.Move(Path.Combine(obdelixLoaderFolder, "adxloader.dll"), newFileName);
                                // The setup project is told about the new loader file name only
                                // after the move succeeded, because both calls share one try
                                // block.
                                this.ModifySetupProject(projectName, projectItems.ContainingProject, "adxloader." + loaderAssemblyName + ".dll");
                            } 
                            catch 
                            {
                            }
                        }
                        // Template 195 is added with AddProjectItem, and its result becomes this
                        // branch's return value.
                        var wRes = AddProjectItem(RenderTemplateChrome(195, "WIZARD_NAME = XLLMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, registryName), projectItems);
                        if (wRes == wizardResult.wizardResultSuccess) 
                        {
                            // The manifest is updated with the class name only after a successful
                            // add, e.g. "MyXll.pas" writes "MyXll", so a failed add leaves the
                            // manifest unchanged.
                            this.SetXllClassNameInManifest(Path.Combine(obdelixLoaderFolder, "adxloader.dll.manifest"), Path.GetFileNameWithoutExtension(newItemName));
                        }
                        return wRes;
                    }
				}
			}
			// Reached when no wizard name matched, when the smart tag first add failed, or when
			// the XLL branch had no references object.
			return wizardResult.wizardResultFailure;
		}
	
		/// <summary>
		/// Adds an existing file to the collection, opens it in the text view, activates that
		/// window and saves the containing project; any exception is reported through DoError and
		/// turned into wizardResultFailure.
		/// </summary>
		private wizardResult AddProjectItem(string fileName, ProjectItems projectItems) 
		{
			try 
			{
                ProjectItem projItm = projectItems.AddFromFile(fileName);
                Window win = projItm.Open(Constants.vsViewKindTextView);
                win.Activate();
				// Saving under the project's own FullName writes the project file in place right
				// after the item is added.
				projectItems.ContainingProject.Save(projectItems.ContainingProject.FullName);
				return wizardResult.wizardResultSuccess;
			} 
			catch (Exception e) 
			{
				NativeMethods.DoError(this, e);
			}
			return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Works like AddProjectItem but saves the Project that is the collection's Parent rather
		/// than its ContainingProject.
		/// </summary>
		private wizardResult AddChromeProjectItem(string fileName, ProjectItems projectItems) 
		{
			try 
			{
				ProjectItem projItm = projectItems.AddFromFile(fileName);
                Window win = projItm.Open(Constants.vsViewKindTextView);
                win.Activate();
				// The as-cast gives null when the collection's parent is not a Project, and the
				// Save call then throws into the catch below, which reports the error.
				Project projectToSave = projectItems.Parent as Project;
				projectToSave.Save(projectToSave.FullName);
				return wizardResult.wizardResultSuccess;
			}
			catch (Exception e) 
			{
				NativeMethods.DoError(this, e);
			}
			return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Adds a header file and, when given, a source file, then opens the header and saves the
		/// project through late binding, returning success or failure like the other add helpers.
		/// </summary>
		private wizardResult AddVCProjectItem(string fileNameH, string fileNameCpp, ProjectItems projectItems, string vsVersion, bool designSupport) 
		{
			try 
			{
				ProjectItem itm;
				// An empty fileNameCpp means only the header is added.
				if (fileNameCpp != string.Empty) 
				{
					itm = projectItems.AddFromFile(fileNameCpp);
				}
				// The header is added last, so itm refers to the header item when FileType is set
				// and when the editor window is opened.
				itm = projectItems.AddFromFile(fileNameH);
				// FileType is set only when vsVersion is one of 7.1, 8.0, 9.0 or 10.0 and
				// designSupport is true; any other version skips it.
				if (NativeMethods.CompareOBDELIXStrings(vsVersion, "7.1") || NativeMethods.CompareOBDELIXStrings(vsVersion, "8.0") 
                    || NativeMethods.CompareOBDELIXStrings(vsVersion, "9.0") || NativeMethods.CompareOBDELIXStrings(vsVersion, "10.0")) 
				{
					if (designSupport) 
					{
						// Sets the item's FileType property to 1 by reflection, because the item's
						// Object is only known at run time.
						itm.Object.GetType().InvokeMember("FileType", BindingFlags.SetProperty, null, itm.Object, new object[] {1});
					}
				}
			
                Window win = itm.Open(Constants.vsViewKindTextView);
                win.Activate();

				// Save is invoked by reflection on the project's automation object rather than on
				// the Project itself.
				var prj = projectItems.ContainingProject.Object;
				prj.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, prj, null);
				return wizardResult.wizardResultSuccess;
			}  
			catch (Exception e) 
			{
				NativeMethods.DoError(this, e);
			}
			return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Returns the full path of the written file, or an empty string when the generator cannot
		/// be created or any step throws.
		/// </summary>
		private string RenderTemplateCSharp(int template, string templateName, string newItemName, string destdir, 
                                            string projectName, bool shimed, string sdkRoot, string vsVersion, object[] parameters) 
		{
			FileStream fStream = null;
			StreamWriter sWriter = null;

			Object tplGenInstance = null;
			try 
			{
				// The template generator is a COM class found by ProgID; if it is not registered,
				// the exception raised here goes to the catch and the method returns "".
				Type type = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator");
				if (null == type) 
				{
					throw new Exception("Class TemplateGenerator is not registered.");
				}
				tplGenInstance = Activator.CreateInstance(type);

				string NSpaceProp = projectName;
				// Project properties are searched with indexes from 1 to Count inclusive, and the
				// first property named DefaultNamespace wins; without one, the project name is
				// used as the namespace.
				for (int i = 1; i<= projectItems.ContainingProject.Properties.Count; i++) 
				{
					if (projectItems.ContainingProject.Properties.Item(i).Name == "DefaultNamespace") 
					{
						NSpaceProp = (string) projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}
                
				// The class name is the new file name without its extension, e.g. "MyAddin.cs"
				// gives "MyAddin".
				string newClassName = Path.GetFileNameWithoutExtension(newItemName);
				// The generator's template text is split at apostrophes, and each piece is later
				// written with WriteLine, so "a'b" becomes two lines "a" and "b".
				string[] lines = Convert.ToString(tplGenInstance.GetType().InvokeMember("GetTemplate", 
					BindingFlags.InvokeMethod, null, tplGenInstance, new object[] {template})).Split('\'');
				if (lines.Length > 0) 
				{
					for (int nLine = 0; nLine < lines.Length; nLine++)
					{
						// Placeholders are replaced per line according to the wizard name; a name
						// that matches no case leaves the text unchanged but it is still written.
						switch(templateName) 
						{
							case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_CLASS_NAME%", newClassName);
								// Each line that contains the GUID placeholder gets its own newly
								// generated GUID, upper-cased by ToUpperOBDELIXString.
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								break;
							case "WIZARD_NAME = ADDINMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_MODULE_NAME%", projectName);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								
								if (shimed) 
								{
									// With shimming, the placeholder becomes a ShimProgID
									// assignment, e.g. project "Proj" and class "MyAddin" give
									// this.ShimProgID = "Proj_MyAddinShim.Proxy";.
									lines[nLine] = lines[nLine].Replace("%SAFE_SHIMPROGID_PROPERTY%", "this.ShimProgID = \"" + projectName + "_" + newClassName + "Shim.Proxy\";");
								}
								else 
								{
									lines[nLine] = lines[nLine].Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
								}
								
								// Only occurrences of "AddinModule" preceded by a space are
								// renamed, e.g. "class AddinModule" becomes "class MyAddin", while
								// names such as "ExcelAddinModule" stay as they are.
								lines[nLine] = lines[nLine].Replace(Convert.ToChar(32) + "AddinModule",  Convert.ToChar(32) + newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
								lines[nLine] = lines[nLine].Replace("%SAFE_HOST_NAMESPACE%", string.Empty);
								lines[nLine] = lines[nLine].Replace("%SAFE_HOST_ACCESS%", string.Empty);
							  
								break;
							case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_CLASS_NAME%", newClassName);
								break;
							case "WIZARD_NAME = EXCELADDINMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
                                lines[nLine] = lines[nLine].Replace(Convert.ToChar(32) + "ExcelAddinModule", Convert.ToChar(32) + newClassName);
								break;
							case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
							case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
							case "WIZARD_NAME = CLICKONCEMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_CLASS_NAME%", newClassName);
								break;
							case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
							case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_CLASS_NAME%", newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								break;
							case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_CLASS_NAME%", newClassName);
								break;
							case "WIZARD_NAME = RTDSERVERMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_MODULE_NAME%", projectName);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace(Convert.ToChar(32) + "RTDServerModule", Convert.ToChar(32) + newClassName);
								break;
							case "WIZARD_NAME = SMARTTAGMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								// The plain namespace token is replaced first; this does not touch
								// the _TOLOWER token, because that token has an underscore, not a
								// percent sign, after NAME.
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", NSpaceProp.ToLower(CultureInfo.InvariantCulture));
								lines[nLine] = lines[nLine].Replace("%SAFE_MODULE_NAME%", projectName);
								lines[nLine] = lines[nLine].Replace("%SAFE_USE_SHIM%", "false");
                                lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								// %SAFE_GUID% does not match inside %SAFE_GUID1% or %SAFE_GUID2%,
								// so each of the three tokens gets a separate GUID.
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));

								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace(Convert.ToChar(32) + "SmartTagModule", Convert.ToChar(32)+ newClassName);
                                // References prefixed with a dot get the class name with "Impl"
                                // removed, e.g. "MyTagImpl" turns ".SmartTagModule" into ".MyTag".
                                lines[nLine] = lines[nLine].Replace(".SmartTagModule", "." + newClassName.Replace("Impl", ""));
								break;
							case "WIZARD_NAME = XLLMODULEWIZ":
								lines[nLine] = lines[nLine].Replace("%SAFE_NAMESPACE_NAME%", NSpaceProp);
								lines[nLine] = lines[nLine].Replace("%SAFE_MODULE_NAME%", projectName);
								lines[nLine] = lines[nLine].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(System.Guid.NewGuid().ToString()));
								lines[nLine] = lines[nLine].Replace("%SAFE_PROGID%", projectName + "." + newClassName);
								lines[nLine] = lines[nLine].Replace(Convert.ToChar(32) + "XLLModule",  Convert.ToChar(32) + newClassName);
								// The XLL template renames both the space-prefixed and the
								// dot-prefixed "XLLModule" occurrences to the new class name.
								lines[nLine] = lines[nLine].Replace(".XLLModule", "." + newClassName);
								lines[nLine] = lines[nLine].Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
								lines[nLine] = lines[nLine].Replace("%SAFE_HOST_NAMESPACE%", string.Empty);
								lines[nLine] = lines[nLine].Replace("%SAFE_HOST_ACCESS%", string.Empty);
							  
								break;
						}
					}
					// FileMode.Create overwrites any existing file of the same name in destdir.
					fStream = new FileStream(Path.Combine(destdir, newItemName),FileMode.Create, FileAccess.Write);
					sWriter = new StreamWriter(fStream);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        sWriter.WriteLine(lines[i]);
                    }
					sWriter.Close();
					fStream.Close();
					// The shim project is inserted only for a shimmed item whose file now exists,
					// and the same generator instance is passed on for its templates.
					if (shimed && File.Exists(Path.Combine(destdir, newItemName)))
					{
						this.InsertShimProject(OBDELIXNewProjectType.Addin, OBDELIXProjectLang.CSharp, projectName, projectItems, newClassName, vsVersion, sdkRoot, tplGenInstance);
					}
                    return Path.Combine(destdir, newItemName);
				}
				
				Marshal.ReleaseComObject(tplGenInstance);
                
			} 
			catch(Exception e) 
			{
                // The error is reported first; then the COM generator is released and any open
                // writer and stream are closed before "" is returned.
                NativeMethods.DoError(this, e);
				if (tplGenInstance != null) Marshal.ReleaseComObject(tplGenInstance);
				if (sWriter != null) sWriter.Close();
				if (fStream != null) fStream.Close();
			}
            return "";
		}

	}
#endregion
}
