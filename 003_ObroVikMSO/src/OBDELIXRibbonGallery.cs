using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace ObroVik.MSO
{
/// <summary>
/// <b>OBDELIXRibbonGallery</b> Object 
/// <para>This class represents a gallery used to present a collection of items to the user in one hierarchy level.</para>
/// </summary>
/// <remarks>
/// <para>Always use the <see cref="OBDELIXRibbonButtonGroup"/> and <see cref="OBDELIXRibbonTab"/> objects to display galleries.</para>
/// <para>
/// <c>C#</c>
/// <code source="..\Examples\CS\RibbonControlsDemo\OBDELIXRibbonGalleryDemo1.cs" region="DOC_OBDELIXRibbonGallery" lang="cs" title="" />
/// </para>
/// <para>
/// <c>VB.NET</c>
/// <code source="..\Examples\VB\RibbonControlsDemo\OBDELIXRibbonGalleryDemo1.vb" region="DOC_OBDELIXRibbonGallery" lang="vbnet" title="" />
/// </para>
/// </remarks>
/// <seealso cref="OBDELIXRibbonCustomControl"/>
/// <seealso cref="OBDELIXRibbonCustomDropDown"/>
/// <seealso cref="OBDELIXRibbonDropDown"/>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[System.Runtime.InteropServices.ComVisible(false)]
public class OBDELIXRibbonGallery : OBDELIXRibbonCustomDropDown
{
      /// <summary>
      /// Stores the current setting of the Dispose method. Should be false by default.
      /// </summary>
      private bool disposed = false;
	/// <summary>
	/// Limits the number of components contained in the control.
	/// </summary>
      private int collectionRestricted = 16;
      /// <summary>
      /// Component Designer variable
      /// </summary>
      private System.ComponentModel.Container components = null;
	/// <summary>
	/// The number of rows to display in the gallery.
	/// </summary>
      private int rows = 1;
	/// <summary>
	/// The number of columns to display in the gallery.
	/// </summary>
      private int columns = 1;
	/// <summary>
	/// Controls of the ribbon gallery.
	/// </summary>
      private OBDELIXRibbonControlCollection controls = null;
      /// <summary>
      /// Only OBDELIXRibbonItem and OBDELIXRibbonButton may be placed in the controls collection.
      /// </summary>
      private Type[] allowedTypes = new Type[]{typeof(OBDELIXRibbonItem), typeof(OBDELIXRibbonButton)};

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="container">An IContainer that represents the container for the Component</param>
      public OBDELIXRibbonGallery(System.ComponentModel.IContainer container)
      {
	    ///
	    /// Required for Windows.Forms Class Composition Designer support
	    ///
	    container.Add(this);
	    InitializeComponent();
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public OBDELIXRibbonGallery()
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
	    if(disposing && !this.disposed)
	    {
		  this.disposed = true;
		  this.controls.Dispose();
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
	    this.controls = new OBDELIXRibbonControlCollection(this, this.collectionRestricted);
      }
      #endregion

      /// <summary>
      /// The description of the control.
      /// </summary>
      [Description("The description of the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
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
      /// The number of rows to display in the gallery.
      /// </summary>
      [Description("The number of rows to display in the gallery.")]
      [BrowsableAttribute(true)]
      [DefaultValue(1)]
      public int Rows
      {
	    get
	    {
		  return this.rows;
	    }
	    set
	    {
		  this.rows = value;
	    }
      }

      /// <summary>
      /// The number of columns to display in the gallery.
      /// </summary>
      [Description("The number of columns to display in the gallery.")]
      [BrowsableAttribute(true)]
      [DefaultValue(1)]
      public int Columns
      {
	    get
	    {
		  return this.columns;
	    }
	    set
	    {
		  this.columns = value;
	    }
      }

      /// <summary>
      /// The height of items, in pixels.
      /// </summary>
      [Description("The height of items, in pixels.")]
      [BrowsableAttribute(true)]
      [DefaultValue(-1)]
      public int ItemHeight
      {
	    get
	    {
		  return this.AsRibbon.ItemHeight;
	    }
	    set
	    {
		  this.AsRibbon.ItemHeight = value;
	    }
      }

      /// <summary>
      /// The width of items, in pixels.
      /// </summary>
      [Description("The width of items, in pixels.")]
      [BrowsableAttribute(true)]
      [DefaultValue(-1)]
      public int ItemWidth
      {
	    get
	    {
		  return this.AsRibbon.ItemWidth;
	    }
	    set
	    {
		  this.AsRibbon.ItemWidth = value;
	    }
      }

      /// <summary>
      /// Returns or sets the size of the control.
      /// </summary>
      [Description("Returns or sets the size of the control.")]
      [BrowsableAttribute(true)]
      [DefaultValue(OBDELIXRibbonXControlSize.Regular)]
      public OBDELIXRibbonXControlSize Size
      {
	    get
	    {
		  return this.AsRibbon.Size;
	    }
	    set
	    {
		  this.AsRibbon.Size = value;
	    }
      }

      /// <summary>
      /// Controls of the ribbon gallery.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Controls of the ribbon gallery.")]
      public OBDELIXRibbonControlCollection Controls
      {
	    get
	    {
		  return this.controls;
	    }
	    set
	    {
		  this.controls = value;
	    }
      }

      /// <summary>
      /// Helper property: Gets the type of the control.
      /// </summary>
      /// <returns>string</returns>
      protected override string GetXmlType()
      {
	    // A control that reuses a built-in IdMso is written as a generic control element rather
	    // than a gallery element.
	    if(this.IdMso != String.Empty)
		  return "control";
        else 
          return "gallery";
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>SortedList</returns>
      protected override SortedList GetAttributes()
      {
	    SortedList attrList = base.GetAttributes();
	    IADXRibbonComponent control = this.AsRibbon;
	    // Grid layout and item-size callbacks apply only to a custom gallery with an Id. rows and
	    // columns are written as numbers, for example "3" and "4", with no range check.
	    if(this.Id != String.Empty && this.IdMso == String.Empty)
	    {
		  attrList["rows"] = this.rows.ToString();
        attrList["columns"] = this.columns.ToString();
		  attrList["invalidateContentOnDrop"] = "true";
		  attrList["getItemHeight"] = "getItemHeight_Callback";
		  attrList["getItemWidth"] = "getItemWidth_Callback";
        // getSize is not emitted when the owner is a menu or a button group, or when the root is
        // the Office menu.
        if(!(control.Collection.Owner is OBDELIXRibbonMenu) 
          && !(control.Collection.Owner is OBDELIXRibbonButtonGroup)
          && !(this.GetRoot() is OBDELIXRibbonOfficeMenu))
				  attrList["getSize"] = "getSize_Callback";
	    }
	    else
	    {
          // A built-in gallery gets a static size instead of a callback: Large becomes "large",
          // and every other value becomes "normal".
          if(this.IdMso != String.Empty 
			&& !(control.Collection.Owner is OBDELIXRibbonMenu) 
			&& !(control.Collection.Owner is OBDELIXRibbonButtonGroup)
			&& !(this.GetRoot() is OBDELIXRibbonOfficeMenu))
			  attrList["size"] = (control.Size == OBDELIXRibbonXControlSize.Large ? "large" : "normal");
	    }
	    return attrList;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>OBDELIXRibbonControlCollection</returns>
      protected override OBDELIXRibbonControlCollection GetControls()
      {
	    return this.controls;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>int</returns>
      protected override int GetControlsRestricted()
      {
	    return this.collectionRestricted;
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>Type[]</returns>
      protected override Type[] GetAllowedTypes()
      {
	    return this.allowedTypes;
      }
}
}
