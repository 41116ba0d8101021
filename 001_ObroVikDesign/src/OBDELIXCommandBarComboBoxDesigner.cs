/*
 * Designer for a command bar combo box, mirroring the button designer. It rejects roots other than
 * the two add-in module types and remembers the root's container. A new GUID tag is assigned while
 * the Id is changing. Each completed change bumps the update counter. An Id or ControlTag change
 * copies the combo box's tag onto built-in controls in the container that share its bar and Id.
 * Only changing and changed events are subscribed, so removals are not observed.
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
	public class OBDELIXCommandBarComboBoxDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// Set from the root module in Initialize; the propagation loop needs it and is skipped
		/// while it is null.
		/// </summary>
		private IContainer container = null;
		private OBDELIXCommandBarComboBox commandBarComboBox = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarComboBoxDesigner() {}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

			this.commandBarComboBox = component as OBDELIXCommandBarComboBox;

			// Any root other than these two throws, preventing the combo box from being placed
			// there.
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
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBarComboBox component here!");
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
			// Runs before the Id change is applied, giving the control a new tag that the changed
			// handler then distributes.
			if (e.Component.Equals(commandBarComboBox) && Globals.CompareOBDELIXStrings(e.Member.Name,"Id"))
			{
				((OBDELIXCommandBarControl)this.commandBarComboBox).ControlTag = System.Guid.NewGuid().ToString();
			}
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			if (e.Component.Equals(this.commandBarComboBox))
			{
				// Incremented on every member change, including the Id and ControlTag changes
				// handled below.
				++((OBDELIXCommandBarControl)this.commandBarComboBox).UpdateCounter;
				if (this.container != null)
				{
                    if (Globals.CompareOBDELIXStrings(e.Member.Name,"Id") || 
						Globals.CompareOBDELIXStrings(e.Member.Name,"ControlTag"))
					{
						// With no owning bar there is nothing to match built-in entries against,
						// so propagation is skipped.
						OBDELIXCommandBar ccBar = ((OBDELIXCommandBarControl)this.commandBarComboBox).GetCommandBar();
						if (ccBar != null)
						{
							for (int index = 0; index < this.container.Components.Count; index++)
							{
								if (this.container.Components[index] is OBDELIXBuiltInControl)
								{
									OBDELIXBuiltInControl resBC = this.container.Components[index] as OBDELIXBuiltInControl;
									// A built-in entry matches only when it references this exact
									// bar and carries the same Id. For example, an entry with Id 3
									// on another bar is not touched.
									if (resBC.CommandBar != null && resBC.CommandBar.Equals(ccBar) &&
										resBC.Id == ((OBDELIXCommandBarControl)this.commandBarComboBox).Id)
									{
										resBC.ControlTag = ((OBDELIXCommandBarControl)this.commandBarComboBox).ControlTag;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Initial caption equals the site name assigned when the combo box is dropped on the
		/// surface.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			((OBDELIXCommandBarControl)this.commandBarComboBox).Caption = this.commandBarComboBox.Site.Name;
			base.OnSetComponentDefaults();
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribes exactly the two events attached in Initialize.
			if (iComponentChangeService != null)
			{
				this.iComponentChangeService.ComponentChanged -=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				this.iComponentChangeService.ComponentChanging -=new ComponentChangingEventHandler(this.ComponentPropertyChanging);
			}
			base.Dispose(disposing);
		}
	}
}
