/*
 * Runs as a command-line helper for installing and removing components. Main reads args[0] as a
 * product or action group and args[1] as the operation; in the product group it also reads args[2]
 * as the object type. It then hands the remaining arguments to Macroses, FileInstaller,
 * AssemblyInstaller, WizardInstaller or InstallerUtils. Most comparisons upper-case both sides, so
 * those arguments match case-insensitively. The groups are separate if statements rather than an
 * else chain, so each block whose key matches runs in turn. The shared VisualStudioVersion flags
 * are set just before the macro install and uninstall calls.
 */
namespace ObroVik.OL {
	using System;
	using System.Reflection;
	using System.IO;
	using System.Resources;
	using System.Windows.Forms;
	
	internal class EntryPoint {
		private static void VSTOPRE_Install() {
		}
		private static void VSTOPRE_Uninstall() {
			MessageBox.Show("VSTOPRE_Uninstall");
		}
		
		/// <summary>
		/// Starts at vUnknown and is only ever combined with |=, so each setter below adds the
		/// v2003 bit to whatever is already set instead of replacing it.
		/// </summary>
		public static VisualStudioVersion VisualStudioVersion = VisualStudioVersion.vUnknown;

		/// <summary>
		/// Finds the install root from the folder that holds this assembly. The path is cut just
		/// before the first "\BIN" found after upper-casing, so C:\Prog\Tool\bin\Debug becomes
		/// C:\Prog\Tool. A folder whose name only starts with BIN, such as \Binaries, is cut at as
		/// well.
		/// </summary>
		public static string GetTargetDir() {
			
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			int ind = dir.ToUpper().IndexOf("\\BIN");
			if (ind > 0) dir = dir.Substring(0, ind);
			// Quotes and trailing backslashes are stripped before one backslash is appended, which
			// gives exactly one trailing separator, so callers can append a file name directly,
			// e.g. C:\Prog\Tool\.
			dir = dir.TrimStart('"').TrimEnd('"').TrimEnd('\\') + "\\";

			return dir;
		}

		/// <summary>
		/// The Install and InstallVSTO branches call this before Macroses runs, so the shared flags
		/// include v2003 at that point.
		/// </summary>
		public static void SetInstallVisualStudioVersion(string[] args) {
			
			VisualStudioVersion |= VisualStudioVersion.v2003;
		}
		public static void SetUnInstallVisualStudioVersion() {
			
			VisualStudioVersion |= VisualStudioVersion.v2003;
		}

