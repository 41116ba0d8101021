using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace ObroVik.MSO
{

/// <summary>
/// Command bar dropdown list.
/// </summary>
[Designer("ObroVik.Design.OBDELIXCommandBarDropDownListDesigner, ObroVik.Design")]
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
public sealed class OBDELIXCommandBarDropDownList: OBDELIXCustomCommandBarComboBox
{
	#region Component Designer generated code

	public OBDELIXCommandBarDropDownList(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXCommandBarDropDownList()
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

	#region OBDELIXCommandBarDropDownList Members

	/// <summary>
	/// Returns or sets the number of lines in the command bar dropdown list control.
	/// </summary>
	[Description("Returns or sets the number of lines in the command bar dropdown list control.")]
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
			if (value >= 0)
				SetDropdownLines (value);	
		}
	}

	/// <summary>
	/// Returns or sets the width (in pixels) of the list.
	/// </summary>
	[Description("Returns or sets the width (in pixels) of the list.")]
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
	/// Provides access to the list of items (strings) in the list portion of the dropdown list.
	/// </summary>
	[Description("Provides access to the list of items (strings) in the list portion of the dropdown list.")]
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
	/// Returns or sets an item (strings) in the list portion of the dropdown list.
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
	/// Returns an int value that represents the number of items in the list portion of the dropdown list control.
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
	[DefaultValue(0)]
	[Browsable(false)]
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
	/// Identifies the index number of the selected item in the list portion of the dropdown list control.
	/// </summary>
	[DefaultValue(0)]
	[Browsable(false)]
	public int ListIndex
	{
		get	
		{	
			return GetListIndex();
		}
		set	
		{	
			if (value >= 0)
			SetListIndex (value);	
		}
	}

	/// <summary>
	/// Makes the shared base code treat this as an Office drop-down, so it follows the list
	/// branches.
	/// </summary>
	protected override object GetSupportedTypeControl()
	{
		return MsoControlType.msoControlDropdown;
	}
	/// <summary>
	/// Drop-down lists have no free text, so writes are ignored; the hiding Text below is
	/// read-only.
	/// </summary>
	protected override void SetText(string value) {}

	/// <summary>
	/// The text associated with the combo box.
	/// </summary>
	[Browsable(false)]
	public new string Text
	{
		get 
		{	
			return GetText();
		}
	}

	#endregion
}

}
