/*
 * Wraps an Office command bar popup and the child controls it holds, mirroring the cached settings
 * onto the live ICommandBarPopup once ControlObj connects it. AddinModule and Temporary are passed
 * down to every child when set on the popup. ReconnectControls and CheckControls walk the child
 * tree recursively, finding or creating each child's Office object. When the user closes the
 * add-in, Uninstall and Delete remove the children last-to-first and then the popup itself, with
 * Office lookups done first inside this popup's command bar and then across the host.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace ObroVik.MSO
{

/// <summary>
/// Command bar popup.
/// </summary>
[Designer("ObroVik.Design.OBDELIXCommandBarPopupDesigner, ObroVik.Design")]
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
public sealed class OBDELIXCommandBarPopup: OBDELIXCommandBarControl
{
	#region Component Designer generated code

	public OBDELIXCommandBarPopup(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXCommandBarPopup()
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
		controls = new OBDELIXCommandBarPopupControlCollection(this);
	}
	#endregion
	#region IDisposable Members

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			//dispose managed resources
			if (!disposed)
			{
				// Setting the flag before disposing the children means a second Dispose(true)
				// skips the collection.
				disposed = true;
				controls.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#endregion

	#region OBDELIXCommandBarPopup Members

	private OBDELIXCommandBarPopupControlCollection controls;
	private bool disposed = false;
	
	private ICommandBarPopup popup = null;

	internal override OBDELIXAddinModule AddinModule
	{
		get 
		{
			return base.AddinModule;
		}
		set 
		{
			// Children get the module read back from the base, so every child holds the same value
			// the popup stores.
			base.AddinModule = value;
			for (int i=0; i< Controls.Count; i++)
			{
				Controls[i].AddinModule = base.AddinModule;
			}
		}
	}

	/// <summary>
	/// Identifies the ID for the popup control.
	/// </summary>
	[DefaultValue(1)]
	[Browsable(true)]
	public override int Id
	{
		get
		{
			return base.Id;
		}
		set
		{
			base.Id = value;
		}
	}

	/// <summary>
	/// Returns or sets a value indicating whether the current popup is temporary or permanent.
	/// True, if the control is temporary.
	/// </summary>
	[DefaultValue(false)]
	[Browsable(true)]
	[Description("True if the control is temporary.")]
	public override bool Temporary
	{
		get
		{
			return base.Temporary;
		}
		set
		{
			// A child set before it is connected still follows the popup, because the loop reaches
			// every item in Controls.
			base.Temporary = value;
			for (int i=0; i< Controls.Count; i++)
			{
				Controls[i].Temporary = base.Temporary;
			}
		}
	}

	/// <summary>
	/// Provides access to the collection of controls in the command bar popup control. 
	/// This includes popup controls as well as button controls and other non-popup controls.
	/// </summary>
	[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public OBDELIXCommandBarPopupControlCollection Controls
	{
		get
		{
			return controls;
		}
		set
		{
			controls = value;
		}
	}

	/// <summary>
	/// Enables or disables the control.
	/// </summary>
	[DefaultValue(true)]
	[Browsable(true)]
	[Description("Enables or disables the control.")]
	public override bool Enabled
	{
		set
		{
			try 
			{
				// If the Office write throws, the catch skips the assignment below, so the cached
				// enabled value keeps its old state.
				if (IsConnected)
				{
					ICommandBarControl command = ControlObj as ICommandBarControl;
					if (command.Enabled != value)
					{
						command.Enabled = value;
						// Width is raised and lowered by one, so the Office control's net width is
						// unchanged after the Enabled change.
						command.Width += 1;
						command.Width -= 1;
					}
				}
				enabled = value;
			}
			catch 
			{
			}
		}
		get 
		{
			return base.Enabled;
		}
	}

	[Browsable(false), DefaultValue(null)]
	public override object ControlObj
	{
		set
		{
			Connect(value);
		}
		get 
		{
			return this.popup;
		}
	}

	[Browsable(false), DefaultValue(null)]
	public object CommandBarObj
	{
		get 
		{
			// Returns null when not connected or when the COM call throws.
			if (this._IsConnected) 
				try
				{
					return popup.CommandBar;
				}
				catch {}
			return null;
		}
	}

	internal bool IsCollectionExists
	{
		get 
		{
			// Returns false when not connected or when reading Controls throws.
			if (this._IsConnected) 
				try
				{
					return (popup.Controls != null);
				}
				catch {}
			return false;
		}
	}

	#endregion

	#region Connect \ Disconnect methods

	protected override void Connect(object popup)
	{
		// An earlier popup is disconnected before the new one is bound; a value that is not an
		// ICommandBarPopup leaves the field null.
		if (this.popup != null)
			this.Disconnect();

		base.Connect(popup);
		
		this.popup = popup as ICommandBarPopup;
	}

	#endregion

	#region GetSubCollection / GetSupportedTypeControl

	protected override OBDELIXBaseControlCollection GetSubCollection()
	{
		return controls;
	}

	protected override object GetSupportedTypeControl()
	{
		return MsoControlType.msoControlPopup;
	}

	#endregion

	#region System methods

	internal void UninstallControl(OBDELIXCommandBarControl control)
	{
		// Works only when the disconnect mode is obdelix_dm_UserClosed; otherwise the Office
		// control is left in place.
		if (this.AddinModule != null && this.AddinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
		{
			// Popups whose Id is not the default 1 are found by Id, other controls by tag; each
			// lookup tries this popup's command bar first and then a host-wide search.
			if (control is OBDELIXCommandBarPopup && control._Id != 1)
			{
				control.ControlObj = AddinModule.FindControlObj(this.CommandBarObj, MsoControlType.msoControlPopup, control._Id);
				if (control.ControlObj == null) 
					control.ControlObj = AddinModule.FindControlObj(control._ControlType, control._Id);
			}
			else
			{
				control.ControlObj = AddinModule.FindControlObj(this.CommandBarObj, control._ControlType, control._ControlTag);
				if (control.ControlObj == null) 
					control.ControlObj = AddinModule.FindControlObj(control._ControlType, control._ControlTag);
			}

			if (control is OBDELIXCommandBarPopup)
				(control as OBDELIXCommandBarPopup).Uninstall();
			else if (control.ControlObj != null) 
				control.Delete(false);
		}
	}

	
	internal void Uninstall()
	{
		if (this.AddinModule != null)
		{
			// Children are processed last-to-first before the popup itself is deleted.
			for (int i = Controls.Count - 1; i >= 0; i--)
				UninstallControl(Controls[i]);
			Delete(false);
		}
	}

	private void ClearLostControls (ICommandBarControls collection)
	{
		try
		{
			// Office collections are 1-based, so the loop runs from Count down to 1; deleting from
			// the end leaves the unvisited lower indices in place. Any exception ends the whole
			// pass silently.
			for (int i = collection.Count; i > 0; i--)
			{
				if (collection[i].Type == MsoControlType.msoControlPopup)
				{
					try
					{
						ICommandBarPopup popup = collection[i] as ICommandBarPopup;
						// Nested popups are emptied first, so their contents are deleted before
						// the popup holding them.
						if (popup.Controls != null)
							this.ClearLostControls(popup.Controls);
					}
					catch {}
				}
				collection[i].Delete(false);
			}
		}
		catch {}
	}

	private void FinalizePopup(bool temp)
	{
		if (this.AddinModule != null)
		{
			this.Disconnect();
			if (this.AddinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
			{
				AddinModule.DeleteFromContainer(this);
				// Only a popup with Id 1 has its leftover Office children cleared and is deleted
				// itself; others are only removed from the module's container.
				if (popup.Id == 1)
				{
					if (this.IsCollectionExists) 
						this.ClearLostControls(popup.Controls);
					popup.Delete(temp);
				}
			}
		}
	}

	internal override void Delete(bool temp)
	{
		try
		{
			if (IsConnected)
				FinalizePopup(temp);
		}
		finally 
		{
			// Runs even if FinalizePopup throws, so the link to the Office object is always
			// dropped through Connect(null).
			ControlObj = null;
		}
	}

	internal void ReconnectControls(OBDELIXCommandBar commandBar)
	{
		for (int i=0; i <Controls.Count; i++)
		{
			object obj = null;
			OBDELIXCommandBarControl control = Controls[i];
			if (control is OBDELIXCommandBarPopup && control._Id != 1)
			{
				obj = AddinModule.FindControlObj(commandBar.CommandBarObj, MsoControlType.msoControlPopup, control._Id);
				if (obj == null) 
					obj = AddinModule.FindControlObj(MsoControlType.msoControlPopup, control._Id);
			}
			else
			{
				obj = AddinModule.FindControlObj(commandBar.CommandBarObj, control._ControlType, control._ControlTag);
				if (obj == null) 
				{
					obj = AddinModule.FindControlObj(control._ControlType, control._ControlTag);
					// When no Office control exists anywhere, the child is created on this popup
					// and then looked up again inside the command bar.
					if (obj == null) 
					{
						this.AddinModule.InternalAddControl(control, commandBar, this, true, false);
						obj = AddinModule.FindControlObj(commandBar.CommandBarObj, control._ControlType, control._ControlTag);
					}
				}
			}

			if(control is OBDELIXCommandBarPopup)
			{
				control.AddinModule = this.AddinModule;
				control.ControlObj = obj;
				(control as OBDELIXCommandBarPopup).ReconnectControls(commandBar);
			}
			else 
			{
				control.AddinModule = this.AddinModule;
				control.ControlObj = obj;
				// Connected combo boxes get InitComboBox so their cached style, list and index are
				// pushed to the new Office object.
				if (control is OBDELIXCustomCommandBarComboBox && control._IsConnected)
					(control as OBDELIXCustomCommandBarComboBox).InitComboBox();
			}
		}
	}

	internal void CheckControls()
	{
		// Only Word hosts are checked; each combo box is given the module and has IsConnected
		// read, and nested popups recurse.
		if (this.AddinModule.HostType == OBDELIXOfficeHostApp.ohaWord)
		{
			for (int i=0; i <Controls.Count; i++)
			{
				OBDELIXCommandBarControl control = Controls[i];
				if (control is OBDELIXCustomCommandBarComboBox)
				{
					bool res;
					control.AddinModule = this.AddinModule;
					res = control.IsConnected;
				}
				else if (control is OBDELIXCommandBarPopup)
				{
					(control as OBDELIXCommandBarPopup).CheckControls();
				}
			}
		}
	}

	#endregion

	#region Custom Properties

	protected override bool UpdateProperties(string regKey, bool forceUpdate)
	{
		if (this._Id == 1)
			return base.UpdateProperties(regKey, forceUpdate);

		// The key is regKey plus "\Controls\" plus the tag, e.g. regKey "R" and tag "T" give
		// "R\Controls\T". Temporary popups never apply changes and return false.
		if(forceUpdate || IsKeyChanged(regKey + "\\Controls\\" + this._ControlTag))
		{
			if (!this.Temporary)
			{
				this.ApplyChanges(regKey + "\\Controls\\" + this._ControlTag);
				return true;
			}
		}
		return false;
	}

	#endregion
}

}
