/*
 * Adds a new item to a J# project from a wizard template picked by the first custom parameter.
 * AddItemToJSharpProject checks the project type, reads the project's References collection
 * through reflection, then tests the trimmed template identifier against a chain of fixed strings.
 * Each match adds the assembly references it needs, renders a numbered template through
 * RenderTemplateJSharp and passes the result to AddProjectItem. The smart tag template adds two
 * files. The XLL template also checks and renames the loader files in the project's Loader folder
 * and writes to its manifest. The static helpers below reach the References collection only
 * through calls by name, so every reference operation goes through InvokeReferenceMethod.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using EnvDTE;

namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : IDTWizard, IWin32Window
    {
        #region JSharp
        /// <summary>
        /// Returns the AddProjectItem result for the matched template. It returns failure when the
        /// project isn't accepted, when no identifier matches, or when an XLL loader check fails.
        /// Identifiers are tested in order and the first match returns, so each string must stay
        /// distinct from the others.
        /// </summary>
        private wizardResult AddItemToJSharpProject(string projectName, ProjectItems projectItems, string newItemLocation,
            string newItemName, string productInstallDirectory, bool runSilent, object[] customParams, string sdkRoot)
        {
            // Stays null when the References property can't be read. Each branch checks for null,
            // directly or through AddJSharpModuleReferences, before it touches references.
            object ReferenceCollection = null;

            // Stops with a warning before anything is changed, so nothing is added to a project
            // that IsOBDELIXProject rejects.
            if (!this.IsOBDELIXProject(projectItems.ContainingProject))
            {
                MessageBox.Show("The wrong project type.",
                    "ObroVik .NET",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return wizardResult.wizardResultFailure;
            }

            string lregstring = this.application.RegistryRoot;
            // Keeps only the last segment of the registry root, which is then passed to every
            // template render. For example, a root of A\B\C gives C.
            lregstring = Path.GetFileName(lregstring);

            try
            {
                // The project object is late bound, so References is read by name. Any failure
                // here is swallowed and leaves the collection null.
                object project = projectItems.ContainingProject.Object;
                ReferenceCollection = project.GetType().InvokeMember("References", BindingFlags.GetProperty, null, project, null);
            }
            catch
            {
            }

            // The first custom parameter holds the template identifier. It is trimmed so that
            // surrounding whitespace doesn't prevent a match. A missing or null parameter throws
            // here.
            string obdelixTemplate = ((string)customParams[0]).Trim();

            // The property page template is the only one that also calls SetGACParameter, after
            // the references are added and before its file is rendered.
            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = OLPROPERTYPAGEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                SetGACParameter(OBDELIXProjectLang.JSharp, projectName, projectItems, lregstring);
                // The numeric first argument selects the template that RenderTemplateJSharp
                // renders. The identifier string and the same name, location and registry
                // arguments are passed along with it.
                return AddProjectItem(
                    this.RenderTemplateJSharp(WM_PAINT, "WIZARD_NAME = OLPROPERTYPAGEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            // Most branches from here down to the XLL additional module follow one pattern: add
            // the common module references, then render one file. Only the template number and
            // identifier change.
            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = ADDINMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(14, "WIZARD_NAME = ADDINMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(93, "WIZARD_NAME = ADDINADDITIONALMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = EXCELADDINMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(98, "WIZARD_NAME = EXCELADDINMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(111, "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(112, "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(113, "WIZARD_NAME = OLITEMEVENTSCLASSWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(118, "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = XLWORKSHEETMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(124, "WIZARD_NAME = XLWORKSHEETMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = WDDOCUMENTMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(131, "WIZARD_NAME = WDDOCUMENTMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            // The ClickOnce template adds no references and only renders its file.
            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = CLICKONCEMODULEWIZ"))
            {
                return AddProjectItem(
                    this.RenderTemplateJSharp(
                    196,
                    "WIZARD_NAME = CLICKONCEMODULEWIZ",
                    newItemName,
                    newItemLocation,
                    projectName,
                    false,
                    sdkRoot,
                    lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = XLLADDITIONALMODULEWIZ"))
            {
                AddJSharpModuleReferences(ReferenceCollection);
                return AddProjectItem(
                    this.RenderTemplateJSharp(202, "WIZARD_NAME = XLLADDITIONALMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            // The RTD and smart tag templates add one extra shared assembly instead of the common
            // module set. A failure while adding it is ignored, and the file is still rendered.
            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = RTDSERVERMODULEWIZ"))
            {
                if (ReferenceCollection != null)
                {
                    try
                    {
                        AddJSharpReferenceIfMissing(ReferenceCollection, "ObroVik.RTD.2005.dll", true);
                    }
                    catch
                    {
                    }
                }
                return AddProjectItem(
                    this.RenderTemplateJSharp(27, "WIZARD_NAME = RTDSERVERMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems);
            }

            if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = SMARTTAGMODULEWIZ"))
            {
                if (ReferenceCollection != null)
                {
                    try
                    {
                        AddJSharpReferenceIfMissing(ReferenceCollection, "ObroVik.SmartTag.2005.dll", true);
                    }
                    catch
                    {
                    }
                }
                // The smart tag template renders two files. The first is the file the user named.
                // The second is rendered only if the first succeeds, and is named after it with
                // Impl.jsl, so Tag.jsl gives TagImpl.jsl. If the first file fails, control falls
                // through to the final failure return.
                if (AddProjectItem(
                    this.RenderTemplateJSharp(44, "WIZARD_NAME = SMARTTAGMODULEWIZ",
                    newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                    projectItems) == wizardResult.wizardResultSuccess)
                {
                    return AddProjectItem(
                        this.RenderTemplateJSharp(45, "WIZARD_NAME = SMARTTAGMODULEWIZ",
                        Path.GetFileNameWithoutExtension(newItemName) + "Impl.jsl",
                        newItemLocation, projectName, false, sdkRoot, lregstring),
                        projectItems);
                }
            }
            else if (NativeMethods.CompareOBDELIXStrings(obdelixTemplate, "WIZARD_NAME = XLLMODULEWIZ"))
            {
                string loaderAssemblyName = string.Empty;
                // The XLL template depends on a Loader folder beside the project file. Its
                // manifest must exist and yield an assembly name before anything is changed.
                string loaderFolder = Path.Combine(Path.GetDirectoryName(projectItems.ContainingProject.FullName), "Loader");
                string manifestPath = Path.Combine(loaderFolder, "adxloader.dll.manifest");

                if (!File.Exists(manifestPath))
                {
                    MessageBox.Show("The wrong project type.",
                        "ObroVik .NET",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return wizardResult.wizardResultFailure;
                }

                // An empty result is rejected below in the same way as a missing manifest.
                loaderAssemblyName = GetAssemblyNameFromManifest(manifestPath);
                if (loaderAssemblyName != string.Empty)
                {
                    // The loader must exist either under its default name or already named after
                    // the assembly. For example, an assembly name of MyAddin accepts
                    // adxloader.MyAddin.dll.
                    if (!File.Exists(Path.Combine(loaderFolder, "adxloader.dll")) &&
                        !File.Exists(Path.Combine(loaderFolder, "adxloader." + loaderAssemblyName + ".dll")))
                    {
                        MessageBox.Show("The wrong project type.",
                            "ObroVik .NET",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return wizardResult.wizardResultFailure;
                    }
                }
                else
                {
                    MessageBox.Show("The wrong project type.",
                        "ObroVik .NET",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return wizardResult.wizardResultFailure;
                }

                if (ReferenceCollection != null)
                {
                    try
                    {
                        // Unlike AddJSharpModuleReferences, these references are added without a
                        // Find check, and only CopyLocal is cleared on the shared assembly. An
                        // exception stops the remaining adds and is ignored.
                        InvokeReferenceMethod(ReferenceCollection, "Add", "Extensibility.dll");
                        InvokeReferenceMethod(ReferenceCollection, "Add", "System.Configuration.Install.dll");
                        object msoReference = InvokeReferenceMethod(ReferenceCollection, "Add", "ObroVik.MSO.2005.dll");
                        msoReference.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, msoReference, new object[] { false });
                    }
                    catch
                    {
                    }

                    if (loaderAssemblyName != string.Empty)
                    {
                        // The rename runs only while the default-named loader is present. A loader
                        // that is already renamed is left as it is.
                        if (File.Exists(Path.Combine(loaderFolder, "adxloader.dll")))
                        {
                            try
                            {
                                string newLoaderPath = Path.Combine(loaderFolder, "adxloader." + loaderAssemblyName + ".dll");
                                // EnvDTE collections are indexed from 1. The default loader entry
                                // is removed from the project's Loader folder before the file is
                                // moved, so the project doesn't keep an entry for a file that no
                                // longer exists under that name. Remove takes the item out of the
                                // project but leaves the file on disk, which the move below needs.
                                for (int i = 1; i <= projectItems.Count; i++)
                                {
                                    if (NativeMethods.CompareOBDELIXStrings(projectItems.Item(i).Name, "Loader"))
                                    {
                                        ProjectItem loaderItem = projectItems.Item(i);
                                        for (int j = 1; j <= loaderItem.ProjectItems.Count; j++)
                                        {
                                            if (NativeMethods.CompareOBDELIXStrings(loaderItem.ProjectItems.Item(j).Name, "adxloader.dll"))
                                            {
                                                loaderItem.ProjectItems.Item(j).Remove();
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                // If a file with the new name already exists, File.Move throws and
                                // ModifySetupProject is skipped. The catch ignores this, and the
                                // item is still rendered.
                                File.Move(Path.Combine(loaderFolder, "adxloader.dll"), newLoaderPath);
                                // Passes the renamed loader file name to the setup project update.
                                ModifySetupProject(projectName, projectItems.ContainingProject, "adxloader." + loaderAssemblyName + ".dll");
                            }
                            catch
                            {
                            }
                        }

                        wizardResult result = AddProjectItem(
                            this.RenderTemplateJSharp(191, "WIZARD_NAME = XLLMODULEWIZ",
                            newItemName, newItemLocation, projectName, false, sdkRoot, lregstring),
                            projectItems);
                        // The manifest receives the class name only after the item has been added.
                        // For example, Functions.jsl writes Functions.
                        if (result == wizardResult.wizardResultSuccess)
                        {
                            SetXllClassNameInManifest(manifestPath, Path.GetFileNameWithoutExtension(newItemName));
                        }
                        return result;
                    }
                }
            }
            // Reached when no identifier matches, when the smart tag's first file fails, or when
            // the XLL branch has no reference collection.
            return wizardResult.wizardResultFailure;
        }

        /// <summary>
        /// Adds the references that most module templates share, skipping any that are already
        /// present. It does nothing with a null collection. An exception from any add silently
        /// stops the rest, so the reference list can end up partly updated.
        /// </summary>
        private static void AddJSharpModuleReferences(object references)
        {
            if (references == null)
                return;
            try
            {
                AddJSharpReferenceIfMissing(references, "Extensibility.dll", false);
                AddJSharpReferenceIfMissing(references, "System.Configuration.Install.dll", false);
                AddJSharpReferenceIfMissing(references, "ObroVik.MSO.2005.dll", true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns without any change when Find locates the assembly by the given name. For a
        /// shared assembly, CopyLocal and SpecificVersion are both turned off. This keeps the
        /// assembly out of the build output, and a different build of it still satisfies the
        /// reference.
        /// </summary>
        private static void AddJSharpReferenceIfMissing(object references, string assemblyName, bool sharedAssembly)
        {
            if (InvokeReferenceMethod(references, "Find", assemblyName) != null)
                return;

            object reference = InvokeReferenceMethod(references, "Add", assemblyName);
            if (sharedAssembly)
            {
                reference.GetType().InvokeMember("CopyLocal", BindingFlags.SetProperty, null, reference, new object[] { false });
                reference.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, null, reference, new object[] { false });
            }
        }

        /// <summary>
        /// Calls a one-argument method by name on the late-bound References object and returns its
        /// result, for example Find or Add with an assembly file name. Exceptions propagate to the
        /// caller, wrapped in TargetInvocationException when the invoked method itself throws.
        /// </summary>
        private static object InvokeReferenceMethod(object references, string methodName, string assemblyName)
        {
            return references.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, references, new object[] { assemblyName });
        }

        #endregion JSharp
    }
}
