using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{

/// <summary>
/// Command bar combo box.
/// </summary>
[Designer("ObroVik.Design.OBDELIXCommandBarComboBoxDesigner, ObroVik.Design")]
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
public sealed class OBDELIXCommandBarComboBox: OBDELIXCustomCommandBarComboBox
{
	#region Component Designer generated code

	public OBDELIXCommandBarComboBox(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXCommandBarComboBox()
	{
		//This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	}
	#endregion
		#region IDisposable Members

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}

		#endregion

	#region OBDELIXCommandBarComboBox Members

	/// <summary>
	/// Returns or sets the number of lines in the command bar combo box control.
	/// </summary>
	[Description("Returns or sets the number of lines in the command bar combo box control.")]
	[DefaultValue(0)]
	[Browsable(true)]
	public int DropDownLines
	{
		get	
		{	
			return GetDropdownLines();
		}
		set	
		{	
			// Negative values are ignored without an error, and the old value is kept.
			if (value >= 0)
				SetDropdownLines (value);	
		}
	}

	/// <summary>
	/// Returns or sets the width (in pixels) of the list portion of the combo box.
	/// </summary>
	[Description("Returns or sets the width (in pixels) of the list portion of the combo box.")]
	[DefaultValue(100)]
	[Browsable(true)]
	public int DropDownWidth
	{
		get	
		{	
			return GetDropDownWidth();
		}
		set	
		{	
			if (value >= 0)
				SetDropDownWidth (value);	
		}
	}

	/// <summary>
	/// Provides access to the list of items (strings) in the list portion of the command bar combo box.
	/// </summary>
	[Description("Provides access to the list of items (strings) in the list portion of the combo box.")]
	[Browsable(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public OBDELIXStringCollection Items
	{
		get 
		{
			return GetItems();
		}
	}

	/// <summary>
	/// Returns or sets an item (strings) in the list portion of the command bar combo box.
	/// </summary>
	[Browsable(false)]
	public string this[int index]
	{
		get 
		{
			return GetItem(index);
		}
		set
		{
			SetItem (index, value);
		}
	}

	/// <summary>
	/// Returns an int value that represents the number of items in the list portion of the command bar combo box control.
	/// </summary>
	[Browsable(false)]
	public int ListCount
	{
		get	
		{	
			return GetListCount();
		}
	}

	/// <summary>
	/// Identifies the number of list items in the command bar combo box control that appears above the separator line. This property is used to create a separate list of "most recently used" entries.
	/// </summary>
	/// <value>
	/// Valid only when the Style property of the <see cref="OBDELIXCommandBarComboBox"/> component equals <see cref="ObroVik.MSO.OBDELIXMsoComboStyle.obdelixMsoComboNormal"/>.
	/// </value>
	[Description("Returns or sets the number of list items in the command bar combo box control that appears above the separator line.")]
	[DefaultValue(0)]
	[Browsable(true)]
	public int ListHeaderCount
	{
		get	
		{	
			return GetListHeaderCount();
		}
		set	
		{	
			if (value >= 0)
				SetListHeaderCount (value);	
		}
	}

	/// <summary>
	/// Returns or sets the index number of the selected item in the list portion of the command bar combo box controls.
	/// </summary>
	[Description("Returns or sets the index number of the selected item in the list portion of the command bar combo box controls.")]
	[DefaultValue(0)]
	[Browsable(true)]
	public int ListIndex
	{
		get	
		{	
			return GetListIndex();
		}
		set	
		{	
			// Zero is accepted and means no selection; only negatives are dropped.
			if (value >= 0)
				SetListIndex (value);	
		}
	}


	/// <summary>
	/// The text associated with the combo box.
	/// </summary>
	[Description("The text associated with the combo box.")]
	[DefaultValue("")]
	[Browsable(true),Localizable(true)]
	public string Text
	{
		get 
		{	
			return GetText();
		}
		set	
		{	
			SetText (value);	
		}
	}

	#endregion
}

}
