/*
 * Designs OBDELIXCommandBarAdvancedControl components. Placement is refused unless the root
 * component is an add-in module or an additional add-in module. While the designer lives, it
 * counts changes to its own component by raising UpdateCounter. It subscribes to component-change
 * events in Initialize and unsubscribes in Dispose.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ObroVik.MSO;

namespace ObroVik.Design
{
    [ComVisible(false)]
    public class OBDELIXCommandBarAdvancedControlDesigner : System.ComponentModel.Design.ComponentDesigner
    {
        OBDELIXCommandBarAdvancedControl commandBarControl;
        IComponentChangeService iComponentChangeService;

        public OBDELIXCommandBarAdvancedControlDesigner()
        {
        }

        public override void Initialize(IComponent component)
        {
            // Base initialization comes first, because it stores the component whose site
            // GetService relies on.
            base.Initialize(component);

            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            commandBarControl = component as OBDELIXCommandBarAdvancedControl;

            if (!(host.RootComponent is OBDELIXAddinModule) &&
                !(host.RootComponent is OBDELIXAddinAdditionalModule))
                throw new Exception("It isn't possible to place the OBDELIXCommandBarAdvancedControl component here!");
		
            iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (iComponentChangeService != null)
            {
                iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentPropertyChanged);
                iComponentChangeService.ComponentRemoved += new ComponentEventHandler(ComponentRemoved);
            }

        }

        public void ComponentRemoved(object sender, ComponentEventArgs e)
        {
        }

        public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
        {
            // Other components share this service, so only changes to this designer's own control
            // are counted.
            if (commandBarControl == e.Component)
                commandBarControl.UpdateCounter++;
        }

        protected override void Dispose(bool disposing)
        {
            if (iComponentChangeService != null)
            {
                // New delegates compare equal to the ones added in Initialize, since they share
                // target and method, so this removal detaches the handlers.
                iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentPropertyChanged);
                iComponentChangeService.ComponentRemoved -= new ComponentEventHandler(ComponentRemoved);
            }
		
            base.Dispose (disposing);
        }
    }
}
