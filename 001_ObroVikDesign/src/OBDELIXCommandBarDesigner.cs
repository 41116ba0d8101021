/*
 * Designer for a command bar component. It allows placement only on the two add-in module roots
 * and adds an "Edit Controls" verb that opens the editor for the bar's Controls property. The
 * bar's controls are reported as associated components, so the designer treats them as belonging
 * to the bar. Every change to the bar except to its Controls property increments the bar's update
 * counter.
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
	public class OBDELIXCommandBarDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// Built lazily on first access to Verbs and reused afterwards.
		/// </summary>
		private DesignerVerbCollection verbCollection = null;
		private OBDELIXCommandBar commandBar = null;
		private IComponentChangeService iComponentChangeService = null;

		#endregion

		public OBDELIXCommandBarDesigner() {}

		/// <summary>
		/// Only the bar's direct controls are returned; controls nested inside popups are reported
		/// by the popup designer.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList arr = new ArrayList(commandBar.Controls.Count);
				foreach (OBDELIXCommandBarControl control in commandBar.Controls)
				{
					arr.Add(control);
				}
				return arr;
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (verbCollection == null)
				{
                    // A single verb whose handler is OnVerbControls.
                    verbCollection = new DesignerVerbCollection(new DesignerVerb[] 
                    {
						new DesignerVerb("Edit Controls",new EventHandler(this.OnVerbControls))
                    });
				}
				return this.verbCollection;
			}
		}


		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost iDH = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			this.commandBar = component as OBDELIXCommandBar;
			// Any other root throws during initialization.
			if (!(iDH.RootComponent is OBDELIXAddinModule) && !(iDH.RootComponent is OBDELIXAddinAdditionalModule))
			{
                throw new System.Exception("It isn't possible to place the OBDELIXCommandBar component here!");
			}
			this.iComponentChangeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			if (this.iComponentChangeService != null)
			{
				iComponentChangeService.ComponentChanged +=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
			}
		}

		protected void OnVerbControls(object sender, EventArgs e)
		{
			// Opens the value editor for the bar's Controls property.
			EditorServiceContext.EditValue(this, commandBar, "Controls");
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member == null) return;
			// Reference equality selects this bar; Controls edits are excluded, so adding or
			// removing controls does not bump the counter while a caption change does.
			if (this.commandBar == e.Component && !Globals.CompareOBDELIXStrings(e.Member.Name, "Controls"))
			{
				++this.commandBar.UpdateCounter;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (this.iComponentChangeService != null)
			{
				// Detaches the one handler added in Initialize.
				iComponentChangeService.ComponentChanged -=new ComponentChangedEventHandler(this.ComponentPropertyChanged);
			}
			base.Dispose (disposing);
		}
	}
}
