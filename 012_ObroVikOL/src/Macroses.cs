/*
 * Sets up, updates and removes a family of add-in assemblies by issuing ordered string-array
 * commands to EntryPoint.Main, plus a few direct folder and process steps through FileInstaller.
 * Every command array starts with a scope code ("ANY" or a per-host code such as "ADXOLFM"), then
 * "Install" or "UnInstall", then an action name and its arguments. The four Update methods read an
 * install folder from a per-host registry key and redo the extract, unregister, delete, decrypt
 * and register cycle for one 2003 assembly in that folder. Install and InstallExpress lay down the
 * 2003 or 2005 set under TARGETDIR's Bin folder, and Uninstall and UninstallExpress issue the
 * matching removal commands. Most paths are built by plain string concatenation, so TARGETDIR must
 * end with a backslash.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.OL
{
	/// <summary>
	/// Summary description for Macroses.
	/// </summary>
	/// 
	internal class Macroses
	{
		#region Update

		/// <summary>
		/// Returns the InstallDir value stored under the plugin key named by
		/// Consts.ADXXOLProductName, but only when that key also has a Commands subkey. It returns
		/// String.Empty when either key is absent or the value is missing. When GetValue throws, it
		/// shows a message box and also returns String.Empty, so a caller cannot tell that case
		/// from a missing key by the result alone.
		/// </summary>
		public static string GetTARGETDIRFromRegistry()
		{
			string s = String.Empty;

			RegistryKey one = null;
			try
			{
				// OpenSubKey returns null for a missing key, so if any level of this chain is
				// absent the next call in the chain throws a NullReferenceException. The catch
				// turns that into null, so a null here means that some level is missing.
				one = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName).OpenSubKey(Consts.CommandsKey);
			}
			catch
			{
				one = null;
			}
			// Only the existence of the Commands subkey is used: it is closed at once and none of
			// its values are read.
			bool ret = !(one == null);
			if (one != null)
				( one ).Close();

			if(ret)
			{
				RegistryKey two = null;
				try
				{
					// The same chain without the last level opens the product key itself, which is
					// where InstallDir is read from.
					two = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName);
				}
				catch
				{
					two = null;
				}
				if(two != null)
				{
					try
					{
						// GetValue returns null for an absent value, and Convert.ToString turns
						// null into String.Empty, so a missing InstallDir yields an empty result
						// without reaching the catch.
						s = Convert.ToString(two.GetValue(Consts.InstallDirValue));
					}
					catch
					{
						s = String.Empty;
						// The failure is reported to the user here and not to the caller, which
						// only sees the empty string.
						MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
						return String.Empty;
					}
				}
			}

			return s;
		}

		/// <summary>
		/// Rebuilds ObroVik.OL.2003.dll in the folder named by InstallDir when the
		/// ADXXOLProductName key and its Commands subkey both exist. Returns true once all seven
		/// EntryPoint.Main commands have been issued. Returns false when the keys are missing, when
		/// InstallDir is empty, or when reading it throws. The result does not depend on what those
		/// commands achieve, unless one of them throws.
		/// </summary>
		public static bool UpdateOL()
		{
			// Object Library
			RegistryKey prodKey = null;
			try
			{
				// A missing level anywhere in this chain throws and is caught, which leaves
				// prodKey null.
				prodKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName).OpenSubKey(Consts.CommandsKey);
			}
			catch
			{
				prodKey = null;
			}
			// The Commands subkey only acts as a presence check that gates the whole update.
			bool prodKeyExist = !(prodKey == null);
			if (prodKey != null)
				( prodKey ).Close();

			if(prodKeyExist)
			{
				RegistryKey installKey = null;
				try
				{
					// This opens the parent of the key checked above, which holds the InstallDir
					// value.
					installKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName);
				}
				catch
				{
					installKey = null;
				}
				string TARGETDIR = String.Empty;
				if(installKey != null)
				{
					try
					{
						// An absent value becomes String.Empty here and is caught by the emptiness
						// test below, not by the catch.
						TARGETDIR = Convert.ToString(installKey.GetValue(Consts.InstallDirValue));
					}
					catch
					{
						TARGETDIR = String.Empty;
						MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
						// Unlike GetTARGETDIRFromRegistry, a read failure here ends the update
						// with false after the message is shown.
						return false;
					}
				}
				// Paths are built by plain concatenation with no Bin subfolder, so InstallDir must
				// end with a backslash. "C:\Prog\" gives "C:\Prog\ObroVik.OL.2003.dll".
				if(TARGETDIR != String.Empty)
				{
					string fileName = String.Empty;
					string vers = String.Empty;
					
					// vers feeds both the component version argument and the crypt resource name:
					// "crypt" + "2003" + "OL" gives "crypt2003OL", the same name Install passes
					// for this assembly.
					fileName = "ObroVik.OL.2003.dll";
					// The order below matters. Encrypt.exe is extracted first because the decrypt
					// step passes its path. The old dll is unregistered before it is deleted and
					// re-extracted, and the new dll is registered before ADXMSOCommand runs for
					// the folder. Encrypt.exe is deleted last, after the only step that names it.
					vers = "2003";

					// Extract
					EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe"});
					// UnRegister
					EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", vers, TARGETDIR + fileName});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName});
					// Decrypt
					EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt" + vers + "OL" , TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
					// Register
					EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", vers, TARGETDIR + fileName, TARGETDIR });
					// ADXMSOCommand
					EntryPoint.Main(new string[5] { "ADXOLFM", "Install", "ADXMSOCommand", vers, TARGETDIR});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe"});

					// This point is reached once every command has been issued; none of their
					// outcomes are checked.
					return true;
				}
			}
			// Reached when the Commands subkey is missing or when InstallDir is empty.
			return false;
		}
		

		/// Excel
		public static bool UpdateXL()
		{
			// Excel
			RegistryKey prodKey = null;
			try
			{
				// A null prodKey after the catch means at least one level of this chain is
				// missing.
				prodKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXXLProductName).OpenSubKey(Consts.CommandsKey);
			}
			catch
			{
				prodKey = null;
			}
			// Only the presence of the Commands subkey matters; the key is closed without being
			// read.
			bool prodKeyExist = !(prodKey == null);
			if (prodKey != null)
				(prodKey).Close();

			if(prodKeyExist)
			{
				RegistryKey installKey = null;
				try
				{
					// The InstallDir value lives on the product key, one level above Commands.
					installKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXXLProductName);
				}
				catch
				{
					installKey = null;
				}
				string TARGETDIR = String.Empty;
				if(installKey != null)
				{
					try
					{
						// A missing value becomes String.Empty and skips the update, without
						// showing the message box below.
						TARGETDIR = Convert.ToString(installKey.GetValue(Consts.InstallDirValue));
					}
					catch
					{
						TARGETDIR = String.Empty;
						MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
						// A failed read ends the update with false, so none of the commands below
						// are issued.
						return false;
					}
				}
				// An empty InstallDir, whether the value is missing or stored empty, skips every
				// step and falls through to false.
				if(TARGETDIR != String.Empty)
				{
					string fileName = String.Empty;
					string vers = String.Empty;
					
					// The dll name and the "XL" suffix of the crypt name must refer to the same
					// assembly, because the decrypt step writes to this file name.
					fileName = "ObroVik.XL.2003.dll";
					vers = "2003";

					// Extract
					EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe"});
					// UnRegister
					EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", vers, TARGETDIR + fileName});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName});
					// Decrypt
					EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt" + vers + "XL" , TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
					// Register
					EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", vers, TARGETDIR + fileName, TARGETDIR });
					// ADXMSOCommand
					EntryPoint.Main(new string[5] { "ADXXLFM", "Install", "ADXMSOCommand", vers, TARGETDIR});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe"});

					// Returns true no matter what the seven commands did, unless one of them
					// throws.
					return true;
				}
			}
			// Reached when the Commands subkey is absent or InstallDir is empty.
			return false;
		}


		/// Word
		public static bool UpdateWD()
		{
			// Word
			RegistryKey prodKey = null;
			try
			{
				// Any missing level throws inside the chain, and the catch maps that to null.
				prodKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXWDProductName).OpenSubKey(Consts.CommandsKey);
			}
			catch
			{
				prodKey = null;
			}
			// The Commands subkey gates the update; its contents are not used.
			bool prodKeyExist = !(prodKey == null);
			if (prodKey != null)
				(prodKey).Close();

			if(prodKeyExist)
			{
				RegistryKey installKey = null;
				try
				{
					installKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXWDProductName);
				}
				catch
				{
					installKey = null;
				}
				string TARGETDIR = String.Empty;
				if(installKey != null)
				{
					try
					{
						// Convert.ToString of an absent value gives String.Empty, so the empty
						// test below also covers the missing-value case.
						TARGETDIR = Convert.ToString(installKey.GetValue(Consts.InstallDirValue));
					}
					catch
					{
						TARGETDIR = String.Empty;
						MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
						return false;
					}
				}
				// TARGETDIR is used as a prefix with no separator added, as in the other Update
				// methods.
				if(TARGETDIR != String.Empty)
				{
					string fileName = String.Empty;
					string vers = String.Empty;
					
					// ObroVik.WD.2003.dll is unregistered, deleted, re-extracted and registered
					// again at TARGETDIR + fileName, so all four steps act on the same file.
					fileName = "ObroVik.WD.2003.dll";
					vers = "2003";

					// Extract
					EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe"});
					// UnRegister
					EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", vers, TARGETDIR + fileName});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName});
					// Decrypt
					EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt" + vers + "WD" , TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
					// Register
					EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", vers, TARGETDIR + fileName, TARGETDIR });
					// ADXMSOCommand
					EntryPoint.Main(new string[5] { "ADXWDFM", "Install", "ADXMSOCommand", vers, TARGETDIR});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe"});
					// This true only reports that the commands were issued.
					return true;
				}
			}
			// Returned when the product has no Commands subkey or no usable InstallDir.
			return false;
		}


		/// PowerPoint
		public static bool UpdatePP()
		{
			// PowerPoint
			RegistryKey prodKey = null;
			try
			{
				// The catch turns a missing level, which shows up as a NullReferenceException in
				// the chain, into a null prodKey.
				prodKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXPPProductName).OpenSubKey(Consts.CommandsKey);
			}
			catch
			{
				prodKey = null;
			}
			// Existence of the Commands subkey is the only condition checked on it.
			bool prodKeyExist = !(prodKey == null);
			if (prodKey != null)
				(prodKey).Close();

			if(prodKeyExist)
			{
				RegistryKey installKey = null;
				try
				{
					installKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXPPProductName);
				}
				catch
				{
					installKey = null;
				}
				string TARGETDIR = String.Empty;
				if(installKey != null)
				{
					try
					{
						// A missing InstallDir yields String.Empty here and not an exception.
						TARGETDIR = Convert.ToString(installKey.GetValue(Consts.InstallDirValue));
					}
					catch
					{
						TARGETDIR = String.Empty;
						MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
						// After the message box the method returns false, and nothing below it
						// runs.
						return false;
					}
				}
				// For example, InstallDir "C:\Prog\" gives "C:\Prog\ObroVik.PP.2003.dll" and
				// "C:\Prog\Encrypt.exe" below.
				if(TARGETDIR != String.Empty)
				{
					string fileName = String.Empty;
					string vers = String.Empty;
					
					fileName = "ObroVik.PP.2003.dll";
					vers = "2003";

					// Extract
					EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe"});
					// UnRegister
					EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", vers, TARGETDIR + fileName});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName});
					// Decrypt
					EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt" + vers + "PP" , TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
					// Register
					EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", vers, TARGETDIR + fileName, TARGETDIR });
					// ADXMSOCommand
					EntryPoint.Main(new string[5] { "ADXPPFM", "Install", "ADXMSOCommand", vers, TARGETDIR});
					// Delete
					EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe"});
					// Returned without checking the outcome of any command.
					return true;
				}
			}
			// Reached when the keys are missing or InstallDir is empty.
			return false;
		}
		#endregion

		#region Install
		/// <summary>
		/// Tests for one fixed nested folder under TARGETDIR's Sources folder. Path.Combine adds a
		/// separator when TARGETDIR lacks one, so "C:\Prog" and "C:\Prog\" both lead to
		/// "C:\Prog\Sources\...". Both Install methods use it to decide whether to extract and run
		/// ExSources.exe.
		/// </summary>
		private static bool ExistsSourcesDir(string TARGETDIR)
		{
			// Here, unlike the concatenated paths elsewhere, a missing trailing backslash on
			// TARGETDIR is tolerated.
			string sourcesDir = Path.Combine(TARGETDIR, "Sources\\OBDELIX Extensions .NET for Microsoft Word\\OBDELIXWordTaskPanesManager\\Common");
			return Directory.Exists(sourcesDir);
		}

		/// <summary>
		/// Lays down the 2003 set under TARGETDIR + "Bin\\". It extracts the helper programs,
		/// decrypts the four ObroVik assemblies and ADXOLUtils.dll, registers them and the wizard
		/// assembly, and adds wizard and ADXMSOCommand entries for each scope code. It runs
		/// ExSources.exe when the sources folder is absent, then deletes the helpers and the .crypt
		/// files. TARGETDIR must end with a backslash: "C:\Prog\" gives "C:\Prog\Bin\Encrypt.exe",
		/// while "C:\Prog" would give "C:\ProgBin\Encrypt.exe".
		/// </summary>
		public static void Install(string TARGETDIR)
		{
			// Extract Files
			EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Bin\\Encrypt.exe"});
			// ExSources.exe is extracted only when the sources folder is missing, and the same
			// test later decides whether to run it.
			if (!ExistsSourcesDir(TARGETDIR))
			{
				EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "exsources", TARGETDIR + "Bin\\ExSources.exe"});
			}
			// Decrypt OL
			EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt2003OL", TARGETDIR + "Bin\\ObroVik.OL.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });
			// Decrypt XL
			EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt2003XL", TARGETDIR + "Bin\\ObroVik.XL.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });
			// Decrypt WD
			EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt2003WD", TARGETDIR + "Bin\\ObroVik.WD.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });
			// Decrypt PP
			EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt2003PP", TARGETDIR + "Bin\\ObroVik.PP.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });
			// Decrypt ADXOLUTILS
			EntryPoint.Main(new string[6] { "ANY", "Install", "ExtractCryptFile", "crypt", TARGETDIR + "Bin\\ADXOLUtils.dll", TARGETDIR + "Bin\\Encrypt.exe" });
			
			// Register ADXOLUTILS
			EntryPoint.Main(new string[4] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll"});

			// Register OL
			EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.OL.2003.dll", TARGETDIR + "Bin\\"});
			// Register XL
			EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.XL.2003.dll", TARGETDIR + "Bin\\"});
			// Register WD
			EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.WD.2003.dll", TARGETDIR + "Bin\\"});
			// Register PP
			EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.PP.2003.dll", TARGETDIR + "Bin\\"});

			// Register Wizard
			EntryPoint.Main(new string[6] { "ANY", "Install", "Register", "2003", TARGETDIR + "Bin\\VelbeNia.2003.dll", "COM;CODEBASE"});
			// Install wizard
			EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
			// The same VelbeNiaUI.dll path and wizard name are issued once for each of the four
			// scope codes.
			EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
			EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
			EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
			
			// Only the ADXOLFM scope also gets a CHR2003 wizard entry, and Uninstall removes it
			// with the same pair.
			EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "CHR2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
			
			// Sources
			if (!ExistsSourcesDir(TARGETDIR))
			{
				// This runs before Encrypt.exe is deleted below, because Encrypt.exe's path is
				// passed to ExSources.exe as its second argument.
				string fileName = TARGETDIR + "Bin\\ExSources.exe"; 
				// TrimEnd strips every trailing backslash and quote, so "C:\Prog\" becomes
				// "C:\Prog" and the arguments read "C:\Prog" "C:\Prog\Bin\Encrypt.exe". Under the
				// usual Windows argument parsing, a backslash just before a closing quote would
				// escape that quote.
				string ProcessParameters = "\"" + TARGETDIR.TrimEnd(new char[2] { '\\', '"' } ) + "\" \"" + TARGETDIR + "Bin\\Encrypt.exe\"";
				FileInstaller.Execute(fileName, ProcessParameters);
			}
			// Delete Encrypt
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });
			// Delete ExSources
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe" });

			// ADXMSOCommand
			EntryPoint.Main(new string[5] { "ADXOLFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\"});
			// ADXMSOCommand gets the Bin folder with its trailing backslash, once for each scope
			// code.
			EntryPoint.Main(new string[5] { "ADXXLFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\"});
			EntryPoint.Main(new string[5] { "ADXWDFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\"});
			EntryPoint.Main(new string[5] { "ADXPPFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\"});

			// Register Pipeline
			EntryPoint.Main(new string[6] { "ANY", "Install", "Register", "2003", TARGETDIR + "Bin\\dpplg71.dll", "GAC;"});
			
			// .NET Assembly
			EntryPoint.Main(new string[6] { "ANY", "Install", "AssemblyFolder", "2003", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin"});

			// Crypt
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.crypt" });
			// The four .crypt files are deleted only after all decrypt and register steps above
			// have been issued.
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2003.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2003.crypt" });
		}

		/// <summary>
		/// Follows Install's order for the 2005 set: the *.2005.dll assemblies, VelbeNia.2005.dll
		/// and dpplg80.dll. Wizard entries and package registration are issued only for the flags
		/// that are true. Each flag adds the same four scope codes, GUID and wizard name
		/// ADXOL2005.NewFolderFormWizard, and only the edition string differs. With all flags
		/// false, only the shared steps run.
		/// </summary>
		public static void InstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008)
		{
            // Extract Files
            EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Bin\\Encrypt.exe" });
            // ExSources.exe is extracted only when the sources folder is missing, and the same
            // test gates running it further down.
            if (!ExistsSourcesDir(TARGETDIR))
            {
                EntryPoint.Main(new string[5] { "ANY", "Install", "ExtractFile", "exsources", TARGETDIR + "Bin\\ExSources.exe" });
            }
            // Decrypt OL
            EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt2005OL", TARGETDIR + "Bin\\ObroVik.OL.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            // Decrypt XL
            EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt2005XL", TARGETDIR + "Bin\\ObroVik.XL.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            // Decrypt WD
            EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt2005WD", TARGETDIR + "Bin\\ObroVik.WD.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            // Decrypt PP
            EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt2005PP", TARGETDIR + "Bin\\ObroVik.PP.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            // Decrypt ADXOLUTILS
            EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt", TARGETDIR + "Bin\\ADXOLUtils.dll", TARGETDIR + "Bin\\Encrypt.exe" });

            // Register ADXOLUTILS
            EntryPoint.Main(new string[4] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll" });

            // Register OL
            EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.OL.2005.dll", TARGETDIR + "Bin\\" });
            // Register XL
            EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.XL.2005.dll", TARGETDIR + "Bin\\" });
            // Register WD
            EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.WD.2005.dll", TARGETDIR + "Bin\\" });
            // Register PP
            EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.PP.2005.dll", TARGETDIR + "Bin\\" });

            // Register Wizard
            EntryPoint.Main(new string[6] { "ANY", "Install", "Register", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll", "COM;CODEBASE;"});
			// Unlike Install, these wizard entries pass a GUID string in the slot where Install
			// passes the VelbeNiaUI.dll path.
			if (VB2005)
			{
				// Install Wizard VB2005EXPRESS
				EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
			}
			// The same four scope codes are repeated under each edition flag.
			if (VCS2005)
			{
				// Install Wizard VCS2005EXPRESS
				EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
			}
			// The 2008 editions reuse the 2005 wizard name and GUID; only the edition string
			// changes.
			if (VB2008)
			{
				// Install Wizard VB2008EXPRESS
				EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
			}
			// Flags are independent, so any combination of the four editions can be installed in
			// one call.
			if (VCS2008)
			{
				// Install Wizard VCS2008EXPRESS
				EntryPoint.Main(new string[6] { "ADXOLFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXXLFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXWDFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
				EntryPoint.Main(new string[6] { "ADXPPFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
			}
			
			// Register Pipeline
            EntryPoint.Main(new string[6] { "ANY", "Install", "Register", "2005", TARGETDIR + "Bin\\dpplg80.dll", "GAC;"});

			// Sources
            if (!ExistsSourcesDir(TARGETDIR))
            {
                // ExSources.exe must run before the Encrypt.exe delete below, since it receives
                // that file's path.
                string fileName = TARGETDIR + "Bin\\ExSources.exe";
                // Same trimming as in Install: "D:\Tools\" becomes "D:\Tools", so the first quoted
                // argument does not end in a backslash.
                string ProcessParameters = "\"" + TARGETDIR.TrimEnd(new char[2] { '\\', '"' }) + "\" \"" + TARGETDIR + "Bin\\Encrypt.exe\"";
                FileInstaller.Execute(fileName, ProcessParameters);
            }
            // Delete Encrypt
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });
            // Delete ExSources
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe" });

			// Package registration points at Bin\1033\VelbeNiaUI.dll with the same GUID that
			// the wizard entries above use. It must stay paired with them under the same flag.
			if (VB2005)
			{
				EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			// Each edition's package entry is tied to the same flag that added its wizard entries
			// above.
			if (VCS2005)
			{
				EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			if (VB2008)
			{
				EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			if (VCS2008)
			{
				// The package path assumes the 1033 subfolder under Bin, as in Install's wizard
				// entries.
				EntryPoint.Main(new string[6] { "ANY", "Install", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
		
			// .NET Assembly
			EntryPoint.Main(new string[6] { "ANY", "Install", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin"});

			// Crypt
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
            // The .crypt files are removed last, after decryption and registration have been
            // issued.
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.crypt" });
            EntryPoint.Main(new string[4] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.crypt" });
        }

        public static void InstallVSTO(string TARGETDIR)
		{
		}
		#endregion

		#region UnInstall
		/// <summary>
		/// Issues removal commands for the 2003 set. Each ObroVik assembly is unregistered before
		/// it is deleted. Then it removes the wizard assembly, the wizard and ADXMSOCommand entries
		/// for each scope code, the pipeline, the helpers and the .crypt files, then the Sources,
		/// QDemo and Images folders, and last the ADXOLUTILS entry for Utils.dll. Every command is
		/// issued unconditionally, so items that were never created still get a delete or
		/// unregister command.
		/// </summary>
		public static void Uninstall(string TARGETDIR)
		{
			// UnRegister OL
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.OL.2003.dll" } );
			// UnRegister XL
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.XL.2003.dll" } );
			// UnRegister WD
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.WD.2003.dll" } );
			// UnRegister PP
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.PP.2003.dll" } );

			// Delete OL
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.dll"});
			// Delete XL
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.dll"});
			// Delete WD
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2003.dll"});
			// Delete PP
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2003.dll"});

			// UnRegister Wizard
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterAssembly", "2003", TARGETDIR + "Bin\\VelbeNia.2003.dll"} );
			// Delete ADXOLUTILS
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ADXOLUtils.dll"});
			// Delete Wizard
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\VelbeNia.2003.dll"});

			// UnInstall wizard
			EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "2003" });
			// Wizard removal passes no path; the scope code and edition string match the pairs
			// Install added, including ADXOLFM with CHR2003.
			EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "Wizards", "2003" });
			EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "Wizards", "2003" });
			EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "Wizards", "2003" });
			EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "CHR2003" });

			// UnInstall ADXMSOCommand
			EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "ADXMSOCommand", "2003" });
			// ADXMSOCommand removal is keyed only by scope code and version, with no folder
			// argument.
			EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "ADXMSOCommand", "2003" });
			EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "ADXMSOCommand", "2003" });
			EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "ADXMSOCommand", "2003" });

			// UnRegister Pipeline
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\dpplg71.dll"});
			// Delete Encrypt
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe"});
			// Delete ExSources
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe"});
			
			// .NET Assembly
			EntryPoint.Main(new string[6] { "ANY", "UnInstall", "AssemblyFolder", "2003", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin"});

			// Crypt
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.crypt" });
			// These names match the .crypt files Install deletes, so they are removed whether or
			// not Install got that far.
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2003.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2003.crypt" });

			// Each of the four source folders is removed with its files before DeleteDir is
			// applied to the parent Sources folder.
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Outlook");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Excel");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Word");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft PowerPoint");
			// The parent Sources folder is handled only after its four subfolders.
			FileInstaller.DeleteDir(TARGETDIR + "Sources");

			// Delete QDemo
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "QDemo" });

			// Delete Images
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "Images" });
			// Delete ADXOLUTILS
			EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll"});
		}

		/// <summary>
		/// Mirrors Uninstall for the 2005 set, with wizard and package removal gated by the same
		/// four flags InstallExpress takes. Only the editions whose flags are true get their wizard
		/// and package removal commands; all other steps run every time.
		/// </summary>
		public static void UninstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008)
		{
			// UnRegister OL
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.OL.2005.dll" } );
			// UnRegister XL
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.XL.2005.dll" } );
			// UnRegister WD
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.WD.2005.dll" } );
			// UnRegister PP
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.PP.2005.dll" } );

			// Delete OL
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.dll"});
			// Delete XL
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.dll"});
			// Delete WD
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.dll"});
			// Delete PP
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.dll"});
			// Delete ADXOLUTILS
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ADXOLUtils.dll"});

			// Wizard removal needs only the scope code and edition string, not the GUID used when
			// the entries were added.
			if (VB2005)
			{
				// UnInstall Wizard VB2005EXPRESS
				EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
			}
			// The four editions are handled in the same order as in InstallExpress.
			if (VCS2005)
			{
				// UnInstall Wizard VCS2005EXPRESS
				EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
			}
			// The 2008 editions are removed with the same scope codes as the 2005 ones.
			if (VB2008)
			{
				// UnInstall Wizard VB2008EXPRESS
				EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
			}
			// With every flag false, no wizard removal command is issued.
			if (VCS2008)
			{
				// UnInstall Wizard VCS2008EXPRESS
				EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXXLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXWDFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
				EntryPoint.Main(new string[4] { "ADXPPFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
			}
			
			// UnRegister Pipeline
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\dpplg80.dll"});
			// Delete Encrypt
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe"});
			// Delete ExSources
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe"});
			// Package removal reuses the RegisterPackage action under "UnInstall", with the same
			// path and GUID InstallExpress passed.
			if (VB2005)
			{
				EntryPoint.Main(new string[6] { "ANY", "UnInstall", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			if (VCS2005)
			{
				EntryPoint.Main(new string[6] { "ANY", "UnInstall", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			if (VB2008)
			{
				EntryPoint.Main(new string[6] { "ANY", "UnInstall", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}
			// This stays paired with the VCS2008 wizard removal above through the same flag.
			if (VCS2008)
			{
				EntryPoint.Main(new string[6] { "ANY", "UnInstall", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
			}

			// .NET Assembly
			EntryPoint.Main(new string[6] { "ANY", "UnInstall", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin"});

			// Crypt
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
			// The same four .crypt names InstallExpress deletes are deleted again here.
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.crypt" });
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.crypt" });

			// The four source subfolders are removed with their files before the Sources folder
			// itself.
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Outlook");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Excel");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Word");
			FileInstaller.DeleteDirWithFiles(TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft PowerPoint");
			// The parent Sources folder is handled only after its four subfolders, as in
			// Uninstall.
			FileInstaller.DeleteDir(TARGETDIR + "Sources");

			// Delete QDemo
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "QDemo" });

			// Delete Images
			EntryPoint.Main(new string[4] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "Images" });

			// UnRegister Wizard
			EntryPoint.Main(new string[5] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll"} );

			// Delete ADXOLUTILS
			EntryPoint.Main(new string[4] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll"});
		}
		
		public static void UninstallVSTO(string TARGETDIR)
		{
		}
		#endregion
	}
}
