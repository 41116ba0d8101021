/*
 * Runs one installer action chosen by the command-line arguments and reports the outcome through
 * the process exit code. args[0] names a product code from Consts (or ANY), args[1] the operation
 * Install or UnInstall, and args[2] the action. args[3] onward are action-specific parameters
 * handed to RegistryUtils, InstallerUtils, FileInstaller, WizardInstaller or AssemblyInstaller.
 * Every comparison is case-insensitive because ToUpper is applied to both sides. A failure the
 * code marks as user-facing ends in an error MessageBox and exit code 1; any other exception goes
 * to OBDELIXExceptionManager.DoError and the process still exits with 0.
 */
using System;
using ObroVik.OL;
using PelteLor;
using System.Windows.Forms;

namespace ObroVik.ToolbarControls
{
    /// <summary>
    /// Holds only the static Main method; no state outlives one run.
    /// </summary>
    internal class EntryPoint
    {
        /// <summary>
        /// Windows Forms code, such as the MessageBox shown on error, is meant to run on a
        /// single-threaded apartment thread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Set just before throwing from the checks whose failure the user must see. The catch
            // block reads it to choose between a MessageBox with exit code 1 and silent reporting
            // with exit code 0. Any exception thrown while the flag is still false, including one
            // raised inside a called helper, takes the silent path.
            bool bShowMSGError = false;
            try
            {

                #region check commandlines
                // No arguments means nothing to do, so the run ends with 0 without touching
                // anything.
                if (args.Length == 0)
                    return 0;
                #endregion

                // Only the count of zero is checked; later blocks index args[1] to args[5]
                // directly. A shorter argument list therefore raises IndexOutOfRangeException,
                // which the catch treats like any other unflagged exception, giving exit code 0.
                if (args[0].ToUpper() == Consts.productANY.ToUpper() ||
                    args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper() ||
                    args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
                {
                    #region Install

                    // The action blocks below are separate if statements rather than else-if, but
                    // because the action names in Consts differ, at most one of them runs per
                    // call.
                    if (args[1].ToUpper() == Consts.operationInstall.ToUpper())
                    {
                        #region RemoveRegistryKeys
                        // Registry pre-install step; it reads no further arguments.
                        if (args[2].ToUpper() == Consts.typeObjectRemoveRegKeys.ToUpper())
                        {
                            RegistryUtils.CheckBeforeInstall();
                        }
                        #endregion

                        #region GAC
                        // Expects args[3] file, args[4] name and args[5] folder; only the name and
                        // folder are passed on.
                        if (args[2].ToUpper() == Consts.typeObjectGAC.ToUpper())
                        {
                            string file = (string)args[3];
                            string name = (string)args[4];
                            string folder = (string)args[5];
                            // A false result is treated as an activation or registration-code
                            // problem, so the fixed ExceptionWrongRegCode text is shown rather
                            // than any detail from the call.
                            if (!InstallerUtils.AssemblyRegistration(folder, name))
                            {
                                bShowMSGError = true;
                                throw new Exception(Consts.ExceptionWrongRegCode);
                            }
                        }
                        #endregion

                        #region CheckADXMSOVersion

                        // args[3] carries the installed version string; InstallerUtils decides
                        // compatibility and supplies the text to show.
                        if (args[2].ToUpper() == Consts.typeObjectCheckADXMSOVersion.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string addinxpressmsoVersion = (string)args[3];
                            string errMessage = "";
                            // On failure errMessage is thrown as is, so whatever InstallerUtils
                            // writes there becomes the MessageBox text word for word.
                            if (!InstallerUtils.CheckObroVikMSOCompatibleVersion(addinxpressmsoVersion, out errMessage))
                            {
                                bShowMSGError = true;
                                throw new Exception(errMessage);
                            }
                        }

                        #endregion

                        #region DeleteFile
                        if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string file = (string)args[3];
                            FileInstaller.DeleteFile(file);
                        }
                        #endregion	

                        #region ExtractFile
                        // The product code is passed along with the resource name and target
                        // folder, so the extraction can depend on which product args[0] named.
                        if (args[2].ToUpper() == Consts.typeObjectExtractFile.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string resource = (string)args[3];
                            string folder = (string)args[4];
                            FileInstaller.ExtractFile(productCode, resource, folder);
                        }


                        #endregion	

                        #region ExtractCryptFile

                        // Like ExtractFile, but an extra value in args[4] is passed before the
                        // folder, which moves the folder to args[5].
                        if (args[2].ToUpper() == Consts.typeObjectExtractCryptFile.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string resource = (string)args[3];
                            string crypt = (string)args[4];
                            string folder = (string)args[5];
                            FileInstaller.ExtractCryptFile(productCode, resource, crypt, folder);

                        }

                        #endregion	

                        #region UncryptFiles
                        // Takes args[3] and args[4] as two names and args[5] as the folder; the
                        // product code is not passed.
                        if (args[2].ToUpper() == Consts.typeObjectUncryptFiles.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string crypt = (string)args[3];
                            string encrypt = (string)args[4];
                            string folder = (string)args[5];
                            FileInstaller.UncryptFiles(crypt, encrypt, folder);
                        }
                        #endregion
                        #region Wizards
                        // args[4] goes to WizardInstaller together with the wizard directory; the
                        // UnInstall branch needs only the directory.
                        if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string dir = (string)args[3];
                            string addinreg = (string)args[4];
                            WizardInstaller.CreateWizards(dir, addinreg);
                        }

                        #endregion
                        #region RegisterComponent

                        // args[5] is a list of storage flags, each ending in a semicolon. Each
                        // flag below is true when its token, with the trailing semicolon, occurs
                        // anywhere in the upper-cased list.
                        if (args[2].ToUpper() == Consts.typeObjectRegisterComponent.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string Name = (string)args[3];
                            string LibPath = (string)args[4];
                            string storedIn = (string)args[5];
                            // Example: storedIn "gac;TypeLib;" upper-cases to "GAC;TYPELIB;",
                            // which makes GAC and TypeLib true and the other five flags false. A
                            // token without its trailing semicolon, such as a final "COM", is not
                            // detected.
                            bool GAC = storedIn.ToUpper().IndexOf("GAC;") >= 0;
                            bool Com = storedIn.ToUpper().IndexOf("COM;") >= 0;
                            bool Mscoree = storedIn.ToUpper().IndexOf("MSCOREE;") >= 0;
                            bool TypeLib = storedIn.ToUpper().IndexOf("TYPELIB;") >= 0;
                            bool Codebase = storedIn.ToUpper().IndexOf("CODEBASE;") >= 0;
                            // "OBDELIX;" is also found inside "ADXINSTALLDIR;"? No: the two
                            // tokens do not overlap, but a flag such as "XGAC;" would still match
                            // "GAC;" because only substrings are compared.
                            bool OBDELIX = storedIn.ToUpper().IndexOf("OBDELIX;") >= 0;
                            bool OBDELIXInstallDir = storedIn.ToUpper().IndexOf("ADXINSTALLDIR;") >= 0;
                            string err = "";
                            // Unlike the Register action below, a false result here stops the
                            // install, shows err to the user and exits with code 1.
                            if (!AssemblyInstaller.RegisterComponent(Name, LibPath, GAC, Com, Mscoree, TypeLib, Codebase, OBDELIX, OBDELIXInstallDir, out err))
                            {
                                bShowMSGError = true;
                                throw new Exception(err);
                            }
                        }
                        #endregion	

                        #region RegisterAssembly
                        if (args[2].ToUpper() == Consts.typeObjectRegisterAssembly.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string assembly = (string)args[3];
                            string logFile = (string)args[4];
                            AssemblyInstaller.RegisterAssembly(assembly, logFile);
                        }
                        #endregion	

                        #region Register

                        // Parses args[3] to args[5] exactly as RegisterComponent does, but the
                        // returned value and err are ignored, so a failed registration still lets
                        // the run end with exit code 0.
                        if (args[2].ToUpper() == Consts.typeObjectRegister.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string Name = (string)args[3];
                            string LibPath = (string)args[4];
                            string storedIn = (string)args[5];
                            bool GAC = storedIn.ToUpper().IndexOf("GAC;") >= 0;
                            bool Com = storedIn.ToUpper().IndexOf("COM;") >= 0;
                            bool Mscoree = storedIn.ToUpper().IndexOf("MSCOREE;") >= 0;
                            bool TypeLib = storedIn.ToUpper().IndexOf("TYPELIB;") >= 0;
                            bool Codebase = storedIn.ToUpper().IndexOf("CODEBASE;") >= 0;
                            bool OBDELIX = storedIn.ToUpper().IndexOf("OBDELIX;") >= 0;
                            bool OBDELIXInstallDir = storedIn.ToUpper().IndexOf("ADXINSTALLDIR;") >= 0;
                            string err = "";
                            AssemblyInstaller.RegisterComponent(Name, LibPath, GAC, Com, Mscoree, TypeLib, Codebase, OBDELIX, OBDELIXInstallDir, out err);
                        }
                        #endregion	

                        #region ADXMSOCommand
                        // The product code from args[0] goes to InstallerUtils with the command
                        // text; the UnInstall branch passes the same pair to DeleteADXMSOCommand.
                        if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string command = (string)args[3];
                            InstallerUtils.AddADXMSOCommand(productCode, command);
                        }
                        #endregion	

                        #region RegisterPackage
                        // For Install the order is args[3] guid, args[4] product name, args[5] log
                        // file; the call itself takes the log file before the product name.
                        if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string guid = (string)args[3];
                            string ProductName = (string)args[4];
                            string logFile = (string)args[5];
                            InstallerUtils.RegisrtyPackage(guid, logFile, ProductName);
                        }
                        #endregion	

