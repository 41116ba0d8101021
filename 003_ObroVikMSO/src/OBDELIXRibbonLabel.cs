/*
 * Describes a text label on an Office Ribbon whose settings live in the base class's AsRibbon
 * component; each property here reads or writes straight through to it. When markup is built,
 * GetXmlType chooses labelControl or the generic control element depending on IdMso. GetAttributes
 * turns the stored settings into attributes sorted by key: literal values for a built-in control,
 * callback names for a custom one. Unlike the check box, the label handles no actions, has no
 * children, and takes its root from the owner of its collection.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;


	/// <summary>
	///  Represents a Label Ribbon custom control.
	/// </summary>
	[ToolboxItem(false),
	 DesignTimeVisible(false),
	 System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXRibbonLabel : OBDELIXRibbonCustomControl
	{
		private bool	disposed = false;
		private System.ComponentModel.Container	components = null;
		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonLabel class.
		/// </summary>
		/// <param name="container">An IContainer that represents the container for the control, that will create the new OBDELIXRibbonLabel.</param>
		/// <remarks>Required for designer support.</remarks>
		public OBDELIXRibbonLabel(IContainer container) : base()
		{
			// Added to the container before InitializeComponent; a null container throws here.
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonLabel class.
		/// </summary>
		public OBDELIXRibbonLabel() : base()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes of resources.
		/// </summary>
		/// <param name="disposing">If set to True, disposes managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			// Only records the first managed dispose; base.Dispose still runs each time.
			if(disposing && !disposed)
			{
				disposed = true;
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Behavior

		/// <summary>
		/// The default covers six ribbon kinds, so a new label appears in all of them unless the
		/// designer changes the set.
		/// </summary>
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[Browsable(true)]
		[DefaultValue(OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | 
		 OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase |
		 OBDELIXRibbons.msrPowerPointPresentation)]
		[Description("Ribbon types for which the Ribbon control will be shown.")]
		public OBDELIXRibbons Ribbons
		{
			get
			{
				return this.AsRibbon.Ribbons;
			}
			set
			{
				this.AsRibbon.Ribbons = value;
			}
		}
		/// <summary>
		/// Read by GetAttributes only when IdMso is empty; it becomes idQ with a "default:" prefix
		/// when the module has a namespace, otherwise id.
		/// </summary>
		[Browsable(true), DefaultValue("")]
		[Description("A string value representing the control's Id.")]
		public string Id
		{
			get
			{
				return this.AsRibbon.Id;
			}
			set
			{
				this.AsRibbon.Id = value;
			}
		}
		/// <summary>
		/// When non-empty, GetXmlType returns "control" and GetAttributes writes literal values
		/// instead of callback names.
		/// </summary>
		[Browsable(true), DefaultValue("")]
		[Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso
		{
			get
			{
				return this.AsRibbon.IdMso;
			}
			set
			{
				this.AsRibbon.IdMso = value;
			}
		}
		/// <summary>
		/// Of the four position properties, GetAttributes writes only the first non-empty one, and
		/// this one is checked first.
		/// </summary>
		[Browsable(true), DefaultValue("")]
		[Description("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso
		{
			get
			{
				return this.AsRibbon.InsertAfterIdMso;
			}
			set
			{
				this.AsRibbon.InsertAfterIdMso = value;
			}
		}
		[Browsable(true), DefaultValue("")]
		[Description("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId
		{
			get
			{
				return this.AsRibbon.InsertAfterId;
			}
			set
			{
				this.AsRibbon.InsertAfterId = value;
			}
		}
		[Browsable(true), DefaultValue("")]
		[Description("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso
		{
			get
			{
				return this.AsRibbon.InsertBeforeIdMso;
			}
			set
			{
				this.AsRibbon.InsertBeforeIdMso = value;
			}
		}
		[Browsable(true), DefaultValue("")]
		[Description("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId
		{
			get
			{
				return this.AsRibbon.InsertBeforeId;
			}
			set
			{
				this.AsRibbon.InsertBeforeId = value;
			}
		}
		[Localizable(true), DefaultValue("")]
		[Browsable(true)]
		[Description("The caption string of the control.")]
		public string Caption
		{
			get
			{
				return this.AsRibbon.Caption;
			}
			set
			{
				this.AsRibbon.Caption = value;
			}
		}
		/// <summary>
		/// For a built-in label this becomes showLabel "true" or "false"; for a custom one it is
		/// served through the getShowLabel callback.
		/// </summary>
		[Browsable(true), DefaultValue(true)]
		[Description("True if the caption is visible.")]
		public bool ShowCaption
		{
			get
			{
				return this.AsRibbon.ShowCaption;
			}
			set
			{
				this.AsRibbon.ShowCaption = value;
			}
		}

		[Browsable(true), DefaultValue(true)]
		[Description("True if the control is enabled.")]
		public bool Enabled
		{
			get
			{
				return this.AsRibbon.Enabled;
			}
			set
			{
				this.AsRibbon.Enabled = value;
			}
		}
		[Browsable(true), DefaultValue(true)]
		[Description("True if the control is visible.")]
		public bool Visible
		{
			get
			{
				return this.AsRibbon.Visible;
			}
			set
			{
				this.AsRibbon.Visible = value;
			}
		}
		[Localizable(true), DefaultValue("")]
		[Browsable(true)]
		[Description("The text string shown when the user moves the mouse pointer over the control.")]
		public string SuperTip
		{
			get
			{
				return this.AsRibbon.SuperTip;
			}
			set
			{
				this.AsRibbon.SuperTip = value;
			}
		}
		[Localizable(true), DefaultValue("")]
		[Browsable(true)]
		[Description("The text string shown when the user moves the mouse pointer over the control.")]
		public string ScreenTip
		{
			get
			{
				return this.AsRibbon.ScreenTip;
			}
			set
			{
				this.AsRibbon.ScreenTip = value;
			}
		}
		#endregion

		/// <summary>
		/// Example: an empty IdMso gives labelControl, and IdMso "X" gives control.
		/// </summary>
		protected override string GetXmlType()
		{
			// http://msdn.microsoft.com/en-us/library/aa722523(office.12).aspx
			if (this.IdMso != String.Empty)
				return "control"; 
			return "labelControl";
		}
		protected override SortedList GetAttributes()
		{
			// SortedList orders the attributes by key name, not by the order they are added.
			SortedList list = new SortedList();
			IADXRibbonComponent rib = this.AsRibbon;
			if (this.IdMso != String.Empty) 
			{
				list["idMso"] = rib.IdMso;
				// If the owner also names a built-in control, only idMso is returned, without
				// text, position or getVisible attributes.
				if(this.AsRibbon.Collection.Owner.AsRibbon.IdMso != String.Empty)
					return list;
				if (rib.Caption != String.Empty)
					list["label"] = rib.Caption;
				if (rib.SuperTip != String.Empty)
					list["supertip"] = rib.SuperTip;
				if (rib.ScreenTip != String.Empty)
					list["screentip"] = rib.ScreenTip;
				// showLabel and enabled are always written as "true" or "false", while text
				// attributes appear only when non-empty.
				list["showLabel"] = rib.ShowCaption ? "true" : "false";
				list["enabled"] = rib.Enabled ? "true" : "false";
			}
			else 
			{
				// Example: Id "lbl1" gives idQ = "default:lbl1" when the module namespace is
				// non-empty, otherwise id = "lbl1".
				if(rib.OBDELIXModule.Namespace != String.Empty)
					list["idQ"] = "default:" + rib.Id;
				else
					list["id"] = rib.Id;
				// A custom label gets its text, tips, caption visibility and enabled state through
				// these callback names; no onAction is added, since the label handles no clicks.
				list["getLabel"] = "getLabel_Callback";
				list["getSupertip"] = "getSuperTip_Callback";
				list["getScreentip"] = "getScreenTip_Callback";
				list["getShowLabel"] = "getShowLabel_Callback";
				list["getEnabled"] = "getEnabled_Callback";
			}
			// Example: with InsertAfterIdMso empty and both InsertAfterId and InsertBeforeId set,
			// only insertAfterQ is written.
			if (rib.InsertAfterIdMso != String.Empty)
				list["insertAfterMso"] = rib.InsertAfterIdMso;
			else if (rib.InsertAfterId != String.Empty)
				list["insertAfterQ"] = rib.InsertAfterId;
			else if (rib.InsertBeforeIdMso != String.Empty)
				list["insertBeforeMso"] = rib.InsertBeforeIdMso;
			else if (rib.InsertBeforeId != String.Empty)
				list["insertBeforeQ"] = rib.InsertBeforeId;
			// getVisible is added on every path that reaches this line.
			list["getVisible"] = "getVisible_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
			// The control must belong to a collection with an owner; otherwise this chain throws.
			return this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}
		protected override OBDELIXRibbonControlCollection GetControls()
		{
			// Null means the label holds no child controls or items.
			return null;			
		}
		protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
		}
	}
}
