using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;

namespace ObroVik.SmartTag
{
	/// <summary>
	/// The setup's installer: registers the smart tag library named by the "Addin" parameter (its
	/// path) after install and removes it before uninstall and on rollback.
	/// </summary>
	[RunInstaller(true), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXSmartTagInstaller : Installer
	{
		private OBDELIXSmartTagModule Module
		{
			get { return OBDELIXSmartTagModule.CurrentInstance != null ? OBDELIXSmartTagModule.CurrentInstance : new OBDELIXSmartTagModule(); }
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);
			Module.DoAfterInstall(Context);
		}

		public override void Uninstall(IDictionary savedState)
		{
			Module.DoBeforeUninstall(Context);
			base.Uninstall(savedState);
		}

		public override void Rollback(IDictionary savedState)
		{
			Module.DoBeforeRollback(Context);
			base.Rollback(savedState);
		}
	}
}
