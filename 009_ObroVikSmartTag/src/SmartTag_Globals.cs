/*
 * Defines the host application enum and a static helper class. The helpers cover case-insensitive
 * comparison and search in a fixed culture, culture-fixed case conversion, a scan for installed
 * .NET Framework versions, and a check of whether a host application's COM class is registered.
 * IndexOfApp turns an enum value into the position used by the Consts host tables, and
 * IsHostAppInstalled uses that position to pick the ProgID it tries.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace ObroVik.SmartTag
{
	// User-defined host apps
	public enum OBDELIXOfficeHostApp : int
	{
		ohaNone				= 0,		//	(None)
		ohaExcel,							//	Excel
		ohaWord,							//	Word
		ohaOutlook,							//	Outlook
		ohaPowerPoint,						//	PowerPoint
		ohaAccess,							//	Access
		ohaMSProject,						//	Microsoft Project
		ohaFrontPage,						//	FrontPage
		ohaMapPoint,						//	Microsoft MapPoint
		ohaVisio,							//  Visio
        ohaPublisher						//	Microsoft Publisher
	}
	/// <summary>
	///	Globals
	/// </summary>
	internal class Globals
	{
    /// <summary>
    /// Every helper below uses this culture, so changing it changes all of the case-insensitive
    /// comparisons and searches at once.
    /// </summary>
    public static CultureInfo OBDELIXCultureInfo = CultureInfo.InvariantCulture;

		//	OBDELIX methods
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if (String.Compare(str1, str2, true, OBDELIXCultureInfo) == 0) return true;
			return false;
		}

		/// <summary>
		/// Returns a 0-based position, or -1 when the string is absent; the recognizer adds 1 to
		/// get host positions.
		/// </summary>
		public static int IndexOfOBDELIXString(string source, string str)
		{
			return Globals.OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
		}

		public static int IndexOfOBDELIXString(string source, string str, int startPos)
		{
			return Globals.OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, startPos, CompareOptions.IgnoreCase);
		}

		public static string ToUpperOBDELIXString(string source)
		{
			return source.ToUpper(OBDELIXCultureInfo);
		}

		public static char ToUpperOBDELIXChar(char ch)
		{
			return char.ToUpper(ch, OBDELIXCultureInfo);
		}

		public static string ToLowerOBDELIXString(string source)
		{
			return source.ToLower(OBDELIXCultureInfo);
		}
    public static char ToLowerOBDELIXChar(char ch)
		{
			return char.ToLower(ch, OBDELIXCultureInfo);
		}

		/// <summary>
		/// Collects the names of framework folders that match v?.* and contain
		/// CONFIG\machine.config, returning folder names rather than paths. Any registry or file
		/// error is swallowed, and the list found so far, possibly empty, is returned.
		/// </summary>
		public static ArrayList GetFrameworkVersions()
		{
			ArrayList result = new ArrayList();
			try
			{
				using(OBDELIXRegistry fwKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Microsoft\\.NETFramework", false))
				{
					if(fwKey.CurrentKey != null)
					{
						string fwDir = (string)fwKey.CurrentKey.GetValue("InstallRoot", string.Empty);
						if(fwDir != string.Empty)
						{
							string[] fwInstalled = Directory.GetDirectories(fwDir, "v?.*");
							for(int i = 0; i < fwInstalled.Length; i++)
							{
								if(File.Exists(Path.Combine(fwInstalled[i], "CONFIG\\machine.config")))
								{
									result.Add(Path.GetFileName(fwInstalled[i]));
								}
							}
						}
					}
				}
			}
			catch{}
			return result;
		}

		/// <summary>
		/// Finds the value's field in the array from GetFields instead of casting the value to int.
		/// An undefined value has no field of that name, so the result is -1, and indexing a Consts
		/// table with it throws.
		/// </summary>
		public static int IndexOfApp(OBDELIXOfficeHostApp host) 
		{	// index for Consts.obdelixOfficeAppProgIDs
			System.Reflection.FieldInfo[] fi = host.GetType().GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			return Array.IndexOf(fi, host.GetType().GetField(host.ToString(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public));
		}

		/// <summary>
		/// First tries the version-independent ProgID. If no type is found, it takes the highest
		/// numeric subkey under the user's Office key and retries with that number appended: for
		/// example, subkeys "3.0" and "5.5" pick 5.5. Any comma from culture-specific number
		/// formatting is turned into a dot.
		/// </summary>
		public static bool IsHostAppInstalled(OBDELIXOfficeHostApp host)
		{	// ProgID type exists?
			Type typeofApp = Type.GetTypeFromProgID(Consts.obdelixOfficeProgIDs[Globals.IndexOfApp(host)], false);
			if(typeofApp == null)
			{	
				try
				{	// let us try to find the ProgID for the other versions of the app
					using(OBDELIXRegistry officeKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office", false))
					{
						if(officeKey.CurrentKey != null)
						{
							double installedVersion = 0;
							double checkVersion = 0;
							string[] subKeys = officeKey.CurrentKey.GetSubKeyNames();
							for(int i = 0; i < subKeys.Length; i ++)
							{
								checkVersion = 0;
								try
								{
									// A subkey name that is not numeric throws here and counts as
									// 0.
									checkVersion = Convert.ToDouble(subKeys[i], CultureInfo.InvariantCulture.NumberFormat);
								}
								catch{}
								if(checkVersion > installedVersion)
								{
									installedVersion = checkVersion;
								}
							}
							if(installedVersion != 0)
							{
								typeofApp = Type.GetTypeFromProgID(Consts.obdelixOfficeProgIDs[Globals.IndexOfApp(host)] + "." + 
									installedVersion.ToString().Replace(",", "."), false);	
							}
						}
					}
				}
				catch{}
			}
			return typeofApp != null;
		}
	}
}
