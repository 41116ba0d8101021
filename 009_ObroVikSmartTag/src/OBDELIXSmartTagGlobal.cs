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

			#endregion Public Fields 
	}
}
