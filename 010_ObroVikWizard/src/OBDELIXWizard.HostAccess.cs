/*
 * Produces language-specific source text for an add-in project and adjusts its setup project
 * through the EnvDTE automation model. GenerateSupportedApps turns a TargetApplications flag set
 * into one SupportedApps assignment written in C#, VB, C++, J# or Chrome syntax.
 * GenerateHostAccess walks a list of interop assembly paths, fills a per-host template and appends
 * the results to two strings passed by reference. To choose each host's namespace it calls
 * GetAppVersion, which reads the host's registered CurVer entry. SetGACParameter finds the
 * matching setup project, marks the add-in output for explicit registration and appends a GAC
 * switch to the installer custom action data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using EnvDTE;
using Microsoft.Win32;
using System.Reflection;

namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : IDTWizard, IWin32Window
    {

        /// <summary>
        /// Builds the statement that assigns SupportedApps in the generated add-in, in the syntax
        /// of the chosen language. Each selected flag adds one line in a fixed order (Excel, Word,
        /// Outlook, PowerPoint, Access, Project, FrontPage, MapPoint, Visio, Publisher, InfoPath),
        /// ending with that language's OR operator. The trailing operator is removed before the
        /// closing brackets. For example, C# with Excel and Word gives "this.SupportedApps =
        /// ((ObroVik.MSO.OBDELIXOfficeHostApp)(", then "...ohaExcel |", then "...ohaWord", then
        /// "));". An unknown language value returns an empty string.
        /// </summary>
        private string GenerateSupportedApps(OBDELIXProjectLang lang, TargetApplications targetApps)
        {

            string retApp = string.Empty;
            // All five cases follow the same steps: write an opening statement, add one line per
            // set flag ending in an operator, trim the last operator, then append a closing line.
            // They differ in qualifier syntax, indentation and how many characters the trim
            // removes.
            switch (lang)
            {
                case OBDELIXProjectLang.CSharp:
                    retApp = "this.SupportedApps = ((ObroVik.MSO.OBDELIXOfficeHostApp)(";
                    // Each test masks the flag set with one flag and compares the result to that
                    // flag, so a line is written only when every bit of that flag is set. A
                    // combined value such as Excel plus Word is handled flag by flag.
                    if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel |";
                    }
                    if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaWord |";
                    }
                    if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook |";
                    }
                    if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPowerPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaAccess |";
                    }
                    if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaProject |";
                    }
                    if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaFrontPage |";
                    }
                    if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaMapPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaVisio |";
                    }
                    if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPublisher |";
                    }
                    if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaInfoPath |";
                    }
                    // Each C# line ends in a space and then '|', so removing the last character
                    // leaves, for example, '...ohaWord ' before the closing line. With no flag set
                    // the string still ends in '(' and nothing is removed, so the closing brackets
                    // follow the opening directly.
                    if (retApp[retApp.Length - 1] == '|')
                        retApp = retApp.Remove(retApp.Length - 1, 1);
                    // The two closing parentheses end the flag group and the outer parenthesis
                    // around the cast expression. The ';' ends the statement.
                    retApp += "\r\n" +
                        "\t\t\t\t));";
                    break;
                case OBDELIXProjectLang.VB:
                    // VB needs ' _' line continuations because the statement spans several lines,
                    // so each flag line ends in 'Or _'. CType supplies the cast at the end rather
                    // than at the start.
                    retApp = "Me.SupportedApps = CType(( _";
                    if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel Or _";
                    }
                    if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaWord Or _";
                    }
                    if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook Or _";
                    }
                    if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPowerPoint Or _";
                    }
                    if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaAccess Or _";
                    }
                    if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaProject Or _";
                    }
                    if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaFrontPage Or _";
                    }
                    if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaMapPoint Or _";
                    }
                    if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaVisio Or _";
                    }
                    if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPublisher Or _";
                    }
                    if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaInfoPath Or _";
                    }
                    // remove the last Or
                    if (retApp.EndsWith("Or _"))
                    {
                        // Exactly the four characters 'Or _' are removed, which keeps the space
                        // before them. The ' _' appended next then restores the continuation, so
                        // '...ohaWord Or _' becomes '...ohaWord  _' followed by the closing line.
                        retApp = retApp.Remove(retApp.Length - 4, 4);
                    }
                    // The closing line casts the combined value back to OBDELIXOfficeHostApp with
                    // CType.
                    retApp += " _\r\n" +
                                        "\t\t\t), ObroVik.MSO.OBDELIXOfficeHostApp)";
                    break;
                case OBDELIXProjectLang.CPP:
                     // C++ uses '->' for member access and '::' for every namespace and enum
                     // qualifier. Otherwise it mirrors the C# case, including the one-character
                     // '|' trim and the '));' closing line.
                     retApp = "this->SupportedApps = ((ObroVik::MSO::OBDELIXOfficeHostApp)(";
                    if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaExcel |";
                    }
                    if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaWord |";
                    }
                    if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaOutlook |";
                    }
                    if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaPowerPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaAccess |";
                    }
                    if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaProject |";
                    }
                    if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaFrontPage |";
                    }
                    if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaMapPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaVisio |";
                    }
                    if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaPublisher |";
                    }
                    if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik::MSO::OBDELIXOfficeHostApp::ohaInfoPath |";
                    }
                    if (retApp[retApp.Length - 1] == '|')
                        retApp = retApp.Remove(retApp.Length - 1, 1);
                    retApp += "\r\n" +
                        "\t\t\t\t));";
                    break;
                case OBDELIXProjectLang.JSharp:
                    // J# assigns through the set_SupportedApps accessor call. The cast parentheses
                    // close right after the type name, so the two closing parentheses end the flag
                    // group and the call. Flag lines use one tab less than in C#.
                    retApp = "this.set_SupportedApps((ObroVik.MSO.OBDELIXOfficeHostApp)(";
                    if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel |";
                    }
                    if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaWord |";
                    }
                    if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook |";
                    }
                    if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPowerPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaAccess |";
                    }
                    if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaProject |";
                    }
                    if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaFrontPage |";
                    }
                    if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaMapPoint |";
                    }
                    if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaVisio |";
                    }
                    if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPublisher |";
                    }
                    if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
                    {
                        retApp += "\r\n" +
                                    "\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaInfoPath |";
                    }
                    // As in C#, only the final '|' is removed and the space before it stays.
                    if (retApp[retApp.Length - 1] == '|')
                        retApp = retApp.Remove(retApp.Length - 1, 1);
                    retApp += "\r\n" +
                        "\t\t\t));";
                    break;
                case OBDELIXProjectLang.Chrome:
                    // Chrome assigns with ':=' to 'self' and combines flags with a lowercase 'or'.
                    // There is no cast: the combined value sits inside one pair of parentheses
                    // that the ');' line closes.
                    retApp = "self.SupportedApps := (";
                    if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel or";
                    }
                    if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaWord or";
                    }
                    if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook or";
                    }
                    if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPowerPoint or";
                    }
                    if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaAccess or";
                    }
                    if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaProject or";
                    }
                    if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaFrontPage or";
                    }
                    if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaMapPoint or";
                    }
                    if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaVisio or";
                    }
                    if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaPublisher or";
                    }
                    if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
                    {
                        retApp += "\r\n" +
                                    "\t\t\t\tObroVik.MSO.OBDELIXOfficeHostApp.ohaInfoPath or";
                    }
                    // Each Chrome line ends in ' or', so three characters are removed, including
                    // the space: '...ohaWord or' becomes '...ohaWord'.
                    if (retApp.EndsWith(" or"))
                        retApp = retApp.Remove(retApp.Length - 3, 3);
                    retApp += "\r\n" +
                                        "\t\t\t\t);";
                    break;
            }
            // The text starts with the assignment and ends with the closing line, with no trailing
            // line break.
            return retApp;
        }

        private void WriteToLog(string text)
        {
        }

        /// <summary>
        /// Gets the application version as integer.
        /// </summary>
        /// <param name="progID">Application progID</param>
        /// <returns>integer</returns>
        private int GetAppVersion(string progID)
        {
            // This stays empty when the ProgID key, its CurVer subkey or the default value is
            // missing, and the method then returns -1.
            string version = string.Empty;
            // Both OBDELIXRegistry wrappers sit in using blocks, so they are disposed when their
            // blocks end, also when an exception leaves the block.
            using (OBDELIXRegistry pKey = OBDELIXRegistry.ClassesRoot.OpenKey(progID, false))
            {
                // The code tests CurrentKey, not the wrapper, for null before opening CurVer.
                if (pKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry pSubKey2 = OBDELIXRegistry.OpenSubKey(pKey, @"CurVer", false))
                    {
                        // Reading the value with an empty name takes the key's default value. The
                        // second argument is the fallback when there is none.
                        if (pSubKey2.CurrentKey != null)
                            version = (string)pSubKey2.CurrentKey.GetValue(string.Empty, string.Empty);
                    }
                }
            }
            if (version != string.Empty)
            {
                // Only the text after the last dot is taken as the version. For
                // 'Excel.Application.12', pos is 17.
                int pos = version.LastIndexOf('.');
                // pos > 0 rules out both a missing dot (-1) and a dot at the very start.
                if (pos > 0)
                {
                    // At least one character must follow the dot. In the example the length is 20
                    // and pos + 2 is 19, so the test passes, while a value ending in a dot falls
                    // through to -1.
                    if (version.Length >= (pos + 2))
                    {
                        // Substring(18, 2) of 'Excel.Application.12' gives '12'.
                        version = version.Substring(pos + 1, version.Length - (pos + 1));
                        int rv = 0;
                        try
                        {
                            // A tail that is not a number, such as '12a', throws. The exception is
                            // swallowed and rv keeps 0, so the caller's comparison with 12 fails
                            // just as it does for -1.
                            rv = Convert.ToInt32(version);
                        }
                        catch { }
                        return rv;
                    }
                }
            }
            // -1 means no CurVer value or no usable dot, as distinct from 0, which means a tail
            // that could not be converted.
            return -1;
        }

        /// <summary>
        /// For each recognised host interop assembly in piaList, appends one filled copy of
        /// template to piasTemplate. For C#, VB and Chrome it also appends a namespace entry to
        /// namespaceTemplate. Both strings are only ever extended, never reset, so the caller sets
        /// their starting content. The placeholders %SAFE_HOST_NAME% and %SAFE_HOST_INTERFACE% are
        /// always replaced; %SAFE_HOST_NAMESPACE% is replaced only for C++, J# and Chrome.
        /// </summary>
        private void GenerateHostAccess(OBDELIXProjectLang lang, SortedList piaList, bool office2000Support, string template, ref string piasTemplate, ref string namespaceTemplate)
        {
            int pos = 0;
            bool isOffice2000;
            // safeHost holds the bare host name such as 'Excel', innerHost the namespace the
            // host's types are taken from, and outerHost the filled template for the current
            // entry.
            string safeHost = string.Empty;
            string outerHost = string.Empty;
            string innerHost = string.Empty;
            // SortedList returns its values in key order, so the entries are appended in the order
            // of the keys, not the order they were inserted.
            for (int i = 0; i < piaList.Count; i++)
            {
                // A path ending in 'Interop.Excel.dll' gives 'Interop.Excel'.
                innerHost = Path.GetFileNameWithoutExtension((string)piaList.GetValueList()[i]);
                // Processing continues only when the search reports a position of 0 or more. The
                // pos + 8 below skips the eight characters of 'INTEROP.' from that position, so
                // 'Interop.Excel' yields safeHost 'Excel'.
                pos = NativeMethods.IndexOfOBDELIXString(innerHost, "INTEROP.");
                if (pos >= 0)
                {
                    // isOffice2000 is set again for every entry, so one entry's mode does not
                    // carry over to the next.
                    isOffice2000 = false;
                    safeHost = innerHost.Remove(0, pos + 8);
                    // With Office 2000 support the namespace becomes the bare host name, such as
                    // 'Excel'. The !isOffice2000 checks below then suppress the namespace entry
                    // for C#, VB and Chrome.
                    if (office2000Support)
                    {
                        isOffice2000 = true;
                        innerHost = innerHost.Remove(0, pos + 8);
                    }
                    else
                    {
                        // Without Office 2000 support, innerHost keeps its 'Interop.<Host>' form
                        // unless the host's registered CurVer version is 12 or more; then it
                        // becomes 'Microsoft.Office.Interop.<Host>'. FRONTPAGE has no branch here
                        // and keeps the Interop form. INFOPATH is prefixed without any version
                        // check.
                        if (NativeMethods.CompareOBDELIXStrings(safeHost, "EXCEL"))
                        {
                            if (GetAppVersion("Excel.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "WORD"))
                        {
                            if (GetAppVersion("Word.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "OUTLOOK"))
                        {
                            if (GetAppVersion("Outlook.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "POWERPOINT"))
                        {
                            if (GetAppVersion("PowerPoint.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "ACCESS"))
                        {
                            if (GetAppVersion("Access.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "MSPROJECT"))
                        {
                            if (GetAppVersion("MSProject.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "MAPPOINT"))
                        {
                            if (GetAppVersion("MapPoint.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "VISIO"))
                        {
                            if (GetAppVersion("Visio.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "PUBLISHER"))
                        {
                            if (GetAppVersion("Publisher.Application") >= 12)
                                innerHost = "Microsoft.Office.Interop." + safeHost;
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "INFOPATH"))
                            innerHost = "Microsoft.Office.Interop." + safeHost;
                    }
                    // Only these eleven host names produce output; any other interop assembly in
                    // the list is skipped without touching either template.
                    if (NativeMethods.CompareOBDELIXStrings(safeHost, "EXCEL") || NativeMethods.CompareOBDELIXStrings(safeHost, "WORD") || NativeMethods.CompareOBDELIXStrings(safeHost, "OUTLOOK") || NativeMethods.CompareOBDELIXStrings(safeHost, "POWERPOINT") ||
                      NativeMethods.CompareOBDELIXStrings(safeHost, "ACCESS") || NativeMethods.CompareOBDELIXStrings(safeHost, "MSPROJECT") || NativeMethods.CompareOBDELIXStrings(safeHost, "FRONTPAGE") || NativeMethods.CompareOBDELIXStrings(safeHost, "MAPPOINT")
                      || NativeMethods.CompareOBDELIXStrings(safeHost, "VISIO") || NativeMethods.CompareOBDELIXStrings(safeHost, "PUBLISHER")|| NativeMethods.CompareOBDELIXStrings(safeHost, "INFOPATH"))
                    {
                        outerHost = template.Replace("%SAFE_HOST_NAME%", safeHost);

                        // The hosts not named in this chain get '_Application' as their interface.
                        // Project, Visio and InfoPath get the interface names set here instead.
                        if (NativeMethods.CompareOBDELIXStrings(safeHost, "MSPROJECT"))
                            outerHost = outerHost.Replace("%SAFE_HOST_INTERFACE%", "_MSProject");
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "VISIO"))
                            outerHost = outerHost.Replace("%SAFE_HOST_INTERFACE%", "IVApplication");
                        else if (NativeMethods.CompareOBDELIXStrings(safeHost, "INFOPATH"))
                        {
                            outerHost = outerHost.Replace("%SAFE_HOST_INTERFACE%", "_Application3");
                            // In Office 2000 mode InfoPath still receives the
                            // Microsoft.Office.Interop prefix, and isOffice2000 is cleared. Its
                            // namespace entry is therefore emitted below just as in the normal
                            // mode.
                            if (isOffice2000)
                            {
                                isOffice2000 = false;
                                innerHost = "Microsoft.Office.Interop." + innerHost;
                            }
                        }
                        else
                            outerHost = outerHost.Replace("%SAFE_HOST_INTERFACE%", "_Application");
                        // Each language separates template entries differently. C#, C++ and J# put
                        // an apostrophe before each entry, VB a semicolon. Chrome writes '^' once
                        // at the start and then joins entries directly.
                        switch (lang)
                        {
                            case OBDELIXProjectLang.CSharp:
                                piasTemplate += "'" + outerHost;
                                if (!isOffice2000)
                                {
                                    // With safeHost 'Excel' and innerHost
                                    // 'Microsoft.Office.Interop.Excel', this adds 'using Excel =
                                    // Microsoft.Office.Interop.Excel;' followed by an apostrophe
                                    // as the entry separator.
                                    namespaceTemplate += "using " + safeHost + " = " + innerHost + ";'";
                                }
                                break;
                            case OBDELIXProjectLang.VB:
                                piasTemplate += ";" + outerHost;
                                if (!isOffice2000)
                                {
                                    // VB writes the same alias with Imports, each entry ended by
                                    // ';'.
                                    namespaceTemplate += "Imports " + safeHost + " = " + innerHost + ";";
                                }
                                break;
                            case OBDELIXProjectLang.CPP:
                                // C++ needs '::' separators, so 'Microsoft.Office.Interop.Excel'
                                // becomes 'Microsoft::Office::Interop::Excel'. Neither C++ nor J#
                                // adds anything to namespaceTemplate.
                                outerHost = outerHost.Replace("%SAFE_HOST_NAMESPACE%", innerHost.Replace(".", "::"));
                                piasTemplate += "'" + outerHost;
                                break;
                            case OBDELIXProjectLang.JSharp:
                                outerHost = outerHost.Replace("%SAFE_HOST_NAMESPACE%", innerHost);
                                piasTemplate += "'" + outerHost;
                                break;
                            case OBDELIXProjectLang.Chrome:
                                outerHost = outerHost.Replace("%SAFE_HOST_NAMESPACE%", innerHost);
                                // The '^' is written only before the first Chrome entry, while
                                // piasTemplate is still empty.
                                if (piasTemplate == string.Empty)
                                    piasTemplate += "^";
                                piasTemplate += outerHost;
                                if (!isOffice2000)
                                {
                                    // Chrome namespaces form one comma-separated list ended by
                                    // ';': the previous ';^' becomes ',^' before the next name is
                                    // added. Starting from an empty string, Excel then Word give '
                                    // Microsoft.Office.Interop.Excel,^
                                    // Microsoft.Office.Interop.Word;^'.
                                    if (namespaceTemplate.EndsWith(";^"))
                                    {
                                        namespaceTemplate = namespaceTemplate.Remove(namespaceTemplate.Length - 2, 2);
                                        namespaceTemplate += ",^";
                                    }
                                    namespaceTemplate += "  " + innerHost + ";^";
                                }
                                break;
                        }
                    }
                }
            }
        }

        // set the GAC property
        private void SetGACParameter(OBDELIXProjectLang lang, string projectName, ProjectItems projectItems, string vsVersion)
        {
            // Only vsVersion '8.0', '9.0' or '10.0' reaches the setup project work. '7.1' and
            // every other value return at once and change nothing.
            if (NativeMethods.CompareOBDELIXStrings(vsVersion, "7.1"))
                return;
            if (!NativeMethods.CompareOBDELIXStrings(vsVersion, "8.0") && !NativeMethods.CompareOBDELIXStrings(vsVersion, "9.0") && !NativeMethods.CompareOBDELIXStrings(vsVersion, "10.0"))
                return;

            // projSetup will hold the setup project and projC the add-in project that owns
            // projectItems.
            Project projSetup = null;
            Project projC = null;
            Solution sln = null;
            // Every automation call below runs inside this try. Any exception ends the method
            // without a message and keeps whatever changes were already made.
            try
            {
                sln = application.Solution;
                // The DTE Projects collection is indexed from 1 to Count. The setup project is the
                // first one named projectName + 'Setup'.
                for (int i = 1; i <= sln.Projects.Count; i++)
                {
                    Project proj = sln.Projects.Item(i);
                    if (NativeMethods.CompareOBDELIXStrings(projectName + "Setup", proj.Name))
                    {
                        projSetup = proj;
                        break;
                    }
                }
                // Without such a setup project the method does nothing.
                if (projSetup != null)
                {
                    string parentProjectName = string.Empty;

                    // The add-in project is the parent of projectItems. Its output name is needed
                    // to find its entry among the setup project's items.
                    projC = projectItems.Parent as Project;
                    Property p;
                    Object obj;
                    Object configurations;
                    switch (lang)
                    {
                        case OBDELIXProjectLang.CSharp:
                        case OBDELIXProjectLang.VB:
                        case OBDELIXProjectLang.JSharp:
                            p = null;
                            // Properties are also read from index 1. The value of OUTPUTFILENAME
                            // becomes the name compared with file names taken from the setup
                            // project.
                            for (int i = 1; i <= projC.Properties.Count; i++)
                            {
                                p = projC.Properties.Item(i);
                                if (NativeMethods.CompareOBDELIXStrings(p.Name, "OUTPUTFILENAME"))
                                {
                                    parentProjectName = (string)p.Value;
                                    break;
                                }
                            }
                            break;
                        case OBDELIXProjectLang.CPP:
                            // The C++ project is reached by late binding. Configurations, Count,
                            // Item(i), Name and PrimaryOutput are all called by name through
                            // reflection, so the code compiles without a typed reference to the
                            // C++ project model.
                            obj = projC.Object;
                            configurations = obj.GetType().InvokeMember("Configurations", BindingFlags.GetProperty, null, obj, null);
                            string name;
                            int count = Convert.ToInt32(configurations.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, configurations, null));
                            for (int i = 1; i <= count; i++)
                            {
                                obj = configurations.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, configurations, new object[] { i });
                                name = Convert.ToString(obj.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, obj, null));
                                // A configuration matches when the search finds the active
                                // solution configuration name in its name, with a result of 0 or
                                // more. The first match supplies PrimaryOutput, and only its file
                                // name is kept.
                                if (NativeMethods.IndexOfOBDELIXString(name, sln.SolutionBuild.ActiveConfiguration.Name) >= 0)
                                {
                                    parentProjectName = Convert.ToString(obj.GetType().InvokeMember("PrimaryOutput", BindingFlags.GetProperty, null, obj, null));
                                    // get the file name with extension ('.dll')
                                    parentProjectName = Path.GetFileName(parentProjectName);
                                    break;
                                }
                            }
                            break;
                        case OBDELIXProjectLang.Chrome:
                            p = null;
                            for (int i = 1; i <= projC.Properties.Count; i++)
                            {
                                // For Chrome the value of the ASSEMBLYNAME property is used as the
                                // output name instead.
                                p = projC.Properties.Item(i);
                                if (NativeMethods.CompareOBDELIXStrings(p.Name, "ASSEMBLYNAME"))
                                {
                                    parentProjectName = (string)p.Value;
                                    break;
                                }
                            }
                            break;
                    }

                    // An empty name means the property or configuration was not found, and the
                    // setup project is left untouched.
                    if (parentProjectName == string.Empty)
                        return;
                    // get the setup designer
                    Object objSubC = null;
                    // objSubC is typed object because it can hold either a project output group or
                    // an assembly file entry. objSubShim holds the shim project's output group.
                    DeployPluginsLib80.IVsdProjectOutputGroup outGroup, objSubShim = null;
                    // VS.NET 2005/2008
                    DeployPluginsLib80.IVsdDeployable setup = projSetup.Object as DeployPluginsLib80.IVsdDeployable;

                    // The setup project is worked through its Folder, ProjectOutput, File and
                    // CustomAction plug-ins, each fetched by name from PlugIns.
                    DeployPluginsLib80.IVsdFolderPlugIn folder = setup.PlugIns.Item("Folder") as DeployPluginsLib80.IVsdFolderPlugIn;
                    System.Collections.IEnumerator fEnumerator = folder.Items.GetEnumerator();
                    // pointed folders
                    while (fEnumerator.MoveNext())
                    {
                        DeployPluginsLib80.VsdFolder fEnumeratorCurrent = fEnumerator.Current as DeployPluginsLib80.VsdFolder;
                        // Only the first target folder triggers the search: the loop breaks after
                        // it whether or not anything was found.
                        if (fEnumeratorCurrent is DeployPluginsLib80.IVsdTargetFolder)
                        {
                            DeployPluginsLib80.VsdProjectOutputPlugIn po = setup.PlugIns.Item("ProjectOutput") as DeployPluginsLib80.VsdProjectOutputPlugIn;
                            System.Collections.IEnumerator poEnumerator = ((DeployPluginsLib80.IVsdProjectOutputPlugIn)po).Items.GetEnumerator();
                            while (poEnumerator.MoveNext())
                            {
                                if (poEnumerator.Current is DeployPluginsLib80.IVsdProjectOutputGroup)
                                {
                                    outGroup = poEnumerator.Current as DeployPluginsLib80.IVsdProjectOutputGroup;
                                    // A group is the add-in when the file name of its SourcePath
                                    // equals parentProjectName. A group is the shim when its
                                    // OutputProject file name starts with projectName and contains
                                    // 'Shim' after position 0, for example 'MyAddinShim' for
                                    // project 'MyAddin'. Later matches overwrite earlier ones.
                                    if (NativeMethods.CompareOBDELIXStrings(Path.GetFileName(outGroup.SourcePath), parentProjectName))
                                        objSubC = outGroup;
                                    else if (NativeMethods.IndexOfOBDELIXString(Path.GetFileName(outGroup.OutputProject), projectName) == 0 && NativeMethods.IndexOfOBDELIXString(Path.GetFileName(outGroup.OutputProject), "Shim") > 0)
                                        objSubShim = outGroup;
                                }
                            }
                            // When the add-in is found as a project output, the File plug-in is
                            // skipped. In that case objSubShim has already been set by the same
                            // pass if a shim group exists.
                            if (objSubC != null)
                                break;
                            // Otherwise the add-in may have been added as a plain assembly file.
                            // Its DisplayName without extension is compared with
                            // parentProjectName.
                            DeployPluginsLib80.IVsdFilePlugIn file = setup.PlugIns.Item("File") as DeployPluginsLib80.IVsdFilePlugIn;
                            poEnumerator = file.Items.GetEnumerator();
                            while (poEnumerator.MoveNext())
                            {
                                if (poEnumerator.Current is DeployPluginsLib80.IVsdAssembly)
                                {
                                    var fileRef = poEnumerator.Current as DeployPluginsLib80.IVsdAssembly;
                                    if (NativeMethods.CompareOBDELIXStrings(Path.GetFileNameWithoutExtension(fileRef.DisplayName), parentProjectName))
                                        objSubC = fileRef;
                                }
                            }
                            break;
                        }
                    }

                    // Both the add-in entry and the shim output must be present; if either is
                    // missing, nothing in the setup project changes.
                    if (objSubC != null && objSubShim != null)
                    {
                        // Register is set by reflection because objSubC is typed object and may be
                        // either kind of entry. The same vsdRegisterExplicit value is written in
                        // both cases.
                        objSubC.GetType().InvokeMember("Register", BindingFlags.SetProperty, null, objSubC, new object[] { DeployPluginsLib80.vsdRegisterProjectOutputGroup.vsdRegisterExplicit });

                        // found the shim
                        // custom action to do replacement
                        DeployPluginsLib80.IVsdCustomActionPlugIn ca = setup.PlugIns.Item("CustomAction") as DeployPluginsLib80.IVsdCustomActionPlugIn;
                        // Every custom action is visited, so each one that matches gets the
                        // switch.
                        System.Collections.IEnumerator caEnumerator = ca.Items.GetEnumerator();
                        DeployPluginsLib80.IVsdCustomAction caObj;
                        DeployPluginsLib80.IVsdAssembly fileObj;
                        string goodCAData;
                        while (caEnumerator.MoveNext())
                        {
                            if (caEnumerator.Current is DeployPluginsLib80.IVsdCustomAction)
                            {
                                caObj = caEnumerator.Current as DeployPluginsLib80.IVsdCustomAction;
                                // A custom action qualifies when it uses an installer class,
                                // refers to an assembly and is not the uninstall action.
                                if (caObj.InstallerClass && caObj.FileType == DeployPluginsLib80.vsdCustomActionFileTypes.vsdCustomActionFileTypesAssemblyRef && caObj.Object is DeployPluginsLib80.IVsdAssembly && caObj.InstallAction != DeployPluginsLib80.vsdCustomActionInstallActions.vsdCustomActionInstallActionsUninstall)
                                {
                                    fileObj = caObj.Object as DeployPluginsLib80.IVsdAssembly;
                                    // Only custom actions whose assembly is
                                    // ObroVik.Install.2005.dll are edited.
                                    if (NativeMethods.CompareOBDELIXStrings(fileObj.DisplayName, "ObroVik.Install.2005.dll"))
                                    {
                                        goodCAData = caObj.CustomActionData;
                                        // The data must start with '/Shim' and contain the shim's
                                        // file name after that point. Only then is ' /GAC="MSO"'
                                        // appended and written back to the custom action.
                                        if (NativeMethods.IndexOfOBDELIXString(goodCAData, "/Shim") == 0 && NativeMethods.IndexOfOBDELIXString(goodCAData, Path.GetFileName(objSubShim.SourcePath)) > 0)
                                        {
                                            goodCAData += " /GAC=\"MSO\"";
                                            caObj.CustomActionData = goodCAData;
                                        } 
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
