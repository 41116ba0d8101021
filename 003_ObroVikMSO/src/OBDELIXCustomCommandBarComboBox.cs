using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace ObroVik.MSO
{

/// <summary>
///  Custom command bar combo box.
/// </summary>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
public class OBDELIXCustomCommandBarComboBox: OBDELIXCommandBarControl
{
	#region Events

	/// <summary>
	/// Subscriber list for Change; add and remove are synchronized so handlers can be attached from
	/// any thread without losing updates.
	/// </summary>
	private OBDELIXChange_EventHandler fChange = null;
	/// <summary>
	/// Occurs when the user changes the selection in the command bar combo box.
	/// </summary>
	[Description("Occurs when the user changes the selection in the command bar combo box.")]
	public event OBDELIXChange_EventHandler Change
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add{fChange += value;}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove{fChange -= value;}
	}

	#endregion

	#region IDisposable Members

	/// <summary>
	/// Unhooks the item collection events before clearing it, so the clear does not echo removals
	/// into a live Office control.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (!disposed)
			{
				// Set before the work so a second Dispose call skips the unhooking and clearing.
				disposed = true;

				//dispose managed resources
				if (items != null)
				{
					items.OnInsertComplete -= new OBDELIXStringCollection.OBDELIXOnInsertComplete_EventHandler(ItemInsertComplete);
					items.OnRemoveComplete -= new OBDELIXStringCollection.OBDELIXOnRemoveComplete_EventHandler(ItemRemoveComplete);
					items.Clear();
				}
			}
		}

		// Always called, even when already disposed, so the base class can release its own state.
		base.Dispose(disposing);
	}

	#endregion
	#region Component Designer generated code

	public OBDELIXCustomCommandBarComboBox(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXCustomCommandBarComboBox()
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
		items = new OBDELIXStringCollection(this);
		if (items != null)
		{
			items.OnInsertComplete += new OBDELIXStringCollection.OBDELIXOnInsertComplete_EventHandler(ItemInsertComplete);
			items.OnRemoveComplete += new OBDELIXStringCollection.OBDELIXOnRemoveComplete_EventHandler(ItemRemoveComplete);
		}

	}
	#endregion

	#region OBDELIXCustomCommandBarComboBox Members

	private bool disposed = false;

	/// <summary>
	/// Live Office control while connected; every getter reads from it then, and the private fields
	/// below only hold offline values.
	/// </summary>
	private ICommandBarComboBox comboBox = null;
	
	/// <summary>
	/// Zero means "not set"; InitComboBox pushes this to Office only when it is non-zero.
	/// </summary>
	private int dropDownLines = 0;
	private int dropDownWidth = 100;
	private OBDELIXStringCollection items = null;
	private int listHeaderCount = 0;
	/// <summary>
	/// Kept in Office's numbering, where the first item is 1 and 0 means no selection.
	/// </summary>
	private int listIndex = 0;
	private string text = "";
	private OBDELIXMsoComboStyle style = OBDELIXMsoComboStyle.obdelixMsoComboNormal;
		
	/// <summary>
	/// Returns or sets the number of lines in the command bar combo box control.
	/// </summary>
	protected virtual int GetDropdownLines()
	{
		if (this.IsConnected)
			return comboBox.DropDownLines;
		else
			return dropDownLines;
	}
	/// <param name="value">The new DropDownLines property value.</param>
	protected virtual void SetDropdownLines(int value)
	{
		// Office may reject a value; any failure is swallowed, and then the cached field also
		// keeps its old value.
		try
		{
			if (this.IsConnected)
			{
				comboBox.DropDownLines = value;
			}
			// Cached after the Office call so the setting survives a disconnect and is reapplied
			// by InitComboBox.
			dropDownLines = value;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns or sets the width (in pixels) of the list portion of the combo box.
	/// </summary>
	protected virtual int GetDropDownWidth()
	{
		if (this.IsConnected)
			return comboBox.DropDownWidth;
		else
			return dropDownWidth;
	}
	/// <param name="value">The new DropDownWidth property value.</param>
	protected virtual void SetDropDownWidth(int value)
	{
		try
		{
			if (this.IsConnected)
			{
				comboBox.DropDownWidth = value;
			}
			dropDownWidth = value;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Provides access to the list of items (strings) in the list portion of the command bar combo box.
	/// </summary>
	protected virtual OBDELIXStringCollection GetItems()
	{
		return this.items;
	}


	/// <summary>
	/// Returns or sets an item (strings) in the list portion of the command bar combo box.
	/// </summary>
	/// <param name="index">Identifies the Items index number.</param>
	protected virtual string GetItem(int index)
	{
		// Office lists are 1-based while Items is 0-based, so item 0 here is List(1) in Office.
		if (this.IsConnected)
			return comboBox.get_List(index + 1);
		else
			return this.items[index];
	}
	/// <param name="index">Identifies the Items index number.</param>
	/// <param name="value">The new Items index property value.</param>
	protected virtual void SetItem(int index, string value)
	{
		try
		{
			if (this.IsConnected)
			{
				comboBox.set_List(index + 1, value);
			}
			// Updating the collection raises no insert event, so the Office list is not rebuilt
			// for a plain replacement.
			this.items[index] = value;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns an int value that represents the number of items in the list portion of the command bar combo box control.
	/// </summary>
	protected virtual int GetListCount()
	{
		// Offline, the count comes from Items, so it matches what InitComboBox will load once
		// connected.
		if (this.IsConnected)
			return comboBox.ListCount;
		else
			return items.Count;
	}

	/// <summary>
	/// Identifies the number of list items in the command bar combo box control that appears above the separator line. This property is used to create a separate list of "most recently used" entries.
	/// </summary>
	/// <value>
	/// Valid only when the Style property of the <see cref="OBDELIXCustomCommandBarComboBox"/> component equals <see cref="ObroVik.MSO.OBDELIXMsoComboStyle.obdelixMsoComboNormal"/>.
	/// </value>
	protected virtual int GetListHeaderCount()
	{
		if (this.IsConnected)
			return comboBox.ListHeaderCount;
		else
			return listHeaderCount;
	}
	/// <param name="value">The new ListHeaderCount property value.</param>
	protected virtual void SetListHeaderCount(int value)
	{
		try
		{
			if (this.IsConnected)
			{
				comboBox.ListHeaderCount = value;
			}
			listHeaderCount = value;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns or sets the index number of the selected item in the list portion of the command bar combo box controls.
	/// </summary>
	protected virtual int GetListIndex()
	{
		if (this.IsConnected)
			return comboBox.ListIndex;
		else
			return listIndex;
	}
	/// <param name="value">The new ListIndex property value.</param>
	protected virtual void SetListIndex(int value)
	{
		try
		{
			if (this.IsConnected)
			{
				comboBox.ListIndex = value;
			}
			listIndex = value;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns or sets the way a command bar combo box is displayed.
	/// </summary>
	[Description("Returns or sets the way a command bar combo box is displayed.")]
	[DefaultValue(OBDELIXMsoComboStyle.obdelixMsoComboNormal)]
	[Browsable(true)]
	public OBDELIXMsoComboStyle Style
	{
		set
		{
			try
			{
				if (this.IsConnected)
				{
					// Office is updated first; if it throws, the cached style stays unchanged.
					comboBox.Style = value;
				}
				this.style = value;
			}
			catch
			{
			}
		}
		get
		{
			if (this.IsConnected)
				return comboBox.Style;
			else
				return style;
		}
	}

	/// <summary>
	/// The text associated with the combo box.
	/// </summary>
	protected virtual string GetText()
	{
		if (this.IsConnected)
			return comboBox.Text;
		else
			return text;
	}
	/// <param name="value">The new Text property value.</param>
	protected virtual void SetText(string value)
	{
		try
		{
			if (this.IsConnected)
			{
				comboBox.Text = value;
			}
			text = value;
		}
		catch
		{
		}
	}

	[Browsable(false), DefaultValue(null)]
	public override object ControlObj
	{
		set
		{
			// Assigning the control object connects to it; assigning null drops the old control
			// through Connect.
			Connect(value);
		}
		get 
		{
			return this.comboBox;
		}
	}

	#endregion

	#region ObroVik internal calls

	/// <summary>
	/// The whole Office list is rebuilt rather than inserted at index, because items can only be
	/// appended to the live control.
	/// </summary>
	private void ItemInsertComplete(int index, string value)
	{
		if (this.IsConnected)
		{

			// Selection is captured before Clear, which resets it, and restored only if it is
			// still in range.
			int i = comboBox.ListIndex;
			comboBox.Clear();
			for (int j=0; j< this.GetItems().Count; j++)
				((_ICommandBarComboBox)comboBox).AddItem(this.GetItems()[j]);

			// With 3 items and a saved index of 3 the selection is restored; an index of 0 (none)
			// is left alone.
			if (i > 0 && i <=  this.GetItems().Count)
				this.SetListIndex(i);
		}
	}

	private void ItemRemoveComplete(int index)
	{
		// The offset of 1 turns the 0-based collection index into Office's 1-based position.
		if (this.IsConnected)
				comboBox.RemoveItem(index + 1);
	}

	#endregion

	#region Public Methods
	
	/// <summary>
	/// Clears the items associated with the current combobox
	/// </summary>
	public void Clear()
	{
		items.Clear();
	}

	#endregion
	#region Private Methods

	/// <summary>
	/// Handler for the Office Change event; it runs for every combo wired to this handler, so the
	/// tag check keeps events from other controls out.
	/// </summary>
	private void OnControlChange(Microsoft.Office.Core.ICommandBarComboBox combo)
	{
		MsoControlType type = (MsoControlType) this.GetSupportedTypeControl();
		if (combo.Tag == _ControlTag) 
		{
			// List controls cache the selected index and edit boxes cache the text, so the offline
			// state follows what the user chose.
			if (type == MsoControlType.msoControlComboBox || type == MsoControlType.msoControlDropdown)
				listIndex = this.GetListIndex();
			else
				text = this.GetText();
			if (fChange != null)
			{
				try 
				{
					fChange(this);
				}
				catch (Exception ex) 
				{
					// Exceptions from subscribers are sent to the add-in's error handler instead
					// of crossing back into Office.
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				} 
			}
		}
		// The event hands over a COM reference that is released here whether or not the tag
		// matched.
		Globals.ReleaseComObject(combo);
	}

	#endregion

	#region Connect \ Disconnect methods

	protected override void Connect(object comboBox)
	{
		// An earlier control is unhooked first so Change never fires twice for one object.
		if (this.comboBox != null)
			this.Disconnect();

		base.Connect(comboBox);
		
		// A non-combo object, including null, leaves comboBox null and no event is wired.
		this.comboBox = comboBox as ICommandBarComboBox;

		if (this.comboBox != null)
		{
			try 
			{
				this.comboBox.Change += new Microsoft.Office.Core._CommandBarComboBoxEvents_ChangeEventHandler(OnControlChange);
			} 
			catch 
			{
			} 
		}
	}

	protected override void Disconnect()
	{
		// Nothing to unhook unless the base still considers this control connected.
		if (isConnectedControl)
		{
			if (this.comboBox != null)
			{
				try 
				{
					this.comboBox.Change -= new Microsoft.Office.Core._CommandBarComboBoxEvents_ChangeEventHandler(OnControlChange);
				}
				catch 
				{
				} 
			}
			base.Disconnect();
		}
	}

	#endregion

	#region GetSubCollection / GetSupportedTypeControl

	protected override OBDELIXBaseControlCollection GetSubCollection()
	{
		return null;
	}
	
	protected override object GetSupportedTypeControl()
	{
		return MsoControlType.msoControlComboBox;
	}

	#endregion

	#region UpdateControlObj

	public override void UpdateControlObj(OBDELIXAddinModule addinModule)
	{
		base.UpdateControlObj(addinModule);
		if (this.IsConnected)
			InitComboBox();
	}
	
	/// <summary>
	/// Pushes the cached offline settings onto a freshly connected Office control; any failure
	/// stops the rest of the sync silently.
	/// </summary>
	internal void InitComboBox()
	{
		try 
		{
			this.Style = style;
			MsoControlType type = (MsoControlType) this.GetSupportedTypeControl();
			if (type == MsoControlType.msoControlComboBox || type == MsoControlType.msoControlDropdown)
			{
				// The live index is read before Clear resets it; it is preferred over the cached
				// index when it is above zero.
				int i = this.GetListIndex();
				if (dropDownLines != 0)
					this.SetDropdownLines(dropDownLines);
				if (dropDownWidth != 0)
					this.SetDropDownWidth(dropDownWidth);
				
				comboBox.Clear();
				for (int j=0; j< this.GetItems().Count; j++)
					((_ICommandBarComboBox)comboBox).AddItem(this.GetItems()[j]);

				if (comboBox.ListCount > 0)
				{
					if (i > 0)
					{
						// An index past the end is clamped to the last item: a saved 7 with 5
						// items selects item 5.
						if (i <= comboBox.ListCount)
							this.SetListIndex(i); 
						else
							this.SetListIndex(comboBox.ListCount);
					}
					else
					{
						if (listIndex > 0)
						{
							if (listIndex <= comboBox.ListCount)
								this.SetListIndex(listIndex);
							else
								this.SetListIndex(comboBox.ListCount);
						}
					}

					// A header count larger than the list is not applied at all.
					if (listHeaderCount > 0)
					{
						if (listHeaderCount <= comboBox.ListCount)
							this.SetListHeaderCount(listHeaderCount);
					}
				}
			}
			else if (type == MsoControlType.msoControlEdit)
			{
				// A non-empty Office text wins over the cached text; the cached value is only used
				// when Office holds none.
				string s = this.GetText();
				if (s == String.Empty)
					this.SetText(text);
				else
					this.SetText(s);
			}
		}
		catch
		{
		}
	}

	#endregion
	#region Reg Key Methods

	protected override bool UpdateProperties(string regKey, bool forceUpdate)
	{
		bool res = base.UpdateProperties(regKey, forceUpdate);

		return res;
	}
	#endregion
}

}
