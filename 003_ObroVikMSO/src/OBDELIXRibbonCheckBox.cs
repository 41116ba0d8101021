/*
 * Describes a check box on an Office Ribbon whose settings live in the base class's AsRibbon
 * component; every property here reads and writes straight through to it. When markup is built,
 * GetXmlType picks the element name. GetAttributes then turns the stored settings into an
 * attribute list sorted by key: static values for a built-in control named by IdMso, or callback
 * names for a custom one. A user click arrives through DoInternalAction, which records the pressed
 * state, raises OnClick and passes any handler exception to the module's error reporting. The
 * control has no children, and its root comes from the owner of its collection.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	/// <summary>
	///  Represents a CheckBox Ribbon custom control.
	/// </summary>
	[ToolboxItem(false),
	 DesignTimeVisible(false),
	 System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXRibbonCheckBox : OBDELIXRibbonCustomControl
	{
		private bool	disposed = false;
		private System.ComponentModel.Container	components = null;
		/// <summary>
		/// Set while an OnClick handler runs, so an action that arrives during that time updates
		/// the pressed state but does not raise OnClick a second time.
		/// </summary>
		private bool inUse = false;
		[Description("Occurs when the user clicks the control.")]
		public event OBDELIXRibbonOnAction_EventHandler OnClick;

		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonCheckBox class.
		/// </summary>
		/// <param name="container">An IContainer that represents the container for the control, that will create the new OBDELIXRibbonCheckBox.</param>
		/// <remarks>Required for designer support.</remarks>
		public OBDELIXRibbonCheckBox(IContainer container) : base()
		{
			// The container is not checked, so passing null throws a NullReferenceException before
			// InitializeComponent runs.
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the OBDELIXRibbonCheckBox class.
		/// </summary>
		public OBDELIXRibbonCheckBox() : base()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes of resources.
		/// </summary>
		/// <param name="disposing">If set to True, disposes managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			// The flag changes only on the first managed dispose, but base.Dispose is reached on
			// every call, whatever the argument.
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
		/// The default combines six ribbon kinds, so a new control is shown in all of them until
		/// the designer narrows the set.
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
		/// GetAttributes uses this only when IdMso is empty, as id, or as idQ with a "default:"
		/// prefix when the module has a namespace.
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
		/// A non-empty value makes GetXmlType return "control" and makes GetAttributes write static
		/// values instead of callback names.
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
		/// Only one position attribute is written, checked in the order InsertAfterIdMso,
		/// InsertAfterId, InsertBeforeIdMso, InsertBeforeId, so a value here overrides the other
		/// three.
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
		[Localizable(true), DefaultValue("")]
		[Browsable(true)]
		[Description("The description of the control.")]
		public string Description
		{
			get
			{
				return this.AsRibbon.Description;
			}
			set
			{
				this.AsRibbon.Description = value;
			}
		}
		/// <summary>
		/// GetAttributes never writes this as a static value; a custom control gets a getPressed
		/// callback name instead.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("True if the control is pressed.")]
		public bool Pressed
		{
			get
			{
				return this.AsRibbon.Pressed;
			}
			set
			{
				this.AsRibbon.Pressed = value;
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
		[Localizable(true), DefaultValue("")]
		[Browsable(true)]
		[Description("Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.")]
		public string KeyTip
		{
			get
			{
				return this.AsRibbon.KeyTip;
			}
			set
			{
				this.AsRibbon.KeyTip = value;
			}
		}

		#endregion
		
		/// <summary>
		/// With an empty IdMso the element is checkBox; with IdMso "X" it is the generic control
		/// element.
		/// </summary>
		protected override string GetXmlType()
		{
			// http://msdn.microsoft.com/en-us/library/aa722523(office.12).aspx
			if (this.IdMso != String.Empty)
				return "control"; 
			return "checkBox";
		}
		protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
		{
			// Stored before the guard so the state is recorded even when OnClick has no handlers,
			// is already running or throws.
			this.pressed_ = e.Pressed;
			if (this.OnClick != null && !this.inUse)
			{
				this.inUse = true;
				try 
				{
					this.OnClick(this, e.Control, e.Pressed);
				}
				catch (Exception ex) 
				{
					// A handler failure is wrapped and reported through the module instead of
					// reaching the caller of DoInternalAction.
					this.AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally 
				{
					// Cleared in finally so one throwing handler does not block OnClick for every
					// later click.
					this.inUse = false;
				}
			}
		}
		protected override SortedList GetAttributes()
		{
			// SortedList keeps the attributes ordered by key name, whatever order they are added
			// in.
			SortedList list = new SortedList();
			IADXRibbonComponent rib = this.AsRibbon;
			if (this.IdMso != String.Empty) 
			{
				list["idMso"] = rib.IdMso;
				// When the owning container also refers to a built-in control, the list holds only
				// idMso, with no labels, position or getVisible.
				if(this.AsRibbon.Collection.Owner.AsRibbon.IdMso != String.Empty)
					return list;
				if (rib.KeyTip != String.Empty)
					list["keytip"] = rib.KeyTip;
				if (rib.Caption != String.Empty)
					list["label"] = rib.Caption;
				if (rib.SuperTip != String.Empty)
					list["supertip"] = rib.SuperTip;
				if (rib.ScreenTip != String.Empty)
					list["screentip"] = rib.ScreenTip;
				// Written even when true, unlike the text attributes, which appear only when
				// non-empty.
				list["enabled"] = rib.Enabled ? "true" : "false";
				if (rib.Description != String.Empty)
					list["description"] = rib.Description;	
			}
			else 
			{
				// Example: Id "cb1" with a non-empty module namespace gives idQ = "default:cb1";
				// with an empty namespace it gives id = "cb1".
				if(rib.OBDELIXModule.Namespace != String.Empty)
					list["idQ"] = "default:" + rib.Id;
				else
					list["id"] = rib.Id;
				// A custom control gets its text and state through the callback names listed here
				// rather than as fixed attribute values.
				list["getKeytip"] = "getKeytip_Callback";
				list["getLabel"] = "getLabel_Callback";
				list["getSupertip"] = "getSuperTip_Callback";
				list["getScreentip"] = "getScreenTip_Callback";
				list["getEnabled"] = "getEnabled_Callback";
				list["getDescription"] = "getDescription_Callback";
				list["getPressed"] = "getPressed_Callback";
				// This is the click callback for a custom check box; the built-in branch adds no
				// onAction attribute.
				list["onAction"] = "onActionState_Callback";
			}
			// Example: with both InsertAfterId and InsertBeforeIdMso set, only insertAfterQ is
			// written.
			if (rib.InsertAfterIdMso != String.Empty)
				list["insertAfterMso"] = rib.InsertAfterIdMso;
			else if (rib.InsertAfterId != String.Empty)
				list["insertAfterQ"] = rib.InsertAfterId;
			else if (rib.InsertBeforeIdMso != String.Empty)
				list["insertBeforeMso"] = rib.InsertBeforeIdMso;
			else if (rib.InsertBeforeId != String.Empty)
				list["insertBeforeQ"] = rib.InsertBeforeId;
			// Added for both kinds of control; only the early return above leaves it out.
			list["getVisible"] = "getVisible_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
			// Expects the control to sit in a collection that has an owner; if Collection or Owner
			// is null, reading the next member throws.
			return this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}
		protected override OBDELIXRibbonControlCollection GetControls()
		{
			// Null tells callers this control has no child controls or items.
			return null;			
		}
		protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
		}
	}
}
