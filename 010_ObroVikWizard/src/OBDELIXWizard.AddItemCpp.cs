/*
 * Adds a new item of a chosen kind to an existing C++ project by matching the trimmed first custom
 * parameter against a fixed set of wizard names. It checks the project kind, takes the host
 * version from the last segment of the DTE registry root, and for versions 7.1 to 10.0 reaches the
 * project's References collection by late binding. Each branch adds its assemblies, renders a
 * header and an implementation text from a pair of template indices chosen by the active
 * configuration's ManagedExtensions value, and returns what AddVCProjectItem reports. The XLL
 * branch also prepares the Loader folder and its manifest.
 */
namespace ObroVik.Wizard
{
	#region Using directives

	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Configuration.Install;

	using Microsoft.Win32;
	using EnvDTE;
	#endregion

	public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
		/// <summary>
		/// Every path ends in a wizardResult. An unknown wizard name, or a branch that does not
		/// return on its own, reaches the failure return at the end. The warning dialogs here are
		/// the only feedback given to the user on failure.
		/// </summary>
		private EnvDTE.wizardResult AddItemToCppProject(string projectName, ProjectItems projectItems, 
			string newItemLocation, string newItemName, string productInstallDirectory, object[] customParams, 
			string sdkRoot)
		{
			// refs stays null unless the version check below succeeds and the late-bound lookup
			// works. Every branch tests it before adding references, so adding references is
			// skipped rather than failing the wizard.
			object refs = null;
			// The project that owns projectItems must pass this check before anything is read or
			// changed, so a refused project is left untouched.
			if (!IsOBDELIXProject(projectItems.ContainingProject))
			{
                System.Windows.Forms.MessageBox.Show("The wrong project type.", "ObroVik .NET", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return wizardResult.wizardResultFailure;
			}
			// RegistryRoot is a registry path whose last segment is the version. For example a
			// root ending in "\8.0" yields "8.0" after GetFileName below.
			string AXVersion = ((_DTE)application).RegistryRoot as String;
			AXVersion = Path.GetFileName(AXVersion);
			// Only these four version strings get a References object. For any other value refs
			// stays null, and items are still added without new references.
			if (NativeMethods.CompareOBDELIXStrings(AXVersion, "7.1") || NativeMethods.CompareOBDELIXStrings(AXVersion, "8.0") || 
				NativeMethods.CompareOBDELIXStrings(AXVersion, "9.0") || NativeMethods.CompareOBDELIXStrings(AXVersion, "10.0"))
			{
				try
				{
					// The project object is reached by name through reflection rather than through
					// a typed interface. Any failure is swallowed and leaves refs null.
					object Ax = projectItems.ContainingProject.Object;
					refs = Ax.GetType().InvokeMember("References", BindingFlags.GetProperty, null, Ax, null);
				}
				catch
				{
				}
			}
			// Trim lets a parameter padded with spaces still match the fixed wizard names compared
			// below. customParams must hold a string at index 0, or the cast throws before any
			// branch runs.
			string myParam = ((string) customParams[0]).Trim();
			// The active configuration object is also late bound. Unlike the reference lookup this
			// read is not guarded, so an exception here leaves the method before any item is
			// added.
			object activeConfiguration = projectItems.ContainingProject.ConfigurationManager.ActiveConfiguration.Object;
			// The integer read here picks which template index pair each branch renders. Only the
			// value 4 selects the second pair in the branches that test it.
			int useOfMfcInt = Convert.ToInt32(activeConfiguration.GetType().InvokeMember(
				"ManagedExtensions", BindingFlags.GetProperty, null, activeConfiguration, null));
			
			// The branches are tried in order and the first match wins. Each one returns, so at
			// most one kind of item is added per call.
			if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = OLPROPERTYPAGEWIZ"))
			{
				// The same three references are added in this order in most branches. The third
				// reference's result is kept so its CopyLocal can be turned off.
				if (refs != null)
				{
					try 
					{
						// If any Add throws, the remaining Adds in this block are skipped, but the
						// earlier ones are kept and the item is still generated.
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						// CopyLocal is set to false only on the third reference. The first two
						// keep whatever default the Add call gave them.
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				// This branch alone calls SetGACParameter, passing the host version, so it only
				// takes effect for 8.0, 9.0 and 10.0 and is skipped for 7.1.
				SetGACParameter(OBDELIXProjectLang.CPP, projectName, projectItems, AXVersion);
				// Both calls share the same wizard name, item name, location and version. Only the
				// index pair differs between the two arms.
				if (useOfMfcInt != 4)
				{
                    return AddVCProjectItem(RenderTemplateCpp(0, 152, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
                        RenderImplTemplateCpp(0, 39, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
				else
				{
                    return AddVCProjectItem(RenderTemplateCpp(12, 21, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
                        RenderImplTemplateCpp(22, 39, "WIZARD_NAME = OLPROPERTYPAGEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = ADDINMODULEWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				// useTemplate is always false here. It is kept as a local so both arms pass the
				// same value.
				bool useTemplate = false;
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 133, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, newItemLocation, projectName, useTemplate, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 132, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, newItemLocation, projectName, 
						useTemplate, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(7, 19, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, newItemLocation, projectName, useTemplate, sdkRoot, AXVersion),
						RenderImplTemplateCpp(9, 20, "WIZARD_NAME = ADDINMODULEWIZ", newItemName, newItemLocation, projectName, 
						useTemplate, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 140, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 141, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(89, 91, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(90, 92, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = EXCELADDINMODULEWIZ"))
			{
				// This branch and the two event-class branches after it pass false as the last
				// argument to AddVCProjectItem, where the other branches pass true.
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					// The first index passed to RenderTemplateCpp and to RenderImplTemplateCpp
					// differs by one in these arms, so header and implementation come from
					// neighbouring template entries.
					return AddVCProjectItem(RenderTemplateCpp(0, 142, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 143, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 96, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 97, "WIZARD_NAME = EXCELADDINMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 151, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 150, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 104, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 103, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 147, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 146, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 106, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 105, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 148, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 149, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 110, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 109, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 144, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 145, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 117, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 116, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, false);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = XLWORKSHEETMODULEWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 153, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 154, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 121, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 122, "WIZARD_NAME = XLWORKSHEETMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = WDDOCUMENTMODULEWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (useOfMfcInt != 4)
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 155, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 156, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
				else
				{
					return AddVCProjectItem(RenderTemplateCpp(0, 129, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 130, "WIZARD_NAME = WDDOCUMENTMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
				}
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = CLICKONCEMODULEWIZ"))
			{
				// This branch adds no references and passes String.Empty in place of
				// implementation text, so only one rendered text is handed to AddVCProjectItem.
				return AddVCProjectItem(RenderTemplateCpp(0, 197, "WIZARD_NAME = CLICKONCEMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
					String.Empty, projectItems, AXVersion, true);
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = XLLADDITIONALMODULEWIZ"))
			{
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				return AddVCProjectItem(RenderTemplateCpp(0, 201, "WIZARD_NAME = XLLADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
					RenderImplTemplateCpp(0, 203, "WIZARD_NAME = XLLADDITIONALMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = RTDSERVERMODULEWIZ"))
			{
				// The RTD and smart tag branches add a single branch-specific assembly and skip
				// the three shared references used elsewhere.
				if (refs != null)
				{
					try 
					{
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.RTD.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				return AddVCProjectItem(RenderTemplateCpp(0, 135, "WIZARD_NAME = RTDSERVERMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
					RenderImplTemplateCpp(0, 134, "WIZARD_NAME = RTDSERVERMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion), projectItems, AXVersion, true);
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = SMARTTAGMODULEWIZ"))
			{
				// Two items are added in sequence. The second runs only after the first reports
				// success, and it is named after the first with "Impl.cpp" appended, for example
				// "MyTag.cpp" gives "MyTagImpl.cpp".
				if (refs != null)
				{
					try 
					{
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.SmartTag.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				// If this first add does not succeed, no second item is added, and control falls
				// through to the failure return at the end of the method.
				if (AddVCProjectItem(RenderTemplateCpp(0, 137, "WIZARD_NAME = SMARTTAGMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
					RenderImplTemplateCpp(0, 136, "WIZARD_NAME = SMARTTAGMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
					projectItems, AXVersion, true) == wizardResult.wizardResultSuccess)
					return AddVCProjectItem(RenderTemplateCpp(0, 139, "WIZARD_NAME = SMARTTAGMODULEWIZ", Path.GetFileNameWithoutExtension(newItemName) + "Impl.cpp", newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 138, "WIZARD_NAME = SMARTTAGMODULEWIZ", Path.GetFileNameWithoutExtension(newItemName) + "Impl.cpp", newItemLocation, projectName, false, sdkRoot, AXVersion),
						projectItems, AXVersion, true);
			}
			else if (NativeMethods.CompareOBDELIXStrings(myParam, "WIZARD_NAME = XLLMODULEWIZ"))
			{
                string assemblyName = String.Empty;
				// The Loader folder sits next to the project file. For a project at C:\P\A.vcproj
				// this is C:\P\Loader.
				string loaderPath = Path.Combine(Path.GetDirectoryName(projectItems.ContainingProject.FullName), "Loader");

				// A project without the loader manifest is refused with the same message as a
				// wrong project kind.
				if (!File.Exists(Path.Combine(loaderPath, "adxloader.dll.manifest")))
				{
                    System.Windows.Forms.MessageBox.Show("The wrong project type.", "ObroVik .NET", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return wizardResult.wizardResultFailure;
				}
				
				// The assembly name read from the manifest names the renamed loader file below. An
				// empty result is refused in the else branch.
				assemblyName = GetAssemblyNameFromManifest(Path.Combine(loaderPath, "adxloader.dll.manifest"));
				if (assemblyName != String.Empty)
				{
					// At least one loader file must be present, either the generic adxloader.dll
					// or one already renamed for this assembly. For an assembly named "MyXll" the
					// second is adxloader.MyXll.dll.
					if (!File.Exists(Path.Combine(loaderPath, "adxloader.dll")) && 
						!File.Exists(Path.Combine(loaderPath, "adxloader." + assemblyName + ".dll")))
					{
                        System.Windows.Forms.MessageBox.Show("The wrong project type.", "ObroVik .NET", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
						return wizardResult.wizardResultFailure;
					}
				}
				else
				{
                    System.Windows.Forms.MessageBox.Show("The wrong project type.", "ObroVik .NET", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return wizardResult.wizardResultFailure;
				}

				// References are added only after all loader checks pass, so a refused project
				// gets no new references.
				if (refs != null)
				{
					try 
					{
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "Extensibility.dll" });
						refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "System.Configuration.Install.dll" });
						object refTemp = refs.GetType().InvokeMember(
							"Add", BindingFlags.InvokeMethod, null, refs, new object[] { "ObroVik.MSO.2005.dll" });
						refTemp.GetType().InvokeMember(
							"CopyLocal", BindingFlags.SetProperty, null, refTemp, new object[] { false });
					}
					catch
					{
					}
				}
				if (assemblyName != String.Empty)
				{
					// The rename runs only while the generic file still exists. A project whose
					// loader was already renamed skips straight to adding the item.
					if (File.Exists(Path.Combine(loaderPath, "adxloader.dll")))
					{
						// Any exception in this block is swallowed and the item is still added. If
						// File.Move throws, for example because the target name already exists,
						// the project item removal done before it is kept.
						try
						{
							string fullNameTo = Path.Combine(loaderPath, "adxloader." + assemblyName + ".dll");
							// EnvDTE collections are 1-based, so both loops run from 1 to Count.
							for (int i = 1; i <= projectItems.Count; i++)
							{
								// Only the first top-level project item named "Loader" is
								// searched. The break after it stops the outer loop whether or not
								// the file was found inside.
								if (NativeMethods.CompareOBDELIXStrings(projectItems.Item(i).Name, "Loader"))
								{
									ProjectItem prIt = projectItems.Item(i);
									if (prIt.ProjectItems.Count > 0)
									{
										for (int j = 1; j <= prIt.ProjectItems.Count; j++)
										{
											// Only the first entry named adxloader.dll is removed
											// from the project. The file itself stays on disk
											// until it is moved below.
											if (NativeMethods.CompareOBDELIXStrings(prIt.ProjectItems.Item(j).Name, "adxloader.dll"))
											{
												prIt.ProjectItems.Item(j).Remove();
												break;
											}
										}
									}
									break;
								}
							}
							// The move runs after the project entry is removed, so the project no
							// longer lists the old file name when it disappears from disk.
							File.Move(Path.Combine(loaderPath, "adxloader.dll"), fullNameTo);
							// The setup project is told the new loader file name so it can follow
							// the rename.
							ModifySetupProject(projectName, projectItems.ContainingProject, "adxloader." + assemblyName + ".dll");
						}
						catch 
						{
						}
					}

					// The result is kept rather than returned at once, because the manifest is
					// updated only after a successful add.
					wizardResult wr = AddVCProjectItem(
						RenderTemplateCpp(0, 190, "WIZARD_NAME = XLLMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						RenderImplTemplateCpp(0, 192, "WIZARD_NAME = XLLMODULEWIZ", newItemName, newItemLocation, projectName, false, sdkRoot, AXVersion),
						projectItems, AXVersion, true);
					if (wr == wizardResult.wizardResultSuccess)
					{
						// The class name written to the manifest is the new item's name without
						// extension, for example "MyFunctions.cpp" gives "MyFunctions".
						SetXllClassNameInManifest(Path.Combine(loaderPath, "adxloader.dll.manifest"), Path.GetFileNameWithoutExtension(newItemName));
					}
					return wr;
				}
			}
			// Reached when no wizard name matched, or when the smart tag branch's first add did
			// not succeed.
			return wizardResult.wizardResultFailure;
		}
	}
}
