using System;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace ObroVik.RTD {	
	/// <summary>Global methods and variables.</summary>
	internal class Globals{
		/// <summary>
		/// Compares strings case-insensitively using the ObroVik culture info.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2) {
			// Ignores case under the invariant culture. Two nulls compare equal, and null never
			// equals a non-null string.
			if (string.Compare(str1, str2, true, Globals.OBDELIXCultureInfo) == 0) return true;
			return false;
		}
		/// <summary>
		/// Compares strings case-sensitively using the ObroVik culture info.
		/// </summary>
		public static bool CompareSensitiveOBDELIXStrings(string str1, string str2) {
			if (string.Compare(str1, str2, false, Globals.OBDELIXCultureInfo) == 0) return true;
			return false;
		}
		/// <summary>
		/// Returns the zero-based index of the first occurrence of a string. 
		/// </summary>
		public static int IndexOfOBDELIXString(string source, string str) {
			return Globals.OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, System.Globalization.CompareOptions.IgnoreCase);
		}
		/// <summary>
		/// Converts the value of this instance to its equivalent uppercase representation.
		/// </summary>
		public static string ToUpperOBDELIXString(string source) {
			return source.ToUpper(Globals.OBDELIXCultureInfo);
		}
		/// <summary>
		/// Converts the value of a Unicode character to its uppercase equivalent.
		/// </summary>
		public static char ToUpperOBDELIXChar(char ch) {
			return char.ToUpper(ch, Globals.OBDELIXCultureInfo);
		}
		/// <summary>
		/// Converts the string to its lowercase equivalent.
		/// </summary>
		public static string ToLowerOBDELIXString(string source) {
			return source.ToLower(Globals.OBDELIXCultureInfo);
		}
		/// <summary>
		/// Converts the value of a Unicode character to its lowercase equivalent.
		/// </summary>
		public static char ToLowerOBDELIXChar(char ch) {
			return char.ToLower(ch, Globals.OBDELIXCultureInfo);
		}
		/// <summary>
		/// Returns Framework versions installed.
		/// </summary>
		public static System.Collections.ArrayList GetFrameworkVersions() {
			System.Collections.ArrayList arr = new System.Collections.ArrayList();
			try {
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\Microsoft\.NETFramework", false)) {
					if (key.CurrentKey == null) return arr;
					// A missing or empty InstallRoot gives an empty list. Any IO or registry error
					// returns whatever was collected so far.
					string installRootKey = (string) key.CurrentKey.GetValue("InstallRoot", "");
					if (installRootKey != "") {
						string[] dirs = System.IO.Directory.GetDirectories(installRootKey, "v?.*");
						for (int i = 0; i < dirs.Length; i++) {
							// Only folders containing CONFIG\machine.config count, and the bare
							// folder name is returned, such as "v4.0.30319".
							if (System.IO.File.Exists(System.IO.Path.Combine(dirs[i], @"CONFIG\machine.config"))) 
								arr.Add(System.IO.Path.GetFileName(dirs[i]));
						}
					}
				}
			
			} catch{}
			return arr;
		}
		/// <summary>
		/// Returns the zero-based index of the specified application.
		/// </summary>
		public static int IndexOfApp(OBDELIXOfficeHostApp host) {
			// Returns the position of the enum member among the enum's public static fields. That
			// index selects the row in the Consts ProgID table, where row 0 is "(None)", so the
			// enum members must keep the same order as those tables.
			return System.Array.IndexOf(host.GetType().GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public), 
	host.GetType().GetField(host.ToString(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public));
		}
		/// <summary>
		/// Returns true if application is installed.
		/// </summary>
		/// <returns>A Boolean indicating whether the specified host application is installed.</returns>
		public static bool IsHostAppInstalled(OBDELIXOfficeHostApp host) {
			// The version-independent ProgID is tried first, and the registry is read only when it
			// is not registered.
			Type t = System.Type.GetTypeFromProgID(Consts.obdelixOfficeProgIDs[Globals.IndexOfApp(host) ], false);
			if (t == null) {
				// Any registry failure leaves t null, so the application is reported as not
				// installed.
				try {
					using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office", false)) {
						if (key.CurrentKey == null) return false;
						double max = 0;
						double d = 0;
						string[] versions = key.CurrentKey.GetSubKeyNames();
						for (int i = 0; i < versions.Length; i++) {
							d = 0;
							try {
								// Subkey names that are not numbers count as zero. With "12.0",
								// "14.0" and "Common" the highest is 14, which gives
								// "Excel.Application.14".
								d = System.Convert.ToDouble(versions[i], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							} catch{}
							if (d > max) max = d;
						}
						// Zero means no numeric version subkey was found, and the method then
						// reports false.
						if (max != 0) {
							// ToString uses the current culture, so 14.5 may print as "14,5".
							// Replacing the comma keeps a dot in the ProgID.
							t = System.Type.GetTypeFromProgID(Consts.obdelixOfficeProgIDs[Globals.IndexOfApp(host) ] + "." + max.ToString().Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator), false);
						}
					}
				
				} catch {}
			}
			return t != null;
		}
		/// <summary>
		/// The CultureInfo that is used for ObroVik comparisons, member names, etc
		/// </summary>
		public static CultureInfo OBDELIXCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
	}
}
