using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace ObroVik.MSO
{
/// <summary>
/// <b>OBDELIXRibbonDropDown</b> Object 
/// <para>This class represents a frequently used drop-down list.</para>
/// </summary>
/// <remarks>
/// <para>Always use the <see cref="OBDELIXRibbonTab"/> object to display the drop-down list for related items.</para>
/// <para>
/// <c>C#</c>
/// <code source="..\Examples\CS\RibbonControlsDemo\OBDELIXRibbonDropDownDemo1.cs" region="DOC_OBDELIXRibbonDropDown" lang="cs" title="" />
/// </para>
/// <para>
/// <c>VB.NET</c>
/// <code source="..\Examples\VB\RibbonControlsDemo\OBDELIXRibbonDropDownDemo1.vb" region="DOC_OBDELIXRibbonDropDown" lang="vbnet" title="" />
/// </para>
/// </remarks>
/// <seealso cref="OBDELIXRibbonControl"/>
/// <seealso cref="OBDELIXRibbonCustomDropDown"/>
/// <seealso cref="OBDELIXRibbonGallery"/>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[System.Runtime.InteropServices.ComVisible(false)]
public class OBDELIXRibbonDropDown : OBDELIXRibbonCustomDropDown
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
	/// A string, such as 'wwwwwwwwww', that determines the size of the control.
	/// </summary>
      private string sizeString = "";
	/// <summary>
	/// Controls of the ribbon drop down.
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
      public OBDELIXRibbonDropDown(System.ComponentModel.IContainer container)
      {
	    ///
	    /// Required for Windows.Forms Class Composition Designer support
	    ///
	    container.Add(this);
	    // InitializeComponent subscribes to the items collection, so the base constructor must
	    // already have created it; it does this before this constructor body runs.
	    InitializeComponent();
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public OBDELIXRibbonDropDown()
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
	    // Only the controls collection is disposed here; the items collection is disposed by the
	    // base class's Dispose.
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
	    this.items.OnCollectionChanged += new OBDELIXRibbonControlCollection.OBDELIXOnCollectionChanged_EventHandler(this.CollectionChanged);
	    this.items.OnEndUpdate += new EventHandler(this.Updated);
      }
      #endregion

      /// <summary>
      /// A string, such as 'wwwwwwwwww', that determines the size of the control.
      /// </summary>
      [Description("A string, such as 'wwwwwwwwww', that determines the size of the control.")]
      [BrowsableAttribute(true)]
      [LocalizableAttribute(true)]
      [DefaultValue("")]
      public string SizeString
      {
	    get
	    {
		  return this.sizeString;
	    }
	    set
	    {
		  this.sizeString = value;
	    }
      }

      /// <summary>
      /// Controls of the ribbon drop down.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Controls of the ribbon drop down.")]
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
	    // than a dropDown element.
	    if(this.IdMso != String.Empty)
		  return "control";
        else 
	     return "dropDown";
      }

      /// <summary>
      /// Internal use.
      /// </summary>
      /// <returns>SortedList</returns>
      protected override SortedList GetAttributes()
      {
	    SortedList attrList = base.GetAttributes();
	    IADXRibbonComponent control = this.AsRibbon;
	    // sizeString is emitted only for a custom drop-down with a non-empty Id and no IdMso. An
	    // empty size string is never written.
	    if(this.Id != String.Empty && this.IdMso == String.Empty
		  && this.sizeString != String.Empty)
		  attrList["sizeString"] = this.sizeString;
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

      /// <summary>
      /// Any change to the item collection, whatever its index or action, invalidates the control
      /// so the ribbon requests its items again.
      /// </summary>
      private void CollectionChanged(int index, object value, OBDELIXRibbonControlCollection.Action action)
      {
	    this.Invalidate();
      }

      /// <summary>
      /// An end of a batch update also invalidates the control.
      /// </summary>
      private void Updated(object sender, EventArgs e)
      {
	    this.Invalidate();
      }
}
}
