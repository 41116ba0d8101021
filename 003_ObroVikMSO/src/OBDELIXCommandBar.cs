namespace ObroVik.MSO
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.Office.Core;
	#region OBDELIXCommandBar
	/// <summary>
	/// <OBDELIXCommandBar>
	///     <para>
	/// This object is a container for the command bars to be created.
	/// </para>
	///     <para>
	///     Describes a command bar
	///     object that represents a command bar, menu bar, or shortcut menu in a Microsoft Office application.
	///     </para>
	/// </OBDELIXCommandBar>
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[ToolboxBitmap(typeof(OBDELIXCommandBar), "CommandBar.bmp")]
	[Designer("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	[ToolboxItem(false)]
	[DesignTimeVisible(true)]
	public class OBDELIXCommandBar : Component
	{
		protected bool ribbonSupport = false;
		private OBDELIXCommandBarControlCollection controls;
		private bool disposed = false;
		private System.ComponentModel.Container components = null;
		private ICommandBar commandBar = null;
		private bool enabled = true;
		private OBDELIXMsoBarPosition position = OBDELIXMsoBarPosition.obdelixMsoBarTop;
		private bool temporary = false;
		private int commandBarLeft = -1;
		private string commandBarName = "";
		private OBDELIXMsoBarProtection protection = OBDELIXMsoBarProtection.obdelixMsoBarNoProtection;
		private int commandBarTop = -1;
		private int rowIndex = -1;
		private bool visible = true;
		private bool adaptiveMenu = false;
		private string commandBarNameLocal = "";
		private string context = "";
		private int height = 0;
		private int width = 0;
		private int updateCounter = 0;
		private bool isConnectedCommandBar = false;
		private string description = "";
		private OBDELIXAddinModule addinModule = null;
		private string commandBarTag = "";
		private OBDELIXOfficeHostApp obdelixHostAppSet = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | 
			OBDELIXOfficeHostApp.ohaOutlook | OBDELIXOfficeHostApp.ohaPowerPoint | OBDELIXOfficeHostApp.ohaAccess | 
			OBDELIXOfficeHostApp.ohaProject | OBDELIXOfficeHostApp.ohaFrontPage | OBDELIXOfficeHostApp.ohaMapPoint | 
			OBDELIXOfficeHostApp.ohaVisio | OBDELIXOfficeHostApp.ohaPublisher | OBDELIXOfficeHostApp.ohaInfoPath;

		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		public OBDELIXCommandBar(System.ComponentModel.IContainer container)
		{
			// The component joins the container before its own fields are initialized.
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXCommandBar() => InitializeComponent();

    private void InitializeComponent()
    {
      components = new Container();
      controls = new OBDELIXCommandBarControlCollection(this);
      commandBarTag = Guid.NewGuid().ToString();
    }

    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				// The flag is set before the work starts, so a repeated or re-entrant Dispose
				// skips cleanup.
				disposed = true;
				try
				{
					// Controls are disposed before the bar is finalized. _IsConnected is used so
					// that a dead bar is not looked up again during disposal.
					controls.Dispose();
					if(_IsConnected)
						FinalizeCommandBar(true);
				}
				catch{}
				finally
				{
					// Always reached, so the COM reference is released even if finalization
					// throws.
					CommandBarObj = null;
				}
			}
			base.Dispose(disposing);
		}

    /// <summary>
    /// Returns or sets a value indicating the version of the command bar.
    /// <para>Read / write <see cref="T:System.Int32" />(<b>Integer</b> in Visual Basic).</para>
    /// </summary>
    [Browsable(false)]
    [DefaultValue(0)]
    public int UpdateCounter
    {
      get => updateCounter;
	    set => updateCounter = value;
    }

    /// <summary>
		/// Indicates the name of this component.
		/// <para>Read / write <see cref="T:System.String" />(<b>String</b> in Visual Basic).</para>
		/// </summary>
		/// <remarks>This member only applies to <i>designtime</i> environments.</remarks>
		[DesignOnly(true)]
		[Browsable(true)]
		public string Name
		{
			// Requires a site. On an unsited instance this throws a NullReferenceException.
			get => Site.Name;
      set => Site.Name=value;
    }

		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal OBDELIXAddinModule AddinModule
		{
			get =>addinModule;
  		// The module is passed to every current control. Controls added later do not receive it
  		// from this setter.
  		set
      {
        addinModule=value;
        for(int c=0; c<Controls.Count; c++)
          Controls[c].AddinModule=addinModule;
      }
		}

    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		public string CommandBarTag
		{
			get => commandBarTag;
      set
      {
        // Null and empty values are ignored, so a serialized tag can replace the generated GUID
        // but can never clear it. The tag names the registry subkey used by SetProperties.
        if(value!=string.Empty && value!=null)
          commandBarTag=value;
      }
    }

    /// <summary>
		/// Returns or sets the host applications that the command bar will be displayed for.
		/// <para>Read / write <see cref="T:ObroVik.MSO.OBDELIXOfficeHostApp" />(<b>OBDELIXOfficeHostApp</b> in Visual Basic).</para>
		/// </summary>
		[Description("Returns or sets the host applications that the command bar will be displayed for.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter("ObroVik.Design.OBDELIXHostAppSetConvertor, ObroVik.Design")]
		[DefaultValue(OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord |
		  OBDELIXOfficeHostApp.ohaOutlook | OBDELIXOfficeHostApp.ohaPowerPoint | OBDELIXOfficeHostApp.ohaAccess |
		  OBDELIXOfficeHostApp.ohaProject | OBDELIXOfficeHostApp.ohaFrontPage | OBDELIXOfficeHostApp.ohaMapPoint |
		  OBDELIXOfficeHostApp.ohaVisio | OBDELIXOfficeHostApp.ohaPublisher | OBDELIXOfficeHostApp.ohaInfoPath)]
		[Editor("ObroVik.Design.OBDELIXSupportedAppsEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public virtual OBDELIXOfficeHostApp SupportedApps
		{
			get => obdelixHostAppSet;
      set => obdelixHostAppSet=value;
    }

    /// <summary>
		/// Returns or sets the horizontal position (in pixels) of the command bar.
		/// <para>Read / write <see cref="T:System.Int32" />(<b>Integer</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[Description("The horizontal position (in pixels) of the command bar.")]
		[DefaultValue(-1)]
		public virtual int Left
		{
			get
			{
				if(IsConnected)
					return commandBar.Left;
				else
					return commandBarLeft;
			}
			set
			{
				try
				{
					// Values below -1 are ignored without notice. The host is written before the
					// cache, so if the host throws, the cached value stays unchanged and the error
					// is swallowed.
					if(value >= -1)
					{
						if(IsConnected)
							commandBar.Left = value;
						commandBarLeft = value;
					}
				}
				catch(Exception){}
			}
		}

		/// <summary>
		/// Returns or sets the name that used to refer to this command bar.
		/// <para>Read / write <see cref="T:System.String" />(<b>String</b> in Visual Basic).</para>
		/// </summary>
		/// <remarks>
		/// Use the CommandBarName property to refer to this command bar. This name must be unique.
		/// </remarks>
		[TypeConverter("ObroVik.Design.OBDELIXForCheckingPurposesConverter, ObroVik.Design")]
		[Browsable(true)]
		[DefaultValue("")]
		[Localizable(true)]
		[Description("The command bar name.")]
		public virtual string CommandBarName
		{
			get => IsConnected ? commandBar.Name : commandBarName;
      set
			{
				if(value!=string.Empty && value!=null)
				{
					try
					{
						// Null and empty names are ignored. A rename that the host rejects leaves
						// the cached name unchanged.
						if(IsConnected)
							commandBar.Name = value;
						commandBarName = value;
					}
					catch(Exception){}
				}
			}
		}
		/// <summary>
		/// Returns or sets a the vertical position (in pixels) of the command bar. 
		/// <para>Read / write <see cref="T:System.Int32" />(<b>Integer</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[DefaultValue(-1)]
		[Description("The vertical position (in pixels) of the command bar.")]
		public virtual int Top
		{
			get
			{
				if(IsConnected)
					return commandBar.Top;
				else
					return commandBarTop;
			}
			set
			{
				try
				{
					// -1 is the "not set" marker that UpdateCommandBarObj skips. Values below it
					// are ignored.
					if(value >= -1)
					{
						if(IsConnected)
							commandBar.Top = value;
						commandBarTop = value;
					}
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Returns True if this command bar is currently enabled. Setting the Enabled property to False makes the command bar controls unavailable.
		/// <para>Read / write <see cref="T:System.Boolean" />(<b>Boolean</b> in Visual Basic).</para>
		/// </summary>
		/// <remarks>Disabling a command bar disables all of its controls.</remarks>
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Enables the command bar.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual bool Enabled
		{
			get => IsConnected ? commandBar.Enabled : enabled;
      set
			{
				try
				{
					if(IsConnected)
						commandBar.Enabled = value;
					enabled = value;
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("ObroVik.Design.OBDELIXCommandBarCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverter("ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
		[Browsable(true)]
		[Description("Controls on the command bar.")]
		public virtual OBDELIXCommandBarControlCollection Controls => controls;

    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[Browsable(false)]
		public OBDELIXMsoBarType Type_ =>IsConnected ? commandBar.Type : OBDELIXMsoBarType.obdelixMsoBarTypeNormal;

    /// <summary>
		/// Returns or sets the position of the command bar.
		/// <para>Read / write <see cref="ObroVik.MSO.OBDELIXMsoBarPosition" />(<b>OBDELIXMsoBarPosition</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[DefaultValue(OBDELIXMsoBarPosition.obdelixMsoBarTop)]
		[Description("The position of the command bar.")]
		public virtual OBDELIXMsoBarPosition Position
		{
			get => IsConnected ? commandBar.Position : position;
      set
			{
				// Popup and menu-bar positions are refused without notice while any advanced
				// control is on the bar.
				if(value==OBDELIXMsoBarPosition.obdelixMsoBarPopup || value==OBDELIXMsoBarPosition.obdelixMsoBarMenuBar)
					if(IsAdvancedControlExists())
						return;
				try
				{
					if(IsConnected)
						commandBar.Position = value;
					position = value;
				}
				catch(Exception){}
			}
		}

    private bool IsAdvancedControlExists()
    {
        foreach(OBDELIXCommandBarControl cb in Controls)
        {
          if (cb is OBDELIXCommandBarAdvancedControl) return true;
        }
        return false;
    }

		/// <summary>
		/// Returns or sets the way the command bar is protected from user customization.
		/// <para>Read / write <see cref="T:ObroVik.MSO.OBDELIXMsoBarProtection" />(<b>OBDELIXMsoBarProtection</b> in Visual Basic).</para>
		/// </summary>
		[Description("Returns or sets the way the command bar is protected from user customization.")]
		[Browsable(true)]
		[DefaultValue(OBDELIXMsoBarProtection.obdelixMsoBarNoProtection)]
		public virtual OBDELIXMsoBarProtection Protection
		{
			get => IsConnected ? commandBar.Protection : protection;
      set
			{
				// While an advanced control is on the bar, only obdelixMsoBarNoChangeDock can be set.
				// Any other protection value is ignored.
				if(value!=OBDELIXMsoBarProtection.obdelixMsoBarNoChangeDock)
					if(IsAdvancedControlExists())
						return;
				try
				{
					if(IsConnected)
						commandBar.Protection = value;
					protection = value;
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Returns or sets a the row index position (in pixels) of the command bar. 
		/// <para>Read / write <see cref="T:System.Int32" />(<b>Integer</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[Description("The row index of the command bar.")]
		[DefaultValue(-1)]
		public virtual int RowIndex
		{
			get
			{
				if(IsConnected)
					return commandBar.RowIndex;
				else
					return rowIndex;
			}
			set
			{
				try
				{
					// -1 is the "not set" marker that UpdateCommandBarObj skips. Values below it
					// are ignored.
					if(value >= -1)
					{
						if(IsConnected)
							commandBar.RowIndex = value;
						rowIndex = value;
					}
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Returns True if this command bar control is temporary. Temporary command bars are deleted when the add-in is unloaded or disconnected.
		/// <para>Read / write <see cref="T:System.Boolean" />(<b>Boolean</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[Description("Makes the new command bar temporary.")]
		[DefaultValue(false)]
		public bool Temporary
		{
			get => temporary;
			// Propagates to every current control so that the bar and its controls share one
			// lifetime.
			set
			{
				temporary = value;
				for (int i = 0; i < Controls.Count; i++)
					Controls[i].Temporary = temporary;
			}
		}
		/// <summary>
		/// Returns or sets a value that determines whether the command bar is visible. The Visible property applies
		/// to the standard, menu bar, and shortcut menu command bar types.
		/// <para>Read / write <see cref="T:System.Boolean" />(<b>Boolean</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[Description("Shows / hides the command bar.")]
		[DefaultValue(true)]
		public virtual bool Visible
		{
			get => IsConnected ? commandBar.Visible : visible;
      set
			{
				try
				{
					if(IsConnected)
						commandBar.Visible = !Enabled ? false : value;
					visible = !Enabled ? false : value;
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Returns or sets the description of the command bar.
		/// <para>Read / write <see cref="T:System.String" />(<b>String</b> in Visual Basic).</para>
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("the description of the command bar.")]
		public virtual string Description
		{
			get => description;
      set => description=value;
    }

		/// <summary>
		/// Indicates whether the command bar is marked for using in the Ribbon UI. Only applicable for COM add-ins. 
		/// <para>Read / write <see cref="T:System.Boolean" />(<b>Boolean</b> in Visual Basic).</para>
		/// </summary>
		[DefaultValue(false)]
		[Browsable(true)]
		[Description("True if the command bar will be shown in the Ribbon UI.")]
		public virtual bool UseForRibbon
		{
			get => ribbonSupport;
      set => ribbonSupport= value;
    }

    #region NotBrowsableProperties
    /// <summary>
    /// Contains internal implementation. Do not use.
    /// </summary>
    [Browsable(false)]
		[DefaultValue(false)]
		public bool AdaptiveMenu
		{
			get => IsConnected ? commandBar.AdaptiveMenu : adaptiveMenu;
      set
			{
				try
				{
					if(IsConnected)
						commandBar.AdaptiveMenu = value;
					adaptiveMenu = value;
				}
				catch(Exception){}
			}
		}

		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[Browsable(false)]
		public virtual bool BuiltIn => IsConnected && commandBar.BuiltIn;

    /// <summary>
		/// Returns or sets a Unicode string used to refer to the command bar locally.
		/// </summary>
		/// <returns>
		/// The command bar name in the current language.
		/// </returns>
		[DefaultValue("")]
		[Browsable(false)]
		public string CommandBarNameLocal
		{
			get => IsConnected ? commandBar.NameLocal : commandBarNameLocal;
      set
			{
				try
				{
					if(IsConnected)
						commandBar.NameLocal = value;
					commandBarNameLocal = value;
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		public string Context
		{
			get => IsConnected ? commandBar.Context : context;
      set
			{
				try
				{
					if(IsConnected)
						commandBar.Context = value;
					context = value;
				}
				catch(Exception){}
			}
		}
    /// <summary>
    /// Contains internal implementation. Do not use.
    /// </summary>
   	[DefaultValue(0)]
		[Browsable(false)]
		public int Height => IsConnected ? commandBar.Height : height;

    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			// Reports 0 while disconnected.
			get => IsConnected ? commandBar.Index : 0;
    }

    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[Browsable(false)]
		public object ParentObj => IsConnected ? commandBar.Parent : null;

    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int Width => IsConnected ? commandBar.Width : width;

    #endregion
		/// <summary>
		/// Returns or sets an object that represents the host application's command bar. Read/write.
		/// Topics: Microsoft.Office.Core.ICommandBar.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public object CommandBarObj
		{
			get => commandBar;
      set=>Connect(value);
    }

		/// <summary>
		/// Indicates that the add-in successfully found and connected to the command bar. 
		/// <para>Read-only <see cref="T:System.Boolean" />(<b>Boolean</b> in Visual Basic).</para>
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		public bool IsConnected
		{
			get
			{
        // The probe reads InstanceId because a call on a host object that has gone away throws. On
        // failure the bar is looked up again by name, so this getter can swap CommandBarObj as a
        // side effect.
        if(isConnectedCommandBar)
        {
          try
          {
            ICommandBar cb = CommandBarObj as ICommandBar;
            _=cb.InstanceId;
          }
          catch
          {
            TryReconnect();
          }
        }
				return isConnectedCommandBar;
			}
		}

		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal bool _IsConnected
		{
			get
			{
        // Same probe as IsConnected, but a dead bar only yields false here. Nothing is looked up
        // again and the connected flag is left as it was.
        if(isConnectedCommandBar)
        {
          try
          {
            ICommandBar cb = CommandBarObj as ICommandBar;
            _=cb.InstanceId;
          }
          catch
          {
            return false;
          }
        }
				return isConnectedCommandBar;
			}
		}

    internal bool IsCollectionExists
    {
      get
      {
        // Uses _IsConnected, so it never causes a reconnect. It returns false when the host
        // throws.
        if (_IsConnected)
          try{return commandBar.Controls!=null;}
          catch{};
        return false;
      }
    }

    #region Connection controls implementation
    protected virtual void Connect(object commandBar)
		{
			// Disconnect comes before the COM reference is released. A null value, or one that is
			// not an ICommandBar, leaves the component disconnected and releases the previous bar.
			if(this.commandBar != null)
			{
				Disconnect();
				Globals.ReleaseComObject(this.commandBar);
			}

			this.commandBar = commandBar as ICommandBar;
			if(this.commandBar !=null)
				isConnectedCommandBar = true;
		}

		protected virtual void Disconnect() => isConnectedCommandBar = false;

    #endregion
		private void ApplyChanges(string regKey)
		{
			try
			{
				using(OBDELIXRegistry rkCommonState = OBDELIXRegistry.CurrentUser.CreateKey(regKey))
				{
					if(rkCommonState.CurrentKey != null)
					{
						// The unnamed default value holds the bar name. UpdateCounter is stored so
						// that the next IsKeyChanged call sees this version as already applied.
						rkCommonState.CurrentKey.SetValue("",this.CommandBarName);
						rkCommonState.CurrentKey.SetValue("UpdateCounter", this.UpdateCounter);
						rkCommonState.CurrentKey.SetValue("InPublisherPresent", 1);
					}
				}
			}
			catch{}
		}
		/// <summary>
		/// Returns True if key is changed
		/// </summary>
		private bool IsKeyChanged(string regKey)
		{
			// Starts as "changed", so a missing key, a missing UpdateCounter value or any registry
			// error all cause a full update. Example: stored 3 and UpdateCounter 4 gives true;
			// stored 4 gives false.
			bool result = true;
			try
			{
				using(OBDELIXRegistry rkCommonState = OBDELIXRegistry.CurrentUser.CreateKey(regKey))
				{
					if(rkCommonState.CurrentKey != null)
					{
						object oldValue = rkCommonState.CurrentKey.GetValue("UpdateCounter", null);
						if(oldValue != null)
							result = Convert.ToInt32(rkCommonState.CurrentKey.GetValue("UpdateCounter")) != updateCounter;
					}
				}
			}
			catch {}
			return result;
		}

		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		public virtual void UpdateCommandBarObj(OBDELIXAddinModule addinModule)
		{
			if (addinModule != null)
				this.addinModule = addinModule;

			if(!IsConnected)
				return;

			// Enabled goes first because the Visible setter forces false while disabled. Visible
			// is reapplied only when enabled.
			Enabled = enabled;
			if(Enabled)
				Visible = visible;

			Protection = protection;
			Position = position;
			// -1 means "not set", so the host keeps its own placement for that coordinate.
			if(commandBarLeft != -1)
				Left = commandBarLeft;
			if(commandBarTop != -1)
				Top = commandBarTop;
			if(rowIndex != -1)
				RowIndex = rowIndex;
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal bool SetProperties(string regKey, bool forceUpdate)
		{
			//updating info if command bar is Temporary or properties are changed (or forceUpdate is true)
			bool result = (Temporary || forceUpdate || IsKeyChanged(regKey + @"\CommandBars\" + CommandBarTag));
			if(result)
			{
				UpdateCommandBarObj(addinModule);
				if(!Temporary)
					ApplyChanges(regKey + @"\CommandBars\" + CommandBarTag);
			}
			return result;
		}
		private void ClearLostControls(ICommandBarControls collection)
		{
			try
			{
				// Office control collections are 1-based. Walking from Count down to 1 keeps the
				// indexes still to visit valid as items are deleted.
				for(int c = collection.Count; c>0; c--)
				{
					// A popup's children are cleared before the popup itself is deleted. A failure
					// inside one popup is swallowed, but a failure in the outer loop stops the
					// remaining deletions.
					if(collection[c].Type == MsoControlType.msoControlPopup)
					{
						try
						{
              ICommandBarPopup popup = collection[c] as ICommandBarPopup;
              if (popup != null)
              {
                if (popup.Controls != null)
                  ClearLostControls(popup.Controls);
              }
						}
						catch{}
					}
					collection[c].Delete(false);
				}
			}
			catch{}
		}
		private void FinalizeCommandBar(bool deleteFromContainer)
		{
			if(addinModule!=null)
			{
				// The component counts as disconnected from here on, even though the field still
				// holds the bar for the deletion below.
				Disconnect();
				//command bar will be deleted if it is user-defined and obdelix_dm_UserClosed
				if(addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed && 
					!commandBar.BuiltIn)
				{
					if(deleteFromContainer)
						addinModule.DeleteFromContainer(this);
					if(IsCollectionExists)
						ClearLostControls(commandBar.Controls);
					commandBar.Delete ();
				}
			}
		}
		internal virtual void Delete(bool deleteFromContainer)
		{
      try{
				if(IsConnected)
					FinalizeCommandBar(deleteFromContainer);
			}
			finally
			{
				// Clearing CommandBarObj releases the COM reference and leaves the component
				// disconnected even when finalization fails.
				CommandBarObj = null;
			}
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal void UninstallControl(OBDELIXCommandBarControl control)
		{
			// Controls are removed from the host only when the user closes the add-in. At any
			// other time this call does nothing.
			if(addinModule!=null && addinModule.DisconnectMode==OBDELIXDisconnectMode.obdelix_dm_UserClosed)
			{
				// Popups with an _Id other than 1 are found by id. All other controls are found by
				// type and tag. Each search looks in this bar first, then anywhere in the host.
				if(control is OBDELIXCommandBarPopup && control._Id!=1)
				{
					control.ControlObj = addinModule.FindControlObj(commandBar, MsoControlType.msoControlPopup, control._Id);
          if(control.ControlObj == null)
            control.ControlObj = addinModule.FindControlObj(control._ControlType, control._Id);
				}
				else
				{
					control.ControlObj = addinModule.FindControlObj(commandBar, control._ControlType, control._ControlTag);
          if(control.ControlObj == null)
            control.ControlObj = addinModule.FindControlObj(control._ControlType, control._ControlTag);
				}
				// A popup is uninstalled even if it was not found, so its own children are
				// handled. Other controls are deleted only when found.
				if(control is OBDELIXCommandBarPopup)
					(control as OBDELIXCommandBarPopup).Uninstall();
				else if(control.ControlObj!=null)
					control.Delete(false);
			}
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal void Uninstall(bool deleteFromContainer)
		{
			if(addinModule!=null)
			{
				// The bar is found again by name so that controls can be removed even when it was
				// never connected in this session.
				CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
				// Runs in reverse order, from last control to first.
				for(int c=Controls.Count - 1 ; c>=0 ; c--)
					UninstallControl(Controls[c]);
				Delete(deleteFromContainer);
			}
		}
		/// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal void SetVisible(bool state)
		{
			enabled = state;
			visible = state;
		}

    internal virtual void DoBeforeAddControls()
    {
    }
    
    /// <summary>
		/// Contains internal implementation. Do not use.
		/// </summary>
		internal void ReconnectControls()
		{
			bool wasAdding = false;
			if(addinModule != null)
			{
				object controlObj = null;
        if(!_IsConnected)
        	CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
        DoBeforeAddControls();
        for(int i=0 ; i<Controls.Count; i++)
        {
          OBDELIXCommandBarControl cc = Controls[i];
          if(cc is OBDELIXCommandBarPopup && cc._Id!=1)
          {
            controlObj = addinModule.FindControlObj(CommandBarObj, MsoControlType.msoControlPopup, cc._Id);
            if(controlObj==null)
            	controlObj = AddinModule.FindControlObj(MsoControlType.msoControlPopup, cc._Id);
          }
          else
          {
            // A control found neither on this bar nor elsewhere in the host is added. It is then
            // looked up on this bar again so that the new host object is bound.
            controlObj=addinModule.FindControlObj(CommandBarObj, cc._ControlType, cc._ControlTag);
            if(controlObj==null)
            {
              controlObj=addinModule.FindControlObj(cc._ControlType, cc._ControlTag);
              if(controlObj==null)
              {
                AddinModule.InternalAddControl(cc, this, null, true, false);
                controlObj=addinModule.FindControlObj(CommandBarObj, cc._ControlType, cc._ControlTag);
                wasAdding = true;
              }
            }
          }
          if(cc is OBDELIXCommandBarPopup)
          {
            cc.AddinModule = AddinModule;
            cc.ControlObj = controlObj;
          	((OBDELIXCommandBarPopup)cc).ReconnectControls(this);
          }
          else if(cc is OBDELIXCommandBarAdvancedControl)
          {
            // wasAdding is not reset inside the loop. After the first control is added, no later
            // advanced control in this pass gets UpdateControlObj.
            if(!wasAdding)
            {
              OBDELIXCommandBarAdvancedControl ac = cc as OBDELIXCommandBarAdvancedControl;
              if(ac.Control!=null)
                ac.UpdateControlObj(addinModule);
            }
          }
          else
          {
            cc.AddinModule = AddinModule;
            cc.ControlObj = controlObj;
            // InitComboBox runs only after the control has bound to a live host object.
            if(cc is OBDELIXCustomCommandBarComboBox && cc._IsConnected)
              ((OBDELIXCustomCommandBarComboBox)cc).InitComboBox();
          }
        }
			}  
		}
		internal void CheckControls()
		{
			if(addinModule == null)
				return;
			// This check applies only when the host is Word.
			if(AddinModule.HostType!=OBDELIXOfficeHostApp.ohaWord)
				return;
			for(int i=0 ; i<Controls.Count; i++)
			{
				OBDELIXCommandBarControl cc = Controls[i];
				if(cc is OBDELIXCustomCommandBarComboBox)
				{
					cc.AddinModule = AddinModule;
					// The value is discarded. Only the work done by the getter matters.
					bool r = cc.IsConnected;
				}
				else if(cc is OBDELIXCommandBarPopup)
					((OBDELIXCommandBarPopup)cc).CheckControls();
			}
		}

    /// <summary>
    /// Contains internal implementation. Do not use.
    /// </summary>
    internal void TryReconnect()
    {
      try
      {
        // Uses the field rather than CommandBarName. The property getter calls IsConnected, which
        // would run this lookup again while the old bar is still flagged as connected.
        CommandBarObj = addinModule.FindCommandBarObj(commandBarName);
      }
      catch{}
    }
  }
	#endregion
}
