/*
 * Writes and removes registry entries and a package file for a set of add-in components, and
 * checks whether a required version of a companion product is installed. A version check scans the
 * subkey names under a product key below HKLM SWKey\CompanyName\InsProdKey and picks the highest
 * name with a given prefix. ExtractVersion reads that name's version, ParseVersion reads the
 * minimum, and CompareVersions compares the two. The index string chooses which product key or
 * keys each routine touches, and the Add and Delete dispatchers pass it to the Register and
 * Unregister methods of the Ol, Xl, Wd and Pp variants. Each Unregister method removes its own
 * plugin subtree first and then calls CleanCompanyKey, which prunes the parent keys bottom-up only
 * while they have no subkeys left. Other routines write and remove class, CLSID and type library
 * entries under HKEY_CLASSES_ROOT, assembly folder entries, and package entries, either as
 * registry keys or as one text file per install directory.
 */
using System;
using PelteLor;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.OL
{
    /// <summary>
    /// InstallerUtils
    /// </summary>
    public class InstallerUtils
    {
        #region IsADXXNETANYInstalledCompatible properties

            #region IsADXXNETOLInstalledCompatible variables

           	/// <summary>
           	/// Returns whether the installed version meets MinADXMSOVersion for a known index and,
           	/// when it does not, sets exceptionMessage from that index's Consts format string. Only
           	/// "2003", "2005", "2008", "2010" and "2005EXPRESS" reach the check. Any other index
           	/// takes the default branch and returns false with an empty message. That includes
           	/// "2008EXPRESS" and "2010EXPRESS", which CheckObroVikMSO_CompatibleVersion itself
           	/// handles. An empty message therefore does not by itself mean the check passed.
           	/// </summary>
           	internal static bool CheckObroVikMSOCompatibleVersion(string index, out string exceptionMessage, string MinADXMSOVersion)
            {
                // Assigned first so the out parameter has a value on every path. It stays empty
                // both when the check passes and when the index is not listed.
                exceptionMessage = "";
                bool bResult = false;
                // A string switch compares exactly and is case-sensitive, so "2005express", or a
                // value with surrounding spaces, falls to the default branch.
                switch (index)
                {
                    case "2003":

                        bResult = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
                        if (!bResult)
                        {
                            // string.Format puts MinADXMSOVersion into any {0} placeholder of the
                            // per-edition text. The message is built only when the check fails, so
                            // on success it keeps the empty value set above.
                            exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2003, MinADXMSOVersion);
                        }
                        break;
                    case "2005":
                        bResult = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
                        if (!bResult)
                        {
                            exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2005, MinADXMSOVersion);
                        }
                        break;
                    case "2008":
                        bResult = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
                        if (!bResult)
                        {
                            exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2008, MinADXMSOVersion);
                        }

                        break;
                    case "2010":
                        bResult = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
                        if (!bResult)
                        {
                            exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2010, MinADXMSOVersion);
                        }
                        break;
                    // This index stands for two product keys. The check inside passes if either
                    // key holds a recent enough version, and one message covers both.
                    case "2005EXPRESS":
                        bResult = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
                        if (!bResult)
                        {
                            exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2005Express, MinADXMSOVersion);
                        }
                        break;
                    // Unlisted index: no check runs, bResult keeps its false value and
                    // exceptionMessage stays empty.
                    default:
                    break;
                }
                return bResult;
            }

            /// <summary>
            /// Parses the minimum, asks OBDELIX_LastInstalledVersionFull for the highest matching
            /// subkey name under the chosen product key, reads its version with ExtractVersion and
            /// compares with CompareVersions. Express indexes check the VB and VCS keys separately
            /// and accept if either passes. An index that matches none of the branches skips the
            /// lookup and compares the still-zero installed values with the minimum.
            /// </summary>
            internal static bool CheckObroVikMSO_CompatibleVersion(string index, string MinADXMSOVersion)
            {
                // The installed parts start at zero because the final fall-through comparison
                // reads them when no lookup has run.
                int installedMajorVersion = 0, installedMinorVersion = 0, installedRevision = 0, installedBuildNumber = 0;
                int minMajorVersion, minMinorVersion, revision, buildNumber;
                ParseVersion(MinADXMSOVersion, out minMajorVersion, out minMinorVersion, out revision, out buildNumber);

                if (index == "2003")
                {
                    // Only the "2003" edition looks for the "ObroVik.MSO," prefix. Every other
                    // edition looks for "ObroVik.MSO.2005,".
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    return CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
                }
                // "2005", "2008" and "2010" read the same product key with the same
                // "ObroVik.MSO.2005," prefix. For one minimum the three give the same answer; only
                // the failure message picked by the caller differs.
                if (index == "2005")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    return CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
                }
                // Same lookup as the "2005" branch; the index value alone does not change which
                // key or prefix is read.
                if (index == "2008")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    return CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
                }
                if (index == "2010")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    return CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
                }
                // The VB and VCS express keys are looked up one after the other and reuse the same
                // installed variables. result1 is taken before the second ExtractVersion
                // overwrites them.
                if (index == "2005EXPRESS")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVB2005ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result1 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
                    
                    // Same prefix as the first lookup; only the product key changes, to the VCS
                    // express key.
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVCS2005ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result2 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);

                    return result1 || result2;
                }

                // Same two-key pattern with the 2008 express keys. The wrapper
                // CheckObroVikMSOCompatibleVersion has no case for this index, so only callers of
                // this method reach it.
                if (index == "2008EXPRESS")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVB2008ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result1 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);

                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVCS2008ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result2 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);

                    return result1 || result2;
                }

                // Same two-key pattern with the 2010 express keys. As with "2008EXPRESS", only
                // callers of this method reach it.
                if (index == "2010EXPRESS")
                {
                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVB2010ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result1 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);

                    ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVCS2010ExpressKey, "ObroVik.MSO.2005,"), out installedMajorVersion, out installedMinorVersion, out installedRevision, out installedBuildNumber);

                    // Compare
                    bool result2 = CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);

                    return result1 || result2;
                }

                return CompareVersions(installedMajorVersion, installedMinorVersion, installedRevision, installedBuildNumber,
                        minMajorVersion, minMinorVersion, revision, buildNumber);
            }

            internal static bool CompareVersions(int MajorVersion, int MinorVersion, int Revision, int BuildNumber, int MinMajorVersion, int MinMinorVersion, int MinRevision, int MinBuildNumber)
            {
                // Compare
                if (MajorVersion > MinMajorVersion)
                {
                    return true;
                }

                if (MajorVersion == MinMajorVersion && MinorVersion > MinMinorVersion)
                {
                    return true;
                }

                // Only the revision test uses >=, so an exactly equal major, minor and revision
                // passes.
                if (MajorVersion == MinMajorVersion && MinorVersion == MinMinorVersion && Revision >= MinRevision)
                {
                    return true;
                }

                // A lower major, or an equal major with a lower minor, or equal major and minor
                // with a lower revision, ends here.
                return false;
            }

            #endregion

        #endregion

        #region Commands routines

            /// <summary>
            /// Registers the Ol forms-manager plugin under every product key the index stands for,
            /// passing InstallDir on to RegisterOBDELIXOlFormsManager. The edition indexes all
            /// share Consts.ObroVikKey. The combined express indexes register under both the VB and
            /// VCS express keys, and the single ones under one. This dispatcher also accepts "15",
            /// "16", "17" and the version 15 express indexes. The Xl, Wd and Pp dispatchers send
            /// those to their default branch.
            /// </summary>
            internal static void AddOBDELIXOlFormsManagerCommandToAddinModule(string index, string InstallDir, bool toX64=false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                    case "15":
                    case "16":
                    case "17":
                        // Only this group forwards toX64. Every express key below is written with
                        // the default of false, which goes through Registry.LocalMachine in the
                        // calling process's own view.
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikKey, InstallDir, toX64);
                        break;
                    case "2005EXPRESS":
                        // VB first, then VCS. A failure to reach the keys in the first call is
                        // caught and traced inside RegisterOBDELIXOlFormsManager, so the second
                        // call still runs.
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                     case "VB2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB11ExpressKey, InstallDir);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS11ExpressKey, InstallDir);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB12ExpressKey, InstallDir);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS12ExpressKey, InstallDir);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB14ExpressKey, InstallDir);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS14ExpressKey, InstallDir);
                        break;
                    case "VB15EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVB15ExpressKey, InstallDir);
                        break;
                    case "VCS15EXPRESS":
                        InstallerUtils.RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS15ExpressKey, InstallDir);
                        break;
                    default:
                        // An unknown index shows a modal message box naming the index and
                        // registers nothing. The call returns only after the box is closed.
                        System.Windows.Forms.MessageBox.Show("AddOBDELIXOlFormsManagerCommandToAddinModule: Unknown index - " + index);
                        break;
                }
            }

            /// <summary>
            /// Same mapping as the Ol dispatcher, but to RegisterOBDELIXXlFormsManager. It has no
            /// "15", "16", "17" or version 15 express cases, so those values show the unknown-index
            /// message here.
            /// </summary>
            internal static void AddOBDELIXXlFormsManagerCommandToAddinModule(string index, string InstallDir, bool toX64=false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        // toX64 reaches only the shared-key registration, as in the Ol dispatcher.
                        // The express keys always use the default view.
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikKey, InstallDir, toX64);
                        break;
                    case "2005EXPRESS":
                        // Combined express index: two independent registrations, VB first, then
                        // VCS.
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                     case "VB2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB11ExpressKey, InstallDir);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS11ExpressKey, InstallDir);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB12ExpressKey, InstallDir);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS12ExpressKey, InstallDir);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVB14ExpressKey, InstallDir);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS14ExpressKey, InstallDir);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("AddOBDELIXXlFormsManagerCommandToAddinModule: Unknown index - " + index);
                        break;
                }
            }

            /// <summary>
            /// Wd counterpart of the Xl dispatcher: the same index set, with each case mapped to
            /// RegisterOBDELIXWdFormsManager under the same product keys.
            /// </summary>
            internal static void AddOBDELIXWdFormsManagerCommandToAddinModule(string index, string InstallDir, bool toX64 = false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        // The only case group that forwards toX64; the express cases below are
                        // always written through Registry.LocalMachine.
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikKey, InstallDir, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                     case "VB2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB11ExpressKey, InstallDir);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS11ExpressKey, InstallDir);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB12ExpressKey, InstallDir);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS12ExpressKey, InstallDir);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVB14ExpressKey, InstallDir);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS14ExpressKey, InstallDir);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("AddOBDELIXWdFormsManagerCommandToAddinModule: Unknown index = " + index);
                        break;
                }
            }


            /// <summary>
            /// Pp counterpart with the same index set as the Xl and Wd dispatchers, mapped to
            /// RegisterOBDELIXPpFormsManager.
            /// </summary>
            internal static void AddOBDELIXPpFormsManagerCommandToAddinModule(string index, string InstallDir, bool toX64 = false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        // As in the other dispatchers, toX64 is forwarded only for the shared
                        // product key.
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikKey, InstallDir, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
                        break;
                     case "VB2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2010ExpressKey, InstallDir);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2010ExpressKey, InstallDir);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB11ExpressKey, InstallDir);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS11ExpressKey, InstallDir);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB12ExpressKey, InstallDir);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS12ExpressKey, InstallDir);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVB14ExpressKey, InstallDir);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS14ExpressKey, InstallDir);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("AddOBDELIXPpFormsManagerCommandToAddinModule: Unknown index: "+index);
                        break;
                }
            }
     
            /// <summary>
            /// Reverse of AddOBDELIXOlFormsManagerCommandToAddinModule, key for key.
            /// </summary>
            internal static void DeleteOBDELIXOlFormsManagerCommand(string index, bool toX64 = false)
            {
                // Besides removing the Ol plugin subtree, every Unregister call made here also
                // prunes parent keys left without subkeys, through CleanCompanyKey. So one call
                // can remove the company key when nothing else is registered.
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                    case "15":
                    case "16":
                    case "17":
                        // When the calling process sees the 32-bit view, toX64 decides which view
                        // is searched. It should match the value used when registering, or the
                        // other view is searched and the entries stay where they were written.
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikKey, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey);
                        // The VCS removal runs whether or not the VB removal found anything,
                        // because each Unregister call works on its own key.
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey);
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2010ExpressKey);
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "VB2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2010ExpressKey);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB11ExpressKey);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS11ExpressKey);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB12ExpressKey);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS12ExpressKey);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB14ExpressKey);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS14ExpressKey);
                        break;
                    case "VB15EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB15ExpressKey);
                        break;
                    case "VCS15EXPRESS":
                        InstallerUtils.UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS15ExpressKey);
                        break;
                    default:
                        // As in the Add dispatchers, an unknown value only shows a message box,
                        // and nothing is removed.
                        System.Windows.Forms.MessageBox.Show("DeleteOBDELIXOlFormsManagerCommand: Unknown version - "+index);
                        break;
                }               
            }

            /// <summary>
            /// Undoes AddOBDELIXXlFormsManagerCommandToAddinModule for the same index set, through
            /// UnregisterOBDELIXXlFormsManager. Each call ends by pruning empty parents.
            /// </summary>
            internal static void DeleteOBDELIXXlFormsManagerCommand(string index, bool toX64 = false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        // toX64 applies only to the shared product key, matching the Xl register
                        // dispatcher.
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikKey, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey);
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey);
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2010ExpressKey);
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "VB2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2010ExpressKey);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB11ExpressKey);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS11ExpressKey);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB12ExpressKey);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS12ExpressKey);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB14ExpressKey);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS14ExpressKey);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("DeleteOBDELIXXlFormsManagerCommand: Unknown index - " + index);
                        break;
                }               
            }

            /// <summary>
            /// Undoes the Wd registration for the same index set, through
            /// UnregisterOBDELIXWdFormsManager. Unknown values show a message box.
            /// </summary>
            internal static void DeleteOBDELIXWdFormsManagerCommand(string index, bool toX64 = false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikKey, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey);
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey);
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2010ExpressKey);
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "VB2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2010ExpressKey);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB11ExpressKey);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS11ExpressKey);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB12ExpressKey);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS12ExpressKey);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB14ExpressKey);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS14ExpressKey);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("DeleteOBDELIXWdFormsManagerCommand: Unknown index - " + index);
                        break;
                }               
            }

            /// <summary>
            /// Undoes the Pp registration for the same index set, through
            /// UnregisterOBDELIXPpFormsManager. Unknown values show a message box.
            /// </summary>
            internal static void DeleteOBDELIXPpFormsManagerCommand(string index, bool toX64 = false)
            {
                switch (index)
                {
                    case "2003":
                    case "2005":
                    case "2008":
                    case "2010":
                    case "11":
                    case "12":
                    case "14":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikKey, toX64);
                        break;
                    case "2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey);
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey);
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2010ExpressKey);
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey);
                        break;
                    case "VCS2005EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey);
                        break;
                    case "VB2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey);
                        break;
                    case "VCS2008EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey);
                        break;
                    case "VB2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2010ExpressKey);
                        break;
                    case "VCS2010EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2010ExpressKey);
                        break;
                    case "VB11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB11ExpressKey);
                        break;
                    case "VCS11EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS11ExpressKey);
                        break;
                    case "VB12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB12ExpressKey);
                        break;
                    case "VCS12EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS12ExpressKey);
                        break;
                    case "VB14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB14ExpressKey);
                        break;
                    case "VCS14EXPRESS":
                        InstallerUtils.UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS14ExpressKey);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("DeleteOBDELIXPpFormsManagerCommand: Unknown index - " + index);
                        break;
                }               
            }

            /// <summary>
            /// Deletes the Consts.ADXXNETOLVersionFull subtree from a child of the InsProdKey key,
            /// whose name comes from AddADXMSO_LastInstalledVersionFull. The SWKey, CompanyName and
            /// InsProdKey levels must already exist. If one is absent, the next call on the null
            /// key throws, and the exception reaches the caller because nothing here catches it.
            /// When the named child itself is absent, nothing is deleted.
            /// </summary>
            internal static void DeleteADXMSO_Command()
            {
                RegistryKey regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                RegistryKey ProductKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                // The name is the full subkey name that the scan chose as the highest
                // "ObroVik.MSO.2005," version, or an empty string when the scan found none.
                RegistryKey subRegMSO = ProductKey.OpenSubKey(AddADXMSO_LastInstalledVersionFull(), true);
                if (subRegMSO != null)
                {
                    // Checked first because DeleteSubKeyTree throws when the named subkey does not
                    // exist.
                    if (subRegMSO.OpenSubKey(Consts.ADXXNETOLVersionFull) != null)
                    {
                        subRegMSO.DeleteSubKeyTree(Consts.ADXXNETOLVersionFull);
                    }

                    subRegMSO.Close();
                }
            }

            /// <summary>
            /// Writes a command entry for the Ol forms manager under the same child that
            /// DeleteADXMSO_Command removes from. The path is
            /// &lt;child&gt;\&lt;ADXXNETOLVersionFull&gt;\Commands\&lt;commandNewADXOLFormsManager&gt;,
            /// and the type name is the default value. CreateSubKey opens a level that already
            /// exists, so a repeated run only rewrites the default value. The same precondition as
            /// in DeleteADXMSO_Command holds for the company and product levels.
            /// </summary>
            internal static void AddOBDELIXOlFormsManagerMSO_Command()
            {
                RegistryKey regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                RegistryKey ProductKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                RegistryKey subRegMSO = ProductKey.OpenSubKey(AddADXMSO_LastInstalledVersionFull(), true);
                if (subRegMSO != null)
                {
                    // Each level is created with write access and null-checked. The keys are
                    // closed inner first, after their writes.
                    RegistryKey subKeyRoot = subRegMSO.CreateSubKey(Consts.ADXXNETOLVersionFull);
                    if (subKeyRoot != null)
                    {
                        RegistryKey subKeyCommands = subKeyRoot.CreateSubKey("Commands");
                        if (subKeyCommands != null)
                        {
                            RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXOLFormsManager);
                            if (subKeyCommand != null)
                            {
                                // The type name is a literal here, whereas
                                // RegisterOBDELIXOlFormsManager takes the type name for the same
                                // command from Consts.OBDELIXOlFormsManagerType.
                                subKeyCommand.SetValue("", "ObroVik.OL.OBDELIXOlFormsManager");
                                subKeyCommand.Close();
                            }
                            subKeyCommands.Close();
                        }
                        subKeyRoot.Close();
                    }
                    subRegMSO.Close();
                }

            }

            /// <summary>
            /// Xl counterpart: the same path pattern with Consts.ADXXNETXLVersionFull and
            /// Consts.commandNewADXXLFormsManager. The Commands level is the literal "Commands"
            /// here, where RegisterOBDELIXXlFormsManager uses Consts.CommandsKey.
            /// </summary>
            internal static void AddOBDELIXXlFormsManagerMSO_Command()
            {
                RegistryKey regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                RegistryKey ProductKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                RegistryKey subRegMSO = ProductKey.OpenSubKey(AddADXMSO_LastInstalledVersionFull(), true);
                if (subRegMSO != null)
                {
                    RegistryKey subKeyRoot = subRegMSO.CreateSubKey(Consts.ADXXNETXLVersionFull);
                    if (subKeyRoot != null)
                    {
                        RegistryKey subKeyCommands = subKeyRoot.CreateSubKey("Commands");
                        if (subKeyCommands != null)
                        {
                            RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXXLFormsManager);
                            if (subKeyCommand != null)
                            {
                                subKeyCommand.SetValue("", "ObroVik.XL.OBDELIXExcelTaskPanesManager");
                                subKeyCommand.Close();
                            }
                            subKeyCommands.Close();
                        }
                        subKeyRoot.Close();
                    }
                    subRegMSO.Close();
                }

            }

            /// <summary>
            /// Wd counterpart, built from Consts.ADXXNETWDVersionFull and
            /// Consts.commandNewADXWDFormsManager with a literal type name as the default value.
            /// </summary>
            internal static void AddOBDELIXWdFormsManagerMSO_Command()
            {
                RegistryKey regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                RegistryKey ProductKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                RegistryKey subRegMSO = ProductKey.OpenSubKey(AddADXMSO_LastInstalledVersionFull(), true);
                if (subRegMSO != null)
                {
                    RegistryKey subKeyRoot = subRegMSO.CreateSubKey(Consts.ADXXNETWDVersionFull);
                    if (subKeyRoot != null)
                    {
                        RegistryKey subKeyCommands = subKeyRoot.CreateSubKey("Commands");
                        if (subKeyCommands != null)
                        {
                            RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXWDFormsManager);
                            if (subKeyCommand != null)
                            {
                                subKeyCommand.SetValue("", "ObroVik.WD.OBDELIXWordTaskPanesManager");
                                subKeyCommand.Close();
                            }
                            subKeyCommands.Close();
                        }
                        subKeyRoot.Close();
                    }
                    subRegMSO.Close();
                }

            }

            /// <summary>
            /// Pp counterpart, built from Consts.ADXXNETPPVersionFull and
            /// Consts.commandNewADXPPFormsManager with a literal type name as the default value.
            /// </summary>
            internal static void AddOBDELIXPpFormsManagerMSO_Command()
            {
                RegistryKey regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                RegistryKey ProductKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                RegistryKey subRegMSO = ProductKey.OpenSubKey(AddADXMSO_LastInstalledVersionFull(), true);
                if (subRegMSO != null)
                {
                    RegistryKey subKeyRoot = subRegMSO.CreateSubKey(Consts.ADXXNETPPVersionFull);
                    if (subKeyRoot != null)
                    {
                        RegistryKey subKeyCommands = subKeyRoot.CreateSubKey("Commands");
                        if (subKeyCommands != null)
                        {
                            RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXPPFormsManager);
                            if (subKeyCommand != null)
                            {
                                subKeyCommand.SetValue("", "ObroVik.PP.OBDELIXPowerPointTaskPanesManager");
                                subKeyCommand.Close();
                            }
                            subKeyCommands.Close();
                        }
                        subKeyRoot.Close();
                    }
                    subRegMSO.Close();
                }

            }

            /// <summary>
            /// Creates SWKey\CompanyName\InsProdKey\ProductKey\PluginsKey\ADXXOLProductName and
            /// fills it with a label, the product version, the install directory and a Commands
            /// subkey holding the forms-manager command. With toX64 the 64-bit view is opened, and
            /// every level below SWKey is created if absent. Without it, CompanyName and InsProdKey
            /// must already exist, and only ProductKey and the levels below are created. If the key
            /// cannot be reached, the failure is traced and nothing is written.
            /// </summary>
            internal static void RegisterOBDELIXOlFormsManager(string ProductKey, string InstallDir, bool toX64 = false)
            {
                // Both start null. The null test after the try relies on subKeyRoot, and regLM is
                // only set, and so only closed, on the 64-bit path.
                RegistryKey subKeyRoot = null;
                RegistryKey regLM = null;
                try
                {
                    if (toX64)
                    {
                        // RegistryView.Registry64 gives the 64-bit view even when the calling
                        // process is 32-bit on a 64-bit system.
                        regLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        // CreateSubKey opens a level if it exists and creates it if not, with
                        // write access each time, so running this again reuses the same keys.
                        subKeyRoot = regLM.OpenSubKey(Consts.SWKey, true).
                            CreateSubKey(Consts.CompanyName).
                            CreateSubKey(Consts.InsProdKey).
                            CreateSubKey(ProductKey).
                            CreateSubKey(Consts.PluginsKey).
                            CreateSubKey(Consts.ADXXOLProductName);
                    }
                    else
                    {
                        // OpenSubKey returns null for an absent level. The next call in the chain
                        // then throws NullReferenceException, which the catch below turns into a
                        // null subKeyRoot.
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            CreateSubKey(ProductKey).
                            CreateSubKey(Consts.PluginsKey).
                            CreateSubKey(Consts.ADXXOLProductName);
                    }
                }
                catch
                {
                    // Trace.WriteLine(string, string) takes the message first and the category
                    // second. So the method name is written as the message and " catch key = null"
                    // as the category.
                    System.Diagnostics.Trace.WriteLine("RegisterOBDELIXOlFormsManager", " catch key = null");
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    // The default value of the plugin key is Consts.ADXXNETOLVersionFull, and the
                    // Commands key below gets the same default.
                    subKeyRoot.SetValue("", Consts.ADXXNETOLVersionFull);

                    // Values are overwritten, so a repeated registration updates the version and
                    // InstallDir in place.
                    subKeyRoot.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
                    subKeyRoot.SetValue(Consts.InstallDirValue, InstallDir);

                    RegistryKey subKeyCommands = subKeyRoot.CreateSubKey(Consts.CommandsKey);
                    if (subKeyCommands != null)
                    {
                        subKeyCommands.SetValue("", Consts.ADXXNETOLVersionFull);

                        // The command subkey's default value is the type name. An existing command
                        // key is reused and its value replaced.
                        RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXOLFormsManager);
                        if (subKeyCommand != null)
                        {
                            subKeyCommand.SetValue("", Consts.OBDELIXOlFormsManagerType);
                            subKeyCommand.Close();
                        }
                        subKeyCommands.Close();
                    }

                    subKeyRoot.Close();
                }
                // regLM is set only on the toX64 path. On the other path the static
                // Registry.LocalMachine key is used and is not closed here.
                if (regLM != null)
                {
                    regLM.Close();
                }
            }

            /// <summary>
            /// Same steps as RegisterOBDELIXOlFormsManager, for the Xl plugin. The last level is
            /// Consts.ADXXXLProductName, both defaults are Consts.ADXXNETXLVersionFull, and the
            /// command is Consts.commandNewADXXLFormsManager with type
            /// Consts.OBDELIXXlFormsManagerType. When toX64 is false, CompanyName and InsProdKey
            /// must already exist.
            /// </summary>
            internal static void RegisterOBDELIXXlFormsManager(string ProductKey, string InstallDir, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                RegistryKey regLM = null;
                try
                {
                    if (toX64)
                    {
                        regLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        subKeyRoot = regLM.OpenSubKey(Consts.SWKey, true).
                            CreateSubKey(Consts.CompanyName).
                            CreateSubKey(Consts.InsProdKey).
                            CreateSubKey(ProductKey).
                            CreateSubKey(Consts.PluginsKey).
                            CreateSubKey(Consts.ADXXXLProductName);
                    }
                    else
                    {
                        // On the default-view path, the company and products levels are only
                        // opened, never created; an absent one ends in the catch below.
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                    OpenSubKey(Consts.CompanyName, true).
                    OpenSubKey(Consts.InsProdKey, true).
                    CreateSubKey(ProductKey).
                    CreateSubKey(Consts.PluginsKey).
                    CreateSubKey(Consts.ADXXXLProductName);
                    }
                 }
                catch
                {
                    // As in the Ol method, the method name is the trace message and the second
                    // string is its category.
                    System.Diagnostics.Trace.WriteLine("RegisterOBDELIXXlFormsManager", " catch key = null");
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    subKeyRoot.SetValue("", Consts.ADXXNETXLVersionFull);

                    subKeyRoot.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
                    subKeyRoot.SetValue(Consts.InstallDirValue, InstallDir);

                    RegistryKey subKeyCommands = subKeyRoot.CreateSubKey(Consts.CommandsKey);
                    if (subKeyCommands != null)
                    {
                        subKeyCommands.SetValue("", Consts.ADXXNETXLVersionFull);

                        RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXXLFormsManager);
                        if (subKeyCommand != null)
                        {
                            subKeyCommand.SetValue("", Consts.OBDELIXXlFormsManagerType);
                            subKeyCommand.Close();
                        }
                        subKeyCommands.Close();
                    }


                    subKeyRoot.Close();
                }

                if (regLM != null)
                {
                    regLM.Close();
                }
            }

            /// <summary>
            /// Wd version of the same steps. It uses Consts.ADXXWDProductName for the plugin key,
            /// Consts.ADXXNETWDVersionFull for both defaults, and
            /// Consts.commandNewADXWDFormsManager with type Consts.OBDELIXWdFormsManagerType.
            /// </summary>
            internal static void RegisterOBDELIXWdFormsManager(string ProductKey, string InstallDir, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                RegistryKey regLM = null;
                try
                {
                    if (toX64)
                    {
                        regLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        subKeyRoot = regLM.OpenSubKey(Consts.SWKey, true).
                            CreateSubKey(Consts.CompanyName).
                            CreateSubKey(Consts.InsProdKey).
                            CreateSubKey(ProductKey).
                            CreateSubKey(Consts.PluginsKey).
                            CreateSubKey(Consts.ADXXWDProductName);
                    }
                    else
                    {
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                                     OpenSubKey(Consts.CompanyName, true).
                                     OpenSubKey(Consts.InsProdKey, true).
                                     CreateSubKey(ProductKey).
                                     CreateSubKey(Consts.PluginsKey).
                                     CreateSubKey(Consts.ADXXWDProductName);
                    }
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine("RegisterOBDELIXWdFormsManager", " catch key = null");
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    subKeyRoot.SetValue("", Consts.ADXXNETWDVersionFull);

                    subKeyRoot.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
                    subKeyRoot.SetValue(Consts.InstallDirValue, InstallDir);

                    RegistryKey subKeyCommands = subKeyRoot.CreateSubKey(Consts.CommandsKey);
                    if (subKeyCommands != null)
                    {
                        subKeyCommands.SetValue("", Consts.ADXXNETWDVersionFull);

                        RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXWDFormsManager);
                        if (subKeyCommand != null)
                        {
                            subKeyCommand.SetValue("", Consts.OBDELIXWdFormsManagerType);
                            subKeyCommand.Close();
                        }
                        subKeyCommands.Close();
                    }

                    subKeyRoot.Close();
                }

                if (regLM != null)
                {
                    regLM.Close();
                }
            }

            /// <summary>
            /// Pp version of the same steps. It uses Consts.ADXXPPProductName,
            /// Consts.ADXXNETPPVersionFull, and Consts.commandNewADXPPFormsManager with type
            /// Consts.OBDELIXPpFormsManagerType.
            /// </summary>
            internal static void RegisterOBDELIXPpFormsManager(string ProductKey, string InstallDir, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                RegistryKey regLM = null;
                try
                {
                    if (toX64)
                    {
                        regLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        subKeyRoot = regLM.OpenSubKey(Consts.SWKey, true).
                            CreateSubKey(Consts.CompanyName).
                            CreateSubKey(Consts.InsProdKey).
                            CreateSubKey(ProductKey).
                            CreateSubKey(Consts.PluginsKey).
                            CreateSubKey(Consts.ADXXPPProductName);
                    }
                    else
                    {
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                        OpenSubKey(Consts.CompanyName, true).
                        OpenSubKey(Consts.InsProdKey, true).
                        CreateSubKey(ProductKey).
                        CreateSubKey(Consts.PluginsKey).
                        CreateSubKey(Consts.ADXXPPProductName);
                    }
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine("RegisterOBDELIXPpFormsManager", " catch key = null");
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    subKeyRoot.SetValue("", Consts.ADXXNETPPVersionFull);
                    subKeyRoot.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
                    subKeyRoot.SetValue(Consts.InstallDirValue, InstallDir);

                    RegistryKey subKeyCommands = subKeyRoot.CreateSubKey(Consts.CommandsKey);
                    if (subKeyCommands != null)
                    {
                        subKeyCommands.SetValue("", Consts.ADXXNETPPVersionFull);

                        RegistryKey subKeyCommand = subKeyCommands.CreateSubKey(Consts.commandNewADXPPFormsManager);
                        if (subKeyCommand != null)
                        {
                            subKeyCommand.SetValue("", Consts.OBDELIXPpFormsManagerType);
                            subKeyCommand.Close();
                        }
                        subKeyCommands.Close();
                    }

                    subKeyRoot.Close();
                }
                if (regLM != null)
                {
                    regLM.Close();
                }
            }


            /// <summary>
            /// Deletes SubKey from Key only when it exists and has no subkeys of its own; values
            /// inside it do not prevent deletion. A null Key makes the call do nothing, so callers
            /// can pass the result of a failed open. Key must be writable, or DeleteSubKey throws
            /// to the caller. Example: a Plugins key with one child left stays; a Plugins key with
            /// values but no children is removed.
            /// </summary>
            internal static void CleanSubKey(RegistryKey Key, string SubKey)
            {
                if (Key != null)
                {
                    if (Key.OpenSubKey(SubKey) != null)
                    {
                        // SubKeyCount counts only child keys. DeleteSubKey throws on a key that
                        // has children, so this test also avoids that exception.
                        if (Key.OpenSubKey(SubKey).SubKeyCount == 0)
                        {
                            Key.DeleteSubKey(SubKey);
                        }
                    }
                }
            }

            /// <summary>
            /// Opens each level from SWKey down to ProductKey and then, working back up, removes
            /// each level left with no subkeys: first PluginsKey under the product key, then the
            /// product key, then InsProdKey, then CompanyName. The order matters, because a parent
            /// can only look empty after its child is gone, so one call can clear the whole chain.
            /// Example: if the last plugin was removed and another product key remains, the empty
            /// product key goes, but InsProdKey and the company key stay.
            /// </summary>
            internal static void CleanCompanyKey(string ProductKey, bool toX64)
            {
                RegistryKey regLM = null;
                if (toX64)
                {
                    // The toX64 choice must match the one used when registering, so that the same
                    // view is pruned.
                    regLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).
                        OpenSubKey(Consts.SWKey, true);
                }
                else
                {
                    regLM = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
                }

                if (regLM != null)
                {
                    RegistryKey CompanyKey = regLM.OpenSubKey(Consts.CompanyName, true);
                    if (CompanyKey != null)
                    {
                        RegistryKey ProductsKey = CompanyKey.OpenSubKey(Consts.InsProdKey, true);
                        if (ProductsKey != null)
                        {
                            // An absent level at any depth skips the deeper steps, but the levels
                            // above are still tried, each guarded by CleanSubKey.
                            RegistryKey SubKeyNNN = ProductsKey.OpenSubKey(ProductKey, true);
                            if (SubKeyNNN != null)
                            {
                                CleanSubKey(SubKeyNNN, Consts.PluginsKey);
                                // Closed before its parent tries to delete it.
                                SubKeyNNN.Close();
                            }
                            // Runs even when SubKeyNNN was null; CleanSubKey then finds nothing to
                            // delete.
                            CleanSubKey(ProductsKey, ProductKey);
                            ProductsKey.Close();
                        }
                        CleanSubKey(CompanyKey, Consts.InsProdKey);
                        CompanyKey.Close();
                    }
                    CleanSubKey(regLM, Consts.CompanyName);
                    regLM.Close();
                }
            }

            /// <summary>
            /// Removes two fixed child keys under a fixed company key in HKEY_CURRENT_USER\SWKey.
            /// It then prunes Consts.CompanyName there if that key has no subkeys. Everything
            /// happens in the current user's hive, not in HKLM.
            /// </summary>
            internal static void DeleteActivationOldVersion()
            {
                RegistryKey regLM = null;
                regLM = Registry.CurrentUser.OpenSubKey(Consts.SWKey, true);
                if (regLM != null)
                {
                    RegistryKey CompanyKey = regLM.OpenSubKey("Pelnonia", true);
                    if (CompanyKey != null)
                    {
                        // Checked first because DeleteSubKey throws for an absent name. It also
                        // throws if the child has subkeys of its own, and nothing here catches
                        // that.
                        if (CompanyKey.OpenSubKey("OBDELIX2_OL_NET_FULL") != null)
                        {
                            CompanyKey.DeleteSubKey("OBDELIX2_OL_NET_FULL");
                        }
                        if (CompanyKey.OpenSubKey("OBDELIX2_OL_NET") != null)
                        {
                            CompanyKey.DeleteSubKey("OBDELIX2_OL_NET");
                        }
                        CompanyKey.Close();
                    }
                }
                // The key pruned here is Consts.CompanyName, not the literal company key opened
                // above.
                CleanSubKey(regLM, Consts.CompanyName);
                regLM.Close();

            }

            /// <summary>
            /// Removes the Ol plugin subtree under the product key, removes PluginsKey if no other
            /// plugin is left, then runs CleanCompanyKey for the levels above. If any level cannot
            /// be opened, including a product key that was never registered, the failure is caught
            /// and only the pruning step runs. CleanCompanyKey runs in every case.
            /// </summary>
            internal static void UnregisterOBDELIXOlFormsManager(string ProductKey, bool toX64=false)
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    if (toX64)
                    {
                        subKeyRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).
                            OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                    else
                    {
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    // PluginsKey is opened writable because the plugin subtree is deleted from it.
                    RegistryKey subKeyPlugins = subKeyRoot.OpenSubKey(Consts.PluginsKey, true);
                    if (subKeyPlugins != null)
                    {
                        // Presence is checked first because DeleteSubKeyTree throws when the name
                        // is absent.
                        if (subKeyPlugins.OpenSubKey(Consts.ADXXOLProductName) != null)
                        {
                            subKeyPlugins.DeleteSubKeyTree(Consts.ADXXOLProductName);
                        }
                        // The names are read before Close, because a closed handle can no longer
                        // be queried.
                        string [] sKeys = subKeyPlugins.GetSubKeyNames();
                        subKeyPlugins.Close();
                        if (sKeys.Length == 0)
                        {
                            // DeleteSubKeyTree also removes any values left on PluginsKey; only
                            // other plugin subkeys keep it alive.
                            subKeyRoot.DeleteSubKeyTree(Consts.PluginsKey);
                        }
                    }
                    subKeyRoot.Close();
                }
                // Runs even when subKeyRoot was null, so empty parents left by an earlier partial
                // removal are still pruned.
                CleanCompanyKey(ProductKey, toX64);
            }

            /// <summary>
            /// Xl counterpart of the same steps, with Consts.ADXXXLProductName as the subtree
            /// removed from PluginsKey.
            /// </summary>
            internal static void UnregisterOBDELIXXlFormsManager(string ProductKey, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    if (toX64)
                    {
                        subKeyRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).
                            OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                    else
                    {
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    RegistryKey subKeyPlugins = subKeyRoot.OpenSubKey(Consts.PluginsKey, true);
                    if (subKeyPlugins != null)
                    {
                        if (subKeyPlugins.OpenSubKey(Consts.ADXXXLProductName) != null)
                        {
                            subKeyPlugins.DeleteSubKeyTree(Consts.ADXXXLProductName);
                        }
                        string[] sKeys = subKeyPlugins.GetSubKeyNames();
                        subKeyPlugins.Close();
                        // An empty name list means this was the last plugin, so PluginsKey itself
                        // is removed before the parents are pruned.
                        if (sKeys.Length == 0)
                        {
                            subKeyRoot.DeleteSubKeyTree(Consts.PluginsKey);
                        }
                    }
                    subKeyRoot.Close();
                }
                CleanCompanyKey(ProductKey, toX64);
            } 
       
            /// <summary>
            /// Wd counterpart of the same steps, with Consts.ADXXWDProductName as the subtree
            /// removed from PluginsKey.
            /// </summary>
            internal static void UnregisterOBDELIXWdFormsManager(string ProductKey, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    if (toX64)
                    {
                        subKeyRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).
                                OpenSubKey(Consts.SWKey, true).
                                OpenSubKey(Consts.CompanyName, true).
                                OpenSubKey(Consts.InsProdKey, true).
                                OpenSubKey(ProductKey, true);
                    }
                    else
                    {
                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                                     OpenSubKey(Consts.CompanyName, true).
                                     OpenSubKey(Consts.InsProdKey, true).
                                     OpenSubKey(ProductKey, true);}
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    RegistryKey subKeyPlugins = subKeyRoot.OpenSubKey(Consts.PluginsKey, true);
                    if (subKeyPlugins != null)
                    {
                        if (subKeyPlugins.OpenSubKey(Consts.ADXXWDProductName) != null)
                        {
                            subKeyPlugins.DeleteSubKeyTree(Consts.ADXXWDProductName);
                        }
                        string[] sKeys = subKeyPlugins.GetSubKeyNames();
                        subKeyPlugins.Close();
                        if (sKeys.Length == 0)
                        {
                            subKeyRoot.DeleteSubKeyTree(Consts.PluginsKey);
                        }
                    }
                    subKeyRoot.Close();
                }
                CleanCompanyKey(ProductKey, toX64);
            }

            /// <summary>
            /// Pp counterpart of the same steps, with Consts.ADXXPPProductName as the subtree
            /// removed from PluginsKey.
            /// </summary>
            internal static void UnregisterOBDELIXPpFormsManager(string ProductKey, bool toX64 = false)
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    if (toX64)
                    {
                        subKeyRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).
                            OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                    else
                    {

                        subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                            OpenSubKey(Consts.CompanyName, true).
                            OpenSubKey(Consts.InsProdKey, true).
                            OpenSubKey(ProductKey, true);
                    }
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    RegistryKey subKeyPlugins = subKeyRoot.OpenSubKey(Consts.PluginsKey, true);
                    if (subKeyPlugins != null)
                    {
                        if (subKeyPlugins.OpenSubKey(Consts.ADXXPPProductName) != null)
                        {
                            subKeyPlugins.DeleteSubKeyTree(Consts.ADXXPPProductName);
                        }
                        string[] sKeys = subKeyPlugins.GetSubKeyNames();
                        subKeyPlugins.Close();
                        if (sKeys.Length == 0)
                        {
                            subKeyRoot.DeleteSubKeyTree(Consts.PluginsKey);
                        }
                    }
                    subKeyRoot.Close();
                }
                CleanCompanyKey(ProductKey, toX64);
            }        
       
            internal static void ExtractVersion(string FullName, out int MajorVersion, out int MinorVersion, out int Revision, out int BuildNumber)
            {
                // The out parameters are set before the try so they are assigned on every path.
                // The catch then overwrites all four, so a name that is only partly parsed never
                // yields a mix of real and zero values.
                MajorVersion = 0;
                MinorVersion = 0;
                Revision = 0;
                BuildNumber = 0;
                try
                {
                    string symbolDelim = ",";
                    // Split yields at most four pieces, so any commas after the third stay inside
                    // the last piece; only the second piece is used.
                    string[] parsedVersions = FullName.Split(symbolDelim.ToCharArray(), 4);
                    string strVersion = parsedVersions[1];
                    // With no "=", IndexOf returns -1 and the substring starts at 0, keeping the
                    // whole piece. Surrounding white space does not matter, because
                    // Convert.ToInt32 accepts it.
                    strVersion = strVersion.Substring(strVersion.IndexOf("=") + 1, strVersion.Length - strVersion.IndexOf("=") - 1);
                    symbolDelim = ".";
                    // With at most four pieces, a fifth dotted part stays joined to the fourth.
                    // "1.2.3.4.5" gives "4.5", Convert.ToInt32 throws, and all four parts become
                    // -1.
                    string[] parsedFixedPartOfVersion = strVersion.Split(symbolDelim.ToCharArray(), 4);
                    MajorVersion = Convert.ToInt32(parsedFixedPartOfVersion[0]);
                    MinorVersion = Convert.ToInt32(parsedFixedPartOfVersion[1]);
                    Revision = Convert.ToInt32(parsedFixedPartOfVersion[2]);
                    BuildNumber = Convert.ToInt32(parsedFixedPartOfVersion[3]);
                }
                catch
                {
                    MajorVersion = -1;
                    MinorVersion = -1;
                    Revision = -1;
                    BuildNumber = -1;
                }
            }

            internal static void ParseVersion(string version, out int MajorVersion, out int MinorVersion, out int Revision, out int BuildNumber)
            {
                MajorVersion = 0;
                MinorVersion = 0;
                Revision = 0;
                BuildNumber = 0;
                try
                {
                    string symbolDelim = ".";
                    // The same four-piece limit applies: with a fifth dotted part, the fourth
                    // piece fails to convert.
                    string[] parsedFixedPartOfVersion = version.Split(symbolDelim.ToCharArray(), 4);
                    MajorVersion = Convert.ToInt32(parsedFixedPartOfVersion[0]);
                    MinorVersion = Convert.ToInt32(parsedFixedPartOfVersion[1]);
                    Revision = Convert.ToInt32(parsedFixedPartOfVersion[2]);
                    BuildNumber = Convert.ToInt32(parsedFixedPartOfVersion[3]);
                }
                catch
                {
                    MajorVersion = -1;
                    MinorVersion = -1;
                    Revision = -1;
                    BuildNumber = -1;
                }
            }

            /// <summary>
            /// Same scan as OBDELIX_LastInstalledVersionFull, fixed to the main product key and
            /// the "ObroVik.MSO.2005," prefix.
            /// </summary>
            internal static string AddADXMSO_LastInstalledVersionFull()
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    // Each level is opened writable, although only subkey names are read. An
                    // absent level throws NullReferenceException, which is caught below, and the
                    // method then returns an empty string.
                    subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                        OpenSubKey(Consts.CompanyName, true).
                        OpenSubKey(Consts.InsProdKey, true).
                        OpenSubKey(Consts.ObroVikKey, true);
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    // The best-so-far major, minor and revision start at zero. So a name whose
                    // version fails to parse (all -1) is never chosen, while a 0.0.0.x version can
                    // be.
                    int v1 = 0;
                    int v2 = 0;
                    int v3 = 0;
                    string sOutlookInstalled = string.Empty;
                    int InstMajorVersion, InstMinorVersion, InstRevision, InstBuildNumber;
                    // The names are copied into an array before the key is closed, and the loop
                    // works only on that array.
                    string[] subKeys = subKeyRoot.GetSubKeyNames();
                    subKeyRoot.Close();
                    for (int xm = 0; xm < subKeys.Length; xm++)
                    {
                        // String.IndexOf(string) compares with the current culture. The trailing
                        // comma in the prefix keeps names that continue past "2005" with other
                        // text from matching.
                        if (subKeys[xm].IndexOf("ObroVik.MSO.2005,") > -1)
                        {
                            ExtractVersion(subKeys[xm], out InstMajorVersion, out InstMinorVersion, out InstRevision, out InstBuildNumber);
                            if ((InstMajorVersion > v1) || ((InstMajorVersion == v1) && (InstMinorVersion > v2)) || ((InstMajorVersion == v1) && (InstMinorVersion == v2) && (InstRevision >= v3)))
                            {
                                v1 = InstMajorVersion;
                                v2 = InstMinorVersion;
                                v3 = InstRevision;
                                sOutlookInstalled = subKeys[xm];
                            }
                        }
                    }

                    // Returns the full subkey name, not only its version, or an empty string when
                    // no name matched.
                    return sOutlookInstalled;
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The same scan as AddADXMSO_LastInstalledVersionFull, but the product key and the
            /// prefix are passed in, and the prefix test goes through Globals.IndexOfOBDELIXString.
            /// Returns the full name of the highest-versioned matching subkey, or an empty string,
            /// which ExtractVersion later turns into -1 for every part.
            /// </summary>
            internal static string OBDELIX_LastInstalledVersionFull(string ProductKey, string AssemblyPrefix)
            {
                RegistryKey subKeyRoot = null;
                try
                {
                    // Any absent level throws inside the chain, and the catch sets subKeyRoot to
                    // null, so the result is an empty string.
                    subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                        OpenSubKey(Consts.CompanyName, true).
                        OpenSubKey(Consts.InsProdKey, true).
                        OpenSubKey(ProductKey, true);
                }
                catch
                {
                    subKeyRoot = null;
                }

                if (subKeyRoot != null)
                {
                    int v1 = 0;
                    int v2 = 0;
                    int v3 = 0;
                    string sOutlookInstalled = string.Empty;
                    int InstMajorVersion, InstMinorVersion, InstRevision, InstBuildNumber;
                    string[] subKeys = subKeyRoot.GetSubKeyNames();
                    subKeyRoot.Close();
                    for (int xm = 0; xm < subKeys.Length; xm++)
                    {
                        // This is a substring match, so the prefix should include the trailing
                        // comma. With the comma, "ObroVik.MSO," does not also match
                        // "ObroVik.MSO.2005, ...".
                        if (Globals.IndexOfOBDELIXString(subKeys[xm], AssemblyPrefix) > -1)
                        {
                            ExtractVersion(subKeys[xm], out InstMajorVersion, out InstMinorVersion, out InstRevision, out InstBuildNumber);
                            // Same tie rule as the fixed-prefix scan: an equal major, minor and
                            // revision replaces the earlier pick, and build numbers are not
                            // compared.
                            if ((InstMajorVersion > v1) || ((InstMajorVersion == v1) && (InstMinorVersion > v2)) || ((InstMajorVersion == v1) && (InstMinorVersion == v2) && (InstRevision >= v3)))
                            {
                                v1 = InstMajorVersion;
                                v2 = InstMinorVersion;
                                v3 = InstRevision;
                                sOutlookInstalled = subKeys[xm];
                            }
                        }
                    }

                    return sOutlookInstalled;
                }
                else
                {
                    return string.Empty;
                }
            }

            #region  VSPackage

                /// <summary>
                /// index is passed on, and RegisrtyPackage2005 uses it to pick both the version
                /// folder and the hive.
                /// </summary>
                internal static void RegisrtyPackage(string index, string strguid, string file)
                {
                    RegisrtyPackage2005(index, strguid, file);
                }

                /// <summary>
                /// index is dropped: the two-argument overload writes the same AssemblyFolders
                /// entry for every index.
                /// </summary>
                internal static void RegisrtyAssemblyFolder(string index, string name, string dir)
                {
                    RegisrtyAssemblyFolder(name, dir);
                }

                /// <summary>
                /// As above, index is ignored, so removal is the same for every index.
                /// </summary>
                internal static void UnRegisrtyAssemblyFolder(string index, string name, string dir)
                {
                    UnRegisrtyAssemblyFolder(name, dir);
                }

                /// <summary>
                /// Writes three ProgID keys, their three CLSID keys and one type library entry
                /// under HKEY_CLASSES_ROOT, all pointing to binPath. Each piece is written only
                /// when its top key is absent, so an existing registration keeps its old values
                /// even if binPath has changed. The whole body is one try with an empty catch, so
                /// the first exception stops all later pieces without any report.
                /// </summary>
                public static void RegisterOBDELIXUtils(string binPath, UtilsParams typeLib)
                {
                    try
                    {
                        // Here bRegister means "not yet present". It is reset to true before each
                        // piece.
                        bool bRegister = true;

                        //==================Start register DTTools
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsDTTools_FULLNAME, false))
                        {
                            // The ProgID key already exists, so this whole piece is skipped,
                            // including its CLSID value.
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsDTTools_FULLNAME))
                            {
                                if (key != null)
                                {
                                    // This piece uses the fixed text "DTTools Object" as its
                                    // description, while the other two ProgIDs use their NAME
                                    // property plus " Object".
                                    key.SetValue(string.Empty, "DTTools Object");

                                    using (RegistryKey subKey = key.CreateSubKey("CLSID"))
                                    {
                                        if (subKey != null)
                                        {
                                            // The ProgID's CLSID default value is the class key
                                            // that the CLSID section below creates for the same
                                            // class.
                                            subKey.SetValue(string.Empty, typeLib.UtilsDTTools_CLSID);
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register DTTools

                        //==================Start register TemplateGenerator
                        bRegister = true;

                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsTemplateGenerator_FULLNAME, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsTemplateGenerator_FULLNAME))
                            {
                                if (key != null)
                                {
                                    key.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_NAME + " Object");

                                    using (RegistryKey subKey = key.CreateSubKey("CLSID"))
                                    {
                                        if (subKey != null)
                                        {
                                            subKey.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_CLSID);
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register TemplateGenerator

                        //==================Start register WizardGenerator
                        bRegister = true;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsWizardGenerator_FULLNAME, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsWizardGenerator_FULLNAME))
                            {
                                if (key != null)
                                {
                                    key.SetValue(string.Empty, typeLib.UtilsWizardGenerator_NAME + " Object");

                                    using (RegistryKey subKey = key.CreateSubKey("CLSID"))
                                    {
                                        if (subKey != null)
                                        {
                                            subKey.SetValue(string.Empty, typeLib.UtilsWizardGenerator_CLSID);
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register WizardGenerator
                        //==================Start register DTTools CLSID
                        bRegister = true;
                        // The check tests the full path "CLSID\<id>". An existing class key is
                        // left as it is, including its InprocServer32 path.
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsDTTools_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            // The CLSID root is opened writable so that the class key can be
                            // created under it.
                            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                            {
                                if (key != null)
                                {
                                    using (RegistryKey subKey = key.CreateSubKey(typeLib.UtilsDTTools_CLSID))
                                    {
                                        if (subKey != null)
                                        {
                                            subKey.SetValue(string.Empty, typeLib.UtilsDTTools_NAME + " Object");

                                            // InprocServer32 names binPath as the in-process
                                            // server, with the Apartment threading model.
                                            using (RegistryKey subKey2 = subKey.CreateSubKey("InprocServer32"))
                                            {
                                                if (subKey2 != null)
                                                {
                                                    subKey2.SetValue(string.Empty, binPath);
                                                    subKey2.SetValue("ThreadingModel", "Apartment");
                                                }
                                            }

                                            // ProgID points back to the ProgID key written above,
                                            // so the two entries name each other.
                                            using (RegistryKey subKey3 = subKey.CreateSubKey("ProgID"))
                                            {
                                                if (subKey3 != null)
                                                {
                                                    subKey3.SetValue(string.Empty, typeLib.UtilsDTTools_FULLNAME);
                                                }
                                            }
                                            using (RegistryKey subKey4 = subKey.CreateSubKey("TypeLib"))
                                            {
                                                if (subKey4 != null)
                                                {
                                                    // TypeLib links the class to the TypeLibrary_ID
                                                    // entry written at the end of this method.
                                                    subKey4.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                                }
                                            }
                                            using (RegistryKey subKey5 = subKey.CreateSubKey("Version"))
                                            {
                                                if (subKey5 != null)
                                                {
                                                    // Version "1.0" matches the "1.0" version subkey
                                                    // created under the type library.
                                                    subKey5.SetValue(string.Empty, "1.0");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register DTTools CLSID
                        //==================Start register WizardGenerator CLSID
                        bRegister = true;
                        // Same class-key layout as the DTTools CLSID, for the WizardGenerator
                        // class, with the same binPath and type library.
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsWizardGenerator_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                            {
                                if (key != null)
                                {
                                    using (RegistryKey subKey = key.CreateSubKey(typeLib.UtilsWizardGenerator_CLSID))
                                    {
                                        if (subKey != null)
                                        {
                                            subKey.SetValue(string.Empty, typeLib.UtilsWizardGenerator_NAME + " Object");

                                            using (RegistryKey subKey2 = subKey.CreateSubKey("InprocServer32"))
                                            {
                                                if (subKey2 != null)
                                                {
                                                    subKey2.SetValue(string.Empty, binPath);
                                                    subKey2.SetValue("ThreadingModel", "Apartment");
                                                }
                                            }

                                            using (RegistryKey subKey3 = subKey.CreateSubKey("ProgID"))
                                            {
                                                if (subKey3 != null)
                                                {
                                                    subKey3.SetValue(string.Empty, typeLib.UtilsWizardGenerator_FULLNAME);
                                                }
                                            }
                                            using (RegistryKey subKey4 = subKey.CreateSubKey("TypeLib"))
                                            {
                                                if (subKey4 != null)
                                                {
                                                    subKey4.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                                }
                                            }
                                            using (RegistryKey subKey5 = subKey.CreateSubKey("Version"))
                                            {
                                                if (subKey5 != null)
                                                {
                                                    subKey5.SetValue(string.Empty, "1.0");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register WizardGenerator CLSID

                        //==================Start register TemplateGenerator CLSID
                        bRegister = true;
                        // Same class-key layout for the TemplateGenerator class, again pointing at
                        // binPath and TypeLibrary_ID.
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsTemplateGenerator_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                            {
                                if (key != null)
                                {
                                    using (RegistryKey subKey = key.CreateSubKey(typeLib.UtilsTemplateGenerator_CLSID))
                                    {
                                        if (subKey != null)
                                        {
                                            subKey.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_NAME + " Object");

                                            using (RegistryKey subKey2 = subKey.CreateSubKey("InprocServer32"))
                                            {
                                                if (subKey2 != null)
                                                {
                                                    subKey2.SetValue(string.Empty, binPath);
                                                    subKey2.SetValue("ThreadingModel", "Apartment");
                                                }
                                            }

                                            using (RegistryKey subKey3 = subKey.CreateSubKey("ProgID"))
                                            {
                                                if (subKey3 != null)
                                                {
                                                    subKey3.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_FULLNAME);
                                                }
                                            }
                                            using (RegistryKey subKey4 = subKey.CreateSubKey("TypeLib"))
                                            {
                                                if (subKey4 != null)
                                                {
                                                    subKey4.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                                }
                                            }
                                            using (RegistryKey subKey5 = subKey.CreateSubKey("Version"))
                                            {
                                                if (subKey5 != null)
                                                {
                                                    subKey5.SetValue(string.Empty, "1.0");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register TemplateGenerator CLSID

                        //==================Start register TypeLib
                        bRegister = true;
                        // The type library is written once under TypeLib\<TypeLibrary_ID>\1.0. An
                        // existing id is left untouched, whatever versions it holds.
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "TypeLib\\" + typeLib.TypeLibrary_ID, false))
                        {
                            if (key != null)
                            {
                                bRegister = false;
                            }
                        }

                        if (bRegister == true)
                        {
                            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("TypeLib", true))
                            {
                                if (key != null)
                                {
                                    using (RegistryKey subKey = key.CreateSubKey(typeLib.TypeLibrary_ID))
                                    {
                                        if (subKey != null)
                                        {
                                            using (RegistryKey subKey2 = subKey.CreateSubKey("1.0"))
                                            {
                                                if (subKey2 != null)
                                                {
                                                    subKey2.SetValue(string.Empty, typeLib.TypeLibrary_NAME + " Library");

                                                    // Locale subkey "0" holds a "win32" entry that
                                                    // points to binPath as the file containing the type
                                                    // library.
                                                    using (RegistryKey subKey3 = subKey2.CreateSubKey("0"))
                                                    {
                                                        if (subKey3 != null)
                                                        {
                                                            using (RegistryKey subKey4 = subKey3.CreateSubKey("win32"))
                                                            {
                                                                if (subKey4 != null)
                                                                {
                                                                    subKey4.SetValue(string.Empty, binPath);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    using (RegistryKey subKey5 = subKey2.CreateSubKey("FLAGS"))
                                                    {
                                                        if (subKey5 != null)
                                                        {
                                                            // FLAGS is written as the string "0".
                                                            subKey5.SetValue(string.Empty, "0");
                                                        }
                                                    }

                                                    using (RegistryKey subKey6 = subKey2.CreateSubKey("HELPDIR"))
                                                    {
                                                        if (subKey6 != null)
                                                        {
                                                            // HELPDIR is the folder of binPath with a trailing
                                                            // backslash: for "dir\bin\a.dll" it is "dir\bin\".
                                                            subKey6.SetValue(string.Empty, Path.GetDirectoryName(binPath)
                                                                                + @"\");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //==================End register TypeLib
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// Removes what RegisterOBDELIXUtils writes. Each part is deleted only when
                /// present, and its errors are swallowed, so one failure does not stop the later
                /// parts.
                /// </summary>
                public static void UnregisterOBDELIXUtils(UtilsParams typeLib)
                {
                    try
                    {
                        // Here bRegister means "present", the reverse of its meaning in
                        // RegisterOBDELIXUtils. It is reset to false before each piece.
                        bool bRegister = false;

                        //==================Start unregister DTTools
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsDTTools_FULLNAME, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                // DeleteSubKeyTree removes the ProgID key with all its children.
                                // Errors are swallowed, so the later pieces still run.
                                Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsDTTools_FULLNAME);
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister DTTools

                        //==================Start unregister TemplateGenerator
                        bRegister = false;

                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsTemplateGenerator_FULLNAME, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsTemplateGenerator_FULLNAME);
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister TemplateGenerator

                        //==================Start unregister WizardGenerator
                        bRegister = false;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               typeLib.UtilsWizardGenerator_FULLNAME, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsWizardGenerator_FULLNAME);
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister WizardGenerator
                        //==================Start unregister DTTools CLSID
                        bRegister = false;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsDTTools_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                // The CLSID root is opened writable only for the deletion. Both
                                // the inner and the outer catch swallow errors, so removal goes on
                                // with the next piece.
                                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                                {
                                    if (key != null)
                                    {
                                        try
                                        {
                                            key.DeleteSubKeyTree(typeLib.UtilsDTTools_CLSID);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister DTTools CLSID
                        //==================Start unregister WizardGenerator CLSID
                        bRegister = false;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsWizardGenerator_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                                {
                                    if (key != null)
                                    {
                                        try
                                        {
                                            key.DeleteSubKeyTree(typeLib.UtilsWizardGenerator_CLSID);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister WizardGenerator CLSID

                        //==================Start unregister TemplateGenerator CLSID
                        bRegister = false;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "CLSID\\" + typeLib.UtilsTemplateGenerator_CLSID, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                                {
                                    if (key != null)
                                    {
                                        try
                                        {
                                            key.DeleteSubKeyTree(typeLib.UtilsTemplateGenerator_CLSID);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister TemplateGenerator CLSID

                        //==================Start unregister TypeLib - ID
                        bRegister = false;
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(
                                                               "TypeLib\\" + typeLib.TypeLibrary_ID, false))
                        {
                            if (key != null)
                            {
                                bRegister = true;
                            }
                        }

                        if (bRegister == true)
                        {
                            try
                            {
                                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("TypeLib", true))
                                {
                                    if (key != null)
                                    {
                                        try
                                        {
                                            // Removes every version under the type library id, not
                                            // only the "1.0" subkey that the register method
                                            // writes.
                                            key.DeleteSubKeyTree(typeLib.TypeLibrary_ID);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        //==================End unregister TypeLib - ID
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// Adds a child named name, with dir as its default value, under
                /// ".NETFramework\AssemblyFolders", reached through SWKey and "Microsoft" in HKLM.
                /// An existing child is left as it is, even if its directory differs. Any failure
                /// is caught, and the root key is closed.
                /// </summary>
                internal static void RegisrtyAssemblyFolder(string name, string dir)
                {
                    RegistryKey subKeyRoot = null;
                    try
                    {
                        try
                        {
                            // The intermediate levels are opened read-only and only
                            // AssemblyFolders writable, which is enough to create a child under
                            // it.
                            subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                OpenSubKey("Microsoft").
                                OpenSubKey(".NETFramework").
                                OpenSubKey("AssemblyFolders", true);
                        }
                        catch
                        {
                            subKeyRoot = null;
                        }

                        if (subKeyRoot != null)
                        {
                            RegistryKey subKeyBin = subKeyRoot.OpenSubKey(name);
                            // The child is created only when absent, so dir is never rewritten for
                            // an existing entry.
                            if (subKeyBin == null)
                            {
                                subKeyBin = subKeyRoot.CreateSubKey(name);
                                if (subKeyBin != null)
                                {
                                    subKeyBin.SetValue("", dir);
                                    subKeyBin.Close();
                                }
                            }
                            subKeyRoot.Close();
                        }
                    }
                    catch
                    {
                        if (subKeyRoot != null)
                        {
                            subKeyRoot.Close();
                        }
                    }
                }

                /// <summary>
                /// Adds a child named name, with default value dir, under the Ol plugin key of
                /// Consts.ObroVikKey, only when that child is absent. If any level down to the
                /// plugin key is missing, nothing is written and no error is reported.
                /// </summary>
                internal static void RegisrtyInstallDirADXXOlProduct(string name, string dir)
                {
                    RegistryKey subKeyRoot = null;
                    try
                    {
                        try
                        {
                            // If any level is absent, this chain throws, the catch sets subKeyRoot
                            // to null, and the second chain below does not run.
                            subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                OpenSubKey(Consts.CompanyName).
                                OpenSubKey(Consts.InsProdKey).
                                OpenSubKey(Consts.ObroVikKey).
                                OpenSubKey(Consts.PluginsKey).
                                OpenSubKey(Consts.ADXXOLProductName);

                            // This second chain replaces the first result. Its last level is
                            // opened with write access.
                            subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).
                                OpenSubKey(Consts.CompanyName, true).
                                OpenSubKey(Consts.InsProdKey, true).
                                OpenSubKey(Consts.ObroVikKey).
                                OpenSubKey(Consts.PluginsKey).
                                OpenSubKey(Consts.ADXXOLProductName, true);

                        }
                        catch
                        {
                            subKeyRoot = null;
                        }

                        if (subKeyRoot != null)
                        {
                            // Same rule as RegisrtyAssemblyFolder: an existing child keeps its
                            // current value.
                            RegistryKey subKeyBin = subKeyRoot.OpenSubKey(name);
                            if (subKeyBin == null)
                            {
                                subKeyBin = subKeyRoot.CreateSubKey(name);
                                if (subKeyBin != null)
                                {
                                    subKeyBin.SetValue("", dir);
                                    subKeyBin.Close();
                                }
                            }
                            subKeyRoot.Close();
                        }
                    }
                    catch
                    {
                        if (subKeyRoot != null)
                        {
                            subKeyRoot.Close();
                        }
                    }
                }

                /// <summary>
                /// Deletes the child named name under AssemblyFolders when it is present. Failures
                /// are caught and only close the root key; that includes a child with its own
                /// subkeys, which makes DeleteSubKey throw.
                /// </summary>
                internal static void UnRegisrtyAssemblyFolder(string name, string dir)
                {
                    RegistryKey subKeyRoot = null;
                    try
                    {
                        try
                        {
                            subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                OpenSubKey("Microsoft").
                                OpenSubKey(".NETFramework").
                                OpenSubKey("AssemblyFolders", true);
                        }
                        catch
                        {
                            subKeyRoot = null;
                        }

                        if (subKeyRoot != null)
                        {
                            RegistryKey subKeyBin = subKeyRoot.OpenSubKey(name);
                            if (subKeyBin != null)
                            {
                                // The child handle opened for the presence test is still open at
                                // deletion and is closed straight after.
                                subKeyRoot.DeleteSubKey(name);
                                subKeyBin.Close();
                            }
                            subKeyRoot.Close();
                        }
                    }
                    catch
                    {
                        if (subKeyRoot != null)
                        {
                            subKeyRoot.Close();
                        }
                    }
                }

                /// <summary>
                /// Forwards the same three arguments to UnRegisrtyPackage2005.
                /// </summary>
                internal static void UnRegisrtyPackage(string index, string strguid, string file)
                {
                    UnRegisrtyPackage2005(index, strguid, file);
                }

                internal static void RegisterPackage2(int vsVersion, string file, string strguid)
                {
                    // Template text with two placeholders; "$RootKey$" is written to the file
                    // unchanged. Example: strguid "{G}" and file "p.dll" produce a header ending
                    // in "Packages\{G}]", the description line, and "InprocServer32"="p.dll".
                    string VsPackageFormat = "[$RootKey$\\Packages\\%GUID%]" + Environment.NewLine +
                        "@=\"OBDELIX Extensions .NET for Microsoft Outlook Resources Library.\"" + Environment.NewLine +
                        "\"InprocServer32\"=\"%PATH%\"" + Environment.NewLine;

                    // The install directories come from WizardInstaller.GetVSInstallDir. A null or
                    // empty list means nothing is written.
                    List<string> versions = WizardInstaller.GetVSInstallDir(vsVersion);

                    if( versions != null && versions.Count > 0 )
                    {
                        foreach(string v in versions)
                        {
                            // The same relative folder is used under each install directory, so
                            // each one gets its own copy of the file.
                            string extensions = Path.Combine(v, "Common7\\IDE\\Extensions\\ObroVik\\ObroVik for .NET\\Extensions");
                            if (!Directory.Exists(extensions))
                            {
                                // CreateDirectory also creates every absent parent folder on the
                                // path.
                                Directory.CreateDirectory(extensions);
                            }
                            if (Directory.Exists(extensions))
                            {
                                // %GUID% is replaced before %PATH%, so a "%GUID%" inside the file
                                // path is left as it is.
                                string pkgFormatted = VsPackageFormat.Replace("%GUID%", strguid).Replace("%PATH%", file);
                                // WriteAllText replaces any existing file of that name and writes
                                // UTF-8 without a byte order mark.
                                File.WriteAllText(Path.Combine(extensions, "obrovik.extensions.pkgdef"), pkgFormatted);
                            }
                        }
                    }
                }

                /// <summary>
                /// Deletes the package file under each install directory, then the Extensions
                /// folder itself. The parent folders that RegisterPackage2 created stay. Nothing
                /// here catches exceptions, so they reach the caller.
                /// </summary>
                internal static void UnregisterPackage2(int vsVersion, string file, string strguid)
                {
                    List<string> versions = WizardInstaller.GetVSInstallDir(vsVersion);
                    if (versions != null && versions.Count > 0)
                    {
                        foreach (string v in versions)
                        {
                            string extensions = Path.Combine(v, "Common7\\IDE\\Extensions\\ObroVik\\ObroVik for .NET\\Extensions");
                            if (Directory.Exists(extensions))
                            {
                                string pkgPath = Path.Combine(extensions, "obrovik.extensions.pkgdef");
                                if (File.Exists(pkgPath))
                                {
                                    File.Delete(pkgPath);
                                }
                                // Directory.Delete without the recursive flag throws IOException
                                // if the folder still holds other files or folders.
                                Directory.Delete(extensions);
                            }
                        }
                    }
                }


                /// <summary>
                /// Writes a package key named strguid, holding a description and an InprocServer32
                /// value of file, under the Packages key chosen by index. The main indexes use HKLM
                /// Software\Microsoft\VisualStudio\&lt;ver&gt;. The older express indexes use HKLM
                /// VBExpress or VCSExpress\&lt;ver&gt;. The 11, 12 and 14 express indexes use HKCU
                /// WDExpress\&lt;ver&gt;_Config. Failures are caught, and an absent level means
                /// nothing is written.
                /// </summary>
                internal static void RegisrtyPackage2005(string index, string strguid, string file)
                {

                    // An index not listed below leaves the version empty.
                    string ver = string.Empty;
                    // Each test is separate, and at most one matches. Example: "VCS12EXPRESS"
                    // gives "12.0", which later leads to WDExpress\12.0_Config\Packages under
                    // HKEY_CURRENT_USER.
                    if (index == "2005" || index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
                    {
                        ver = "8.0";
                    }
                    if (index == "2008" || index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
                    {
                        ver = "9.0";
                    }
                    if (index == "2010")
                    {
                        ver = "10.0";
                    }
                    if (index == "11")
                    {
                        ver = "11.0";
                    }
                    if (index == "12")
                    {
                        ver = "12.0";
                    }
                    if (index == "14")
                    {
                        ver = "14.0";
                    }

                    if (index == "VB2010EXPRESS")
                    {
                        ver = "10.0";
                    }
                    if (index == "VCS2010EXPRESS")
                    {
                        ver = "10.0";
                    }

                    if (index == "VB11EXPRESS")
                    {
                        ver = "11.0";
                    }
                    if (index == "VCS11EXPRESS")
                    {
                        ver = "11.0";
                    }

                    if (index == "VB12EXPRESS")
                    {
                        ver = "12.0";
                    }
                    if (index == "VCS12EXPRESS")
                    {
                        ver = "12.0";
                    }

                    if (index == "VB14EXPRESS")
                    {
                        ver = "14.0";
                    }
                    if (index == "VCS14EXPRESS")
                    {
                        ver = "14.0";
                    }

                    RegistryKey subKeyRoot = null;
                    try
                    {
                        switch(index)
                        {
                            case "2005":
                            case "2008":
                            case "2010":
                            case "11":
                            case "12":
                            case "14":

                                // The intermediate levels are opened read-only and only Packages
                                // writable. An absent level throws NullReferenceException, which
                                // the outer catch handles.
                                subKeyRoot = Registry.LocalMachine.OpenSubKey("Software").
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VisualStudio").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);
                                break;
                            case "VB2005EXPRESS":
                            case "VB2008EXPRESS":
                            case "VB2010EXPRESS":

                                subKeyRoot = Registry.LocalMachine.OpenSubKey("Software").
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VBExpress").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);

                                break;
                            case "VB11EXPRESS":
                            case "VB12EXPRESS":
                            case "VB14EXPRESS":

                                // The VB and VCS express indexes of versions 11, 12 and 14 share
                                // this one per-user key, so they write to the same place.
                                subKeyRoot = Registry.CurrentUser.OpenSubKey("Software").
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("WDExpress").
                                    OpenSubKey(ver + "_Config").
                                    OpenSubKey("Packages", true);

                                break;
                            case "VCS2005EXPRESS":
                            case "VCS2008EXPRESS":
                            case "VCS2010EXPRESS":

                                subKeyRoot = Registry.LocalMachine.OpenSubKey("Software").
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VCSExpress").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);

                                break;
                            case "VCS11EXPRESS":
                            case "VCS12EXPRESS":
                            case "VCS14EXPRESS":

                                subKeyRoot = Registry.CurrentUser.OpenSubKey("Software").
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("WDExpress").
                                    OpenSubKey(ver + "_Config").
                                    OpenSubKey("Packages", true);

                                break;
                            default:
                                // An unlisted index, "2003" included, is reported through
                                // OBDELIXExceptionManager.DoError. subKeyRoot stays null, so
                                // nothing is written.
                                OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "RegisrtyPackage2005");
                                break;
                        }

                        if (subKeyRoot != null)
                        {
                            // An existing GUID key is reused and its two values are overwritten.
                            RegistryKey subKey = subKeyRoot.OpenSubKey(strguid, true);
                            if (subKey == null)
                            {
                                subKey = subKeyRoot.CreateSubKey(strguid);
                            }
                            if (subKey != null)
                            {
                                subKey.SetValue("", "OBDELIX Extensions .NET for Microsoft Outlook Resources Library.");
                                // InprocServer32 is a value on the GUID key here, not a subkey.
                                subKey.SetValue("InprocServer32", file);
                                subKey.Close();
                            }
                            subKeyRoot.Close();
                        }
                    }
                    catch
                    {
                        if (subKeyRoot != null)
                        {
                            subKeyRoot.Close();
                        }
                    }
                }

                /// <summary>
                /// Removes the strguid key from the same Packages key that RegisrtyPackage2005
                /// chooses for the index, reached through Consts.SWKey instead of the literal
                /// "Software". Unknown indexes are reported under the "RegisrtyPackage2005" label
                /// as well. Failures are caught, including a GUID key with children, which makes
                /// DeleteSubKey throw.
                /// </summary>
                internal static void UnRegisrtyPackage2005(string index, string strguid, string file)
                {
                    // Same index-to-version mapping as the register method, written out with one
                    // index per test.
                    string ver = string.Empty;
                    if (index == "2005")
                    {
                        ver = "8.0";
                    }
                    if (index == "2008")
                    {
                        ver = "9.0";
                    }

                    if (index == "2010")
                    {
                        ver = "10.0";
                    }
                    if (index == "11")
                    {
                        ver = "11.0";
                    }
                    if (index == "12")
                    {
                        ver = "12.0";
                    }
                    if (index == "14")
                    {
                        ver = "14.0";
                    }

                    if (index == "VB2005EXPRESS")
                    {
                        ver = "8.0";
                    }
                    if (index == "VCS2005EXPRESS")
                    {
                        ver = "8.0";
                    }

                    if (index == "VB2008EXPRESS")
                    {
                        ver = "9.0";
                    }
                    if (index == "VCS2008EXPRESS")
                    {
                        ver = "9.0";
                    }

                    if (index == "VB2010EXPRESS")
                    {
                        ver = "10.0";
                    }
                    if (index == "VCS2010EXPRESS")
                    {
                        ver = "10.0";
                    }

                    if (index == "VB11EXPRESS")
                    {
                        ver = "11.0";
                    }
                    if (index == "VCS11EXPRESS")
                    {
                        ver = "11.0";
                    }

                    if (index == "VB12EXPRESS")
                    {
                        ver = "12.0";
                    }
                    if (index == "VCS12EXPRESS")
                    {
                        ver = "12.0";
                    }

                    if (index == "VB14EXPRESS")
                    {
                        ver = "14.0";
                    }
                    if (index == "VCS14EXPRESS")
                    {
                        ver = "14.0";
                    }

                    RegistryKey subKeyRoot = null;
                    try
                    {
                        switch(index)
                        {
                            case "2005":
                            case "2008":
                            case "2010":
                            case "11":
                            case "12":
                            case "14":

                                // Read-only intermediate levels with a writable Packages key,
                                // which is enough to delete a child from it.
                                subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VisualStudio").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);
                                break;
                            case "VB2005EXPRESS":
                            case "VB2008EXPRESS":
                            case "VB2010EXPRESS":

                                subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VBExpress").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);

                                break;
                            case "VB11EXPRESS":
                            case "VB12EXPRESS":
                            case "VB14EXPRESS":

                                subKeyRoot = Registry.CurrentUser.OpenSubKey(Consts.SWKey).
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("WDExpress").
                                    OpenSubKey(ver + "_Config").
                                    OpenSubKey("Packages", true);

                                break;
                            case "VCS2005EXPRESS":
                            case "VCS2008EXPRESS":
                            case "VCS2010EXPRESS":

                                subKeyRoot = Registry.LocalMachine.OpenSubKey(Consts.SWKey).
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("VCSExpress").
                                    OpenSubKey(ver).
                                    OpenSubKey("Packages", true);

                                break;
                            case "VCS11EXPRESS":
                            case "VCS12EXPRESS":
                            case "VCS14EXPRESS":

                                subKeyRoot = Registry.CurrentUser.OpenSubKey(Consts.SWKey).
                                    OpenSubKey("Microsoft").
                                    OpenSubKey("WDExpress").
                                    OpenSubKey(ver + "_Config").
                                    OpenSubKey("Packages", true);

                                break;
                            default:
                                OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "RegisrtyPackage2005");
                                break;
                        }

                        if (subKeyRoot != null)
                        {
                            // Checked first because DeleteSubKey throws for an absent name.
                            if (subKeyRoot.OpenSubKey(strguid) != null)
                            {
                               subKeyRoot.DeleteSubKey(strguid);
                            }
                            subKeyRoot.Close();
                        }
                    }
                    catch
                    {
                        if (subKeyRoot != null)
                        {
                            subKeyRoot.Close();
                        }
                    }
                }
            
            #endregion

        #endregion

    }
}
