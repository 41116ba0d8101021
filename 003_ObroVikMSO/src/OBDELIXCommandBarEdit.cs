using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace ObroVik.MSO
{

/// <summary>
/// Command bar edit.
/// </summary>
[Designer("ObroVik.Design.OBDELIXCommandBarEditDesigner, ObroVik.Design")]
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
public sealed class OBDELIXCommandBarEdit: OBDELIXCustomCommandBarComboBox
{
	#region Component Designer generated code

	public OBDELIXCommandBarEdit(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXCommandBarEdit()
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

	#region OBDELIXCommandBarEdit Members
	/// <summary>
	/// Edit boxes have no list, so every list property reads as zero or empty and ignores writes;
	/// InitComboBox then only syncs the text.
	/// </summary>
	protected override int GetDropdownLines()
	{
		return 0;
	}
	protected override void SetDropdownLines(int value) {}

	protected override int GetDropDownWidth()
	{
		return 0;
	}
	protected override void SetDropDownWidth(int value) {}

	protected override string GetItem(int index)
	{
		return "";
	}
			
	protected override void SetItem(int index, string value) {}

	protected override int GetListCount()
	{
		return 0;
	}

	protected override int GetListHeaderCount()
	{
		return 0;
	}
	protected override void SetListHeaderCount(int value) {}

	protected override int GetListIndex()
	{
		return 0;
	}
	protected override void SetListIndex(int value) {}

	/// <summary>
	/// The text associated with the edit box.
	/// </summary>
	[Description("The text associated with the edit box.")]
	[DefaultValue("")]
	[Browsable(true),Localizable(true)]
	public new string Text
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

	/// <summary>
	/// Selects the edit-box branch in InitComboBox and OnControlChange, which cache Text instead of
	/// ListIndex.
	/// </summary>
	protected override object GetSupportedTypeControl()
	{
		return MsoControlType.msoControlEdit;
	}

	#endregion
}

}
