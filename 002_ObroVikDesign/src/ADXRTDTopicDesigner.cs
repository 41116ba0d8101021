/*
 * Design-time designer for the RTD topic component. Initialize keeps a typed reference to the
 * component and throws when the design surface's root component is not an ADXRTDServerModule, so
 * the topic can only be placed on such a module.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	[ComVisible(false)]
	public class ADXRTDTopicDesigner : System.ComponentModel.Design.ComponentDesigner
	{
        private ObroVik.RTD.ADXRTDTopic topic;

        public ADXRTDTopicDesigner()
            : base()
        {
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            IDesignerHost oHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

            topic = component as ObroVik.RTD.ADXRTDTopic;

            if (!(oHost.RootComponent is ObroVik.RTD.ADXRTDServerModule))
            {
                throw new Exception("It isn't possible to place the ADXRTDTopic component here!");
            }
        }
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
	}
}
