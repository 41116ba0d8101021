using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{

/// <summary>
/// Context menu.
/// </summary>
[ToolboxBitmap (typeof(OBDELIXContextMenu), "ContextMenu.bmp")]
[ToolboxItem(false)]
[DesignTimeVisible(true)]
[Designer("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
[ComVisible(false)]
public class OBDELIXContextMenu: OBDELIXCommandBar
{
	#region Events

	/// <summary>
	/// Own subscriber list; the new event hides the base event, so only handlers added here run in
	/// DoBeforeAddControls.
	/// </summary>
	private EventHandler fBeforeAddControls = null;	
	[Description("")]
	public new event EventHandler BeforeAddControls 
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add{fBeforeAddControls += value;}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove{fBeforeAddControls -= value;}
	}

	#endregion

	#region Component Designer generated code

	public OBDELIXContextMenu(System.ComponentModel.IContainer container)
		: base(container)
	{
		InitializeComponent();
	}

	public OBDELIXContextMenu()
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
		base.SupportedApps = OBDELIXOfficeHostApp.ohaUnknown;
		Temporary = true;
		base.UseForRibbon = true;
	}
	#endregion

	#region OBDELIXContextMenu members

	/// <summary>
	/// The host application supported by the component.
	/// </summary>
	[Description("The host application supported by the component."),DefaultValue(OBDELIXOfficeHostApp.ohaUnknown)]
	[Browsable(true)]
	[TypeConverter("ObroVik.Design.OBDELIXSupportedAppConverter, ObroVik.Design"),RefreshProperties(RefreshProperties.Repaint)]
	public OBDELIXOfficeHostApp SupportedApp
	{
		get 
		{
			return base.SupportedApps;
		}
		set 
		{
			base.SupportedApps = value;
		}
	}

	[Browsable(false)]
	public override OBDELIXOfficeHostApp SupportedApps
	{
		get 
		{
			return base.SupportedApps;
		}
		// Writes are ignored; the host is set only through SupportedApp, which writes the base
		// value.
		set 
		{
		}
	}

	/// <summary>
	/// Returns or sets the left edge of the toolbar.
	/// </summary>
	[Browsable(false)]
	public override int Left
	{
		// Toolbar layout settings do not apply to context menus, so these setters ignore writes
		// and reads return the base values.
		set 
		{
		}
		get 
		{
			return base.Left;
		}
	}

	/// <summary>
	/// Returns the name of this CommandBar object.
	/// </summary>
	[Description("The command bar name."),DefaultValue("")]
	[Browsable(true)]
	[TypeConverter("ObroVik.Design.OBDELIXForCheckingPurposesConverter, ObroVik.Design")]
	[Editor("ObroVik.Design.OBDELIXContextMenuEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
	[Localizable(true)]
	public override string CommandBarName
	{
		set 
		{
			base.CommandBarName = value;
		}
		get 
		{
			return base.CommandBarName;
		}
	}

	/// <summary>
	/// Provides access to the CommandBarControls collection, which returns the collection of controls of OBDELIXContextMenu.
	/// </summary>
	[Description("Controls on the command bar."),Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Editor("ObroVik.Design.OBDELIXContextMenuCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
	[TypeConverter("ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
	public override OBDELIXCommandBarControlCollection Controls
	{
		get
		{
			return base.Controls;
		}
	}

	/// <summary>
	/// Returns or sets the top edge of the toolbar.
	/// </summary>
	[Browsable(false)]
	public override int Top
	{
		set 
		{
		}
		get 
		{
			return base.Top;
		}
	}
	
	/// <summary>
	/// Returns-or sets whether this CommandBar is enabled.
	/// </summary>
	[Browsable(false)]
	public override bool Enabled
	{
		set 
		{
		}
		get 
		{
			return base.Enabled;
		}
	}

	/// <summary>
	/// Returns or sets the state of a toolbar.
	/// </summary>
	[Browsable(false)]
	public override OBDELIXMsoBarPosition Position
	{
		set 
		{
		}
		get 
		{
			return base.Position;
		}
	}

	/// <summary>
	/// Returns or sets the bar protection.
	/// </summary>
	[Browsable(false)]
	public override OBDELIXMsoBarProtection Protection
	{
		set 
		{
			// Unlike the layout properties, protection is still passed through to the base.
			base.Protection = value;
		}
		get 
		{
			return base.Protection;
		}
	}
	
	/// <summary>
	/// The row position of a toolbar.
	/// </summary>
	[Browsable(false)]
	public override int RowIndex
	{
		set 
		{
		}
		get 
		{
			return base.RowIndex;
		}
	}

	/// <summary>
	/// Returns or sets whether this CommandBar is visible.
	/// </summary>
	[Browsable(false)]
	public override bool Visible
	{
		set 
		{
		}
		get 
		{
			return base.Visible;
		}
	}

	/// <summary>
	/// Returns or sets the CommandBar description.
	/// </summary>
	[Browsable(false)]
	public override string Description
	{
		set 
		{
		}
		get 
		{
			return base.Description;
		}
	}

	/// <summary>
	/// True if this CommandBar is a Word Custom UI Context Menu (for Word 2007).
	/// </summary>
	[Browsable(false)]
	public override bool UseForRibbon
	{
		set 
		{
		}
		get 
		{
			return base.UseForRibbon;
		}
	}
	#endregion

	#region OBDELIXCommandBar members

	[Browsable(false)]
	public override bool BuiltIn
	{
		get 
		{
			// Always true, so this component is handled as an existing Office bar rather than one
			// it creates.
			return true;
		}
	}
	
	#endregion

	#region ObroVik internal calls

	internal override void DoBeforeAddControls()
	{
		if (fBeforeAddControls != null)
		{
			try 
			{
				fBeforeAddControls(this, EventArgs.Empty);
			}
			catch (Exception ex) 
			{
				// Subscriber exceptions go to the add-in's error handler so adding the controls
				// still continues.
				AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
			} 
		}
	}

	#endregion
}

}
