/*
 * Installs, uninstalls and updates four parallel add-in assemblies, tagged OL, XL, WD and PP, by
 * issuing long, ordered command sequences. Most steps are string-array calls to EntryPoint.Main.
 * The first element is a product tag ("ANY" or a per-product tag such as "ADXOLFM"), the second is
 * the direction ("Install" or "UnInstall"), the third is the action, and the rest are its
 * arguments. Newer editions use direct WizardInstaller, AssemblyInstaller and InstallerUtils calls
 * instead. Which editions get wizards and packages depends on bit tests of the shared
 * EntryPoint.VisualStudioVersion value, or on Express flags passed in. Paths are plain
 * concatenations onto TARGETDIR, so callers pass a directory that ends with a backslash.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.OL {
	/// <summary>
	/// Stateless helper class with no fields. Everything it reads comes from arguments, Consts, the
	/// registry and EntryPoint.VisualStudioVersion. That shared value must be set before Install,
	/// Uninstall or InstallVSTO runs, because every edition branch in them tests it. The Update
	/// methods find TARGETDIR themselves in HKLM and swap one assembly in place. Install,
	/// InstallExpress and InstallVSTO each pair with an Uninstall method that undoes their steps in
	/// a similar order.
	/// </summary>
	class Macroses    
	{
		# region Common

		/// <summary>
		/// Returns the InstallDir value stored under the OL product key in HKLM. Returns an empty
		/// string when the product's Commands subkey is absent, when the product key cannot be
		/// opened, or when reading the value fails. The Commands subkey serves only as a presence
		/// test; the value is read from its parent key. A read failure also shows a modal message
		/// box, so this call can wait on the user before it returns.
		/// </summary>
		static public string GetTARGETDIRFromRegistry()
		{
			// Stays empty on every path that does not reach a successful read. Callers can
			// therefore treat an empty result as "not installed or not found".
			string RetValue = string.Empty;
			
			//Check OL
			Microsoft.Win32.RegistryKey rkOL = null;
			// Each OpenSubKey returns null when its key is missing, and the next call on that null
			// throws. The catch turns any such break, or a registry access exception, into a plain
			// null, so an incomplete key chain counts as "not installed".
			try
			{
                // The chain walks SWKey, CompanyName, InsProdKey, ObroVikKey, PluginsKey, the OL
                // product name and finally CommandsKey. All keys are opened read-only, since no
                // writable flag is passed.
                rkOL = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXOLProductName).OpenSubKey(ObroVik.OL.Consts.CommandsKey);
			}
			catch
			{
				rkOL = null;
			}

			// The presence flag is captured before the handle is closed. Only presence matters
			// here, and the Commands key handle is not used again.
			bool IsInstalledOL = rkOL != null;
			if (rkOL != null)
			{
				rkOL.Close();
			}

			// When the Commands subkey is missing, the method skips straight to returning the
			// still-empty RetValue, without a message.
			if (IsInstalledOL)
			{
				Microsoft.Win32.RegistryKey rkOLADX = null;
				try
				{
                    // Reopens the same chain one level shorter, stopping at the product key, which
                    // is where the InstallDir value is read.
                    rkOLADX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXOLProductName);
				}
				catch
				{
					rkOLADX = null;
				}

				// If the product key cannot be opened even though its Commands child was found,
				// RetValue stays empty and no message is shown.
				if (rkOLADX != null)
				{
                    try
					{
                        // Convert.ToString turns a missing value (null) into an empty string, so
                        // an absent InstallDir looks the same as "not installed". A non-string
                        // value, such as a DWORD, becomes its decimal text.
                        RetValue = Convert.ToString(rkOLADX.GetValue(ObroVik.OL.Consts.InstallDirValue));

                    }
					catch
					{
                        // Only an exception from GetValue or the conversion reaches here. The user
                        // sees the message first, then the empty string is returned at once.
                        RetValue = string.Empty;
						MessageBox.Show("Unable get InstallDir value.", ObroVik.OL.Consts.productFullName);
						return string.Empty;
					}
				}
			}

			// Returned exactly as stored: no separator is appended or trimmed. Callers that
			// concatenate file names onto it depend on the stored text ending with a backslash.
			return RetValue;
		}

		/// <summary>
		/// Replaces the installed ObroVik.OL.2005.dll in place and registers it again. Returns true
		/// once the command sequence has been issued. Returns false when the OL product's Commands
		/// subkey is absent, the product key cannot be opened, InstallDir is empty, or reading it
		/// failed. The lookup repeats the logic of GetTARGETDIRFromRegistry inline rather than
		/// calling it. The EntryPoint.Main results are not inspected, so true only means the seven
		/// steps were issued.
		/// </summary>
		public static bool UpdateOL()
		{
			//Check OL
			Microsoft.Win32.RegistryKey rkOL = null;
			try
			{
                // Presence test on the OL Commands subkey, with the same chain, read-only opening
                // and null-on-exception handling as in GetTARGETDIRFromRegistry.
                rkOL = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXOLProductName).OpenSubKey(ObroVik.OL.Consts.CommandsKey);
			}
			catch
			{
				rkOL = null;
			}

			// The Commands key is closed right away; only the presence flag is carried forward
			// into the branch below.
			bool IsInstalledOL = rkOL != null;
			if (rkOL != null)
			{
				rkOL.Close();
			}

			if (IsInstalledOL)
			{
				Microsoft.Win32.RegistryKey rkOLADX = null;
				try
				{
                    rkOLADX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXOLProductName);
				}
				catch
				{
					rkOLADX = null;
				}

                // Stays empty unless the read below succeeds. An empty value skips the whole
                // replacement and the method falls through to return false.
                string TARGETDIR = string.Empty;
				if (rkOLADX != null)
				{
					try
					{
                        TARGETDIR = Convert.ToString(rkOLADX.GetValue(ObroVik.OL.Consts.InstallDirValue));
						
					}
					catch
					{
                        TARGETDIR = string.Empty;
						MessageBox.Show("Unable get InstallDir value.", ObroVik.OL.Consts.productFullName);
						// Unlike GetTARGETDIRFromRegistry, which returns an empty string after the
						// message, this path returns false. No replacement step runs.
						return false;
					}
				}

                // replace the assembly
                if (TARGETDIR != string.Empty)
				{
                    // fileName and fileVer are the only per-product inputs to the sequence.
                    // UpdateXL, UpdateWD and UpdatePP differ from this block only in these
                    // literals, the product registry key, the product tag of the extract and
                    // ADXMSOCommand steps, and the resource suffix.
                    string fileName = string.Empty;
                    string fileVer = string.Empty;

                    // Example: with TARGETDIR "D:\Apps\Tool\", the assembly path becomes
                    // "D:\Apps\Tool\ObroVik.OL.2005.dll". Without the trailing backslash in the
                    // stored value, it would become "D:\Apps\ToolObroVik.OL.2005.dll".
                    fileName = "ObroVik.OL.2005.dll";
                    fileVer = "2005"; 

					// Step 1 of 7 writes Encrypt.exe into TARGETDIR itself, not into a Bin
					// subfolder. It comes first because its path is passed to the extraction in
					// step 4. Step 7 deletes it after the other steps have used it.
					EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });
                    // The old assembly is unregistered while its file is still on disk, and only
                    // then deleted. Reversing these two steps would hand the unregister action a
                    // path that no longer exists.
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", fileVer, TARGETDIR + fileName });
                    // This deletion runs under the "UnInstall" direction, while the helper in step
                    // 7 is deleted under "Install". Both use the DeleteFile action with a single
                    // path.
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName });
                    // The resource name is built as "crypt" + fileVer + "OL", which is
                    // "crypt2005OL". Install and InstallExpress use the same name for the OL
                    // assembly. The Encrypt.exe path from step 1 is the last argument.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt" + fileVer + "OL", TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
                    // Registration follows extraction because it needs the new file on disk. The
                    // last argument passes TARGETDIR as the component's folder, with the backslash
                    // that the stored value carries.
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", fileVer, TARGETDIR + fileName, TARGETDIR });
                    // ADXMSOCommand is added again after registration, with the version tag and
                    // TARGETDIR. It has the same form as the Install call but points at TARGETDIR
                    // rather than at a Bin folder.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ADXMSOCommand", fileVer, TARGETDIR });
					// Removes the helper extracted in step 1. The newly extracted assembly stays
					// in place.
					EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });

					// Reached whenever TARGETDIR was non-empty, whether or not the individual
					// steps succeeded.
					return true;

				}
			}

			// Reached when the product is not installed, when its product key could not be opened,
			// or when InstallDir came back empty.
			return false;
		}

        /// <summary>
        /// Runs the same sequence as UpdateOL for the XL product. The presence test and InstallDir
        /// come from the ADXXXLProductName keys, the assembly is ObroVik.XL.2005.dll, and the
        /// extract and ADXMSOCommand steps use the "ADXXLFM" tag with resource name "crypt2005XL".
        /// Returns true only after the seven steps have been issued for a non-empty directory.
        /// </summary>
        public static bool UpdateXL()
        {
            //Check XL
            Microsoft.Win32.RegistryKey rkXL = null;
            try
            {
                // The XL Commands subkey acts only as the installed marker. A break anywhere in
                // the chain becomes null through the catch below.
                rkXL = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXXLProductName).OpenSubKey(ObroVik.OL.Consts.CommandsKey);
            }
            catch
            {
                rkXL = null;
            }

            bool IsInstalledXL = rkXL != null;
            if (rkXL != null)
            {
                rkXL.Close();
            }

            if (IsInstalledXL)
            {
                Microsoft.Win32.RegistryKey rkXLADX = null;
                try
                {
                    rkXLADX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXXLProductName);
                }
                catch
                {
                    rkXLADX = null;
                }

                string TARGETDIR = string.Empty;
                if (rkXLADX != null)
                {
                    try
                    {
                        // A missing InstallDir value yields an empty string through
                        // Convert.ToString. That gives a false result with no message; only an
                        // exception shows the message box.
                        TARGETDIR = Convert.ToString(rkXLADX.GetValue(ObroVik.OL.Consts.InstallDirValue));
                    }
                    catch
                    {
                        TARGETDIR = string.Empty;
                        MessageBox.Show("Unable get InstallDir value.", ObroVik.OL.Consts.productFullName);
                        // A read exception ends the update here, before Encrypt.exe is extracted,
                        // so nothing on disk has changed yet.
                        return false;
                    }
                }

                // replace the assembly
                if (TARGETDIR != string.Empty)
                {
                    string fileName = string.Empty;
                    string fileVer = string.Empty;

                    // Only the file name and the resource suffix change per product; fileVer stays
                    // "2005" for all four Update methods.
                    fileName = "ObroVik.XL.2005.dll";
                    fileVer = "2005"; 

                    // Same seven-step order as in UpdateOL. Encrypt.exe must be present before the
                    // extraction step and is deleted only after the ADXMSOCommand step.
                    EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", fileVer, TARGETDIR + fileName });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName });
                    // With fileVer "2005", the resource name is "crypt2005XL", and the same
                    // "ADXXLFM" tag is used again for the ADXMSOCommand step two lines below.
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt" + fileVer + "XL", TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", fileVer, TARGETDIR + fileName, TARGETDIR });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ADXMSOCommand", fileVer, TARGETDIR });
                    EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });

                    // True means the sequence was issued for the XL product; the individual
                    // command outcomes are not checked.
                    return true;

                }
            }

            // False when the XL product was not detected or had no InstallDir.
            return false;
        }

        /// <summary>
        /// Runs the UpdateOL sequence for the WD product: keys under ADXXWDProductName, assembly
        /// ObroVik.WD.2005.dll, tag "ADXWDFM" and resource "crypt2005WD". Like the other Update
        /// methods, it needs the stored InstallDir to end with a backslash, since every path is
        /// TARGETDIR plus a bare file name.
        /// </summary>
        public static bool UpdateWD()
        {
            //Check WD
            Microsoft.Win32.RegistryKey rkWD = null;
            try
            {
                // Presence test for WD. Closing the key immediately after the null check means no
                // handle outlives this check.
                rkWD = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXWDProductName).OpenSubKey(ObroVik.OL.Consts.CommandsKey);
            }
            catch
            {
                rkWD = null;
            }

            bool IsInstalledWD = rkWD != null;
            if (rkWD != null)
            {
                rkWD.Close();
            }

            if (IsInstalledWD)
            {
                Microsoft.Win32.RegistryKey rkWDADX = null;
                try
                {
                    rkWDADX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXWDProductName);
                }
                catch
                {
                    rkWDADX = null;
                }

                string TARGETDIR = string.Empty;
                if (rkWDADX != null)
                {
                    try
                    {
                        // The read happens only when the product key opened. If it did not,
                        // TARGETDIR stays empty and the replacement block is skipped.
                        TARGETDIR = Convert.ToString(rkWDADX.GetValue(ObroVik.OL.Consts.InstallDirValue));
                    }
                    catch
                    {
                        TARGETDIR = string.Empty;
                        MessageBox.Show("Unable get InstallDir value.", ObroVik.OL.Consts.productFullName);
                        return false;
                    }
                }

                // replace the assembly
                if (TARGETDIR != string.Empty)
                {
                    string fileName = string.Empty;
                    string fileVer = string.Empty;

                    // "ObroVik.WD.2005.dll" must match the file name used by Install and
                    // Uninstall, or the unregister and delete steps will target a different file
                    // than the one installed.
                    fileName = "ObroVik.WD.2005.dll";
                    fileVer = "2005"; 

                    EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", fileVer, TARGETDIR + fileName });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName });
                    // Resource name "crypt2005WD", with Encrypt.exe from the first step as the
                    // last argument.
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt" + fileVer + "WD", TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", fileVer, TARGETDIR + fileName, TARGETDIR });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ADXMSOCommand", fileVer, TARGETDIR });
                    EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });

                    return true;

                }
            }
            // False when WD is not installed or InstallDir is empty; true is returned only from
            // inside the replacement block.
            return false;
        }

        /// <summary>
        /// Runs the UpdateOL sequence for the PP product: keys under ADXXPPProductName, assembly
        /// ObroVik.PP.2005.dll, tag "ADXPPFM" and resource "crypt2005PP". The four Update methods
        /// are independent of each other, so a caller updates each product with its own call and
        /// result.
        /// </summary>
        public static bool UpdatePP()
        {
            //Check PP
            Microsoft.Win32.RegistryKey rkPP = null;
            try
            {
                // Presence test on the PP Commands subkey; the same null-on-exception rule applies
                // to every link in the chain.
                rkPP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXPPProductName).OpenSubKey(ObroVik.OL.Consts.CommandsKey);
            }
            catch
            {
                rkPP = null;
            }

            bool IsInstalledPP = rkPP != null;
            if (rkPP != null)
            {
                rkPP.Close();
            }

            if (IsInstalledPP)
            {
                Microsoft.Win32.RegistryKey rkPPADX = null;
                try
                {
                    rkPPADX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ObroVik.OL.Consts.SWKey).OpenSubKey(ObroVik.OL.Consts.CompanyName).OpenSubKey(ObroVik.OL.Consts.InsProdKey).OpenSubKey(ObroVik.OL.Consts.ObroVikKey).OpenSubKey(ObroVik.OL.Consts.PluginsKey).OpenSubKey(ObroVik.OL.Consts.ADXXPPProductName);
                }
                catch
                {
                    rkPPADX = null;
                }

                string TARGETDIR = string.Empty;
                if (rkPPADX != null)
                {
                    try
                    {
                        // Convert.ToString gives an empty string for a missing value, which skips
                        // the replacement without a message.
                        TARGETDIR = Convert.ToString(rkPPADX.GetValue(ObroVik.OL.Consts.InstallDirValue));
                    }
                    catch
                    {
                        TARGETDIR = string.Empty;
                        MessageBox.Show("Unable get InstallDir value.", ObroVik.OL.Consts.productFullName);
                        return false;
                    }
                }

                // replace the assembly
                if (TARGETDIR != string.Empty)
                {
                    string fileName = string.Empty;
                    string fileVer = string.Empty;

                    // The PP assembly name matches the one extracted by Install and deleted by
                    // Uninstall.
                    fileName = "ObroVik.PP.2005.dll";
                    fileVer = "2005"; 

                    EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", fileVer, TARGETDIR + fileName });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + fileName });
                    // Resource "crypt2005PP", written to TARGETDIR + fileName with the temporary
                    // Encrypt.exe path as the last argument.
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt" + fileVer + "PP", TARGETDIR + fileName, TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", fileVer, TARGETDIR + fileName, TARGETDIR });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ADXMSOCommand", fileVer, TARGETDIR });
                    EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });

                    return true;

                }
            }

			// Reached for a missing product, an unopened key or an empty InstallDir.
			return false;
		}

        # endregion

        # region Common Solution Installer

        /// <summary>
        /// Checks for one deep folder under the sources tree: SourcesDir, then
        /// ADXWDFormsManagerDir, then "OBDELIXWordTaskPanesManager\Common". Its presence is taken
        /// as a sign that the sources were already unpacked, and the three Install methods skip
        /// running ExSources.exe when this returns true.
        /// </summary>
        static private bool ExistsSourcesDir(string TARGETDIR)
        {
            // Path.Combine adds a separator only if TARGETDIR lacks one, so this check works with
            // or without a trailing backslash, unlike the concatenated paths elsewhere in this
            // class.
            return System.IO.Directory.Exists(System.IO.Path.Combine(TARGETDIR, ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXWDFormsManagerDir + "\\OBDELIXWordTaskPanesManager\\Common"));
        }

        # endregion

        # region Common Solution Uninstaller



        # endregion

        # region Dot Net Full

        /// <summary>
        /// Check install status.
        /// </summary>
        /// <returns>True - installed. False - no installed.</returns>
        public static bool CheckVSVersion(VisualStudioVersion version)
        {
            // True only when every bit of version is also set in EntryPoint.VisualStudioVersion.
            // For example, flags that include vVBExpress11 make CheckVSVersion(vVBExpress11) true.
            // A combined argument needs all of its bits to be set, and an argument of zero always
            // yields true.
            return (EntryPoint.VisualStudioVersion & version) == version;
        }

        /// <summary>
        /// Full install for the non-Express editions. It writes the four 2005 assemblies from
        /// resources and registers them. It then adds solution and wizard entries for each edition
        /// flagged in EntryPoint.VisualStudioVersion and adds the ADXMSOCommand entries. It unpacks
        /// sources once and removes the helper executables. Finally it registers the wizard UI
        /// package per edition, records the assembly folder and deletes leftover .crypt files.
        /// Editions 11, 12 and 14 go through EntryPoint.Main commands, including their Express
        /// variants. Editions 15, 16 and 17 go through WizardInstaller, AssemblyInstaller and
        /// InstallerUtils with an integer version.
        /// </summary>
        public static void Install(string TARGETDIR)
        {
            // extract files

            FileInstaller.ExtractFileFromResource(ObroVik.OL.Consts.recourceOBDELIXOlFormsManager, "crypt" + "2005OL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll");
            // All four assemblies come from the same resource, recourceOBDELIXOlFormsManager, and
            // differ only in the entry name: "crypt2005" plus the product suffix. They land in
            // TARGETDIR + BinDir, whereas the Update methods write into TARGETDIR itself.
            FileInstaller.ExtractFileFromResource(ObroVik.OL.Consts.recourceOBDELIXOlFormsManager, "crypt" + "2005XL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll");
            FileInstaller.ExtractFileFromResource(ObroVik.OL.Consts.recourceOBDELIXOlFormsManager, "crypt" + "2005WD", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll");
            FileInstaller.ExtractFileFromResource(ObroVik.OL.Consts.recourceOBDELIXOlFormsManager, "crypt" + "2005PP", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll");

            // register assemblies
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            // Each RegisterComponent call gets the version "2005", the assembly path, and the Bin
            // folder with a trailing backslash. The files must already be on disk, so this block
            // has to follow the extraction block.
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });

            // add wizards
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v11) == VisualStudioVersion.v11)
            {
                // add solutions
                EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", "COM;CODEBASE;" });

                // add wizards
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "11", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                // All four products register the same wizard class, ADXOL2005.NewFolderFormWizard,
                // under the shared CommonPackageGuid; only the leading tag differs. Adding a
                // product means adding one line in each edition block here and in Uninstall.
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "11", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "11", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "11", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });

                // VBEXpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress11))
                {
                    // The Express blocks sit inside the v11 test, so VB11EXPRESS and VCS11EXPRESS
                    // wizards are added only when v11 itself is flagged as well.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }

                // VCSExpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress11))
                {
                    // The VCS Express check is independent of the VB one, so both, either or
                    // neither may run for edition 11.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS11EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }
            }

            // Repeats the v11 steps for edition 12. The VelbeNia.2005.dll "Register" call is
            // issued once per matching block, so with several of v11, v12 and v14 set it runs
            // several times with identical arguments.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v12) == VisualStudioVersion.v12)
            {
                // add solutions
                EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", "COM;CODEBASE;" });

                // add wizards
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "12", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "12", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "12", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "12", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });

                // VBEXpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress12))
                {
                    // The VB12EXPRESS and VCS12EXPRESS tags follow the same pattern as edition 11
                    // and are likewise nested under the v12 test.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }

                // VCSExpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress12))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS12EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }

            }

            // Edition 14 block, with the same steps and nesting as editions 11 and 12.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v14) == VisualStudioVersion.v14)
            {
                // add solutions
                EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", "COM;CODEBASE;" });

                // add wizards
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "14", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "14", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "14", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "14", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });

                // VBEXpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress14))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }

                // VCSExpress
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress14))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS14EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                }
            }

            // From edition 15 on, WizardInstaller creates the wizards from an integer version, and
            // this block does not "Register" VelbeNia.2005.dll. For 15 that assembly is registered
            // later through AssemblyInstaller.RegisterComponent2.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v15) == VisualStudioVersion.v15)
            {
                // add solutions
                WizardInstaller.CreateOLWizards2(15, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreateXLWizards2(15, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreateWDWizards2(15, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreatePPWizards2(15, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
            }

            // Edition 16 mirrors edition 15 exactly, apart from the version number passed.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v16) == VisualStudioVersion.v16)
            {
                // add solutions
                WizardInstaller.CreateOLWizards2(16, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreateXLWizards2(16, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreateWDWizards2(16, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
                WizardInstaller.CreatePPWizards2(16, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard");
            }

            // 17 uses the ADXOL2022 wizard class and, further down, VelbeNia.2022.dll. 15 and
            // 16 keep the 2005 class and assembly.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v17) == VisualStudioVersion.v17)
            {
                // add solutions
                WizardInstaller.CreateOLWizards2(17, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2022.NewFolderFormWizard");
                WizardInstaller.CreateXLWizards2(17, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2022.NewFolderFormWizard");
                WizardInstaller.CreateWDWizards2(17, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2022.NewFolderFormWizard");
                WizardInstaller.CreatePPWizards2(17, ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2022.NewFolderFormWizard");
            }

            // add NewFolderForm wizards
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "CHR2005", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            // add ADXMSOCommand method
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            // ADXMSOCommand entries are added for all four products regardless of the edition
            // flags, after the assemblies are registered. The path passed is the Bin folder with a
            // trailing backslash.
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });

            
            // sources
            if (!ExistsSourcesDir(TARGETDIR))
            {
                // Runs ExSources.exe only if ExistsSourcesDir finds no unpacked sources, so
                // reinstalling over an existing tree leaves it as it is. The first argument has
                // trailing backslashes and quotes trimmed, because a backslash just before a
                // closing quote would turn that quote into a literal character under Windows
                // command-line parsing. Example: TARGETDIR D:\Apps\Tool\ produces the arguments
                // "D:\Apps\Tool" and "D:\Apps\Tool\Bin\Encrypt.exe". The second path ends in a
                // file name, so it needs no trimming.
                FileInstaller.Execute(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe", "\"" + TARGETDIR.TrimEnd(new char[] { '\\', '"' }) + "\" \"" + TARGETDIR + "Bin\\Encrypt.exe\"");
            }
            
            // delete files
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });
            // These deletions come after the sources step, because ExSources.exe is the program
            // run there and Encrypt.exe is passed to it as an argument. They use literal "Bin\\"
            // paths, which name the same files as the BinDir-based paths above only when BinDir is
            // "Bin".
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe.config" });

            // wizard package ui
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v11) == VisualStudioVersion.v11)
            {
                // Registers Bin\1033\VelbeNiaUI.dll under CommonPackageGuid for edition 11. This
                // path is a literal, while the branches for 15 and later build theirs from BinDir,
                // UI1033Dir and VelbeNiaUIFileName.
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "11", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                // Like the Express wizards, the Express package registration also needs the v11
                // flag, because it is nested inside that test.
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress11))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB11EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress11))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS11EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v12) == VisualStudioVersion.v12)
            {
                // Edition 12 package registration, with the same path and GUID as edition 11 and
                // its own Express checks.
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "12", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress12))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB12EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress12))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS12EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v14) == VisualStudioVersion.v14)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "14", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress14))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB14EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress14))
                {
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS14EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v15) == VisualStudioVersion.v15)
            {
                // For 15 and 16, the VelbeNia.2005.dll registration and the UI package both go
                // through direct calls. RegisterComponent2 gets false as its third argument here,
                // and true for VelbeNia.2022.dll under 17.
                AssemblyInstaller.RegisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", 15, false);
                InstallerUtils.RegisterPackage2(15, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v16) == VisualStudioVersion.v16)
            {
                // Same pair as for edition 15. Uninstall reverses it with UnregisterComponent2 and
                // UnregisterPackage2 under the same flag.
                AssemblyInstaller.RegisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", 16, false);
                InstallerUtils.RegisterPackage2(16, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v17) == VisualStudioVersion.v17)
            {
                // MyDocuments
                InstallerUtils.AddOBDELIXOlFormsManagerCommandToAddinModule("2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\", true);
                // The four Add...CommandToAddinModule calls take "2005", the Bin folder with a
                // trailing backslash, and true. Uninstall calls the matching
                // Delete...FormsManagerCommand methods with "2005" and true under the same v17
                // test.
                InstallerUtils.AddOBDELIXXlFormsManagerCommandToAddinModule("2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\", true);
                InstallerUtils.AddOBDELIXWdFormsManagerCommandToAddinModule("2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\", true);
                InstallerUtils.AddOBDELIXPpFormsManagerCommandToAddinModule("2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\", true);

                // VSX
                try
                {
                    // output receives text from each RegisterComponent call and is not read
                    // afterwards.
                    string output;

                    // The four design-time assemblies share one try block. An exception from any
                    // of them skips the rest of the four, but it is only traced, so the
                    // RegisterComponent2 and RegisterPackage2 calls below still run.
                    AssemblyInstaller.RegisterComponent("", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileOlFormsManagerDesignCommon, true, true, true, false, true, true, true, out output);
                    AssemblyInstaller.RegisterComponent("", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileXlFormsManagerDesignCommon, true, true, true, false, true, true, true, out output);
                    AssemblyInstaller.RegisterComponent("", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileWdFormsManagerDesignCommon, true, true, true, false, true, true, true, out output);
                    AssemblyInstaller.RegisterComponent("", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFilePpFormsManagerDesignCommon, true, true, true, false, true, true, true, out output);
                }
                catch (Exception ea)
                {
                    // Traces the whole exception and swallows it; the install carries on without
                    // any message to the user.
                    System.Diagnostics.Trace.WriteLine("+++ Exception 1 " + ea.ToString());
                }

                // add wizards
                AssemblyInstaller.RegisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2022.dll", 17, true);

                // register UI (element host)
                InstallerUtils.RegisterPackage2(17, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);                  
            }
            
            // Passes the Bin folder, without a trailing backslash, plus the display text to the
            // "AssemblyFolder" action under the "2005" tag. This happens for every install,
            // whatever the edition flags. Uninstall issues the same arguments with "UnInstall".
            EntryPoint.Main(new string[] { "ANY", "Install", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // Final cleanup of the four .crypt files under Bin, after registration, so the cleanup
            // cannot affect the steps above.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
			EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.crypt" });
        }

        /// <summary>
        /// Install for the Express editions 2005, 2008 and 2010. The caller passes which of the six
        /// VB/VCS editions to target, and EntryPoint.VisualStudioVersion is not consulted. Unlike
        /// Install, the assemblies are produced through ExtractCryptFile using Encrypt.exe, which
        /// is therefore extracted first, and the utils file is added with the "ADXOLUTILS" action.
        /// Each flag controls both a wizard block and a package registration block.
        /// UninstallExpress takes the same six flags in the same parameter order.
        /// </summary>
        public static void InstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008, bool VCS2010, bool VB2010)
        {
            // Encrypt.exe goes into the Bin folder here, whereas the Update methods place it
            // directly in TARGETDIR.
            EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });

            // Each product's resource name is "crypt2005" plus its suffix, and each extraction
            // gets the path of Encrypt.exe as its last argument. All four must finish before
            // Encrypt.exe is deleted further down.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt" + "2005OL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt" + "2005XL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt" + "2005WD", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt" + "2005PP", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });

            // ADXOLUTILS receives only the path of the utils file. UninstallExpress removes it as
            // its final step.
            EntryPoint.Main(new string[] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UtilsFileName });

            // register assemblies
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            // Registration follows extraction, with the same arguments as in Install.
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });

            // add wizards
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", "COM;CODEBASE;" });
            
            // VelbeNia.2005.dll is registered exactly once above, before any wizard block and
            // regardless of which flags are set. The flag parameters arrive VCS first, then VB,
            // but each year's pair is processed VB first.
            if (VB2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS2005EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS2008EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            if (VB2010)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VB2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VB2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            if (VCS2010)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "VCS2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "VCS2010EXPRESS", ObroVik.OL.Consts.CommonPackageGuid, "ADXOL2005.NewFolderFormWizard" });
            }

            // Same once-only sources step and argument quoting as in Install.
            if (!ExistsSourcesDir(TARGETDIR))
            {
                FileInstaller.Execute(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe", "\"" + TARGETDIR.TrimEnd(new char[] { '\\', '"' }) + "\" \"" + TARGETDIR + "Bin\\Encrypt.exe\"");
            }

            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe.config" });

            // register package
            if (VB2005)
            {
                // Package registration builds its path from BinDir, UI1033Dir and
                // VelbeNiaUIFileName and uses CommonPackageGuid, the same GUID as the wizards
                // registered above.
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VB2010)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB2010EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2010)
            {
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS2010EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }

            // Records the assembly folder with the same arguments as Install, so either
            // uninstaller can remove it.
            EntryPoint.Main(new string[] { "ANY", "Install", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // The .crypt files are cleared last, after everything that might use the extracted
            // assemblies.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.crypt" });
        }
        # endregion

        # region VSTO

        /// <summary>
        /// Install for the VSTO variant. The four assemblies carry a .VSTO. infix, wizards and the
        /// UI package are registered under VSTOPackageGuid with the ADXOLVSTO2005 wizard class, and
        /// the only edition tested is v2010. Encrypt.exe is extracted first because the
        /// ExtractCryptFile steps and the sources step receive its path; it is deleted afterwards
        /// through Consts.EncryptExeFileName. UninstallVSTO reverses these steps.
        /// </summary>
        public static void InstallVSTO(string TARGETDIR)
        {
            // extract files
            EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });

            // The resource names are the same ("crypt2005OL" and so on) as in the non-VSTO
            // installs; only the output file names differ.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt" + "2005OL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt" + "2005XL", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ExtractCryptFile", "crypt" + "2005WD", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ExtractCryptFile", "crypt" + "2005PP", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            

            // register assemblies
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            // Registers the VSTO assemblies from the Bin folder, in the same form as Install.
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.VSTO.2005.dll", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });

            // In this method ADXOLUTILS runs after registration, whereas InstallExpress runs it
            // before.
            EntryPoint.Main(new string[] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UtilsFileName });



            // add wizards
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.VSTO.2005.dll", "COM;CODEBASE;" });

            // Two registrations follow each other: VelbeNia.VSTO.2005.dll as "COM;CODEBASE;", then
            // the AssemblyFileExWizards2005 assembly as "GAC;". UninstallVSTO removes the second
            // one with UnRegisterComponent.
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileExWizards2005, "GAC;" });

            // add wizards
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                // The v2010 tests below are independent copies of the same condition. Together
                // they add the VSTOWizards entries and then one wizard per product, and all of
                // them run only when v2010 is flagged.
                EntryPoint.Main(new string[] { "ANY", "Install", "VSTOWizards", "2010" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                // Uses VSTOPackageGuid rather than CommonPackageGuid, tying these entries to the
                // VSTO package registered further down.
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "2010", ObroVik.OL.Consts.VSTOPackageGuid, "ADXOLVSTO2005.NewFolderFormWizard" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "2010", ObroVik.OL.Consts.VSTOPackageGuid, "ADXOLVSTO2005.NewFolderFormWizard" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXWDFM", "Install", "Wizards", "2010", ObroVik.OL.Consts.VSTOPackageGuid, "ADXOLVSTO2005.NewFolderFormWizard" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXPPFM", "Install", "Wizards", "2010", ObroVik.OL.Consts.VSTOPackageGuid, "ADXOLVSTO2005.NewFolderFormWizard" });
            }

            // add ADXMSOCommand method
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
			// ADXMSOCommand entries are added for all four products without any edition test, just
			// as in Install.
			EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ADXWDFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });
            EntryPoint.Main(new string[] { "ADXPPFM", "Install", "ADXMSOCommand", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" });

            // sources
            if (!ExistsSourcesDir(TARGETDIR))
            {
                // Same once-only sources step; ExSources.exe receives the trimmed TARGETDIR and
                // the path of Encrypt.exe.
                FileInstaller.Execute(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe", "\"" + TARGETDIR.TrimEnd(new char[] { '\\', '"' }) + "\" \"" + TARGETDIR + "Bin\\Encrypt.exe\"");
            }

            // delete files
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.EncryptExeFileName });
            // Encrypt.exe is deleted through Consts.EncryptExeFileName above, while the
            // ExSources.exe names are literals. The sources step must come before these deletions.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe.config" });

            // In this method AssemblyFolder runs before the package registration, whereas Install
            // runs it near the end.
            EntryPoint.Main(new string[] { "ANY", "Install", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // wizard package ui
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                // The UI package is registered only for 2010, and under VSTOPackageGuid.
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "2010", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.VSTOPackageGuid });
            }

            // delete crypt files
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.VSTO.2005.crypt" });
            // The .crypt files with the VSTO infix are cleared last.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.VSTO.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.VSTO.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.VSTO.2005.crypt" });
        }

        #endregion // VSTO

        /// <summary>
        /// Reverses Install. For edition 17 it first unregisters the design-time assemblies. It
        /// then unregisters and deletes the four 2005 assemblies, removes solutions and wizards per
        /// edition, and removes the ADXMSOCommand entries and helper executables. Next it
        /// unregisters the UI package per edition and deletes the edition 17 commands. Finally it
        /// removes the assembly-folder entry, the .crypt files, the unpacked sources and image
        /// folders, and VelbeNia.2005.dll. That DLL stays until the end because the blocks for
        /// editions 11 to 16 pass its path to their unregister steps.
        /// </summary>
        public static void Uninstall(string TARGETDIR)
        {
            // remove VSX
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v17) == VisualStudioVersion.v17)
            {
                try
                {
                    // The design-time assemblies are unregistered with CommonVersion rather than a
                    // literal "2005". The surrounding catch traces any exception so the main
                    // removal still runs, though one failure skips the remaining calls in this
                    // block.
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileOlFormsManagerDesignCommon });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileXlFormsManagerDesignCommon });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileWdFormsManagerDesignCommon });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFilePpFormsManagerDesignCommon });
                }
                catch (Exception ec)
                {
                    // Swallowed after tracing; no message reaches the user.
                    System.Diagnostics.Trace.WriteLine("+++ Uninstall " + ec.ToString());
                }
            }

            // remove files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileOlFormsManagerCommon });
            // Unregistration uses the Consts assembly names, while the deletions below use literal
            // "Bin\\ObroVik.*.2005.dll" paths. Each assembly is unregistered before its file is
            // deleted.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileXlFormsManagerCommon });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileWdFormsManagerCommon });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", ObroVik.OL.Consts.CommonVersion, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFilePpFormsManagerCommon });

            // The deletions run only after all four unregister calls, so no unregister step sees a
            // missing file.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.dll" });

            // delete wizards
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v11) == VisualStudioVersion.v11)
            {
                // remove solutions
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll" });

                // remove window type presets
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "11" });
                // Wizard removal takes only the product tag and the edition, with no GUID or
                // class, unlike the install calls.
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "11" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "11" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "11" });

                // Express removal is nested under the v11 test, just as in Install. An Express
                // entry is therefore removed only when v11 is also flagged.
                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress11))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB11EXPRESS" });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress11))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS11EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS11EXPRESS" });
                }
            }

            // Edition 12 block, with the same removal steps and nesting as edition 11.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v12) == VisualStudioVersion.v12)
            {
                // remove solutions
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll" });

                // remove window type presets
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "12" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "12" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "12" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "12" });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress12))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB12EXPRESS" });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress12))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS12EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS12EXPRESS" });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v14) == VisualStudioVersion.v14)
            {
                // remove solutions
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll" });

                // remove window type presets
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "14" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "14" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "14" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "14" });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress14))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB14EXPRESS" });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress14))
                {
                    EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS14EXPRESS" });
                    EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS14EXPRESS" });
                }
            }

            // For 15 and 16, VelbeNia.2005.dll is unregistered through UnregisterComponent2 with
            // false, matching the RegisterComponent2 call in Install. The wizards are deleted
            // after that.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v15) == VisualStudioVersion.v15)
            {
                AssemblyInstaller.UnregisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", 15, false);
                WizardInstaller.DeleteOLWizards2(15);
                WizardInstaller.DeleteXLWizards2(15);
                WizardInstaller.DeleteWDWizards2(15);
                WizardInstaller.DeletePPWizards2(15);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v16) == VisualStudioVersion.v16)
            {
                // Edition 16 mirrors edition 15, apart from the version number.
                AssemblyInstaller.UnregisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll", 16, false);
                WizardInstaller.DeleteOLWizards2(16);
                WizardInstaller.DeleteXLWizards2(16);
                WizardInstaller.DeleteWDWizards2(16);
                WizardInstaller.DeletePPWizards2(16);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v17) == VisualStudioVersion.v17)
            {
                // VelbeNia.2022.dll is unregistered only when the file exists; the wizard deletion
                // below runs either way.
                if (System.IO.File.Exists(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2022.dll"))
                {
                    // remove solutions
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2022.dll" });
                    // The same file goes through both the "UnRegisterComponent" action and
                    // UnregisterComponent2 with true, which matches the true used when Install
                    // registered it.
                    AssemblyInstaller.UnregisterComponent2(TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2022.dll", 17, true);
                }

                // Removes the edition 17 wizards that Install created with the ADXOL2022 class.
                WizardInstaller.DeleteOLWizards2(17);
                WizardInstaller.DeleteXLWizards2(17);
                WizardInstaller.DeleteWDWizards2(17);
                WizardInstaller.DeletePPWizards2(17);
            }

            // remove NewFolderForm wizards
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "CHR2005" });
            
            // remove ADXMSOCommand method
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXMSOCommand", "2005" });
			// ADXMSOCommand removal takes only the version tag and no path, for all four products.
			EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "ADXMSOCommand", "2005" });
            EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "ADXMSOCommand", "2005" });
            EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "ADXMSOCommand", "2005" });

            // delete files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });
            // The helper executables are removed whether or not the install step already deleted
            // them.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ExSources.exe.config" });

            // wizard package ui
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v11) == VisualStudioVersion.v11)
            {
                // The "RegisterPackage" action under "UnInstall" receives the same path and GUID
                // that Install gave it for this edition.
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "11", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress11))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB11EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress11))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS11EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v12) == VisualStudioVersion.v12)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "12", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress12))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB12EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress12))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS12EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v14) == VisualStudioVersion.v14)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "14", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVBExpress14))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB14EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }

                if (Macroses.CheckVSVersion(VisualStudioVersion.vVCSExpress14))
                {
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS14EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", ObroVik.OL.Consts.CommonPackageGuid });
                }
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v15) == VisualStudioVersion.v15)
            {
                // UnregisterPackage2 takes the same version, path and GUID as RegisterPackage2 did
                // in Install.
                InstallerUtils.UnregisterPackage2(15, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v16) == VisualStudioVersion.v16)
            {
                InstallerUtils.UnregisterPackage2(16, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v17) == VisualStudioVersion.v17)
            {
                // For edition 17 the UI package is removed before the four commands that Install
                // added.
                InstallerUtils.UnregisterPackage2(17, TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid);
                
                // MyDocuments
                InstallerUtils.DeleteOBDELIXOlFormsManagerCommand("2005", true);
                // Removes the edition 17 commands using the same "2005" and true as their Add
                // calls in Install.
                InstallerUtils.DeleteOBDELIXXlFormsManagerCommand("2005", true);
                InstallerUtils.DeleteOBDELIXWdFormsManagerCommand("2005", true);
                InstallerUtils.DeleteOBDELIXPpFormsManagerCommand("2005", true);
            }

            // Same arguments as the AssemblyFolder call in Install, with "UnInstall" as the
            // direction.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // Clears any .crypt leftovers that the install cleanup did not remove.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.WD.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.PP.2005.crypt" });

            // delete sources
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXOLFormsManagerDir);
			// Each product's sources subfolder is deleted together with its files before
			// SourcesDir itself is handled.
			FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXXLFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXWDFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXPPFormsManagerDir);
            // SourcesDir is removed only after its four product subfolders, so its contents are
            // already gone when this step runs.
            FileInstaller.DeleteDir(TARGETDIR + ObroVik.OL.Consts.SourcesDir);

            // image
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.QDemoDir });
            // version images
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.ImagesDir });

            // Deleted last, after every step above that passes its path for unregistration.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\VelbeNia.2005.dll" });
		}

        /// <summary>
        /// Reverses InstallExpress using the same six flags. It unregisters and deletes the four
        /// assemblies, and removes each flagged edition's wizards and package. It then deletes the
        /// helper executables, the assembly-folder entry, the .crypt files, the sources and the
        /// image folders. Finally it unregisters VelbeNia.2005.dll and removes the utils entry.
        /// EntryPoint.VisualStudioVersion is not consulted here; only the passed flags decide which
        /// editions are touched.
        /// </summary>
        public static void UninstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008, bool VCS2010, bool VB2010)
        {
            // remove files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll" });
            // Uses a literal "2005" and literal file names, where Uninstall uses CommonVersion and
            // the Consts assembly names. Each file is unregistered before it is deleted below.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll" });

            // Deletion follows all four unregister calls.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.dll" });

            // remove window type presets
            if (VB2005)
            {
                // Each flagged edition's wizards are removed for all four products, and unflagged
                // editions are left untouched. The caller must therefore pass the same flags it
                // gave InstallExpress.
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
            }

            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
            }

            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
            }

            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
            }

            if (VB2010)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VB2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VB2010EXPRESS" });
            }

            if (VCS2010)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "VCS2010EXPRESS" });
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "VCS2010EXPRESS" });
            }

            // delete files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            // Removes the helpers that InstallExpress normally deletes after unpacking the
            // sources.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe.config" });
            
            // register package
            if (VB2005)
            {
                // Removes the package per flag, with the same path and GUID as InstallExpress
                // used.
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VB2010)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB2010EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }
            if (VCS2010)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS2010EXPRESS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.CommonPackageGuid });
            }

            // Same AssemblyFolder arguments as at install time, with "UnInstall" as the direction.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // Deletes the .crypt leftovers from the Bin folder.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.2005.crypt" });

            // delete sources
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXOLFormsManagerDir);
            // Subfolders are removed before SourcesDir, as in Uninstall.
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXXLFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXWDFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXPPFormsManagerDir);
            FileInstaller.DeleteDir(TARGETDIR + ObroVik.OL.Consts.SourcesDir);

            // image
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.QDemoDir });
            // version images
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.ImagesDir });

			// VelbeNia.2005.dll is unregistered once, after the wizard and package removals that
			// belong to it.
			EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.2005.dll" });

			//uninstall macro
			EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UtilsFileName });
        }

        /// <summary>
        /// Reverses InstallVSTO. It unregisters and deletes the four .VSTO. assemblies and
        /// unregisters VelbeNia.VSTO.2005.dll and the AssemblyFileExWizards2005 assembly. It then
        /// removes the v2010 VSTO wizards, the ADXMSOCommand entries, the helper executables, the
        /// UI package under VSTOPackageGuid and the assembly-folder entry. Last come the .crypt
        /// files, sources, images and the utils entry.
        /// </summary>
        public static void UninstallVSTO(string TARGETDIR)
        {
            // remove files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.VSTO.2005.dll" });
            // Each VSTO assembly is unregistered before the file deletions below.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.VSTO.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.VSTO.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.VSTO.2005.dll" });

            // The file deletions follow all four unregister calls.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.VSTO.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.VSTO.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.VSTO.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.VSTO.2005.dll" });
            // VelbeNia.VSTO.2005.dll is unregistered right after the assembly files are removed,
            // rather than at the end as in UninstallExpress.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\VelbeNia.VSTO.2005.dll" });

            // The AssemblyFileExWizards2005 assembly, which InstallVSTO registered with "GAC;", is
            // removed here with UnRegisterComponent and the "2005" tag.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.AssemblyFileExWizards2005 });

            // The five v2010 tests are independent copies of the same condition; none of these
            // removals run unless v2010 is flagged.
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "VSTOWizards", "2010" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "2010" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "2010" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "Wizards", "2010" });
            }

            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "Wizards", "2010" });
            }


            // remove ADXMSOCommand method
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXMSOCommand", "2005" });
			// ADXMSOCommand removal runs for all four products without any edition test.
			EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "ADXMSOCommand", "2005" });
            EntryPoint.Main(new string[] { "ADXWDFM", "UnInstall", "ADXMSOCommand", "2005" });
            EntryPoint.Main(new string[] { "ADXPPFM", "UnInstall", "ADXMSOCommand", "2005" });

            // delete files
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\Encrypt.exe" });
            // Helpers are removed using the BinDir paths.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ExSources.exe.config" });

            // wizard package ui
            if ((EntryPoint.VisualStudioVersion & VisualStudioVersion.v2010) == VisualStudioVersion.v2010)
            {
                // Uses VSTOPackageGuid, matching the registration in InstallVSTO.
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "2010", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UI1033Dir + "\\" + ObroVik.OL.Consts.VelbeNiaUIFileName, ObroVik.OL.Consts.VSTOPackageGuid });
            }

            // Same assembly-folder arguments as InstallVSTO, with "UnInstall" as the direction.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + ObroVik.OL.Consts.BinDir });

            // Deletes the VSTO-infixed .crypt leftovers.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.OL.VSTO.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.XL.VSTO.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.WD.VSTO.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\ObroVik.PP.VSTO.2005.crypt" });

            // delete sources
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXOLFormsManagerDir);
			// Subfolders are removed before SourcesDir itself, as in the other uninstall methods.
			FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXXLFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXWDFormsManagerDir);
            FileInstaller.DeleteDirWithFiles(TARGETDIR + ObroVik.OL.Consts.SourcesDir + "\\" + ObroVik.OL.Consts.ADXPPFormsManagerDir);
            FileInstaller.DeleteDir(TARGETDIR + ObroVik.OL.Consts.SourcesDir);

            // image
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.QDemoDir });
            // version images
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + ObroVik.OL.Consts.ImagesDir });

            //uninstall macro
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + ObroVik.OL.Consts.BinDir + "\\" + ObroVik.OL.Consts.UtilsFileName });
        }

    }
}
