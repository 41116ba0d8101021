/*
 * Designer for a command bar popup. It rejects roots other than the two add-in module types and
 * reports every control beneath the popup, at any depth, as an associated component. Any change to
 * the popup other than to its Controls property increments its update counter. A new popup takes
 * its site name as caption.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;

using ObroVik.MSO;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXCommandBarPopupDesigner : ComponentDesigner
	{
		#region Fields

		private OBDELIXCommandBarPopup commandBarPopup = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarPopupDesigner() {}

		/// <summary>
		/// Appends each control, then recurses into any popup that has children, giving a
		/// depth-first, parent-before-child order.
		/// </summary>
		private void AddControls(OBDELIXCommandBarPopupControlCollection controls, ArrayList components)
		{
			foreach (OBDELIXCommandBarControl control in controls)
			{
				components.Add(control);
				if (control is OBDELIXCommandBarPopup && (control as OBDELIXCommandBarPopup).Controls.Count > 0)
				{
					AddControls((control as OBDELIXCommandBarPopup).Controls, components);
				}
			}
		}

		/// <summary>
		/// Flattens the whole subtree. For a popup holding A and popup P (containing B), the result
		/// is A, P, B.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList arr = new ArrayList(commandBarPopup.Controls.Count);
				foreach (OBDELIXCommandBarControl control in commandBarPopup.Controls)
				{
					arr.Add(control);
					// Empty popups are added but not descended into.
					if (control is OBDELIXCommandBarPopup && (control as OBDELIXCommandBarPopup).Controls.Count > 0)
					{
						AddControls((control as OBDELIXCommandBarPopup).Controls, arr);
					}
				}
				return arr;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			this.commandBarPopup = component as OBDELIXCommandBarPopup;
			// Placement on any other root throws.
			if (!(iDH.RootComponent is OBDELIXAddinModule) && !(iDH.RootComponent is OBDELIXAddinAdditionalModule))
			{
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBarPopup component here!");
			}
			this.iComponentChangeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			if (this.iComponentChangeService != null)
			{
				iComponentChangeService.ComponentChanged +=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
			}
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			// Controls edits are excluded, so adding or removing children leaves the counter
			// unchanged.
			if (this.commandBarPopup == e.Component && !Globals.CompareOBDELIXStrings(e.Member.Name, "Controls"))
			{
				++this.commandBarPopup.UpdateCounter;
			}
		}

		/// <summary>
		/// Initial caption is the site name.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			((OBDELIXCommandBarControl)this.commandBarPopup).Caption = this.commandBarPopup.Site.Name;
			base.OnSetComponentDefaults();
		}

		protected override void Dispose(bool disposing)
		{
			if (this.iComponentChangeService != null)
			{
				// Detaches the handler added in Initialize.
				iComponentChangeService.ComponentChanged -=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
			}
			base.Dispose (disposing);
		}
	}
}
