/*
 * Provides design-time support for the ribbon custom control. Initialize accepts the component
 * only when the designer's root component is an add-in module or an additional module, and keeps
 * both. The ribbon's child controls are reported as associated components, and an Edit Controls
 * verb opens the editor for the Controls property.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace ObroVik.Design
{
	#region OBDELIXRibbonComponentDesigner
	/// <summary>
	/// Provides support for configuring the ObroVik Ribbon custom component at design-time.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXRibbonComponentDesigner: System.ComponentModel.Design.ComponentDesigner
	{
		#region Members

		object module;
		ObroVik.MSO.OBDELIXRibbonCustomControl instance;
		DesignerVerbCollection verbCollection;

		#endregion

		/// <summary>
		/// Initializes an OBDELIXRibbonComponentDesigner instance
		/// </summary>
		public OBDELIXRibbonComponentDesigner()
		{
		}

		#region properties

		public override ICollection AssociatedComponents
		{
			get
			{
				// The list is a new snapshot of Controls on each read; when Controls is null, the
				// base designer's associated components are used.
				if (instance.AsRibbon.Controls != null)
				{
					ArrayList list = new ArrayList(instance.AsRibbon.Controls.Count);
					for (int i = 0;i < instance.AsRibbon.Controls.Count;i++)
					{
						list.Add(instance.AsRibbon.Controls[i]);
					}
					return list;
				}
				else
				{
					return base.AssociatedComponents;
				}
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verb collection is built once, on the first read where Controls is not null;
				// until then the property returns null.
				if (verbCollection == null && instance.AsRibbon.Controls != null)
				{
					verbCollection = new DesignerVerbCollection(new DesignerVerb[] {
						new DesignerVerb("Edit Controls", OnVerbControls)}
						);
				}
				return verbCollection;
			}
		}

		#endregion

		#region Methods

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// instance stays null when the component is not a ribbon custom control.
			instance = component as ObroVik.MSO.OBDELIXRibbonCustomControl;
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			// Throws during placement when the root component is neither kind of module, which
			// rejects the component.
			if (!(host.RootComponent is ObroVik.MSO.OBDELIXAddinModule) && !(host.RootComponent is ObroVik.MSO.OBDELIXAddinAdditionalModule))
				throw new System.Exception("It isn't possible to place the " + component.GetType().Name + " component here!");
			module = host.RootComponent;
		}

		protected void OnVerbControls(object sender, System.EventArgs e)
		{
			EditorServiceContext.EditValue(this, instance, "Controls");
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// A new component's caption starts as its site name, e.g. a site named "obdelixRibbonTab1"
			// gets Caption "obdelixRibbonTab1".
			instance.AsRibbon.Caption = instance.Site.Name;
			base.InitializeNewComponent (defaultValues);
		}
		#endregion
	}
	#endregion
}
