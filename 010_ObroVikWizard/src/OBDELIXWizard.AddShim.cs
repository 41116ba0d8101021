/*
 * Creates a native C++ shim project alongside a managed project and fills it with generated
 * sources. It runs Visual Studio's empty C++ project wizard, finds the new project in the
 * solution, and rewrites the Debug and Release configurations and their build tools through
 * late-bound reflection calls. It then fetches numbered text templates through
 * utilsObj.GetTemplate, replaces placeholders such as %SAFE_PROJECT_NAME% and freshly generated
 * GUIDs, writes each result with WriteStrings and registers the file with AddFile. prjType decides
 * which extra files are added, and prjLang only selects the pre-link and post-build command lines.
 * The method relies on the class's application, activeContext and resources fields, and returns
 * the saved project or null.
 */
using System;
using System.Runtime.InteropServices;
using EnvDTE;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections;

namespace ObroVik.Wizard 
{
	/// <summary>
	/// ADXNET wizard
	/// </summary>
	public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
        /// <summary>
        /// Returns the new shim project, or null in three cases: the empty C++ project template
        /// file is not found, the launched wizard does not report success, or any step throws, in
        /// which case the exception goes to NativeMethods.DoError. mainProjectLocation and
        /// mainProjectName identify the managed project the shim serves. Its folder receives the
        /// output folders the build events use, and its .snk key file supplies the public key token
        /// for Config.cpp. A non-empty moduleName becomes part of the shim name and of the Addin
        /// ProgID.
        /// </summary>
        private Project AddShim(OBDELIXNewProjectType prjType, OBDELIXProjectLang prjLang,
            string vsVersion, object utilsObj, string mainProjectLocation,
            string mainProjectName, string moduleName, string createSolution)
        {
            // LaunchWizard overwrites this starting value before it is ever tested, so the initial
            // success value has no effect on which path is taken.
            wizardResult wr = wizardResult.wizardResultSuccess;
            // The try block covers the whole body. Every project-engine member below is reached by
            // name through InvokeMember, so a member the engine rejects throws at run time. Any
            // such exception lands in the catch, which reports it and returns null.
            try
            {
                // The incoming argument is replaced here. Every %CreateSolution% placeholder in
                // the pre-link and post-build command lines therefore receives the relative parent
                // path "..\\", whatever the caller passed.
                createSolution = "..\\";
                Project ret = null;
                // The solution is captured once. Its Projects collection is searched after the
                // wizard has added the new project, so it must be read from the same application
                // object the wizard runs in.
                Solution solution = application.Solution;
                // Asks the solution for the template folder registered under this GUID. The empty
                // C++ project wizard file name is appended next. If that file does not exist,
                // nothing is created and the method returns null.
                string tpl = application.Solution.get_TemplatePath("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}");
                tpl = System.IO.Path.Combine(tpl, "MC++EmptyProj.vsz");
                if (File.Exists(tpl))
                {
                    // The shim name is built from the project name in activeContext[1]. For
                    // example, "MyAddin" with an empty moduleName gives "MyAddinShim", and with
                    // moduleName "Excel" it gives "MyAddin_ExcelShim". The same name is used to
                    // find the project afterwards, as the stem of the .cpp, .def, .idl and .rc
                    // files, and as what $(ProjectName) expands to in the tool settings.
                    string newName = (string)activeContext[1];
                    // A null moduleName does not equal string.Empty. String concatenation then
                    // treats the null as empty text, so "MyAddin" would become "MyAddin_Shim".
                    if (moduleName == string.Empty)
                        newName += "Shim";
                    else
                        newName += "_" + moduleName + "Shim";
                    // The shim gets its own folder, named after the shim, under the directory
                    // passed in activeContext[2], for example <that directory>\MyAddinShim. All
                    // generated files and both batch files are written into this folder.
                    string newLocation = Path.Combine((string)activeContext[2], newName);
                    string defaultLocation = (string)activeContext[5];
                    // The new context keeps positions 0, 3 and 6 of the current wizard call and
                    // supplies its own name at 1 and location at 2. It passes activeContext[5]
                    // through unchanged at 5. In Visual Studio's new-project context, position 4
                    // is the exclusive flag, so false adds the shim to the open solution rather
                    // than closing it.
                    object[] activeContexts = new Object[] { 
						(Object)activeContext[0],
						(Object)newName,
						(Object)newLocation,
						(string)activeContext[3],
						(Object)false,
						(Object)defaultLocation,
						(Object)activeContext[6]};
                    // The context array is passed by reference, as LaunchWizard requires. Only
                    // wizardResultSuccess continues; a cancelled or failed wizard skips everything
                    // below and the method returns null.
                    wr = application.LaunchWizard(tpl, ref activeContexts);
                    if (wr == wizardResult.wizardResultSuccess)
                    {
                        // EnvDTE collections are 1-based, so the loop runs from 1 up to and
                        // including Count. The first project for which
                        // NativeMethods.CompareOBDELIXStrings returns true against newName is
                        // taken. If none matches, ret stays null, the ret.Object access below
                        // throws, and the catch reports it.
                        for (int i = 1; i <= solution.Projects.Count; i++)
                        {
                            if (NativeMethods.CompareOBDELIXStrings(solution.Projects.Item(i).Name, newName))
                            {
                                ret = solution.Projects.Item(i);
                                break;
                            }
                        }
                        // ret.Object is the Visual C++ project-engine object behind the DTE
                        // project. From here on, its configurations, tools, files and filters are
                        // all reached through InvokeMember by member name. A renamed member
                        // therefore fails only when this code runs.
                        object prjObj = ret.Object;
                        object confColl = prjObj.GetType().InvokeMember("Configurations",
                            BindingFlags.GetProperty, null, prjObj, null);
                        // Configuration item 1 is treated as Debug and item 2 as Release.
                        // configText, every confNo branch below and the later per-file loops all
                        // rely on that order. Only these two items are changed, however many
                        // configurations the template created.
                        for (int confNo = 1; confNo <= 2; confNo++)
                        {
                            object conf = confColl.GetType().InvokeMember("Item",
                                BindingFlags.InvokeMethod, null, confColl, new Object[] { confNo });
                            // OutputDirectory and IntermediateDirectory both get the bare
                            // configuration name, which is relative to the shim project folder.
                            // Debug objects and the Debug DLL therefore end up together in <shim
                            // folder>\Debug, and Release builds in <shim folder>\Release.
                            string configText = "Debug";
                            if (confNo == 2)
                                configText = "Release";

                            conf.GetType().InvokeMember("OutputDirectory",
                                BindingFlags.SetProperty, null, conf, new Object[] { configText });
                            conf.GetType().InvokeMember("IntermediateDirectory",
                                BindingFlags.SetProperty, null, conf, new Object[] { configText });
                            // This and later numeric values are project-engine enumeration values
                            // passed as plain integers through the late-bound setter. When
                            // changing one, look up the matching enumeration member; do not infer
                            // it from the values next to it.
                            conf.GetType().InvokeMember("ConfigurationType",
                                BindingFlags.SetProperty, null, conf, new Object[] { 2 });
                            conf.GetType().InvokeMember("useOfATL",
                                BindingFlags.SetProperty, null, conf, new Object[] { 1 });
                            // ATLMinimizesCRunTimeLibraryUsage is set only in the Debug pass.
                            // Release keeps whatever value the empty-project template gave it.
                            if (confNo == 1)
                            {
                                conf.GetType().InvokeMember("ATLMinimizesCRunTimeLibraryUsage",
                                    BindingFlags.SetProperty, null, conf, new Object[] { true });
                            }
                            conf.GetType().InvokeMember("CharacterSet",
                                BindingFlags.SetProperty, null, conf, new Object[] { 1 });
                            // ManagedExtensions is turned off for both configurations. The
                            // compiler tool's CompileAsManaged is set to 0 further down in the
                            // same pass.
                            conf.GetType().InvokeMember("ManagedExtensions",
                                BindingFlags.SetProperty, null, conf, new Object[] { false });

                            // The tools of one configuration are walked by 1-based position. Each
                            // item is classified by the VC tool interface its COM object
                            // implements, and that decides which block of settings it gets. Tools
                            // matching no branch are left as the template made them, as are the
                            // browse-information and custom-build tools that are matched
                            // explicitly.
                            Object toolColl = conf.GetType().InvokeMember("Tools",
                                BindingFlags.GetProperty, null, conf, null);
                            Object tool = null;
                            // The count is read through the late-bound Count property and
                            // converted because InvokeMember returns object. The loop then visits
                            // positions 1 to that count, so every tool in the configuration is
                            // examined once.
                            int fileCount = Convert.ToInt32(toolColl.GetType().InvokeMember("Count",
                                BindingFlags.GetProperty, null, toolColl, null));
                            for (int toolNo = 1; toolNo <= fileCount; toolNo++)
                            {
                                tool = toolColl.GetType().InvokeMember("Item",
                                    BindingFlags.InvokeMethod, null, toolColl, new Object[] { toolNo });
                                // Compiler settings for this configuration. Debug and Release
                                // differ in DebugInformationFormat (4 versus 3), the _DEBUG or
                                // NDEBUG symbol, MinimalRebuild, BasicRuntimeChecks and
                                // RuntimeLibrary. Release also gets an extra optimization group.
                                // The remaining settings are identical for both.
                                if (tool is IVCCLCompilerTool)
                                {
                                    if (confNo == 1)
                                    {
                                        tool.GetType().InvokeMember("DebugInformationFormat",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 4 });
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("DebugInformationFormat",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 3 });
                                    }
                                    // CompileAsManaged is set to the same value in both
                                    // configurations, alongside the configuration-level
                                    // ManagedExtensions false set just before the tool loop.
                                    tool.GetType().InvokeMember("CompileAsManaged",
                                        BindingFlags.SetProperty, null, tool, new Object[] { 0 });
                                    tool.GetType().InvokeMember("Detect64BitPortabilityProblems",
                                        BindingFlags.SetProperty, null, tool, new Object[] { true });
                                    if (confNo == 1)
                                    {
                                        // The two definition lists share WIN32;_WINDOWS;_USRDLL
                                        // and differ only in _DEBUG versus NDEBUG. This matches
                                        // the symbols given to the resource compiler and the MIDL
                                        // tool below, so all three tools see the same build
                                        // flavour.
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {
												"WIN32;_WINDOWS;_DEBUG;_USRDLL"});
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {
												"WIN32;_WINDOWS;NDEBUG;_USRDLL"});
                                    }
                                    // MinimalRebuild is on for Debug and off for Release. Each
                                    // branch sets it explicitly, so the template's value never
                                    // survives in either configuration.
                                    if (confNo == 1)
                                    {
                                        tool.GetType().InvokeMember("MinimalRebuild",
                                            BindingFlags.SetProperty, null, tool, new Object[] { true });
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("MinimalRebuild",
                                            BindingFlags.SetProperty, null, tool, new Object[] { false });
                                    }
                                    // BasicRuntimeChecks and RuntimeLibrary are set together in
                                    // each branch: 3 and 1 for Debug, 0 and 0 for Release.
                                    // Changing one configuration's runtime library without its
                                    // checks value would break that pairing.
                                    if (confNo == 1)
                                    {
                                        tool.GetType().InvokeMember("BasicRuntimeChecks",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 3 });
                                        tool.GetType().InvokeMember("RuntimeLibrary",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 1 });
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("BasicRuntimeChecks",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 0 });
                                        tool.GetType().InvokeMember("RuntimeLibrary",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 0 });
                                    }
                                    // 2 is the project-wide precompiled-header value. StdAfx.cpp
                                    // later gets 1 and the generated _i.c files get 0 through
                                    // per-file configurations, so those overrides only make sense
                                    // relative to this default.
                                    tool.GetType().InvokeMember("UsePrecompiledHeader",
                                        BindingFlags.SetProperty, null, tool, new Object[] { 2 });
                                    // Release-only optimization group: Optimization,
                                    // InlineFunctionExpansion, StringPooling, ExceptionHandling,
                                    // BufferSecurityCheck and EnableFunctionLevelLinking. Debug
                                    // keeps the template's values for all of these.
                                    if (confNo == 2)
                                    {
                                        tool.GetType().InvokeMember("Optimization",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 2 });
                                        tool.GetType().InvokeMember("InlineFunctionExpansion",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 1 });
                                        tool.GetType().InvokeMember("StringPooling",
                                            BindingFlags.SetProperty, null, tool, new Object[] { true });
                                        tool.GetType().InvokeMember("ExceptionHandling",
                                            BindingFlags.SetProperty, null, tool, new Object[] { 1 });
                                        tool.GetType().InvokeMember("BufferSecurityCheck",
                                            BindingFlags.SetProperty, null, tool, new Object[] { true });
                                        tool.GetType().InvokeMember("EnableFunctionLevelLinking",
                                            BindingFlags.SetProperty, null, tool, new Object[] { true });
                                    }
                                }
                                else if (tool is IVCLinkerTool)
                                {
                                    // Linker outputs are named from $(OutDir), the Debug or
                                    // Release folder set above, and $(ProjectName). With shim name
                                    // "MyAddinShim", the Debug build produces MyAddinShim.dll and
                                    // MyAddinShim.lib in the Debug folder.
                                    tool.GetType().InvokeMember("OutputFile",
                                        BindingFlags.SetProperty, null, tool, new Object[]{"$(OutDir)\\$(ProjectName).dll"});
                                    tool.GetType().InvokeMember("IgnoreImportLibrary",
                                        BindingFlags.SetProperty, null, tool, new Object[] {true});
                                    // mscoree.lib is taken from $(FrameworkSDKDir)lib. The link
                                    // step therefore needs that macro to point at an installed
                                    // framework SDK library folder.
                                    tool.GetType().InvokeMember("AdditionalLibraryDirectories",
                                        BindingFlags.SetProperty, null, tool, new Object[]{"$(FrameworkSDKDir)lib"});
                                    tool.GetType().InvokeMember("AdditionalDependencies",
                                        BindingFlags.SetProperty, null, tool, new Object[] {"mscoree.lib"});
                                    // The module definition file is expected in the project folder
                                    // as <ProjectName>.def. That is exactly the <newName>.def
                                    // written below from template 51, so renaming either the shim
                                    // or that file breaks the link.
                                    tool.GetType().InvokeMember("ModuleDefinitionFile",
                                        BindingFlags.SetProperty, null, tool, new Object[] {".\\$(ProjectName).def"});
                                    tool.GetType().InvokeMember("SubSystem",
                                        BindingFlags.SetProperty, null, tool, new Object[] {2});
                                    tool.GetType().InvokeMember("ImportLibrary",
                                        BindingFlags.SetProperty, null, tool, new Object[]{"$(OutDir)\\$(ProjectName).lib"});
                                    tool.GetType().InvokeMember("TargetMachine",
                                        BindingFlags.SetProperty, null, tool, new Object[] {0});
                                    // LinkIncremental, OptimizeReferences and EnableCOMDATFolding
                                    // are changed for Release only. Debug keeps the linker values
                                    // from the template.
                                    if (confNo == 2)
                                    {
                                        tool.GetType().InvokeMember("LinkIncremental",
                                            BindingFlags.SetProperty, null, tool, new Object[] {1});
                                        tool.GetType().InvokeMember("OptimizeReferences",
                                            BindingFlags.SetProperty, null, tool, new Object[] {2});
                                        tool.GetType().InvokeMember("EnableCOMDATFolding",
                                            BindingFlags.SetProperty, null, tool, new Object[] {2});
                                    }
                                }
                                else if (tool is IVCPreLinkEventTool)
                                {
                                    // Pre-link command line. prjLang picks the resource key, and
                                    // "..\\" replaces %CreateSolution% in the text. The commands
                                    // themselves live in the resources, not here. Before the line
                                    // is set, the managed project's output folders are created if
                                    // missing. A language value outside these cases sets no
                                    // command line but still gets Description and
                                    // ExcludedFromBuild.
                                    switch (prjLang)
                                    {
                                        case OBDELIXProjectLang.CSharp:
                                        case OBDELIXProjectLang.JSharp:
                                            // C# and J# share the Sharp keys and the bin\Debug and
                                            // bin\Release folders under the main project. The
                                            // Debug pass already creates both folders, so the
                                            // Release pass finds them present and skips creation.
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Release"));
                                            // Debug and Release differ only in the resource key
                                            // suffix, Debug versus Release. The same
                                            // %CreateSolution% substitution is applied to both.
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPreLinkToolSharpDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPreLinkToolSharpRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        // Visual Basic main projects use the same bin\Debug and
                                        // bin\Release layout as C#, but take their command lines
                                        // from the VB resource keys.
                                        case OBDELIXProjectLang.VB:
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Release"));
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPreLinkToolVBDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPreLinkToolVBRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        // C++ main projects keep their output directly in Debug
                                        // and Release under the main project folder. Those folders
                                        // are created here instead of bin subfolders.
                                        case OBDELIXProjectLang.CPP:
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "Release"));
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPreLinkToolCPPDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPreLinkToolCPPRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        // Chrome uses a single command line for both
                                        // configurations, with no confNo switch, and creates no
                                        // output folders before setting it.
                                        case OBDELIXProjectLang.Chrome:
                                            tool.GetType().InvokeMember("CommandLine",
                                                BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPreLinkToolChrome")
																									   .Replace("%CreateSolution%", createSolution)});
                                            break;
                                    }
                                    // The pre-link description comes from the "PerformingUnreg"
                                    // resource, and the post-build tool below uses
                                    // "PerformingReg". ExcludedFromBuild is 0 here and 1 on the
                                    // post-build tool, so the two event tools end up with opposite
                                    // values.
                                    tool.GetType().InvokeMember("Description",
                                        BindingFlags.SetProperty, null, tool, new Object[] {resources.GetString("PerformingUnreg")});
                                    tool.GetType().InvokeMember("ExcludedFromBuild",
                                        BindingFlags.SetProperty, null, tool, new Object[] {0});
                                }
                                else if (tool is IVCPostBuildEventTool)
                                {
                                    // Post-build mirrors the pre-link switch case for case: the
                                    // same folder creation, the same "..\\" substitution and the
                                    // same language-to-key mapping. Only the key prefix changes,
                                    // from CppShimPreLinkTool to CppShimPostBuildTool.
                                    switch (prjLang)
                                    {
                                        case OBDELIXProjectLang.CSharp:
                                        case OBDELIXProjectLang.JSharp:
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Release"));
                                            // As with pre-link, the Debug pass gets the Debug key
                                            // and the Release pass the Release key for C# and J#.
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPostBuildToolSharpDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPostBuildToolSharpRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        case OBDELIXProjectLang.VB:
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "bin\\Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "bin\\Release"));
                                            // VB post-build commands come from the VB keys, after
                                            // the same bin folder checks as the pre-link case.
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPostBuildToolVBDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPostBuildToolVBRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        case OBDELIXProjectLang.CPP:
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "Debug")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "Debug"));
                                            if (!Directory.Exists(Path.Combine(mainProjectLocation, "Release")))
                                                Directory.CreateDirectory(Path.Combine(mainProjectLocation, "Release"));
                                            // The C++ post-build case also relies on the Debug and
                                            // Release folders directly under the main project
                                            // folder.
                                            if (confNo == 1)
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{
													resources.GetString("CppShimPostBuildToolCPPDebug")
														.Replace("%CreateSolution%", createSolution)});
                                            }
                                            else
                                            {
                                                tool.GetType().InvokeMember("CommandLine",
                                                    BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPostBuildToolCPPRelease")
																										   .Replace("%CreateSolution%", createSolution)});
                                            }
                                            break;
                                        // Chrome again takes one key for both configurations and
                                        // creates no folders.
                                        case OBDELIXProjectLang.Chrome:
                                            tool.GetType().InvokeMember("CommandLine",
                                                BindingFlags.SetProperty, null, tool, new Object[]{resources.GetString("CppShimPostBuildToolChrome")
																									   .Replace("%CreateSolution%", createSolution)});
                                            break;
                                    }
                                    tool.GetType().InvokeMember("Description",
                                        BindingFlags.SetProperty, null, tool, new Object[] {resources.GetString("PerformingReg")});
                                    // This post-build tool gets ExcludedFromBuild 1, while the
                                    // pre-link tool gets 0.
                                    tool.GetType().InvokeMember("ExcludedFromBuild",
                                        BindingFlags.SetProperty, null, tool, new Object[] {1});
                                }
                                else if (tool is IVCResourceCompilerTool)
                                {
                                    // The resource compiler gets the same _DEBUG or NDEBUG symbol
                                    // as the C++ compiler in this configuration.
                                    if (confNo == 1)
                                    {
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {"_DEBUG"});
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {"NDEBUG"});
                                    }
                                    // $(IntDir) is the Debug or Release intermediate folder set at
                                    // configuration level. Files placed there can therefore be
                                    // included from the project's .rc file.
                                    tool.GetType().InvokeMember("AdditionalIncludeDirectories",
                                        BindingFlags.SetProperty, null, tool, new Object[] {"$(IntDir)"});
                                }
                                else if (tool is IVCBscMakeTool || tool is IVCCustomBuildTool)
                                {
                                }
                                else if (tool is IVCMidlTool)
                                {
                                    // Project-level MIDL settings apply to the shim's own
                                    // <newName>.idl. With shim name "MyAddinShim" it yields
                                    // MyAddinShim.h, MyAddinShim_i.c and MyAddinShim_p.c, and sets
                                    // no dlldata file name. The extra .idl files added later
                                    // override these names per file, so their outputs do not
                                    // collide with these.
                                    if (confNo == 1)
                                    {
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {"_DEBUG"});
                                    }
                                    else
                                    {
                                        tool.GetType().InvokeMember("PreprocessorDefinitions",
                                            BindingFlags.SetProperty, null, tool, new Object[] {"NDEBUG"});
                                    }
                                    // Stubless proxies and the three output file names are
                                    // identical for Debug and Release; only the definitions differ
                                    // by configuration.
                                    tool.GetType().InvokeMember("GenerateStublessProxies",
                                        BindingFlags.SetProperty, null, tool, new Object[] {true});
                                    tool.GetType().InvokeMember("HeaderFileName",
                                        BindingFlags.SetProperty, null, tool, new Object[] {"$(ProjectName).h"});
                                    tool.GetType().InvokeMember("DLLDataFileName",
                                        BindingFlags.SetProperty, null, tool, new Object[] {""});
                                    tool.GetType().InvokeMember("InterfaceIdentifierFileName",
                                        BindingFlags.SetProperty, null, tool, new Object[] {"$(ProjectName)_i.c"});
                                    tool.GetType().InvokeMember("ProxyFileName",
                                        BindingFlags.SetProperty, null, tool, new Object[] {"$(ProjectName)_p.c"});
                                }
                            }
                        }
                        // The common files for every project type start here: Loader.cpp from
                        // template 48, then Loader.h, <newName>.cpp and <newName>.def. Each
                        // template string is split on the apostrophe character, the pieces go to
                        // WriteStrings for the target path, and AddFile then registers that same
                        // path with the project. The file must therefore be written before it is
                        // added.
                        string content = Convert.ToString(
                            utilsObj.GetType().InvokeMember("GetTemplate",
                            BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 48 }));

                        string[] strs = content.Split('\'');
                        if (strs.Length > 0)
                        {
                            WriteStrings(Path.Combine(newLocation, "Loader.cpp"), strs);
                            prjObj.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Loader.cpp") });
                        }

                        // Loader.h follows the same fetch, split, write and add sequence, with no
                        // placeholder replacement.
                        content = Convert.ToString(
                            utilsObj.GetType().InvokeMember("GetTemplate",
                            BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 49 }));

                        strs = content.Split('\'');
                        if (strs.Length > 0)
                        {
                            WriteStrings(Path.Combine(newLocation, "Loader.h"), strs);
                            prjObj.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Loader.h") });
                        }

                        // Template 50 becomes the shim's main source file. %SAFE_PROJECT_NAME% is
                        // replaced before splitting, so the shim name can appear anywhere in the
                        // text, including across what later become separate pieces.
                        content = Convert.ToString(
                            utilsObj.GetType().InvokeMember("GetTemplate",
                            BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 50 }));

                        content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                        strs = content.Split('\'');
                        if (strs.Length > 0)
                        {
                            WriteStrings(Path.Combine(newLocation, newName + ".cpp"), strs);
                            prjObj.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".cpp") });
                        }
                        // The .def template also gets the shim name. For "MyAddinShim" it is
                        // written as MyAddinShim.def, the file the linker's ModuleDefinitionFile
                        // setting points to.
                        content = Convert.ToString(
                            utilsObj.GetType().InvokeMember("GetTemplate",
                            BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 51 }));

                        content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                        strs = content.Split('\'');
                        if (strs.Length > 0)
                        {
                            WriteStrings(Path.Combine(newLocation, newName + ".def"), strs);
                            prjObj.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".def") });
                        }

                        // targFilter stays null unless one of the three project-type cases creates
                        // the "Generated files" filter. It is reused at the end to list the batch
                        // files. uuidForIDLFile serves Addin and RTDServer, and the two proxy
                        // GUIDs serve SmartTags.
                        Object targFilter = null;
                        string uuidForIDLFile = string.Empty;
                        string uuidForProxyFile1 = string.Empty;
                        string uuidForProxyFile2 = string.Empty;
                        // A prjType other than these three gets only the common files, StdAfx.cpp
                        // and the two batch files on disk. Because targFilter then stays null, the
                        // batch files are not added to the project.
                        switch (prjType)
                        {
                            // Addin adds its own .idl, the Proxy source, header and registration
                            // script, Config.cpp and Config.h, StdAfx.h, the .rc and Resource.h.
                            // It also adds msaddndr.idl with per-file MIDL overrides and two files
                            // in a "Generated files" filter.
                            case OBDELIXNewProjectType.Addin:
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 52 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                // Two fresh GUIDs are made per run. The type library GUID is used
                                // only in this .idl and is not kept. The proxy GUID is stored in
                                // uuidForIDLFile because Proxy.rgs below must carry the same
                                // value. Guid.ToString gives the 36-character hyphenated form,
                                // which passes through NativeMethods.ToUpperOBDELIXString before
                                // substitution.
                                content = content.Replace("%SAFE_TLB_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                uuidForIDLFile = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForIDLFile);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".idl"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".idl") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 53 }));

                                // The Proxy.cpp template is written as fetched, with no
                                // placeholders replaced.
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 54 }));

                                // Proxy.h receives the shim name, just like the other shim-named
                                // templates.
                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 55 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                // The stored uuidForIDLFile makes Proxy.rgs and the .idl written
                                // above share one identifier. That is why the GUID is generated
                                // before the .idl and kept until this point.
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForIDLFile);

                                // Registration scripts are split on semicolons rather than
                                // apostrophes, so a template's separator must match the character
                                // used when splitting it. StdAfx.h below uses a caret.
                                strs = content.Split(';');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.rgs"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.rgs") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 56 }));

                                // Config.cpp is filled with values from the main project, not the
                                // shim. The public key token comes from ExtractPublicKeyToken
                                // applied to <mainProjectLocation>\<mainProjectName>.snk, and
                                // %SAFE_PROJECT_NAME% receives mainProjectName.
                                content = content.Replace("%PUBLIC_KEY_TOKEN%",
                                  ExtractPublicKeyToken(Path.Combine(mainProjectLocation, mainProjectName + ".snk")));
                                content = content.Replace("%SAFE_PROJECT_NAME%", mainProjectName);
                                // ProgID example: mainProjectName "MyAddin" with an empty
                                // moduleName gives "MyAddin.AddinModule", and with moduleName
                                // "Excel" it gives "MyAddin.Excel".
                                if (moduleName == string.Empty)
                                    content = content.Replace("%SAFE_PROGID%", mainProjectName + ".AddinModule");
                                else
                                    content = content.Replace("%SAFE_PROGID%", mainProjectName + "." + moduleName);
                                // %SAFE_VERSION% receives the literal text DEFAULT_NET_VERSION; no
                                // version number is computed here.
                                content = content.Replace("%SAFE_VERSION%", "DEFAULT_NET_VERSION");
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.cpp") });
                                }

                                // Config.h is written from its template without any replacement.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 57 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.h") });
                                }

                                // StdAfx.h is split on the caret character, unlike the other C++
                                // templates.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 59 }));

                                strs = content.Split('^');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "StdAfx.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "StdAfx.h") });
                                }

                                // The .rc file takes the shim name as its file name and in its
                                // content. Resource.h from template 61 follows the same pattern.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 60 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".rc"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".rc") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 61 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Resource.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Resource.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 82 }));

                                // msaddndr.idl is added at project level. Its FileConfigurations
                                // items 1 and 2, taken as Debug and Release like the project
                                // configurations, get a per-file MIDL override: header msaddndr.h,
                                // IID file msaddndr_i.c, no proxy file and no type library.
                                // Without it, the file would inherit the project-level names
                                // $(ProjectName).h and $(ProjectName)_i.c meant for the shim's own
                                // .idl.
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "msaddndr.idl"), strs);
                                    Object myObj = prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "msaddndr.idl") });
                                    Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                        BindingFlags.GetProperty, null, myObj, null);
                                    for (int myCount = 1; myCount <= 2; myCount++)
                                    {
                                        Object myfConfig = myColl.GetType().InvokeMember("Item",
                                            BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                        Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                            BindingFlags.GetProperty, null, myfConfig, null);
                                        myTool.GetType().InvokeMember("HeaderFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "msaddndr.h" });
                                        myTool.GetType().InvokeMember("InterfaceIdentifierFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "msaddndr_i.c" });
                                        myTool.GetType().InvokeMember("ProxyFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                        myTool.GetType().InvokeMember("GenerateTypeLibrary",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { false });
                                        myTool.GetType().InvokeMember("TypeLibraryName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                    }
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 83 }));

                                // msaddndr_i.c is written from template 83 and placed in a
                                // "Generated files" filter created through AddFilter. The filter's
                                // AddFile returns the file object, whose two per-file
                                // configurations are then set to 0 for precompiled headers,
                                // overriding the project-wide 2.
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "msaddndr_i.c"), strs);
                                    targFilter = prjObj.GetType().InvokeMember("AddFilter",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { "Generated files" });
                                    // If AddFilter returns null, neither _i.c file is added and
                                    // targFilter stays null, so the batch files are also left out
                                    // of the project at the end.
                                    if (targFilter != null)
                                    {
                                        Object myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, "msaddndr_i.c") });
                                        Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }

                                        // An empty ArrayList converted to string[] gives a
                                        // zero-length array, so WriteStrings receives no pieces
                                        // for <newName>_i.c. That name equals the project-level
                                        // MIDL InterfaceIdentifierFileName $(ProjectName)_i.c. The
                                        // file listed here is therefore the one MIDL produces from
                                        // <newName>.idl, and it gets the same precompiled-header
                                        // override of 0.
                                        ArrayList myArr = new ArrayList();
                                        WriteStrings(Path.Combine(newLocation, newName + "_i.c"), (String[])myArr.ToArray(typeof(System.String)));
                                        myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, newName + "_i.c") });
                                        myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }
                                    }
                                }
                                break;
                            // RTDServer has the same shape as Addin, but with its own templates
                            // for the .idl, the Proxy source and header, Config and StdAfx.h. It
                            // reuses the Addin templates for Proxy.rgs (55), the .rc (60) and
                            // Resource.h (61). Its extra interface file is rtdserver.idl.
                            case OBDELIXNewProjectType.RTDServer:
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 84 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                // As for Addin, the type library GUID is used once, while the
                                // proxy GUID is kept for Proxy.rgs.
                                content = content.Replace("%SAFE_TLB_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                uuidForIDLFile = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForIDLFile);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".idl"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".idl") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 63 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 64 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.h") });
                                }

                                // This is the same registration template as in the Addin case,
                                // filled with the proxy GUID generated by this RTDServer run and
                                // split on semicolons.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 55 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForIDLFile);
                                strs = content.Split(';');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Proxy.rgs"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Proxy.rgs") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 66 }));

                                // As in the Addin case, the token and %SAFE_PROJECT_NAME% come
                                // from the main project. The ProgID is fixed and ignores
                                // moduleName; for example, "MyAddin" gives
                                // "MyAddin.RTDServerModule".
                                content = content.Replace("%PUBLIC_KEY_TOKEN%",
                                  ExtractPublicKeyToken(Path.Combine(mainProjectLocation, mainProjectName + ".snk")));
                                content = content.Replace("%SAFE_PROJECT_NAME%", mainProjectName);
                                content = content.Replace("%SAFE_PROGID%", mainProjectName + ".RTDServerModule");
                                content = content.Replace("%SAFE_VERSION%", "DEFAULT_NET_VERSION");
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 67 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.h") });
                                }

                                // StdAfx.h comes from template 65 and uses the caret separator.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 65 }));

                                strs = content.Split('^');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "StdAfx.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "StdAfx.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 60 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".rc"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".rc") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 61 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Resource.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Resource.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 85 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    // rtdserver.idl gets the same kind of per-file MIDL override
                                    // as msaddndr.idl: rtdserver.h, rtdserver_i.c, no proxy file
                                    // and no type library, for both configuration items.
                                    WriteStrings(Path.Combine(newLocation, "rtdserver.idl"), strs);
                                    Object myObj = prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "rtdserver.idl") });
                                    Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                        BindingFlags.GetProperty, null, myObj, null);
                                    for (int myCount = 1; myCount <= 2; myCount++)
                                    {
                                        Object myfConfig = myColl.GetType().InvokeMember("Item",
                                            BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                        Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                            BindingFlags.GetProperty, null, myfConfig, null);
                                        myTool.GetType().InvokeMember("HeaderFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "rtdserver.h" });
                                        myTool.GetType().InvokeMember("InterfaceIdentifierFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "rtdserver_i.c" });
                                        myTool.GetType().InvokeMember("ProxyFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                        myTool.GetType().InvokeMember("GenerateTypeLibrary",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { false });
                                        myTool.GetType().InvokeMember("TypeLibraryName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                    }
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 86 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    // rtdserver_i.c and the empty <newName>_i.c go into the
                                    // "Generated files" filter with precompiled headers set to 0,
                                    // exactly as in the Addin case.
                                    WriteStrings(Path.Combine(newLocation, "rtdserver_i.c"), strs);
                                    targFilter = prjObj.GetType().InvokeMember("AddFilter",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { "Generated files" });
                                    if (targFilter != null)
                                    {
                                        Object myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, "rtdserver_i.c") });
                                        Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }

                                        ArrayList myArr = new ArrayList();
                                        WriteStrings(Path.Combine(newLocation, newName + "_i.c"), (String[])myArr.ToArray(typeof(System.String)));
                                        myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, newName + "_i.c") });
                                        myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }
                                    }
                                }
                                break;
                            // SmartTags registers two proxies, a recognizer and an action. The
                            // .idl therefore receives a type library GUID plus two proxy GUIDs,
                            // and each proxy GUID is later reused in its own registration script.
                            case OBDELIXNewProjectType.SmartTags:
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 68 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                content = content.Replace("%SAFE_TLB_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                uuidForProxyFile1 = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
                                // uuidForProxyFile1 replaces %SAFE_PROXY_GUID1% here and
                                // %SAFE_PROXY_GUID% in STRecognizerProxy.rgs. uuidForProxyFile2
                                // replaces %SAFE_PROXY_GUID2% here and %SAFE_PROXY_GUID% in
                                // STActionProxy.rgs. Each script thus shares its identifier with
                                // the .idl.
                                content = content.Replace("%SAFE_PROXY_GUID1%", uuidForProxyFile1);
                                uuidForProxyFile2 = NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString());
                                content = content.Replace("%SAFE_PROXY_GUID2%", uuidForProxyFile2);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".idl"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".idl") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 69 }));

                                // The recognizer and action proxies each get a .cpp written as
                                // fetched and a .h with the shim name replaced, four files in
                                // total.
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STRecognizerProxy.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STRecognizerProxy.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 70 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STRecognizerProxy.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STRecognizerProxy.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 71 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STActionProxy.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STActionProxy.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 72 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STActionProxy.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STActionProxy.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 73 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForProxyFile1);

                                // The recognizer script is split on semicolons, like every .rgs
                                // template.
                                strs = content.Split(';');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STRecognizerProxy.rgs"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STRecognizerProxy.rgs") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 74 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                // The action script receives the second proxy GUID under the same
                                // placeholder name the recognizer script used for the first one.
                                content = content.Replace("%SAFE_PROXY_GUID%", uuidForProxyFile2);

                                strs = content.Split(';');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "STActionProxy.rgs"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "STActionProxy.rgs") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 75 }));

                                // Config.cpp gets the main project's token and name plus three
                                // ProgIDs that ignore moduleName. For "MyAddin" they are
                                // MyAddin.SmartTagRecognizerImpl, MyAddin.SmartTagActionImpl and
                                // MyAddin.SmartTagModule.
                                content = content.Replace("%PUBLIC_KEY_TOKEN%",
                                  ExtractPublicKeyToken(Path.Combine(mainProjectLocation, mainProjectName + ".snk")));
                                content = content.Replace("%SAFE_PROJECT_NAME%", mainProjectName);
                                content = content.Replace("%SAFE_PROGID1%", mainProjectName + ".SmartTagRecognizerImpl");
                                content = content.Replace("%SAFE_PROGID2%", mainProjectName + ".SmartTagActionImpl");
                                content = content.Replace("%SAFE_PROGID3%", mainProjectName + ".SmartTagModule");
                                content = content.Replace("%SAFE_VERSION%", "DEFAULT_NET_VERSION");
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.cpp"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.cpp") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 76 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Config.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Config.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 77 }));

                                // StdAfx.h for SmartTags comes from template 77 with the caret
                                // separator.
                                strs = content.Split('^');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "StdAfx.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "StdAfx.h") });
                                }

                                // The .rc file and Resource.h come from SmartTags' own templates
                                // 78 and 79, not the ones Addin and RTDServer share.
                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 78 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, newName + ".rc"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, newName + ".rc") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 79 }));

                                content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    WriteStrings(Path.Combine(newLocation, "Resource.h"), strs);
                                    prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "Resource.h") });
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 80 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    // mstag.idl gets the per-file MIDL override: mstag.h,
                                    // mstag_i.c, no proxy and no type library, for both
                                    // configuration items.
                                    WriteStrings(Path.Combine(newLocation, "mstag.idl"), strs);
                                    Object myObj = prjObj.GetType().InvokeMember("AddFile",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "mstag.idl") });
                                    Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                        BindingFlags.GetProperty, null, myObj, null);
                                    for (int myCount = 1; myCount <= 2; myCount++)
                                    {
                                        Object myfConfig = myColl.GetType().InvokeMember("Item",
                                            BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                        Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                            BindingFlags.GetProperty, null, myfConfig, null);
                                        myTool.GetType().InvokeMember("HeaderFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "mstag.h" });
                                        myTool.GetType().InvokeMember("InterfaceIdentifierFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "mstag_i.c" });
                                        myTool.GetType().InvokeMember("ProxyFileName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                        myTool.GetType().InvokeMember("GenerateTypeLibrary",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { false });
                                        myTool.GetType().InvokeMember("TypeLibraryName",
                                            BindingFlags.SetProperty, null, myTool, new Object[] { "" });
                                    }
                                }

                                content = Convert.ToString(
                                    utilsObj.GetType().InvokeMember("GetTemplate",
                                    BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 81 }));

                                strs = content.Split('\'');
                                if (strs.Length > 0)
                                {
                                    // mstag_i.c and the empty <newName>_i.c are added to the
                                    // "Generated files" filter with precompiled headers set to 0,
                                    // as in the other two cases.
                                    WriteStrings(Path.Combine(newLocation, "mstag_i.c"), strs);
                                    targFilter = prjObj.GetType().InvokeMember("AddFilter",
                                        BindingFlags.InvokeMethod, null, prjObj, new Object[] { "Generated files" });
                                    if (targFilter != null)
                                    {
                                        Object myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, "mstag_i.c") });
                                        Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }

                                        ArrayList myArr = new ArrayList();
                                        WriteStrings(Path.Combine(newLocation, newName + "_i.c"), (String[])myArr.ToArray(typeof(System.String)));
                                        myObj = targFilter.GetType().InvokeMember("AddFile",
                                            BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, newName + "_i.c") });
                                        myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                            BindingFlags.GetProperty, null, myObj, null);
                                        for (int myCount = 1; myCount <= 2; myCount++)
                                        {
                                            Object myfConfig = myColl.GetType().InvokeMember("Item",
                                                BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                            Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                                BindingFlags.GetProperty, null, myfConfig, null);
                                            myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                                BindingFlags.SetProperty, null, myTool, new Object[] { 0 });
                                        }
                                    }
                                }
                            break;
                        }

                        // StdAfx.cpp is added for every project type, after the type-specific
                        // files. Its two per-file configurations get precompiled-header value 1,
                        // which differs from both the project-wide 2 and the 0 on the generated
                        // _i.c files.
                        content = Convert.ToString(
                            utilsObj.GetType().InvokeMember("GetTemplate",
                            BindingFlags.InvokeMethod, null, utilsObj, new Object[] { 58 }));

                        content = content.Replace("%SAFE_PROJECT_NAME%", newName);
                        strs = content.Split('\'');
                        if (strs.Length > 0)
                        {
                            WriteStrings(Path.Combine(newLocation, "StdAfx.cpp"), strs);
                            Object myObj = prjObj.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, prjObj, new Object[] { Path.Combine(newLocation, "StdAfx.cpp") });
                            Object myColl = myObj.GetType().InvokeMember("FileConfigurations",
                                BindingFlags.GetProperty, null, myObj, null);
                            for (int myCount = 1; myCount <= 2; myCount++)
                            {
                                Object myfConfig = myColl.GetType().InvokeMember("Item",
                                    BindingFlags.InvokeMethod, null, myColl, new Object[] { myCount });
                                Object myTool = myfConfig.GetType().InvokeMember("Tool",
                                    BindingFlags.GetProperty, null, myfConfig, null);
                                myTool.GetType().InvokeMember("UsePrecompiledHeader",
                                    BindingFlags.SetProperty, null, myTool, new Object[] { 1 });
                            }
                        }

                        // Both batch files go into the shim folder. FileMode.Create replaces any
                        // existing file of the same name. Each file gets its first resource line,
                        // an empty line, then the other two lines.
                        FileStream fs = null;
                        StreamWriter sw = null;

                        fs = new FileStream(Path.Combine(newLocation, "Pre-Link.bat"), FileMode.Create, FileAccess.Write);
                        sw = new StreamWriter(fs);
                        sw.WriteLine(resources.GetString("UnregisterShim1"));
                        sw.WriteLine();
                        sw.WriteLine(resources.GetString("UnregisterShim2"));
                        sw.WriteLine(resources.GetString("UnregisterShim3"));
                        // Closing the StreamWriter flushes its buffered text and also closes the
                        // FileStream beneath it, so the following fs.Close releases nothing
                        // further.
                        sw.Close();
                        fs.Close();

                        // Post-Build.bat takes the RegisterShim resource lines in the same layout
                        // as Pre-Link.bat.
                        fs = new FileStream(Path.Combine(newLocation, "Post-Build.bat"), FileMode.Create, FileAccess.Write);
                        sw = new StreamWriter(fs);
                        sw.WriteLine(resources.GetString("RegisterShim1"));
                        sw.WriteLine();
                        sw.WriteLine(resources.GetString("RegisterShim2"));
                        sw.WriteLine(resources.GetString("RegisterShim3"));
                        sw.Close();
                        fs.Close();

                        // The batch files become project items only when a "Generated files"
                        // filter exists. That happens for the three handled project types, and
                        // only when AddFilter returned an object. Otherwise they exist on disk
                        // only.
                        if (targFilter != null)
                        {
                            targFilter.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, "Pre-Link.bat") });
                            targFilter.GetType().InvokeMember("AddFile",
                                BindingFlags.InvokeMethod, null, targFilter, new Object[] { Path.Combine(newLocation, "Post-Build.bat") });
                        }

                        // Save writes every configuration, tool, file and filter change to the
                        // project file. The project is returned only after this call succeeds; an
                        // exception here ends in DoError and a null result.
                        prjObj.GetType().InvokeMember("Save",
                            BindingFlags.InvokeMethod, null, prjObj, null);
                        return ret;

                    }
                }
            }
            catch (Exception ex)
            {
                // The wizard passes itself, an IWin32Window implementation, together with the
                // exception. Control then falls through to the null return.
                NativeMethods.DoError(this, ex);
            }
            // Reached when the C++ template file is missing, when the wizard reports anything
            // other than success, or after an exception has been reported.
            return null;
        }
	}
}
