/*
 * SelectionWrapper lets a property grid edit a tree node's ListItem as one "Value" property typed
 * as the collection's item type, writing the edit back into the ListItem and repainting the tree
 * control. DragHelper exposes the comctl32 image-list drag calls used to draw a dragged node.
 * MenuHelper measures and paints an owner-drawn menu item: a 22-pixel image strip, an optional
 * image, the caption, or a middle line when the text is "-". DrawBackground should come first,
 * since it fills the whole bounds and would cover anything drawn before it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Design
{
	/// <summary>
	/// Shows an item of an immutable item type in the property grid as one property, "Value",
	/// of the item's type; setting it stores the new value in the tree node's ListItem and
	/// repaints the tree.
	/// </summary>
	[ComVisible(false)]
	internal class SelectionWrapper : PropertyDescriptor, ICustomTypeDescriptor
	{
		private Type collectionType;
		private Type collectionItemType;
		private Control control;
		private ListItem item;

		/// <summary>
		/// The grid shows a single row named "Value", grouped under a category named after the item
		/// type, such as "String".
		/// </summary>
		public SelectionWrapper(Type collectionType, Type collectionItemType, Control control, ListItem item) : base("Value", new Attribute[] { new CategoryAttribute(collectionItemType.Name) })
		{
			this.collectionType = collectionType;
			this.collectionItemType = collectionItemType;
			this.control = control;
			this.item = item;
		}

		public override Type ComponentType { get { return collectionType; } }
		public override bool IsReadOnly { get { return false; } }
		public override Type PropertyType { get { return collectionItemType; } }
		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { throw new NotSupportedException(); }
		public override bool ShouldSerializeValue(object component) { return false; }
		/// <summary>
		/// The component argument is ignored; the value always comes from the wrapped ListItem.
		/// </summary>
		public override object GetValue(object component) { return item.Value; }

		public override void SetValue(object component, object value)
		{
			// The tree paints nodes from the ListItem, so without Invalidate the node would keep
			// showing the old value until some other repaint.
			item.Value = value;
			control.Invalidate();
			this.OnValueChanged(component, EventArgs.Empty);
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(collectionItemType); }
		string ICustomTypeDescriptor.GetClassName() { return collectionItemType.Name; }
		string ICustomTypeDescriptor.GetComponentName() { return null; }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return null; }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return null; }
		/// <summary>
		/// The wrapper describes itself: its default and only property is this descriptor, and it
		/// owns that property, so the grid passes the wrapper back as the component.
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return this; }
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return null; }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return EventDescriptorCollection.Empty; }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return new PropertyDescriptorCollection(new PropertyDescriptor[] { this }); }
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return new PropertyDescriptorCollection(new PropertyDescriptor[] { this }); }
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
	}

	/// <summary>The image-list drag calls of the common controls that draw the dragged tree node.</summary>
	[ComVisible(false)]
	internal class DragHelper
	{
		/// <summary>
		/// These are plain comctl32 exports: BeginDrag starts a drag image,
		/// DragEnter/DragMove/DragLeave show, move and hide it over a window, and EndDrag ends the
		/// drag.
		/// </summary>
		[DllImport("comctl32.dll")] public static extern bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);
		[DllImport("comctl32.dll")] public static extern void ImageList_EndDrag();
		[DllImport("comctl32.dll")] public static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);
		[DllImport("comctl32.dll")] public static extern bool ImageList_DragLeave(IntPtr hwndLock);
		[DllImport("comctl32.dll")] public static extern bool ImageList_DragMove(int x, int y);
		[DllImport("comctl32.dll")] public static extern bool ImageList_DragShowNolock(bool fShow);
	}

	/// <summary>
	/// Draws an owner-drawn menu item of the editor forms: an image column taken from the form's
	/// image list, the caption, and a line for a separator ("-").
	/// </summary>
	[ComVisible(false)]
	internal class MenuHelper
	{
		private const int ImageColumn = 22;
		private MenuItem item;
		private Graphics graphics;
		private ImageList images;

		public MenuHelper(MenuItem item, Graphics graphics, ImageList images)
		{
			this.item = item;
			this.graphics = graphics;
			this.images = images;
		}

		public bool IsSeperator() { return item.Text == "-"; }

		/// <summary>
		/// A separator is 5 pixels; other items get the menu font height plus 6, but at least 22. A
		/// 15-pixel font gives 21, raised to 22; a 20-pixel font gives 26.
		/// </summary>
		public int CalcHeight() { return IsSeperator() ? 5 : Math.Max(SystemInformation.MenuFont.Height + 6, 22); }

		/// <summary>
		/// The "&amp;" markers are removed before measuring because they draw as underlines, not
		/// characters. A caption measuring 60 pixels gives 22 + 8 + 60 + 16 = 106.
		/// </summary>
		public int CalcWidth() { return ImageColumn + 8 + (int)graphics.MeasureString(item.Text.Replace("&", ""), SystemInformation.MenuFont).Width + 16; }

		public void DrawBackground(Rectangle bounds, bool selected)
		{
			graphics.FillRectangle(SystemBrushes.Menu, bounds);
			// The image strip is painted on every item, separators included.
			graphics.FillRectangle(SystemBrushes.Control, bounds.Left, bounds.Top, ImageColumn, bounds.Height);
			// The highlight is inset by one pixel and appears only on selected, enabled items that
			// are not separators.
			if (selected && item.Enabled && !IsSeperator())
			{
				graphics.FillRectangle(SystemBrushes.Highlight, bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, bounds.Height - 2);
			}
		}

		public void DrawSeperator(Rectangle bounds)
		{
			// For bounds at top 40 with height 5, the line is drawn at y = 42, starting 4 pixels
			// right of the image strip.
			int y = bounds.Top + bounds.Height / 2;
			graphics.DrawLine(SystemPens.ControlDark, bounds.Left + ImageColumn + 4, y, bounds.Right, y);
		}

		public void DrawMenu(Rectangle bounds, bool selected, int imageIndex)
		{
			// An index outside the list, such as -1, draws no image, and only the caption is
			// painted.
			if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
			{
				// The image is centred vertically: a 16-pixel image in a 22-pixel item starts 3
				// pixels down.
				int top = bounds.Top + (bounds.Height - images.ImageSize.Height) / 2;
				if (item.Enabled)
					images.Draw(graphics, bounds.Left + 3, top, imageIndex);
				else
					ControlPaint.DrawImageDisabled(graphics, images.Images[imageIndex], bounds.Left + 3, top, SystemColors.Menu);
			}
			// Gray text takes precedence, so a disabled item never shows highlight text even when
			// selected.
			Brush brush = !item.Enabled ? SystemBrushes.GrayText : selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				// The text starts at the same ImageColumn + 8 offset that CalcWidth reserves.
				RectangleF text = new RectangleF(bounds.Left + ImageColumn + 8, bounds.Top, bounds.Width - ImageColumn - 8, bounds.Height);
				graphics.DrawString(item.Text, SystemInformation.MenuFont, brush, text, format);
			}
		}
	}
}
