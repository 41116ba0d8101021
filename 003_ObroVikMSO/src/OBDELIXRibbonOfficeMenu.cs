/*
 * Defines a top-level ribbon menu container that holds buttons, split buttons, check boxes,
 * galleries, menus and menu separators. It reports the element kind "officeMenu" with no
 * attributes of its own. Unlike the nested containers, it is its own root. Apart from Ribbons,
 * which passes through AsRibbon, its only state is the child collection created in
 * InitializeComponent and disposed once in Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	[ComVisible(false)]
	[ToolboxItem(false)]
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof(OBDELIXRibbonOfficeMenu), "RibbonOfficeMenu.bmp")]
	public sealed class OBDELIXRibbonOfficeMenu : OBDELIXRibbonCustomControl
	{
		/// <summary>
		/// Prevents the child collection from being disposed a second time.
		/// </summary>
		private bool disposed = false;
		private int collectionRestricted = 1000;
		private System.ComponentModel.Container components = null;
		private OBDELIXRibbonControlCollection controls = null;
		/// <summary>
		/// Returned by GetAllowedTypes. This is the only list here that includes
		/// OBDELIXRibbonMenuSeparator.
		/// </summary>
		private System.Type[] allowedTypes = new System.Type[] {typeof(OBDELIXRibbonButton), typeof(OBDELIXRibbonSplitButton), 
																   typeof(OBDELIXRibbonCheckBox), typeof(OBDELIXRibbonGallery), 
																   typeof(OBDELIXRibbonMenu), typeof(OBDELIXRibbonMenuSeparator)};
		/// <summary>
		/// Joins the designer container first and only then builds the child collection.
		/// </summary>
		public OBDELIXRibbonOfficeMenu(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXRibbonOfficeMenu()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			controls = new OBDELIXRibbonControlCollection(this, collectionRestricted);
		}
		#endregion

		/// <summary>
		/// The base Dispose runs on every call, after the collection is disposed on the first
		/// disposing call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && !disposed)
			{
				disposed = true;
				this.controls.Dispose();
			}
			
			base.Dispose( disposing );
		}

		#region Properties

		// IADXRibbonComponent
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[DescriptionAttribute("Ribbon types for which the Ribbon control will be shown.")]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | 
			OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase
			| OBDELIXRibbons.msrPowerPointPresentation)]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		public OBDELIXRibbons Ribbons
		{
			get { return AsRibbon.Ribbons; }
			set { AsRibbon.Ribbons = value; }
		}

		[DescriptionAttribute("Controls of the Ribbon Office menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[BrowsableAttribute(true)]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXRibbonControlCollectionConverter, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public OBDELIXRibbonControlCollection Controls
		{
			get { return controls; }
			set { controls = value; }
		}
		#endregion

		#region Service Methods
		protected override OBDELIXRibbonControlCollection GetControls() { return controls; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
		protected override string GetXmlType() { return "officeMenu"; }
		/// <summary>
		/// Returns an empty map, so no id, visibility or placement is reported for this menu.
		/// </summary>
		protected override SortedList GetAttributes() { return new SortedList(); }
		/// <summary>
		/// Returns itself, so unlike a box or button group it does not depend on being placed in a
		/// parent collection.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot() { return this; }
		protected override int GetControlsRestricted() { return collectionRestricted; }
		protected override System.Type[] GetAllowedTypes() { return allowedTypes; }
		#endregion
	}
}
