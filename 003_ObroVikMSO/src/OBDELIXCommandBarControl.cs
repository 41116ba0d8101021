using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	/// <summary>
	///   Represents a control in the Microsoft Office command bar system. This is the base class for any other command bar control supported by ObroVik that is comprised of member properties (of a native CommandBarControl type), methods, and events found in the Microsoft Office library.
	/// </summary>
	[
	ToolboxItem(false),
	DesignTimeVisible(false),
	System.ComponentModel.Designer("ObroVik.Design.OBDELIXCommandBarControlDesigner, ObroVik.Design"),
	ComVisible(false)
	]
	public class OBDELIXCommandBarControl : System.ComponentModel.Component
	{
		/// <summary>
		///   Designer container.
		/// </summary>
		protected System.ComponentModel.Container components = null;

		/// <summary>
		///   Creates the control and adds it to the specified container.
		/// </summary>
		/// <param name="container">The container the control is added to.</param>
		public OBDELIXCommandBarControl(System.ComponentModel.IContainer container)
		{
			// The control is added to the container before it is initialized.
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///   Creates the control.
		/// </summary>
		public OBDELIXCommandBarControl()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.officeTag = System.Guid.NewGuid().ToString();
		}
		#endregion

		#region Overwritten Component methods
		
		/// <summary>
		/// This function releases all resources that this component uses.
		/// </summary>
		/// <param name="disposing">True if the base class should perform cleaning also</param>
		protected override void Dispose(bool disposing)
		{
			// The disposed flag makes repeated Dispose calls do the removal and COM release only
			// once; base.Dispose still runs every time.
			if(disposing && !this.disposed)
			{
				this.disposed = true;
				// The control leaves its owning collection before the native object is released.
				if (this.collection != null)
					this.collection.Remove(this);

                if (this.control != null)
				    Globals.ReleaseComObject(this.control);
			}
			base.Dispose(disposing);
		}

		#endregion
		
		#region Properties
		
		private bool disposed = false;
		private ICommandBarControl control;
		private MsoControlOLEUsage oleUsage = MsoControlOLEUsage.msoControlOLEUsageNeither;
		private OBDELIXOlExplorerItemTypes olExplItemTypes = OBDELIXOlExplorerItemTypes.olMailItem;
		private OBDELIXOlInspectorItemTypes olInspItemTypes = OBDELIXOlInspectorItemTypes.olMail;
		private ADXOLItemTypeAction olItemTypeAction = ADXOLItemTypeAction.obdelixOlActionNone;
		private int height = 0;
		private string onAction = "";
		private string tag = "";
		private int width = 0;
		private string officeTag = "";
		private int updateCounter = 0;

		/// <summary>
		///   Returns or sets a counter that is compared with the value stored in the registry. When the values differ, the control's properties are applied again the next time the host application loads.
		/// </summary>
		[
		DefaultValue(0),
		Browsable(false)
		]
        public int UpdateCounter
		{
			get { return this.updateCounter; }
			set { this.updateCounter = value; }
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal virtual OBDELIXAddinModule AddinModule
		{
			get { return this.addinModule;  }
			set { this.addinModule = value; }
		}

		/// <summary>
		///   Returns or sets a value that indicates a command bar control that appears immediately before a specific control on the command bar.
		/// </summary>
		[
        Category("Position"),
		DefaultValue(0),
        Browsable(true),
        RefreshProperties(RefreshProperties.Repaint),
		Description("Indicates the position of the new control on the command bar. The new control will be inserted before the control with the specified ID. If this argument is omitted, the control is added at the end of the command bar.")
		]
		public int BeforeID
		{
			get { return this.beforeID;	}
			set {
				// Negative values are ignored silently. A non-negative value clears Before and
				// AfterID, so only one position setting is ever non-zero.
				if (value >= 0)
				{
					this.afterID = 0;
					this.before = 0;
					this.beforeID = value;
				}
			}
		}

		/// <summary>
		///   Returns or sets a value that indicates a command bar control that appears immediately after a specific control on the command bar.
		/// </summary>
		[
        Category("Position"),
		DefaultValue(0),
		Browsable(true),
		RefreshProperties(RefreshProperties.Repaint),
		Description("Indicates the position of the new control on the command bar. The new control will be inserted after the control with the specified ID. If this argument is omitted, the control is added at the end of the command bar.")
		]
		public int AfterID
		{
			get { return this.afterID;	}
			set {
				// Negative values are ignored. A non-negative value clears Before and BeforeID.
				if (value >= 0)
				{
					this.before = 0;
					this.beforeID = 0;
					this.afterID = value;
				}
			}
		}

        /// <summary>
		///   Returns or sets a value that indicates the position of the new control on the command bar. The new control will be inserted before the control with the specified ID.
		/// </summary>
		[
        Category("Position"),
		DefaultValue(0),
		Browsable(true),
        RefreshProperties(RefreshProperties.Repaint),
		Description("Indicates the position of the new control on the command bar. The new control will be inserted before the control with the specified ID. If this argument is omitted, the control is added at the end of the command bar.")
		]
		public int Before
		{
			get { return this.before;	}
            set
            {
                // Negative values are ignored. A non-negative value clears BeforeID and AfterID.
                if (value >= 0)
                {
					this.beforeID = 0;
					this.afterID = 0;
                    this.before = value;
                }
            }
		}

		private int before = 0;
		private OBDELIXAddinModule addinModule = null;
		private int beforeID = 0;
		private int afterID = 0;
		private string caption = "";
		private bool beginGroup = false;

		/// <summary>
		///   Returns or sets a value that indicates whether a specified command bar control should appear at the beginning of a group of controls.
		/// </summary>
		[
		DefaultValue(false),
		Browsable(true),
		Description("True if the command bar control appears at the beginning of a group of controls on the command bar.")
		]
		public bool BeginGroup
		{
			get
			{
				if(this.IsConnected)
					return this.control.BeginGroup;
				else
					return this.beginGroup;
			}
			set
			{
				// When connected, the native write comes first. If it throws, the cached field is
				// not updated and the error is swallowed. This pattern repeats in the settable
				// properties below.
				try
				{
					if(this.IsConnected)
						this.control.BeginGroup = value;
					this.beginGroup = value;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal bool _BeginGroup
		{
			get { return this.beginGroup; }
			set { this.beginGroup = value; }
		}

		/// <summary>
		///   Returns a value that indicates whether a specified command bar control is built-in.
		/// </summary>
		[Browsable(false)]
		public virtual bool BuiltIn
		{
			get { return IsConnected && this.control.BuiltIn; }
		}

		/// <summary>
		///   Returns or sets the caption text of the command bar control.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(true),
		Description("Returns or sets the caption text of the command bar control."),
        Localizable(true)
		]
		public virtual string Caption
		{
			get 
			{
				if(this.IsConnected)
					return this.control.Caption;
				else
					return this.caption;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.Caption = value; 
					this.caption = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _Caption
		{
			get { return this.caption; }
			set { this.caption = value; }
		}	

		/// <summary>
		///   Returns the native command bar control run-time object.
		/// </summary>
		[
		Browsable(false), 
		DefaultValue(null)
		]
		public virtual object ControlObj
		{
			get { return this.control; }
			set {this.Connect(value); }
		}
		
		/// <summary>
		///   Returns or sets the description of the command bar control.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(true),
		Description("Returns or sets the description of the command bar control."),
        Localizable(true)
		]
		public string DescriptionText
		{
			get
			{
				if(this.IsConnected)
					return this.control.DescriptionText;
				else
					return this.descriptionText;
			}
			set
			{
				try
				{
					if(this.IsConnected)
						this.control.DescriptionText = value;
					this.descriptionText = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Returns or sets a value that specifies the Outlook item types that the control is shown for. Makes sense only if the control is placed on an Outlook Explorer command bar.
		/// </summary>
		[
		DefaultValue(OBDELIXOlExplorerItemTypes.olMailItem),
		Browsable(true),
		Description("Returns or sets the Outlook item types that the control is shown for. Makes sense only if the control is placed on an Outlook Explorer command bar."),
		TypeConverter("ObroVik.Design.OBDELIXOlExplorerItemTypesConvertor, ObroVik.Design"),
		Editor("ObroVik.Design.OBDELIXOlExplorerItemTypesEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")
		]
		public OBDELIXOlExplorerItemTypes OlExplorerItemTypes
		{
			get { return this.olExplItemTypes;	}
			set	{ this.olExplItemTypes = value; }
		}

		/// <summary>
		///   Returns or sets a value that specifies the Outlook item types that the control is shown for. Makes sense only if the control is placed on an Outlook Inspector command bar.
		/// </summary>
		[
		DefaultValue(OBDELIXOlInspectorItemTypes.olMail),
		Browsable(true),
		Description("Returns or sets the Outlook item types that the control is shown for. Makes sense only if the control is placed on an Outlook Inspector command bar."),
		TypeConverter("ObroVik.Design.OBDELIXOlInspectorItemTypesConvertor, ObroVik.Design"),
		Editor("ObroVik.Design.OBDELIXOlInspectorItemTypesEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")
		]
		public OBDELIXOlInspectorItemTypes OlInspectorItemTypes
		{
			get { return this.olInspItemTypes; }
			set { this.olInspItemTypes = value; }
		}

		/// <summary>
		///   Returns or sets a value that specifies the action that ObroVik executes if the type of the current Outlook item (for Outlook Inspector command bars) or the default item type of the current Outlook folder (for Outlook Explorer command bars) is specified in OlInspectorItemTypes or OlExplorerItemTypes, respectively.
		/// </summary>
		[
		DefaultValue(ADXOLItemTypeAction.obdelixOlActionNone),
		Browsable(true),
		Description("Returns or sets the action that ObroVik executes if the type of the current Outlook item (for Outlook Inspector command bars) or the default item type of the current Outlook folder (for Outlook Explorer command bars) is specified in OlInspectorItemTypes or OlExplorerItemTypes, respectively.")
		]
		public ADXOLItemTypeAction OlItemTypeAction
		{
			get { return this.olItemTypeAction; }
			set { this.olItemTypeAction = value; }
		}
		
		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _DescriptionText
		{
			get { return this.descriptionText; }
			set	{this.descriptionText = value; }
		}

		private string descriptionText = "";
		internal bool enabled = true;
		private int helpContextId = 0;
		private string helpFile = "";
		private string parameter = "";
		private int priority = 0;
		private string tooltipText = "";
		private bool visible = true;

		/// <summary>
		///   Returns or sets a value indicating whether the specified command bar control is enabled.
		/// </summary>
		[
		DefaultValue(true),
		Browsable(true),
		Description("Enables or disables the control.")
		]
		public virtual bool Enabled
		{
			get
			{
				if(this.IsConnected)
					return this.control.Enabled;
				else
					return this.enabled;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.Enabled = value; 
					this.enabled = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal bool _Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		/// <summary>
		///   Returns or sets the height (in pixels) of the command bar control.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Description("Returns or sets the height (in pixels) of the command bar control.")
		]
		public int Height
		{
			get
			{
				if(this.IsConnected)
					return this.control.Height;
				else
					return this.height;
			}
			set 
			{
				try
				{
					// Negative heights are ignored. Zero means the stored height is not pushed by
					// UpdateControlObj.
					if(value >= 0)
					{
						if(this.IsConnected)
							this.control.Height = value; 
						this.height = value;
					}
				}
				catch {}
			}
		}

		/// <summary>
		///   Returns or sets the Help context Id number for the Help topic attached to the command bar control.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Description("Returns or sets the Help context Id number for the Help topic attached to the command bar control.")
		]
		public virtual int HelpContextID
		{
			get
			{
				if(this.IsConnected)
					return this.control.HelpContextId;
				else
					return this.helpContextId;
			}
			set 
			{
				try
				{
					if(value >= 0)
					{
						if(this.IsConnected)
							this.control.HelpContextId = value; 
						this.helpContextId = value;
					}
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal	int _HelpContextID
		{
			get { return this.helpContextId; }
			set { this.helpContextId = value; }
		}

		/// <summary>
		///   Returns or sets the file name for the Help topic attached to the command bar control.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(true),
		Description("Returns or sets the file name for the Help topic attached to the command bar control.")
		]
		public virtual string HelpFile
		{
			get 
			{
				if(this.IsConnected)
					return this.control.HelpFile;
				else
					return this.helpFile;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.HelpFile = value; 
					this.helpFile = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _HelpFile
		{
			get { return this.helpFile; }
			set { this.helpFile = value; }
		}	
			
		private int id = 1;

		/// <summary>
		///   Returns or sets the identifier of the command bar control.
		/// </summary>
		[
		DefaultValue(1),
		Browsable(true),
        RefreshProperties(RefreshProperties.Repaint)
		]
		public virtual int Id
		{
			get
			{
				if(this.IsConnected)
					return this.control.Id;
				else
					return this.id;
			}
			set 
			{
				// Values below 1 are ignored, so Id stays at least 1. The setter only changes the
				// cached id and never writes to the native control.
				if(value >= 1)
					this.id = value;
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal int _Id
		{
			get { return this.id; }
		}	

		/// <summary>
		///   Returns the index number of the specified command bar control.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get
			{
				if(this.IsConnected)
					return this.control.Index;
				else
					return 0;
			}
		}

		/// <summary>
		///   Returns a value that indicates whether a control can be dropped from the specified docked command bar that is too small to contain all the controls on the command bar.
		/// </summary>
		[Browsable(false)]
		public bool IsPriorityDropped
		{
			get	{ return this.IsConnected && this.control.IsPriorityDropped; }
		}

		/// <summary>
		/// Returns the horizontal position of the command bar control. 
		/// </summary>
		[Browsable(false)]
		public int Left
		{
			get
			{
				if(this.IsConnected)
					return this.control.Left;
				else
					return 0;
			}
		}

		/// <summary>
		///   Not supported. Reserved for internal use
		/// </summary>
		[
		DefaultValue(MsoControlOLEUsage.msoControlOLEUsageNeither),
		Browsable(false)
		]
		public virtual object OLEUsage
		{
			get
			{
				if(this.IsConnected)
					return this.control.OLEUsage;
				else
					return this.oleUsage;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.OLEUsage = (MsoControlOLEUsage)value; 
					// The value must be an MsoControlOLEUsage. Any other type throws on the cast
					// and is swallowed, leaving the cached value unchanged.
					this.oleUsage = (MsoControlOLEUsage)value;
				}
				catch {}
			}
		}
		
		/// <summary>
		///   Returns or sets the name of the control's macro. Unlike a stand-alone macro, the macro name doesn't include an exclamation point (!) at the beginning of the name.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(false)
		]
		public virtual string OnAction
		{
			get
			{
				if(this.IsConnected)
					return this.control.OnAction;
				else
					return this.onAction;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.OnAction = value; 
					this.onAction = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   An additional property that the developer can use for custom purposes.
		/// </summary>
		[
		DefaultValue(""),
        Browsable(true),
		Description("An additional property that the developer can use for custom purposes.")
		]
		public string Parameter 
		{
			get
			{
				if(this.IsConnected)
					return this.control.Parameter;
				else
					return this.parameter;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.Parameter = value; 
					this.parameter = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _Parameter
		{
			get { return this.parameter; }
			set { this.parameter = value; }
		}
		
		/// <summary>
		///   Returns the parent object of the native command bar control.
		/// </summary>
		[Browsable(false)]
		public object ParentObj
		{
			get
			{
				if(this.IsConnected)
					return this.control.Parent;
				else
					return null;
			}
		}

		/// <summary>
		///   Returns or sets the priority of a command bar control. A control's priority determines whether the control can be dropped from a docked command bar if the command bar controls can't fit in a single row. Controls that can't fit in a single row drop off command bars from right to left. 
		/// </summary>
		[
		DefaultValue(0),
		Browsable(true),
		Description("Returns or sets the priority of a command bar control. A control's priority determines whether the control can be dropped from a docked command bar if the command bar controls can't fit in a single row. Controls that can't fit in a single row drop off command bars from right to left.")
		]
		public int Priority
		{
			get
			{
				if(this.IsConnected)
					return this.control.Priority;
				else
					return this.priority;
			}
			set 
			{
				try
				{
					// Negative priorities are ignored.
					if(value >= 0)
					{
						if(this.IsConnected)
							this.control.Priority = value; 
						this.priority = value;
					}
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal int _Priority
		{
			get { return this.priority; }
			set { this.priority = value; }
		}

		/// <summary>
		///   Returns or sets an optional string value that identifies the control.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(true),
		Description("Returns or sets the user-defined string associated with the component.")
		]
		public string Tag
		{
			get { return this.tag; }
			set	{ this.tag = value;	}
		}

		/// <summary>
		///   Returns or sets the text displayed in the Tool Tip for a command bar control.
		/// </summary>
		[
		DefaultValue(""),
		Browsable(true),
		Description("Returns or sets the text displayed in the command bar control's ToolTip.")
		]
		public virtual string TooltipText
		{
			get
			{
				if(this.IsConnected)
					return this.control.TooltipText;
				else
					return this.tooltipText;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.TooltipText = value; 
					this.tooltipText = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _TooltipText
		{
			get { return this.tooltipText; }
			set { this.tooltipText = value; }
		}

		/// <summary>
		/// Returns the vertical position of the command bar control.
		/// </summary>
		[Browsable(false)]
		public int Top
		{
			get
			{
				if(this.IsConnected)
					return this.control.Top;
				else
					return 0;
			}
		}

		/// <summary>
		///   Returns a value that indicates the type of control.
		/// </summary>
		[Browsable(false)]
		public object ControlType
		{
		 	get	
			{	
				// When not connected, the type comes from GetSupportedTypeControl, which is null
				// in this base class.
				if(this.IsConnected)
					return this.control.Type;
				else
					return this.GetSupportedTypeControl();
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal object _ControlType
		{
			get { return this.GetSupportedTypeControl();  }
		}

		/// <summary>
		///   Returns or sets a value that indicates whether the user interface object is visible.
		/// </summary>
		[
		Browsable(true),
		Description("True if the command bar control is visible."),
		DefaultValue(true)
		]
		public bool Visible
		{
			get 
			{
				if(this.IsConnected)
					return this.control.Visible; 
				else
					return this.visible;
			}
			set 
			{
				try
				{
					if(this.IsConnected)
						this.control.Visible = value; 
					this.visible = value;
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal bool _Visible
		{
			get { return this.visible; }
			set	{ this.visible = value;	}
		}

		/// <summary>
		///   Returns or sets the width (in pixels) of the command bar control.
		/// </summary>
		[
		DefaultValue(0),
		Browsable(true),
		Description("Returns or sets the width (in pixels) of the command bar control.")
		]
		public int Width
		{
			get
			{
				if(this.IsConnected)
					return this.control.Width;
				return this.width;
			}
			set 
			{
				try
				{
					// Negative widths are ignored. Zero means the stored width is not pushed by
					// UpdateControlObj.
					if(value >= 0)
					{
						if(this.IsConnected)
							this.control.Width = value; 
						this.width = value;
					}
				}
				catch {}
			}
		}
		
		/// <summary>
		///   Returns or sets a unique value that the host application uses to identify the command bar control.
		/// </summary>
		[DefaultValue(""),
		Browsable(true),
		TypeConverter("ObroVik.Design.OBDELIXNewGuidConvertor, ObroVik.Design"),
		Description("The unique value that identifies the control in the command bar system of the host application."),
		Editor("ObroVik.Design.OBDELIXNewGuidEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")
		]
		public string ControlTag
		{
			get
			{
				if(this.IsConnected)
					return this.control.Tag;
				return this.officeTag;
			}
			set 
			{
				try
				{
					// Null or empty tags are ignored, so officeTag always keeps a non-empty value,
					// starting from the GUID made in InitializeComponent.
					if (value != string.Empty && value != null)
					{
						if(this.IsConnected)
							this.control.Tag = value;
						this.officeTag = value;
					}
				}
				catch {}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal string _ControlTag
		{
			get	{ return this.officeTag; }
		}

		private bool temporary = false;

		/// <summary>
		///   Returns or sets a value that determines whether the command bar control holds a Temporary state.
		/// </summary>
		[
		DefaultValue(false),
		Browsable(true),
		Description("True if the control is temporary.")
		]
		public virtual bool Temporary 
		{
			get	{ return this.temporary; }
			set 
			{
				// The requested value is stored first. It is then forced to true when the owning
				// command bar or popup is temporary, so a control can never be less temporary than
				// its owner.
				this.temporary = value;
				if (this.collection != null)
				{
					if(collection.Owner is OBDELIXCommandBar)
					{
						if((collection.Owner as OBDELIXCommandBar).Temporary)
							this.temporary = true;
					}
					else if(collection.Owner is OBDELIXCommandBarPopup)
					{
						if ((collection.Owner as OBDELIXCommandBarPopup).Temporary)
							this.temporary = true;
					}
				}
			}
		}

		private OBDELIXBaseControlCollection collection = null;

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		[Browsable(false)]
		public OBDELIXBaseControlCollection Collection { get { return this.collection;}}

		/// <summary>
		///   Returns the control as a CommandBarButton, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarButton AsButton { get { return this as OBDELIXCommandBarButton; } }

		/// <summary>
		///   Returns the control as a CommandBarPopup, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarPopup AsPopup { get { return this as OBDELIXCommandBarPopup; } }
	
		/// <summary>
		///   Returns the control as a CommandBarEdit, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarEdit AsEdit { get { return this as OBDELIXCommandBarEdit; } }
	
		/// <summary>
		///   Returns the control as a CommandBarComboBox, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarComboBox AsComboBox { get { return this as OBDELIXCommandBarComboBox; } }
	
		/// <summary>
		///   Returns the control as a CommandBarDropDownList, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarDropDownList AsDropDownList { get { return this as OBDELIXCommandBarDropDownList; } }

		/// <summary>
		///   Returns the control as a CommandBarAdvancedControl, or null if it is not one.
		/// </summary>
		[Browsable(false)]
		public OBDELIXCommandBarAdvancedControl AsAdvancedControl { get { return this as OBDELIXCommandBarAdvancedControl; } }

		/// <summary>
		///   Returns a value showing whether the command bar control is connected to the host application.
		/// </summary>
		[
		Browsable(false),
		DefaultValue(false)
		]
		public bool IsConnected
		{
			get
			{
				// Reading IsConnected has a side effect. It writes the cached HelpFile to the
				// native control as a probe. If Office has dropped the object, the write throws
				// and TryReconnect looks the control up again by its tag.
				if (this.isConnectedControl)
				{
					try
					{
						this.control.HelpFile = this.helpFile;
					}
					catch
					{
						this.TryReconnect();
					}
				}
				// This value is read after any reconnect attempt, so it reflects whatever
				// TryReconnect set through ControlObj.
				return this.isConnectedControl;
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal bool _IsConnected
		{
			get
			{
				// This uses the same HelpFile probe as IsConnected, but a failed probe returns
				// false without trying to reconnect and without clearing isConnectedControl.
				if (this.isConnectedControl)
				{
					try
					{
						this.control.HelpFile = this.helpFile;
					}
					catch
					{
						return false;
					}
				}
				return this.isConnectedControl;
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		protected bool isConnectedControl = false;

		/// <summary>
		///   Indicates whether the control is in a design mode
		/// </summary>
		internal bool IsDesignMode
		{
			// This exposes the protected Component.DesignMode to the rest of the assembly.
			get { return base.DesignMode;}
		}
		#endregion
		
		#region Methods
		/// <summary>
		///   Reserved for internal use
		/// </summary>
		/// <param name="addinModule">Reserved</param>
		public virtual void UpdateControlObj(OBDELIXAddinModule addinModule)
		{
			if (addinModule != null)
				this.addinModule = addinModule;

			// The tag is written first so the native control can be found again by officeTag, for
			// example by TryReconnect.
			this.UpdateOfficeTag();

			// Only a live native control is updated. Every write below goes through the public
			// setters, which also refresh the cached fields.
			if(this.IsConnected)
			{
				// Empty strings and zero sizes are not pushed, so Office keeps its own values for
				// those. Booleans, HelpContextID and Priority are always pushed.
				if(this.parameter != String.Empty)
					this.Parameter = this.parameter;
				this.BeginGroup = this.beginGroup;
				if(this.caption != String.Empty)
					this.Caption = this.caption;
				if(this.descriptionText != String.Empty)
					this.DescriptionText = this.descriptionText;
				this.Enabled = this.enabled;
				if(this.height != 0)
				{
					this.Height = this.height;
				}
				if(this.helpFile != String.Empty)
					this.HelpFile = this.helpFile;
				this.HelpContextID = this.helpContextId;
				this.Priority = this.priority;
				if(this.tooltipText != String.Empty)
					this.TooltipText = this.tooltipText;
				this.Visible = this.visible;
				if(this.width != 0)
				{
					this.Width = this.width;
				}

				int beforeInd = 0;
				
				// The three position settings are mutually exclusive because each setter zeroes
				// the other two. Before is checked first, then BeforeID, then AfterID. A value of
				// 0 for all three leaves the control where Office put it.
				if(this.before > 0)
				{
				    // No move happens when the control already sits at the requested index. For
				    // example, Before = 3 with Index already 3 gives beforeInd 0.
				    if (this.before != this.control.Index)
				        beforeInd = this.before;
		        }
				else if (this.beforeID > 0)
				{
					bool neighbourFound = true;
					ICommandBar cmBar = null;
					ICommandBarControl cmPresent = null;
					ICommandBarControl cmBeforeId = null;

					if (this.collection.Owner is OBDELIXCommandBar)
						cmBar = (this.collection.Owner as OBDELIXCommandBar).CommandBarObj as ICommandBar;
					else if (this.collection.Owner is OBDELIXCommandBarPopup)
						cmBar = ((this.collection.Owner as OBDELIXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar;
					try
					{
						// This looks at the control right after this one. If that neighbour
						// already has BeforeID, the control is in place and no move is made. An
						// out-of-range index throws, which is treated as "not in place".
						cmPresent = cmBar.Controls[this.control.Index + 1];
					}
					catch
					{
						neighbourFound = false;
					}
					if((!neighbourFound) || (cmPresent.Id != this.beforeID))
					{
						// FindControl searches for the target id. If it is not found, beforeInd
						// stays 0 and the control is not moved.
						cmBeforeId = cmBar.FindControl(System.Reflection.Missing.Value, this.beforeID, System.Reflection.Missing.Value, System.Reflection.Missing.Value, false);
						if(cmBeforeId != null)
							beforeInd = cmBeforeId.Index;
					}
				}
				else if(this.afterID > 0)
				{
					bool neighbourFound = true;
					ICommandBar cmBar = null;
					ICommandBarControl cmPresent = null;
					ICommandBarControl cmAfterId = null;

					if (this.collection.Owner is OBDELIXCommandBar)
						cmBar = (this.collection.Owner as OBDELIXCommandBar).CommandBarObj as ICommandBar;
					else if (this.collection.Owner is OBDELIXCommandBarPopup)
						cmBar = ((this.collection.Owner as OBDELIXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar;
					try
					{
						// This looks at the control right before this one. For the first control,
						// Index - 1 is 0, which throws and counts as "not in place".
						cmPresent = cmBar.Controls[this.control.Index - 1];
					}
					catch
					{
						neighbourFound = false;
					}
					if((!neighbourFound) || (cmPresent.Id != this.afterID))
					{
						cmAfterId = cmBar.FindControl(System.Reflection.Missing.Value, this.afterID, System.Reflection.Missing.Value, System.Reflection.Missing.Value, false);
						// Move inserts before the given index, so "after" means the target's index
						// plus one. For example, a target at index 4 gives beforeInd 5.
						if(cmAfterId != null)
							beforeInd = cmAfterId.Index + 1;
					}
				}

				// A failed Move is reported through the add-in module's DoError instead of being
				// swallowed like the property writes.
				if(beforeInd > 0)
				{
					try
					{
						if(this.collection.Owner is OBDELIXCommandBar)
						{
							this.control.Move((this.collection.Owner as OBDELIXCommandBar).CommandBarObj, beforeInd);
						}
						else if (this.collection.Owner is OBDELIXCommandBarPopup)
						{
							this.control.Move(((this.collection.Owner as OBDELIXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar, beforeInd);
						}
					}
					catch(Exception ex)
					{
						this.AddinModule.DoError(this, ex);
					}
				}
			
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal void SetCollection(OBDELIXBaseControlCollection collection)
		{
			this.collection = collection;
			// This reassigns Temporary so the owner's Temporary state is applied once the
			// collection is known.
			this.Temporary = this.temporary;
		}

		internal void UpdateOfficeTag()
		{
			if(this.IsConnected)
				this.control.Tag = this.officeTag;
		}

		/// <summary>
		///   This protected routine is used internally by the derived command bar controls to connect the objects.	   
		/// </summary>
		/// <param name="control">An instance of the native command bar control.</param>
		protected virtual void Connect(object control)
		{
			// The previous native object is disconnected and released before the new one is taken,
			// so each instance holds at most one COM reference.
			if(this.control != null)
			{
				this.Disconnect();
				Globals.ReleaseComObject(this.control);
			}

			// An object that is not an ICommandBarControl leaves control null. isConnectedControl
			// is set to true only when the cast succeeds.
			this.control = control as ICommandBarControl;
			if(this.control != null)
				this.isConnectedControl = true;
		}
		
		/// <summary>
		///   Disconnects the command bar control from the native object.
		/// </summary>
		protected virtual void Disconnect()
		{
			this.isConnectedControl = false;
		}

		private void FinalizeControl(bool temp)
		{
			if (this.addinModule != null)
			{
				this.Disconnect();
				// The native control is deleted from Office, and removed from the module's
				// container, only when the user closed the add-in. In other disconnect modes it is
				// only marked disconnected.
				if(this.addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
				{
					this.addinModule.DeleteFromContainer(this);
					// temp is passed through to the native Delete call.
					this.control.Delete(temp);
				}
			}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal virtual void Delete(bool temp)
		{
			try
			{
				if(this.IsConnected)
					this.FinalizeControl(temp);
			}
			finally
			{
				// This always runs, even if deletion throws. Setting ControlObj to null goes
				// through Connect, which releases the COM object.
				this.ControlObj = null;
			}
		}

		/// <summary>
		///   Returns a sub collection.
		/// </summary>
		/// <returns>A sub collection.</returns>
		protected virtual OBDELIXBaseControlCollection GetSubCollection()
		{
			return null;
		}

		/// <summary>
		///   Returns an object that defines a supported type control.
		/// </summary>
		/// <returns>An object representing a supported type control.</returns>
		protected virtual object GetSupportedTypeControl()
		{
			return null;
		}

		/// <summary>
		///   Returns the command bar name if the command bar control is placed at the command bar or its sub-collection.
		/// </summary>
		/// <returns>Command bar name.</returns>
		public string GetCommandBarName()
		{
			OBDELIXBaseControlCollection cl = this.Collection;
			// This climbs through nested popups until the owner is no longer a popup. It returns
			// the name only if that top owner is a command bar, and an empty string otherwise.
			while(cl.Owner is OBDELIXCommandBarPopup)
			{
				cl = (cl.Owner as OBDELIXCommandBarPopup).Collection;
			}
			if(cl.Owner is OBDELIXCommandBar)
			{
				return (cl.Owner as OBDELIXCommandBar).CommandBarName;
			}
			return string.Empty;
		}

		/// <summary>
		///   Returns the command bar object if the command bar control is placed at the command bar or its sub-collection.
		/// </summary>
		/// <returns>Command bar.</returns>
		[DesignOnly(true)]
		public OBDELIXCommandBar GetCommandBar()
		{
			OBDELIXBaseControlCollection cl = this.Collection;
			// This uses the same upward walk as GetCommandBarName, but returns null when the top
			// owner is not a command bar.
			while(cl.Owner is OBDELIXCommandBarPopup)
			{
				cl = (cl.Owner as OBDELIXCommandBarPopup).Collection;
			}
			if(cl.Owner is OBDELIXCommandBar)
			{
				return cl.Owner as OBDELIXCommandBar;
			}
			return null;
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		/// <param name="regKey">Reserved</param>
		protected void ApplyChanges(string regKey)
		{
			try
			{
				// CreateKey opens or creates the per-control key under the current user. Any
				// failure is swallowed, so the next load will see the key as changed again.
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.CurrentUser.CreateKey(regKey))
				{
					if (obdelixReg.CurrentKey != null)
					{
						obdelixReg.CurrentKey.SetValue("CommandBarName", this.GetCommandBarName());
						// The stored counter is the value that IsKeyChanged compares against on
						// the next load.
						obdelixReg.CurrentKey.SetValue("UpdateCounter", this.UpdateCounter);
						obdelixReg.CurrentKey.SetValue("Id", this._Id);
						obdelixReg.CurrentKey.SetValue("InPublisherPresent", 1);
					}
				}
			}
			catch {}
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		/// <param name="regKey">Reserved</param>
		/// <returns>True if the stored update counter is missing or differs from UpdateCounter.</returns>
		protected bool IsKeyChanged(string regKey)
		{
			// This defaults to true. A missing key, a missing UpdateCounter value, or any registry
			// or conversion error all count as changed, so the settings get reapplied.
			bool res = true;

			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.CurrentUser.CreateKey(regKey))
				{
					if (obdelixReg.CurrentKey != null)
					{
						object o = obdelixReg.CurrentKey.GetValue("UpdateCounter", null);
						// For example, a stored value of 2 with UpdateCounter 3 gives true, and a
						// stored 3 gives false.
						if(o != null)
							res = !(Convert.ToInt32(obdelixReg.CurrentKey.GetValue("UpdateCounter")) == updateCounter);
					}
				}
			}
			catch {}

			return res;
		}

		/// <summary>
		///   Reserved for internal use.
		/// </summary>
		/// <param name="regKey">Reserved</param>
		/// <param name="forceUpdate">Reserved</param>
		/// <returns>Reserved</returns>
		internal bool SetProperties(string regKey, bool forceUpdate)
		{
			return UpdateProperties(regKey, forceUpdate);
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		/// <param name="regKey">Reserved</param>
		/// <param name="forceUpdate">Reserved</param>
		/// <returns>Reserved</returns>
		protected virtual bool UpdateProperties(string regKey, bool forceUpdate)
		{
			bool create = false;
			// Temporary controls and forced updates always reapply their settings. Otherwise the
			// settings are reapplied only when the counter stored in the registry differs from
			// UpdateCounter.
			if (this.Temporary || forceUpdate)
				create = true;
			else
				create = this.IsKeyChanged(regKey + "\\Controls\\" + this.officeTag);
			if (create)
			{
				this.UpdateControlObj(this.addinModule);
				// Temporary controls never write the registry, so they are reapplied on every
				// load.
				if (!this.Temporary)
					this.ApplyChanges(regKey + "\\Controls\\" + this.officeTag);
			}
			// This returns true whenever the properties were pushed to the native control.
			return create;
		}

		/// <summary>
		///   Reserved for internal use
		/// </summary>
		internal void TryReconnect()
		{
			try
			{
				// The control is found again by its supported type and officeTag. Any failure is
				// ignored and the current connection state is left as it is.
				this.ControlObj = this.addinModule.FindControlObj(this.GetSupportedTypeControl(), officeTag);
			}
			catch {}
		}
		#endregion

	}
}
