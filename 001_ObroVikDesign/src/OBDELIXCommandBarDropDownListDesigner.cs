using System;
using System.ComponentModel.Design;

using ObroVik.MSO;

namespace ObroVik.Design {
   ///  <summary>
   ///  OBDELIXCommandBarDropDownListDesigner Class.
   ///  Represents the designer for a OBDELIXCommandBarDropDownList component.
   ///  </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
   public class OBDELIXCommandBarDropDownListDesigner : System.ComponentModel.Design.ComponentDesigner {

      private System.ComponentModel.IContainer container         = null;
      private OBDELIXCommandBarDropDownList commandBarDropDownList   = null;
      private IComponentChangeService iComponentChangeService    = null;

      ///  <summary>
      ///  OBDELIXCommandBarDropDownListDesigner constructor.
      ///  </summary>  
      public OBDELIXCommandBarDropDownListDesigner() {
      }

      ///  <summary>
      ///  Initializes the designer with the specified component.
      ///  </summary>
      ///  <param name="component">Component.</param>
      public override void Initialize(System.ComponentModel.IComponent component) {
         base.Initialize(component);
         IDesignerHost idh = GetService(typeof(IDesignerHost)) as IDesignerHost;   
         commandBarDropDownList = component as OBDELIXCommandBarDropDownList;
         // Only an add-in module or an additional add-in module can host the list; any other root
         // throws, so placement elsewhere fails at design time.
         if (idh.RootComponent is OBDELIXAddinModule)
            container = (idh.RootComponent as OBDELIXAddinModule).Container;
         else if (idh.RootComponent is OBDELIXAddinAdditionalModule)
            container = (idh.RootComponent as OBDELIXAddinAdditionalModule).Container;
         else
            throw new System.Exception("It isn't possible to place the OBDELIXCommandBarDropDownList component here!");
         iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
         if (iComponentChangeService != null) {
             iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentPropertyChanged);
             iComponentChangeService.ComponentChanging += new ComponentChangingEventHandler(ComponentPropertyChanging);
         }
      }

		/// <summary>
		/// Occurs when a value of a component property is changing.
		/// </summary>
      protected virtual void ComponentPropertyChanging(object sender, System.ComponentModel.Design.ComponentChangingEventArgs e) {
			// A change with no named member gives nothing to compare, so it is ignored.
			if (e.Member == null) return;
			// A new Id gets a fresh Guid tag before the change is committed, so the list never
			// keeps the tag that belonged to its old Id.
			if ((e.Component.Equals(commandBarDropDownList)) && Globals.CompareOBDELIXStrings(e.Member.Name, "Id")) {
				commandBarDropDownList.ControlTag = System.Guid.NewGuid().ToString();
			}
      }
      
		/// <summary>
		/// Occurs when a value of a component property is changed.
		/// </summary>
      public void ComponentPropertyChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e) {
			if (e.Member == null) return;
			if (e.Component.Equals(commandBarDropDownList)) {
				// Counts every member change on this list, not only Id and ControlTag changes.
				commandBarDropDownList.UpdateCounter++;
				if (container != null) {
					// Built-in controls are synced only when Id or ControlTag changes, since only
					// those two decide which controls share a tag.
					if (Globals.CompareOBDELIXStrings(e.Member.Name, "Id")
						|| Globals.CompareOBDELIXStrings(e.Member.Name, "ControlTag")) {
						OBDELIXCommandBar commandBar = commandBarDropDownList.GetCommandBar();
						if (commandBar != null) {
							// Walks every component in the module's container, so a built-in
							// control on the same toolbar with the same Id gets the new tag no
							// matter where it sits in the container.
							for (int i=0;i<container.Components.Count;i++) {
								if (container.Components[i] is OBDELIXBuiltInControl) {
									OBDELIXBuiltInControl csp = container.Components[i] as OBDELIXBuiltInControl;
									if ((csp.CommandBar != null)
										&& (csp.CommandBar.Equals(commandBar))
										&& (csp.Id == commandBarDropDownList.Id)
										) {
										// Matching built-in controls take the list's tag, so they
										// keep the same ControlTag as the list.
										csp.ControlTag = commandBarDropDownList.ControlTag;
									}
								}
							}
						}
					}
				}
			}
      }
      
		/// <summary>
		/// Called when the component is set to its default value, usually by a designer when a component is first dragged from 
		/// the toolbox, and then reset to defaults through the Properties window. 
		/// </summary>      
      public override void OnSetComponentDefaults() {
			// A new list starts with its site name as caption, so it shows a readable label on the
			// toolbar.
			commandBarDropDownList.Caption = commandBarDropDownList.Site.Name;
			base.OnSetComponentDefaults ();
      }

      /// <summary>
      /// Releases the resources used by the designer.
      /// </summary>
      protected override void Dispose(bool disposing) {
         // Unhooks the same handlers wired in Initialize, so the service no longer calls into a
         // disposed designer.
         if (iComponentChangeService != null) {
             iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentPropertyChanged);
             iComponentChangeService.ComponentChanging -= new ComponentChangingEventHandler(ComponentPropertyChanging);
         }
         base.Dispose (disposing);
      }
   }
}
