/*
 * Installs, updates and uninstalls the ObroVik Outlook (OL) and Excel (XL) add-in files by sending
 * a fixed series of command arrays to EntryPoint.Main. Each array starts with a tag such as ANY,
 * ADXOLFM or ADXXLFM, then Install or UnInstall, then a command name and its arguments. The update
 * methods first check that the product's Commands subkey exists under HKEY_LOCAL_MACHINE. They
 * then read InstallDir from the product key and build every file path by appending names to it.
 * Install and the Express variants do the same under a caller-supplied TARGETDIR. The order of
 * calls within each method matters, because some steps use files that earlier steps create.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ObroVik.OL
{
    /// <summary>
    /// Only static methods and no fields, so calls share no state. Each method rebuilds its own
    /// registry path and argument arrays.
    /// </summary>
    class Macroses
    {
        /// <summary>
        /// Returns the OL product's InstallDir. It returns an empty string when the product is not
        /// installed, when the product key can't be opened, when the value is missing, or when
        /// reading the value throws.
        /// </summary>
        public static string GetTARGETDIRFromRegistry()
        {
            // Starts empty so that every path that does not reach the value falls through to an
            // empty result.
            string res = string.Empty;
            RegistryKey rKey = null;

            try
            {
                // OpenSubKey returns null for a missing subkey, so the next call in the chain
                // throws NullReferenceException. The catch turns a missing key at any level into a
                // null rKey. The one-argument OpenSubKey opens read-only.
                rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName).OpenSubKey(Consts.CommandsKey);
            }
            catch
            {
                rKey = null;
            }

            // The presence of the Commands subkey is the only test for "installed". The key is
            // closed at once because only its existence is used.
            bool OLInstalled = !(rKey == null);
            if (rKey != null)
                rKey.Close();

            if (OLInstalled)
            {
                rKey = null;
                try
                {
                    // The second open stops one level above Commands, at the product key that
                    // holds the InstallDir value.
                    rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName);

                }
                catch
                {
                    rKey = null;
                }

                if (rKey != null)
                {
                    try
                    {
                        // Convert.ToString(null) gives an empty string, so a missing InstallDir
                        // value also yields an empty result rather than an exception.
                        res = Convert.ToString(rKey.GetValue(Consts.InstallDirValue));
                    }
                    catch
                    {
                        res = string.Empty;
                        // The user sees a message box, but the caller gets the same empty string
                        // as in the not-installed case and can't tell the two apart.
                        MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
                        return string.Empty;
                    }
                }


            }


            // Callers append file names straight onto this value. For example, "D:\Tools\" +
            // "Encrypt.exe" gives "D:\Tools\Encrypt.exe", so the stored value needs its trailing
            // backslash.
            return res;
        }

        /// <summary>
        /// Replaces the installed Outlook 2003 add-in dll with a freshly extracted copy and
        /// re-registers it. Returns true only when the product is installed and InstallDir is
        /// non-empty. Returns false when the product is not installed, when InstallDir is empty or
        /// unreadable, or when reading it throws (after a message box).
        /// </summary>
        public static bool UpdateOL()
        {
            RegistryKey rKey = null;
            try
            {

                // Same existence check as GetTARGETDIRFromRegistry: any missing subkey in the
                // chain makes rKey null through the caught exception.
                rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName).OpenSubKey(Consts.CommandsKey);

            }
            catch
            {
                rKey = null;

            }

            bool OLInstalled = !(rKey == null);
            if (rKey != null)
                rKey.Close();

            if (OLInstalled)
            {
                rKey = null;
                try
                {
                    rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName);

                }
                catch
                {
                    rKey = null;
                }
                // If the product key can't be opened, TARGETDIR stays empty. The check below then
                // skips the update and the method returns false.
                string TARGETDIR = string.Empty;
                if (rKey != null)
                {
                    try
                    {
                        TARGETDIR = Convert.ToString(rKey.GetValue(Consts.InstallDirValue));
                    }
                    catch
                    {
                        TARGETDIR = string.Empty;
                        MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
                        return false;
                    }
                }
                // An empty InstallDir means there is nowhere to write files, so nothing is run.
                if (TARGETDIR != string.Empty)
                {
                    string dllName = string.Empty;
                    string officeVersion = string.Empty;

                    // The dll name and the version string are fixed. The version is passed to the
                    // register and command steps and forms the resource name: "crypt" + "2003" +
                    // "OL" gives "crypt2003OL".
                    dllName = "ObroVik.OL.2003.dll";

                    officeVersion = "2003";


                    // Encrypt.exe has to be extracted first because the ExtractCryptFile step
                    // below receives its path. It is deleted only as the last step, after it is no
                    // longer needed.
                    EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });

                    // The existing dll is unregistered and deleted before the new one is extracted
                    // to the same path. The RegisterComponent step therefore acts on the freshly
                    // extracted file.
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", officeVersion, TARGETDIR + dllName });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + dllName });
                    // Takes the resource name, the output dll path and the Encrypt.exe path, under
                    // the ADXOLFM tag.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt" + officeVersion + "OL", TARGETDIR + dllName, TARGETDIR + "Encrypt.exe" });
                    // RegisterComponent receives the install directory as an extra third argument
                    // after the version and dll path.
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", officeVersion, TARGETDIR + dllName, TARGETDIR });
                    // Re-adds the Outlook command entries for version 2003, with TARGETDIR as the
                    // base directory.
                    EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ADXMSOCommand", officeVersion, TARGETDIR });
                    EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });



                    // Reaching this line means every step was issued. The result of each
                    // EntryPoint.Main call is not checked, so true does not mean each step
                    // succeeded.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same flow as UpdateOL for the Excel add-in. It differs only in the product key
        /// (ADXXXLProductName), the dll name, the ADXXLFM tag and the "XL" resource suffix.
        /// </summary>
        public static bool UpdateXL()
        {
            RegistryKey rKey = null;
            try
            {

                // Checks for the Excel product's Commands subkey. A null result at any level
                // leaves XLInstalled false.
                rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXXLProductName).OpenSubKey(Consts.CommandsKey);

            }
            catch
            {
                rKey = null;

            }

            bool XLInstalled = !(rKey == null);
            if (rKey != null)
                rKey.Close();

            if (XLInstalled)
            {
                rKey = null;
                try
                {
                    rKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXXLProductName);

                }
                catch
                {
                    rKey = null;
                }
                string TARGETDIR = string.Empty;
                if (rKey != null)
                {
                    try
                    {
                        // As in UpdateOL, a missing value becomes an empty string. An exception
                        // shows a message and returns false.
                        TARGETDIR = Convert.ToString(rKey.GetValue(Consts.InstallDirValue));
                    }
                    catch
                    {
                        TARGETDIR = string.Empty;
                        MessageBox.Show("Unable get InstallDir value.", Consts.productFullName);
                        return false;
                    }
                }
                if (TARGETDIR != string.Empty)
                {
                    string dllName = string.Empty;
                    string officeVersion = string.Empty;

                    dllName = "ObroVik.XL.2003.dll";

                    officeVersion = "2003";


                    EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Encrypt.exe" });

                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", officeVersion, TARGETDIR + dllName });
                    EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + dllName });
                    // Resource name worked out as "crypt" + "2003" + "XL" = "crypt2003XL". It is
                    // written over the dll path that was just deleted.
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt" + officeVersion + "XL", TARGETDIR + dllName, TARGETDIR + "Encrypt.exe" });
                    EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", officeVersion, TARGETDIR + dllName, TARGETDIR });
                    EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ADXMSOCommand", officeVersion, TARGETDIR });
                    EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Encrypt.exe" });



                    // True here only means InstallDir was found and the command series was issued.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Full install of the 2003 components. TARGETDIR must end with a backslash, because every
        /// path is built as TARGETDIR + "Bin\...". For example, "D:\Tools\" gives
        /// "D:\Tools\Bin\Encrypt.exe".
        /// </summary>
        public static void Install(string TARGETDIR)
        {


            // Encrypt.exe is extracted into Bin before the three ExtractCryptFile steps that take
            // its path.
            EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Bin\\Encrypt.exe" });

            // The OL and XL dlls come from separate resources under their own tags, with the same
            // Encrypt.exe path.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt2003OL", TARGETDIR + "Bin\\ObroVik.OL.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt2003XL", TARGETDIR + "Bin\\ObroVik.XL.2003.dll", TARGETDIR + "Bin\\Encrypt.exe" });

            // ADXOLUtils.dll uses the plain "crypt" resource under the ANY tag.
            EntryPoint.Main(new string[] { "ANY", "Install", "ExtractCryptFile", "crypt", TARGETDIR + "Bin\\ADXOLUtils.dll", TARGETDIR + "Bin\\Encrypt.exe" });




            // This ADXOLUTILS step is given Utils.dll, a different file from the ADXOLUtils.dll
            // extracted above.
            EntryPoint.Main(new string[] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll" });

            // Both add-in dlls are registered with Bin plus a trailing backslash as their
            // directory argument. This happens after extraction, so the files exist.
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.OL.2003.dll", TARGETDIR + "Bin\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.XL.2003.dll", TARGETDIR + "Bin\\" });
            // VelbeNia.2003.dll goes through the Register command with an options string of
            // "COM;CODEBASE".
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2003", TARGETDIR + "Bin\\VelbeNia.2003.dll", "COM;CODEBASE" });
            // The OL and XL wizard entries point to the same UI dll in Bin\1033 and the same
            // wizard name. A third entry repeats it for OL under CHR2003.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "CHR2003", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "ADXOL2003.NewFolderFormWizard" });
            // Command entries for both products, version 2003, with Bin as the base directory.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ADXMSOCommand", "2003", TARGETDIR + "Bin\\" });
            // dpplg71.dll is registered with the "GAC;" option.
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2003", TARGETDIR + "Bin\\dpplg71.dll", "GAC;" });
            // Adds an AssemblyFolder entry named "OBDELIX Extensions .NET for Microsoft Outlook"
            // that points at Bin, with no trailing backslash.
            EntryPoint.Main(new string[] { "ANY", "Install", "AssemblyFolder", "2003", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin" });


            // The two .crypt files in Bin are removed last, after every extract and register step
            // has run.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.crypt" });




        }

        /// <summary>
        /// Install for the 2005 components. The four flags each independently add wizard and
        /// package entries for one Express edition. With all flags false, only the common extract,
        /// register and cleanup steps run.
        /// </summary>
        public static void InstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008)
        {


            EntryPoint.Main(new string[] { "ANY", "Install", "ExtractFile", "encrypt", TARGETDIR + "Bin\\Encrypt.exe" });

            // Uses the 2005 resources and dll names. Encrypt.exe, extracted just before, is passed
            // as the last argument.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt2005OL", TARGETDIR + "Bin\\ObroVik.OL.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });
            EntryPoint.Main(new string[] { "ADXXLFM", "Install", "ExtractCryptFile", "crypt2005XL", TARGETDIR + "Bin\\ObroVik.XL.2005.dll", TARGETDIR + "Bin\\Encrypt.exe" });


            // ADXOLUtils.dll is extracted here under the ADXOLFM tag, not ANY as in Install.
            EntryPoint.Main(new string[] { "ADXOLFM", "Install", "ExtractCryptFile", "crypt", TARGETDIR + "Bin\\ADXOLUtils.dll", TARGETDIR + "Bin\\Encrypt.exe" });




            EntryPoint.Main(new string[] { "ANY", "Install", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll" });

            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.OL.2005.dll", TARGETDIR + "Bin\\" });
            EntryPoint.Main(new string[] { "ANY", "Install", "RegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.XL.2005.dll", TARGETDIR + "Bin\\" });
            // The options string here ends with a semicolon ("COM;CODEBASE;"), unlike the 2003
            // call.
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll", "COM;CODEBASE;" });
            // Each selected edition gets one wizard entry for OL and one for XL. They share the
            // same GUID argument and wizard name, and pass no dll path.
            if (VB2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });

            }
            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS2005EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
            }
            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VB2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
            }
            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
                EntryPoint.Main(new string[] { "ADXXLFM", "Install", "Wizards", "VCS2008EXPRESS", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}", "ADXOL2005.NewFolderFormWizard" });
            }
            // dpplg80.dll is the 2005 counterpart of dpplg71.dll in Install, and is also
            // registered with "GAC;".
            EntryPoint.Main(new string[] { "ANY", "Install", "Register", "2005", TARGETDIR + "Bin\\dpplg80.dll", "GAC;" });

            // Both UncryptDirectory calls take the Encrypt.exe path. They must therefore run
            // before the DeleteFile below removes that file.
            EntryPoint.Main(new string[] { "ANY", "Install", "UncryptDirectory", TARGETDIR + "Bin\\Encrypt.exe", TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Outlook" });
            EntryPoint.Main(new string[] { "ANY", "Install", "UncryptDirectory", TARGETDIR + "Bin\\Encrypt.exe", TARGETDIR + "Sources\\OBDELIX Extensions .NET for Microsoft Excel" });


            // After this point no step uses Encrypt.exe, so it is deleted before the package
            // registrations.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });

            // Package registration, per selected edition, uses the UI dll in Bin\1033 and the same
            // GUID as the wizard entries.
            if (VB2005)
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VCS2005)
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VB2008)
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VCS2008)
                EntryPoint.Main(new string[] { "ANY", "Install", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });


            // Same AssemblyFolder name as in Install, but registered under the "2005" key
            // argument.
            EntryPoint.Main(new string[] { "ANY", "Install", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin" });


            // The 2005 .crypt files are removed at the end, as in Install.
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "Install", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });




        }

        public static void InstallVSTO(string TARGETDIR)
        {

        }

        /// <summary>
        /// Undoes Install for the 2003 components. Each add-in dll is unregistered before it is
        /// deleted, so the unregister step still finds the file on disk.
        /// </summary>
        public static void Uninstall(string TARGETDIR)
        {
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.OL.2003.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\ObroVik.XL.2003.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.dll" });
            // VelbeNia.2003.dll is unregistered through UnRegisterAssembly before its file is
            // deleted two steps later.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2003", TARGETDIR + "Bin\\VelbeNia.2003.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ADXOLUtils.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\VelbeNia.2003.dll" });
            // Wizard removal takes only the edition string, with no dll path or wizard name.
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "2003" });
            EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "2003" });
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "CHR2003" });

            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXMSOCommand", "2003" });
            EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "ADXMSOCommand", "2003" });
            // dpplg71.dll is removed through UnRegisterComponent, not through the Register command
            // used to add it.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2003", TARGETDIR + "Bin\\dpplg71.dll" });

            // Encrypt.exe is deleted here as well, because the Install series leaves it in Bin.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });


            EntryPoint.Main(new string[] { "ANY", "UnInstall", "AssemblyFolder", "2003", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2003.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2003.crypt" });

            // Removes the QDemo and Images folders under TARGETDIR, not under Bin.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "QDemo" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "Images" });
            // Utils.dll is passed to ADXOLUTILS under the ADXOLFM tag, while Install uses the ANY
            // tag.
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll" });






        }

        /// <summary>
        /// Undoes InstallExpress. The same four flags decide which Express editions have their
        /// wizard and package entries removed, and the common steps always run.
        /// </summary>
        public static void UninstallExpress(string TARGETDIR, bool VCS2005, bool VB2005, bool VCS2008, bool VB2008)
        {
            // Both 2005 dlls are unregistered first and then deleted, in the same order as in
            // Uninstall.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.OL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\ObroVik.XL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.dll" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.dll" });

            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ADXOLUtils.dll" });

            // Each selected edition has its OL and XL wizard entries removed, with only the
            // edition string as argument.
            if (VB2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB2005EXPRESS" });
            }
            if (VCS2005)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS2005EXPRESS" });
            }
            if (VB2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VB2008EXPRESS" });
            }
            if (VCS2008)
            {
                EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
                EntryPoint.Main(new string[] { "ADXXLFM", "UnInstall", "Wizards", "VCS2008EXPRESS" });
            }

            // dpplg80.dll is unregistered by path with the "2005" version argument.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterComponent", "2005", TARGETDIR + "Bin\\dpplg80.dll" });

            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\Encrypt.exe" });

            // The same RegisterPackage command used at install time is sent here with the
            // UnInstall action. It takes the same dll path and GUID arguments.
            if (VB2005)
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VCS2005)
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS2005EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VB2008)
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VB2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });
            if (VCS2008)
                EntryPoint.Main(new string[] { "ANY", "UnInstall", "RegisterPackage", "VCS2008EXPRESS", TARGETDIR + "Bin\\1033\\VelbeNiaUI.dll", "{ADE6F0D5-1005-406d-B0BF-F9879F000005}" });

            // Removes the AssemblyFolder entry under the "2005" argument, matching the one
            // InstallExpress added.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "AssemblyFolder", "2005", "OBDELIX Extensions .NET for Microsoft Outlook", TARGETDIR + "Bin" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.OL.2005.crypt" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteFile", TARGETDIR + "Bin\\ObroVik.XL.2005.crypt" });

            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "QDemo" });
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "DeleteDir", TARGETDIR + "Images" });
            // VelbeNia.2005.dll is unregistered as an assembly here. Unlike in Uninstall, no
            // DeleteFile step for it follows.
            EntryPoint.Main(new string[] { "ANY", "UnInstall", "UnRegisterAssembly", "2005", TARGETDIR + "Bin\\VelbeNia.2005.dll" });
            EntryPoint.Main(new string[] { "ADXOLFM", "UnInstall", "ADXOLUTILS", TARGETDIR + "Bin\\Utils.dll" });

        }

        public static void UninstallVSTO(string TARGETDIR)
        {

        }

    }
}