                        #region AssemblyFolder

                        // args[3] to args[5] are passed through unchanged, and the UnInstall
                        // branch reads the same three positions, so one argument layout serves
                        // both.
                        if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string vspath = (string)args[3];
                            string foldersPath = (string)args[4];
                            string foldersName = (string)args[5];
                            InstallerUtils.RegistryAssemblyFolder(vspath, foldersPath, foldersName);

                        }

                        #endregion	
                        #region ToolBox
                        // Uses the same three-argument layout as the UnInstall ToolBox branch.
                        if (args[2].ToUpper() == Consts.typeObjectToolBox.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string toolboxDir = (string)args[3];
                            string toolboxTab = (string)args[4];
                            string toolboxSubTab = (string)args[5];
                            InstallerUtils.InstallToolBox(toolboxDir, toolboxTab, toolboxSubTab);

                        }
                        #endregion

                    }

                    #endregion

                    #region UnInstall

                    // Not an else of the Install test; the two operation names differ, so only one
                    // of the two sections runs.
                    if (args[1].ToUpper() == Consts.operationUnInstall.ToUpper())
                    {
                        #region RemoveRegistryKeys
                        if (args[2].ToUpper() == Consts.typeObjectRemoveRegKeys.ToUpper())
                        {
                            // Registry clean-up counterpart of CheckBeforeInstall.
                            RegistryUtils.CheckBeforeUninstall();
                        }
                        #endregion

                        #region GAC
                        // Only args[4], the name, is used, and no result is checked, so a failed
                        // removal shows no message.
                        if (args[2].ToUpper() == Consts.typeObjectGAC.ToUpper())
                        {
                            string file = (string)args[3];
                            string name = (string)args[4];
                            InstallerUtils.AssemblyUninstall(name);
                        }
                        #endregion	

                        #region DeleteFile
                        if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string file = (string)args[3];
                            FileInstaller.DeleteFile(file);
                        }
                        #endregion	

                        #region DeleteDir
                        // Deletes the folder in args[3] together with its files; the DeleteDir
                        // action exists only for UnInstall.
                        if (args[2].ToUpper() == Consts.typeObjectDeleteDir.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string folder = (string)args[3];
                            FileInstaller.DeleteDirWithFiles(folder);
                        }
                        #endregion

                        #region Wizards
                        if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string dir = (string)args[3];
                            WizardInstaller.DeleteWizards(dir);
                        }
                        #endregion
                        #region UnRegisterComponent
                        // Removal reads no storage flags, only the name and library path in
                        // args[3] and args[4].
                        if (args[2].ToUpper() == Consts.typeObjectUnRegisterComponent.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string Name = (string)args[3];
                            string LibPath = (string)args[4];
                            AssemblyInstaller.UnRegisterComponent(Name, LibPath);
                        }
                        #endregion	

                        #region UnRegisterAssembly
                        if (args[2].ToUpper() == Consts.typeObjectUnRegisterAssembly.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string assembly = (string)args[3];
                            string logFile = (string)args[4];
                            AssemblyInstaller.UnRegisterAssembly(assembly, logFile);
                        }
                        #endregion	

                        #region ADXMSOCommand
                        if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string command = (string)args[3];
                            InstallerUtils.DeleteADXMSOCommand(productCode, command);
                        }
                        #endregion	

                        #region RegisterPackage
                        // Positions differ from Install: here args[4] is read as the log file and
                        // args[5] as the product name, and the call takes the product name before
                        // the log file.
                        if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string guid = (string)args[3];
                            string logFile = (string)args[4];
                            string ProductName = (string)args[5];
                            InstallerUtils.UnRegisrtyPackage(guid, ProductName, logFile);
                        }
                        #endregion	

                        #region AssemblyFolder

                        if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string vspath = (string)args[3];
                            string foldersPath = (string)args[4];
                            string foldersName = (string)args[5];
                            InstallerUtils.UnRegistryAssemblyFolder(vspath, foldersPath, foldersName);

                        }

                        #endregion
                        #region ToolBox
                        if (args[2].ToUpper() == Consts.typeObjectToolBox.ToUpper())
                        {
                            string productCode = (string)args[0];
                            string operat = (string)args[1];
                            string toolboxDir = (string)args[3];
                            string toolboxTab = (string)args[4];
                            string toolboxSubTab = (string)args[5];
                            InstallerUtils.UnInstallToolBox(toolboxDir, toolboxTab, toolboxSubTab);

                        }
                        #endregion
                    }


                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown after the flag is set reach the user, and only their
                // Message is shown, not the stack trace.
                if (bShowMSGError)
                {
                    MessageBox.Show(ex.Message, Consts.productFullName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 1;
                }
                else
                {
                    // Everything else, including argument-count errors and failures inside the
                    // helpers, goes to the shared exception manager with a fixed caption, and the
                    // installer still reports success.
                    OBDELIXExceptionManager.DoError(ex, null, "Toolbar Controls Installer");
                    return 0;
                }
            }
            // Reached when no branch matched or the chosen action returned normally.
            return 0;

        }
    }

}
