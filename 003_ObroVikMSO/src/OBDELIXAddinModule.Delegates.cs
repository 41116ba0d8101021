/*
 * Declares, nested in the add-in module, the delegate types of the module's events. In the host
 * code, the Do methods call these handlers. A handler's exception is wrapped as an external
 * exception and passed to DoError, so it cannot break the host callback.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	// The delegates of the add-in module's own events (OBDELIXAddinModule.cs). The sender is the
	// module, or the task pane for the task-pane events.
	public partial class OBDELIXAddinModule
	{
		[ComVisible(false)]
		public delegate void OBDELIXEvents_EventHandler(object sender, EventArgs e);

		/// <summary>
		/// In DoError, a handler that sets Handled stops the dialog. If the handler throws instead,
		/// its exception replaces the reported one.
		/// </summary>
		[ComVisible(false)]
		public delegate void OBDELIXError_EventHandler(object sender, OBDELIXErrorEventArgs e);

		/// <summary>hostApp is the host whose controls are removed, hostObj its application object.</summary>
		[ComVisible(false)]
		public delegate void OBDELIXUninstallControls_EventHandler(object sender, OBDELIXOfficeHostApp hostApp, object hostObj);

		[ComVisible(false)]
		public delegate void OBDELIXSendMessage_EventHandler(object sender, OBDELIXSendMessageEventArgs e);

		/// <summary>
		/// DoOnKeyDown passes in the current handled flag and copies e.Handled back afterwards, so
		/// a handler can set the flag or clear it.
		/// </summary>
		[ComVisible(false)]
		public delegate void OBDELIXKeyDown_EventHandler(object sender, OBDELIXKeyDownEventArgs e);

		[ComVisible(false)]
		public delegate void OBDELIXTaskPaneBeforeCreate_EventHandler(object sender, OBDELIXTaskPaneCreateEventArgs e);

		[ComVisible(false)]
		public delegate void OBDELIXTaskPaneAfterCreate_EventHandler(object sender, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance, object control);

		[ComVisible(false)]
		public delegate void OBDELIXTaskPaneBeforeShow_EventHandler(object sender, OBDELIXTaskPaneShowEventArgs e);

		[ComVisible(false)]
		public delegate void OBDELIXTaskPaneAfterShow_EventHandler(object sender, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance);

		[ComVisible(false)]
		public delegate void OBDELIXTaskPaneBeforeDestroy_EventHandler(object sender, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance, object control);

		[ComVisible(false)]
		public delegate void OBDELIXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

		[ComVisible(false)]
		public delegate void OBDELIXRibbonBeforeLoad_EventHandler(object sender, OBDELIXRibbonBeforeLoadEventArgs e);

		[ComVisible(false)]
		public delegate void OBDELIXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

		/// <summary>
		/// DoOfficeColorSchemeChanged passes the new scheme straight through, with the module as
		/// sender.
		/// </summary>
		[ComVisible(false)]
		public delegate void OfficeColorSchemeChanged_EventHandler(object sender, OfficeColorScheme theme);
	}
}
