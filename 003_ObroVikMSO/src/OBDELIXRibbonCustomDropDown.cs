using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace ObroVik.MSO
{
/// <summary>
/// <b>OBDELIXRibbonCustomDropDown</b> Object 
/// <para>This class represents a control that inserts a collection of items in a drop-down list.</para>
/// </summary>
/// <remarks>
/// <para>Always use the <see cref="OBDELIXRibbonTab"/> object to display the drop-down list for related items.</para>
/// <para>
/// <c>C#</c>
/// <code source="..\Examples\CS\RibbonControlsDemo\OBDELIXRibbonCustomDropDownDemo1.cs" region="DOC_OBDELIXRibbonCustomDropDown" lang="cs" title="" />
/// </para>
/// <para>
/// <c>VB.NET</c>
/// <code source="..\Examples\VB\RibbonControlsDemo\OBDELIXRibbonCustomDropDownDemo1.vb" region="DOC_OBDELIXRibbonCustomDropDown" lang="vbnet" title="" />
/// </para>
/// </remarks>
/// <seealso cref="OBDELIXRibbonCustomControl"/>
/// <seealso cref="OBDELIXRibbonDropDown"/>
/// <seealso cref="OBDELIXRibbonGallery"/>
/// <seealso cref="OBDELIXRibbonMenu"/>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[System.Runtime.InteropServices.ComVisible(false)]
public class OBDELIXRibbonCustomDropDown : OBDELIXRibbonCustomControl
{
      /// <summary>
      /// Backing delegate for OnAction; subscribers are reached only through the synchronized add
      /// and remove accessors below.
      /// </summary>
      private OBDELIXRibbonOnActionSelected_EventHandler onActionHandler;
      /// <summary>
      /// Occurs when the user selects an item in the control.
      /// </summary>
      [Description("Occurs when the user selects an item in the control.")]
      public event OBDELIXRibbonOnActionSelected_EventHandler OnAction
      {
	    // Synchronized locks on this instance, so concurrent subscribers cannot lose each other's
	    // handler while the delegate is being combined.
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    add
	    {
		  this.onActionHandler += value;
	    }
	    // Uses the same instance lock as add, so a removal cannot interleave with an addition and
	    // restore a handler that was just removed.
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    remove
	    {
		  this.onActionHandler -= value;
	    }
      }

	/// <summary>
	/// Stores the current setting of the Dispose method. Should be false by default.
	/// </summary>
      private bool disposed = false;
	/// <summary>
	/// Component Designer variable
	/// </summary>
      private System.ComponentModel.Container components = null;
	/// <summary>
	/// Items of the ribbon drop down.
	/// </summary>
      protected OBDELIXRibbonControlCollection items = null;
	/// <summary>
	/// Indicates whether items should display labels.
	/// </summary>
      private bool showItemCaption = true;
      /// <summary>
      /// Reentrancy guard for DoInternalAction: while a handler is running, a nested selection
      /// still records the selected id and index but does not raise OnAction again.
      /// </summary>
      private bool inUse = false;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="container">An IContainer that represents the container for the Component</param>
      public OBDELIXRibbonCustomDropDown(System.ComponentModel.IContainer container)
      {
	    ///
	    /// Required for Windows.Forms Class Composition Designer support
	    ///
	    container.Add(this);
	    // InitializeComponent creates the item collection; constructing without it would leave
	    // items null, and Dispose and GetItems would then fail.
	    InitializeComponent();
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public OBDELIXRibbonCustomDropDown()
      {
	    //
	    // Required for Windows.Forms Class Composition Designer support
	    //
	    InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
	    // Items are disposed only on an explicit dispose and only once, but base.Dispose is still
	    // called on every path.
	    if(disposing && !this.disposed)
	    {
		  this.disposed = true;
		  this.items.Dispose();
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
	    this.items = new OBDELIXRibbonControlCollection(this, 1000);
      }
      #endregion

      /// <summary>
      /// Ribbon types for which the Ribbon control wil be shown.
      /// </summary>
      [Description("Ribbon types for which the Ribbon control will be shown.")]
      [BrowsableAttribute(true)]
      [DefaultValue(OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation)]
      [TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
      [EditorAttribute("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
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
      /// A string value representing the control's Id.
      /// </summary>
      /// <remarks>Use this identifier to refer to your custom Ribbon control in callbacks or in the <i>Ribbon.XML</i> file.</remarks>
      [Description("A string value representing the control's Id.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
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
      /// A string value representing the Id of a built-in Ribbon control.
      /// </summary>
      /// <remarks>Use this property to specify the identifier of one of the existing Ribbon components. 
      /// In this case, the whole component will replaced with the new one.</remarks>
      [Description("A string value representing the Id of a built-in Ribbon control.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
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
      /// Items of the ribbon drop down.
      /// </summary>
      [Browsable(true)]
      [CLSCompliant(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Items of the ribbon drop down.")]
      [TypeConverter("ObroVik.Design.OBDELIXRibbonItemCollectionConverter, ObroVik.Design")]
      [EditorAttribute("ObroVik.Design.OBDELIXRibbonItemCollectionEditor, ObroVik.Design", typeof(UITypeEditor))]
      public OBDELIXRibbonControlCollection Items
      {
	    get
	    {
		  return this.items;
	    }
      }

      /// <summary>
      /// Specifies the index of an image in an Imagelist that supplies images for the control.
      /// </summary>
      /// <remarks>In order to specify an image to be used as an icon of a menu, set this property to the image index corresponding to the needed element of the associated ImageList</remarks>
      [Description("Specifies the index of an image in an Imagelist that supplies images for the control.")]
      [BrowsableAttribute(true)]
      [DefaultValue(-1)]
      [TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
      [RefreshProperties(RefreshProperties.All)]
      [EditorAttribute("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor))]
      public int Image
      {
	    get
	    {
		  return this.AsRibbon.Image;
	    }
	    set
	    {
		  this.AsRibbon.Image = value;
	    }
      }

      /// <summary>
      /// Returns or sets the button image color to be transparent when the bitmap is drawn.
      /// </summary>
      /// <remarks>
      /// This property is similar to the ColorTranslator.FromHtml method. The FromHtml method accepts the same hexadecimal and string representations, 
      /// but it adds the capability to pass in the HTML color name, such as RED.
      /// </remarks>
      [BrowsableAttribute(true)]
      [Description("Returns or sets the button image color to be transparent when the bitmap is drawn.")]
      public System.Drawing.Color ImageTransparentColor
      {
	    get
	    {
		  return this.AsRibbon.ImageTransparentColor;
	    }
	    set
	    {
		  this.AsRibbon.ImageTransparentColor = value;
	    }
      }

      /// <summary>
      /// The ImageList component providing images for the control.
      /// </summary>
      /// <remarks>Use the ImageList component with OBDELIX Ribbon controls. Using this property, you can set the ImageList component per one OBDELIX component. </remarks>
      [Description("The ImageList component providing images for the control.")]
      [BrowsableAttribute(true)]
      [DefaultValue(null)]
      [RefreshProperties(RefreshProperties.All)]
      public ImageList ImageList
      {
	    get
	    {
		  return this.AsRibbon.ImageList;
	    }
	    set
	    {
		  this.AsRibbon.ImageList = value;
	    }
      }

      /// <summary>
      /// The Id of a built-in image.
      /// </summary>
      [Description("The Id of a built-in image.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
      public string ImageMso
      {
	    get
	    {
		  return this.AsRibbon.ImageMso;
	    }
	    set
	    {
		  this.AsRibbon.ImageMso = value;
	    }
      }

      /// <summary>
      /// The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.
      /// </summary>
      [Description("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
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

      /// <summary>
      /// The control will be inserted after a custom Ribbon control identified by the Id specified in this property.
      /// </summary>
      [Description("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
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

      /// <summary>
      /// The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.
      /// </summary>
      [Description("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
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

      /// <summary>
      /// The control will be inserted before a custom Ribbon control identified by the Id specified in this property.
      /// </summary>
      [Description("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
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

      /// <summary>
      /// The caption string of the control.
      /// </summary>
      [Description("The caption string of the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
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
      /// True if the caption is visible.
      /// </summary>
      [Description("True if the caption is visible.")]
      [BrowsableAttribute(true)]
      [DefaultValue(true)]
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

      /// <summary>
      /// Indicates whether items should display labels.
      /// </summary>
      [Description("Indicates whether items should display labels.")]
      [BrowsableAttribute(true)]
      [DefaultValue(true)]
      public bool ShowItemCaption
      {
	    get
	    {
		  return this.showItemCaption;
	    }
	    set
	    {
		  this.showItemCaption = value;
	    }
      }

      /// <summary>
      /// Returns or sets the index of the item to be selected.
      /// </summary>
      [Description("Returns or sets the index of the item to be selected.")]
      [BrowsableAttribute(true)]
      [DefaultValue(-1)]
      [RefreshProperties(RefreshProperties.All)]
      public int SelectedItemIndex
      {
	    get
	    {
		  return this.AsRibbon.SelectedItemIndex;
	    }
	    set
	    {
		  this.AsRibbon.SelectedItemIndex = value;
	    }
      }
	  
      /// <summary>
      /// Returns or sets the ID of the item to be selected.
      /// </summary>
      [Description("Returns or sets the ID of the item to be selected.")]
      [BrowsableAttribute(true)]
      [DefaultValue("")]
      [RefreshProperties(RefreshProperties.All)]
      public string SelectedItemId
      {
	    get
	    {
		  return this.AsRibbon.SelectedItemId;
	    }
	    set
	    {
		  this.AsRibbon.SelectedItemId = value;
	    }
      }

      /// <summary>
      /// True if the control is enabled.
      /// </summary>
      [Description("True if the control is enabled.")]
      [BrowsableAttribute(true)]
      [DefaultValue(true)]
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

      /// <summary>
      /// True if the control is visible.
      /// </summary>
      [Description("True if the control is visible.")]
      [BrowsableAttribute(true)]
      [DefaultValue(true)]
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

      /// <summary>
      /// The text string shown when the user moves the mouse pointer over the control.
      /// </summary>
      [Description("The text string shown when the user moves the mouse pointer over the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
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

      /// <summary>
      /// The text string shown when the user moves the mouse pointer over the control.
      /// </summary>
      [Description("The text string shown when the user moves the mouse pointer over the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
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

      /// <summary>
      /// Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.
      /// </summary>
      [Description("Returns or sets a string value indicating the key or key combination to be pressed on the keyboard in order to access the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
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

      /// <summary>
      /// Helper property: Gets the type of the control.
      /// </summary>
      /// <returns>string</returns>
      protected override string GetXmlType()
      {
	    return "customDropDown";
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <param name="e">Event parameter</param>
      protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
      {
        // The selection is stored before the handlers run, so it is updated even when no one is
        // subscribed or a call is already in progress.
        this.selectedId = e.SelectedId;
        this.selectedIndex = e.SelectedIndex;

        // The handler is skipped while inUse is set, so a handler that causes another selection
        // does not recurse into itself.
        if( (this.onActionHandler != null) && !this.inUse)
        {
            this.inUse = true;
            try
            {
                this.onActionHandler(this, e.Control, e.SelectedId, e.SelectedIndex);
            }
            catch(Exception ex)
            {
                // Exceptions from subscriber code are wrapped and passed to the module's error
                // handler instead of propagating back to the ribbon callback.
                this.AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex));
            }
            finally
            {
                // The flag is cleared in finally so that one failing handler does not block every
                // later selection.
                this.inUse = false;
            }
        }
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>SortedList</returns>
      protected override SortedList GetAttributes()
      {
	    SortedList attrList = new SortedList();
	    IADXRibbonComponent control = this.AsRibbon;
	    // A control that has IdMso set reuses a built-in control, so it gets static attribute
	    // values; a custom control gets callback names instead.
	    if(this.IdMso != String.Empty)
	    {
		  attrList["idMso"] = control.IdMso;

		  // When the owner is itself a built-in control (its IdMso is set), only idMso is emitted.
		  // Display and position attributes are added only under a custom owner.
		  if(this.AsRibbon.Collection.Owner.AsRibbon.IdMso != String.Empty)
			return attrList;

		  // showImage is always emitted, as "true" only when ImageMso names a built-in image.
		  if(control.ImageMso != String.Empty)
			attrList["showImage"] = "true";
        else
			attrList["showImage"] = "false";

		  if(control.KeyTip != String.Empty)
			attrList["keytip"] = control.KeyTip;
		  if(control.Caption != String.Empty)
			attrList["label"] = control.Caption;
        if(control.SuperTip != String.Empty)
			attrList["supertip"] = control.SuperTip;
        if(control.ScreenTip != String.Empty)
			attrList["screentip"] = control.ScreenTip;
		  attrList["showLabel"] = control.ShowCaption ? "true" : "false";
		  attrList["enabled"] = control.Enabled ? "true" : "false";

	    }
	    else
	    {
		  // With a module namespace set, the id is qualified, for example Id "dd1" becomes idQ
		  // "default:dd1"; otherwise the plain id is used.
		  if(control.OBDELIXModule.Namespace != String.Empty)
			attrList["idQ"] = "default:" + control.Id;
		  else
			attrList["id"] = control.Id;

		  // A negative Image means no ImageList entry, so the getImage callback is registered only
		  // for an index of 0 or more.
		  if(control.Image >= 0)
			attrList["getImage"] = "getImage_Callback";
		  if((control.ImageMso != String.Empty) || (control.Image >= 0))
			attrList["showImage"] = "true";
        else
			attrList["showImage"] = "false";
				
		  attrList["getKeytip"] = "getKeytip_Callback";
        attrList["getLabel"] = "getLabel_Callback";
        attrList["getSupertip"] = "getSuperTip_Callback";
		  attrList["getScreentip"] = "getScreenTip_Callback";
        attrList["getShowLabel"] = "getShowLabel_Callback";
		  attrList["getEnabled"] = "getEnabled_Callback";
        attrList["getItemCount"] = "getItemCount_Callback";
		  attrList["getItemID"] = "getItemID_Callback";
        attrList["getItemImage"] = "getItemImage_Callback";
        attrList["getItemLabel"] = "getItemLabel_Callback";
        attrList["getItemScreentip"] = "getItemScreenTip_Callback";
		  attrList["getItemSupertip"] = "getItemSuperTip_Callback";

		  // A selected index above -1 takes precedence; the selected-id callback is registered
		  // only when no index is set, so at most one of the two is emitted.
		  if(this.SelectedItemIndex > -1)
			attrList["getSelectedItemIndex"] = "getSelectedItemIndex_Callback";
		  else
			if(this.SelectedItemId != String.Empty)
			  attrList["getSelectedItemID"] = "getSelectedItemId_Callback";

		  attrList["onAction"] = "onActionSelected_Callback";

		  attrList["showItemLabel"] = this.showItemCaption ? "true" : "false";
	    }

	    // Only the first non-empty position is emitted, in this order: after built-in, after
	    // custom, before built-in, before custom. Any later settings are ignored.
	    if(control.InsertAfterIdMso != String.Empty)
		  attrList["insertAfterMso"] = control.InsertAfterIdMso;
        else
		  if(control.InsertAfterId != String.Empty)
			attrList["insertAfterQ"] = control.InsertAfterId;
		  else
			if(control.InsertBeforeIdMso != String.Empty)
			  attrList["insertBeforeMso"] = control.InsertBeforeIdMso;
			else
			  if(control.InsertBeforeId != String.Empty)
				attrList["insertBeforeQ"] = control.InsertBeforeId;

	    // This applies to both the built-in and custom branches, except that the early return
	    // under a built-in owner skips it.
	    if(control.ImageMso != String.Empty)
		  attrList["imageMso"] = control.ImageMso;

	    // getVisible is added for every control that reaches this point, including built-in ones.
	    attrList["getVisible"] = "getVisible_Callback";

	    return attrList;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>OBDELIXRibbonCustomControl</returns>
      protected override OBDELIXRibbonCustomControl GetRoot()
      {
	    // The root is taken from the owning collection's owner, so it requires that this control
	    // is already inside a collection.
	    return this.AsRibbon.Collection.Owner.AsRibbon.Root;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>OBDELIXRibbonControlCollection</returns>
      protected override OBDELIXRibbonControlCollection GetControls()
      {
	    // The base drop-down has no child controls, only items; subclasses override this to return
	    // their controls.
	    return null;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>OBDELIXRibbonControlCollection</returns>
      protected override OBDELIXRibbonControlCollection GetItems()
      {
	    return this.items;
      }
}
}
