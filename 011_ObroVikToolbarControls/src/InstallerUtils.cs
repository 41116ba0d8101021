/*
 * Installer helpers that write and remove Windows registry entries, COM registrations, global
 * assembly cache entries and Visual Studio toolbox tabs for the toolbar controls. The version
 * checks find the newest installed "ObroVik.MSO" or "ObroVik.MSO.2005" product key under one of
 * two InstalledProducts roots, parse its version with ExtractVersion and compare it with a
 * minimum. The command methods use the same lookup to choose the product key under which they
 * create or delete per-add-in Commands entries. Most entry points take an index string, match it
 * against Consts values and dispatch to a per-version method, doing nothing for an unmatched
 * index. Uninstalling runs UnregistrationHelper inside a temporary AppDomain that is unloaded
 * afterwards, and most registry failures are swallowed, so callers get no error when a key path is
 * missing.
 */
using System;
using PelteLor;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;

namespace ObroVik.ToolbarControls
{
	/// <summary>
	/// All members are static; the one static field is the invariant culture used by
	/// CompareOBDELIXStrings.
	/// </summary>
	public class InstallerUtils
	{
		#region import unmanaged methods
		/// <summary>
		/// Binds oleaut32's RegisterTypeLib; PreserveSig=false turns a failing HRESULT into an
		/// exception.
		/// </summary>
		[DllImport("oleaut32.dll", 
			 CharSet = CharSet.Unicode, 
			 PreserveSig=false)]
		private static extern void RegisterTypeLib(
			  System.Runtime.InteropServices.UCOMITypeLib ptlib,
			  [MarshalAs(UnmanagedType.LPWStr)]string szFullPath,
			  [MarshalAs(UnmanagedType.LPWStr)]string szHelpDir);
		#endregion

		/// <summary>
		/// Returns false with an empty message when index matches neither Consts.index_2003 nor
		/// Consts.index_2005; otherwise it returns that version's check result and sets the
		/// matching not-compatible message when the check fails.
		/// </summary>
		internal static bool CheckObroVikMSOCompatibleVersion(string index, out string exceptionMessage)
		{
			exceptionMessage = "";
			bool res = false;

			if( index == Consts.index_2003)
			{
				res = CheckObroVikMSO_2003_CompatibleVersion();
				if( ! res)
				{
					exceptionMessage = Consts.msgNotCompatibleVersion_ADXMSO2003;
				}
			}

			if(index == Consts.index_2005)
			{
				res = CheckObroVikMSO_2005_CompatibleVersion();
				if( ! res)
				{
					exceptionMessage = Consts.msgNotCompatibleVersion_ADXMSO2005;
				}
			}

			return res;
		}

		/// <summary>
		/// Reads the newest ObroVik.MSO key under Pelnonia first. When that gives no usable major,
		/// it retries the ObroVik .NET root: a missing key gives -1 from ExtractVersion, and a 0.x
		/// key gives 0. Versions compare by major, then minor, then revision, and the build number
		/// is ignored. For example, 2.6.1760 and 2.7.0 pass, while 2.6.1759 and 1.9.9999 fail.
		/// </summary>
		internal static bool CheckObroVikMSO_2003_CompatibleVersion()
		{
			int major;
			int minor;
			int revision;
			int buildNumber;
			ExtractVersion(AddADXMSO_2003_LastInstalledVersionFull(), 
				out major, out minor, out revision, out buildNumber);

			if(major <= 0)
			{
				ExtractVersion(AddADXMSO_2003_LastInstalledVersionFull2(), 
					out major, out minor, out revision, out buildNumber);
			}

			if(major > 2)
			{
				return true;
			}

			if((major == 2) && (minor > 6))
			{
				return true;
			}

			//2.6.1760
			if((major == 2) && (minor == 6) && (revision >= 1760))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Uses the same two-root lookup as the 2003 check, but for ObroVik.MSO.2005 keys with
		/// 2.4.1757 as the minimum: 2.4.1757 and 2.5.0 pass, and 2.4.1756 fails.
		/// </summary>
		internal static bool CheckObroVikMSO_2005_CompatibleVersion()
		{
			int major;
			int minor;
			int revision;
			int buildNumber;
			ExtractVersion(AddADXMSO_2005_LastInstalledVersionFull(), 
				out major, out minor, out revision, out buildNumber);

			if(major <= 0)
			{
				ExtractVersion(AddADXMSO_2005_LastInstalledVersionFull2(), 
					out major, out minor, out revision, out buildNumber);
			}

			if(major > 2)
			{
				return true;
			}

			if((major == 2) && (minor > 4))
			{
				return true;
			}

			//2.4.1757
			if((major == 2) && (minor == 4) && (revision >= 1757))
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Upper-cases product before comparing, then the index picks the 2003 or 2005 writer; an
		/// unmatched product or index writes nothing, and a null product throws from ToUpper.
		/// </summary>
		internal static void AddADXMSOCommand(string product, string index)
		{
			if(product.ToUpper() == Consts.productOBDELIXOlFormsManager)
			{
				if(index == Consts.index_2003)
				{
					AddADXMSO_2003_OL_Command();
				}

				if(index == Consts.index_2005)
				{
					AddADXMSO_2005_OL_Command();
				}
			}

			if(product.ToUpper() == Consts.productOBDELIXXlFormsManager)
			{
				if(index == Consts.index_2003)
				{
					AddADXMSO_2003_XL_Command();
				}

				if(index == Consts.index_2005)
				{
					AddADXMSO_2005_XL_Command();
				}
			}
		}
		/// <summary>
		/// Upper-cases both sides of the product comparison before dispatching to the matching
		/// delete method.
		/// </summary>
		internal static void DeleteADXMSOCommand(string product, string index)
		{
			if(product.ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper())
			{
				if(index == Consts.index_2003)
				{
					DeleteADXMSO_2003_OL_Command();
				}

				if(index == Consts.index_2005)
				{
					DeleteADXMSO_2005_OL_Command();
				}
			}

			if(product.ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper())
			{
				if(index == Consts.index_2003)
				{
					DeleteADXMSO_2003_XL_Command();
				}

				if(index == Consts.index_2005)
				{
					DeleteADXMSO_2005_XL_Command();
				}
			}
		}

		/// <summary>
		/// Removes the Outlook 2003 add-in subtree from the newest ObroVik.MSO product key. A
		/// missing key anywhere in the OpenSubKey chain makes the next call run on null; that
		/// exception is swallowed and leaves keyObroVik null, so nothing is deleted.
		/// </summary>
		internal static void DeleteADXMSO_2003_OL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2003_LastInstalledVersionFull(), true);
			}
			catch{}

