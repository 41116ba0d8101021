using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using ObroVik.MSO;

namespace ObroVik.Design
{
	/// <summary>
	/// A document-inspector component. Office's Document Inspector runs only in Excel, Word and
	/// PowerPoint, so the host editors offer only those three for it.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false)]
	public class OBDELIXDocumentInspector : Component
	{
		private OBDELIXOfficeHostApp supportedApps = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaPowerPoint;

		[Description("Specifies what host applications will be supported by the document inspector.")]
		[Editor(typeof(OBDELIXSupportedAppsEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(OBDELIXHostAppSetConvertor))]
		[DefaultValue(OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaPowerPoint)]
		public OBDELIXOfficeHostApp SupportedApps
		{
			get { return supportedApps; }
			set { supportedApps = value; }
		}
	}
}
