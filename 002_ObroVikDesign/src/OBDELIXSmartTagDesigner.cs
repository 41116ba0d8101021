/*
 * Design-time designers for the smart tag component and its action components. Both throw from
 * Initialize unless the host's root component is an OBDELIXSmartTagModule. The tag designer
 * reports its actions as associated components. The action designer gives each new action a
 * default caption built from its site name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using ObroVik.SmartTag;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXSmartTagDesigner : ComponentDesigner
	{
		private OBDELIXSmartTag topic;

		/// <summary>
		/// Returns a new list holding each entry of topic.Actions at the moment of the call,
		/// marking them as associated with the tag component.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList result = new ArrayList(topic.Actions.Count);				
				foreach(OBDELIXSmartTagAction connect in topic.Actions)
				{
					result.Add(connect);
				}
				return result;
			}
		}

		/// <summary>
		/// Throws unless the root being designed is an OBDELIXSmartTagModule, so the component can sit
		/// only on that surface.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component) 
		{
			// Must run first: it attaches the component, and GetService goes through that
			// component's site.
			base.Initialize (component);

			IDesignerHost host = GetService(typeof (IDesignerHost)) as IDesignerHost;
			this.topic = component as OBDELIXSmartTag;

			if (!(host.RootComponent is OBDELIXSmartTagModule))
			{
				throw new Exception("It isn't possible to place the OBDELIXSmartTag component here!");
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXSmartTagActionDesigner : ComponentDesigner
	{
		private OBDELIXSmartTagAction smartTagAction;

		public override void Initialize(System.ComponentModel.IComponent component) 
		{
			base.Initialize (component);

			IDesignerHost host = GetService(typeof (IDesignerHost)) as IDesignerHost;

			if (!(host.RootComponent is OBDELIXSmartTagModule))
			{
				throw new Exception("It isn't possible to place the OBDELIXSmartTagAction component here!");
			}

			this.smartTagAction = component as OBDELIXSmartTagAction;

			// Drops the first three characters of the site name, so a name shorter than three
			// characters throws here.
			string tmpName = ((Component)smartTagAction).Site.Name.Remove(0, 3);

			//To make the caption more readable
			int idx = Globals.IndexOfOBDELIXString(tmpName, "SmartTag");
			if (idx != -1)
			{
				tmpName = tmpName.Insert(idx, " ");
				tmpName = tmpName.Replace("SmartTag", "Smart Tag");
				// After the space is inserted and "SmartTag" (8 chars) becomes "Smart Tag" (9
				// chars), idx + 10 points just past "Tag". For example, "OrderSmartTagAction1"
				// with a match at 5 becomes "Order Smart Tag Action1", and the tag becomes "My
				// Order Smart Tag Action1".
				if (tmpName.Length > idx + 10)
				{
					tmpName = tmpName.Insert(idx + 10, " ");
				}
			}

			smartTagAction.OBDELIXTag = "My " + tmpName;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