			if(keyObroVik != null)
			{
				// Checked first because DeleteSubKeyTree throws when the named subkey does not
				// exist.
				if(keyObroVik.OpenSubKey(Consts.ObroVikOL_2003_VersionFull) != null)
				{
					keyObroVik.DeleteSubKeyTree(Consts.ObroVikOL_2003_VersionFull);
				}
				keyObroVik.Close();
			}
		}
		/// <summary>
		/// Same as the Outlook variant, but removes the Excel 2003 add-in subtree.
		/// </summary>
		internal static void DeleteADXMSO_2003_XL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2003_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				if(keyObroVik.OpenSubKey(Consts.ObroVikXL_2003_VersionFull) != null)
				{
					keyObroVik.DeleteSubKeyTree(Consts.ObroVikXL_2003_VersionFull);
				}
				keyObroVik.Close();
			}
		}
		internal static void DeleteADXMSO_2005_OL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2005_LastInstalledVersionFull(), true);
			}
			catch{}

			if(keyObroVik != null)
			{
				if(keyObroVik.OpenSubKey(Consts.ObroVikOL_2005_VersionFull) != null)
				{
					keyObroVik.DeleteSubKeyTree(Consts.ObroVikOL_2005_VersionFull);
				}

				keyObroVik.Close();
			}
		}
		internal static void DeleteADXMSO_2005_XL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2005_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				if(keyObroVik.OpenSubKey(Consts.ObroVikXL_2005_VersionFull) != null)
				{
					keyObroVik.DeleteSubKeyTree(Consts.ObroVikXL_2005_VersionFull);
				}

				keyObroVik.Close();
			}
		}

		/// <summary>
		/// Creates the path add-in\Commands\command under the newest ObroVik.MSO product key and
		/// stores a fixed class name string as the command's default value. CreateSubKey opens keys
		/// that already exist, so repeating the call only rewrites the value.
		/// </summary>
		internal static void AddADXMSO_2003_OL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;			
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2003_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				Microsoft.Win32.RegistryKey keyAddon = keyObroVik.CreateSubKey(Consts.ObroVikOL_2003_VersionFull);
				if(keyAddon != null)
				{
					Microsoft.Win32.RegistryKey keyCommands = keyAddon.CreateSubKey("Commands");
					if(keyCommands != null)
					{
						Microsoft.Win32.RegistryKey keyNewObdelixCommand = keyCommands.CreateSubKey(Consts.commandNewADXOLFormsManager);
						if(keyNewObdelixCommand != null)
						{
							keyNewObdelixCommand.SetValue("", "ObroVik.OL.OBDELIXOlFormsManager");
							keyNewObdelixCommand.Close();
						}
						keyCommands.Close();
					}
					keyAddon.Close();
				}
				keyObroVik.Close();
			}
		}
		/// <summary>
		/// Excel 2003 counterpart, writing the Excel add-in, command and class names.
		/// </summary>
		internal static void AddADXMSO_2003_XL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;			
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2003_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				Microsoft.Win32.RegistryKey keyAddon = keyObroVik.CreateSubKey(Consts.ObroVikXL_2003_VersionFull);
				if(keyAddon != null)
				{
					Microsoft.Win32.RegistryKey keyCommands = keyAddon.CreateSubKey("Commands");
					if(keyCommands != null)
					{
						Microsoft.Win32.RegistryKey keyNewObdelixCommand = keyCommands.CreateSubKey(Consts.commandNewADXXLFormsManager);
						if(keyNewObdelixCommand != null)
						{
							keyNewObdelixCommand.SetValue("", "ObroVik.XL.OBDELIXXlFormsManager");
							keyNewObdelixCommand.Close();
						}
						keyCommands.Close();
					}
					keyAddon.Close();
				}
				keyObroVik.Close();
			}
		}


		/// <summary>
		/// Parses an assembly-style name such as "ObroVik.MSO, Version=2.6.1760.0,
		/// Culture=neutral" into 2, 6, 1760, 0 from the text after '=' in the second comma part.
		/// Any failure sets all four outputs to -1. That includes null, a name with no comma, fewer
		/// than four dotted parts, or a non-number.
		/// </summary>
		internal static void ExtractVersion(string FullName, out  int MajorVersion, out int MinorVersion, out int Revision, out int BuildNumber)
		{
			// The out rules require these assignments; every path overwrites them, either with
			// parsed values or with -1 in the catch.
			MajorVersion = 0;
			MinorVersion = 0;
			Revision = 0;
			BuildNumber = 0;
			try
			{
				string strSeparator = ",";
				// The limit of 4 keeps later commas inside the last part, and only part [1] is
				// used. For "ObroVik.MSO, Version=2.6.1760.0, Culture=neutral", part [1] is "
				// Version=2.6.1760.0".
				string[] strArr = FullName.Split(strSeparator.ToCharArray(), 4);
				string strVer = strArr[1];
				// Keeps the text after the first '=', which gives "2.6.1760.0" in the example
				// above.
				strVer = strVer.Substring(strVer.IndexOf("=")+1, strVer.Length - strVer.IndexOf("=")-1);
				strSeparator = ".";
				// Fewer than four dotted parts make a later index throw. More than four leave the
				// extra dots in the fourth part: "2.6.1760.0.1" yields "0.1", which fails to
				// convert, so all outputs become -1.
				string[] strArrVer = strVer.Split(strSeparator.ToCharArray(), 4);
				MajorVersion = Convert.ToInt32(strArrVer[0]);
				MinorVersion = Convert.ToInt32(strArrVer[1]);
				Revision = Convert.ToInt32(strArrVer[2]);
				BuildNumber = Convert.ToInt32(strArrVer[3]);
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
		/// Scans the subkey names of HKLM\Software\Pelnonia\InstalledProducts and returns the full
		/// name of the highest ObroVik.MSO version. It returns an empty string when the root is
		/// missing, nothing matches or anything throws.
		/// </summary>
		internal static string AddADXMSO_2003_LastInstalledVersionFull()
		{
			try
			{
				Microsoft.Win32.RegistryKey key = null;		
				try
				{
					key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Pelnonia", true).OpenSubKey("InstalledProducts", true);
				}
				catch{}
				if(key != null)
				{
					int maxVerMajor = 0;
					int maxVerMinor = 0;
					int maxVerRevision = 0;
					string maxVerFull = string.Empty;

					int verMajor;
					int verMinor;
					int verRevision;
					int verBuildNumber;

					// The names are copied out before the key is closed, and the loop works only
					// on this array.
					string[] subIisKeys = key.GetSubKeyNames();
					key.Close();

					for(int i=0; i<subIisKeys.Length; i++)
					{
						// The trailing comma keeps "ObroVik.MSO.2005," names out of this lookup.
						if(Globals.IndexOfOBDELIXString(subIisKeys[i], "ObroVik.MSO,") > -1)
						{
							ExtractVersion(subIisKeys[i], out verMajor, out verMinor, out verRevision, out verBuildNumber);
							// The search starts from 0.0.0, so a key that parses to -1 never wins
							// while a 0.0.0 key does. The revision test uses >=, so among equal
							// major.minor.revision keys the later one in enumeration order is
							// kept. With 2.6.1760 and 2.7.12 present, 2.7.12 is returned.
							if((verMajor > maxVerMajor) ||
								((verMajor == maxVerMajor) && (verMinor > maxVerMinor)) ||
								((verMajor == maxVerMajor) && (verMinor == maxVerMinor) && (verRevision >= maxVerRevision)))
							{
								maxVerMajor = verMajor;
								maxVerMinor = verMinor;
								maxVerRevision = verRevision;
								maxVerFull = subIisKeys[i];
							}
						}
					}

					return maxVerFull;
				}
			}
			catch{}

			return string.Empty;
		}
		/// <summary>
		/// Same scan as AddADXMSO_2003_LastInstalledVersionFull, but under
		/// HKLM\Software\ObroVik\InstalledProducts\ObroVik .NET; the 2003 compatibility check uses
		/// it as its fallback.
		/// </summary>
		internal static string AddADXMSO_2003_LastInstalledVersionFull2()
		{
			try
			{
				Microsoft.Win32.RegistryKey key = null;		
				try
				{
					key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey("ObroVik .NET", true);
				}
				catch{}
				if(key != null)
				{
					int maxVerMajor = 0;
					int maxVerMinor = 0;
					int maxVerRevision = 0;
					string maxVerFull = string.Empty;

					int verMajor;
					int verMinor;
					int verRevision;
					int verBuildNumber;

					string[] subIisKeys = key.GetSubKeyNames();
					key.Close();

					for(int i=0; i<subIisKeys.Length; i++)
					{
						if(Globals.IndexOfOBDELIXString(subIisKeys[i], "ObroVik.MSO,") > -1)
						{
							ExtractVersion(subIisKeys[i], out verMajor, out verMinor, out verRevision, out verBuildNumber);
							if((verMajor > maxVerMajor) ||
								((verMajor == maxVerMajor) && (verMinor > maxVerMinor)) ||
								((verMajor == maxVerMajor) && (verMinor == maxVerMinor) && (verRevision >= maxVerRevision)))
							{
								maxVerMajor = verMajor;
								maxVerMinor = verMinor;
								maxVerRevision = verRevision;
								maxVerFull = subIisKeys[i];
							}
						}
					}

					return maxVerFull;
				}
			}
			catch{}

			return string.Empty;
		}

		/// <summary>
		/// Same scan over the Pelnonia root, matching "ObroVik.MSO.2005," names; the 2005 command
		/// writers and deleters open the key it names.
		/// </summary>
		internal static string AddADXMSO_2005_LastInstalledVersionFull()
		{
			try
			{
				Microsoft.Win32.RegistryKey key = null;		
				try
				{
					key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Pelnonia", true).OpenSubKey("InstalledProducts", true);
				}
				catch{}
				if(key != null)
				{
					int maxVerMajor = 0;
					int maxVerMinor = 0;
					int maxVerRevision = 0;
					string maxVerFull = string.Empty;

					int verMajor;
					int verMinor;
					int verRevision;
					int verBuildNumber;

					string[] subIisKeys = key.GetSubKeyNames();
					key.Close();

					for(int i=0; i<subIisKeys.Length; i++)
					{
						if(Globals.IndexOfOBDELIXString(subIisKeys[i], "ObroVik.MSO.2005,") > -1)
						{
							ExtractVersion(subIisKeys[i], out verMajor, out verMinor, out verRevision, out verBuildNumber);
							if((verMajor > maxVerMajor) ||
								((verMajor == maxVerMajor) && (verMinor > maxVerMinor)) ||
								((verMajor == maxVerMajor) && (verMinor == maxVerMinor) && (verRevision >= maxVerRevision)))
							{
								maxVerMajor = verMajor;
								maxVerMinor = verMinor;
								maxVerRevision = verRevision;
								maxVerFull = subIisKeys[i];
							}
						}
					}

					return maxVerFull;
				}
			}
			catch{}

			return string.Empty;
		}
		/// <summary>
		/// Fallback for the 2005 check, scanning the ObroVik .NET root for "ObroVik.MSO.2005,"
		/// names.
		/// </summary>
		internal static string AddADXMSO_2005_LastInstalledVersionFull2()
		{
			try
			{
				Microsoft.Win32.RegistryKey key = null;		
				try
				{
					key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey("ObroVik .NET", true);
				}
				catch{}
				if(key != null)
				{
					int maxVerMajor = 0;
					int maxVerMinor = 0;
					int maxVerRevision = 0;
					string maxVerFull = string.Empty;

					int verMajor;
					int verMinor;
					int verRevision;
					int verBuildNumber;

					string[] subIisKeys = key.GetSubKeyNames();
					key.Close();

					for(int i=0; i<subIisKeys.Length; i++)
					{
						if(Globals.IndexOfOBDELIXString(subIisKeys[i], "ObroVik.MSO.2005,") > -1)
						{
							ExtractVersion(subIisKeys[i], out verMajor, out verMinor, out verRevision, out verBuildNumber);
							if((verMajor > maxVerMajor) ||
								((verMajor == maxVerMajor) && (verMinor > maxVerMinor)) ||
								((verMajor == maxVerMajor) && (verMinor == maxVerMinor) && (verRevision >= maxVerRevision)))
							{
								maxVerMajor = verMajor;
								maxVerMinor = verMinor;
								maxVerRevision = verRevision;
								maxVerFull = subIisKeys[i];
							}
						}
					}

					return maxVerFull;
				}
			}
			catch{}

			return string.Empty;
		}

		/// <summary>
		/// Outlook command writer for the newest ObroVik.MSO.2005 product key, following the same
		/// steps as the 2003 writer.
		/// </summary>
		internal static void AddADXMSO_2005_OL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;			
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2005_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				Microsoft.Win32.RegistryKey keyAddon = keyObroVik.CreateSubKey(Consts.ObroVikOL_2005_VersionFull);
				if(keyAddon != null)
				{
					Microsoft.Win32.RegistryKey keyCommands = keyAddon.CreateSubKey("Commands");
					if(keyCommands != null)
					{
						Microsoft.Win32.RegistryKey keyNewObdelixCommand = keyCommands.CreateSubKey(Consts.commandNewADXOLFormsManager);
						if(keyNewObdelixCommand != null)
						{
							keyNewObdelixCommand.SetValue("", "ObroVik.OL.OBDELIXOlFormsManager");
							keyNewObdelixCommand.Close();
						}
						keyCommands.Close();
					}
					keyAddon.Close();
				}
				keyObroVik.Close();
			}
		}
		/// <summary>
		/// Excel command writer for the newest ObroVik.MSO.2005 product key.
		/// </summary>
		internal static void AddADXMSO_2005_XL_Command()
		{
			Microsoft.Win32.RegistryKey keyObroVik = null;			
			try
			{
				keyObroVik = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(AddADXMSO_2005_LastInstalledVersionFull(), true);
			}
			catch{}
			if(keyObroVik != null)
			{
				Microsoft.Win32.RegistryKey keyAddon = keyObroVik.CreateSubKey(Consts.ObroVikXL_2005_VersionFull);
				if(keyAddon != null)
				{
					Microsoft.Win32.RegistryKey keyCommands = keyAddon.CreateSubKey("Commands");
					if(keyCommands != null)
					{
						Microsoft.Win32.RegistryKey keyNewObdelixCommand = keyCommands.CreateSubKey(Consts.commandNewADXXLFormsManager);
						if(keyNewObdelixCommand != null)
						{
							keyNewObdelixCommand.SetValue("", "ObroVik.XL.OBDELIXXlFormsManager");
							keyNewObdelixCommand.Close();
						}
						keyCommands.Close();
					}
					keyAddon.Close();
				}
				keyObroVik.Close();
			}
		}

		/// <summary>
		/// Only the 2005 index writes a package entry; any other index does nothing.
		/// </summary>
		internal static void RegisrtyPackage(string index, string strguid, string file)
		{
			if(index == Consts.index_2005)
			{
				RegisrtyPackage2005(strguid, file);
			}
		}

		/// <summary>
		/// Both supported indices call the same two-argument overload, so the index only decides
		/// whether anything is written.
		/// </summary>
		internal static void RegistryAssemblyFolder(string index, string name, string dir)
		{
			if(index == Consts.index_2003)
			{
				RegistryAssemblyFolder(name, dir);
			}

			if(index == Consts.index_2005)
			{
				RegistryAssemblyFolder(name, dir);
			}
		}
		internal static void UnRegistryAssemblyFolder(string index, string name, string dir)
		{
			if(index == Consts.index_2003)
			{
				UnRegistryAssemblyFolder(name, dir);
			}

			if(index == Consts.index_2005)
			{
				UnRegistryAssemblyFolder(name, dir);
			}
		}

		/// <summary>
		/// Adds HKLM\Software\Microsoft\.NETFramework\AssemblyFolders\name with dir as its default
		/// value. An existing entry is left as it is, including its dir, and any exception is
		/// swallowed after the parent key is closed.
		/// </summary>
		internal static void RegistryAssemblyFolder(string name, string dir)
		{
			Microsoft.Win32.RegistryKey key = null;	
			try
			{
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Microsoft", true).OpenSubKey(".NETFramework", true).OpenSubKey("AssemblyFolders", true);

				if(key != null)
				{
					Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(name);
					if(subkey == null)
					{
						subkey = key.CreateSubKey(name);
						if(subkey != null)
						{
							subkey.SetValue("", dir);
							subkey.Close();
						}
					}

					key.Close();
				}
			}
			catch
			{
				if(key != null)
				{
					key.Close();
				}
			}
		}
		/// <summary>
		/// Deletes the named AssemblyFolders entry if it is present. DeleteSubKey throws when the
		/// entry has child keys; the catch then closes the parent and returns.
		/// </summary>
		internal static void UnRegistryAssemblyFolder(string name, string dir)
		{
			Microsoft.Win32.RegistryKey key = null;	
			try
			{
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Microsoft", true).OpenSubKey(".NETFramework", true).OpenSubKey("AssemblyFolders", true);

				if(key != null)
				{
					Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(name);
					if(subkey != null)
					{
						key.DeleteSubKey(name);
						subkey.Close();
					}

					key.Close();
				}
			}
			catch
			{
				if(key != null)
				{
					key.Close();
				}
			}
		}

		/// <summary>
		/// Only the 2005 index removes a package entry.
		/// </summary>
		internal static void UnRegisrtyPackage(string index, string strguid, string file)
		{
			if(index == Consts.index_2005)
			{
				UnRegisrtyPackage2005(strguid, file);
			}
		}

		/// <summary>
		/// Creates HKLM\Software\Microsoft\VisualStudio\8.0\Packages\strguid only when that key is
		/// absent, with a description as the default value and file under InprocServer32. strguid
		/// is used as given, so it must already carry any braces the key name needs.
		/// </summary>
		internal static void RegisrtyPackage2005(string strguid, string file)
		{
			Microsoft.Win32.RegistryKey key = null;	
			try
			{

				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Microsoft", true).OpenSubKey("VisualStudio", true).OpenSubKey("8.0", true).OpenSubKey("Packages", true);

				if(key != null)
				{
					Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(strguid);
					if(subkey == null)
					{
						subkey = key.CreateSubKey(strguid);
						if(subkey != null)
						{
							subkey.SetValue("", "ObroVik .NET Extensions for Microsoft Outlook Resources Library.");
							subkey.SetValue("InprocServer32", file);
							subkey.Close();
						}
					}

					key.Close();
				}
			}
			catch
			{
				if(key != null)
				{
					key.Close();
				}
			}
		}
		/// <summary>
		/// Removes the package key for strguid if it is present; when the key has children,
		/// DeleteSubKey throws and the catch absorbs it.
		/// </summary>
		internal static void UnRegisrtyPackage2005(string strguid, string file)
		{
			Microsoft.Win32.RegistryKey key = null;	
			try
			{

				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("Microsoft", true).OpenSubKey("VisualStudio", true).OpenSubKey("8.0", true).OpenSubKey("Packages", true);

				if(key != null)
				{
					Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(strguid);
					if(subkey != null)
					{
						key.DeleteSubKey(strguid);
						subkey.Close();
					}

					key.Close();
				}
			}
			catch
			{
				if(key != null)
				{
					key.Close();
				}
			}
		}

		/// <summary>
		/// Each branch returns after dispatching, and an index that matches none does nothing.
		/// Unlike UnInstallToolBox, exceptions from the called method reach the caller.
		/// </summary>
		internal static void InstallToolBox(string index, string strguid, string file)
		{
			if(index == Consts.index_2003)
			{
				InstallToolBox2003(strguid, file);
				return;
			}

			if(index == Consts.index_2005)
			{
				InstallToolBox2005(strguid, file);
				return;
			}

			if(index == Consts.index_2008)
			{
				InstallToolBox2008(strguid, file);
				return;
			}

			if(index == Consts.index_2010)
			{
				InstallToolBox2010(strguid, file);
				return;
			}
		}


		/// <summary>
		/// Starts a Visual Studio 7.1 automation instance through its ProgID and returns quietly if
		/// that fails. The toolbox tab is named by strguid, and file is added to it as a .NET
		/// component item with a fixed display name.
		/// </summary>
		internal static void InstallToolBox2003(string strguid, string file)
		{
			EnvDTE.DTE dte = null;
			Type t;

			try
			{
				//try to acquire the DTE reference
				t = Type.GetTypeFromProgID("VisualStudio.DTE.7.1");
				dte = (EnvDTE.DTE)System.Activator.CreateInstance(t, true);	
			}
			catch
			{
				return;
			}

			// SuppressUI keeps the automation session from showing UI while the installer drives
			// it.
			dte.SuppressUI = true;

			//get reference to the toolbox window
			EnvDTE.Window dWin = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);

			EnvDTE.ToolBox tb = (EnvDTE.ToolBox)dWin.Object;

			//test for tab existence
			EnvDTE.ToolBoxTab tbt = null;
			try
			{
				// Item throws when no tab has this name, so on first install the catch is the path
				// that creates the tab.
				tbt = tb.ToolBoxTabs.Item(strguid);
			}
			catch
			{
				tbt = tb.ToolBoxTabs.Add(strguid);
			}
			

			//Make sure the toolbox is a normal window instead of docked or locked 
			//and visible, otherwise you cannot manipulate toolbox tabs. 
			dte.ExecuteCommand("View.PropertiesWindow", string.Empty);
	 
			tbt.Activate();

			//create the ToolBoxItem and add it to our custom tab 
			tbt.ToolBoxItems.Add("MyUserControl", file, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);

			System.Runtime.InteropServices.Marshal.ReleaseComObject(dte);

			System.Console.WriteLine("Control Installed!!!");
		}
		internal static void InstallToolBox2005(string strguid, string file)
		{
		}

		internal static void InstallToolBox2008(string strguid, string file)
		{

		}

		internal static void InstallToolBox2010(string strguid, string file)
		{

		}

		/// <summary>
		/// Dispatches on index and swallows any exception, so a missing Visual Studio or a failing
		/// automation call never reaches the caller.
		/// </summary>
		internal static void UnInstallToolBox(string index, string strguid, string file)
		{
			try
			{
				if(index == Consts.index_2003)
				{
					UnInstallToolBox2003(strguid, file);
				}
				else if(index == Consts.index_2005)
				{
					UnInstallToolBox2005(strguid, file);
				}
				else if(index == Consts.index_2008)
				{
					UnInstallToolBox2008(strguid, file);	
				}
				else if(index == Consts.index_2010)
				{
					UnInstallToolBox2010(strguid, file);
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// Uses the same DTE 7.1 automation as InstallToolBox2003, but deletes the whole strguid
		/// tab together with every item on it.
		/// </summary>
		internal static void UnInstallToolBox2003(string strguid, string file)
		{
			EnvDTE.DTE dte = null;
			try
			{
				//try to acquire the DTE reference
				Type t = Type.GetTypeFromProgID("VisualStudio.DTE.7.1"); 
				dte = (EnvDTE.DTE)System.Activator.CreateInstance(t, true);	
			}
			catch
			{
				return;
			}

			if(dte != null)
			{
				dte.SuppressUI = true;

				//get reference to the toolbox window
				EnvDTE.Window dWin = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);

				EnvDTE.ToolBox tb = (EnvDTE.ToolBox)dWin.Object;

				//test for tab existence
				EnvDTE.ToolBoxTab tbt = null;
				try
				{
					// A missing tab throws here and is treated as nothing to remove.
					tbt = tb.ToolBoxTabs.Item(strguid);
				}
				catch
				{
					tbt = null;
				}
			
				if(tbt != null)
				{
					tbt.Activate();
					//remove the whole tab 
					tbt.Delete();
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject(dte);

				System.Console.WriteLine("Control Uninstalled!!!");
			}
		}

		internal static void UnInstallToolBox2005(string strguid, string file)
		{
		}

		internal static void UnInstallToolBox2008(string strguid, string file)
		{

		}

		internal static void UnInstallToolBox2010(string strguid, string file)
		{

		}

		/// <summary>
		/// Returns false only when installPath\assemblyName.dll is missing, and load failures throw
		/// to the caller. Otherwise it registers the COM types when GACInstall.IsInstalled reports
		/// the full name absent, then adds the file to the cache in every case and returns true.
		/// </summary>
		internal static bool AssemblyRegistration(string assemblyName, string installPath)
		{
			string strInstallPath = installPath;
			Microsoft.Win32.RegistryKey key = null;

			if(!(System.IO.File.Exists(System.IO.Path.Combine(strInstallPath, assemblyName + ".dll"))))
			{
				return false;
			}

			System.Reflection.Assembly assemblyToRegister = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(strInstallPath, assemblyName + ".dll"));

			if (assemblyToRegister!=null)
			{
				if(!GACInstall.IsInstalled(assemblyToRegister.FullName))
				{
					System.Runtime.InteropServices.RegistrationServices regAssembly = new System.Runtime.InteropServices.RegistrationServices();
					// The None flag writes no code base, so COM activation has to find the
					// assembly by normal binding, such as through the cache entry added below.
					regAssembly.RegisterAssembly(assemblyToRegister, System.Runtime.InteropServices.AssemblyRegistrationFlags.None);
								
					// An empty mscoreePath makes every matching class's InprocServer32 point at
					// mscoree.dll in the system folder.
					SetFullPathForMscoree(assemblyToRegister, regAssembly, string.Empty);					
				}

				GACInstall.AddAssemblyToCache(System.IO.Path.Combine(strInstallPath, assemblyName + ".dll"), System.IO.Path.Combine(strInstallPath, assemblyName + ".dll"));



				try
				{
					if(key != null)
					{
						key.Close();
					}
				}
				catch
				{
					if(key != null)
					{
						key.Close();
					}
				}

			}

			return true;
		}

		/// <summary>
		/// Unregisters an assembly inside a temporary AppDomain, so the target is loaded there and
		/// released when that domain unloads. A missing file makes the call a no-op, and errors
		/// propagate once the finally block has cleaned up.
		/// </summary>
		internal static void AssemblyUninstall(string assemblyfile)
		{
			
			System.Security.Policy.Evidence evidence = null;
			UnregistrationHelper dlgt = null;
			AppDomain childDomain = null;
			AppDomain currentDomain = null;
			// A new GUID makes the domain name unique for each call.
			string strAppDomainName = "ADXEXUninstaller: " + Guid.NewGuid().ToString();

			string strPath = System.IO.Path.GetFullPath(assemblyfile);
			if (System.IO.File.Exists(assemblyfile))
			{
				try
				{
					currentDomain = AppDomain.CurrentDomain;
					// While the handler is attached, any assembly this domain fails to resolve is
					// answered with the assembly holding UnregistrationHelper, so the unwrapped
					// proxy binds to the copy already loaded here.
					currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
					childDomain = AppDomain.CreateDomain(strAppDomainName, evidence);

					if (childDomain == null)
						throw new ApplicationException("Unable to create a new AppDomain.");

					// The helper is created from its own assembly file inside the child domain.
					// Because it is a MarshalByRefObject it comes back as a proxy, so
					// AssemblyUnregister runs in the child domain.
					dlgt = childDomain.CreateInstanceFromAndUnwrap(
						System.Reflection.Assembly.GetAssembly(typeof(UnregistrationHelper)).Location,
						typeof(UnregistrationHelper).FullName) as UnregistrationHelper;

					dlgt.AssemblyUnregister(assemblyfile);
				}
				finally
				{
					if(currentDomain != null)
						currentDomain.AssemblyResolve -=  new ResolveEventHandler(AssemblyResolveEventHandler);

					if (childDomain != null)
						AppDomain.Unload(childDomain);
				}
			}
		}



		private static System.Reflection.Assembly AssemblyResolveEventHandler (object sender, System.ResolveEventArgs args)
		{

			// Ignores args.Name: every request made while the handler is attached gets this one
			// assembly.
			return typeof(UnregistrationHelper).Assembly;
		}

		private static CultureInfo OBDELIXCultureInfo = CultureInfo.InvariantCulture;

		/// <summary>
		/// Case-insensitive comparison under the invariant culture, so ProgIDs that differ only in
		/// letter case match.
		/// </summary>
		private static bool CompareOBDELIXStrings( string str1, string str2)
		{
			if (string.Compare(str1, str2, true, OBDELIXCultureInfo) == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Handles every type RegistrationServices would register that has a GUID and a ProgID. If
		/// HKCR\CLSID\{guid}\ProgID names the same ProgID, that class's InprocServer32 default is
		/// pointed at mscoree.dll. A failure on one type closes the open key and moves on to the
		/// next type.
		/// </summary>
		private static void SetFullPathForMscoree(System.Reflection.Assembly assembly, System.Runtime.InteropServices.RegistrationServices regService, string mscoreePath)
		{
			Guid guidGUID = System.Guid.Empty;
			string strProgId;
			string strClsidProgId;
			Microsoft.Win32.RegistryKey keyCLSIDguid = null;
			System.Type[] myTypes = regService.GetRegistrableTypesInAssembly(assembly);
			foreach(System.Type itm in myTypes)
			{
				try
				{
					guidGUID = itm.GUID;
					strProgId = regService.GetProgIdForType(itm);
		
					if( (guidGUID != System.Guid.Empty) && 
						(strProgId != string.Empty) )

					{

						// Guid.ToString gives the form without braces, so braces are added to
						// match the CLSID key name.
						keyCLSIDguid = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + '{' + guidGUID.ToString() + @"}\ProgID", false);

						if (keyCLSIDguid != null) 
						{

							// A missing default value yields the empty string, which can never
							// match because types with empty ProgIDs were skipped above.
							strClsidProgId = (string)keyCLSIDguid.GetValue("", string.Empty);
							keyCLSIDguid.Close();
							if ( CompareOBDELIXStrings( strClsidProgId, strProgId))
							{							
								keyCLSIDguid = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + '{' + guidGUID.ToString() + @"}\InprocServer32", true);
								if(keyCLSIDguid != null)
								{
									// For example, an empty mscoreePath gives the system folder
									// plus mscoree.dll, and a path P gives P\mscoree.dll.
									if(mscoreePath == string.Empty) 
									{
										keyCLSIDguid.SetValue("", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System),"mscoree.dll"));
									}
									else
									{
										keyCLSIDguid.SetValue("", System.IO.Path.Combine(mscoreePath, "mscoree.dll"));
									}

									keyCLSIDguid.Close();
								}
							}
						}
					}
				}
				catch
				{
					if(keyCLSIDguid != null)
					{
						keyCLSIDguid.Close();
					}

				}
			}
		}

	} // class InstallerUtils




	/// <summary>
	/// Runs in the child AppDomain created by AssemblyUninstall; deriving from MarshalByRefObject
	/// makes calls reach it through a proxy instead of copying it across the domain boundary.
	/// </summary>
	internal class UnregistrationHelper : MarshalByRefObject
	{

		/// <summary>
		/// PreserveSig=false turns a failing HRESULT into an exception.
		/// </summary>
		[DllImport("oleaut32.dll",  
			 CharSet = CharSet.Unicode, 
			 PreserveSig=false)]
		private static extern void UnRegisterTypeLib(ref Guid g, ushort wVerMajor, 
			ushort wVerMinor, 
			int LCID, 
			System.Runtime.InteropServices.SYSKIND syskind);


		public UnregistrationHelper()
		{
		}

		/// <summary>
		/// Shows an error box with Yes and No buttons. Yes returns normally, while No throws an
		/// exception carrying the message, which stops the caller's operation.
		/// </summary>
		private void DoErrorQuestion(string message, string source)
		{
			if(System.Windows.Forms.MessageBox.Show(message + " Click 'Yes' to continue.", source, MessageBoxButtons.YesNo , MessageBoxIcon.Error) == DialogResult.No)
			{
				throw new System.Exception(message);
			}
		}

		/// <summary>
		/// Loads the file and removes its COM registration, without touching the cache or the
		/// ObroVik registry keys.
		/// </summary>
		public void WizardUnregister(string fileName)
		{

			System.Reflection.Assembly assemblyUnReg;
			assemblyUnReg = System.Reflection.Assembly.LoadFrom(fileName);
			System.Runtime.InteropServices.RegistrationServices unReg = new System.Runtime.InteropServices.RegistrationServices();
			unReg.UnregisterAssembly(assemblyUnReg);
		}


		public void AssemblyUnregister(string fileName)
		{
			Microsoft.Win32.RegistryKey key = null;
			int myVar = 0;
			System.Reflection.Assembly assemblyUnReg;
			assemblyUnReg = System.Reflection.Assembly.LoadFrom(fileName);
			try
			{
				// If the cache lookup fails, the count stays at 0.
				myVar = GACInstall.GetReferenceCount(assemblyUnReg.FullName) ;
			}
			catch 
			{
			}	
			
			// True for a count of 0 or 1. A count of 1 unregisters COM types, clears the product
			// keys and then removes the cache entry; a count of 2 only removes the cache entry; a
			// count of 0 unregisters but removes nothing from the cache.
			if(myVar-1 <= 0 )
			{
				System.Runtime.InteropServices.RegistrationServices unReg = new System.Runtime.InteropServices.RegistrationServices();
				unReg.UnregisterAssembly(assemblyUnReg);

				try
				{
					bool blnIsEmpty = false;
					try
					{
						key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true).OpenSubKey(assemblyUnReg.FullName, true);
						if(key != null)
						{
							// Deletes the child that has the same name as its parent. DeleteSubKey
							// throws when that child is absent or has children, and the outer
							// catch then skips the two later steps.
							key.DeleteSubKey(assemblyUnReg.FullName);
						}
					}
					finally
					{
						if(key != null)
						{
							key.Close();
						}
					}

					key = null;
					try
					{
						key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", false).OpenSubKey("ObroVik", false).OpenSubKey("InstalledProducts", false).OpenSubKey(assemblyUnReg.FullName, false);
						if(key != null)
						{
							// The product key is removed below only when nothing is left under it.
							if(key.GetSubKeyNames().Length == 0)
							{
								blnIsEmpty = true;
							}
						}
					}
					catch
					{
					}
					finally
					{
						if(key != null)
						{
							key.Close();
						}
					}
				
					key = null;
					if(blnIsEmpty)
					{
						try
						{
							key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true).OpenSubKey("ObroVik", true).OpenSubKey("InstalledProducts", true);
							if(key != null)
							{
								// throwOnMissingSubKey set to false lets an already-removed key
								// pass quietly.
								key.DeleteSubKey(assemblyUnReg.FullName, false);
							}
						}
						finally
						{
							if(key != null)
							{
								key.Close();
							}
						}
					}
				}
				catch
				{
				}
			}

			// Runs whatever happened above, even when the registry cleanup failed.
			if(myVar > 0)
			{
				GACInstall.RemoveAssemblyFromCache(assemblyUnReg.FullName, fileName);
			}
		}

	} // class UnregistrationHelper

}
