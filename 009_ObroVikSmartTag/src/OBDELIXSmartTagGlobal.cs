using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.SmartTag
{
	internal class OBDELIXSmartTagGlobal
	{
			#region Public Fields (1)

			/// <summary>
			/// Set by the first OBDELIXSmartTagRecognizerImpl and reused by every later instance.
			/// </summary>
			public static OBDELIXSmartTagModule SmartTagModule = null;

			/// <summary>
			/// Recognizers and actions holding SmartTagModule; the last one to go disposes it.
			/// </summary>
			public static int ModuleRefCount = 0;

			#endregion Public Fields 

			/// <summary>
			/// Drops one hold on the module; the last one clears SmartTagModule and disposes it.
			/// </summary>
			public static void ReleaseModule(OBDELIXSmartTagModule module)
			{
				if (System.Threading.Interlocked.Decrement(ref ModuleRefCount) == 0)
				{
					if (SmartTagModule == module)
						SmartTagModule = null;
					module.Dispose();
				}
			}
	}
}
