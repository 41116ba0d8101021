/*
 * Designer for a command bar edit control, following the button and combo box pattern. It rejects
 * roots other than the two add-in module types and keeps the root's container. A fresh GUID tag is
 * set while the Id is changing. Each completed change bumps the update counter. An Id or
 * ControlTag change copies the edit's tag to matching built-in controls in the container. New
 * edits take their site name as caption.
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
	public class OBDELIXCommandBarEditDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// Root module container, scanned for built-in controls when the tag needs to be shared.
		/// </summary>
		private IContainer container = null;
		private OBDELIXCommandBarEdit commandBarEdit = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarEditDesigner() {}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

			this.commandBarEdit = component as OBDELIXCommandBarEdit;

			// Only these root types are supported; any other root throws here.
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
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBarEdit component here!");
			}
			this.iComponentChangeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			if (iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentChanged +=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging +=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
			}
		}

		protected virtual void ComponentPropertyChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member == null) return;
			// Only an Id change triggers a new tag; other members keep the existing one.
			if (e.Component.Equals(commandBarEdit) && Globals.CompareOBDELIXStrings(e.Member.Name,"Id"))
			{
				((OBDELIXCommandBarControl)this.commandBarEdit).ControlTag = System.Guid.NewGuid().ToString();
			}
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			if (e.Component.Equals(this.commandBarEdit))
			{
				// Bumped on every member change of this edit control.
				++((OBDELIXCommandBarControl)this.commandBarEdit).UpdateCounter;
				if (this.container != null)
				{
                    // Only the identity-related members trigger propagation; other changes stop
                    // after the counter.
                    if (Globals.CompareOBDELIXStrings(e.Member.Name,"Id") || 
						Globals.CompareOBDELIXStrings(e.Member.Name,"ControlTag"))
					{
						OBDELIXCommandBar ccBar = ((OBDELIXCommandBarControl)this.commandBarEdit).GetCommandBar();
						if (ccBar != null)
						{
							for (int index = 0; index < this.container.Components.Count; index++)
							{
								if (this.container.Components[index] is OBDELIXBuiltInControl)
								{
									OBDELIXBuiltInControl resBC = this.container.Components[index] as OBDELIXBuiltInControl;
									// Requires the same bar and the same Id; for example, an edit
									// with Id 8 updates only built-in entries with Id 8 on its own
									// bar.
									if (resBC.CommandBar != null && resBC.CommandBar.Equals(ccBar) &&
										resBC.Id == ((OBDELIXCommandBarControl)this.commandBarEdit).Id)
									{
										resBC.ControlTag = ((OBDELIXCommandBarControl)this.commandBarEdit).ControlTag;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Caption defaults to the site name when the edit is first created.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			((OBDELIXCommandBarControl)this.commandBarEdit).Caption = this.commandBarEdit.Site.Name;
			base.OnSetComponentDefaults();
		}

		protected override void Dispose(bool disposing)
		{
			if (iComponentChangeService != null)
			{
				// Removes the two handlers attached in Initialize.
				this.iComponentChangeService.ComponentChanged -=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging -=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
			}
			base.Dispose(disposing);
		}
	}
}
