using System;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ObroVik.MSO;
using System.Collections;

namespace ObroVik.MSO
{
	
#region OBDELIXRibbonSplitButton
/// <summary>
/// Ribbon Split Button component
/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class OBDELIXRibbonSplitButton : OBDELIXRibbonCustomControl
	{
      
        /// <summary>
        /// Occurs when the user clicks the control.
        /// </summary>
        [Description("Occurs when the user clicks the control.")]
		public event ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler OnClick;
		
		private bool disposed = false;
        /// <summary>
        /// This same value is passed to the child collection and returned by GetControlsRestricted,
        /// so the two always agree.
        /// </summary>
        private int collectionRestricted = 1;
		/// <summary>
		/// Contains a component which is not represented visually but which is required for proper application operation
		/// </summary>
		private System.ComponentModel.Container components = null;
		private OBDELIXRibbonControlCollection controls = null;
		private bool toggleButton = false;
		private bool inUse = false;

		/// <summary>
		/// Menus are the only child type allowed inside a split button.
		/// </summary>
		private Type[] allowedTypes = new Type[]{ 
			typeof(OBDELIXRibbonMenu)
		};
        /// <summary>
        /// Initializes a new instance of the OBDELIXRibbonSplitButton class
        /// </summary>
        /// <param name="container">IContainer</param>
        public OBDELIXRibbonSplitButton(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
        /// <summary>
        /// Initializes a new instance of the OBDELIXRibbonSplitButton class
        /// </summary>
		public OBDELIXRibbonSplitButton()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Releases the unmanaged and - optionally - the managed resources used by OBDELIXRibbonSplitButton
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) 
		{
			if (disposing && !disposed)
			{
				disposed = true;
				// The child collection is disposed together with the split button.
				controls.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.controls = new OBDELIXRibbonControlCollection(this, collectionRestricted);
		}

        /// <summary>
        /// Ribbon types for which the control will be shown.
        /// </summary>
        [System.ComponentModel.EditorAttribute("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
        [DefaultValue(OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation)]
        [Description("Ribbon types for which the Ribbon control will be shown.")]
        [Browsable(true)]
        public OBDELIXRibbons Ribbons
        {
            get { return AsRibbon.Ribbons; }
            set { AsRibbon.Ribbons = value; }
        }
        /// <summary>
        /// Returns or sets a string value representing the control's Id.
        /// </summary>
        [DefaultValue("")]
        [Description("A string value representing the control's Id.")]
        [Browsable(true)]
        public string Id
        {
            get { return AsRibbon.Id; }
            set { AsRibbon.Id = value; }
        }
        /// <summary>
        /// Returns or sets a string value representing the Id of a built-in Ribbon control.
        /// </summary>
        [DefaultValue("")]
        [Description("A string value representing the Id of a built-in Ribbon control.")]
        [Browsable(true)]
        public string IdMso
        {
            get { return AsRibbon.IdMso; }
            set { AsRibbon.IdMso = value; }
        }
        /// <summary>
        /// Specifies the index of an image in an Imagelist that supplies images for the control.
        /// </summary>
        [DefaultValue(-1)]
        [Description("Specifies the index of an image in an Imagelist that supplies images for the control.")]
        [Browsable(true)]
        [EditorAttribute("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing"), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Image
        {
            get { return AsRibbon.Image; }
            set { AsRibbon.Image = value; }
        }
        /// <summary>
        /// Returns or sets the button image color to be transparent when the bitmap is drawn.
        /// </summary>
        [Description("Returns or sets the button image color to be transparent when the bitmap is drawn.")]
        [Browsable(true)]
        public Color ImageTransparentColor
        {
            get { return AsRibbon.ImageTransparentColor; }
            set { AsRibbon.ImageTransparentColor = value; }
        }
        /// <summary>
        /// The ImageList component providing images for the control.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ImageList component providing images for the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public System.Windows.Forms.ImageList ImageList
        {
            get { return AsRibbon.ImageList; }
            set { AsRibbon.ImageList = value; }
        }
        /// <summary>
        /// The Id of a built-in image.
        /// </summary>
        [DefaultValue("")]
        [Description("The Id of a built-in image.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string ImageMso
        {
            get { return AsRibbon.ImageMso; }
            set { AsRibbon.ImageMso = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertAfterMso attribute.
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertAfterIdMso
        {
            get { return AsRibbon.InsertAfterIdMso; }
            set { AsRibbon.InsertAfterIdMso = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertAfterQ attribute.
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertAfterId
        {
            get { return AsRibbon.InsertAfterId; }
            set { AsRibbon.InsertAfterId = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertBeforeMso attribute
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertBeforeIdMso
        {
            get { return AsRibbon.InsertBeforeIdMso; }
            set { AsRibbon.InsertBeforeIdMso = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertBeforeQ attribute
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertBeforeId
        {
            get { return AsRibbon.InsertBeforeId; }
            set { AsRibbon.InsertBeforeId = value; }
        }
        /// <summary>
        /// The caption string of the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The caption string of the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string Caption
        {
            get { return AsRibbon.Caption; }
            set { AsRibbon.Caption = value; }
        }
        /// <summary>
        /// True if the caption is visible.
        /// </summary>
        [DefaultValue(true)]
        [Description("True if the caption is visible.")]
        [Browsable(true)]
        public bool ShowCaption
        {
            get { return AsRibbon.ShowCaption; }
            set { AsRibbon.ShowCaption = value; }
        }
        /// <summary>
        /// The description of the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The description of the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string Description
        {
            get { return AsRibbon.Description; }
            set { AsRibbon.Description = value; }
        }
        /// <summary>
        /// Controls of the ribbon split button.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [Description("Controls of the ribbon split button.")]
        public OBDELIXRibbonControlCollection Controls
        {
            get { return controls; }
            // The setter replaces the whole collection. The designer serializes its contents, not
            // the reference itself.
            set { controls = value; }
        }
        /// <summary>
        /// Returns or sets the size of the control.
        /// </summary>
        [DefaultValue(OBDELIXRibbonXControlSize.Regular)]
        [Description("Returns or sets the size of the control.")]
        [Browsable(true)]
        public OBDELIXRibbonXControlSize Size
        {
            get { return AsRibbon.Size; }
            set { AsRibbon.Size = value; }
        }
        /// <summary>
        /// Specifies if the control is a ToggleButton control.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies if the control is a ToggleButton control.")]
        [Browsable(true)]
        public bool ToggleButton
        {
            // ToggleButton is stored on this object, unlike the other properties, which live on
            // AsRibbon.
            get {return toggleButton;}
            set { toggleButton = value;}
        }
        /// <summary>
        /// True if the control is pressed.
        /// </summary>
        [DefaultValue(false)]
        [Description("True if the control is pressed.")]
        [Browsable(true)]
        public bool Pressed
        {
            get { return AsRibbon.Pressed; }
            // Setting Pressed always updates the stored state. The ribbon is only refreshed for
            // toggle buttons, and only when a module with a live RibbonUI exists.
            set
            {
                AsRibbon.Pressed = value;
                if (ToggleButton)
                {
                    if(this.AsRibbon.OBDELIXModule != null && this.AsRibbon.OBDELIXModule.RibbonUI != null)
                    {
                        string id;
                        // The id passed to InvalidateControl must match the id written by
                        // GetWrappedAttributes, or the ribbon will refresh nothing. For example,
                        // Id "sb1" with a namespace gives "default:sb1_wrapped", and without one
                        // gives "sb1_wrapped".
                        if (AsRibbon.OBDELIXModule.Namespace != string.Empty)
                        {
                            id = "default:" + AsRibbon.Id + "_wrapped";
                        }
                        else
                        {
                            id = AsRibbon.Id + "_wrapped";
                        }
                        // Invalidating the wrapped button makes the ribbon query getPressed again,
                        // so the new state becomes visible.
                        this.AsRibbon.OBDELIXModule.RibbonUI.InvalidateControl(id);
                    }
                }
            }
        }
        /// <summary>
        /// True if the control is enabled.
        /// </summary>
        [DefaultValue(true)]
        [Description("True if the control is enabled.")]
        [Browsable(true)]
        public bool Enabled
        {
            get { return AsRibbon.Enabled; }
            set { AsRibbon.Enabled = value; }
        }
        /// <summary>
        /// True if the control is visible.
        /// </summary>
        [DefaultValue(true)]
        [Description("True if the control is visible.")]
        [Browsable(true)]
        public bool Visible
        {
            get { return AsRibbon.Visible; }
            set { AsRibbon.Visible = value; }
        }
        /// <summary>
        /// The text string shown when the user moves the mouse pointer over the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The text string shown when the user moves the mouse pointer over the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string SuperTip
        {
            get { return AsRibbon.SuperTip; }
            set { AsRibbon.SuperTip = value; }
        }
        /// <summary>
        /// The text string shown when the user moves the mouse pointer over the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The text string shown when the user moves the mouse pointer over the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string ScreenTip
        {
            get { return AsRibbon.ScreenTip; }
            set { AsRibbon.ScreenTip = value; }
        }
        /// <summary>
        /// Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.
        /// </summary>
        [DefaultValue("")]
        [Description("Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string KeyTip
        {
            get { return AsRibbon.KeyTip; }
            set { AsRibbon.KeyTip = value; }        
        }
		/// <summary>
		/// This method is called internally in order to execute OBDELIXRibbonSplitButton's main operation - to fire the OnClick event.
		/// </summary>
		/// <param name="e">An OBDELIXRibbonOnActionEventArgs instance</param>
        protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
		{
 			// The pressed state is recorded before the event is raised. It is recorded even when
 			// no handler is attached or the call is re-entrant.
 			pressed_ = e.Pressed;
			// inUse blocks re-entry: a click arriving while a handler is still running is dropped,
			// not queued.
			if (OnClick != null && !inUse)
			{
				inUse = true;
				try
				{
					OnClick(this, e.Control, e.Pressed);
				}
				catch(Exception ex) 
				{
                    // Handler exceptions never propagate to the ribbon caller. They are wrapped
                    // and reported through the module's DoError.
                    AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally
				{
					// Resetting the flag in finally lets later clicks fire again even after a
					// handler has thrown.
					inUse = false;
				}
			}

 		}
        /// <summary>
        /// Returns the XML element type of the control.
        /// </summary>
        /// <returns></returns>
		protected override string GetXmlType()
		{
			return "splitButton";
		}
        /// <summary>
        /// Returns a SortedList consisting of the attributes and their values
        /// </summary>
        /// <returns></returns>
        protected override SortedList GetAttributes()
        {
            SortedList r = new SortedList();
            IADXRibbonComponent control = this.AsRibbon;
            // A built-in split button is identified by idMso. If the parent is itself a built-in
            // control, only idMso is emitted: no placement, size or visibility attributes are
            // added.
            if (this.IdMso != string.Empty)
            {
                r["idMso"] = control.IdMso;
                if (this.AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty)
                {
                    return r;
                }
                // Built-in split buttons get fixed showLabel and enabled values, fixed at the time
                // the XML is generated. Custom ones get callbacks instead, so those values can
                // change at runtime.
                r["showLabel"] = (control.ShowCaption)?"true":"false";
                r["enabled"] = (control.Enabled) ? "true" : "false";
                if (control.KeyTip != string.Empty)
                {
                    r["keytip"] = control.KeyTip;
                }
            }
            else
            {
                if (control.OBDELIXModule.Namespace != string.Empty)
                {
                    r["idQ"] = "default:" + control.Id;
                }
                else
                {
                    r["id"] = control.Id;
                }
                // Callback names are written only for custom split buttons. Each name must match a
                // callback the module exposes.
                r["getShowLabel"] = "getShowLabel_Callback";
                r["getEnabled"] = "getEnabled_Callback";
                r["getKeytip"] = "getKeytip_Callback";
            }
            // Same placement rule as elsewhere: only the first non-empty insert attribute is used.
            if (control.InsertAfterIdMso != string.Empty)
            {
                r["insertAfterMso"] = control.InsertAfterIdMso;
            }
            else if (control.InsertAfterId != string.Empty)
            {
                r["insertAfterQ"] = control.InsertAfterId;
            }
            else if (control.InsertBeforeIdMso != string.Empty)
            {
                r["insertBeforeMso"] = control.InsertBeforeIdMso;
            }
            else if (control.InsertBeforeId != string.Empty)
            {
                r["insertBeforeQ"] = control.InsertBeforeId;
            }

            // getSize is left out when the parent is a menu or a button group, or when the root is
            // the Office menu. Size is only written in the other positions.
            if (!(this.AsRibbon.Collection.Owner is OBDELIXRibbonMenu) && !(this.AsRibbon.Collection.Owner is OBDELIXRibbonButtonGroup) && !(this.GetRoot() is OBDELIXRibbonOfficeMenu))
            {
                r["getSize"] = "getSize_Callback";
            }
            // Visibility is always supplied by a callback here, for built-in and custom split
            // buttons alike.
            r["getVisible"] = "getVisible_Callback";
            return r;
        }
        /// <summary>
        /// Returns a SortedList consisting of the attributes and their values of the wrapped button.
        /// </summary>
        /// <returns></returns>
        protected override SortedList GetWrappedAttributes()
        {
            SortedList r = new SortedList();
            IADXRibbonComponent control = this.AsRibbon;
            // Wrapped-button attributes exist only for custom split buttons. A built-in one gets
            // an empty list.
            if (this.IdMso == string.Empty)
            {
                if (control.OBDELIXModule.Namespace != string.Empty)
                {
                    // The "_wrapped" suffix keeps the inner button's id distinct from the split
                    // button's own id. The Pressed setter relies on this same suffix.
                    r["idQ"] = "default:" + control.Id + "_wrapped";
                }
                else
                {
                    r["id"] = control.Id + "_wrapped";
                }

                if (control.ImageMso != string.Empty)
                {
                    r["imageMso"] = control.ImageMso;
                }
                // An image index of 0 or more selects an image from the ImageList through a
                // callback. The default of -1 means no list image. imageMso and getImage may both
                // be written.
                if (control.Image >= 0)
                {
                    r["getImage"] = "getImage_Callback";
                }
                // showImage is "true" whenever either image source is set, and "false" otherwise.
                if(control.ImageMso != string.Empty || control.Image >= 0)
                {
                    r["showImage"] = "true";
                }
                else
                {
                    r["showImage"] = "false";
                }
                r["getLabel"] = "getLabel_Callback";
                r["getSupertip"] = "getSuperTip_Callback";
                r["getScreentip"] = "getScreenTip_Callback";
                r["getDescription"] = "getDescription_Callback";
                // Toggle mode adds getPressed and uses the state-aware action callback. This must
                // agree with GetWrappedXmlType, which emits toggleButton in the same case.
                if (this.ToggleButton)
                {
                    r["getPressed"] = "getPressed_Callback";
                    r["onAction"] = "onActionState_Callback";
                }
                else
                {
                    r["onAction"] = "onActionCommon_Callback";
                }
            }
            return r;
        }
        /// <summary>
        /// Retrieves the OBDELIXRibbonCustomControl containing the item specified
        /// </summary>
        /// <returns></returns>
		protected override OBDELIXRibbonCustomControl GetRoot()
		{
            return this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}
        /// <summary>
        /// Returns the OBDELIXRibbonControlCollection instance if the Ribbon control is a container; otherwise, null(Nothing in Visual Basic)
        /// </summary>
        /// <returns></returns>
        protected override OBDELIXRibbonControlCollection GetControls()
		{
			return this.controls;
		}

        /// <summary>
        /// Returns the OBDELIXRibbonControlCollection instance associated with the component.
        /// </summary>
        /// <returns></returns>
        protected override OBDELIXRibbonControlCollection GetItems()
		{
			return null;
        }
        /// <summary>
        /// Returns the XML element type of the wrapped button.
        /// </summary>
        /// <returns></returns>
        protected override string GetWrappedXmlType()
        {
            // The wrapped element type follows ToggleButton, so switching the mode changes the
            // generated XML element.
            if (ToggleButton)
                return "toggleButton";
            else
                return "button";
        }
        /// <summary>
        /// Retrieves OBDELIXRibbonSplitButton title.
        /// </summary>
        /// <returns></returns>
        protected override string GetTitle()
		{
            // The title comes from the first child, normally the menu. With no children, the base
            // title is used.
            if (this.Controls != null && this.Controls.Count > 0)
                return this.Controls[0].AsRibbon.Title;
			else
				return base.GetTitle();
		}

        /// <summary>
        /// Validates the control.
        /// </summary>
        /// <returns>false if IdMso is empty and the control has no child controls; otherwise, true.</returns>
        protected override bool Validate()
		{
			// A custom split button, one with an empty IdMso, is invalid without at least one
			// child control.
			if(IdMso == string.Empty && this.Controls.Count == 0)
			{
				return false;
			}
			return true;
		}
        /// <summary>
        /// Retrieves flag of collection "restricted".
        /// </summary>
        /// <returns></returns>
        protected override int GetControlsRestricted()
        {
            return collectionRestricted;
        }
        /// <summary>
        /// Retrieves allowed types for an OBDELIXRibbonSplitButton component.
        /// </summary>
        /// <returns></returns>
        protected override Type[] GetAllowedTypes()
        {
            return allowedTypes;
        }
    }
#endregion
}
