using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace PelteLor
{
	/// <summary>
	/// The Windows calls that several parts make. A part that needs more derives its own Win32
	/// from this one.
	/// </summary>
	internal class Win32
	{
		[DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		public static extern void RegisterTypeLib(ITypeLib ptlib, string szFullPath, string szHelpDir);

		[DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		public static extern void UnRegisterTypeLib(ref Guid libID, ushort wVerMajor, ushort wVerMinor, int lcid, System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

		[DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);

		[DllImport("ole32.dll")]
		public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);
	}
}
