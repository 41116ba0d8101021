// The shared helpers (OBDELIXRegistry, GACInstall, TypelibExporter, Win32, OBDELIXExceptionManager).
global using PelteLor;
using System;
using System.Runtime.InteropServices;

namespace ObroVik.SmartTag
{
	[ComVisible(false)]
	public delegate void OBDELIXError_EventHandler(OBDELIXErrorEventArgs e);

	/// <summary>The recognizer was connected by the named host application ("" from Office XP).</summary>
	[ComVisible(false)]
	public delegate void OBDELIXSmartTagInitialize_EventHandler(object sender, string applicationName);

	[ComVisible(false)]
	public delegate void OBDELIXSmartTagPropertyPage_EventHandler(object sender, int localeID);

	[ComVisible(false)]
	public delegate void OBDELIXSmartTagRecognize_EventHandler(object sender, OBDELIXSmartTagRecognizeEventArgs e);

	[ComVisible(false)]
	public delegate void OBDELIXSmartTagAction_EventHandler(object sender, OBDELIXSmartTagActionEventArgs e);

	/// <summary>Commits a match of a custom smart tag: 1-based index and length in the text.</summary>
	[ComVisible(false)]
	public delegate void OBDELIXSmartTagCommitProc_EventHandler(int index, int length);

	/// <summary>ktList matches the RecognizedWords; ktCustom raises the Recognize event.</summary>
	[ComVisible(false)]
	public enum OBDELIXSmartTagKindType
	{
		ktList,
		ktCustom
	}
}
