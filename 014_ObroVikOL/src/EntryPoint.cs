/*
 * Runs one installer step per process, chosen by command-line arguments: args[0] names a product
 * or object kind, args[1] an operation, and later positions carry that step's parameters. Main
 * matches these against Consts values and passes the work to Macroses, FileInstaller,
 * WizardInstaller, AssemblyInstaller and InstallerUtils. The public static VisualStudioVersion
 * flags are shared state. SetInstallVisualStudioVersion or SetUnInstallVisualStudioVersion fills
 * them before the matching Macroses call, so that call needs only the target path. Failures end
 * either in an error box with exit code 1 or in OBDELIXExceptionManager with exit code 0.
 */
using System;
using PelteLor;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using ObroVik.OL;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Globalization;

namespace ObroVik.OL
{
    #region EntryPoint class
    /// <summary>
    /// Has no instance state; every member is static. The only field, VisualStudioVersion, builds
    /// up bits across calls during one process run and is never cleared here.
    /// </summary>
    class EntryPoint
    {
        #region Utils

        /// <summary>
        /// Starts at the enum's zero value and only gains bits through the |= operator, so a bit
        /// set by one call stays set for the rest of the process. It is public so that code outside
        /// this class can read the selection.
        /// </summary>
        public static VisualStudioVersion VisualStudioVersion;

        #region VSTO

        private static void VSTOPRE_Install()
        {
        }
        /// <summary>
        /// Called from Main for the VSTO product with the uninstall operation. It only shows a
        /// message box and changes no state.
        /// </summary>
        private static void VSTOPRE_Uninstall()
        {
            MessageBox.Show("VSTOPRE_Uninstall");

        }
        #endregion

