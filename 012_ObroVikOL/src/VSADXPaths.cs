/*
 * Resolves Visual Studio folders and registry key paths for a given version string, mostly by
 * reading values under HKEY_LOCAL_MACHINE. Most lookups walk a chain of subkeys and return an
 * empty string when any step is missing or throws, and every caller inside the class tests for
 * that empty result before going on. The template-path builders first ask a registry lookup for a
 * language's base templates directory, then append a folder name from Consts chosen by the exact
 * version string and the total flag. The VSTO chain goes from the user item-template folder to a
 * language subfolder, then an ObroVik subfolder, then a locale subfolder, creating the last two on
 * disk when they are missing.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

namespace ObroVik.OL
{
	/// <summary>
	/// Stateless holder of static helpers; nothing is cached, so every call reads the registry or
	/// file system again.
	/// </summary>
	internal class VSADXPaths
	{
		/// <summary>
		/// Builds a relative key path only and never touches the registry, so the caller decides
		/// which root to open it under; "8.0" yields Software\Microsoft\VBExpress\8.0\Packages.
		/// </summary>
		public static string VBExpressPackagePath__(string vsVersion)
		{
			return @"Software\Microsoft\VBExpress\" + vsVersion + @"\Packages";
		}

		/// <summary>
		/// Same shape as VBExpressPackagePath__, but under the VCSExpress product key.
		/// </summary>
		public static string VCSExpressPackagePath__(string vsVersion)
		{
			return @"Software\Microsoft\VCSExpress\" + vsVersion + @"\Packages";
		}

		/// <summary>
		/// Same shape for the VisualStudio product key; "9.0" gives
		/// Software\Microsoft\VisualStudio\9.0\Packages.
		/// </summary>
		public static string PackagePath__(string vsVersion)
		{
			return @"Software\Microsoft\VisualStudio\" + vsVersion + @"\Packages";
		}

        public static string VisualStudioTemplateItemUserFolder(string vsVersion)
		{
            // Only the exact strings "7.0" and "7.1" are rejected, and they throw instead of
            // returning empty, so VSTOItemLanguageFolder and the methods above it pass the
            // exception on; any other string reaches the registry.
            if (vsVersion == "7.1" || vsVersion == "7.0")
				throw new Exception(string.Format("VisualStudioTemplateUserFolder: VS {0} does not support TemplateUserFolder.", vsVersion));
			RegistryKey rkey = null;
			try
			{
				// A missing key makes OpenSubKey return null and the next call in the chain then
				// throws, which the catch turns into an empty result; only the final key is
				// checked for null explicitly, and it is opened read-only.
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("VSTemplate").OpenSubKey("Item",false);
				if (rkey != null)
				{
                    // The GetValue default makes a missing UserFolder value come back empty; a
                    // value of a non-string type makes the cast throw and also ends in empty.
                    string path = (string)rkey.GetValue("UserFolder", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				// Only the final key can be non-null here; it is closed before falling through to
				// the empty return.
				if (rkey != null)
					rkey.Close();
			}
			// Also returned when the Item key is absent, so callers can't tell a missing key from
			// an empty UserFolder value.
			return string.Empty;
		}

		public static string VSTOItemLanguageFolder(string vsVersion, string languageSubDir)
		{
			string path = string.Empty;
			// A 7.x version throws from this call rather than producing an empty path.
			string ifuf = VisualStudioTemplateItemUserFolder(vsVersion);
			if (ifuf.Length == 0)
				return path;
			path = Path.Combine(ifuf, languageSubDir);
			// This level is only checked and never created, unlike the ObroVik and locale levels;
			// a missing language folder is traced and reported as empty.
			if (! Directory.Exists(path))
			{
				Trace.WriteLine("VSTOItemLanguageFolder: '" +path + "' does not exist.");
				return string.Empty;
			}
			return path;
		}

		/// <summary>
		/// Creates the "ObroVik" subfolder on demand. Returns empty when the language folder
		/// is missing, so callers must check Length before using the path.
		/// </summary>
		public static string VSTOItemObroVikFolder(string vsVersion, string languageSubDir)
		{
			string path = string.Empty;
			path = VSTOItemLanguageFolder(vsVersion, languageSubDir);
			if (path.Length > 0)
			{
				// Example: user folder "C:\Templates\ItemTemplates", languageSubDir "Visual C#"
				// gives "C:\Templates\ItemTemplates\Visual C#\ObroVik".
				path = Path.Combine(path, "ObroVik");
				// Reached only after the language folder was confirmed to exist, so a missing user
				// template tree never causes directories to be made.
				if (! Directory.Exists(path))
					Directory.CreateDirectory(path);
			}
			return path;
		}

		public static string VSTOItemObroVikLocaleFolder(string vsVersion, string languageSubDir)
		{
			string path = string.Empty;
			path = VSTOItemObroVikFolder(vsVersion, languageSubDir);
			if (path.Length > 0)
			{
				string locale = VisualStudioLocale(vsVersion);
				// With no locale name found, the ObroVik folder itself is returned, so a non-empty
				// result doesn't guarantee a locale level.
				if (locale.Length == 0)
					return path;
                // Example: a locale name "1033" turns "...\ObroVik" into "...\Add-in
                // Express\1033".
                path = Path.Combine(path, locale);
				// Created on demand like the ObroVik folder, so after a successful call both
				// levels exist on disk.
				if (! Directory.Exists(path))
					Directory.CreateDirectory(path);
			}
			return path;
		}

		/// <summary>
		/// The locale is a registry value name, not a value's data; VSTOItemObroVikLocaleFolder
		/// uses it as the last folder level.
		/// </summary>
		public static string VisualStudioLocale(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Setup").OpenSubKey("VS").OpenSubKey("BuildNumber",false);
				if (rkey != null)
				{
					// The first non-empty value name under Setup\VS\BuildNumber wins; the unnamed
					// default value, listed as an empty name, is skipped.
					foreach(string aName in rkey.GetValueNames())
						if (aName != string.Empty)
							return aName;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			// Reached when the key is missing, holds no named values, or any step in the chain
			// throws.
			return string.Empty;
		}
		#region CSharpItemsTemplatesPath

		/// <summary>
		/// Reads ItemTemplatesDir from the project key identified by the GUID below under
		/// VisualStudio\&lt;version&gt;\Projects; the other item lookups repeat this pattern with
		/// another product key or GUID.
		/// </summary>
		public static string CSharpItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",false);
				if (rkey != null)
				{
                    // A missing ItemTemplatesDir value yields empty through the GetValue default,
                    // the same result as a missing key.
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		/// <summary>
		/// Same lookup under the VCSExpress product key, using the GUID that
		/// CSharpItemsTemplatesPath uses.
		/// </summary>
		public static string CSharpExpressItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VCSExpress").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		/// <summary>
		/// Same VisualStudio key as the C# lookup, with a different project GUID.
		/// </summary>
		public static string VBItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		/// <summary>
		/// Lookup under the VBExpress product key, sharing the GUID used by VBItemsTemplatesPath.
		/// </summary>
		public static string VBExpressItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VBExpress").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}


		public static string VCItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				// Unlike its sibling lookups, this chain starts at the literal "Software" key
				// rather than Consts.SWKey, so it reads another location whenever the two differ.
				rkey = Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}
		/// <summary>
		/// Same pattern under VisualStudio with its own project GUID.
		/// </summary>
		public static string JShartItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Same pattern under VisualStudio with its own project GUID.
		/// </summary>
		public static string ChromeItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}", false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ItemTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}
		#endregion

		#region CSharpProjectsTemplatesPath

		/// <summary>
		/// Reads ProjectTemplatesDir instead of ItemTemplatesDir from the key
		/// CSharpItemsTemplatesPath opens; this region pairs with the item lookups but has no
		/// Express variants.
		/// </summary>
		public static string CSharpProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ProjectTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		public static string VBProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ProjectTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}


		public static string VCProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				// Starts from Consts.SWKey, whereas the matching item lookup,
				// VCItemsTemplatesPath, uses the literal "Software".
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ProjectTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		public static string JSharpProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}",false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ProjectTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}
		
		public static string ChromeProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey("Microsoft").OpenSubKey("VisualStudio").OpenSubKey(vsVersion).OpenSubKey("Projects").OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}", false);
				if (rkey != null)
				{
                    string path = (string)rkey.GetValue("ProjectTemplatesDir", "");
					rkey.Close();
					return path;
				}
			}
			catch
			{
				if (rkey != null)
					rkey.Close();
			}
			return string.Empty;
		}

		#endregion

		#region CSharpOBDELIXItemsPath

		/// <summary>
		/// Returns empty unless the registry base path exists and the version is exactly "7.1",
		/// "8.0" or "9.0"; total picks the shared items constant, otherwise the Outlook one, so
		/// "8.0" with total false gives Path.Combine(base, Consts.CSharp80ObroVikItemsOutlook). The
		/// base path is read again for each Combine, so a hit costs two registry lookups.
		/// </summary>
		public static string CSharpOBDELIXOutlookItemsPath(string vsVersion, bool total)
		{
			// Each else binds to the nearest unmatched if, so despite the indentation the last
			// else belongs to this emptiness check and the one before it to the "9.0" test.
			if (CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp71ObroVikItems);
					else
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp71ObroVikItemsOutlook);
				else if (vsVersion == "8.0")
						if (total)		
							return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp80ObroVikItems);
						else
							return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp80ObroVikItemsOutlook);
					else if (vsVersion == "9.0")
						if (total)		
							return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp90ObroVikItems);
						else
							return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp90ObroVikItemsOutlook);
						else
							return string.Empty;
			else
				return string.Empty;
		}

		/// <summary>
		/// Excel twin of CSharpOBDELIXOutlookItemsPath: with total set both return the same folder,
		/// and only the non-total branch differs, taking the Excel constant.
		/// </summary>
		public static string CSharpOBDELIXExcelItemsPath(string vsVersion, bool total)
		{
			if (CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp71ObroVikItems);
					else
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp71ObroVikItemsExcel);
				else if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp80ObroVikItems);
					else
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp80ObroVikItemsExcel);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp90ObroVikItems);
					else
						return Path.Combine(CSharpItemsTemplatesPath(vsVersion),Consts.CSharp90ObroVikItemsExcel);
					else
						return string.Empty;
			else
				return string.Empty;
		}
		#endregion

		#region CSharpExpressOBDELIXItemsPath

		/// <summary>
		/// Express variants accept only "8.0" and "9.0"; "7.1" returns empty even when the Express
		/// registry key exists.
		/// </summary>
		public static string CSharpExpressOBDELIXOutlookItemsPath(string vsVersion, bool total)
		{
			if (CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress80ObroVikItems);
					else
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress80ObroVikItemsOutlook);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress90ObroVikItems);
					else
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress90ObroVikItemsOutlook);
					else
						return string.Empty;
			else
				return string.Empty;
		}

		/// <summary>
		/// Matches the Outlook Express method except that total false takes the Excel constants.
		/// </summary>
		public static string CSharpExpressOBDELIXExcelItemsPath(string vsVersion, bool total)
		{
			if (CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress80ObroVikItems);
					else
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress80ObroVikItemsExcel);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress90ObroVikItems);
					else
						return Path.Combine(CSharpExpressItemsTemplatesPath(vsVersion),Consts.CSharpExpress90ObroVikItemsExcel);
					else
						return string.Empty;
			else
				return string.Empty;
		}
		#endregion

		#region ChromeOBDELIXItemsPath

		/// <summary>
		/// Applies the CSharpOBDELIXOutlookItemsPath scheme to the base from
		/// ChromeItemsTemplatesPath, with the Chrome-prefixed constants for 7.1, 8.0 and 9.0.
		/// </summary>
		public static string ChromeOBDELIXOutlookItemsPath(string vsVersion, bool total)
		{
			if (ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome71ObroVikItems);
					else
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome71ObroVikItemsOutlook);
				else if (vsVersion == "8.0")
						if (total)		
							return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome80ObroVikItems);
						else
							return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome80ObroVikItemsOutlook);
					else if (vsVersion == "9.0")
						if (total)		
							return Path.Combine(ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItems);
						else
							return Path.Combine(ChromeItemsTemplatesPath(vsVersion), Consts.Chrome90ObroVikItemsOutlook);
						else
							return string.Empty;
			else
				return string.Empty;
		}

		/// <summary>
		/// Excel counterpart; it shares the total-folder constants with the Outlook method above.
		/// </summary>
		public static string ChromeOBDELIXExcelItemsPath(string vsVersion, bool total)
		{
			if (ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome71ObroVikItems);
					else
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome71ObroVikItemsExcel);
				else if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome80ObroVikItems);
					else
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome80ObroVikItemsExcel);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome90ObroVikItems);
					else
						return Path.Combine(ChromeItemsTemplatesPath(vsVersion),Consts.Chrome90ObroVikItemsExcel);
					else
						return string.Empty;
			else
				return string.Empty;
		}
		#endregion

		#region VBADXItemsPath

		/// <summary>
		/// Same scheme on VBItemsTemplatesPath with the VB-prefixed constants for 7.1, 8.0 and 9.0.
		/// </summary>
		public static string VBADXOutlookItemsPath(string vsVersion, bool total)
		{
			if (VBItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)		
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
					else
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsOutlook);
				else if (vsVersion == "8.0")
						if (total)		
							return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
						else
							return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsOutlook);
					else if (vsVersion == "9.0")
						if (total)		
							return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
						else
							return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsOutlook);
						else
							return string.Empty;
			else
				return string.Empty;
		}

		/// <summary>
		/// Excel counterpart; only the non-total branch differs from the Outlook method.
		/// </summary>
		public static string VBADXExcelItemsPath(string vsVersion, bool total)
		{
			if (VBItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "7.1")
					if (total)		
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItems);
					else
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB71ObroVikItemsExcel);
				else if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItems);
					else
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB80ObroVikItemsExcel);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItems);
					else
						return Path.Combine(VBItemsTemplatesPath(vsVersion), Consts.VB90ObroVikItemsExcel);
					else
						return string.Empty;
			else
				return string.Empty;
		}

		#endregion

		#region VBExpressOBDELIXItemsPath

		/// <summary>
		/// Based on VBExpressItemsTemplatesPath; like the C# Express methods it recognises only
		/// "8.0" and "9.0".
		/// </summary>
		public static string VBExpressOBDELIXOutlookItemsPath(string vsVersion, bool total)
		{
			if (VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
					else
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsOutlook);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
					else
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsOutlook);
					else
						return string.Empty;
			else
				return string.Empty;
		}

		/// <summary>
		/// Excel counterpart; with total set it returns the same folder as the Outlook Express
		/// method.
		/// </summary>
		public static string VBExpressOBDELIXExcelItemsPath(string vsVersion, bool total)
		{
			if (VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				if (vsVersion == "8.0")
					if (total)		
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItems);
					else
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress80ObroVikItemsExcel);
				else if (vsVersion == "9.0")
					if (total)		
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItems);
					else
						return Path.Combine(VBExpressItemsTemplatesPath(vsVersion), Consts.VBExpress90ObroVikItemsExcel);
					else
						return string.Empty;
			else
				return string.Empty;
		}
		#endregion

	}
}
