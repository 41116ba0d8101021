using System;
using System.Globalization;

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

	} //class Globals
} //namespace PelteLor
