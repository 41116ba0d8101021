// The shared helpers (OBDELIXRegistry, GACInstall, TypelibExporter, Win32, OBDELIXExceptionManager).
global using PelteLor;
using System;

namespace ObroVik.RTD
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void OBDELIXError_EventHandler(OBDELIXErrorEventArgs e);

	/// <summary>Returns the topic's new value; the sender is the ADXRTDTopic being refreshed.</summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate object OBDELIXRefreshData_EventHandler(object sender);

	// Host apps, in the order of the Consts tables (row 0 is "(None)").
	internal enum OBDELIXOfficeHostApp : int
	{
		ohaNone = 0,
		ohaExcel,
		ohaWord,
		ohaOutlook,
		ohaPowerPoint,
		ohaAccess,
		ohaMSProject,
		ohaFrontPage,
		ohaMapPoint,
		ohaVisio,
		ohaPublisher
	}
}
