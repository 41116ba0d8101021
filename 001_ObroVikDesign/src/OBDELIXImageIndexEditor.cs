using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using ObroVik.MSO;

namespace ObroVik.Design
{
	#region OBDELIXImageIndexEditor
	/// <summary>
	/// UI editor to enable OBDELIXCommandBarButton ImageIndex editing in the Property grid.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXImageIndexEditor : UITypeEditor
	{
		#region TypeEditor implementation
		/// <summary>
		/// Indicates whether a visual representation of a property is painted next to its value.
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that can be used to gain additional contextual information about the source of the 
		/// value such as its container or its property descriptor.
		/// </param>
		/// <returns >A PropertyGrid is informed of whether a UITypeEditor supports painting a representation of an object's value 
		/// by the return value of the GetPaintValueSupported method. If GetPaintValueSupported is not overridden, the PropertyGrid 
		/// assumes false.</returns >
		public override System.Boolean GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Painting visual representation of an ImageIndex property
		/// </summary>
		/// <param name="pe">
		/// A PaintValueEventArgs that indicates 
		/// ckeThe Graphics to use to paint.
		/// ckeThe Rectangle that represents the total area for painting.
		/// ckeThe object to paint.
		/// </param >
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs pe)
		{
			// determining where to get image arrays from:
			Image pi = null;
			// The property value must be an int, since this is an unboxing cast. A negative index
			// skips the image lookup and draws the cross instead.
			int i = (int)pe.Value;
			ImageList images = null;

			if (pe.Context.Instance != null && i >= 0)
			{
				System.ComponentModel.Design.IDesignerHost host =
					pe.Context.GetService(typeof(System.ComponentModel.Design.IDesignerHost))
					as System.ComponentModel.Design.IDesignerHost;
				if (host != null)
				{
					System.ComponentModel.PropertyDescriptorCollection rootProps =
						System.ComponentModel.TypeDescriptor.GetProperties(host.RootComponent);

					// Image lists are searched in this order: the button's own list, then the
					// ribbon component's list, then the root component's "Images" property, then
					// the root's "Parent" "Images" property. The first non-null source wins.
					if ((pe.Context.Instance is OBDELIXCommandBarButton)
						&& (((OBDELIXCommandBarButton)pe.Context.Instance).ImageList != null))
					{
						images = ((OBDELIXCommandBarButton)pe.Context.Instance).ImageList;
					}
					else if ((pe.Context.Instance is IADXRibbonComponent)
						&& (((IADXRibbonComponent)pe.Context.Instance).ImageList != null))
					{
						images = ((IADXRibbonComponent)pe.Context.Instance).ImageList;
					}
					else if (rootProps.Find("Images", false) != null)
					{
						// Uses the root's "Images" property whenever that property exists, even if
						// its value is null. In that case no image is drawn and the "Parent"
						// branch is not tried.
						images = (System.Windows.Forms.ImageList)rootProps.Find("Images", false).GetValue(host.RootComponent);
					}
					else if (rootProps.Find("Parent", false) != null)
					{
						object parent = rootProps.Find("Parent", false).GetValue(host.RootComponent);
						System.ComponentModel.PropertyDescriptorCollection parentProps =
							System.ComponentModel.TypeDescriptor.GetProperties(parent);

						if (parentProps.Find("Images", false) != null)
						{
							images = (System.Windows.Forms.ImageList)parentProps.Find("Images", false).GetValue(parent);
						}
					}

					// An empty list yields no image and falls through to the cross.
					if (images != null && images.Images.Count > 0)
					{
						// An index past the end is clamped to the last image. For example, with 5
						// images, index 7 shows image 4.
						if (images.Images.Count > i)
						{
							pi = images.Images[i];
						}
						else
						{
							pi = images.Images[images.Images.Count - 1];
						}
					}
				}
			}

			if (i >= 0 && pi != null)
			{
				pe.Graphics.DrawImage(pi, pe.Bounds);
			}
			else
			{
				// The two diagonals draw a cross inside the bounds, inset by 1 pixel. The cross
				// means there is no image to show.
				pe.Graphics.DrawLine(Pens.Black, pe.Bounds.X + 1, pe.Bounds.Y + 1, pe.Bounds.Right - 1, pe.Bounds.Bottom - 1);
				pe.Graphics.DrawLine(Pens.Black, pe.Bounds.Right - 1, pe.Bounds.Y + 1, pe.Bounds.X + 1, pe.Bounds.Bottom - 1);
			}
		}
		#endregion
	}

	#endregion
}
