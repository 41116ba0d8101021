using System;
using System.Globalization;
using Microsoft.Win32;

namespace ObroVik.Wizard
{
	public partial class OBDELIXWizard
	{
		/// <summary>
		/// Looks a type library up by its GUID under HKCR\TypeLib: the highest registered version
		/// (hexadecimal "major.minor"), the win32 file of its first locale, and the primary interop
		/// assembly's full name registered for that version (empty when there is none). Returns
		/// false when the type library has no registered file.
		/// </summary>
		private bool FindPIA(string tlbGuid, out string tlbFullPath, out string tlbID, out int major, out int minor,
			out int localID, out string piaFullName)
		{
			tlbFullPath = piaFullName = String.Empty;
			tlbID = tlbGuid;
			major = minor = localID = 0;
			using (OBDELIXRegistry typeLib = OBDELIXRegistry.ClassesRoot.OpenKey(@"TypeLib\" + tlbGuid, false))
			{
				if (typeLib.CurrentKey == null)
					return false;
				string version = null;
				foreach (string name in typeLib.CurrentKey.GetSubKeyNames())
				{
					string[] parts = name.Split('.');
					int ma, mi;
					if (parts.Length == 2 && int.TryParse(parts[0], NumberStyles.HexNumber, null, out ma) && int.TryParse(parts[1], NumberStyles.HexNumber, null, out mi)
						&& (version == null || ma > major || (ma == major && mi > minor)))
					{
						version = name;
						major = ma;
						minor = mi;
					}
				}
				if (version == null)
					return false;
				using (RegistryKey versionKey = typeLib.CurrentKey.OpenSubKey(version))
				{
					piaFullName = Convert.ToString(versionKey.GetValue("PrimaryInteropAssemblyName", String.Empty));
					// The locale subkeys are hexadecimal LCIDs; FLAGS and HELPDIR are not.
					foreach (string lcid in versionKey.GetSubKeyNames())
					{
						int id;
						if (!int.TryParse(lcid, NumberStyles.HexNumber, null, out id))
							continue;
						using (RegistryKey win32 = versionKey.OpenSubKey(lcid + @"\win32"))
						{
							if (win32 == null)
								continue;
							tlbFullPath = Convert.ToString(win32.GetValue(String.Empty, String.Empty));
							localID = id;
							return tlbFullPath != String.Empty;
						}
					}
				}
			}
			return false;
		}
	}
}
