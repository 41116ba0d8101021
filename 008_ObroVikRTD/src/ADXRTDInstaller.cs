using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;

namespace ObroVik.RTD
{
	/// <summary>
	/// The setup's installer: registers the RTD server named by the "Addin" parameter (its path)
	/// after install and removes it before uninstall and on rollback.
	/// </summary>
	[RunInstaller(true), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class ADXRTDInstaller : Installer
	{
		private ADXRTDServerModule Module
		{
			get { return ADXRTDServerModule.CurrentInstance != null ? ADXRTDServerModule.CurrentInstance : new ADXRTDServerModule(); }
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
