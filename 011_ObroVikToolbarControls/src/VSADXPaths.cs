/*
 * Looks up Visual Studio template directories in the local-machine registry and builds the
 * product's item-template folders from them. Each lookup walks
 * Software\Microsoft\VisualStudio\<version>\Projects\<project GUID> and reads ItemTemplatesDir or
 * ProjectTemplatesDir. A missing key, a missing value or any error yields an empty string. The
 * path builders at the end call those lookups, treat an empty result as "not installed", and
 * append a fixed subfolder for the versions they know.
 */
using System.IO;
using Microsoft.Win32;

namespace ObroVik.ToolbarControls
{
    /// <summary>
    /// Stateless; every method is static and opens and closes its own registry handle.
    /// </summary>
    internal class VSADXPaths
    {
        #region VS Files and Projects Item Templates Path	
		/// <summary>
		/// vsVersion is the registry version subkey, such as "7.1" or "8.0", the only two values
		/// the path builders below accept.
		/// </summary>
		public static string CSharpItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{			
				// OpenSubKey returns null for a missing key, so a gap anywhere in the chain makes
				// the next call throw NullReferenceException before rk is assigned. The catch then
				// has nothing to close, and the method returns string.Empty.
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",false);								
				if(rk != null)
				{
					// The default "" covers a missing value, so a key that exists without
					// ItemTemplatesDir also yields an empty string. A value that is not a string
					// makes the cast throw and ends in the catch.
					object path = rk.GetValue("ItemTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{ 
				if(rk != null)
					rk.Close();
			}
			return string.Empty;		
		}

		/// <summary>
		/// Same lookup as CSharpItemsTemplatesPath; only the project GUID subkey differs.
		/// </summary>
		public static string VBItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ItemTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{ 
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		/// <summary>
		/// Same pattern again, with another project GUID.
		/// </summary>
		public static string VCItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ItemTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{ 
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		public static string JSharpItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ItemTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{ 
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		/// <summary>
		/// Same pattern; the GUID subkey is the only difference from the four methods above.
		/// </summary>
		public static string ChromeItemsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ItemTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{ 
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		/// <summary>
		/// Reads ProjectTemplatesDir instead of ItemTemplatesDir from the same subkey as
		/// CSharpItemsTemplatesPath; the next four methods pair with the item lookups in the same
		/// way.
		/// </summary>
		public static string CSharpProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ProjectTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		public static string VBProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ProjectTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		public static string VCProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ProjectTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		public static string JSharpProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ProjectTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		public static string ChromeProjectsTemplatesPath(string vsVersion)
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.LocalMachine.OpenSubKey("Software",false).OpenSubKey("Microsoft",false).OpenSubKey("VisualStudio",false).OpenSubKey(vsVersion,false).OpenSubKey("Projects",false).OpenSubKey("{656346D9-4656-40DA-A068-22D5425D4639}",false);								
				if(rk != null)
				{
					object path = rk.GetValue("ProjectTemplatesDir","");
					rk.Close();
					return (string)path;
				}		
			}
			catch
			{
				if(rk != null)
					rk.Close();
			}
			return string.Empty;	
		}

		/// <summary>
		/// Returns the product's item folder under the C# item templates; total selects the shared
		/// ObroVikItems root instead of its Outlook subfolder. Only "7.1" and "8.0" give a path,
		/// and any other version gives an empty string.
		/// </summary>
		public static string CSharpOBDELIXOutlookItemsPath(string vsVersion, bool total)
		{
			// The registry is read again for each Path.Combine below instead of reusing this
			// result; an empty result means the templates directory is unknown for this version.
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion)!= string.Empty)
			{
				// For 7.1 the folder sits under LocalProjectItems, while 8.0 puts ObroVikItems
				// straight under the templates directory.
				if(vsVersion == "7.1")
                {
					// Example: if ItemTemplatesDir for "7.1" is D, total true gives
					// D\LocalProjectItems\ObroVikItems and total false adds \Outlook.
					if (total) return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath( vsVersion), @"LocalProjectItems\ObroVikItems");
                    else return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath( vsVersion), @"LocalProjectItems\ObroVikItems\Outlook");
                }
                // A separate if, not else-if, but "7.1" has already returned above, so the else
                // branch catches every version other than 7.1 and 8.0.
                if(vsVersion == "8.0")
                {
					if (total) return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath( vsVersion), @"ObroVikItems");
                    else return Path.Combine(VSADXPaths.CSharpItemsTemplatesPath( vsVersion), @"ObroVikItems\Outlook");
                }
                else 
					return string.Empty;
			}
            else 
				return string.Empty;
		}

		/// <summary>
		/// VB counterpart of the method above. For 7.1 the folder is "Local Project Items" with
		/// spaces, while 8.0 uses the same ObroVikItems layout as C#.
		/// </summary>
		public static string VBADXOutlookItemsPath(string vsVersion, bool total)
		{
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion)!= string.Empty)
			{
				if(vsVersion == "7.1")
				{
					if (total) return Path.Combine(VSADXPaths.VBItemsTemplatesPath( vsVersion), @"Local Project Items\ObroVikItems");
                    else return Path.Combine(VSADXPaths.VBItemsTemplatesPath( vsVersion), @"Local Project Items\ObroVikItems\Outlook");
                }
                if(vsVersion == "8.0")
                {
					if (total) return Path.Combine(VSADXPaths.VBItemsTemplatesPath( vsVersion), @"ObroVikItems");
                    else return Path.Combine(VSADXPaths.VBItemsTemplatesPath( vsVersion), @"ObroVikItems\Outlook");
                }
                else 
					return string.Empty;
			}
            else 
				return string.Empty;
		}

		/// <summary>
		/// Has no total flag and always returns the Outlook subfolder; both accepted versions use
		/// the same relative path under the directory JSharpItemsTemplatesPath returns.
		/// </summary>
		public static string JSharpOBDELIXOutlookItemsPath(string vsVersion)
		{
			if (VSADXPaths.JSharpItemsTemplatesPath(vsVersion)!= string.Empty)
			{
				if(vsVersion == "7.1")
                {
                    return Path.Combine(VSADXPaths.JSharpItemsTemplatesPath( vsVersion), @"localprojectitems\ObroVikItems\Outlook");
                }
                if(vsVersion == "8.0")
                {
					return Path.Combine(VSADXPaths.JSharpItemsTemplatesPath( vsVersion), @"localprojectitems\ObroVikItems\Outlook");
                }
                else 
					return string.Empty;
			}
            else 
				return string.Empty;
		}
        #endregion
    }
}