        #region common
        /// <summary>
        /// Returns the folder of the running assembly with everything from the first "\Bin" onward
        /// removed, matching any case, then strips quotes and trailing backslashes and appends
        /// exactly one backslash. For example, C:\Prog\App\bin\Debug becomes C:\Prog\App\ and
        /// C:\Prog\App becomes C:\Prog\App\. Any folder whose name begins with Bin also matches, so
        /// C:\Binaries\Tool gives C:\.
        /// </summary>
        public static string GetTargetDir()
        {
            string InstallerFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // IndexOf returns -1 when the text is absent, and the l > 0 test also leaves a match
            // at index 0 uncut.
            int l = InstallerFile.IndexOf(@"\Bin", System.StringComparison.InvariantCultureIgnoreCase);
            if (l > 0)
            {
                InstallerFile = InstallerFile.Substring(0, l);
            }
            // Trimming quotes and trailing backslashes before adding one keeps the result ending
            // in a single separator, whether or not the input already had one.
            InstallerFile = InstallerFile.TrimStart('"').TrimEnd('"').TrimEnd('\\') + @"\";
            return InstallerFile;
        }
        /// <summary>
        /// Adds version to VisualStudioVersion only when the key
        /// HKLM\&lt;Consts.SWKey&gt;\Microsoft\KindOfExpress\VersionOfExpress can be opened.
        /// Otherwise the field is left as it was and no error reaches the caller.
        /// </summary>
        private static void SetInstallVisualStudioExpress(string KindOfExpress, string VersionOfExpress, VisualStudioVersion version)
        {
            RegistryKey rk = null;
            try
            {
                // OpenSubKey returns null for a missing key. A null at an inner level makes the
                // next chained call throw NullReferenceException, which the empty catch swallows.
                // A null from the last call is handled by the rk != null test instead. Either way
                // the flag stays unset.
                rk = (Registry.LocalMachine.OpenSubKey(Consts.SWKey)).OpenSubKey("Microsoft").OpenSubKey(KindOfExpress).OpenSubKey(VersionOfExpress);
                if (rk != null)
                {
                    VisualStudioVersion |= version;
                }
            }
            catch
            { }
            finally
            {
                // Only the innermost key is held in rk, so only that key is closed here. rk stays
                // null when opening failed, and then nothing is closed.
                if (rk != null)
                    rk.Close();
            }
        }
        /// <summary>
        /// Treats args[2] through args[8] as on/off switches, where only the exact string "1"
        /// counts as on. Each switch adds a base flag, and the first four also probe the registry
        /// for the two Express flags of that version. The length checks let callers pass fewer
        /// arguments and leave the later flags unset. For example, {x, Install, 1, 0, 1} sets v2010
        /// and v12, plus whichever Express flags have existing keys.
        /// </summary>
        public static void SetInstallVisualStudioVersion(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
            }
            if ((args.Length >= 3) && (args[2] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v2010;
                SetInstallVisualStudioExpress("VCSExpress", "10.0", ObroVik.OL.VisualStudioVersion.vVCSExpress2010);
                SetInstallVisualStudioExpress("VBExpress", "10.0", ObroVik.OL.VisualStudioVersion.vVBExpress2010);
            }

            if ((args.Length >= 4) && (args[3] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v11;
                // The VCS and VB flags for 11.0 are probed under the same WDExpress key, so they
                // are set or left unset together. The same holds for 12.0 and 14.0.
                SetInstallVisualStudioExpress("WDExpress", "11.0", ObroVik.OL.VisualStudioVersion.vVCSExpress11);
                SetInstallVisualStudioExpress("WDExpress", "11.0", ObroVik.OL.VisualStudioVersion.vVBExpress11);
            }
            if ((args.Length >= 5) && (args[4] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v12;
                SetInstallVisualStudioExpress("WDExpress", "12.0", ObroVik.OL.VisualStudioVersion.vVCSExpress12);
                SetInstallVisualStudioExpress("WDExpress", "12.0", ObroVik.OL.VisualStudioVersion.vVBExpress12);
            }

            if ((args.Length >= 6) && (args[5] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v14;
                SetInstallVisualStudioExpress("WDExpress", "14.0", ObroVik.OL.VisualStudioVersion.vVCSExpress14);
                SetInstallVisualStudioExpress("WDExpress", "14.0", ObroVik.OL.VisualStudioVersion.vVBExpress14);
            }

            // From here on no registry probe follows, so only the base flag for each switch is
            // set.
            if ((args.Length >= 7) && (args[6] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v15;
            }

            if ((args.Length >= 8) && (args[7] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v16;
            }

            if ((args.Length >= 9) && (args[8] == "1"))
            {
                VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v17;
            }
        }
        /// <summary>
        /// Sets every base and Express flag named in this class without reading any arguments or
        /// registry keys. The selection seen by the uninstall calls therefore does not depend on
        /// what was chosen at install.
        /// </summary>
        public static void SetUnInstallVisualStudioVersion()
        {
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v2010;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVBExpress2010;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVCSExpress2010;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v11;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVBExpress11;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVCSExpress11;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v12;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVBExpress12;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVCSExpress12;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v14;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVBExpress14;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.vVCSExpress14;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v15;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v16;
            VisualStudioVersion |= ObroVik.OL.VisualStudioVersion.v17;
        }

        #endregion
        #endregion

        #region Main
        /// <summary>
        /// STAThread gives the main thread the single-threaded apartment that Windows Forms message
        /// boxes expect. Main dispatches on args[0] to one of four groups: the macros kind with six
        /// named operations in args[1], the update kind with an optional selector, the VSTO
        /// product, and the ANY or FormsManager products, where args[1] chooses install or
        /// uninstall and args[2] the object kind. The return value is the process exit code.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Only the compatibility check and the RegisterComponent branch set this flag before
            // throwing. Those failures show an error box and exit with 1. Every other exception
            // goes to OBDELIXExceptionManager and exits with 0.
            bool error = false;
            try
            {
                // With no arguments nothing is done and the exit code is 0. Later branches read
                // args[1] and beyond directly, so an argument list too short for its branch ends
                // in an IndexOutOfRangeException.
                if (args.Length == 0)
                    return 0;
                for (int i = 0; i < args.Length; i++)
                {
                }

                // string.Compare with ignoreCase true and the invariant culture makes this match
                // case-insensitive, so "install" and "INSTALL" select the same branch. Most of the
                // later groups compare through ToUpper instead.
                if (string.Compare(args[0],Consts.typeObjectMacros, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    if (string.Compare(args[1],"Install", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();
                        // SetInstallVisualStudioVersion runs first, so VisualStudioVersion already
                        // holds the chosen flags when Macroses.Install is called. That call
                        // receives only the path.
                        SetInstallVisualStudioVersion(args);
                        Macroses.Install(InstallPath);
                        // args[5] is both the v14 switch read above and the place for the word
                        // message. Since "message" is not "1", asking for the confirmation box
                        // leaves v14 off, and the v15 to v17 switches must then follow from
                        // args[6].
                        if ((args.Length > 5) && (args[5].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }
                    if (string.Compare(args[1], "InstallVSTO", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();
                        SetInstallVisualStudioVersion(args);
                        // Same switch handling and confirmation position as Install; only the
                        // Macroses call differs.
                        Macroses.InstallVSTO(InstallPath);
                        if ((args.Length > 5) && (args[5].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }

                    }
                    if (string.Compare(args[1],"installexpress", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();
                        // installexpress reads four fixed switches from args[2] to args[5] and
                        // always passes false for the 2010 pair. The confirmation word moves to
                        // args[6] because args[5] holds a switch.
                        bool bvb2005 = (args[2] == "1");
                        bool bcs2005 = (args[3] == "1");
                        bool bvb2008 = (args[4] == "1");
                        bool bcs2008 = (args[5] == "1");
                        bool bvb2010 = false;
                        bool bcs2010 = false;
                        Macroses.InstallExpress(InstallPath, bvb2005, bcs2005, bvb2008, bcs2008, bvb2010, bcs2010);
                        if ((args.Length > 6) && (args[6].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }
                    if (string.Compare(args[1],  "uninstall", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();

                        // All flags are set before Macroses.Uninstall runs, so the removal does
                        // not depend on the original install switches.
                        SetUnInstallVisualStudioVersion();

                        Macroses.Uninstall(InstallPath);
                        // Uninstall takes no version switches, so the confirmation word sits right
                        // after the operation, at args[2].
                        if ((args.Length > 2) && (args[2].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }
                    if (string.Compare(args[1], "uninstallVSTO", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();

                        SetUnInstallVisualStudioVersion();

                        // Writes the target path to any attached trace listeners before the
                        // uninstall, which helps follow the run without a message box.
                        System.Diagnostics.Trace.WriteLine("uninstallVSTO " + InstallPath);

                        Macroses.UninstallVSTO(InstallPath);
                        if ((args.Length > 2) && (args[2].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }
                    if (string.Compare(args[1], "uninstallExpress", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        String InstallPath = GetTargetDir();
                        // All six edition flags are forced on, so uninstallExpress ignores its
                        // arguments except for the confirmation word, which it reads at args[7].
                        bool bvb2005 = true;
                        bool bcs2005 = true;
                        bool bvb2008 = true;
                        bool bcs2008 = true;
                        bool bvb2010 = true;
                        bool bcs2010 = true;
                        Macroses.UninstallExpress(InstallPath, bvb2005, bcs2005, bvb2008, bcs2008, bvb2010, bcs2010);
                        if ((args.Length > 7) && (args[7].ToUpper() == "message".ToUpper()))
                        {
                            MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }

                }

                // With only args[0], the update defaults to OL. When args[1] is present it must be
                // OL, XL, WD or PP in any case. Any other value leaves bResult false and leads to
                // the failure message.
                if (args[0].ToUpper() == Consts.typeObjectUpdate.ToUpper())
                {
                    bool bResult = false;
                    string addinName = string.Empty;

                    if (args.Length == 1)
                    {
                        bResult = Macroses.UpdateOL();
                        // The success text puts the full version string on the first line and "has
                        // updated." on the second, and it becomes the body of the box shown below.
                        addinName = ObroVik.OL.Consts.ADXXNETOLVersionFull + Environment.NewLine + @"has updated.";
                    }
                    if (args.Length >= 2)
                    {
                        if (args[1].ToUpper() == "OL")
                        {
                            bResult = Macroses.UpdateOL();
                            addinName = ObroVik.OL.Consts.ADXXNETOLVersionFull + Environment.NewLine + @"has updated.";
                        }
                        if (args[1].ToUpper() == "XL")
                        {
                            bResult = Macroses.UpdateXL();
                            addinName = ObroVik.OL.Consts.ADXXNETXLVersionFull + Environment.NewLine + @"has updated.";
                        }
                        if (args[1].ToUpper() == "WD")
                        {
                            bResult = Macroses.UpdateWD();
                            addinName = ObroVik.OL.Consts.ADXXNETWDVersionFull + Environment.NewLine + @"has updated.";
                        }
                        if (args[1].ToUpper() == "PP")
                        {
                            bResult = Macroses.UpdatePP();
                            addinName = ObroVik.OL.Consts.ADXXNETPPVersionFull + Environment.NewLine + @"has updated.";
                        }
                    }

                    // Either outcome shows a box with the product name as caption, and the exit
                    // code stays 0 in both cases.
                    if (bResult)
                    {
                        MessageBox.Show(addinName, Consts.ADXXProductName);
                    }
                    else
                    {
                        MessageBox.Show(Consts.ADXXProductName + " has not updated correctly.", Consts.ADXXProductName);
                    }
                }

                //VSTO
                if (args[0].ToUpper() == Consts.productVSTO.ToUpper())
                {
                    // Only the install and uninstall operations are handled for VSTO. Any other
                    // args[1] does nothing and the run exits with 0.
                    if (args[1].ToUpper() == Consts.operationInstall.ToUpper())
                    {
                        VSTOPRE_Install();
                    }
                    if (args[1].ToUpper() == Consts.operationUnInstall.ToUpper())
                    {
                        VSTOPRE_Uninstall();
                    }
                }

                // Any of these five product names enables the per-object steps below, where
                // args[1] chooses install or uninstall and args[2] the object kind. Each object
                // kind reads its own fixed positions from args[3] onward.
                if (((args[0].ToUpper() == Consts.productANY.ToUpper())
                    || (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                    || (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                    || (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                    || (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                   ))
                {
                    if (args[1].ToUpper() == Consts.operationInstall.ToUpper())
                    {
                        // DeleteActivationOldVersion runs before the compatibility check, so it
                        // takes effect even when the check then fails. The check receives the
                        // version from args[3] and the add-in name from args[4].
                        if (args[2].ToUpper() == Consts.typeObjectCheckADXMSOVersion.ToUpper())
                        {
                            InstallerUtils.DeleteActivationOldVersion();

                            string productToInstall = args[0];
                            string mode = args[1];
                            string version = args[3];
                            string addinName = args[4];
                            string resultMessage = "";

                            if (!InstallerUtils.CheckObroVikMSOCompatibleVersion(version, out resultMessage, addinName))
                            {
                                error = true;
                                throw new Exception(resultMessage);
                            }
                        }

                        if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            // On install the file to delete is the only parameter, taken from
                            // args[3].
                            FileInstaller.DeleteFile(args[3]);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectExtractFile.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string ResourceNameModule = args[3];
                            string FileNameModule = args[4];
                            // ExtractFile also receives the product name from args[0].
                            // ExtractFileFromResourceAndSaveIt below takes only the resource name
                            // and the target file name.
                            FileInstaller.ExtractFile(productToInstall, ResourceNameModule, FileNameModule);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectExtractResourceFile.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string ResourceNameModule = args[3];
                            string FileNameModule = args[4];
                            FileInstaller.ExtractFileFromResourceAndSaveIt(ResourceNameModule, FileNameModule);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectExtractCryptFile.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string ResourceNameModule = args[3];
                            string FileNameModule = args[4];
                            string Uid = args[5];
                            // The crypt variants read a third parameter, args[5], and pass it as
                            // Uid along with the resource name and the file name.
                            FileInstaller.ExtractCryptFile(productToInstall, ResourceNameModule, FileNameModule, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectUncryptFiles.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string ResourceNameModule = args[3];
                            string FileNameModule = args[4];
                            string Uid = args[5];
                            // Unlike ExtractCryptFile, UncryptFiles is not given the product name.
                            FileInstaller.UncryptFiles(ResourceNameModule, FileNameModule, Uid);
                        }

                        if (args[2].ToUpper() == Consts.typeObjectUncryptDirectory.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string FileName = args[3];
                            string DirName = args[4];
                            // The directory is decrypted only when FindUncryptOBDELIXSourceFile
                            // returns false for it.
                            if (!FileInstaller.FindUncryptOBDELIXSourceFile(DirName))
                            {
                                FileInstaller.UncryptDirectory(FileName, DirName);
                            }
                        }

                        if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            string VersionStr = args[5];

                            // The check is case-sensitive, unlike the ToUpper comparisons around
                            // it. When the type is one of the VB or VCS Express names for 2005,
                            // 2008, 2010, 11, 12, 14 or 15, a FormsManager command is first added
                            // with an empty Uid. Any other type only gets its wizards.
                            if ((type == "VB2005EXPRESS") || (type == "VCS2005EXPRESS") || (type == "VB2008EXPRESS") || (type == "VCS2008EXPRESS") || (type == "VB2010EXPRESS") || (type == "VCS2010EXPRESS") || (type == "VB11EXPRESS") || (type == "VCS11EXPRESS") || (type == "VB12EXPRESS") || (type == "VCS12EXPRESS") || (type == "VB14EXPRESS") || (type == "VCS14EXPRESS") || (type == "VB15EXPRESS") || (type == "VCS15EXPRESS"))
                            {
                                if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                                {
                                    InstallerUtils.AddOBDELIXOlFormsManagerCommandToAddinModule(type, String.Empty, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                                {
                                    InstallerUtils.AddOBDELIXXlFormsManagerCommandToAddinModule(type, String.Empty, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                                {
                                    InstallerUtils.AddOBDELIXWdFormsManagerCommandToAddinModule(type, String.Empty, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                                {
                                    InstallerUtils.AddOBDELIXPpFormsManagerCommandToAddinModule(type, String.Empty, false);
                                }

                            }
                            // Wizards are created for the product in args[0] using type, Uid and
                            // VersionStr from args[3] to args[5]. Each product has its own
                            // WizardInstaller method.
                            if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                            {
                                WizardInstaller.CreateOLWizards(type, Uid, VersionStr);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                            {
                                WizardInstaller.CreateXLWizards(type, Uid, VersionStr);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                            {
                                WizardInstaller.CreateWDWizards(type, Uid, VersionStr);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                            {
                                WizardInstaller.CreatePPWizards(type, Uid, VersionStr);
                            }
                        }
                        if (args[2].ToUpper() == Consts.typeObjectVSTOWizards.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            // VSTO wizards take a single parameter from args[3] and do not depend
                            // on which of the five products was named.
                            WizardInstaller.CreateVSTOWizards(args[3]);
                        }

                        if (args[2].ToUpper() == Consts.typeObjectRegisterComponent.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            string version = args[5];
                            string errorMessage = "";
                            // The flags passed here are fixed: GAC, COM, MSCOREE, CODEBASE,
                            // OBDELIX and the install dir on, and TYPELIB off. A false result
                            // stops the run with exit code 1.
                            if (!AssemblyInstaller.RegisterComponent(type, Uid, true, true, true, false, true, true, true, out errorMessage))
                            {
                                error = true;
                                throw new Exception(errorMessage);
                            }
                        }
                        if (args[2].ToUpper() == Consts.typeObjectRegisterAssembly.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            AssemblyInstaller.RegisterAssembly(type, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectRegister.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            string declaration = args[5];
                            // Each switch is on when its name followed by a semicolon appears
                            // anywhere in args[5], in any case. For example, "gac;Com;codebase;"
                            // turns on gac, com and codebase and leaves the rest off. A name
                            // without its trailing semicolon, such as a final "obdelix", is not
                            // matched.
                            bool gac = declaration.ToUpper().IndexOf("GAC;") >= 0;
                            bool com = declaration.ToUpper().IndexOf("COM;") >= 0;
                            bool mscoree = declaration.ToUpper().IndexOf("MSCOREE;") >= 0;
                            bool typelib = declaration.ToUpper().IndexOf("TYPELIB;") >= 0;
                            bool codebase = declaration.ToUpper().IndexOf("CODEBASE;") >= 0;
                            bool obdelix = declaration.ToUpper().IndexOf("OBDELIX;") >= 0;
                            bool obdelixInstallDir = declaration.ToUpper().IndexOf("ADXINSTALLDIR;") >= 0;
                            string errorMessage = "";
                            AssemblyInstaller.RegisterComponent(type, Uid, gac, com, mscoree, typelib, codebase, obdelix, obdelixInstallDir, out errorMessage);
                        }

                        if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            // Unlike the wizard branch, this branch passes the Uid from args[4]
                            // and applies no Express type filter. The command type comes from
                            // args[3].
                            if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                            {
                                InstallerUtils.AddOBDELIXOlFormsManagerCommandToAddinModule(type, Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                            {
                                InstallerUtils.AddOBDELIXXlFormsManagerCommandToAddinModule(type, Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                            {
                                InstallerUtils.AddOBDELIXWdFormsManagerCommandToAddinModule(type, Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                            {
                                InstallerUtils.AddOBDELIXPpFormsManagerCommandToAddinModule(type, Uid, false);
                            }

                        }

                        if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            string version = args[5];
                            // The arguments arrive as type, Uid, version but are passed in the
                            // order type, version, Uid.
                            InstallerUtils.RegisrtyPackage(type, version, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string path = args[3];
                            string key = args[4];
                            string productVersion = args[5];
                            // The path, key and product version are passed in the order they
                            // arrive, from args[3] to args[5].
                            InstallerUtils.RegisrtyAssemblyFolder(path, key, productVersion);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectOBDELIXUtils.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string path = args[3];
                            // A new UtilsParams with its default values is passed. Only the path
                            // in args[3] comes from the command line.
                            UtilsParams utils = new UtilsParams();
                            InstallerUtils.RegisterOBDELIXUtils(path, utils);
                        }
                    }

                    // Uninstall handles its own set of object kinds. The compatibility check,
                    // extraction, decryption and the register steps by declaration exist only
                    // under install, while DeleteDir exists only here.
                    if (args[1].ToUpper() == Consts.operationUnInstall.ToUpper())
                    {
                        if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string fileName = args[3];
                            FileInstaller.DeleteFile(fileName);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectDeleteDir.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string dirName = args[3];
                            // Removes the directory named in args[3] along with its files.
                            FileInstaller.DeleteDirWithFiles(dirName);
                        }

                        if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            // Wizards are deleted before the Express commands are removed, the
                            // reverse of install, where commands are added before wizards are
                            // created.
                            if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                            {
                                WizardInstaller.DeleteOLWizards(type);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                            {
                                WizardInstaller.DeleteXLWizards(type);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                            {
                                WizardInstaller.DeleteWDWizards(type);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                            {
                                WizardInstaller.DeletePPWizards(type);
                            }

                            // The uninstall list matches the install list, including the 15
                            // Express types, so their commands are removed as well.
                            if ((type == "VB2005EXPRESS") || (type == "VCS2005EXPRESS") || (type == "VB2008EXPRESS") || (type == "VCS2008EXPRESS") || (type == "VB2010EXPRESS") || (type == "VCS2010EXPRESS") || (type == "VB11EXPRESS") || (type == "VCS11EXPRESS") || (type == "VB12EXPRESS") || (type == "VCS12EXPRESS") || (type == "VB14EXPRESS") || (type == "VCS14EXPRESS") || (type == "VB15EXPRESS") || (type == "VCS15EXPRESS"))
                            {
                                if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                                {
                                    // Here the type from args[3] is passed, while the
                                    // ADXMSOCommand uninstall branch below passes a Uid to the
                                    // same Delete...Command methods.
                                    InstallerUtils.DeleteOBDELIXOlFormsManagerCommand(type, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                                {
                                    InstallerUtils.DeleteOBDELIXXlFormsManagerCommand(type, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                                {
                                    InstallerUtils.DeleteOBDELIXWdFormsManagerCommand(type, false);
                                }
                                if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                                {
                                    InstallerUtils.DeleteOBDELIXPpFormsManagerCommand(type, false);
                                }
                            }
                        }

                        if (args[2].ToUpper() == Consts.typeObjectVSTOWizards.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            WizardInstaller.DeleteVSTOWizards(args[3]);
                        }


                        if (args[2].ToUpper() == Consts.typeObjectUnRegisterComponent.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string Type = args[3];
                            string Uid = args[4];
                            // Reads type and Uid from the same positions the install
                            // RegisterComponent step used, args[3] and args[4].
                            AssemblyInstaller.UnRegisterComponent(Type, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectUnRegisterAssembly.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            AssemblyInstaller.UnRegisterAssembly(type, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            // On uninstall the ADXMSOCommand kind reads only args[3]. Install
                            // reads both type and Uid from args[3] and args[4].
                            string Uid = args[3];
                            if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
                            {
                                InstallerUtils.DeleteOBDELIXOlFormsManagerCommand(Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                            {
                                InstallerUtils.DeleteOBDELIXXlFormsManagerCommand(Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXWdFormsManager.ToUpper())
                            {
                                InstallerUtils.DeleteOBDELIXWdFormsManagerCommand(Uid, false);
                            }
                            if (args[0].ToUpper() == Consts.productOBDELIXPpFormsManager.ToUpper())
                            {
                                InstallerUtils.DeleteOBDELIXPpFormsManagerCommand(Uid, false);
                            }

                        }

                        if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string type = args[3];
                            string Uid = args[4];
                            string version = args[5];
                            // The same RegisterPackage object kind undoes the install here. The
                            // arguments sit in the same positions and are reordered the same way
                            // in the call.
                            InstallerUtils.UnRegisrtyPackage(type, version, Uid);
                        }
                        if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string path = args[3];
                            string key = args[4];
                            string productVersion = args[5];
                            // Mirrors the install AssemblyFolder step with the same three
                            // parameters, so the same key and version must be passed for the
                            // removal to match.
                            InstallerUtils.UnRegisrtyAssemblyFolder(path, key, productVersion);
                        }

                        if (args[2].ToUpper() == Consts.typeObjectOBDELIXUtils.ToUpper())
                        {
                            string productToInstall = args[0];
                            string mode = args[1];
                            string fileName = args[3];
                            UtilsParams utils = new UtilsParams();
                            // Only a new UtilsParams with default values is passed, so
                            // unregistering depends on those defaults and not on the path given at
                            // install.
                            InstallerUtils.UnregisterOBDELIXUtils(utils);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // error is set only just before the two deliberate throws. An exception raised
                // from inside the compatibility check or RegisterComponent itself therefore still
                // takes the else path.
                if (error)
                {
                    MessageBox.Show(ex.Message, Consts.productFullName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 1;
                }
                else
                {
                    // Unexpected failures, such as an index error from a short argument list, are
                    // reported here but still end the process with exit code 0.
                    OBDELIXExceptionManager.DoError(ex, null, "ADXOLInstaller");
                    return 0;
                }
            }
            // Reached when a branch finishes normally or when args[0] matches no group. Unmatched
            // arguments are not reported.
            return 0;
        }
        #endregion
    }
    #endregion
}
