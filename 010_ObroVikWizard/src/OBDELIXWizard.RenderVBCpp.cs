/*
 * Generates source files for new wizard items by getting a template string from the COM class
 * registered as OBDELIXUtils.TemplateGenerator. The string is split into segments, placeholders
 * and template class names are substituted according to the wizard kind, and each segment is
 * written as one line. RenderTemplateVB produces a VB file. RenderTemplateCpp and
 * RenderImplTemplateCpp produce a C++ header named after newItemName and the implementation file
 * itself, and the implementation's include names are rewritten to that same <name>.h. Each method
 * creates its own generator and keys its substitutions on the exact templateName string; on any
 * exception it passes the error to NativeMethods.DoError and returns an empty string instead of a
 * path.
 */
using System;
using EnvDTE;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;
using System.Security.Principal;

namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : IDTWizard, IWin32Window
    {
        /// <summary>
        /// Returns the full path of the written VB file, or an empty string on failure. template
        /// selects the text the generator returns, templateName picks the substitution set, and the
        /// file name without extension becomes the class name and part of the ProgID; for example,
        /// newItemName "AddinModule1.vb" with projectName "MyAddin" gives the ProgID
        /// "MyAddin.AddinModule1".
        /// </summary>
        private string RenderTemplateVB(int template, string templateName, string newItemName, string destdir,
            string projectName, bool shimed, string sdkRoot, string vsVersion)
        {
            // Declared outside the try so the catch block can close whatever was opened before a
            // failure.
            FileStream sw = null;
            System.IO.StreamWriter d = null;
            // Late-bound generator instance; it must still be live when InsertShimProject is
            // called below, because it is passed there as the last argument.
            object objGenerator = null;
            string tmpFileName;
            Type objGeneratorType;
            try
            {
                // GetTypeFromProgID returns null when the ProgID has no registration; that is
                // turned into an exception so the catch block reports it and the method returns an
                // empty string.
                objGeneratorType = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator");
                if (objGeneratorType == null)
                {
                    throw new Exception("Class TemplateGenerator is not registered.");
                }
                objGenerator = Activator.CreateInstance(objGeneratorType);

                // "AddinModule1.vb" becomes "AddinModule1"; this bare name fills class-name
                // placeholders and forms the ProgIDs.
                tmpFileName = Path.GetFileNameWithoutExtension(newItemName);

#pragma warning disable 618
                // Calls GetTemplate(template) through late binding and splits the result at every
                // ';', so each semicolon in the template marks a line break in the output and no
                // literal ';' reaches the file. A null result becomes an empty string, which
                // splits into one empty segment.
                string[] arTemplate = Convert.ToString(
                    objGenerator.GetType().InvokeMember("GetTemplate", System.Reflection.BindingFlags.Default 
                    | System.Reflection.BindingFlags.InvokeMethod, null, objGenerator, new object[] { template })).Split(new Char[] { ';' });
#pragma warning restore 618

                if (arTemplate.Length > 0)
                {
                    // Substitutions run once per segment, so Guid.NewGuid is evaluated again for
                    // each segment: repeated %SAFE_GUID% tokens within one segment share a value,
                    // while those in different segments each get their own.
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        // templateName must equal one of these strings exactly, including the
                        // "WIZARD_NAME = " prefix and its spacing; any other value leaves every
                        // segment unchanged and the template is written as fetched.
                        switch (templateName)
                        {
                            case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                // The GUID comes from Guid.ToString in its default hyphenated form
                                // without braces and is passed through
                                // NativeMethods.ToUpperOBDELIXString before insertion.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                // The property page ProgID is built from the item name alone, so
                                // "PropPage1" gives "PropPage1.OutlookPage", whereas the other
                                // kinds prefix projectName.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", tmpFileName + ".OutlookPage");
                                break;
                            case "WIZARD_NAME = ADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                // With shimed set, the placeholder becomes a VB assignment such as
                                // Me.ShimProgID = "MyAddin_AddinModule1Shim.Proxy"; otherwise it
                                // is removed so no placeholder text remains in the generated code.
                                if (shimed)
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "Me.ShimProgID = \"" +
                                        projectName + "_" + tmpFileName + "Shim.Proxy\"");
                                }
                                else
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
                                }
                                // Renames the template class. The leading space (char 32) limits
                                // the match to occurrences preceded by a space, so " AddinModule"
                                // becomes " AddinModule1" while "(AddinModule" is left as is.
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "AddinModule", Convert.ToChar(32) + tmpFileName);
                                // Covers the name when it follows a VB comment apostrophe
                                // directly, which the space-prefixed rule above does not match.
                                arTemplate[i] = arTemplate[i].Replace("'AddinModule", "'" + tmpFileName);
                                // These three placeholders are blanked for this kind rather than
                                // filled, so they disappear from the output.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_SUPPORTEDAPPS%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_NAMESPACE%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_ACCESS%", String.Empty);
                                break;
                            case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;

                            // Same pattern as the add-in module, with ExcelAddinModule as the
                            // class name to rename; there is no apostrophe rule for this kind.
                            case "WIZARD_NAME = EXCELADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "ExcelAddinModule",
                                    Convert.ToChar(32) + tmpFileName);
                                break;
                            // Event-class and ClickOnce kinds need only the class name filled in.
                            case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
                            case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
                            case "WIZARD_NAME = CLICKONCEMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            // Worksheet and document modules share one rule set: a fresh GUID, a
                            // projectName-qualified ProgID and the class name.
                            case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
                            case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            // Uses the same three substitutions as the worksheet and document
                            // modules above.
                            case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            // Mirrors the add-in module: module name, GUID and ProgID are filled,
                            // then RTDServerModule is renamed both after a space and after an
                            // apostrophe.
                            case "WIZARD_NAME = RTDSERVERMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "RTDServerModule",
                                    Convert.ToChar(32) + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("'RTDServerModule", "'" + tmpFileName);
                                break;
                            case "WIZARD_NAME = SMARTTAGMODULEWIZ":
                                // Replacing %SAFE_NAMESPACE_NAME% before
                                // %SAFE_NAMESPACE_NAME_TOLOWER% does no harm, because the closing
                                // percent sign keeps the shorter token from matching inside the
                                // longer one; the same holds for %SAFE_GUID% and %SAFE_GUID1% or
                                // %SAFE_GUID2%.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", projectName);
                                // Lower-casing uses the invariant culture so the result does not
                                // depend on the machine's locale; for example, "MyTags" gives
                                // "mytags".
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", projectName.ToLower(CultureInfo.InvariantCulture));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                // VB spelling of the boolean literal; the C++ renderers insert
                                // lowercase false.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_USE_SHIM%", "False");
                                // Each of the three GUID placeholders gets its own newly generated
                                // value.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "SmartTagModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // Text after a dot gets the item name with every "Impl" removed,
                                // so "MyTagImpl" yields ".MyTag", while the space-prefixed rule
                                // above keeps the full "MyTagImpl".
                                arTemplate[i] = arTemplate[i].Replace(".SmartTagModule", "." + tmpFileName.Replace("Impl", ""));
                                
                                // The ProgID keeps the full item name, for example
                                // "MyProj.MyTagImpl".
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("'SmartTagModule", "'" + tmpFileName);
                                break;
                            // XLL modules fill module name, GUID and ProgID, rename XLLModule
                            // after a space, a dot or an apostrophe, and blank the three
                            // host-related placeholders.
                            case "WIZARD_NAME = XLLMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "XLLModule",
                                    Convert.ToChar(32) + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(".XLLModule", "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_SUPPORTEDAPPS%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_NAMESPACE%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_ACCESS%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("'XLLModule", "'" + tmpFileName);
                                break;
                        }
                    }
                    // FileMode.Create overwrites an existing file of the same name. Each segment
                    // is written with WriteLine, so the file ends with a line break after the last
                    // segment, and StreamWriter encodes it as UTF-8 without a byte order mark.
                    sw = new FileStream(Path.Combine(destdir, newItemName), FileMode.Create, FileAccess.Write);
                    d = new System.IO.StreamWriter(sw);
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        d.WriteLine(arTemplate[i]);
                    }
                    // The writer is closed first so its buffered text is flushed into the stream
                    // before the stream is closed and the shim step runs.
                    d.Close();
                    sw.Close();
                    // The shim project is added only when shimed is set and the VB file now exists
                    // on disk.
                    if (shimed && File.Exists(Path.Combine(destdir, newItemName)))
                    {
                        InsertShimProject(
                            OBDELIXNewProjectType.Addin,
                            OBDELIXProjectLang.VB, projectName, projectItems, tmpFileName, vsVersion, sdkRoot, objGenerator);
                    }
                    // Success returns the full path of the generated file; on failure the caller
                    // gets the empty string returned at the end instead.
                    return Path.Combine(destdir, newItemName);
                }
                else
                {
                    // Releases the generator's runtime callable wrapper when there is nothing to
                    // render.
                    Marshal.ReleaseComObject(objGenerator);
                }
            }
            catch (Exception exc)
            {
                // Errors from any step, such as a missing registration or a failed write, are
                // passed to NativeMethods.DoError with this wizard as the IWin32Window argument.
                // Resources are then released and control falls through to return an empty string.
                NativeMethods.DoError(this, exc);
                if (objGenerator != null)
                {
                    Marshal.ReleaseComObject(objGenerator);
                }
                // Closing the writer first flushes any buffered text; closing the stream
                // afterwards also covers the case where the FileStream was opened but the writer
                // was never created.
                if (d != null)
                {
                    d.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return "";
        }

        /// <summary>
        /// Renders the C++ header for a new item and returns its path, or an empty string on
        /// failure. The header is written as destdir\&lt;name&gt;.h whatever extension newItemName
        /// carries, so "MyModule.cpp" produces "MyModule.h". vsVersion decides between template71
        /// and template70, and shimed only decides the ShimProgID text, since this method does not
        /// call InsertShimProject.
        /// </summary>
        private string RenderTemplateCpp(int template70, int template71, string templateName, string newItemName,
            string destdir, string projectName, bool shimed, string sdkRoot, string vsVersion)
        {
            FileStream sw = null;
            System.IO.StreamWriter d = null;
            object objGenerator = null;
            Type objGeneratorType;
            try
            {
                objGeneratorType = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator");
                if (objGeneratorType == null)
                {
                    throw new Exception("Class TemplateGenerator is not registered.");
                }
                objGenerator = Activator.CreateInstance(objGeneratorType);
                // dllName and projectName hold the same value; namespace placeholders use dllName,
                // while module-name placeholders and ProgIDs use projectName.
                string dllName = projectName;
                string tmpFileName = System.IO.Path.GetFileNameWithoutExtension(newItemName);

                string[] arTemplate;
                // When NativeMethods.CompareOBDELIXStrings reports a match for vsVersion against
                // 7.1, 8.0, 9.0 or 10.0, template71 is requested; any other value, including an
                // unrecognised one, falls back to template70.
                if (NativeMethods.CompareOBDELIXStrings(vsVersion, "7.1") || NativeMethods.CompareOBDELIXStrings(vsVersion, "8.0") || 
                    NativeMethods.CompareOBDELIXStrings(vsVersion, "9.0") || NativeMethods.CompareOBDELIXStrings(vsVersion, "10.0"))
                {
#pragma warning disable 618
                    // Segments are split at the (char)39 character instead of at ';' as in the VB
                    // renderer, so semicolons in the template pass unchanged into the C++ output.
                    arTemplate =
                        Convert.ToString(objGenerator.GetType().InvokeMember("GetTemplate",
                                            System.Reflection.BindingFlags.Default |
                                            System.Reflection.BindingFlags.InvokeMethod, null,
                                                objGenerator, new object[] { template71 })).Split(new Char[] { (char)39 });
#pragma warning restore 618 
                }
                else
                {
#pragma warning disable 618
                    arTemplate =
                        Convert.ToString(objGenerator.GetType().InvokeMember("GetTemplate",
                                            System.Reflection.BindingFlags.Default |
                                            System.Reflection.BindingFlags.InvokeMethod, null,
                                                objGenerator, new object[] { template70 })).Split(new Char[] { (char)39 });
#pragma warning restore 618 
                }
                if (arTemplate.Length > 0)
                {
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        switch (templateName)
                        {
                            case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
                                // Every C++ case fills %SAFE_NAMESPACE_NAME% with the project
                                // name, which the VB renderer does only for smart tags.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                // Here the property page ProgID is projectName-qualified, for
                                // example "MyAddin.PropPage1", instead of the VB renderer's
                                // ".OutlookPage" suffix.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                break;
                            case "WIZARD_NAME = ADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                // In C++ the placeholder becomes a full statement with an
                                // S-prefixed literal and its own semicolon, for example
                                // this->ShimProgID = S"MyAddin_AddinModule1Shim.Proxy";.
                                if (shimed)
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "this->ShimProgID = S\"" +
                                        projectName + "_" + tmpFileName + "Shim.Proxy\";");
                                }
                                else
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
                                }
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "AddinModule", Convert.ToChar(32) + tmpFileName);
                                // The tilde rule renames the destructor, which the space-prefixed
                                // rule cannot reach, so "~AddinModule" becomes "~AddinModule1".
                                arTemplate[i] = arTemplate[i].Replace("~AddinModule", "~" + tmpFileName);
                                // Only %SAFE_SUPPORTEDAPPS% and %SAFE_HOST_ACCESS% are blanked
                                // here; unlike the VB case, %SAFE_HOST_NAMESPACE% is not replaced
                                // for this kind.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_SUPPORTEDAPPS%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_ACCESS%", String.Empty);
                                break;
                            case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = EXCELADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                // Only the space-prefixed form of ExcelAddinModule is renamed in
                                // the header.
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "ExcelAddinModule",
                                    Convert.ToChar(32) + tmpFileName);
                                break;
                            case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
                            case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
                            case "WIZARD_NAME = CLICKONCEMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
                            case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = RTDSERVERMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "RTDServerModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // As with the add-in module, RTDServerModule is renamed after a
                                // space and after a tilde, covering declarations and the
                                // destructor.
                                arTemplate[i] = arTemplate[i].Replace("~RTDServerModule", "~" + tmpFileName);
                                break;
                            case "WIZARD_NAME = SMARTTAGMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", dllName.ToLower(CultureInfo.InvariantCulture));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_USE_SHIM%", "false");
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID1%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID2%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "SmartTagModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // Dot- and scope-qualified references drop every "Impl" from the
                                // item name, so "MyTagImpl" yields ".MyTag" and "::MyTag", while
                                // the space-prefixed and destructor names keep "MyTagImpl".
                                arTemplate[i] = arTemplate[i].Replace(".SmartTagModule", "." +
                                    tmpFileName.Replace("Impl", ""));
                                arTemplate[i] = arTemplate[i].Replace("::SmartTagModule", "::" +
                                    tmpFileName.Replace("Impl", ""));

                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("~SmartTagModule", "~" + tmpFileName);
                                break;
                            case "WIZARD_NAME = XLLMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_PROGID%", projectName + "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "XLLModule",
                                    Convert.ToChar(32) + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace(".XLLModule", "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_SUPPORTEDAPPS%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_NAMESPACE%", String.Empty);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_HOST_ACCESS%", String.Empty);
                                // Besides the space and dot forms, XLLModule is renamed after a
                                // tilde and after "::", so the destructor and scope-qualified
                                // references follow the new name.
                                arTemplate[i] = arTemplate[i].Replace("~XLLModule", "~" + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("::XLLModule", "::" + tmpFileName);
                                break;
                        }
                    }
                    // The header path is derived from newItemName without its extension;
                    // FileMode.Create overwrites any earlier header of that name.
                    sw = new FileStream(Path.Combine(destdir, System.IO.Path.GetFileNameWithoutExtension(newItemName) + ".h"), FileMode.Create, FileAccess.Write);
                    d = new System.IO.StreamWriter(sw);
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        d.WriteLine(arTemplate[i]);
                    }
                    // Closing the writer flushes it and closes the underlying stream, so the
                    // following Close on sw has no further effect.
                    d.Close();
                    sw.Close();
                    // Returns the header path that was just written, which differs from
                    // newItemName whenever that name has another extension.
                    return Path.Combine(destdir, System.IO.Path.GetFileNameWithoutExtension(newItemName) + ".h");
                }
                else
                {
                    Marshal.ReleaseComObject(objGenerator);
                }
            }
            catch (Exception exc)
            {
                // Failure handling matches RenderTemplateVB: report through NativeMethods.DoError,
                // release what was created, and return an empty string.
                NativeMethods.DoError(this, exc);
                if (objGenerator != null)
                {
                    Marshal.ReleaseComObject(objGenerator);
                }
                if (d != null)
                {
                    d.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return "";
        }

        /// <summary>
        /// Renders the C++ implementation file under newItemName itself and returns its path, or an
        /// empty string on failure. Template choice and splitting match RenderTemplateCpp. The
        /// substitutions here mostly rename the class and redirect header file names to
        /// &lt;name&gt;.h, which is the file RenderTemplateCpp writes for the same newItemName.
        /// When shimed is set, the shim project is added after the file is written.
        /// </summary>
        private string RenderImplTemplateCpp(int template70, int template71, string templateName, string newItemName,
            string destdir, string projectName, bool shimed, string sdkRoot, string vsVersion)
        {
            FileStream sw = null;
            System.IO.StreamWriter d = null;
            object objGenerator = null;
            Type objGeneratorType;
            try
            {
                objGeneratorType = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator");
                if (objGeneratorType == null)
                {
                    throw new Exception("Class TemplateGenerator is not registered.");
                }
                objGenerator = Activator.CreateInstance(objGeneratorType);
                string dllName = projectName;
                string tmpFileName = System.IO.Path.GetFileNameWithoutExtension(newItemName);

                string[] arTemplate;
                // Uses the same version rule as the header renderer, so both files rendered for
                // one vsVersion use the same choice between template71 and template70.
                if (NativeMethods.CompareOBDELIXStrings(vsVersion, "7.1") || NativeMethods.CompareOBDELIXStrings(vsVersion, "8.0") ||
                    NativeMethods.CompareOBDELIXStrings(vsVersion, "9.0") || NativeMethods.CompareOBDELIXStrings(vsVersion, "10.0"))
                {
#pragma warning disable 618
                    arTemplate =
                        Convert.ToString(objGenerator.GetType().InvokeMember("GetTemplate",
                                            System.Reflection.BindingFlags.Default |
                                            System.Reflection.BindingFlags.InvokeMethod, null,
                                                objGenerator, new object[] { template71 })).Split(new Char[] { (char)39 });
#pragma warning restore 618 
                }
                else
                {
#pragma warning disable 618
                    arTemplate =
                        Convert.ToString(objGenerator.GetType().InvokeMember("GetTemplate",
                                            System.Reflection.BindingFlags.Default |
                                            System.Reflection.BindingFlags.InvokeMethod, null,
                                                objGenerator, new object[] { template70 })).Split(new Char[] { (char)39 });
#pragma warning restore 618 
                }
                if (arTemplate.Length > 0)
                {
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        switch (templateName)
                        {
                            // The property page implementation gets only namespace and class name;
                            // its GUID and ProgID are filled in by the header renderer.
                            case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = ADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                // The ShimProgID statement is built exactly as in the header
                                // renderer, so both files get the same value for the same project
                                // and item names.
                                if (shimed)
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "this->ShimProgID = S\"" +
                                        projectName + "_" + tmpFileName + "Shim.Proxy\";");
                                }
                                else
                                {
                                    arTemplate[i] = arTemplate[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", "");
                                }
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "AddinModule", Convert.ToChar(32) + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("::AddinModule", "::" + tmpFileName);
                                // Points the include at the header RenderTemplateCpp writes, so
                                // for newItemName "AddinModule1.cpp" "AddinModule.h" becomes
                                // "AddinModule1.h".
                                arTemplate[i] = arTemplate[i].Replace("AddinModule.h", tmpFileName + ".h");
                                // Only %SAFE_SUPPORTEDAPPS% is blanked in this file.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_SUPPORTEDAPPS%", "");
                                break;
                            case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                // The template's header name is redirected to <name>.h, matching
                                // the generated header.
                                arTemplate[i] = arTemplate[i].Replace("AddinAdditionalModule.h", tmpFileName + ".h");
                                break;
                            case "WIZARD_NAME = EXCELADDINMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "ExcelAddinModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // Scope-qualified members and the header file name both follow the
                                // new class name, for example "::ExcelAddinModule" to
                                // "::MyExcelModule" and "ExcelAddinModule.h" to "MyExcelModule.h".
                                arTemplate[i] = arTemplate[i].Replace("::ExcelAddinModule", "::" + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("ExcelAddinModule.h", tmpFileName + ".h");
                                break;
                            // This list does not include CLICKONCEMODULEWIZ, which the other two
                            // renderers have, so that kind gets no substitutions in this file.
                            case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
                            case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
                            case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
                            case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_CLASS_NAME%", tmpFileName);
                                break;
                            case "WIZARD_NAME = RTDSERVERMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "RTDServerModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // Matches any "RTDServerModule." prefix, such as a file name, so
                                // "RTDServerModule.h" becomes "MyRtd.h" for item "MyRtd".
                                arTemplate[i] = arTemplate[i].Replace("RTDServerModule.", tmpFileName + ".");
                                arTemplate[i] = arTemplate[i].Replace("::RTDServerModule", "::" + tmpFileName);
                                break;
                            case "WIZARD_NAME = SMARTTAGMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "SmartTagModule",
                                    Convert.ToChar(32) + tmpFileName);
                                // Both branches give the same pair of names: for "MyTagImpl" or
                                // for "MyTag", "SmartTagModule." becomes "MyTag." and
                                // "SmartTagImpl." becomes "MyTagImpl.". The search is
                                // case-sensitive, so "Myimplx" counts as lacking "Impl".
                                if (tmpFileName.IndexOf("Impl") != -1)
                                {
                                    arTemplate[i] = arTemplate[i].Replace("SmartTagModule.",
                                        tmpFileName.Replace("Impl", "") + ".");
                                    arTemplate[i] = arTemplate[i].Replace("SmartTagImpl.", tmpFileName + ".");
                                }
                                else
                                {
                                    arTemplate[i] = arTemplate[i].Replace("SmartTagModule.", tmpFileName + ".");
                                    arTemplate[i] = arTemplate[i].Replace("SmartTagImpl.", tmpFileName + "Impl.");
                                }
                                // Scope-qualified names drop "Impl", except the constructor,
                                // which keeps the class name. For example, "MyTagImpl" gives
                                // "::MyTag" and "::MyTagImpl()".
                                arTemplate[i] = arTemplate[i].Replace("::SmartTagModule()", "::" + tmpFileName + "()");
                                // Must come after the constructor rule above; run first, this
                                // shorter pattern would also turn "::SmartTagModule()" into the
                                // name without "Impl".
                                arTemplate[i] = arTemplate[i].Replace("::SmartTagModule",
                                    "::" + tmpFileName.Replace("Impl", ""));
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_USE_SHIM%", "false");
                                // Lower-cased with the invariant culture from projectName, which
                                // equals dllName here.
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", projectName.ToLower(CultureInfo.InvariantCulture));
                                break;
                            case "WIZARD_NAME = XLLMODULEWIZ":
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_NAMESPACE_NAME%", dllName);
                                arTemplate[i] = arTemplate[i].Replace("%SAFE_MODULE_NAME%", projectName);
                                arTemplate[i] = arTemplate[i].Replace(Convert.ToChar(32) + "XLLModule", Convert.ToChar(32) + tmpFileName);
                                // The two dot rules cover both sides: ".XLLModule" for qualified
                                // references and "XLLModule." for file names such as
                                // "XLLModule.h", each mapped to the item name.
                                arTemplate[i] = arTemplate[i].Replace(".XLLModule", "." + tmpFileName);
                                arTemplate[i] = arTemplate[i].Replace("XLLModule.", tmpFileName + ".");
                                break;
                        }
                    }
                    // Unlike the header renderer, the implementation is written under newItemName
                    // unchanged, overwriting any existing file.
                    sw = new FileStream(Path.Combine(destdir, newItemName), FileMode.Create, FileAccess.Write);
                    d = new System.IO.StreamWriter(sw);
                    for (int i = 0; i < arTemplate.Length; i++)
                    {
                        d.WriteLine(arTemplate[i]);
                    }
                    d.Close();
                    sw.Close();
                    // Passes OBDELIXProjectLang.CPP where the VB renderer passes
                    // OBDELIXProjectLang.VB; the generator must still be live for this call.
                    if (shimed && File.Exists(Path.Combine(destdir, newItemName)))
                    {
                        InsertShimProject(
                            OBDELIXNewProjectType.Addin,
                            OBDELIXProjectLang.CPP, projectName, projectItems, tmpFileName, vsVersion, sdkRoot, objGenerator);
                    }
                    return Path.Combine(destdir, newItemName);
                }
                else
                {
                    Marshal.ReleaseComObject(objGenerator);
                }
            }
            catch (Exception exc)
            {
                // Same failure path as the other renderers; the caller sees an empty string
                // instead of a path.
                NativeMethods.DoError(this, exc);
                if (objGenerator != null)
                {
                    Marshal.ReleaseComObject(objGenerator);
                }
                if (d != null)
                {
                    d.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return "";
        }
    }
}
