/*
 * Defines the base component for custom Office Ribbon controls, plus two concrete controls: a tab
 * and a command that takes over a built-in control. The base class keeps every ribbon property in
 * private fields and exposes them through an explicit IADXRibbonComponent implementation. Most
 * setters turn null into an empty string and then call Invalidate, which asks the add-in module's
 * RibbonUI to refresh. Subclasses supply the XML element name, the attribute list, any child
 * collections and the allowed child types through abstract or virtual hooks. The module must be
 * assigned before Invalidate has any effect and before the tab builds its attributes.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Design; 
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    #region OBDELIXRibbonCustomControl abstract class
	/// <summary>
	/// Abstract base for the ribbon controls. Subclasses supply the root, the XML type, the
	/// attributes and the child collections, and the shared state lives here. The state is reached
	/// only through the interface, so subclass public properties forward through AsRibbon.
	/// </summary>
	[ComVisible(false)]
    [ToolboxItem(false),
    DesignerAttribute("ObroVik.Design.OBDELIXRibbonComponentDesigner, ObroVik.Design")]
    public abstract class OBDELIXRibbonCustomControl: System.ComponentModel.Component, IADXRibbonComponent
	{
        /// <summary>
        /// Each hook backs one read-only interface property. A null from GetControls or GetItems
        /// means the control has no child collection of that kind, and IsControlAllowed then
        /// rejects every child.
        /// </summary>
        protected abstract OBDELIXRibbonCustomControl GetRoot();
        protected abstract string GetXmlType();
        protected abstract SortedList GetAttributes();
        protected abstract OBDELIXRibbonControlCollection GetControls();
        protected abstract OBDELIXRibbonControlCollection GetItems();
        /// <summary>
        /// Guards Dispose so the control is removed from its owning collection only once, even if
        /// Dispose runs again.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Default target ribbons. Any later assignment through the interface is pushed down to the
        /// child controls.
        /// </summary>
        private OBDELIXRibbons ribbons = OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook |
            OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation;
        /// <summary>
        /// The four insertion fields are mutually exclusive: each setter clears the other three, so
        /// at most one position is ever non-empty.
        /// </summary>
        private string insertAfterIdMso = string.Empty;
        private string insertAfterId = string.Empty;
        private string insertBeforeIdMso = string.Empty;
        private string insertBeforeId = string.Empty;

		/// <summary>
		/// The owning collection, assigned through SetCollection. Dispose uses it to remove this
		/// control, and Invalidate uses it to reach a dropdown owner.
		/// </summary>
		private OBDELIXRibbonControlCollection collection = null;
		/// <summary>
		/// While this is null, or its RibbonUI is null, Invalidate does nothing.
		/// </summary>
		private OBDELIXAddinModule obdelixModule = null;

		private string id = string.Empty;
		private string idMso = string.Empty;
		private string keytip = string.Empty;
		private string caption = string.Empty;
		private bool visible = true;
		private string supertip = string.Empty;
		private string screentip = string.Empty;
		/// <summary>
		/// -1 means no image index. Assigning a non-empty ImageMso resets it to -1.
		/// </summary>
		private int image = -1;
		private Color imageTransparentColor = Color.Transparent;
		private ImageList imageList = null;
		private string imageMso = string.Empty;
		private string description = string.Empty;
		private bool enabled = true;
		private bool showCaption = true;
        private OBDELIXRibbonXControlSize size = OBDELIXRibbonXControlSize.Regular;
		private int tag = 0;

		/// <summary>
		/// These protected fields are shared with subclasses and are also exposed through the
		/// Pressed, Text, SelectedItemIndex and SelectedItemId members.
		/// </summary>
		protected bool pressed_ = false;
		protected string textValue = string.Empty;
		/// <summary>
		/// selectedIndex and selectedId exclude each other: setting one through the interface
		/// resets the other to -1 or empty.
		/// </summary>
		protected int selectedIndex = -1;
		protected string selectedId = string.Empty;

        private int itemHeight = -1;
        private int itemWidth = -1;
        /// <summary>
        /// Context is normalized like the other strings, but its setter does not call Invalidate.
        /// </summary>
        private string context = string.Empty;
        private string title = string.Empty;
        
		/// <summary>
		/// Adds the control to the container so that it is disposed with the container. The
		/// container is dereferenced without a check, so it must not be null.
		/// </summary>
		public OBDELIXRibbonCustomControl(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		} 

		public OBDELIXRibbonCustomControl()
		{
			InitializeComponent();
		} 

		private void InitializeComponent()
		{
           
        }
		
		/// <summary>
		/// On the first disposing call the control leaves its owning collection. base.Dispose still
		/// runs on every call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
                disposed = true;
				if (this.collection != null)
					this.collection.Remove(this);
			}
            base.Dispose( disposing );
		}

        [Description("Returns or sets the custom value associated with the Ribbon control.")]
        [Browsable(true),
        DefaultValue(0)]
        public int Tag
		{
			get { return tag; }
			set { tag = value; }
		}


		#region IADXRibbonComponentImplementation
		/// <summary>
		/// The setter stores the flags and copies them to each direct child in Controls. Each
		/// child's own setter then passes them on to its children, so the whole subtree ends up
		/// with the same flags. Items are not touched, and in design mode nothing is propagated.
		/// </summary>
		OBDELIXRibbons IADXRibbonComponent.Ribbons
		{
			get { return ribbons; }
			set
			{
                ribbons = value;
                if (!this.DesignMode && this.AsRibbon.Controls != null)
                    for (int i = 0; i < this.AsRibbon.Controls.Count; i++)
                        this.AsRibbon.Controls[i].AsRibbon.Ribbons = ribbons;
			}
		}
		/// <summary>
		/// Null or empty input is ignored, so the previous id is kept. Any other value is trimmed,
		/// so "  btn1 " becomes "btn1", and a value of only spaces becomes empty. No invalidation
		/// follows.
		/// </summary>
		string IADXRibbonComponent.Id
		{
			get { return id; }
			set
			{
				if (value != string.Empty && value != null) 
					id = value.Trim();
			}
		}
		/// <summary>
		/// IdMso turns null into empty but does not call Invalidate.
		/// </summary>
		string IADXRibbonComponent.IdMso
		{
			get { return idMso; }
			set { idMso = CheckValue(value); }
		}
		/// <summary>
		/// Setting InsertAfterIdMso to "TabHome" after InsertBeforeId was "myTab" leaves only
		/// insertAfterIdMso set. Assigning null or empty here clears all four positions.
		/// </summary>
		string IADXRibbonComponent.InsertAfterIdMso
		{
			get { return insertAfterIdMso; }
			set
            {
                insertAfterIdMso = CheckValue(value);
                this.insertAfterId = string.Empty;
                this.insertBeforeIdMso = string.Empty;
                this.insertBeforeId = string.Empty;
                this.Invalidate();
            }
		}

		string IADXRibbonComponent.InsertAfterId
		{
			get { return insertAfterId; }
			set 
			{
				insertAfterId = CheckValue(value);
                this.insertAfterIdMso = string.Empty;
                this.insertBeforeIdMso = string.Empty;
                this.insertBeforeId = string.Empty;
                this.Invalidate();
			}
		}

        string IADXRibbonComponent.InsertBeforeIdMso
        {
            get { return insertBeforeIdMso; }
            set
            {
                insertBeforeIdMso = CheckValue(value);
                this.insertAfterId = string.Empty;
                this.insertAfterIdMso = string.Empty;
                this.insertBeforeId = string.Empty;
                this.Invalidate();
            }
        }
        string IADXRibbonComponent.InsertBeforeId
        {
            get { return insertBeforeId; }
            set
            {
                insertBeforeId = CheckValue(value);
                this.insertBeforeIdMso = string.Empty;
                this.insertAfterId = string.Empty;
                this.insertAfterIdMso = string.Empty;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Caption, SuperTip, ScreenTip, Description and Text all follow this pattern: null is
        /// stored as empty, then Invalidate refreshes the control.
        /// </summary>
        string IADXRibbonComponent.Caption
		{
			get { return caption; }
			set
            {
                this.caption = CheckValue(value);
                this.Invalidate();
            }
		}

		bool IADXRibbonComponent.Visible
		{
			get { return visible; }
			set
            {
                this.visible = value;
                this.Invalidate();
            }
		}

		bool IADXRibbonComponent.Enabled
		{
			get { return enabled; }
			set
            {
                this.enabled = value;
                this.Invalidate();
            }
		}

		bool IADXRibbonComponent.ShowCaption
		{
			get { return showCaption; }
			set
            {
                this.showCaption = value;
                this.Invalidate();
            }
		}

		/// <summary>
		/// Key tips are cut to three characters after null is turned into empty, so "ABCD" is
		/// stored as "ABC".
		/// </summary>
		string IADXRibbonComponent.KeyTip
		{
			get {	return keytip; }
			set
			{
				keytip = CheckValue(value);
				if (keytip != string.Empty && keytip.Length > 3)
					keytip = keytip.Substring(0, 3);
                this.Invalidate();
			}
		}

		string IADXRibbonComponent.SuperTip
		{
			get { return supertip; }
            set
            {
                this.supertip = CheckValue(value);
                this.Invalidate();
            }
		}

		string IADXRibbonComponent.ScreenTip
		{
			get { return screentip; }
            set
            {
                this.screentip = CheckValue(value);
                this.Invalidate();
            }
		}
		/// <summary>
		/// The tab returns itself here and the command returns null.
		/// </summary>
		OBDELIXRibbonCustomControl IADXRibbonComponent.Root
		{
			get { return GetRoot(); }
		}
		string IADXRibbonComponent.XmlType
		{
			get { return GetXmlType(); }
		}

		[Browsable(false)]
		public OBDELIXRibbonControlCollection Collection
		{
			get { return this.collection; }
		}

		/// <summary>
		/// Returns this typed as the interface, which is the only way to reach the explicitly
		/// implemented members from inside the class and from subclasses.
		/// </summary>
		[Browsable(false)]
		public IADXRibbonComponent AsRibbon
		{
			get { return this; }
		}

		SortedList IADXRibbonComponent.Attributes
		{
			get { return this.GetAttributes(); }
		}

		OBDELIXRibbonControlCollection IADXRibbonComponent.Controls
		{
			get { return GetControls(); }
		}

		OBDELIXRibbonControlCollection IADXRibbonComponent.Items
		{
			get { return GetItems();}
		}

		/// <summary>
		/// Dispatches to a virtual hook that does nothing here. The command overrides it to raise
		/// its OnAction event.
		/// </summary>
		void IADXRibbonComponent.DoAction(OBDELIXRibbonOnActionEventArgs e)
		{
            this.DoInternalAction(e);
		}

        protected virtual void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
        {
        }

		void IADXRibbonComponent.DoCreateMenu(OBDELIXRibbonOnCreateMenuEventArgs e)
		{
            this.DoInternalCreateMenu(e);
		}

        protected virtual void DoInternalCreateMenu(OBDELIXRibbonOnCreateMenuEventArgs e)
        {
        }
        
        /// <summary>
        /// Values below -1 are ignored silently. A valid index clears ImageMso, so setting 3 gives
        /// image 3 and imageMso "".
        /// </summary>
        int IADXRibbonComponent.Image
		{
			get { return image; }
			set
            {
                if (value >= -1)
                {
                    this.image = value; this.imageMso = string.Empty;
                    this.Invalidate();
                }
            }
		}

		Color IADXRibbonComponent.ImageTransparentColor
		{
			get { return imageTransparentColor; }
			set
            {
                imageTransparentColor = value; 
                this.Invalidate();
            }
		}

		/// <summary>
		/// Clearing the image list also resets the index to -1 through the Image setter, which
		/// clears ImageMso and invalidates. Invalidate is then called once more.
		/// </summary>
		ImageList IADXRibbonComponent.ImageList
		{
			get { return imageList; }
			set 
			{
                this.imageList = value;
				if (this.imageList == null)
					this.AsRibbon.Image = -1;
                this.Invalidate();
			}
		}

		/// <summary>
		/// The value bypasses CheckValue. Any value other than the empty string, null included,
		/// resets the image index to -1, while "" keeps the current index.
		/// </summary>
		string IADXRibbonComponent.ImageMso
		{
			get { return imageMso; }
			set 
			{
                this.imageMso = value;
                if (this.imageMso != string.Empty)
                    this.image = -1;
                this.Invalidate();
			}
		}

		string IADXRibbonComponent.Description
		{
			get {return description; }
			set
            {
                this.description = CheckValue(value);
                this.Invalidate();
            }
		}

		OBDELIXRibbonXControlSize IADXRibbonComponent.Size
		{
			get { return size; }
			set
            {
                size = value; 
                this.Invalidate();
            }
		}

		bool IADXRibbonComponent.Pressed
		{
			get { return pressed_; }
			set
            {
                this.pressed_ = value;
                this.Invalidate();
            }
		}

		string IADXRibbonComponent.Text
		{
			get { return this.textValue; }
			set
            {
                this.textValue = CheckValue(value);
                this.Invalidate();
            }
		}

        /// <summary>
        /// Reads go through the virtual GetTitle, so a subclass can change what Title returns,
        /// while writes always go to the title field.
        /// </summary>
        string IADXRibbonComponent.Title
        {
            get { return this.GetTitle(); }
            set
            {
                this.title = CheckValue(value);
                this.Invalidate();
            }
        }

        protected virtual string GetTitle()
        {
            return this.title;
        }

		OBDELIXAddinModule IADXRibbonComponent.OBDELIXModule
		{
			get { return this.obdelixModule; }
			set { this.obdelixModule = value; }
		}

		/// <summary>
		/// Only a changed index does anything: selectedId is then cleared and the control
		/// invalidated. Setting the same index again is a no-op.
		/// </summary>
		int IADXRibbonComponent.SelectedItemIndex
		{
			get { return selectedIndex; }
			set
			{
				if (value != selectedIndex)
				{
					selectedIndex = value;
					selectedId = string.Empty;
                    this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The raw value is compared before normalization. With selectedId empty, assigning null
		/// still counts as a change, sets selectedId to "" and selectedIndex to -1, and
		/// invalidates.
		/// </summary>
		string IADXRibbonComponent.SelectedItemId
		{
			get { return selectedId; }
			set
			{
				if (value != selectedId)
				{
					selectedId = CheckValue(value);
					selectedIndex = -1;
                    this.Invalidate();
				}
			}
		}

        int IADXRibbonComponent.ItemHeight
        {
            get { return this.itemHeight; }
            set { this.itemHeight = value; this.Invalidate(); }
        }

        int IADXRibbonComponent.ItemWidth
        {
            get { return this.itemWidth; }
            set { this.itemWidth = value; this.Invalidate(); }
        }

        string IADXRibbonComponent.Context
        {
            get { return this.context; }
            set { this.context = CheckValue(value); }
        }

        string IADXRibbonComponent.WrappedXmlType
        {
            get { return this.GetWrappedXmlType(); }
        }

        /// <summary>
        /// Base defaults: no wrapping element, null wrapped attributes, always valid and no child
        /// limit. Subclasses override only the ones they need.
        /// </summary>
        protected virtual string GetWrappedXmlType()
        {
            return string.Empty;
        }

        SortedList IADXRibbonComponent.WrappedAttributes
        {
            get { return this.GetWrappedAttributes(); }
        }

        protected virtual SortedList GetWrappedAttributes()
        {
            return null;
        }

        bool IADXRibbonComponent.IsValid
        {
            get { return this.Validate(); }
        }

        protected virtual bool Validate()
        {
            return true;
        }
        
        int IADXRibbonComponent.ControlsRestricted
        {
            get { return this.GetControlsRestricted(); }
        }

        protected virtual int GetControlsRestricted()
        {
            return 0;
        }

		/// <summary>
		/// Stores the owning collection that Dispose and Invalidate rely on. Passing null detaches
		/// the control from both.
		/// </summary>
		void IADXRibbonComponent.SetCollection(OBDELIXRibbonControlCollection collection)
		{
			this.collection = collection;
		}
        #endregion

        /// <summary>
        /// Needs both the module and its RibbonUI. A control with a non-empty IdMso refreshes the
        /// whole ribbon. Otherwise a control with id "btn1" refreshes only "btn1", and also its
        /// owner when that owner is a dropdown. With neither id set, nothing is refreshed.
        /// </summary>
        public void Invalidate()
		{
			if (this.obdelixModule != null && this.obdelixModule.RibbonUI != null)
				if (this.idMso != string.Empty)
					this.obdelixModule.RibbonUI.Invalidate();
				else if (this.id != string.Empty)
				{
					this.obdelixModule.RibbonUI.InvalidateControl(this.id);
					if (this.collection != null && this.collection.Owner is OBDELIXRibbonDropDown)
						this.collection.Owner.Invalidate();
				}
		}

		/// <summary>
		/// Turns null into empty and returns every other string unchanged, without trimming.
		/// </summary>
		private string CheckValue(string value_)
		{
			if (value_ != string.Empty && value_ != null)
				return value_;
			else
				return string.Empty;
		}

        #region interface casting
        /// <summary>
        /// Each As* property returns null when the control is not of that exact type or a type
        /// derived from it.
        /// </summary>
        [Browsable(false)]
		public OBDELIXRibbonTab AsRibbonTab
		{
			get { return this as OBDELIXRibbonTab; }
		}

		[Browsable(false)]
		public OBDELIXRibbonGroup AsRibbonGroup
		{
			get { return this as OBDELIXRibbonGroup; }
		}

		[Browsable(false)]
		public OBDELIXRibbonButton AsRibbonButton
		{
			get { return this as OBDELIXRibbonButton; }
		}

		[Browsable(false)]
		public OBDELIXRibbonCheckBox AsRibbonCheckBox
		{
			get { return this as OBDELIXRibbonCheckBox; }
		}

		[Browsable(false)]
		public OBDELIXRibbonLabel AsRibbonLabel
		{
			get { return this as OBDELIXRibbonLabel; }
		}

		[Browsable(false)]
		public OBDELIXRibbonSeparator AsRibbonSeparator
		{
			get { return this as OBDELIXRibbonSeparator; }
		}

		[Browsable(false)]
		public OBDELIXRibbonEditBox AsRibbonEditBox
		{
			get { return this as OBDELIXRibbonEditBox; }
		}

		[Browsable(false)]
		public OBDELIXRibbonItem AsRibbonItem
		{
			get { return this as OBDELIXRibbonItem; }
		}

		[Browsable(false)]
		public OBDELIXRibbonComboBox AsRibbonComboBox
		{
			get { return this as OBDELIXRibbonComboBox; }
		}

		[Browsable(false)]
		public OBDELIXRibbonDropDown AsRibbonDropDown
		{
			get { return this as OBDELIXRibbonDropDown; }
		}

		[Browsable(false)]
		public OBDELIXRibbonGallery AsRibbonGallery
		{
			get { return this as OBDELIXRibbonGallery; }
		}

		[Browsable(false)]
		public OBDELIXRibbonDialogBoxLauncher AsRibbonDialogBoxLauncher
		{
			get { return this as OBDELIXRibbonDialogBoxLauncher; }
		}

		[Browsable(false)]
		public OBDELIXRibbonMenu AsRibbonMenu
		{
			get { return this as OBDELIXRibbonMenu; }
		}

		[Browsable(false)]
		public OBDELIXRibbonMenuSeparator AsRibbonMenuSeparator
		{
			get { return this as OBDELIXRibbonMenuSeparator; }
		}

		[Browsable(false)]
		public OBDELIXRibbonSplitButton AsRibbonSplitButton
		{
			get { return this as OBDELIXRibbonSplitButton; }
		}

		[Browsable(false)]
		public OBDELIXRibbonButtonGroup AsRibbonButtonGroup
		{
			get { return this as OBDELIXRibbonButtonGroup; }
		}

		[Browsable(false)]
		public OBDELIXRibbonBox AsRibbonBox
		{
			get { return this as OBDELIXRibbonBox; }
		}

		[Browsable(false)]
		public OBDELIXRibbonCommand AsRibbonCommand
		{
			get { return this as OBDELIXRibbonCommand; }
		}

		#endregion

        /// <summary>
        /// Null means no child types are allowed, so IsControlAllowed returns false.
        /// </summary>
        protected virtual Type[] GetAllowedTypes()
        {
            return null;
        }

        internal bool IsDesignMode
        {
            get { return this.DesignMode; }
        }

        /// <summary>
        /// The check requires at least one child collection and a non-null allowed list. It matches
        /// the exact runtime type through Array.IndexOf, so a tab accepts a group but rejects a
        /// button, and also rejects any class derived from the group type.
        /// </summary>
        bool IADXRibbonComponent.IsControlAllowed(IADXRibbonComponent control)
        {
            if ((this.AsRibbon.Controls != null) || (this.AsRibbon.Items != null))
            {
                Type[] allowedTypes = this.GetAllowedTypes();
                if (allowedTypes != null)
                    return Array.IndexOf(allowedTypes, control.GetType()) > -1;
            }

            return false;
        }
	}
	#endregion

    #region OBDELIXRibbonTab class
    /// <summary>
    /// A root-level tab that holds up to 1000 child groups. It writes its XML attributes either as
    /// literal values for a shared tab or as callback names otherwise.
    /// </summary>
    [ToolboxItem(false),
    ComVisible(false),
	DesignTimeVisible(true),
	ToolboxBitmap(typeof(OBDELIXRibbonTab), "RibbonTab.bmp")]
	public sealed class OBDELIXRibbonTab : OBDELIXRibbonCustomControl
	{
		private bool disposed = false;
		/// <summary>
		/// The limit is passed to the controls collection when it is created and is reported
		/// through ControlsRestricted.
		/// </summary>
		private int collectionRestricted = 1000;
		private  System.ComponentModel.Container components = null;
		private OBDELIXRibbonControlCollection controls = null;
		/// <summary>
		/// Groups are the only child type a tab accepts.
		/// </summary>
		private Type[] allowedTypes = new Type[] { typeof(OBDELIXRibbonGroup) };

		/// <summary>
		/// Chooses the branch GetAttributes takes: a literal shared tab or a callback-driven
		/// default tab.
		/// </summary>
		private bool shared = false;

		public OBDELIXRibbonTab(System.ComponentModel.IContainer container)
		{
			container.Add(this);
            InitializeComponent();
        } 

        public OBDELIXRibbonTab() 
        { 
            InitializeComponent();
        } 

		/// <summary>
		/// Creates the child collection with this tab as its owner and with the 1000-item limit.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.controls = new OBDELIXRibbonControlCollection(this, this.collectionRestricted);
        }
		
		/// <summary>
		/// Disposes the child collection once, before the base call removes the tab from its own
		/// collection.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
                disposed = true;
				this.controls.Dispose();
			}
			base.Dispose( disposing );
		}

		[Description("Specifies if the control belongs to the 'shared' namespace.")]
        [Browsable(true),
        DefaultValue(false)]
		public bool Shared
		{
			get { return this.shared; }
			set { this.shared = value; }
		}

        /// <summary>
        /// The DefaultValue matches the base field's initial flags, so the designer does not
        /// serialize an unchanged value.
        /// </summary>
        [DefaultValue((OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook |
                       OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation))]
        [Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Ribbon types for which the Ribbon control will be shown.")]
        [Browsable(true),TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		public OBDELIXRibbons Ribbons
		{
			get	{ return this.AsRibbon.Ribbons;	}
			set	{ this.AsRibbon.Ribbons = value;	}
		}

		[DefaultValue("")]
		[Description("A string value representing the control's Id.")]
        [Browsable(true)]
        public string Id
		{
			get { return this.AsRibbon.Id; }
			set { this.AsRibbon.Id = value; }
		}

        [DefaultValue("")]
		[Description("A string value representing the Id of a built-in Ribbon control.")]
        [Browsable(true)]
        public string IdMso
		{
			get { return this.AsRibbon.IdMso; }
			set { this.AsRibbon.IdMso = value; }
		}

		[Description("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
        [DefaultValue("")]
        [Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterIdMso
		{
			get { return this.AsRibbon.InsertAfterIdMso; }
			set { this.AsRibbon.InsertAfterIdMso = value; }
		}

		[Description("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
        [DefaultValue("")]
        [Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterId
		{
			get { return this.AsRibbon.InsertAfterId; }
			set { this.AsRibbon.InsertAfterId = value; }
		}

        [Description("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
        [DefaultValue("")]
        [Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertBeforeIdMso
        {
            get { return this.AsRibbon.InsertBeforeIdMso; }
            set { this.AsRibbon.InsertBeforeIdMso = value; }
        }

        [Description("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
        [DefaultValue("")]
        [Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertBeforeId
        {
            get { return this.AsRibbon.InsertBeforeId; }
            set { this.AsRibbon.InsertBeforeId = value; }
        }
 
		[Description("The caption string of the control.")]
		[DefaultValue("")]
        [Browsable(true)]
		[Localizable(true)]
		public string Caption
		{
			get { return this.AsRibbon.Caption; }
			set { this.AsRibbon.Caption = value; }
		}

		[Description("The contextual tab set the tab will be shown for.")]
        [DefaultValue("")]
        [Browsable(true)] 
        [TypeConverter("ObroVik.Design.OBDELIXRibbonContextConverter, ObroVik.Design")]
        [Editor("ObroVik.Design.OBDELIXRibbonContextEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string Context
		{
			get { return this.AsRibbon.Context; }
			set { this.AsRibbon.Context = value; }
		}
		
		/// <summary>
		/// The collection has no setter. The designer serializes its contents rather than replacing
		/// the instance.
		/// </summary>
		[Description("Controls of the ribbon tab.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Browsable(true)] 
		[Editor("ObroVik.Design.OBDELIXRibbonCollectionEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonControlCollectionConverter, ObroVik.Design")]
		public OBDELIXRibbonControlCollection Controls
		{
			get { return this.controls;	}
		}

		[DefaultValue(true)]
		[Description("True if the control is visible.")]
		[Browsable(true)]
		public bool Visible
		{
			get { return this.AsRibbon.Visible;	}
			set { this.AsRibbon.Visible = value;	}
		}

		[DefaultValue("")]
        [Browsable(true)]
		[Localizable(true)]
		[Description("Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.")]
		public string KeyTip
		{
			get { return this.AsRibbon.KeyTip; }
			set { this.AsRibbon.KeyTip = value; }
		}

		protected override OBDELIXRibbonControlCollection GetControls()
		{
			return this.controls;
		}

		protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
		}

		protected override string GetXmlType()
		{
			return "tab";
		}

		/// <summary>
		/// In shared mode the tab writes literal visible, id, position, keytip and label values.
		/// Otherwise it writes getVisible, getKeytip and getLabel callback names instead of literal
		/// values. A tab with an IdMso gets only getVisible and idMso.
		/// </summary>
		protected override SortedList GetAttributes()
		{
			SortedList attributes = new SortedList();
			IADXRibbonComponent r = this.AsRibbon;
			if (this.Shared)
			{
				// Booleans are written as the lowercase strings "true" and "false".
				attributes["visible"] = this.Visible ? "true" : "false";
				
                // These lines assume OBDELIXModule is set. With a non-empty namespace the id is
                // written as a qualified idQ, otherwise as a plain id.
                if (r.OBDELIXModule.Namespace != string.Empty)
					attributes["idQ"] = "shared:" + r.Id;
				else
					attributes["id"] = r.Id;

                // The setters keep the four positions mutually exclusive, so at most one of these
                // two pairs writes an attribute. The IdMso form is checked first.
                if (this.InsertAfterIdMso != string.Empty)
                    attributes["insertAfterMso"] = this.InsertAfterIdMso;
                else if (this.InsertAfterId != string.Empty)
                    attributes["insertAfterQ"] = this.InsertAfterId;

                if (this.InsertBeforeIdMso != string.Empty)
                    attributes["insertBeforeMso"] = this.InsertBeforeIdMso;
                else if (this.InsertBeforeId != string.Empty)
                    attributes["insertBeforeQ"] = this.InsertBeforeId;


				// An empty key tip or caption is left out, so the element carries no keytip or
				// label attribute.
				if (this.KeyTip != string.Empty)
					attributes["keytip"] = this.KeyTip;


				if (this.Caption != string.Empty)
					attributes["label"] = this.Caption;	
			}
			else
			{
				// Every non-shared tab takes its visibility from this callback, built-in or not.
				attributes["getVisible"] = "getVisible_Callback";
				// A built-in tab is referenced only by idMso and gets no id, position, keytip or
				// label.
				if (this.IdMso != string.Empty)
                    attributes["idMso"] = r.IdMso;
				else
				{
                    // Same form as the shared branch but with the "default:" prefix. For example,
                    // id "MyTab" becomes idQ "default:MyTab".
                    if (r.OBDELIXModule.Namespace != string.Empty)
						attributes["idQ"] = "default:" + r.Id;
					else
						attributes["id"] = r.Id;

                    if (this.InsertAfterIdMso != string.Empty)
                        attributes["insertAfterMso"] = this.InsertAfterIdMso;
                    else if (this.InsertAfterId != string.Empty)
                        attributes["insertAfterQ"] = this.InsertAfterId;

                    if (this.InsertBeforeIdMso != string.Empty)
                        attributes["insertBeforeMso"] = this.InsertBeforeIdMso;
                    else if (this.InsertBeforeId != string.Empty)
                        attributes["insertBeforeQ"] = this.InsertBeforeId;

					attributes["getKeytip"] = "getKeytip_Callback";
					attributes["getLabel"] = "getLabel_Callback";
				}
			}
			return attributes;
		}

		/// <summary>
		/// A tab is its own root.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
			return this;
		}

		protected override int GetControlsRestricted()
		{
			return this.collectionRestricted;
		}

        protected override Type[] GetAllowedTypes()
        {
            return this.allowedTypes;
        }
	}
	#endregion

    #region OBDELIXRibbonCommand
    /// <summary>
    /// Takes over a built-in Office control named by IdMso. It emits a "command" element whose
    /// onAction callback depends on ActionTarget, and it raises OnAction so handlers can cancel the
    /// built-in behaviour.
    /// </summary>
    [ToolboxItem(false),
    ComVisible(false),
	DesignTimeVisible(true),
	ToolboxBitmap(typeof(OBDELIXRibbonCommand), "RibbonCommand.bmp")]
	public class OBDELIXRibbonCommand : OBDELIXRibbonCustomControl
	{
		private bool disposed = false;
		private  System.ComponentModel.Container components = null;
		/// <summary>
		/// Chooses which onAction callback name GetAttributes writes.
		/// </summary>
		private OBDELIXRibbonCommandTarget actionTarget = OBDELIXRibbonCommandTarget.Button;
        /// <summary>
        /// Backing delegate for OnAction. It is combined and removed under the synchronized
        /// accessors.
        /// </summary>
        private OBDELIXRibbonCommand_EventHandler pd;
		/// <summary>
		/// Reentrancy flag. While a handler runs, a nested DoAction on the same command is ignored.
		/// </summary>
		private bool inUse = false;

		public OBDELIXRibbonCommand(System.ComponentModel.IContainer container)
		{
			container.Add(this);
            InitializeComponent();
        } 

        public OBDELIXRibbonCommand() 
        { 
            InitializeComponent();
        } 

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
        }
		
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
                disposed = true;
			}
            base.Dispose( disposing );
		}

		[DefaultValue((OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook |
					OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation))]
		[Description("Ribbon types for which the Ribbon Command works.")]
		[Browsable(true),TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
        [Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public OBDELIXRibbons Ribbons
		{
			get	{ return this.AsRibbon.Ribbons;	}
			set	{ this.AsRibbon.Ribbons = value;	}
		}


		[Browsable(true)]
		[Description("A string value representing the Id of the overridden control.")]
		[DefaultValue("")]
		public string Id
		{
			get { return this.AsRibbon.Id; }
			set { this.AsRibbon.Id = value; }
		}


		[DefaultValue("")]
		[Description("A string value representing the Id of the overridden built-in Ribbon control.")]
        [Browsable(true)]
        public string IdMso
		{
			get { return this.AsRibbon.IdMso; }
			set { this.AsRibbon.IdMso = value; }
		}

		[DefaultValue(true)]
		[Description("True if the overridden control is enabled.")]
		[Browsable(true)]
		public bool Enabled
		{
			get { return this.AsRibbon.Enabled;	}
			set { this.AsRibbon.Enabled = value; }
		}

		[Description("The type of the Ribbon control that is overridden.")]
		[DefaultValue(OBDELIXRibbonCommandTarget.Button)]
		[Browsable(true)]
		public OBDELIXRibbonCommandTarget ActionTarget
		{
			get { return this.actionTarget; }
			set { this.actionTarget = value; }
		}

        /// <summary>
        /// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
        /// calls do not lose handlers.
        /// </summary>
        [Description("Occurs when the user clicks on the overridden control or presses the key combination associated with the control.")]
        public event OBDELIXRibbonCommand_EventHandler OnAction
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add{pd += value;}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove{pd -= value;}
        }

		protected override string GetXmlType()
		{
			return "command";
		}

		/// <summary>
		/// Runs only when there are subscribers and no call is already in progress. The handlers
		/// receive the command, the acted-on control and its pressed state. A handler that sets
		/// Cancel to true gets e.CancelDefault set to true. The finally block clears inUse even
		/// after an exception.
		/// </summary>
		protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
        {
			if (this.pd != null && !this.inUse)
			{
				this.inUse = true;
				try
				{
					OBDELIXCancelEventArgs a = new OBDELIXCancelEventArgs();
					this.pd(this, e.Control, e.Pressed, a);
					e.CancelDefault = a.Cancel;
				}
				catch (Exception exception_)
				{
					// The exception is passed to the module's error handling instead of
					// propagating into the ribbon callback. This assumes OBDELIXModule has been set,
					// since it is dereferenced here without a check.
					this.AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(exception_));
				}
				finally
				{
					this.inUse = false;
				}
			}
		}


		/// <summary>
		/// idMso is written even when it is empty, and enablement always comes from the getEnabled
		/// callback. Button maps to the common callback, while CheckBox and ToggleButton share the
		/// state callback. Any other target value gets no onAction attribute.
		/// </summary>
		protected override SortedList GetAttributes()
		{
			SortedList al = new SortedList();
			
			al["idMso"] = this.AsRibbon.IdMso;
            al["getEnabled"] = "getEnabled_Callback";

			switch (this.actionTarget)
			{
				case OBDELIXRibbonCommandTarget.Button:
					al["onAction"] = "onActionCommonRepurposed_Callback";
                    break;
				case OBDELIXRibbonCommandTarget.CheckBox:
					al["onAction"] = "onActionStateRepurposed_Callback";
					break;
				case OBDELIXRibbonCommandTarget.ToggleButton:
					al["onAction"] = "onActionStateRepurposed_Callback";
					break;
			}

			return al;
		}

		/// <summary>
		/// A command has no root and no child controls or items, so IsControlAllowed rejects every
		/// child.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
			return null;
		}

		protected override OBDELIXRibbonControlCollection GetControls()
		{
			return null;
		}

		protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
		}
	}

	#endregion
}
