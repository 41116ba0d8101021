/*
 * Designer for the general command bar control type. It accepts only the two add-in module roots
 * and keeps their container. A GUID tag is regenerated before an Id change, but only once the
 * container is known. Each change bumps the update counter. An Id or ControlTag change propagates
 * the tag to built-in controls on the same bar with the same Id. Unlike the button, combo box and
 * edit designers, it does not set a default caption.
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
	public class OBDELIXCommandBarControlDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// Root module container; both the tag regeneration and the propagation loop require it to
		/// be non-null.
		/// </summary>
		private IContainer container = null;
		private OBDELIXCommandBarControl commandBarControl = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarControlDesigner() {}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			this.commandBarControl = component as OBDELIXCommandBarControl;
			// Other roots throw, so this designer only ever runs inside the two add-in module
			// surfaces.
			if (iDH.RootComponent is OBDELIXAddinModule)
			{
				this.container = (iDH.RootComponent as OBDELIXAddinModule).Container;
			}
			else if (iDH.RootComponent is OBDELIXAddinAdditionalModule)
			{
				this.container = (iDH.RootComponent as OBDELIXAddinAdditionalModule).Container;
			}
			else
			{
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBarControl component here!");
			}
			this.iComponentChangeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			if (iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentChanged +=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging +=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
				this.iComponentChangeService.ComponentRemoved +=new ComponentEventHandler(this.ComponentRemoved);
			}
		}

		public void ComponentRemoved(object sender, ComponentEventArgs e)
		{
		}

		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member == null) return;
			// This check also requires the container, unlike the other control designers; with a
			// null container the old tag survives an Id change.
			if (e.Component.Equals(commandBarControl) && this.container != null && Globals.CompareOBDELIXStrings(e.Member.Name,"Id"))
			{
				this.commandBarControl.ControlTag = System.Guid.NewGuid().ToString();
			}
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			if (e.Component.Equals(this.commandBarControl))
			{
				// Counter grows by one per completed member change, whatever the member.
				++this.commandBarControl.UpdateCounter;
				if (this.container != null)
				{
                    if (Globals.CompareOBDELIXStrings(e.Member.Name,"Id") || 
						Globals.CompareOBDELIXStrings(e.Member.Name,"ControlTag"))
					{
						// The owning bar is obtained from the control itself; a control not yet in
						// any bar yields null and skips propagation.
						OBDELIXCommandBar ccBar = this.commandBarControl.GetCommandBar();
						if (ccBar != null)
						{
							// Linear scan over all components; only built-in controls are
							// considered and each match is overwritten with this control's tag.
							for (int index = 0; index < this.container.Components.Count; index++)
							{
								if (this.container.Components[index] is OBDELIXBuiltInControl)
								{
									OBDELIXBuiltInControl resBC = this.container.Components[index] as OBDELIXBuiltInControl;
									if (resBC.CommandBar != null && resBC.CommandBar.Equals(ccBar) &&
										resBC.Id == this.commandBarControl.Id)
									{
										resBC.ControlTag = this.commandBarControl.ControlTag;
									}
								}
							}
						}
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches the three handlers added in Initialize.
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
