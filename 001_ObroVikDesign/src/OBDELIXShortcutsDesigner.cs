/*
 * Designer for the shortcuts component that only restricts placement. Initialization throws,
 * naming the component's runtime type, unless the surface root is one of the two add-in module
 * types. It keeps no state and subscribes to no events.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;

using ObroVik.MSO;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXShortcutsDesigner : ComponentDesigner
	{
		public OBDELIXShortcutsDesigner() {}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (!(iDH.RootComponent is OBDELIXAddinModule) && !(iDH.RootComponent is OBDELIXAddinAdditionalModule))
			{
                // The message uses the component's runtime type name, so a subclass is reported
                // under its own name.
                throw new System.Exception("It isn't possible to place the " + component.GetType().Name + " component here!");
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
