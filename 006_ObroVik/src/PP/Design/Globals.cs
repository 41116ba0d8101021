/*
 * Compares two strings after trimming both, ignoring case under the invariant culture held in
 * OBDELIXCultureInfo.
 */
using System.Globalization;

namespace ObroVik.PP.Design
{
	internal class Globals
	{
		public static CultureInfo OBDELIXCultureInfo = CultureInfo.InvariantCulture;

		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if (string.Compare(str1.Trim(), str2.Trim(), true, OBDELIXCultureInfo) == 0)
				return true;
			return false;
		}
	}
}
