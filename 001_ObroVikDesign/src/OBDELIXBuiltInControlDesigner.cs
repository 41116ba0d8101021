/*
 * Design-time support for the built-in control component. It refuses placement unless the design
 * surface's root is one of the two add-in module types, then listens to the host's
 * component-change events. Just before the component's Id changes it gets a fresh GUID tag. After
 * Id or ControlTag changes, it copies the tag of the control with the same Id in its command bar,
 * searching nested popups. Removing the command bar it points at clears that reference. Handlers
 * are attached in Initialize and detached in Dispose.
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
	public class OBDELIXBuiltInControlDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// The component being designed; null if Initialize received a component of another type.
		/// </summary>
		private OBDELIXBuiltInControl instance = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion
		
		public OBDELIXBuiltInControlDesigner() {}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

			this.instance = component as OBDELIXBuiltInControl;
			// The root check runs after base.Initialize, so an unsupported surface makes
			// Initialize throw and the component cannot be placed.
			if (!(iDH.RootComponent is OBDELIXAddinModule) && !(iDH.RootComponent is OBDELIXAddinAdditionalModule))
			{
                throw new System.Exception("It isn't possible to place the OBDELIXBuiltInControl component here!");
			}

			// If the service is absent no handlers are attached, and tags are then neither
			// regenerated nor synchronised.
			this.iComponentChangeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));

			if (iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentRemoved +=new ComponentEventHandler(this.ComponentRemoved);
				this.iComponentChangeService.ComponentChanged +=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging +=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
			}
		}

		public void ComponentRemoved(object sender, ComponentEventArgs e)
		{
			// Only the bar this control references is cleared; removing any other command bar
			// leaves the reference as it is.
			if (e.Component is OBDELIXCommandBar && this.instance.CommandBar == e.Component)
			{
				this.instance.CommandBar = null;
			}
		}

		/// <summary>
		/// Depth-first search that stops at the first match, because the loop condition also tests
		/// result == null. A popup is itself compared before its children are searched. Example:
		/// with [Id 5, popup Id 7 holding Ids 9 and 11], searching 11 checks 5, then 7, then
		/// recurses into the popup, checks 9 and returns 11.
		/// </summary>
		private OBDELIXCommandBarControl FindControlById(OBDELIXBaseControlCollection controls, int id)
		{
			OBDELIXCommandBarControl result = null;
			for (int index=0; index < controls.Count && result == null; index++)
			{
				if (controls[index].Id == id)
				{
					result = controls[index];
				}
				else
				{
					if (controls[index] is OBDELIXCommandBarPopup)
					{
						result = FindControlById((controls[index] as OBDELIXCommandBarPopup).Controls, id);
					}
				}
			}
			return result;
		}

		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member == null) return;
			// The new GUID is set while the Id is still changing, so the control keeps a unique
			// tag if the new Id matches nothing in the bar.
			if (e.Component.Equals(this.instance) && Globals.CompareOBDELIXStrings(e.Member.Name, "Id"))
			{
				this.instance.ControlTag = System.Guid.NewGuid().ToString();
			}
		}

		protected virtual void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			if (e.Component.Equals(this.instance))
			{
                if (Globals.CompareOBDELIXStrings(e.Member.Name, "Id") || Globals.CompareOBDELIXStrings(e.Member.Name, "ControlTag"))
				{
					// Any exception while reading the bar or searching it is swallowed, leaving
					// the tag set by the changing handler.
					try
					{
						OBDELIXCommandBar ccBar = this.instance.CommandBar;
						if (ccBar != null)
						{
							int ccId = (e.Component as OBDELIXBuiltInControl).Id;
							OBDELIXCommandBarControl ccctrl = FindControlById(ccBar.Controls, ccId);
							if (ccctrl != null)
							{
								// After this copy the built-in entry and the bar control with the
								// same Id share one tag.
								this.instance.ControlTag = ccctrl.ControlTag;
							}
						}
					}
					catch {}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Fresh delegates unsubscribe correctly because delegates to the same method on the
			// same instance compare equal.
			if (iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentChanged -=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging -=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
				this.iComponentChangeService.ComponentRemoved -=new ComponentEventHandler(this.ComponentRemoved);
			}
			base.Dispose(disposing);
		}
	}
}
