/*
 * Adds one module or class to an open C# project from a template chosen by the wizard name in the
 * first custom parameter. The method first rejects projects IsOBDELIXProject does not accept,
 * keeps the last segment of the host's RegistryRoot as a key name, and reads the project's
 * References collection by late binding. Each branch then makes sure the references its item needs
 * exist, renders a numbered C# template through RenderTemplateCSharp and returns what
 * AddProjectItem returns for it. The smart tag branch adds two items; the XLL branch also checks
 * and renames the loader files and writes the class name into the loader manifest.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : EnvDTE.IDTWizard, IWin32Window
    {
        /// <summary>
        /// Renders the module template named by the first custom parameter into a C# project and
        /// adds the assembly references it needs. Returns failure when the project is not an OBDELIX
        /// project, when the name matches no branch, or when the references collection could not be
        /// read (except for the RTD, smart tag and ClickOnce branches).
        /// </summary>
        private EnvDTE.wizardResult AddItemToCSharpProject(
            string projectName, 
            EnvDTE.ProjectItems projectItems, 
            string newItemLocation, 
            string newItemName, 
            string productInstallDirectory, 
            bool runSilent, 
            object[] customParams, 
            string sdkRoot)
        {
            // Stays null when the project object has no readable References; the guarded branches
            // then skip both the references and the rendering and end in the failure return at the
            // bottom.
            object oReferences = null;
            // Checked before anything else, so a rejected project gets only the warning and no
            // reference or file is touched.
            if (!IsOBDELIXProject(projectItems.ContainingProject))
            {
                // Every rejection in this method shows this same warning text.
                MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return EnvDTE.wizardResult.wizardResultFailure;
            }

            // RegistryRoot is the registry path of the running Visual Studio instance; the result
            // goes to every RenderTemplateCSharp call and to SetGACParameter.
            string strObdelixRegKeyName = ((EnvDTE._DTE) this.application).RegistryRoot;
            // GetFileName treats the backslashes of a registry path as separators, so a root
            // ending in "\8.0" yields "8.0".
            strObdelixRegKeyName = Path.GetFileName(strObdelixRegKeyName);
            
            try
            {
                // The project object is queried by reflection, so no project-system type is needed
                // at compile time; any exception here is swallowed and leaves oReferences null.
                object oObject = projectItems.ContainingProject.Object;
                // A property get with no arguments; its value is the collection the Find and Add
                // calls below work on.
                oReferences = oObject.GetType().InvokeMember("References", BindingFlags.GetProperty, null, oObject, null);
            }
            catch
            {
            }
            // Only the first custom parameter is used, trimmed; an empty array, a null entry or a
            // non-string entry throws here, outside any catch.
            string strWizardName = ((string) customParams[0]).Trim();
            // Each branch compares against the full "WIZARD_NAME = ..." text and passes the same
            // text on to RenderTemplateCSharp.
            if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLPROPERTYPAGEWIZ"))
            {
                // Unlike the RTD and smart tag branches, nothing is rendered when the collection
                // is missing; control falls through to the failure return.
                if (oReferences != null)
                {
                    try
                    {
                        // Find yields null when no reference of that name exists; only then is Add
                        // called, so running the wizard again adds no duplicate.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        // System.Configuration.Install.dll holds the Installer base class that the
                        // RTD and smart tag installers derive from.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        // Only the runtime reference gets its properties changed, and only when
                        // newly added; an existing reference keeps its CopyLocal and
                        // SpecificVersion settings.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            // Add returns the new reference, which is again reached by reflection
                            // to set its properties.
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            // CopyLocal false keeps the runtime assembly out of the project's
                            // output folder, and SpecificVersion false lets the reference bind to
                            // another version of it.
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    // Reached whether or not the reference steps succeeded, since their exceptions
                    // are swallowed and a failure only skips the steps after it. Only this branch
                    // calls SetGACParameter, and it does so before rendering.
                    this.SetGACParameter(OBDELIXProjectLang.CSharp, projectName, projectItems, strObdelixRegKeyName);
                    // Template 3 is rendered under the item name and location; AddProjectItem's
                    // wizardResult becomes the method's result unchanged.
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        3, 
                        "WIZARD_NAME = OLPROPERTYPAGEWIZ", 
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = ADDINMODULEWIZ"))
            {
                // Same three references as the property page branch; it differs only in template 1
                // and in skipping SetGACParameter.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    // Template 1; the trailing arguments (false, sdkRoot, the key name and null)
                    // are the same in every branch.
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        1, 
                        "WIZARD_NAME = ADDINMODULEWIZ", 
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ"))
            {
                // The additional add-in module repeats the guarded reference steps and renders
                // template 87.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    // Template 87, rendered only when the references collection was readable.
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        87, 
                        "WIZARD_NAME = ADDINADDITIONALMODULEWIZ", 
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = EXCELADDINMODULEWIZ"))
            {
                // The Excel add-in module follows the same pattern with template 94.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        94,
                        "WIZARD_NAME = EXCELADDINMODULEWIZ",
                        newItemName,
                        newItemLocation, 
                        projectName, false, sdkRoot, strObdelixRegKeyName, null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ"))
            {
                // The Outlook items events class repeats the reference steps and renders template
                // 99.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    // Template 99; a null collection skips this and ends in failure.
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        99,
                        "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ",
                        newItemName,
                        newItemLocation,
                        projectName, false, sdkRoot, strObdelixRegKeyName, null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ"))
            {
                // The Outlook folders events class renders template 100 after the same reference
                // steps.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        100, 
                        "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ"))
            {
                // The Outlook item events class renders template 107 after the same reference
                // steps.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        107, 
                        "WIZARD_NAME = OLITEMEVENTSCLASSWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ"))
            {
                // The worksheet events class renders template 114 after the same reference steps.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        114, 
                        "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLWORKSHEETMODULEWIZ"))
            {
                // The worksheet module renders template 119 after the same reference steps.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        119, 
                        "WIZARD_NAME = XLWORKSHEETMODULEWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = WDDOCUMENTMODULEWIZ"))
            {
                // The Word document module renders template 127 after the same reference steps.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        127, 
                        "WIZARD_NAME = WDDOCUMENTMODULEWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = CLICKONCEMODULEWIZ"))
            {
                // The only branch that neither reads nor changes references; template 193 is
                // rendered even when oReferences is null.
                return this.AddProjectItem(this.RenderTemplateCSharp(
                    193, 
                    "WIZARD_NAME = CLICKONCEMODULEWIZ",
                    newItemName, 
                    newItemLocation, 
                    projectName, 
                    false, 
                    sdkRoot, 
                    strObdelixRegKeyName,
                    null), projectItems);
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLLADDITIONALMODULEWIZ"))
            {
                // Unlike XLLMODULEWIZ, the additional XLL module checks no loader files; it needs
                // only the collection and renders template 199.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        199, 
                        "WIZARD_NAME = XLLADDITIONALMODULEWIZ",
                        newItemName, 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = RTDSERVERMODULEWIZ"))
            {
                // The reference steps are optional here: without a collection the template is
                // still rendered. Extensibility.dll and the MSO runtime are not added; the RTD
                // runtime takes the latter's place.
                if (oReferences != null)
                {
                    try
                    {
                        // The RTD installer class derives from Installer, which this assembly
                        // provides.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        // Same find-then-add pattern; the RTD runtime gets CopyLocal and
                        // SpecificVersion false only when newly added.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.RTD.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.RTD.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                }
                // Template 23 is rendered whether or not the reference steps ran.
                return this.AddProjectItem(this.RenderTemplateCSharp(
                    23, 
                    "WIZARD_NAME = RTDSERVERMODULEWIZ",
                    newItemName, 
                    newItemLocation, 
                    projectName, 
                    false, 
                    sdkRoot, 
                    strObdelixRegKeyName,
                    null), projectItems);
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = SMARTTAGMODULEWIZ"))
            {
                // As in the RTD branch, the references are optional and the smart tag runtime
                // replaces the MSO one.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        // The smart tag runtime reference is added once, with the same two
                        // properties cleared.
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.SmartTag.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.SmartTag.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                }
                // Template 31 is rendered under the given name, then, only if that succeeds,
                // template 34 under the base name plus "Impl.cs", e.g. "MyTags.cs" gives
                // "MyTagsImpl.cs". If the first fails, the branch ends and the method returns
                // failure without the second item.
                if (this.AddProjectItem(this.RenderTemplateCSharp(
                    31, 
                    "WIZARD_NAME = SMARTTAGMODULEWIZ",
                    newItemName, 
                    newItemLocation, 
                    projectName, 
                    false, 
                    sdkRoot, 
                    strObdelixRegKeyName,
                    null), projectItems) == EnvDTE.wizardResult.wizardResultSuccess)
                    return this.AddProjectItem(this.RenderTemplateCSharp(
                        34, 
                        "WIZARD_NAME = SMARTTAGMODULEWIZ",
                        Path.GetFileNameWithoutExtension(newItemName) + "Impl.cs", 
                        newItemLocation, 
                        projectName, 
                        false, 
                        sdkRoot, 
                        strObdelixRegKeyName,
                        null), projectItems);
            }
            else if (NativeMethods.CompareOBDELIXStrings(strWizardName, "WIZARD_NAME = XLLMODULEWIZ"))
            {
                // Filled from the manifest below; the renamed loader and the rendering both depend
                // on it.
                string strAssemblyName = string.Empty;
                // The loader files are expected in a "Loader" folder beside the project file.
                string sLoaderDirecrory = Path.Combine(Path.GetDirectoryName(projectItems.ContainingProject.FullName), "Loader");
                // Three checks must pass before anything changes: the manifest exists, it names an
                // assembly, and either the generic or the renamed loader is present. Each failure
                // shows the same warning and returns failure.
                if (!File.Exists(Path.Combine(sLoaderDirecrory, "adxloader.dll.manifest")))
                {
                    MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return EnvDTE.wizardResult.wizardResultFailure;
                }
                // A name such as "MyXll" makes the renamed loader "adxloader.MyXll.dll".
                strAssemblyName = this.GetAssemblyNameFromManifest(Path.Combine(sLoaderDirecrory, "adxloader.dll.manifest"));
                // An empty name fails in the else below, before any reference or file is touched.
                if (strAssemblyName != string.Empty)
                {
                    // Either file satisfies the check: adxloader.dll before renaming, or the
                    // assembly-specific name once this method has renamed it.
                    if (!File.Exists(Path.Combine(sLoaderDirecrory, "adxloader.dll")) && !File.Exists(Path.Combine(sLoaderDirecrory, "adxloader." + strAssemblyName + ".dll")))
                    {
                        MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return EnvDTE.wizardResult.wizardResultFailure;
                    }
                }
                else
                {
                    MessageBox.Show("The wrong project type.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return EnvDTE.wizardResult.wizardResultFailure;
                }
                // The renaming also sits inside this check, so with no references collection the
                // loader stays untouched and the method returns failure.
                if (oReferences != null)
                {
                    try
                    {
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "Extensibility.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" }) == null)
                            oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "System.Configuration.Install.dll" });
                        if (oReferences.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" }) == null)
                        {
                            object oReferences1 = oReferences.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oReferences, new object[] { "ObroVik.MSO.2005.dll" });
                            oReferences1.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                            oReferences1.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, oReferences1, new object[] { false });
                        }
                    }
                    catch
                    {
                    }
                    if (strAssemblyName != string.Empty)
                    {
                        // The generic loader is renamed only while it is still present; a project
                        // whose loader already has the assembly-specific name goes straight to
                        // rendering.
                        if (File.Exists(Path.Combine(sLoaderDirecrory, "adxloader.dll")))
                        {
                            try
                            {
                                // The target path of the move and the name the setup project is
                                // given.
                                string sAdxloaderPath = Path.Combine(sLoaderDirecrory, "adxloader." + strAssemblyName + ".dll");
                                // DTE collections are 1-based; only the first top-level item named
                                // "Loader" is searched.
                                for (int i = 1; i <= projectItems.Count; i++)
                                    if (NativeMethods.CompareOBDELIXStrings(projectItems.Item(i).Name, "Loader"))
                                    {
                                        EnvDTE.ProjectItem itemLoader = projectItems.Item(i);
                                        // A Loader folder item with no children is left as is; the
                                        // file is still moved below.
                                        if (itemLoader.ProjectItems.Count > 0)
                                        {
                                            for (int s = 1; s <= itemLoader.ProjectItems.Count; s++)
                                                if (NativeMethods.CompareOBDELIXStrings(itemLoader.ProjectItems.Item(s).Name, "adxloader.dll"))
                                                {
                                                    // Only the first child named adxloader.dll is
                                                    // removed from the project.
                                                    itemLoader.ProjectItems.Item(s).Remove();
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                                // An exception at any step of this block, e.g. a target file that
                                // already exists, abandons the rest of it without a message;
                                // rendering still follows.
                                File.Move(Path.Combine(sLoaderDirecrory, "adxloader.dll"), sAdxloaderPath);
                                // The setup project receives the new file name only, not its path.
                                ModifySetupProject(projectName, projectItems.ContainingProject, "adxloader." + strAssemblyName + ".dll");
                            }
                            catch
                            {
                            }
                        }
                        // Template 188 is rendered only after every loader check has passed.
                        EnvDTE.wizardResult wizRes = this.AddProjectItem(this.RenderTemplateCSharp(
                            188,
                            "WIZARD_NAME = XLLMODULEWIZ",
                            newItemName,
                            newItemLocation, 
                            projectName, 
                            false, 
                            sdkRoot, 
                            strObdelixRegKeyName,
                            null), projectItems);
                        // On success the manifest gets the class name, the item file name without
                        // extension, e.g. "XLLModule1.cs" gives "XLLModule1".
                        if (wizRes == EnvDTE.wizardResult.wizardResultSuccess)
                            this.SetXllClassNameInManifest(Path.Combine(sLoaderDirecrory, "adxloader.dll.manifest"), Path.GetFileNameWithoutExtension(newItemName));
                        // A failed render is returned as is, with the manifest unchanged.
                        return wizRes;
                    }
                }
            }
            // Reached when no wizard name matches, when a guarded branch had no references
            // collection, or when the smart tag branch's first item failed.
            return EnvDTE.wizardResult.wizardResultFailure;
        }
    }
}
