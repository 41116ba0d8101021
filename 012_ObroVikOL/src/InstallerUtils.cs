/*
 * Writes and removes Windows registry entries for an installer. One group registers three COM
 * classes and their type library under HKEY_CLASSES_ROOT. Another writes per-product plugin and
 * command keys under HKLM\<SWKey>\<CompanyName>\<InsProdKey>, and the rest handle Visual Studio
 * package keys, AssemblyFolders entries and per-user activation keys. An index string such as
 * "2005" or "VB2008EXPRESS" chooses which product key or keys a dispatcher passes on, and
 * "2005EXPRESS" and "2008EXPRESS" fan out to both a VB and a C# Express key. Version checks scan
 * installed subkey names, parse the version from the second comma field, keep the newest and
 * compare it with a minimum. The plugin unregister methods finish with CleanCompanyKey, which
 * removes parent keys left empty, working bottom-up.
 */
using System;
using System.Resources;
using System.IO;

using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection.Emit;

namespace ObroVik.OL
{
	/// <summary>
	/// All members are static and the class keeps no fields. Each call opens, writes and closes its
	/// own registry handles, so nothing carries over between calls except what is already in the
	/// registry. Most methods swallow registry exceptions and return normally. The MSO command
	/// methods and the activation and cleanup helpers let exceptions reach the caller.
	/// </summary>
	public class InstallerUtils 
	{
        #region Utils registration
        /// <summary>
        /// Registers three COM classes and their type library under HKEY_CLASSES_ROOT in a fixed
        /// order: the ProgID keys for DTTools, TemplateGenerator and WizardGenerator, then the
        /// matching CLSID keys, then the TypeLib key. Each block first checks whether its key is
        /// already present and skips itself if so, so a second run never rewrites binPath or any
        /// other value. binPath is the in-process server file and is also recorded as the type
        /// library file.
        /// </summary>
        public static void RegisterOBDELIXUtils(string binPath, UtilsParams typeLib)
        {
            // A single empty catch covers the whole method. An exception in one block leaves
            // everything written before it in place and skips every block after it, and the caller
            // gets no signal of the failure.
            try 
            {
                // Here exists is true while the key is still missing. Finding the key flips it to
                // false, and the block below is then skipped.
                bool exists = true;
                // OpenSubKey returns null for a missing key, and using skips Dispose on null, so
                // this probe does not throw for an absent ProgID.
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsDTTools_FULLNAME, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsDTTools_FULLNAME)) 
                    {
                        if (key != null) 
                        {
                            // The ProgID's default value is its display name. This one is a fixed
                            // string, while the two ProgID blocks below build theirs from the
                            // *_NAME fields. The CLSID subkey ties the ProgID to the class key
                            // written further down.
                            key.SetValue(string.Empty, "DTTools Object");
                            using (RegistryKey subkey = key.CreateSubKey("CLSID")) 
                            {
                                if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsDTTools_CLSID);
                            }
                        }
                    }
                }

                // Same inverted presence check, now for the TemplateGenerator ProgID.
                exists = true;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsTemplateGenerator_FULLNAME, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsTemplateGenerator_FULLNAME)) 
                    {
                        if (key != null) 
                        {
                            key.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_NAME + " Object");
                            using (RegistryKey subkey = key.CreateSubKey("CLSID")) 
                            {
                                if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_CLSID);
                            }
                        }
                    }

                }

                exists = true;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsWizardGenerator_FULLNAME, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(typeLib.UtilsWizardGenerator_FULLNAME)) 
                    {
                        if (key != null) 
                        {
                            key.SetValue(string.Empty, typeLib.UtilsWizardGenerator_NAME + " Object");
                            using (RegistryKey subkey = key.CreateSubKey("CLSID")) 
                            {
                                if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsWizardGenerator_CLSID);
                            }
                        }
                    }
                }


                // The CLSID blocks start here. Each is tested by its own full path under CLSID,
                // independently of whether the ProgID block above was written, so after a partial
                // earlier run a ProgID and its class key can be in different states.
                exists = true;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsDTTools_CLSID, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    // The CLSID root is opened writable because CreateSubKey needs a writable
                    // parent. If the process lacks rights here, the exception goes to the outer
                    // catch and the remaining CLSID and TypeLib blocks are not written.
                    using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                    {
                        if (clsidKey != null) 
                        {
                            using (RegistryKey key = clsidKey.CreateSubKey(typeLib.UtilsDTTools_CLSID)) 
                            {
                                if (key != null) 
                                {
                                    key.SetValue(string.Empty, typeLib.UtilsDTTools_NAME + " Object");

                                    // The InprocServer32 default value names the file that hosts
                                    // the class. ThreadingModel "Apartment" is the standard COM
                                    // value for single-threaded-apartment objects.
                                    using (RegistryKey subkey = key.CreateSubKey("InprocServer32")) 
                                    {
                                        if (subkey != null) 
                                        {
                                            subkey.SetValue(string.Empty, binPath);
                                            subkey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    // ProgID points back to the ProgID key written above, and
                                    // TypeLib points to the entry written at the end. Version
                                    // "1.0" matches the "1.0" subkey created under that TypeLib
                                    // entry.
                                    using (RegistryKey subkey = key.CreateSubKey("ProgID")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsDTTools_FULLNAME);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("TypeLib")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("Version")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, "1.0");
                                    }
                                }
                            }
                        }
                    }
                }

                exists = true;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsWizardGenerator_CLSID, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true)) 
                    {
                        if (clsidKey != null) 
                        {
                            // Same layout as the DTTools class key: a default display value,
                            // InprocServer32 at binPath with Apartment threading, then ProgID,
                            // TypeLib and Version.
                            using (RegistryKey key = clsidKey.CreateSubKey(typeLib.UtilsWizardGenerator_CLSID)) 
                            {
                                if (key != null) 
                                {
                                    key.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_NAME + " Object");
                                    using (RegistryKey subkey = key.CreateSubKey("InprocServer32")) 
                                    {
                                        if (subkey != null) 
                                        {
                                            subkey.SetValue(string.Empty, binPath);
                                            subkey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("ProgID")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsWizardGenerator_FULLNAME);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("TypeLib")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("Version")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, "1.0");
                                    }
                                }
                            }
                        }
                    }
                }

                exists = true;
                // Same layout again, for the TemplateGenerator class key.
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsTemplateGenerator_CLSID, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true)) 
                    {
                        if (clsidKey != null) 
                        {
                            using (RegistryKey key = clsidKey.CreateSubKey(typeLib.UtilsTemplateGenerator_CLSID)) 
                            {
                                if (key != null) 
                                {
                                    key.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_NAME + " Object");
                                    using (RegistryKey subkey = key.CreateSubKey("InprocServer32")) 
                                    {
                                        if (subkey != null) 
                                        {
                                            subkey.SetValue(string.Empty, binPath);
                                            subkey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("ProgID")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.UtilsTemplateGenerator_FULLNAME);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("TypeLib")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, typeLib.TypeLibrary_ID);
                                    }
                                    using (RegistryKey subkey = key.CreateSubKey("Version")) 
                                    {
                                        if (subkey != null) subkey.SetValue(string.Empty, "1.0");
                                    }
                                }
                            }
                        }
                    }
                }

                exists = true;
                // The type library is registered last, under TypeLib\<TypeLibrary_ID>\1.0. The
                // CLSID keys above already name TypeLibrary_ID, so a failure before this point
                // leaves class keys that refer to a library entry that was never written.
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"TypeLib\" + typeLib.TypeLibrary_ID, false)) 
                {
                    if (testKey != null) exists = false;
                }

                if (exists) 
                {
                    // Despite its name, clsidKey here holds the TypeLib root. It is opened
                    // writable for the same reason as the CLSID root above.
                    using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("TypeLib", true)) 
                    {
                        if (clsidKey != null) 
                        {
                            using (RegistryKey key = clsidKey.CreateSubKey(typeLib.TypeLibrary_ID)) 
                            {
                                if (key != null) 
                                {
                                    using (RegistryKey subkey = key.CreateSubKey("1.0")) 
                                    {
                                        if (subkey != null) 
                                        {
                                            subkey.SetValue(string.Empty, typeLib.TypeLibrary_NAME + " Library");
                                            // Subkey "0" is the locale and "win32" the platform in
                                            // the usual type library layout. The win32 default
                                            // value is binPath, so the library is read from the
                                            // same file as the classes.
                                            using (RegistryKey typelibkey = subkey.CreateSubKey("0")) 
                                            {
                                                if (typelibkey != null) 
                                                {
                                                    using (RegistryKey win32key = typelibkey.CreateSubKey("win32")) 
                                                    {
                                                        if (win32key != null) 
                                                        {
                                                            win32key.SetValue(string.Empty, binPath);
                                                        }
                                                    }	
                                                }
                                            }
                                            using (RegistryKey flagskey = subkey.CreateSubKey("FLAGS")) 
                                            {
                                                if (flagskey != null) flagskey.SetValue(string.Empty, "0");
                                            }
                                            using (RegistryKey helpdirkey = subkey.CreateSubKey("HELPDIR")) 
                                            {
                                                if (helpdirkey != null) helpdirkey.SetValue(string.Empty, Path.GetDirectoryName(binPath) + @"\");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } 
            catch  
            {
            }
        }

        /// <summary>
        /// Removes the same ProgID, CLSID and TypeLib keys that RegisterOBDELIXUtils writes, in the
        /// same order. Unlike registration, each deletion has its own try/catch, so one failing key
        /// does not stop the rest. Keys are removed whatever binPath they point at, because no
        /// values are compared before deleting.
        /// </summary>
        public static void UnregisterOBDELIXUtils(UtilsParams typeLib)
        {
            try 
            {
                // Here exists has its ordinary sense: it is true only when the key is present.
                bool exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsDTTools_FULLNAME, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        // DeleteSubKeyTree removes the ProgID key together with its CLSID subkey.
                        // The existence check above keeps it from throwing for a missing key.
                        Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsDTTools_FULLNAME);				
                    } 
                    catch (System.Exception) 
                    {

                    }
                }

                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsTemplateGenerator_FULLNAME, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsTemplateGenerator_FULLNAME);				
                    } 
                    catch (System.Exception) 
                    {}
                }

                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(typeLib.UtilsWizardGenerator_FULLNAME, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(typeLib.UtilsWizardGenerator_FULLNAME);				
                    } 
                    catch (System.Exception) 
                    {}
                }

                                
                // The CLSID root must be opened writable before one of its children can be
                // deleted. The inner catch covers the delete itself, and the outer one covers
                // opening the root.
                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsDTTools_CLSID, false)) 
                {
                    if (testKey != null) exists = true;
                }
				
                if (exists)
                {
                    try 
                    {
                        using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                        {
                            if (clsidKey != null) 
                            {
                                try 
                                {
                                    clsidKey.DeleteSubKeyTree(typeLib.UtilsDTTools_CLSID);
                                } 
                                catch (System.Exception) 
                                {}
                            }
                        }
                    } 
                    catch (System.Exception) 
                    {
                    }
                }

                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsWizardGenerator_CLSID, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                        {
                            if (clsidKey != null) 
                            {
                                try 
                                {
                                    clsidKey.DeleteSubKeyTree(typeLib.UtilsWizardGenerator_CLSID);
                                } 
                                catch (System.Exception) 
                                {}
                            }
                        }
                    } 
                    catch (System.Exception) 
                    {
                    }
                }

                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeLib.UtilsTemplateGenerator_CLSID, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                        {
                            if (clsidKey != null) 
                            {
                                try 
                                {
                                    clsidKey.DeleteSubKeyTree(typeLib.UtilsTemplateGenerator_CLSID);
                                } 
                                catch (System.Exception) 
                                {}
                            }
                        }
                    } 
                    catch (System.Exception) 
                    {
                    }
                }

                // The TypeLib entry goes last, as in registration. Its version, locale, FLAGS and
                // HELPDIR subkeys are removed with it in one tree delete.
                exists = false;
                using (RegistryKey testKey = Registry.ClassesRoot.OpenSubKey(@"TypeLib\" + typeLib.TypeLibrary_ID, false)) 
                {
                    if (testKey != null) exists = true;
                }

                if (exists)
                {
                    try 
                    {
                        using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("TypeLib", true))
                        {
                            if (clsidKey != null) 
                            {
                                try 
                                {
                                    clsidKey.DeleteSubKeyTree(typeLib.TypeLibrary_ID);
                                } 
                                catch (System.Exception) 
                                {}
                            }
                        }
                    } 
                    catch (System.Exception) 
                    {
                    }
                }
            } 
            catch  
            {
            }
        }

        #endregion

        #region Check compatible versions

        /// <summary>
        /// Maps a product index to a failure message. Only "2003", "2005", "2008", "2010" and
        /// "2005EXPRESS" are handled. Any other index, including "2008EXPRESS", falls through the
        /// switch and returns false with exceptionMessage left empty. On success exceptionMessage
        /// is also empty.
        /// </summary>
        internal static bool CheckObroVikMSOCompatibleVersion(string index, out string exceptionMessage, string MinADXMSOVersion) 
		{
			exceptionMessage = "";
			bool retval = false;
			switch (index) 
			{
				case "2003":
					retval = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
					// The Consts message is used as a format string with MinADXMSOVersion as its
					// argument, so the resulting text can include the required minimum.
					if (!retval) exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2003, MinADXMSOVersion);
					break;
				case "2005":
					retval = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
					if (!retval) exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2005, MinADXMSOVersion);
					break;
				case "2008":
					retval = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
					if (!retval) exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2008, MinADXMSOVersion);
					break;
				case "2010":
					retval = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
					if (!retval) exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2010, MinADXMSOVersion);
					break;
				case "2005EXPRESS":
					retval = CheckObroVikMSO_CompatibleVersion(index, MinADXMSOVersion);
					if (!retval) exceptionMessage = string.Format(Consts.msgNotCompatibleVersion_ADXMSO2005Express, MinADXMSOVersion);
					break;
			}
			return retval;
		}

		internal static bool CheckObroVikMSO_CompatibleVersion(string index, string MinADXMSOVersion) 
		{
			// These start at 0 and stay 0 for an index not matched below. The final else then
			// compares 0.0.0 against the minimum, which passes only for a minimum of 0.0.0.x or
			// one that did not parse.
			int MajorVersion = 0;
			int MinorVersion = 0;
			int Revision = 0;
			int BuildNumber = 0;

			int MinMajorVersion;
			int MinMinorVersion;
			int MinRevision;
			int MinBuildNumber;

			// A minimum that does not parse into four numbers becomes -1.-1.-1.-1. With that
			// minimum every check passes, even when no installed entry was found, because -1
			// equals -1 on all three compared fields.
			ParseVersion(MinADXMSOVersion, out MinMajorVersion, out MinMinorVersion, out MinRevision, out MinBuildNumber);

			if(index == "2003") 
			{
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				return CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);
			} 
			else if(index == "2005") 
			{
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				return CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);
			} 
			else if (index == "2008") 
			{
				// 2008 and 2010 read the same "ObroVik.MSO.2005," entries under ObroVikKey as
				// 2005. Only the caller's message template differs between them.
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				return CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);
			} 
			else if (index == "2010") 
			{
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				return CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);
			} 
			else if(index == "2005EXPRESS") 
			{
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVB2005ExpressKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				bool resvb = CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);

				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVCS2005ExpressKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				bool rescs = CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);

				return resvb || rescs;
			}
			else if(index == "2008EXPRESS") 
			{
				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVB2008ExpressKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				bool resvb = CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);

				ExtractVersion(OBDELIX_LastInstalledVersionFull(Consts.ObroVikVCS2008ExpressKey, "ObroVik.MSO.2005,"), out MajorVersion, out MinorVersion, out Revision, out BuildNumber);
				bool rescs = CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);

				return resvb || rescs;
			}
			else return CompareVersions(MajorVersion, MinorVersion, Revision, BuildNumber, MinMajorVersion, MinMinorVersion, MinRevision, MinBuildNumber);
		}

		internal static bool CompareVersions(int MajorVersion, int MinorVersion, int Revision, int BuildNumber, int MinMajorVersion, int MinMinorVersion, int MinRevision, int MinBuildNumber) 
		{
			if (MajorVersion > MinMajorVersion) return true;
			else if (MajorVersion == MinMajorVersion && MinorVersion > MinMinorVersion) return true;
			else if (MajorVersion == MinMajorVersion && MinorVersion == MinMinorVersion && Revision >= MinRevision) return true;
			return false;
		}

        #endregion

        #region Register\Unregister OBDELIXOlFormsManagerCommand

        /// <summary>
        /// All yearly indexes share ObroVikKey. "2005EXPRESS" and "2008EXPRESS" register under
        /// both the VB and the C# Express keys, while the VB/VCS indexes name one key. An unknown
        /// index shows a message box and registers nothing.
        /// </summary>
        internal static void AddOBDELIXOlFormsManagerCommandToAddinModule(string index, string InstallDir) 
		{
			// The four yearly indexes write to the same ObroVikKey, so registering for one of them
			// registers for all. The MessageBox in the default case blocks until the user closes
			// it.
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikKey, InstallDir);
					break;
				case "2005EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "2008EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				case "VB2005EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					break;
				case "VCS2005EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "VB2008EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					break;
				case "VCS2008EXPRESS":
					RegisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				default:
					MessageBox.Show("AddOBDELIXOlFormsManagerCommandToAddinModule: Unknown index - " + index);
					break;
			}
		}

		/// <summary>
		/// Same index-to-key dispatch as the Outlook method above, writing the Excel plugin key
		/// through RegisterOBDELIXXlFormsManager.
		/// </summary>
		internal static void AddOBDELIXXlFormsManagerCommandToAddinModule(string index, string InstallDir) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikKey, InstallDir);
					break;
				case "2005EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "2008EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				case "VB2005EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					break;
				case "VCS2005EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "VB2008EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					break;
				case "VCS2008EXPRESS":
					RegisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				default:
					MessageBox.Show("AddOBDELIXXlFormsManagerCommandToAddinModule: Unknown index - " + index);
					break;
			}
		}

		/// <summary>
		/// Same dispatch for Word, through RegisterOBDELIXWdFormsManager.
		/// </summary>
		internal static void AddOBDELIXWdFormsManagerCommandToAddinModule(string index, string InstallDir) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikKey, InstallDir);
					break;
				case "2005EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "2008EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				case "VB2005EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					break;
				case "VCS2005EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "VB2008EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					break;
				case "VCS2008EXPRESS":
					RegisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				default:
					MessageBox.Show("AddOBDELIXWdFormsManagerCommandToAddinModule: Unknown index = " + index);
					break;
			}
		}

		/// <summary>
		/// Same dispatch for PowerPoint, through RegisterOBDELIXPpFormsManager.
		/// </summary>
		internal static void AddOBDELIXPpFormsManagerCommandToAddinModule(string index, string InstallDir) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikKey, InstallDir);
					break;
				case "2005EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "2008EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				case "VB2005EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey, InstallDir);
					break;
				case "VCS2005EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey, InstallDir);
					break;
				case "VB2008EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey, InstallDir);
					break;
				case "VCS2008EXPRESS":
					RegisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey, InstallDir);
					break;
				default:
					MessageBox.Show("AddOBDELIXPpFormsManagerCommandToAddinModule: Unknown index: " + index);
					break;
			}
		}

		/// <summary>
		/// Mirror of the Outlook add dispatch. Each unregister call also prunes empty parent keys
		/// through CleanCompanyKey, so "2005EXPRESS" cleans both Express product keys. Because the
		/// yearly indexes share ObroVikKey, removing the plugin for one year removes it for all of
		/// them.
		/// </summary>
		internal static void DeleteOBDELIXOlFormsManagerCommand(string index) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikKey);
					break;
				case "2005EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey);
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "2008EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey);
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				case "VB2005EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2005ExpressKey);
					break;
				case "VCS2005EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "VB2008EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVB2008ExpressKey);
					break;
				case "VCS2008EXPRESS":
					UnregisterOBDELIXOlFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				default:
					MessageBox.Show("DeleteOBDELIXOlFormsManagerCommand: Unknown version - " + index);
					break;
			}
		}

		/// <summary>
		/// Excel counterpart of DeleteOBDELIXOlFormsManagerCommand, with the same index-to-key
		/// mapping.
		/// </summary>
		internal static void DeleteOBDELIXXlFormsManagerCommand(string index) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikKey);
					break;
				case "2005EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey);
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "2008EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey);
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				case "VB2005EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2005ExpressKey);
					break;
				case "VCS2005EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "VB2008EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVB2008ExpressKey);
					break;
				case "VCS2008EXPRESS":
					UnregisterOBDELIXXlFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				default:
					MessageBox.Show("DeleteOBDELIXXlFormsManagerCommand: Unknown index - " + index);
					break;
			}
		}

		/// <summary>
		/// Word counterpart of DeleteOBDELIXOlFormsManagerCommand, with the same index-to-key
		/// mapping.
		/// </summary>
		internal static void DeleteOBDELIXWdFormsManagerCommand(string index) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikKey);
					break;
				case "2005EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey);
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "2008EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey);
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				case "VB2005EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2005ExpressKey);
					break;
				case "VCS2005EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "VB2008EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVB2008ExpressKey);
					break;
				case "VCS2008EXPRESS":
					UnregisterOBDELIXWdFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				default:
					MessageBox.Show("DeleteOBDELIXWdFormsManagerCommand: Unknown index - " + index);
					break;
			}
		}

		/// <summary>
		/// PowerPoint counterpart of DeleteOBDELIXOlFormsManagerCommand, with the same index-to-key
		/// mapping.
		/// </summary>
		internal static void DeleteOBDELIXPpFormsManagerCommand(string index) 
		{
			switch (index) 
			{
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikKey);
					break;
				case "2005EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey);
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "2008EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey);
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				case "VB2005EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2005ExpressKey);
					break;
				case "VCS2005EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2005ExpressKey);
					break;
				case "VB2008EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVB2008ExpressKey);
					break;
				case "VCS2008EXPRESS":
					UnregisterOBDELIXPpFormsManager(Consts.ObroVikVCS2008ExpressKey);
					break;
				default:
					MessageBox.Show("DeleteOBDELIXPpFormsManagerCommand: Unknown index - " + index);
					break;
			}
		}

		#region MSO

		/// <summary>
		/// There is no catch here. Every level from Software down to the newest "ObroVik.MSO,"
		/// entry must exist, or the chained calls throw to the caller. Only the Outlook version
		/// subtree under that entry is removed.
		/// </summary>
		internal static void DeleteADXMSO_Command() 
		{
			// The last OpenSubKey takes the full name of the newest "ObroVik.MSO," entry, as
			// chosen by AddADXMSO_LastInstalledVersionFull. It is opened writable so that a
			// subtree beneath it can be deleted.
			RegistryKey RegKeyMSO = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(InstallerUtils.AddADXMSO_LastInstalledVersionFull(), true);
			if(RegKeyMSO != null) 
			{
				// DeleteSubKeyTree throws when the named subkey is missing, so it runs only after
				// this existence check.
				if(RegKeyMSO.OpenSubKey(Consts.ADXXNETOLVersionFull) != null)
					RegKeyMSO.DeleteSubKeyTree(Consts.ADXXNETOLVersionFull);

				RegKeyMSO.Close();
			}
		}

		/// <summary>
		/// Adds the Outlook forms-manager command beneath the newest "ObroVik.MSO," entry of
		/// ObroVikKey, with the same precondition as DeleteADXMSO_Command. Existing keys are
		/// reused and their default value is overwritten.
		/// </summary>
		internal static void AddOBDELIXOlFormsManagerMSO_Command() 
		{
			RegistryKey RegKeyMSO = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(InstallerUtils.AddADXMSO_LastInstalledVersionFull(), true);
			if(RegKeyMSO != null) 
			{
				// The chain goes version key, then Commands, then the command key. Each level is
				// closed after its children, innermost first.
				RegistryKey RegKeyMSOVersion = RegKeyMSO.CreateSubKey(Consts.ADXXNETOLVersionFull);
				if(RegKeyMSOVersion != null) 
				{
					RegistryKey RegKeyMSOCommand = RegKeyMSOVersion.CreateSubKey("Commands");
					if(RegKeyMSOCommand != null) 
					{
						RegistryKey RegKeyADXOLCommand = RegKeyMSOCommand.CreateSubKey(Consts.commandNewADXOLFormsManager);
						if(RegKeyADXOLCommand != null) 
						{
							// The command's default value here is a fixed type-name string.
							// RegisterOBDELIXOlFormsManager, by contrast, takes its value from
							// Consts.OBDELIXOlFormsManagerType.
							RegKeyADXOLCommand.SetValue("", "ObroVik.OL.OBDELIXOlFormsManager");
							RegKeyADXOLCommand.Close();
						}
						RegKeyMSOCommand.Close();
					}
					RegKeyMSOVersion.Close();
				}
				RegKeyMSO.Close();
			}
		}

		/// <summary>
		/// Excel counterpart of AddOBDELIXOlFormsManagerMSO_Command, under the Excel version key.
		/// </summary>
		internal static void AddOBDELIXXlFormsManagerMSO_Command() 
		{
			RegistryKey RegKeyMSO = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(InstallerUtils.AddADXMSO_LastInstalledVersionFull(), true);
			if(RegKeyMSO != null) 
			{
				RegistryKey RegKeyMSOVersion = RegKeyMSO.CreateSubKey(Consts.ADXXNETXLVersionFull);
				if(RegKeyMSOVersion != null) 
				{
					RegistryKey RegKeyMSOCommand = RegKeyMSOVersion.CreateSubKey("Commands");
					if(RegKeyMSOCommand != null) 
					{
						RegistryKey RegKeyADXXLCommand = RegKeyMSOCommand.CreateSubKey(Consts.commandNewADXXLFormsManager);
						if(RegKeyADXXLCommand != null) 
						{
							// A fixed type-name string, as in the Outlook method.
							// RegisterOBDELIXXlFormsManager uses Consts.OBDELIXXlFormsManagerType
							// instead.
							RegKeyADXXLCommand.SetValue("", "ObroVik.XL.OBDELIXExcelTaskPanesManager");
							RegKeyADXXLCommand.Close();
						}
						RegKeyMSOCommand.Close();
					}
					RegKeyMSOVersion.Close();
				}
				RegKeyMSO.Close();
			}		
		}

		/// <summary>
		/// Word counterpart of AddOBDELIXOlFormsManagerMSO_Command, under the Word version key.
		/// </summary>
		internal static void AddOBDELIXWdFormsManagerMSO_Command() 
		{
			RegistryKey RegKeyMSO = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(InstallerUtils.AddADXMSO_LastInstalledVersionFull(), true);
			if(RegKeyMSO != null) 
			{
				RegistryKey RegKeyMSOVersion = RegKeyMSO.CreateSubKey(Consts.ADXXNETWDVersionFull);
				if(RegKeyMSOVersion != null) 
				{
					RegistryKey RegKeyMSOCommand = RegKeyMSOVersion.CreateSubKey("Commands");
					if(RegKeyMSOCommand != null) 
					{
						RegistryKey RegKeyADXWDCommand = RegKeyMSOCommand.CreateSubKey(Consts.commandNewADXWDFormsManager);
						if(RegKeyADXWDCommand != null) 
						{
							// A fixed Word type-name string, written under the Word command key.
							RegKeyADXWDCommand.SetValue("", "ObroVik.WD.OBDELIXWordTaskPanesManager");
							RegKeyADXWDCommand.Close();
						}
						RegKeyMSOCommand.Close();
					}
					RegKeyMSOVersion.Close();
				}
				RegKeyMSO.Close();
			}
		}

		/// <summary>
		/// PowerPoint counterpart of AddOBDELIXOlFormsManagerMSO_Command, under the PowerPoint
		/// version key.
		/// </summary>
		internal static void AddOBDELIXPpFormsManagerMSO_Command() 
		{
			RegistryKey RegKeyMSO = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(InstallerUtils.AddADXMSO_LastInstalledVersionFull(), true);
			if(RegKeyMSO != null) 
			{
				RegistryKey RegKeyMSOVersion = RegKeyMSO.CreateSubKey(Consts.ADXXNETPPVersionFull);
				if(RegKeyMSOVersion != null) 
				{
					RegistryKey RegKeyMSOCommand = RegKeyMSOVersion.CreateSubKey("Commands");
					if(RegKeyMSOCommand != null) 
					{
						RegistryKey RegKeyADXPPCommand = RegKeyMSOCommand.CreateSubKey(Consts.commandNewADXPPFormsManager);
						if(RegKeyADXPPCommand != null) 
						{
							// A fixed PowerPoint type-name string, written under the PowerPoint
							// command key.
							RegKeyADXPPCommand.SetValue("", "ObroVik.PP.OBDELIXPowerPointTaskPanesManager");
							RegKeyADXPPCommand.Close();
						}
						RegKeyMSOCommand.Close();
					}
					RegKeyMSOVersion.Close();
				}
				RegKeyMSO.Close();
			}
		}

		#endregion
        
        /// <summary>
        /// Writes the Outlook plugin entry under
        /// HKLM\&lt;SWKey&gt;\&lt;CompanyName&gt;\&lt;InsProdKey&gt;\&lt;ProductKey&gt;\&lt;PluginsKey&gt;\&lt;ADXXOLProductName&gt;.
        /// The first three levels are opened and must already exist, while ProductKey and
        /// everything below it are created when missing. The plugin key gets its version name,
        /// product version and install directory. A Commands subkey under it holds the command key,
        /// whose default value is the forms-manager type.
        /// </summary>
        internal static void RegisterOBDELIXOlFormsManager(string ProductKey, string InstallDir) 
		{
			RegistryKey regPlugins = null;
            // A missing upper level makes OpenSubKey return null, and the next call in the chain
            // then throws. The catch turns that into null, so the method writes nothing and
            // returns quietly.
            try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).CreateSubKey(ProductKey).CreateSubKey(Consts.PluginsKey).CreateSubKey(Consts.ADXXOLProductName); }
			catch { regPlugins = null; }
            if(regPlugins != null) 
			{
				// These three values are overwritten on every call, so re-registering updates
				// InstallDir and the recorded version.
				regPlugins.SetValue("", Consts.ADXXNETOLVersionFull);	
				regPlugins.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
				regPlugins.SetValue(Consts.InstallDirValue, InstallDir);

				RegistryKey regCommands = regPlugins.CreateSubKey(Consts.CommandsKey);
				if(regCommands != null) 
				{
					// The Commands key's default value repeats the plugin version name written
					// above.
					regCommands.SetValue("", Consts.ADXXNETOLVersionFull);
					RegistryKey regNewADXOLFormsManager = regCommands.CreateSubKey(Consts.commandNewADXOLFormsManager);
					if(regNewADXOLFormsManager != null) 
					{
						regNewADXOLFormsManager.SetValue("", Consts.OBDELIXOlFormsManagerType);
						regNewADXOLFormsManager.Close();
					}
					regCommands.Close();
				}
				regPlugins.Close();
			}
		}

		/// <summary>
		/// Excel counterpart of RegisterOBDELIXOlFormsManager. It follows the same path rules,
		/// using the Excel product name, version name, command name and type.
		/// </summary>
		internal static void RegisterOBDELIXXlFormsManager(string ProductKey, string InstallDir) 
		{
			RegistryKey regPlugins = null;
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).CreateSubKey(ProductKey).CreateSubKey(Consts.PluginsKey).CreateSubKey(Consts.ADXXXLProductName); }
			catch { regPlugins = null; }
            if(regPlugins != null) 
			{
				regPlugins.SetValue("", Consts.ADXXNETXLVersionFull);	
				regPlugins.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
				regPlugins.SetValue(Consts.InstallDirValue, InstallDir);

				RegistryKey regCommands = regPlugins.CreateSubKey(Consts.CommandsKey);
				if(regCommands != null) 
				{
					regCommands.SetValue("", Consts.ADXXNETXLVersionFull);
					RegistryKey regNewOBDELIXXlFormsManager = regCommands.CreateSubKey(Consts.commandNewADXXLFormsManager);
					if(regNewOBDELIXXlFormsManager != null) 
					{
						regNewOBDELIXXlFormsManager.SetValue("", Consts.OBDELIXXlFormsManagerType);
						regNewOBDELIXXlFormsManager.Close();
					}
					regCommands.Close();
				}
				regPlugins.Close();
			}
		}

		/// <summary>
		/// Word counterpart of RegisterOBDELIXOlFormsManager, with the same path rules and value
		/// layout.
		/// </summary>
		internal static void RegisterOBDELIXWdFormsManager(string ProductKey, string InstallDir) 
		{
			RegistryKey regPlugins = null;
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).CreateSubKey(ProductKey).CreateSubKey(Consts.PluginsKey).CreateSubKey(Consts.ADXXWDProductName); }
			catch { regPlugins = null; }
            if(regPlugins != null) 
			{
				regPlugins.SetValue("", Consts.ADXXNETWDVersionFull);
				regPlugins.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
				regPlugins.SetValue(Consts.InstallDirValue, InstallDir);
				
				RegistryKey regCommands = regPlugins.CreateSubKey(Consts.CommandsKey);
				if(regCommands != null) 
				{
					regCommands.SetValue("", Consts.ADXXNETWDVersionFull);

					RegistryKey regNewOBDELIXWdFormsManager = regCommands.CreateSubKey(Consts.commandNewADXWDFormsManager);
					if(regNewOBDELIXWdFormsManager != null) 
					{
						regNewOBDELIXWdFormsManager.SetValue("", Consts.OBDELIXWdFormsManagerType);
						regNewOBDELIXWdFormsManager.Close();
					}
					regCommands.Close();
				}
				
				regPlugins.Close();
			}
		}

		/// <summary>
		/// PowerPoint counterpart of RegisterOBDELIXOlFormsManager, with the same path rules and
		/// value layout.
		/// </summary>
		internal static void RegisterOBDELIXPpFormsManager(string ProductKey, string InstallDir) 
		{
			RegistryKey regPlugins = null;
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).CreateSubKey(ProductKey).CreateSubKey(Consts.PluginsKey).CreateSubKey(Consts.ADXXPPProductName); }
			catch { regPlugins = null; }
            if(regPlugins != null) 
			{
				regPlugins.SetValue("", Consts.ADXXNETPPVersionFull);
				regPlugins.SetValue(Consts.VersionValue, Consts.ProductVersionAndPackage);
				regPlugins.SetValue(Consts.InstallDirValue, InstallDir);
				
				RegistryKey regCommands = regPlugins.CreateSubKey(Consts.CommandsKey);
				if(regCommands != null) 
				{
					regCommands.SetValue("", Consts.ADXXNETPPVersionFull);

					RegistryKey regNewOBDELIXXlFormsManager = regCommands.CreateSubKey(Consts.commandNewADXPPFormsManager);
					if(regNewOBDELIXXlFormsManager != null) 
					{
						regNewOBDELIXXlFormsManager.SetValue("", Consts.OBDELIXPpFormsManagerType);
						regNewOBDELIXXlFormsManager.Close();
					}
					regCommands.Close();
				}
				
				regPlugins.Close();
			}
		}


		/// <summary>
		/// Deletes SubKey only when Key is not null, SubKey exists and SubKey has no child keys.
		/// Values do not count, so a key that still holds values but has no subkeys is deleted. A
		/// null Key is a no-op.
		/// </summary>
		internal static void CleanSubKey(RegistryKey Key, string SubKey) 
		{
			if((Key != null) && (Key.OpenSubKey(SubKey) != null) && (Key.OpenSubKey(SubKey).SubKeyCount == 0))
				Key.DeleteSubKey(SubKey);
		}

		/// <summary>
		/// Prunes empty keys bottom-up along SWKey\CompanyName\InsProdKey\ProductKey: first
		/// PluginsKey under the product, then the product key, then InsProdKey, then CompanyName.
		/// The order matters because a parent can only be empty after its child is gone. Example:
		/// with only an empty Plugins key under ProductKey and no sibling products, all four levels
		/// are removed; if another product key exists, removal stops after ProductKey.
		/// </summary>
		internal static void CleanCompanyKey(string ProductKey) 
		{
			RegistryKey RegKey = null;

			// Each level is opened writable because CleanSubKey deletes children through the
			// parent handle.
			RegKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true);
			if(RegKey != null) 
			{
				RegistryKey RegKey2 = RegKey.OpenSubKey(Consts.CompanyName, true);
				if(RegKey2 != null) 
				{
					RegistryKey RegKey3 = RegKey2.OpenSubKey(Consts.InsProdKey, true);
					if(RegKey3 != null) 
					{
						RegistryKey RegKey4 = RegKey3.OpenSubKey(ProductKey, true);
						if(RegKey4 != null) 
						{
							CleanSubKey(RegKey4, Consts.PluginsKey);
							// Each child handle is closed before its parent tries to delete it.
							RegKey4.Close();
						}
						CleanSubKey(RegKey3, ProductKey);
						RegKey3.Close();
					}
					CleanSubKey(RegKey2, Consts.InsProdKey);
					RegKey2.Close();
				}
				CleanSubKey(RegKey, Consts.CompanyName);
				RegKey.Close();
			}
		}

		/// <summary>
		/// Removes two fixed activation subkeys under HKCU\&lt;SWKey&gt;\Pelnonia. It then prunes
		/// CompanyName under HKCU\&lt;SWKey&gt; if no child keys are left there. DeleteSubKey is
		/// used rather than the tree form, so an activation key with subkeys of its own throws to
		/// the caller.
		/// </summary>
		internal static void DeleteActivationOldVersion() 
		{
			RegistryKey RegKey = null;

			RegKey = Registry.CurrentUser.OpenSubKey(Consts.SWKey, true);
			if(RegKey != null) 
			{
				RegistryKey RegKey2 = RegKey.OpenSubKey("Pelnonia", true);
				if(RegKey2 != null) 
				{
					if(RegKey2.OpenSubKey("OBDELIX2_OL_NET_FULL") != null)
						RegKey2.DeleteSubKey("OBDELIX2_OL_NET_FULL");

					if(RegKey2.OpenSubKey("OBDELIX2_OL_NET") != null)
						RegKey2.DeleteSubKey("OBDELIX2_OL_NET");

					RegKey2.Close();
				}
			}
			CleanSubKey(RegKey, Consts.CompanyName);
			RegKey.Close();
		}

		/// <summary>
		/// Removes the ProductNameForActivation subkey under
		/// HKCU\&lt;SWKey&gt;\&lt;CompanyName&gt;, then prunes CompanyName if nothing else is left
		/// under it. Exceptions are not caught here, and DeleteSubKey throws if the activation key
		/// has subkeys.
		/// </summary>
		internal static void DeleteActivation() 
		{
			RegistryKey RegKey = null;

			RegKey = Registry.CurrentUser.OpenSubKey(Consts.SWKey, true);
			if(RegKey != null) 
			{
				RegistryKey RegKey2 = RegKey.OpenSubKey(Consts.CompanyName, true);
				if(RegKey2 != null) 
				{
					if(RegKey2.OpenSubKey(Consts.ProductNameForActivation) != null)
						RegKey2.DeleteSubKey(Consts.ProductNameForActivation);

					RegKey2.Close();
				}
			}
			CleanSubKey(RegKey, Consts.CompanyName);
			RegKey.Close();
		}

		/// <summary>
		/// Removes the Outlook plugin key under ProductKey\PluginsKey and deletes PluginsKey if it
		/// is then empty. It finishes with CleanCompanyKey, which also runs when the product key
		/// could not be opened.
		/// </summary>
		internal static void UnregisterOBDELIXOlFormsManager(string ProductKey) 
		{
			RegistryKey regPlugins = null;
            try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(ProductKey, true); }
			catch { regPlugins = null; }
            if(regPlugins != null) 
			{
				RegistryKey regPlugins2 = regPlugins.OpenSubKey(Consts.PluginsKey, true);
				if(regPlugins2 != null) 
				{
					if(regPlugins2.OpenSubKey(Consts.ADXXOLProductName) != null)
						regPlugins2.DeleteSubKeyTree(Consts.ADXXOLProductName);

					// Subkey names are read before the handle is closed, because a closed key
					// cannot be queried. An empty list means no other plugin remains under
					// PluginsKey.
					string[] KeyNames = regPlugins2.GetSubKeyNames();
					regPlugins2.Close();

					if(KeyNames.Length == 0) 
						regPlugins.DeleteSubKeyTree(Consts.PluginsKey);
				}

				regPlugins.Close();
			}

			// CleanCompanyKey walks the same path again and removes whatever the deletions above
			// left empty.
			CleanCompanyKey(ProductKey);
		}

		/// <summary>
		/// Excel counterpart of UnregisterOBDELIXOlFormsManager, removing the Excel product key.
		/// </summary>
		internal static void UnregisterOBDELIXXlFormsManager(string ProductKey) 
		{
			RegistryKey regPlugins = null;
			
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(ProductKey, true); }
			catch { regPlugins = null; }
			if(regPlugins != null) 
			{
				RegistryKey regPlugins2 = regPlugins.OpenSubKey(Consts.PluginsKey, true);
				if(regPlugins2 != null) 
				{
					if(regPlugins2.OpenSubKey(Consts.ADXXXLProductName) != null)
						regPlugins2.DeleteSubKeyTree(Consts.ADXXXLProductName);
					
					string[] KeyNames = regPlugins2.GetSubKeyNames();
					regPlugins2.Close();

					if(KeyNames.Length == 0) 
						regPlugins.DeleteSubKeyTree(Consts.PluginsKey);
				}
				
				regPlugins.Close();
			}

			CleanCompanyKey(ProductKey);
		}

		/// <summary>
		/// Word counterpart of UnregisterOBDELIXOlFormsManager, removing the Word product key.
		/// </summary>
		internal static void UnregisterOBDELIXWdFormsManager(string ProductKey) 
		{
			RegistryKey regPlugins = null;
			
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(ProductKey, true); }
			catch { regPlugins = null; }
			if(regPlugins != null) 
			{
				RegistryKey regPlugins2 = regPlugins.OpenSubKey(Consts.PluginsKey, true); 
				if(regPlugins2 != null) 
				{
					if(regPlugins2.OpenSubKey(Consts.ADXXWDProductName) != null)
						regPlugins2.DeleteSubKeyTree(Consts.ADXXWDProductName);
					
					string[] KeyNames = regPlugins2.GetSubKeyNames();
					regPlugins2.Close();

					if(KeyNames.Length == 0) 
						regPlugins.DeleteSubKeyTree(Consts.PluginsKey);
				}
				
				regPlugins.Close();
			}

			CleanCompanyKey(ProductKey);
		}

		/// <summary>
		/// PowerPoint counterpart of UnregisterOBDELIXOlFormsManager, removing the PowerPoint
		/// product key.
		/// </summary>
		internal static void UnregisterOBDELIXPpFormsManager(string ProductKey) 
		{
			RegistryKey regPlugins = null;
			
			try { regPlugins = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(ProductKey, true); }
			catch { regPlugins = null; }
			if(regPlugins != null) 
			{
				RegistryKey regPlugins2 = regPlugins.OpenSubKey(Consts.PluginsKey, true);
				if(regPlugins2 != null) 
				{
					if(regPlugins2.OpenSubKey(Consts.ADXXPPProductName) != null)
						regPlugins2.DeleteSubKeyTree(Consts.ADXXPPProductName);
					
					string[] KeyNames = regPlugins2.GetSubKeyNames();
					regPlugins2.Close();

					if(KeyNames.Length == 0) 
						regPlugins.DeleteSubKeyTree(Consts.PluginsKey);
				}
				
				regPlugins.Close();
			}

			CleanCompanyKey(ProductKey);
		}

		#region Utils

		internal static void ExtractVersion(string FullName, out int MajorVersion, out int MinorVersion, out int Revision, out int BuildNumber) 
		{  
			MajorVersion = 0;
			MinorVersion = 0;
			Revision = 0;
			BuildNumber = 0;
			try 
			{
				string str = ","; 
				// A name with no comma has no second part, so strAr1[1] throws and all four
				// outputs become -1. The same happens for a null name, fewer than four numbers, or
				// a non-numeric part.
				string[] strAr1 = FullName.Split(str.ToCharArray(), 4);
				string strMajor = strAr1[1];
				strMajor = strMajor.Substring(strMajor.IndexOf("=") + 1, strMajor.Length - strMajor.IndexOf("=") - 1);

				str = ".";
				// The limit of four keeps everything past the third dot in the last part. For
				// "1.2.3.4.5" the last part is "4.5", which fails to convert and turns the whole
				// result into -1.
				string[] strVer = strMajor.Split(str.ToCharArray(), 4);

				MajorVersion = Convert.ToInt32(strVer[0]);
				MinorVersion = Convert.ToInt32(strVer[1]);
				Revision = Convert.ToInt32(strVer[2]);
				BuildNumber = Convert.ToInt32(strVer[3]);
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
				string str = "."; 
				string[] strVer = version.Split(str.ToCharArray(), 4);

				MajorVersion = Convert.ToInt32(strVer[0]);
				MinorVersion = Convert.ToInt32(strVer[1]);
				Revision = Convert.ToInt32(strVer[2]);
				BuildNumber = Convert.ToInt32(strVer[3]);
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
		/// Same search as OBDELIX_LastInstalledVersionFull, fixed to ObroVikKey and the
		/// "ObroVik.MSO," prefix.
		/// </summary>
		internal static string AddADXMSO_LastInstalledVersionFull() 
		{
			RegistryKey ADXMSOKey = null;

			// Any missing level of the path makes the chain throw, and the method then returns an
			// empty string.
			try { ADXMSOKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(Consts.ObroVikKey, true); }
			catch { ADXMSOKey = null; }

			if(ADXMSOKey != null) 
			{
				int TempMajorVersion = 0;
				int TempMinorVersion = 0;
				int TempRevision = 0;
				string TempFullName = string.Empty;
				int ADXMSOMajorVersion;
				int ADXMSOMinorVersion;
				int ADXMSORevision;
				int ADXMSOBuildNumber;

				string[] ADXMSOReg = ADXMSOKey.GetSubKeyNames();
				// Names are copied before the key is closed, since the scan below needs only the
				// names.
				ADXMSOKey.Close();
				for (int i = 0; i < ADXMSOReg.Length; i++) 
				{
					if (ADXMSOReg[i].IndexOf("ObroVik.MSO,") > - 1) 
					{
						ExtractVersion(ADXMSOReg[i], out ADXMSOMajorVersion, out ADXMSOMinorVersion, out ADXMSORevision, out ADXMSOBuildNumber);
						// Same selection rule as OBDELIX_LastInstalledVersionFull. The start is
						// 0.0.0, unparsable entries are skipped, and the last of equal versions
						// wins.
						if (ADXMSOMajorVersion > TempMajorVersion || (ADXMSOMajorVersion == TempMajorVersion && ADXMSOMinorVersion > TempMinorVersion) || (ADXMSOMajorVersion == TempMajorVersion && ADXMSOMinorVersion == TempMinorVersion && ADXMSORevision >= TempRevision))
						{
							TempMajorVersion = ADXMSOMajorVersion;
							TempMinorVersion = ADXMSOMinorVersion;
							TempRevision = ADXMSORevision;
							TempFullName = ADXMSOReg[i];
						}
					}
				}
				return TempFullName;
			} 
			else return string.Empty;
		}

		/// <summary>
		/// Returns the full subkey name of the newest entry under ProductKey whose name contains
		/// AssemblyPrefix, ranking by major, minor and revision. It returns an empty string when
		/// the product key or any level above it cannot be opened, or when nothing matches.
		/// </summary>
		internal static string OBDELIX_LastInstalledVersionFull(string ProductKey, string AssemblyPrefix) 
		{
			RegistryKey RegKey = null;

			try { RegKey = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(ProductKey, true); }
			catch
			{ 
				RegKey = null;
			}

			if(RegKey != null) 
			{
				int TempMajorVersion = 0;
				int TempMinorVersion = 0;
				int TempRevision = 0;
				string TempFullName = string.Empty;
				int OBDELIXMajorVersion;
				int OBDELIXMinorVersion;
				int OBDELIXRevision;
				int OBDELIXBuildNumber;

				string[] OBDELIXInsKeys = RegKey.GetSubKeyNames();
				RegKey.Close();
				for (int i = 0; i < OBDELIXInsKeys.Length; i++) 
				{
					// This is a substring match, not a prefix test. The trailing comma in
					// "ObroVik.MSO," keeps it from matching "ObroVik.MSO.2005," entries.
					if (OBDELIXInsKeys[i].IndexOf(AssemblyPrefix) > - 1) 
					{
						ExtractVersion(OBDELIXInsKeys[i], out OBDELIXMajorVersion, out OBDELIXMinorVersion, out OBDELIXRevision, out OBDELIXBuildNumber);
						if (OBDELIXMajorVersion > TempMajorVersion || (OBDELIXMajorVersion == TempMajorVersion && OBDELIXMinorVersion > TempMinorVersion) || (OBDELIXMajorVersion == TempMajorVersion && OBDELIXMinorVersion == TempMinorVersion && OBDELIXRevision >= TempRevision))
						{
							TempMajorVersion = OBDELIXMajorVersion;
							TempMinorVersion = OBDELIXMinorVersion;
							TempRevision = OBDELIXRevision;
							TempFullName = OBDELIXInsKeys[i];
						}
					}
				}
				return TempFullName;
			} 
			else return string.Empty;
		}
		
		#endregion
        #endregion

        #region Registry Utils

        /// <summary>
        /// Forwards to RegisrtyPackage2005, which chooses the Visual Studio or Express registry
        /// branch from index.
        /// </summary>
        internal static void RegisrtyPackage(string index, string strguid, string file) 
		{
			RegisrtyPackage2005(index, strguid, file);
        }

		/// <summary>
		/// index is not used; the call goes to the two-argument overload.
		/// </summary>
		internal static void RegisrtyAssemblyFolder(string index, string name, string dir) 
		{
          	RegisrtyAssemblyFolder(name, dir);
		}

		/// <summary>
		/// index is not used; the call goes to the two-argument overload.
		/// </summary>
		internal static void UnRegisrtyAssemblyFolder(string index, string name, string dir) 
		{
			UnRegisrtyAssemblyFolder(name, dir);
		}

		/// <summary>
		/// Adds name under HKLM\&lt;SWKey&gt;\Microsoft\.NETFramework\AssemblyFolders with dir as
		/// its default value. An existing entry is left untouched, so a changed dir is not written
		/// on a second run. A missing level, or any later failure, ends the method quietly after
		/// closing the parent handle.
		/// </summary>
		internal static void RegisrtyAssemblyFolder(string name, string dir) 
		{
			RegistryKey regWAS = null;
			try 
			{
				try{ regWAS = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey(".NETFramework").OpenSubKey("AssemblyFolders", true);}
				catch{ regWAS = null; }
				if (regWAS != null) 
				{
					RegistryKey regInstalledWAS = regWAS.OpenSubKey(name);
					if (regInstalledWAS == null) 
					{
						regInstalledWAS = regWAS.CreateSubKey(name);
						if (regInstalledWAS != null) 
						{
							regInstalledWAS.SetValue("", dir);
							regInstalledWAS.Close();
						}
					}
					regWAS.Close();
				}
			} 
			catch 
			{
				if (regWAS != null) regWAS.Close();
			}
		}

		/// <summary>
		/// Adds name, with dir as its default value, under the Outlook plugin key of ObroVikKey.
		/// Only the plugin key itself needs to be writable, so the levels in between are opened
		/// read-only. An existing name entry is left as it is.
		/// </summary>
		internal static void RegisrtyInstallDirADXXOlProduct(string name, string dir) 
		{
			RegistryKey regActConList = null;
			try 
			{
				try 
				{ 
					// This first chain is read-only, and its result is replaced on the next line.
					// If any level is missing, the chain throws, the catch sets null and nothing
					// is written.
					regActConList = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName);
					regActConList = Registry.LocalMachine.OpenSubKey(Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ADXXOLProductName, true);
				}
				catch 
				{ 
					regActConList = null; 
				}

				if (regActConList != null) 
				{
					RegistryKey regInstalled = regActConList.OpenSubKey(name);
					if (regInstalled == null) 
					{
						regInstalled = regActConList.CreateSubKey(name);
						if (regInstalled != null) 
						{
							regInstalled.SetValue("", dir);
							regInstalled.Close();
						}
					}
					regActConList.Close();
				}
			} 
			catch 
			{
				if (regActConList != null) regActConList.Close();
			}
		}

		/// <summary>
		/// Deletes the AssemblyFolders entry called name; dir is not used. The subkey is deleted
		/// through its parent with DeleteSubKey, so an entry with child keys throws, and the catch
		/// only closes the parent.
		/// </summary>
		internal static void UnRegisrtyAssemblyFolder(string name, string dir) 
		{
			RegistryKey regWAS = null;
			try 
			{
				try { regWAS = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey(".NETFramework").OpenSubKey("AssemblyFolders", true);}
				catch { regWAS = null; }
				if (regWAS != null) 
				{
					RegistryKey regInstalledWAS = regWAS.OpenSubKey(name);
					if (regInstalledWAS != null) 
					{
						regWAS.DeleteSubKey(name);
						regInstalledWAS.Close();
					}

					regWAS.Close();
				}
			} 
			catch 
			{
				if (regWAS != null) regWAS.Close();
			}
		}

		/// <summary>
		/// Forwards to UnRegisrtyPackage2005 with the same arguments.
		/// </summary>
		internal static void UnRegisrtyPackage(string index, string strguid, string file) 
		{
			UnRegisrtyPackage2005(index, strguid, file);
        }

		/// <summary>
		/// Maps index to a version folder: "2005" and both 2005 Express editions use 8.0, "2008"
		/// and its Express editions use 9.0, and "2010" uses 10.0. The switch picks the
		/// VisualStudio, VBExpress or VCSExpress branch and opens
		/// &lt;branch&gt;\&lt;version&gt;\Packages writable. It then writes strguid there with a
		/// fixed description and an InprocServer32 value naming file. An existing strguid key is
		/// reused and its values overwritten.
		/// </summary>
		internal static void RegisrtyPackage2005(string index, string strguid, string file) 
		{
			string version = String.Empty;
			if (index == "2005") version = "8.0";
			if (index == "2008") version = "9.0";
			if (index == "2010") version = "10.0";
			if (index == "VB2005EXPRESS") version = "8.0";
			if (index == "VCS2005EXPRESS") version = "8.0";
			if (index == "VB2008EXPRESS") version = "9.0";
			if (index == "VCS2008EXPRESS") version = "9.0";

			RegistryKey regPackages = null;
			try 
			{
				// Indexes outside the seven listed, such as "2003" or "2005EXPRESS", go to
				// default. The error is reported through OBDELIXExceptionManager.DoError,
				// regPackages stays null and nothing is written.
				switch(index) 
				{
					case "2005":
					case "2008":
					case "2010":
						// If that version's key does not exist, a null in the chain throws, and
						// the catch returns without writing anything.
						regPackages = Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					case "VB2005EXPRESS":
					case "VB2008EXPRESS":
						regPackages = Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("VBExpress").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					case "VCS2005EXPRESS":
					case "VCS2008EXPRESS":
						regPackages = Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("VCSExpress").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					default:
						ObroVik.OL.OBDELIXExceptionManager.DoError(new System.Exception("Version is not defined."), null, "RegisrtyPackage2005");
						break;
				}

				if (regPackages != null) 
				{
					RegistryKey regObroVik = regPackages.OpenSubKey(strguid, true);
					if (regObroVik == null) regObroVik = regPackages.CreateSubKey(strguid);
					if (regObroVik != null) 
					{
						regObroVik.SetValue("", "OBDELIX Extensions .NET for Microsoft Outlook Resources Library.");
						// InprocServer32 is stored here as a named value on the package key, not
						// as a subkey.
						regObroVik.SetValue("InprocServer32", file);
						
						regObroVik.Close();
					}
					regPackages.Close();
				}
			} 
			catch 
			{
				if (regPackages != null) regPackages.Close();
			}
        }

		/// <summary>
		/// Mirrors RegisrtyPackage2005 with the same index-to-branch mapping, deleting the strguid
		/// key from Packages when it is present. file is not used.
		/// </summary>
		internal static void UnRegisrtyPackage2005(string index, string strguid, string file) 
		{
			string version = String.Empty;
			if (index == "2005") version = "8.0";
			if (index == "2008") version = "9.0";
			if (index == "2010") version = "10.0";
			if (index == "VB2005EXPRESS") version = "8.0";
			if (index == "VCS2005EXPRESS") version = "8.0";
			if (index == "VB2008EXPRESS") version = "9.0";
			if (index == "VCS2008EXPRESS") version = "9.0";

			RegistryKey regPackages = null;
			try 
			{
				switch(index) 
				{
					case "2005":
					case "2008":
					case "2010":
						regPackages = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					case "VB2005EXPRESS":
					case "VB2008EXPRESS":
						regPackages = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VBExpress").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					case "VCS2005EXPRESS":
					case "VCS2008EXPRESS":
						regPackages = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VCSExpress").OpenSubKey(version).OpenSubKey("Packages", true);
						break;
					default:
						ObroVik.OL.OBDELIXExceptionManager.DoError(new System.Exception("Version is not defined."), null, "RegisrtyPackage2005");
						break;
				}

				if (regPackages != null) 
				{
					// DeleteSubKey removes only a key without child keys. If strguid has any, the
					// exception is caught and the key stays.
					if(regPackages.OpenSubKey(strguid) != null)
						regPackages.DeleteSubKey(strguid);

					regPackages.Close();
				}
			} 
			catch 
			{
				if (regPackages != null) regPackages.Close();
			}
		}
        #endregion

	}
}