		/// <summary>
		/// Puts the main thread in a single-threaded COM apartment, which Windows Forms expects for
		/// the message boxes shown here.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			// Set to true only right before throwing for failures meant for the user. The catch
			// block reads it to choose between a message box with exit code 1 and the general
			// error handler.
			bool showErrorMessages = false;
			try {
				// No arguments means nothing to do, and that is reported as success.
				if (args.Length == 0) return (0);

                    // Each macro action reads its optional "message" flag from a different
                    // position: Install and InstallVSTO check args[4], InstallExpress checks
                    // args[6], uninstall and uninstallVSTO check args[2], and uninstallExpress
                    // checks args[7]. A matching flag shows a confirmation after the call returns.
                    if (args[0].ToUpper() == Consts.typeObjectMacros.ToUpper()) {
                        if (args[1].ToUpper() == "Install".ToUpper()) {
							string targetDir = GetTargetDir();
							SetInstallVisualStudioVersion(args);
							Macroses.Install(targetDir);
							// For example, five arguments with args[1] "install" and args[4]
							// "Message" show "INSTALL has been executed successfully."
							if (args.Length > 4 && args[4].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                        if (args[1].ToUpper() == "InstallVSTO".ToUpper()) {
							string targetDir = GetTargetDir();
							SetInstallVisualStudioVersion(args);
							Macroses.InstallVSTO(targetDir);
							if (args.Length > 4 && args[4].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                        if (args[1].ToUpper() == "InstallExpress".ToUpper()) {
							string targetDir = GetTargetDir();
							// Each add-in flag is true only for the exact text "1"; any other
							// value, including "true", gives false.
							bool			addinOl = args[2] == "1";
							bool			addinXl = args[3] == "1";
							bool			addinAx = args[4] == "1";
							bool			addinVp = args[5] == "1";
							Macroses.InstallExpress(targetDir, addinOl, addinXl, addinAx, addinVp);
							if (args.Length > 6 && args[6].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                        if (args[1].ToUpper() == "uninstall".ToUpper()) {
							string targetDir = GetTargetDir();
							SetUnInstallVisualStudioVersion();
							Macroses.Uninstall(targetDir);
							if (args.Length > 2 && args[2].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                        if (args[1].ToUpper() == "uninstallVSTO".ToUpper()) {
							string targetDir = GetTargetDir();
							SetUnInstallVisualStudioVersion();
							Macroses.UninstallVSTO(targetDir);
							if (args.Length > 2 && args[2].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                        if (args[1].ToUpper() == "uninstallExpress".ToUpper()) {
							string targetDir = GetTargetDir();
							// This path does not read add-in flags from the arguments; all four
							// are passed as true.
							bool			addinOl = true;
							bool			addinXl = true;
							bool			addinAx = true;
							bool			addinVp = true;
							Macroses.UninstallExpress(targetDir, addinOl, addinXl, addinAx, addinVp);
							if (args.Length > 7 && args[7].ToUpper() == "message".ToUpper()) MessageBox.Show(args[1].ToUpper() + " has been executed successfully.");
                        }
                    }

					// Update group: with only one argument the OL update runs; otherwise args[1],
					// upper-cased, picks OL or XL.
					if (args[0].ToUpper() == Consts.typeObjectUpdate.ToUpper()) {
						bool result = false;
						string message = string.Empty;
						if (args.Length == 1) {
							result = Macroses.UpdateOL();
							message = Consts.ADXXNETOLVersionFull + System.Environment.NewLine + "has updated.";
						}
						if (args.Length >= 2) {
							if (args[1].ToUpper() == "OL") {
								result = Macroses.UpdateOL();
								message = Consts.ADXXNETOLVersionFull + System.Environment.NewLine + "has updated.";
							}
							if (args[1].ToUpper() == "XL") {
								result = Macroses.UpdateXL();
								message = Consts.ADXXNETXLVersionFull + System.Environment.NewLine + "has updated.";
							}
						}
						// result stays false when args[1] is neither OL nor XL, so an unknown
						// target is reported as "has not updated correctly."
						if (result)
							MessageBox.Show(message, Consts.ADXXProductName);
						else MessageBox.Show(Consts.ADXXProductName + " has not updated correctly.", Consts.ADXXProductName);

					}

                    if (args[0].ToUpper() == Consts.productVSTO.ToUpper()) {
                        if (args[1].ToUpper() == Consts.operationInstall.ToUpper()) VSTOPRE_Install();
                        if (args[1].ToUpper() == Consts.operationUnInstall.ToUpper()) VSTOPRE_Uninstall();
                    }
				
					// For these three product keys, args[1] selects install or uninstall, args[2]
					// the object type, and args[3] onward that type's parameters. The product and
					// operation locals copy args[0] and args[1] in each branch, while the product
					// checks inside still read args[0].
					if (args[0].ToUpper() == Consts.productANY.ToUpper() || args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper() || args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) {
						if (args[1].ToUpper() == Consts.operationInstall.ToUpper()) {
							
							// Old activation data is deleted before the compatibility check. A
							// failed check is flagged for display, so the user sees errorMessage
							// and Main returns 1.
							if (args[2].ToUpper() == Consts.typeObjectCheckADXMSOVersion.ToUpper()) {
								
								InstallerUtils.DeleteActivationOldVersion();
								string product = args[0];
								string operation = args[1];
								string assemblyFolder = args[3];
								string targetPath = args[4];
								string errorMessage = "";
								
								if (!InstallerUtils.CheckObroVikMSOCompatibleVersion(assemblyFolder, out errorMessage, targetPath)) {
									showErrorMessages = true;
									throw new System.Exception(errorMessage);
								}
							}
							if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper()) {

								string product = args[0];
								string operation = args[1];
								string file = args[3];
								
								FileInstaller.DeleteFile(file);
							}
							if (args[2].ToUpper() == Consts.typeObjectExtractFile.ToUpper()) {

								string product = args[0];
								string operation = args[1];
								string index = args[3];
								string file = args[4];
								
								FileInstaller.ExtractFile(product, index, file);
							}
							if (args[2].ToUpper() == Consts.typeObjectExtractResourceFile.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string fileName = args[3];
								string targetFullFileFile = args[4];
								
								FileInstaller.ExtractFileFromResourceAndSaveIt(fileName, targetFullFileFile);
							}
							// args[5] is the path of the program that
							// FileInstaller.ExtractCryptFile starts, with the extracted resource
							// as its source and args[4] as its destination.
							if (args[2].ToUpper() == Consts.typeObjectExtractCryptFile.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string index = args[3];
								string file = args[4];
								string encryptFile = args[5];
								
								FileInstaller.ExtractCryptFile(product, index, file, encryptFile);
							}
							// args[3] is the program path, and args[5] is a ";"-separated list of
							// file names relative to args[4], each rewritten in place.
							if (args[2].ToUpper() == Consts.typeObjectUncryptFiles.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetFile = args[3];
								string dir = args[4];
								string filesList = args[5];
								
								FileInstaller.UncryptFiles(targetFile, dir, filesList);
							}
							if (args[2].ToUpper() == Consts.typeObjectUncryptDirectory.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetFile = args[3];
								string dir = args[4];
								
								// A single file anywhere under dir whose text contains "ObroVik"
								// skips the whole tree.
								if (!FileInstaller.FindUncryptOBDELIXSourceFile(dir)) FileInstaller.UncryptDirectory(targetFile, dir);
							}
							if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string idevstudio = args[3];
								string dir = args[4];
								string libFolder = args[5];
								
								// These edition names are compared case-sensitively, unlike the
								// other arguments. For them the command is added to the add-in
								// module first, with an empty second argument, and then the
								// wizards are created. Other editions only get the wizards.
								if (idevstudio == "VB2005EXPRESS" || idevstudio == "VCS2005EXPRESS" || idevstudio == "VB2008EXPRESS" || idevstudio == "VCS2008EXPRESS") {
									if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) InstallerUtils.AddOBDELIXOlFormsManagerCommandToAddinModule(idevstudio, String.Empty);
									if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) InstallerUtils.AddOBDELIXXlFormsManagerCommandToAddinModule(idevstudio, String.Empty);
								}
								
								if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())	WizardInstaller.CreateOLWizards(idevstudio, dir, libFolder);
								if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) WizardInstaller.CreateXLWizards(idevstudio, dir, libFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectVSTOWizards.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string templatesFull = args[3];
								
								WizardInstaller.CreateVSTOWizards(templatesFull);
							}
							if (args[2].ToUpper() == Consts.typeObjectRegisterComponent.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string filefull = args[3];
								string regFolder = args[4];
								string register = args[5];
								string errorMessage = "";
								
								// Unlike the Register type below, the options here are fixed. A
								// failure is shown to the user and makes Main return 1.
								if (!AssemblyInstaller.RegisterComponent(filefull, regFolder,true,true,true,false,true,true,true,out errorMessage)) {
									showErrorMessages = true;
									throw new System.Exception(errorMessage);
								}
							}
							if (args[2].ToUpper() == Consts.typeObjectRegisterAssembly.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string file = args[3];
								string isMSCOREE = args[4];
								
								AssemblyInstaller.RegisterAssembly(file, isMSCOREE);
							}
							if (args[2].ToUpper() == Consts.typeObjectRegister.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string filefull = args[3];
								string regFolder = args[4];
								string register = args[5];
								
								
								// Flags are matched as upper-cased substrings that each end in
								// ";". For example, "gac;com;" turns on only GAC and COM. Because
								// this is a plain substring test, "ADXINSTALLDIR;" also contains
								// "DIR;" but not "OBDELIX;", so the two programmability flags stay
								// independent.
								bool gac = register.ToUpper().IndexOf("GAC;") >= 0;
								bool com = register.ToUpper().IndexOf("COM;") >= 0;
								bool mscoree = register.ToUpper().IndexOf("MSCOREE;") >= 0;
								bool typelib = register.ToUpper().IndexOf("TYPELIB;") >= 0;
								bool codebase = register.ToUpper().IndexOf("CODEBASE;") >= 0;
								bool programmability = register.ToUpper().IndexOf("OBDELIX;") >= 0;
								bool programmabilityadxdir = register.ToUpper().IndexOf("ADXINSTALLDIR;") >= 0;
								
								string errorMessage = "";
								AssemblyInstaller.RegisterComponent(filefull, regFolder, gac, com, mscoree, typelib, codebase, programmability, programmabilityadxdir, out errorMessage);
							}
							if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string dir = args[3];
								string libFolder = args[4];
								
								// Here args[3] and args[4] go to the add-command call, whereas the
								// wizard branch passes the edition name and an empty string.
								if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) InstallerUtils.AddOBDELIXOlFormsManagerCommandToAddinModule(dir, libFolder);
								if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) InstallerUtils.AddOBDELIXXlFormsManagerCommandToAddinModule(dir, libFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetDir = args[3];
								string insertFolder = args[4];
								string assemblyFolder = args[5];
								
								// assemblyFolder is passed before insertFolder, the reverse of
								// their positions in the arguments; the AssemblyFolder branch
								// below keeps the argument order.
								InstallerUtils.RegisrtyPackage(targetDir, assemblyFolder, insertFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetDir = args[3];
								string insertFolder = args[4];
								string assemblyFolder = args[5];
								
								InstallerUtils.RegisrtyAssemblyFolder(targetDir, insertFolder, assemblyFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectOBDELIXUtils.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string assemblyFolder = args[3];
								
								UtilsParams up = new UtilsParams();
								InstallerUtils.RegisterADXOLUtils(assemblyFolder, up);
							}
						}
						// Uninstall has its own set of object types, including DeleteDir and
						// Activation, which install does not handle.
						if (args[1].ToUpper() == Consts.operationUnInstall.ToUpper()) {
						
							if (args[2].ToUpper() == Consts.typeObjectDeleteFile.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string file = args[3];
								
								FileInstaller.DeleteFile(file);
							}
							if (args[2].ToUpper() == Consts.typeObjectDeleteDir.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string dir = args[3];
								
								FileInstaller.DeleteDirWithFiles(dir);
							}
							
							if (args[2].ToUpper() == Consts.typeObjectWizards.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string idevstudio = args[3];
								
								// Wizards are deleted before the edition command is removed, the
								// reverse of the install order.
								if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) WizardInstaller.DeleteOLWizards(idevstudio);
								if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) WizardInstaller.DeleteXLWizards(idevstudio);
								
								if (idevstudio == "VB2005EXPRESS" || idevstudio == "VCS2005EXPRESS" || idevstudio == "VB2008EXPRESS" || idevstudio == "VCS2008EXPRESS") {
									if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) InstallerUtils.DeleteOBDELIXOlFormsManagerCommand(idevstudio);
									if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) InstallerUtils.DeleteOBDELIXXlFormsManagerCommand(idevstudio);
								}
							}
							if (args[2].ToUpper() == Consts.typeObjectVSTOWizards.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string templatesFull = args[3];
								
								WizardInstaller.DeleteVSTOWizards(templatesFull);
							}
							if (args[2].ToUpper() == Consts.typeObjectUnRegisterComponent.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string filefull = args[3];
								string regFolder = args[4];
								
								AssemblyInstaller.UnRegisterComponent(filefull, regFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectUnRegisterAssembly.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string file = args[3];
								string isMSCOREE = args[4];
								
								AssemblyInstaller.UnRegisterAssembly(file, isMSCOREE);
							}
							if (args[2].ToUpper() == Consts.typeObjectADXMSOCommand.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string libFolder = args[3];
								
								// The single parameter args[3] goes to the delete call, whereas
								// the wizard branch passes the edition name.
								if (args[0].ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) InstallerUtils.DeleteOBDELIXOlFormsManagerCommand(libFolder);
								if (args[0].ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) InstallerUtils.DeleteOBDELIXXlFormsManagerCommand(libFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectRegisterPackage.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetDir = args[3];
								string insertFolder = args[4];
								string assemblyFolder = args[5];
								
								InstallerUtils.UnRegisrtyPackage(targetDir, assemblyFolder, insertFolder);
							}
							if (args[2].ToUpper() == Consts.typeObjectAssemblyFolder.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string targetDir = args[3];
								string insertFolder = args[4];
								string assemblyFolder = args[5];
								
								InstallerUtils.UnRegisrtyAssemblyFolder(targetDir, insertFolder, assemblyFolder);
							}
							// Activation needs no parameters beyond the object type.
							if (args[2].ToUpper() == Consts.typeObjectActivation.ToUpper()) InstallerUtils.DeleteActivation();

							if (args[2].ToUpper() == Consts.typeObjectOBDELIXUtils.ToUpper()) {
								
								string product = args[0];
								string operation = args[1];
								string assemblyFolder = args[3];
								
								UtilsParams up = new UtilsParams();
								InstallerUtils.UnregisterADXOLUtils(up);
							}
						}
					}
				}
				catch(Exception ex) {
				// Only failures flagged above are shown in a message box and give exit code 1. Any
				// other exception is passed to OBDELIXExceptionManager.DoError, after which Main
				// returns 0.
				if (showErrorMessages) {
					MessageBox.Show(ex.Message, Consts.productFullName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return 1;
					}	
				OBDELIXExceptionManager.DoError(ex, null, "ADXOLInstaller");
				}
			return (0);
		}
	}
}
