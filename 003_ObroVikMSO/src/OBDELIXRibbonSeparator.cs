/*
 * Describes a separator on an Office Ribbon, whose few settings (ribbon kinds, Id and position)
 * live in the base class's AsRibbon component. GetXmlType always returns "separator".
 * GetAttributes writes the identifier and at most one position attribute into a list sorted by
 * key. There are no labels, callbacks, actions or children, and the root comes from the owner of
 * the separator's collection.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	/// <summary>
	///  Represents a Separator Ribbon custom control.
	/// </summary>
	[ToolboxItem(false),
	 DesignTimeVisible(false),
	 System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXRibbonSeparator : OBDELIXRibbonCustomControl
	{
		private bool	disposed = false;
		private System.ComponentModel.Container	components = null;
		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonSeparator class.
		/// </summary>
		/// <param name="container">An IContainer that represents the container for the control, that will create the new OBDELIXRibbonSeparator.</param>
		/// <remarks>Required for designer support.</remarks>
		public OBDELIXRibbonSeparator(IContainer container) : base()
		{
			// A null container throws here before InitializeComponent runs.
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonSeparator class.
		/// </summary>
		public OBDELIXRibbonSeparator() : base()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes of resources.
		/// </summary>
		/// <param name="disposing">If set to True, disposes managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			// The flag only marks the first managed dispose; base.Dispose is called every time.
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
		/// The default turns the separator on for six ribbon kinds.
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
		/// Always written by GetAttributes, since a separator has no IdMso form; an empty Id is
		/// still written as an empty value.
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
		/// The first non-empty position property, in the order InsertAfterIdMso, InsertAfterId,
		/// InsertBeforeIdMso, InsertBeforeId, is the only one written.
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
		#endregion

		protected override string GetXmlType()
		{
			// http://msdn.microsoft.com/en-us/library/aa722540(office.12).aspx
			return "separator";
		}
		protected override SortedList GetAttributes()
		{
			// SortedList orders the attributes by key name.
			SortedList list = new SortedList();
			IADXRibbonComponent rib = this.AsRibbon;
			// Example: Id "sep1" becomes idQ = "default:sep1" when the module has a namespace,
			// otherwise id = "sep1".
			if(rib.OBDELIXModule.Namespace != String.Empty)
				list["idQ"] = "default:" + rib.Id;
			else
				list["id"] = rib.Id;
			// Example: with only InsertBeforeIdMso "X" set, the list gains insertBeforeMso = "X".
			if (rib.InsertAfterIdMso != String.Empty)
				list["insertAfterMso"] = rib.InsertAfterIdMso;
			else if (rib.InsertAfterId != String.Empty)
				list["insertAfterQ"] = rib.InsertAfterId;
			else if (rib.InsertBeforeIdMso != String.Empty)
				list["insertBeforeMso"] = rib.InsertBeforeIdMso;
			else if (rib.InsertBeforeId != String.Empty)
				list["insertBeforeQ"] = rib.InsertBeforeId;
			// Unlike the check box and the label, no getVisible attribute is added, so the list
			// holds at most two entries.
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
			// Requires the separator to be in a collection whose Owner is set; a missing link
			// throws.
			return this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}
		protected override OBDELIXRibbonControlCollection GetControls()
		{
			// Null signals that a separator holds no child controls or items.
			return null;			
		}
		protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
		}
	}
}
