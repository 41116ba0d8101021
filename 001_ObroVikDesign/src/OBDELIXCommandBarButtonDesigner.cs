/*
 * Designer for a command bar button. It accepts placement only on the two add-in module roots and
 * keeps that root's container for later scans. Just before the button's Id changes it gets a new
 * GUID tag. After any member change it bumps the button's update counter. When Id or ControlTag
 * changed, it pushes the button's tag to every built-in control in the container that points at
 * the same command bar with the same Id. New buttons take their site name as caption.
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
	public class OBDELIXCommandBarButtonDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// Container of the root module; the sync loop walks its Components looking for built-in
		/// controls.
		/// </summary>
		private IContainer container = null;
		private OBDELIXCommandBarButton commandBarButton = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarButtonDesigner() {}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

			this.commandBarButton = component as OBDELIXCommandBarButton;

			// Only these two root types supply a container; any other root throws, so the designer
			// never finishes initializing there.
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
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBarButton component here!");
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
			// Because the tag is regenerated before the Id lands, the changed handler below sees
			// the new tag and propagates it together with the new Id.
			if (e.Component.Equals(commandBarButton) && Globals.CompareOBDELIXStrings(e.Member.Name,"Id"))
			{
				((OBDELIXCommandBarControl)this.commandBarButton).ControlTag = System.Guid.NewGuid().ToString();
			}
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			if (e.Component.Equals(this.commandBarButton))
			{
				// Counted for every member change on the button, not only Id or ControlTag.
				++((OBDELIXCommandBarControl)this.commandBarButton).UpdateCounter;
				if (this.container != null)
				{
                    if (Globals.CompareOBDELIXStrings(e.Member.Name,"Id") || 
						Globals.CompareOBDELIXStrings(e.Member.Name,"ControlTag"))
					{
						OBDELIXCommandBar ccBar = ((OBDELIXCommandBarControl)this.commandBarButton).GetCommandBar();
						if (ccBar != null)
						{
							// Every matching built-in entry is updated, not just the first; two
							// built-in controls on the same bar, both with Id 5, would both
							// receive the button's tag.
							for (int index = 0; index < this.container.Components.Count; index++)
							{
								if (this.container.Components[index] is OBDELIXBuiltInControl)
								{
									OBDELIXBuiltInControl resBC = this.container.Components[index] as OBDELIXBuiltInControl;
									// Both bar and Id must match, so a built-in entry with the
									// same Id on a different bar is left alone.
									if (resBC.CommandBar != null && resBC.CommandBar.Equals(ccBar) &&
										resBC.Id == ((OBDELIXCommandBarControl)this.commandBarButton).Id)
									{
										resBC.ControlTag = ((OBDELIXCommandBarControl)this.commandBarButton).ControlTag;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs when the button is first created on the surface, so a button sited as "button1"
		/// starts with the caption "button1".
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			((OBDELIXCommandBarControl)this.commandBarButton).Caption = this.commandBarButton.Site.Name;
			base.OnSetComponentDefaults();
		}

		protected override void Dispose(bool disposing)
		{
			// Each handler attached in Initialize is removed here, so a disposed designer no
			// longer reacts to changes.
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
