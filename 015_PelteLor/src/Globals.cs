using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PelteLor
{
	internal class Globals
	{
        /// <summary>
        /// Invariant culture keeps case folding and comparisons the same on every machine locale.
        /// </summary>
        public static CultureInfo OBDELIXCultureInfo = CultureInfo.InvariantCulture;

		public Globals()
		{
		}

		/// <summary>
		/// Comparison ignores case. Two null strings compare equal.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{			
			int result = string.Compare(str1, str2, true, OBDELIXCultureInfo);
			return ((0 == result) ? true : false);
		}

		/// <summary>
		/// As above, but ignoreCase false compares case-sensitively (names of code members).
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2, bool ignoreCase)
		{
			return string.Compare(str1, str2, ignoreCase, OBDELIXCultureInfo) == 0;
		}

		public static int IndexOfOBDELIXString(string source, string str)
		{
            // Returns -1 when the text is not found, and 0 for an empty search string.
            return OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
		}

		public static string ToUpperOBDELIXString(string source)
		{			
			return source.ToUpper(OBDELIXCultureInfo);
		}

		public static char ToUpperOBDELIXChar(char ch)
		{
			return Char.ToUpper(ch, OBDELIXCultureInfo);
		}
		
		public static string ToLowerOBDELIXString(string source)
		{
			return source.ToLower(OBDELIXCultureInfo);
		}

		public static char ToLowerOBDELIXChar(char ch)
		{
			return Char.ToLower(ch, OBDELIXCultureInfo);
		}

		public static bool AddinInstallationCanceled = false;

		/// <summary>
		/// The proxy most recently created for a generated server type.
		/// </summary>
		public static MarshalByRefObject CurrentProxy = null;

		/// <summary>
		/// Releases a runtime-callable wrapper. A managed object (or null) holds no COM
		/// reference, so nothing is released and 0 comes back.
		/// </summary>
		public static int ReleaseComObject(object obj)
		{
			if (obj != null && Marshal.IsComObject(obj))
				return Marshal.ReleaseComObject(obj);
			return 0;
		}

		/// <summary>
		/// Position of the host among its enum's public static fields, the row of the host
		/// tables where row 0 is "(None)".
		/// </summary>
		public static int IndexOfApp(Enum host)
		{
			FieldInfo[] fields = host.GetType().GetFields(BindingFlags.Static | BindingFlags.Public);
			return Array.IndexOf(fields, host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public));
		}

		/// <summary>
		/// The version-independent ProgID of a host application, by its OBDELIXOfficeHostApp name.
		/// </summary>
		public static string GetHostProgID(Enum host)
		{
			switch (host.ToString())
			{
				case "ohaExcel": return "Excel.Application";
				case "ohaWord": return "Word.Application";
				case "ohaOutlook": return "Outlook.Application";
				case "ohaPowerPoint": return "PowerPoint.Application";
				case "ohaAccess": return "Access.Application";
				case "ohaProject": return "MSProject.Application";
				case "ohaFrontPage": return "FrontPage.Application";
				case "ohaMapPoint": return "MapPoint.Application";
				case "ohaVisio": return "Visio.InvisibleApp";
				case "ohaPublisher": return "Publisher.Application";
				case "ohaInfoPath": return "InfoPath.Application";
			}
			return null;
		}

		/// <summary>
		/// A host is installed when its ProgID is registered. Where the runtime has no COM
		/// activation, the ProgID's CLSID key, which the activation reads, is looked up instead.
		/// </summary>
		public static bool IsHostAppInstalled(Enum host)
		{
			string progID = GetHostProgID(host);
			if (progID == null) return false;
			try
			{
				return Type.GetTypeFromProgID(progID, false) != null;
			}
			catch (NotImplementedException)
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.ClassesRoot.OpenKey(progID + @"\CLSID", false))
					return key.CurrentKey != null && key.CurrentKey.GetValue(string.Empty) != null;
			}
		}

		/// <summary>
		/// Resolves a host's COM class (its CLSID) to the executable registered as its
		/// LocalServer32, without the quotes and switches that may follow the path.
		/// </summary>
		public static bool IsHostInstalled(string clsid, ref string path)
		{
			using (OBDELIXRegistry key = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + clsid + @"\LocalServer32", false))
			{
				string server = key.CurrentKey == null ? null : key.CurrentKey.GetValue(string.Empty) as string;
				if (string.IsNullOrEmpty(server)) return false;
				server = server.Trim();
				if (server.StartsWith("\""))
					server = server.Substring(1, server.IndexOf('"', 1) - 1);
				else
				{
					int exe = IndexOfOBDELIXString(server, ".exe");
					if (exe > 0) server = server.Substring(0, exe + 4);
				}
				path = server;
				return true;
			}
		}

		/// <summary>
		/// Major versions (8 = Excel 97 ... 16) of the Excel installations that registered their
		/// install root.
		/// </summary>
		public static ArrayList GetInstalledExcelVersions()
		{
			ArrayList versions = new ArrayList();
			for (int version = 8; version <= 16; version++)
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(string.Format(@"SOFTWARE\Microsoft\Office\{0}.0\Excel\InstallRoot", version), false))
				{
					if (key.CurrentKey != null) versions.Add(version);
				}
			}
			return versions;
		}

	} //class Globals
} //namespace PelteLor
