/*
 * Defines a container ribbon control that holds child controls and reports its own settings as a
 * sorted attribute map under the element kind "box". Most identity and placement properties read
 * and write through AsRibbon rather than fields of this class. Shared and BoxStyle are held
 * locally and matter only when GetAttributes runs. The controls field stays null until
 * InitializeComponent runs, and Dispose releases that collection once. The Get* overrides give the
 * base class the child collection, its limit value, the permitted child types and the root.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	[ComVisible(false)]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class OBDELIXRibbonBox : OBDELIXRibbonCustomControl
	{
		/// <summary>
		/// Set on the first disposing call so that the child collection is disposed at most once,
		/// even if Dispose runs again.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// This value is passed to the child collection's constructor and also returned by
		/// GetControlsRestricted, so changing it here changes both.
		/// </summary>
		private int collectionRestricted = 1000;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null until InitializeComponent runs. The Controls setter can replace it, and Dispose
		/// then disposes whichever collection is current.
		/// </summary>
		private OBDELIXRibbonControlCollection controls = null;
		/// <summary>
		/// Only Horizontal and Vertical produce a boxStyle attribute in GetAttributes.
		/// </summary>
		private OBDELIXRibbonXBoxStyle boxStyle = OBDELIXRibbonXBoxStyle.Horizontal;
		/// <summary>
		/// Read only in GetAttributes, where it chooses between the literal-visibility branch and
		/// the callback branch.
		/// </summary>
		private bool shared = false;
		/// <summary>
		/// Returned by GetAllowedTypes as the child types this control accepts. It includes
		/// OBDELIXRibbonBox itself, so boxes can nest.
		/// </summary>
		private System.Type[] allowedTypes = new System.Type[] {typeof(OBDELIXRibbonBox), typeof(OBDELIXRibbonButton), typeof(OBDELIXRibbonButtonGroup), typeof(OBDELIXRibbonCheckBox), 
																   typeof(OBDELIXRibbonComboBox), typeof(OBDELIXRibbonDropDown), typeof(OBDELIXRibbonEditBox), typeof(OBDELIXRibbonGallery), 
																   typeof(OBDELIXRibbonLabel), typeof(OBDELIXRibbonMenu), typeof(OBDELIXRibbonSplitButton)};

		/// <summary>
		/// Registers with the designer container first and only then creates the child collection.
		/// </summary>
		public OBDELIXRibbonBox(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXRibbonBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base Dispose is called on every path, including when disposing is false or the
		/// collection was already disposed.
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			controls = new OBDELIXRibbonControlCollection(this, collectionRestricted);
		}
		#endregion

		#region Properties

		[DescriptionAttribute("Specifies if the control belongs to the 'shared' namespace.")]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(false)]
		public bool Shared
		{
			get { return shared; }
			set { shared = value; }
		}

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
			// Stored through AsRibbon, not in a field here. Id, IdMso, the four insert properties
			// and Visible below work the same way.
			get { return AsRibbon.Ribbons; }
			set { AsRibbon.Ribbons = value; }
		}
	
		[DescriptionAttribute("A string value representing the control's Id.")]
		[DefaultValueAttribute("")]
		[BrowsableAttribute(true)]
		public string Id
		{
			get { return AsRibbon.Id; }
			set { AsRibbon.Id = value; }
		}

		[DescriptionAttribute("A string value representing the Id of a built-in Ribbon control.")]
		[DefaultValueAttribute("")]
		[BrowsableAttribute(true)]
		public string IdMso
		{
			get { return AsRibbon.IdMso; }
			set { AsRibbon.IdMso = value; }
		}

		[DefaultValueAttribute("")]
		[DescriptionAttribute("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
		[BrowsableAttribute(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso
		{
			get { return AsRibbon.InsertAfterIdMso; }
			set { AsRibbon.InsertAfterIdMso = value; }
		}

		[DefaultValueAttribute("")]
		[DescriptionAttribute("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
		[BrowsableAttribute(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId
		{
			get { return AsRibbon.InsertAfterId; }
			set { AsRibbon.InsertAfterId = value; }
		}

		[DefaultValueAttribute("")]
		[DescriptionAttribute("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
		[BrowsableAttribute(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso
		{
			get { return AsRibbon.InsertBeforeIdMso; }
			set { AsRibbon.InsertBeforeIdMso = value; }
		}

		[DefaultValueAttribute("")]
		[DescriptionAttribute("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
		[BrowsableAttribute(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId
		{
			get { return AsRibbon.InsertBeforeId; }
			set { AsRibbon.InsertBeforeId = value; }
		}

		[DescriptionAttribute("True if the control is visible.")]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(true)]
		public bool Visible
		{
			get { return AsRibbon.Visible; }
			set { AsRibbon.Visible = value; }
		}

		[DescriptionAttribute("Controls of the ribbon box.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[BrowsableAttribute(false)]
		public OBDELIXRibbonControlCollection Controls
		{
			get { return controls; }
			set { controls = value; }
		}
	
		#endregion

		#region OBDELIXRibbonBox Properties

		[BrowsableAttribute(true)]
		[DefaultValueAttribute(OBDELIXRibbonXBoxStyle.Horizontal)]
		[DescriptionAttribute("Returns or sets the Ribbon box style.")]
		public OBDELIXRibbonXBoxStyle BoxStyle
		{
			get { return boxStyle; }
			set { boxStyle = value; }
		}
		#endregion

		#region Service Methods
		protected override string GetXmlType() { return "box"; }
		/// <summary>
		/// Builds the attribute map in one of two modes. With Shared set, visibility is written as
		/// the literal "true" or "false", and the Id gets a "shared:" prefix when the module has a
		/// namespace. Without Shared, visibility is left to the "getVisible_Callback" name, and a
		/// non-empty IdMso replaces the id, the insert position and boxStyle entirely.
		/// </summary>
		protected override SortedList GetAttributes()
		{
			SortedList sl = new SortedList();
			IADXRibbonComponent ribbonComponent = AsRibbon;
			if (shared)
			{
				sl["visible"] = ribbonComponent.Visible ? "true" : "false";
				if (ribbonComponent.OBDELIXModule.Namespace != string.Empty)
					sl["idQ"] = "shared:" + ribbonComponent.Id;
				else
					sl["id"] = ribbonComponent.Id;

				// At most one position is written, checked in the order InsertAfterIdMso,
				// InsertAfterId, InsertBeforeIdMso, InsertBeforeId. For example, with both
				// InsertAfterId and InsertBeforeIdMso set, only insertAfterQ appears. If all four
				// are empty, no position attribute is written.
				if (ribbonComponent.InsertAfterIdMso != string.Empty)
					sl["insertAfterMso"] = ribbonComponent.InsertAfterIdMso;
				else if (ribbonComponent.InsertAfterId != string.Empty)
					sl["insertAfterQ"] = ribbonComponent.InsertAfterId;
				else if (ribbonComponent.InsertBeforeIdMso != string.Empty)
					sl["insertBeforeMso"] = ribbonComponent.InsertBeforeIdMso;
				else if (ribbonComponent.InsertBeforeId != string.Empty)
					sl["insertBeforeQ"] = ribbonComponent.InsertBeforeId;

				// Any box style other than these two leaves boxStyle out of the map.
				if (boxStyle == OBDELIXRibbonXBoxStyle.Horizontal)
					sl["boxStyle"] = "horizontal";
				else if (boxStyle == OBDELIXRibbonXBoxStyle.Vertical)
					sl["boxStyle"] = "vertical";
			}
			else
			{
				sl["getVisible"] = "getVisible_Callback";
				// this.IdMso reads the same AsRibbon value as ribbonComponent.IdMso, so the check
				// and the written value agree.
				if (this.IdMso != string.Empty)
					sl["idMso"] = ribbonComponent.IdMso;
				else
				{
					// Uses the same qualification as the shared branch but with the "default:"
					// prefix. For Id "grp1" in a module with a namespace, the entry becomes idQ =
					// "default:grp1".
					if (ribbonComponent.OBDELIXModule.Namespace != string.Empty)
						sl["idQ"] = "default:" + ribbonComponent.Id;
					else
						sl["id"] = ribbonComponent.Id;

					if (ribbonComponent.InsertAfterIdMso != string.Empty)
						sl["insertAfterMso"] = ribbonComponent.InsertAfterIdMso;
					else if (ribbonComponent.InsertAfterId != string.Empty)
						sl["insertAfterQ"] = ribbonComponent.InsertAfterId;
					else if (ribbonComponent.InsertBeforeIdMso != string.Empty)
						sl["insertBeforeMso"] = ribbonComponent.InsertBeforeIdMso;
					else if (ribbonComponent.InsertBeforeId != string.Empty)
						sl["insertBeforeQ"] = ribbonComponent.InsertBeforeId;

					if (boxStyle == OBDELIXRibbonXBoxStyle.Horizontal)
						sl["boxStyle"] = "horizontal";
					else if (boxStyle == OBDELIXRibbonXBoxStyle.Vertical)
						sl["boxStyle"] = "vertical";
				}
			}
			return sl; 
		}
		/// <summary>
		/// Reaches the root through the collection that holds this box and that collection's owner,
		/// so it relies on the box having been placed in a parent collection.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return controls; }
		/// <summary>
		/// Returns null because a box keeps only a controls collection, not a separate items
		/// collection.
		/// </summary>
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
		protected override int GetControlsRestricted() { return collectionRestricted; }
		protected override System.Type[] GetAllowedTypes() { return allowedTypes; }

		#endregion
	}
}
