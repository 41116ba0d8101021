/*
 * Resolves Visual Studio and Express template locations for a version string such as "9.0": some
 * methods only build relative registry key paths, and most read ItemTemplatesDir,
 * ProjectTemplatesDir, UserFolder or value names from fixed subkey chains. Every registry reader
 * opens its chain inside a catch-all, treats any failure as an absent key, returns "" in that case
 * and closes the key in a finally block. The Office-host builders (Outlook, Excel, Word,
 * PowerPoint) call a base reader to test for "", call it again to get the folder, and combine it
 * with a per-version Consts name chosen by the total flag. A separate chain runs
 * VisualStudioTemplateItemUserFolder, VSTOItemLanguageFolder, VSTOItemObroVikFolder and then
 * VSTOItemObroVikLocaleFolder; each level returns "" when the one before it did, and the last two
 * create folders on disk. All members are static, and nothing is cached, so repeated calls read
 * the registry again.
 */
namespace ObroVik.OL
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Has no fields and no instance state, so each call computes its result from the registry and
    /// file system as they are at that moment; callers that ask for several host paths in a row
    /// trigger several independent registry reads.
    /// </summary>
    internal class VSADXPaths
    {
        // VS Registry    
        public static string VBExpressPackagePath__(string vsVersion)
        {
            // Returns a relative key path with no hive, so the caller must open it under a hive.
            // For vsVersion "9.0" the result is Software\Microsoft\VBExpress\9.0\Packages. A null
            // vsVersion concatenates as empty and yields Software\Microsoft\VBExpress\\Packages;
            // nothing here checks the version.
            return "Software\\Microsoft\\VBExpress\\" + vsVersion + "\\Packages";
        }
        /// <summary>
        /// Same shape as the VBExpress path but under the VCSExpress product key, e.g. "8.0" gives
        /// Software\Microsoft\VCSExpress\8.0\Packages; no registry access takes place.
        /// </summary>
        public static string VCSExpressPackagePath__(string vsVersion)
        {
            return "Software\\Microsoft\\VCSExpress\\" + vsVersion + "\\Packages";
        }
        /// <summary>
        /// Full Visual Studio counterpart of the two Express package paths, e.g. "10.0" gives
        /// Software\Microsoft\VisualStudio\10.0\Packages; it is pure string work and does not test
        /// whether the key exists.
        /// </summary>
        public static string PackagePath__(string vsVersion)
        {
            return "Software\\Microsoft\\VisualStudio\\" + vsVersion + "\\Packages";
        }

        /// <summary>
        /// Reads the UserFolder value of
        /// Software\Microsoft\VisualStudio\&lt;version&gt;\VSTemplate\Item, starting under HKLM at
        /// Consts.SWKey, and returns it as the root of the user item-template chain. A missing key
        /// or value gives "".
        /// </summary>
        public static string VisualStudioTemplateItemUserFolder(string vsVersion)
        {
            RegistryKey key = null;

            // Versions 7.0 and 7.1 are rejected before any registry access. The throw sits outside
            // the try blocks, so it reaches callers such as VSTOItemLanguageFolder as an exception
            // rather than as an empty string. Any other string, known or not, goes on to the
            // lookup.
            if ((vsVersion == "7.1") || (vsVersion == "7.0"))
                throw new Exception(string.Format("VisualStudioTemplateUserFolder: VS {0} does not support TemplateUserFolder.", 
                    vsVersion));

            try
            {
                try
                {
                    // Each OpenSubKey returns null when a subkey is missing, and the next call on
                    // that null then throws NullReferenceException. The empty catch turns this,
                    // and any access error, into key = null, so a missing level anywhere in the
                    // chain ends in "". Only the last key is opened with writable set to false.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("VSTemplate").OpenSubKey("Item", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                    return (string)key.GetValue("UserFolder", "");
            }
            finally
            {
                // Runs on every exit path: the return above, the fall-through, and any exception
                // from the cast, so the opened key handle is released in each case.
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            // Reached only when the chain could not be opened; an existing key with no UserFolder
            // value returns "" from the branch above instead.
            return string.Empty;
        }

        /// <summary>
        /// Appends languageSubDir to the user item-template folder and returns that path only if
        /// the directory already exists; nothing is created here. Example: UserFolder C:\T and
        /// languageSubDir "Visual C#" give C:\T\Visual C# when that folder is present, otherwise
        /// "".
        /// </summary>
        public static string VSTOItemLanguageFolder(string vsVersion, string languageSubDir)
        {
            string res = string.Empty;

            // The 7.0 or 7.1 exception from this call is not caught here and passes through to the
            // caller.
            string tmp = VSADXPaths.VisualStudioTemplateItemUserFolder(vsVersion);
            // The early return matters: Path.Combine("", x) returns x alone, so without it the
            // existence check would test languageSubDir relative to the working directory and
            // could return a path outside the template tree.
            if (tmp.Length == 0) return res;

            // Path.Combine adds a separator only when needed, returns languageSubDir unchanged if
            // it is rooted, and throws ArgumentNullException for a null languageSubDir.
            res = Path.Combine(tmp, languageSubDir);
            // Only an existing directory counts. A file with the same name makes Directory.Exists
            // false, which also yields "".
            if (!Directory.Exists(res))
                return string.Empty;

            return res;
        }

        /// <summary>
        /// Returns the "ObroVik" folder inside the language folder, creating it when
        /// missing. It is only created when the language folder already exists, so this never
        /// builds the language level itself. An empty result means the language folder was not
        /// found.
        /// </summary>
        public static string VSTOItemObroVikFolder(string vsVersion, string languageSubDir)
        {
            string res = string.Empty;

            // Empty here covers a missing registry key, a missing UserFolder value and a missing
            // language folder alike; the caller cannot tell these apart.
            res = VSADXPaths.VSTOItemLanguageFolder(vsVersion, languageSubDir);
            if (res.Length > 0)
            {
                res = Path.Combine(res, "ObroVik");
                // The Exists check skips a call that has nothing to do, since CreateDirectory also
                // accepts an existing folder. IO or permission failures from CreateDirectory are
                // not caught and reach the caller.
                if (!Directory.Exists(res))
                    Directory.CreateDirectory(res);
            }
            return res;
        }

        /// <summary>
        /// Adds one more level named after the installed Visual Studio locale, creating it when
        /// missing. Example: a user folder C:\Templates\Items with languageSubDir "Visual C#" and
        /// locale "1033" gives C:\Templates\Items\Visual C#\ObroVik\1033.
        /// </summary>
        public static string VSTOItemObroVikLocaleFolder(string vsVersion, string languageSubDir)
        {
            string res = string.Empty;

            // This call may create the ObroVik folder before the locale is looked up, so that
            // folder can be left on disk even when no locale level follows.
            res = VSADXPaths.VSTOItemObroVikFolder(vsVersion, languageSubDir);
            if (res.Length > 0)
            {
                // The locale comes from a second, independent registry read. A missing
                // Setup\VS\BuildNumber key for this version still leaves a non-empty result.
                string locale = VSADXPaths.VisualStudioLocale(vsVersion);
                // With no locale found, the "ObroVik" folder is returned instead of an
                // empty string, so callers get a usable but shallower path.
                if (locale.Length == 0) return res;

                // The locale value name is used verbatim as one path segment. As at the ObroVik
                // level, creation errors are not caught and propagate.
                res = Path.Combine(res, locale);
                if (!Directory.Exists(res))
                    Directory.CreateDirectory(res);
            }
            return res;
        }

        /// <summary>
        /// Looks under Software\Microsoft\VisualStudio\&lt;version&gt;\Setup\VS\BuildNumber and
        /// returns the name of a value, not its data: the first non-empty value name the key
        /// reports. It returns "" when the key is missing or unreadable, or when the key holds only
        /// the unnamed default value. Unlike VisualStudioTemplateItemUserFolder it rejects no
        /// version up front.
        /// </summary>
        public static string VisualStudioLocale(string vsVersion)
        {
            RegistryKey key = null;

            try
            {
                try
                {
                    // Same guarded chain as the user-folder lookup: any missing subkey makes a
                    // later OpenSubKey call run on null, which the catch turns into key = null.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Setup").OpenSubKey("VS").OpenSubKey("BuildNumber", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    // GetValueNames lists the unnamed default value as an empty string, and the
                    // loop skips it. Example: names {"", "1033"} give "1033". With several named
                    // values, the first in the order the registry returns them wins.
                    string[] names = key.GetValueNames();
                    for (int i = 0; i < names.Length; i++)
                    {
                        // A key with no values, or only the default one, falls out of the loop and
                        // reaches the final return of "".
                        if (names[i] != string.Empty)
                            return names[i];
                    }
                }
            }
            finally
            {
                // Closes the key also on the early return from inside the loop, because the
                // finally runs after the return value is taken.
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS CSharp Items Templates Path
        public static string CSharpItemsTemplatesPath(string vsVersion)
        {
            // Reads ItemTemplatesDir from the C# project-type key under Projects. For 11.0, 12.0
            // and 14.0 an empty value triggers a second lookup under the VB project-type key,
            // whose path is rewritten into a C# one. Every other version with an empty value, and
            // a missing fallback key, end in "". The C# Office-host builders below depend on this
            // result, fallback included.
            RegistryKey key = null;

            try
            {
                try
                {
                    // A missing Projects subkey or C# project-type key for the version leads
                    // through the catch to key = null and the final "".
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    // A missing value gives "" through the default argument. IsNullOrEmpty then
                    // routes both a missing and an empty value to the fallback branch.
                    string res = (string)key.GetValue("ItemTemplatesDir", "");
                    if (string.IsNullOrEmpty(res))
                    {
                        // Only these three version strings get the VB-based fallback. For any
                        // other version with an empty value, this block is skipped, the key is
                        // closed in the finally and "" is returned.
                        if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                        {
                            try
                            {
                                // The C# key is closed before the variable is reassigned, because
                                // the finally only closes whatever key holds at the end. If the
                                // reopen throws, the catch sets key to null, so the already closed
                                // C# key is not closed again. Registry key names ignore case, so
                                // the lowercase f in this GUID matches the VB key used elsewhere.
                                key.Close();
                                key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45f6-A57F-5ABD9991F28F}", false);
                            }
                            catch
                            {
                                key = null;
                            }
                            if (key != null)
                            {
                                // An empty or missing VB value stays "" through both replacements
                                // and is returned as is.
                                res = (string)key.GetValue("ItemTemplatesDir", "");
                                // The two replacements must run in this order. Example:
                                // C:\VS\VB\VBProjectItems first becomes
                                // C:\VS\VB\CSharpProjectItems, then every remaining "VB" becomes
                                // "VC#", giving C:\VS\VC#\CSharpProjectItems. Reversed,
                                // "VBProjectItems" would already read "VC#ProjectItems" and the
                                // first pattern would no longer match.
                                res = res.Replace("VBProjectItems", "CSharpProjectItems");
                                res = res.Replace("VB", "VC#");
                                return res;
                            }
                        }


                    }
                    else
                        return res;

                }
            }
            finally
            {
                // key is either the C# key, the reopened VB key or null at this point, so exactly
                // the last opened handle is released.
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS CSharp Express Items Templates Path
        public static string CSharpExpressItemsTemplatesPath(string vsVersion)
        {
            // For these three versions the lookup is delegated wholesale to the per-user WDExpress
            // reader, so the HKLM VCSExpress key is never consulted for them.
            if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                return CSharpWDExpressItemsTemplatesPath(vsVersion);
            RegistryKey key = null;

            try
            {
                try
                {
                    // Other versions read the C# project-type key under the VCSExpress product key
                    // in HKLM. Unlike the full Visual Studio reader, there is no VB-based fallback
                    // here.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VCSExpress").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    // A missing value yields "" through the default, the same as a missing key.
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS CSharp Express Items Templates Path
        public static string CSharpWDExpressItemsTemplatesPath(string vsVersion)
        {
            // Reads the C# project-type key from HKEY_CURRENT_USER rather than HKLM, so the result
            // depends on the account running the code. It is used for 11.0, 12.0 and 14.0 through
            // CSharpExpressItemsTemplatesPath.
            RegistryKey key = null;

            try
            {
                try
                {
                    // The version segment is the version plus "_Config", e.g. "12.0" opens
                    // WDExpress\12.0_Config; a missing level ends in the catch and then "".
                    key = Registry.CurrentUser.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("WDExpress").OpenSubKey(vsVersion + "_Config").OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS VB Items Templates Path
        public static string VBItemsTemplatesPath(string vsVersion)
        {
            // Reads ItemTemplatesDir from the VB project-type key in full Visual Studio. It has no
            // fallback, so a missing key or value gives "". The VB Office-host builders test and
            // combine with this result.
            RegistryKey key = null;

            try
            {
                try
                {
                    // The same key that CSharpItemsTemplatesPath reopens for its 11.0 to 14.0
                    // fallback, here read without any path rewriting.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS VB Express Items Templates Path
        public static string VBExpressItemsTemplatesPath(string vsVersion)
        {
            // Mirrors the C# Express reader: these three versions go to the per-user WDExpress
            // key, and all others go to VBExpress in HKLM.
            if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                return VBWDExpressItemsTemplatesPath(vsVersion);
            RegistryKey key = null;

            try
            {
                try
                {
                    // Reads the VB project-type key under the VBExpress product key; a missing key
                    // at any level gives "".
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VBExpress").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS VB Express Items Templates Path
        public static string VBWDExpressItemsTemplatesPath(string vsVersion)
        {
            // Per-user VB counterpart of CSharpWDExpressItemsTemplatesPath, reading
            // HKEY_CURRENT_USER under WDExpress\<version>_Config.
            RegistryKey key = null;

            try
            {
                try
                {
                    // For example "14.0" opens WDExpress\14.0_Config\Projects and then the VB
                    // project-type key. The value is returned as stored, without the rewriting
                    // used in the C# fallback.
                    key = Registry.CurrentUser.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("WDExpress").OpenSubKey(vsVersion + "_Config").OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS VC Items Templates Path
        public static string VCItemsTemplatesPath(string vsVersion)
        {
            // Reads ItemTemplatesDir for the VC project-type key. No Office-host builders here
            // call it.
            RegistryKey key = null;

            try
            {
                try
                {
                    // The chain begins at the literal "Software" subkey of HKLM rather than
                    // Consts.SWKey, so it looks at that key whatever Consts.SWKey holds.
                    key = Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS JShart Items Templates Path
        public static string JShartItemsTemplatesPath(string vsVersion)
        {
            // Reads ItemTemplatesDir for the project type whose GUID is used here; a missing key
            // or value gives "".
            RegistryKey key = null;

            try
            {
                try
                {
                    // The same project-type GUID is read by JSharpProjectsTemplatesPath for
                    // ProjectTemplatesDir.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS Chrome Items Templates Path
        public static string ChromeItemsTemplatesPath(string vsVersion)
        {
            // Reads ItemTemplatesDir for the project type that the Chrome Office-host builders
            // below test and combine with.
            RegistryKey key = null;

            try
            {
                try
                {
                    // Any missing level, including a version without this project type registered,
                    // ends in "", which makes every Chrome builder return "" too.
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ItemTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS CSharp Projects Templates Path
        public static string CSharpProjectsTemplatesPath(string vsVersion)
        {
            // Opens the same C# project-type key as CSharpItemsTemplatesPath but reads
            // ProjectTemplatesDir. It has no 11.0 to 14.0 fallback, so an empty value is returned
            // as "".
            RegistryKey key = null;

            try
            {
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    // A missing value gives the default "", matching the result for a missing key.
                    return (string)key.GetValue("ProjectTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS VB Projects Templates Path
        public static string VBProjectsTemplatesPath(string vsVersion)
        {
            // Project-template counterpart of VBItemsTemplatesPath: same VB project-type key,
            // value ProjectTemplatesDir.
            RegistryKey key = null;

            try
            {
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ProjectTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS VC Projects Templates Path
        public static string VCProjectsTemplatesPath(string vsVersion)
        {
            // Reads ProjectTemplatesDir of the VC project-type key. Unlike VCItemsTemplatesPath,
            // this chain starts at Consts.SWKey.
            RegistryKey key = null;

            try
            {
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ProjectTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS JSharp Projects Templates Path
        public static string JSharpProjectsTemplatesPath(string vsVersion)
        {
            // Reads ProjectTemplatesDir for the same project-type GUID as
            // JShartItemsTemplatesPath.
            RegistryKey key = null;

            try
            {
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ProjectTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }
        // VS Chrome Projects Templates Path
        public static string ChromeProjectsTemplatesPath(string vsVersion)
        {
            // Reads ProjectTemplatesDir for the Chrome project-type key; none of the builders in
            // this class use it.
            RegistryKey key = null;

            try
            {
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}", false);
                }
                catch
                {
                    key = null;
                }
                if (key != null)
                {
                    return (string)key.GetValue("ProjectTemplatesDir", "");
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key = null;
                }
            }
            return string.Empty;
        }

        // VS OBDELIX CSharp Outlook Items Path
        public static string CSharpOBDELIXOutlookItemsPath(string vsVersion, bool total)
        {
            // The base reader runs once for this test and again inside the chosen branch, so a
            // successful call reads the registry twice, through the VB fallback both times on 11.0
            // to 14.0. total true combines with the version's ObroVikItems constant, false with
            // the Outlook one. The combined path is not checked or created on disk.
            if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    // Example: vsVersion "7.1", total false gives Path.Combine(itemsDir,
                    // Consts.CSharp71ObroVikItemsOutlook). If the registry changed between the two
                    // reads, the combined base could differ from the one just tested.
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItemsOutlook);
                }
                else if (vsVersion == "8.0")
                {
                    // Version 8.0 uses the CSharp80 constants; the match is exact string equality,
                    // so "8" or "8.00" fall through to "".
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItemsOutlook);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItemsOutlook);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItemsOutlook);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // 11.0, 12.0 and 14.0 share the CSharp11 constants. Any other version, such as
                    // 7.0 or 15.0, gets "" even when the C# items folder was found.
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItemsOutlook);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp Excel Items Path
        public static string CSharpOBDELIXExcelItemsPath(string vsVersion, bool total)
        {
            // Same version table and double registry read as the Outlook builder; total false
            // selects the version's Excel constant.
            if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItemsExcel);
                }
                else if (vsVersion == "8.0")
                {
                    // Example: vsVersion "8.0", total true gives Path.Combine(itemsDir,
                    // Consts.CSharp80ObroVikItems), the same result as the Outlook, Word and
                    // PowerPoint builders with total true.
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItemsExcel);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItemsExcel);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItemsExcel);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItemsExcel);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp Word Items Path
        public static string CSharpOBDELIXWordItemsPath(string vsVersion, bool total)
        {
            // Word variant of the same table; total false picks the version's Word constant, and
            // unknown versions get "".
            if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItemsWord);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItemsWord);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItemsWord);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItemsWord);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // As in the other C# builders, 11.0, 12.0 and 14.0 all resolve through the
                    // CSharp11 constants on top of the base path from the registry or its VB-based
                    // fallback.
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItemsWord);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp PowerPoint Items Path
        public static string CSharpOBDELIXPowerPointItemsPath(string vsVersion, bool total)
        {
            // PowerPoint variant; a "" from CSharpItemsTemplatesPath short-circuits before any
            // version test.
            if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp71ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp80ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp90ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "10.0")
                {
                    // Example: vsVersion "10.0", total false gives Path.Combine(itemsDir,
                    // Consts.CSharp10ObroVikItemsPowerPoint).
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp10ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.CSharp11ObroVikItemsPowerPoint);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        // VS OBDELIX CSharp Express Outlook Items Path
        public static string CSharpExpressOBDELIXOutlookItemsPath(string vsVersion, bool total)
        {
            // There is no 7.1 branch, so 7.1 returns "" after the base lookup. For 11.0, 12.0 and
            // 14.0 the base path comes from the per-user WDExpress key, because
            // CSharpExpressItemsTemplatesPath delegates there. The base reader runs twice on
            // success.
            if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    // Example: vsVersion "8.0", total false gives Path.Combine(expressItemsDir,
                    // Consts.CSharpExpress80ObroVikItemsOutlook).
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItemsOutlook);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItemsOutlook);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItemsOutlook);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // The three newer versions share the CSharpExpress11 constants.
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItemsOutlook);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp Express Excel Items Path
        public static string CSharpExpressOBDELIXExcelItemsPath(string vsVersion, bool total)
        {
            // Excel variant of the C# Express table, with the same 8.0 to 14.0 coverage and "" for
            // anything else.
            if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItemsExcel);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItemsExcel);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItemsExcel);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // Example: vsVersion "12.0", total true gives Path.Combine(the WDExpress
                    // ItemTemplatesDir, Consts.CSharpExpress11ObroVikItems).
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItemsExcel);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp Express Word Items Path
        public static string CSharpExpressOBDELIXWordItemsPath(string vsVersion, bool total)
        {
            // Word variant; total false selects the version's CSharpExpress Word constant.
            if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItemsWord);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItemsWord);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItemsWord);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItemsWord);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX CSharp Express PowerPoint Items Path
        public static string CSharpExpressOBDELIXPowerPointItemsPath(string vsVersion, bool total)
        {
            // PowerPoint variant. As in every builder, the result is only a combined string; no
            // directory is checked.
            if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress80ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress90ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress10ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.CSharpExpress11ObroVikItemsPowerPoint);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        // VS OBDELIX Chrome Outlook Items Path
        public static string ChromeOBDELIXOutlookItemsPath(string vsVersion, bool total)
        {
            // Chrome builders cover 7.1 to 10.0 only, so 11.0 and later return "" even when
            // ChromeItemsTemplatesPath finds a folder. Like the others, they read the base path
            // twice.
            if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    // Example: vsVersion "7.1", total true gives Path.Combine(chromeItemsDir,
                    // Consts.Chrome71ObroVikItems).
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItemsOutlook);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItemsOutlook);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItemsOutlook);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItemsOutlook);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX Chrome Excel Items Path
        public static string ChromeOBDELIXExcelItemsPath(string vsVersion, bool total)
        {
            // Excel variant of the Chrome table, with the same 7.1 to 10.0 coverage.
            if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItemsExcel);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItemsExcel);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItemsExcel);
                }
                else if (vsVersion == "10.0")
                {
                    // 10.0 is the last version in the Chrome table; anything after it reaches the
                    // else that returns "".
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItemsExcel);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX Chrome Word Items Path
        public static string ChromeOBDELIXWordItemsPath(string vsVersion, bool total)
        {
            // Word variant; total false selects the Chrome Word constant for the version.
            if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItemsWord);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItemsWord);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItemsWord);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItemsWord);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX Chrome PowerPoint Items Path
        public static string ChromeOBDELIXPowerPointItemsPath(string vsVersion, bool total)
        {
            // PowerPoint variant of the Chrome table.
            if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome71ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome80ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "10.0")
                {
                    // Example: vsVersion "10.0", total false gives Path.Combine(chromeItemsDir,
                    // Consts.Chrome10ObroVikItemsPowerPoint).
                    if (total)
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.Chrome10ObroVikItemsPowerPoint);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        // VS OBDELIX VB Outlook Items Path
        public static string VBADXOutlookItemsPath(string vsVersion, bool total)
        {
            // Same version table as the C# builders but based on VBItemsTemplatesPath and the VB
            // constants. The VB reader has no fallback, so an empty VB ItemTemplatesDir always
            // gives "" here, even on 11.0 to 14.0.
            if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    // Example: vsVersion "7.1", total false gives Path.Combine(vbItemsDir,
                    // Consts.VB71ObroVikItemsOutlook).
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsOutlook);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsOutlook);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsOutlook);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItemsOutlook);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // 11.0, 12.0 and 14.0 share the VB11 constants; other versions fall to "".
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItemsOutlook);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB Excel Items Path
        public static string VBADXExcelItemsPath(string vsVersion, bool total)
        {
            // Excel variant of the VB table; the registry is read once for the test and once for
            // the combine.
            if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsExcel);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsExcel);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsExcel);
                }
                else if (vsVersion == "10.0")
                {
                    // Example: vsVersion "10.0", total true gives Path.Combine(vbItemsDir,
                    // Consts.VB10ObroVikItems).
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItemsExcel);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItemsExcel);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB Word Items Path
        public static string VBADXWordItemsPath(string vsVersion, bool total)
        {
            // Word variant of the VB table; total false selects the version's VB Word constant.
            if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsWord);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsWord);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsWord);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItemsWord);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItemsWord);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB PowerPoint Items Path
        public static string VBADXPowerPointItemsPath(string vsVersion, bool total)
        {
            // PowerPoint variant of the VB table, with the same 7.1 to 14.0 coverage.
            if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "7.1")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB10ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.VB11ObroVikItemsPowerPoint);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        // VS OBDELIX VB Express Outlook Items Path
        public static string VBExpressOBDELIXOutlookItemsPath(string vsVersion, bool total)
        {
            // VB Express builders start at 8.0, so 7.1 returns "". For 11.0, 12.0 and 14.0 the
            // base comes from the per-user WDExpress VB key through VBExpressItemsTemplatesPath.
            if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    // Example: vsVersion "9.0" is not this branch, while "8.0" with total false
                    // gives Path.Combine(vbExpressItemsDir,
                    // Consts.VBExpress80ObroVikItemsOutlook).
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsOutlook);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsOutlook);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItemsOutlook);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItemsOutlook);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB Express Excel Items Path
        public static string VBExpressOBDELIXExcelItemsPath(string vsVersion, bool total)
        {
            // Excel variant of the VB Express table; a "" from the base reader returns before any
            // version test.
            if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsExcel);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsExcel);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItemsExcel);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    // Example: vsVersion "14.0", total false gives Path.Combine(the WDExpress VB
                    // ItemTemplatesDir, Consts.VBExpress11ObroVikItemsExcel).
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItemsExcel);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB Express Word Items Path
        public static string VBExpressOBDELIXWordItemsPath(string vsVersion, bool total)
        {
            // Word variant of the VB Express table, with 8.0 to 14.0 covered and "" otherwise.
            if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsWord);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsWord);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItemsWord);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItemsWord);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        // VS OBDELIX VB Express PowerPoint Items Path
        public static string VBExpressOBDELIXPowerPointItemsPath(string vsVersion, bool total)
        {
            // PowerPoint variant of the VB Express table. As with every builder, the combined path
            // is returned without checking that it exists on disk.
            if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
            {
                if (vsVersion == "8.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "9.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "10.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress10ObroVikItemsPowerPoint);
                }
                else if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0")
                {
                    if (total)
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItems);
                    else
                        return Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress11ObroVikItemsPowerPoint);
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
    }
}
