/*
 * Wraps Office command bar controls for an add-in module. A built-in control component hooks a
 * native control's Click or Change event and forwards it to Action or ActionEx handlers. Two
 * collections, one for a command bar and one for a popup, validate Add requests, reuse a wrapper
 * registered under the same control tag, find or create the Office control, configure the wrapper
 * and then list it. OnInsertComplete binds each listed item to its collection and add-in module.
 * Clear and RemoveAt dispose items instead of removing them from the list. A string collection and
 * a folder page collection follow the same list pattern.
 */
using System;
using System.ComponentModel;
using Microsoft.Office.Core;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ObroVik.MSO
{
	
	/// <summary>
	/// Component bound to one built-in Office control through ControlObj. Buttons forward Click,
	/// and combo boxes forward Change, to the Action and ActionEx subscribers. Uninstall can later
	/// find the control again by Id and reset it.
	/// </summary>
	[ComVisible(false)]
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof(OBDELIXBuiltInControl), @"BuiltinControl.bmp")]
	[ToolboxItem(false)]
	[Designer(@"ObroVik.Design.OBDELIXBuiltInControlDesigner, ObroVik.Design")]
	public sealed class OBDELIXBuiltInControl : System.ComponentModel.Component
	{
		#region Container Region
		private System.ComponentModel.Container components = null;
		private OBDELIXCommandBar commandBar = null;
		private bool disableStandardAction = false;
		/// <summary>
		/// Replaced by a fresh GUID string in InitializeComponent, so each instance starts with a
		/// distinct tag until ControlTag is assigned.
		/// </summary>
		private string officeTag = "";
		/// <summary>
		/// Starts at 1 and the Id setter never lets it drop below 1. Uninstall treats 1 as having
		/// no built-in control to reset.
		/// </summary>
		private int id = 1;
		/// <summary>
		/// The COM control currently held. Dispose releases it, and Connect releases it when a new
		/// one is assigned.
		/// </summary>
		private ICommandBarControl control = null;
		/// <summary>
		/// Set only when Connect subscribed to a Click or Change event. Disconnect unsubscribes
		/// only while it is true.
		/// </summary>
		private bool isConnectedControl = false;
		private OBDELIXAddinModule addinModule = null;
		private OBDELIXAction_EventHandler actionHandler = null;
		private OBDELIXActionEx_EventHandler actionExHandler = null;
		#endregion

		public OBDELIXBuiltInControl (System.ComponentModel.IContainer container)
		{
			// Adding to the container lets the container dispose this component when the container
			// itself is disposed.
			container.Add(this);
			InitializeComponent();
		}
		public OBDELIXBuiltInControl ()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// The COM release runs only on an explicit Dispose. On the finalizer path (disposing
			// false) no managed references are touched.
			if( disposing )
			{
				if (control != null)
					Globals.ReleaseComObject(control);
				commandBar = null;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.officeTag = System.Guid.NewGuid().ToString();
		}
		#endregion

		#region Public properties
		[Browsable(true)]
		[Description("Returns or sets the OBDELIXCommandBar object the command bar control is located on.")]
		public OBDELIXCommandBar CommandBar
		{
			get
			{
				return this.commandBar;
			}
			set
			{
				this.commandBar = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(false)]
		[Description("True if the standard action of the built-in command bar control is disabled.")]
		public bool DisableStandardAction
		{
			get
			{
				return this.disableStandardAction;
			}
			set
			{
				this.disableStandardAction = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(1)]
		[Description("Returns or sets an integer that specifies the built-in control.")]
		[RefreshProperties(RefreshProperties.All)]
		public int Id
		{
			get
			{
				return this.id;
			}
			// Values of zero or below are stored as 1. For example, setting -5 or 0 leaves Id at
			// 1.
			set
			{
				this.id = value;
				if(this.id <= 0)
				{
					this.id = 1;
				}
			}
		}

		[Browsable(true)]
		[Description("Returns or sets a string value that uniquely identifies the command bar control.")]
		[Editor(@"ObroVik.Design.OBDELIXNewGuidEditor, ObroVik.Design", @"System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverter(@"ObroVik.Design.OBDELIXNewGuidConvertor, ObroVik.Design")]
		public string ControlTag
		{
			get
			{
				return officeTag;
			}
			set
			{
				officeTag = value;
			}
		}

		/// <summary>
		/// Internal read-only view of the same tag that ControlTag exposes.
		/// </summary>
		internal string _ControlTag
		{
			get
			{
				return officeTag;
			}
		}
		[Browsable(false)]
		[DefaultValue(false)]
		public bool IsConnected
		{
			get
			{
				return isConnectedControl;
			}
		}

		#endregion

		[Browsable(false)]
		[DefaultValue(null)]
		public object ControlObj
		{
			// Assigning runs Connect, which first unhooks and releases any previous control.
			// Assigning null, or an object that is not an ICommandBarControl, leaves nothing
			// connected.
			set
			{
				Connect(value);
			}
			get
			{
				return this.control;
			}
		}

		internal OBDELIXAddinModule AddinModule
		{
			get
			{
				return addinModule;
			}
			set
			{
				addinModule = value;
			}
		}

		/// <summary>
		/// Only replaces the stored add-in module, and a null argument keeps the current one. No
		/// control is looked up or reconnected here.
		/// </summary>
		public void UpdateControlObj(OBDELIXAddinModule addinModule)
		{
			if (addinModule != null)
				this.addinModule = addinModule;
		}

		#region Control events

		/// <summary>
		/// If any ActionEx subscriber exists it takes precedence and Action subscribers are not
		/// called. With neither, handled is left as the host passed it. Handler exceptions go to
		/// the add-in module's DoError rather than back into the COM event.
		/// </summary>
		private void OnButtonClick(ICommandBarButton button, ref bool handled)
		{
			if (actionExHandler != null)
			{
				OBDELIXCancelEventArgs evt = new OBDELIXCancelEventArgs();
				try
				{
					actionExHandler(this, evt);
				}
				catch (System.Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally
				{
					// Runs in finally, so the host receives whatever Cancel value the handler set
					// before any exception.
					handled = evt.Cancel;
				}
			}
			else
				if (actionHandler != null)
				try
				{
					actionHandler(this);
				}
				catch (System.Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally
				{
					// With only Action subscribers, DisableStandardAction alone decides whether
					// the host's own action is suppressed.
					handled = this.disableStandardAction;
				}
			// The event's button argument is released on every click, whether or not any handler
			// ran.
			Globals.ReleaseComObject(button);
		}
		/// <summary>
		/// Combo box changes raise only Action; ActionEx and DisableStandardAction are not
		/// consulted here.
		/// </summary>
		private void OnControlChange(ICommandBarComboBox combo)
		{
			if (actionHandler !=null)
				try
				{
					actionHandler(this);
				}
				catch (System.Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			Globals.ReleaseComObject(combo);
		}
		private void Connect(object control)
		{
			// The old control is unhooked and released before the new one is stored, so only one
			// COM reference is held at a time.
			if (this.control != null)
			{
				Disconnect();
				Globals.ReleaseComObject(this.control);
			}
			this.control = control as ICommandBarControl;
			
			if (this.control != null )
			{
				// The button interface is checked first, so a control exposing both event
				// interfaces only gets its Click hooked. A control exposing neither is stored but
				// stays unconnected.
				if (this.control is _ICommandBarButtonEvents_Event)
				{
					(this.control as _ICommandBarButtonEvents_Event).Click += new _CommandBarButtonEvents_ClickEventHandler(this.OnButtonClick);
					this.isConnectedControl = true;
				}
				else if (this.control is _ICommandBarComboBoxEvents_Event)
				{
					(this.control as _ICommandBarComboBoxEvents_Event).Change += new _CommandBarComboBoxEvents_ChangeEventHandler(this.OnControlChange);
					this.isConnectedControl = true;					
				}
			}
		}
		internal void Disconnect()
		{
			if (isConnectedControl)
			{
				try
				{
					// A newly built delegate can remove the earlier one because delegates compare
					// equal by target and method.
					if (this.control is _ICommandBarButtonEvents_Event)
					{
						(this.control as _ICommandBarButtonEvents_Event).Click -= new _CommandBarButtonEvents_ClickEventHandler(this.OnButtonClick);
					}
					else if (this.control is _ICommandBarComboBoxEvents_Event)
					{
						(this.control as _ICommandBarComboBoxEvents_Event).Change -= new _CommandBarComboBoxEvents_ChangeEventHandler(this.OnControlChange);
					}
				}
				catch {}
				// Cleared after the empty catch, so the flag resets even when unsubscribing
				// throws.
				isConnectedControl = false;
			}
		}

		#endregion

		/// <summary>
		/// Resets a built-in control only when an add-in module is set, Id is not 1 and
		/// DisableStandardAction is true. It searches the assigned command bar, or, without one,
		/// all of the application's command bars.
		/// </summary>
		internal void Uninstall()
		{
			if (this.addinModule == null || this.id == 1)
				return;
			if (this.DisableStandardAction)
			{
				if (this.commandBar != null)
				{
					if (!this.commandBar.IsConnected)
						this.commandBar.CommandBarObj = this.addinModule.FindCommandBarObj(this.commandBar.CommandBarName);
					if (this.commandBar._IsConnected)
						this.ControlObj = (this.commandBar.CommandBarObj as ICommandBar).FindControl(
							System.Type.Missing, this.id, System.Type.Missing, System.Type.Missing, true);
				}
				else
				{
					if (this.addinModule.CommandBarsObj == null)
						this.addinModule.CommandBarsObj = this.addinModule.GetAppCommandBars();
					if (this.addinModule.CommandBarsObj != null)
						this.ControlObj =
							(this.addinModule.CommandBarsObj as _ICommandBars).FindControl(
								System.Type.Missing, this.id, System.Type.Missing, System.Type.Missing);
				}
				// True only if the control found is a button or combo box, since Connect marks
				// nothing else as connected.
				if (this.IsConnected)
				{
					(this.ControlObj as ICommandBarControl).Reset();
					// Setting null disconnects and releases the reset control.
					this.ControlObj = null;
				}
			}
		}

		#region Event declarations
		[Description("Occurs before the host application begins the standard action of the built-in control.")]
		public event OBDELIXAction_EventHandler Action
		{
			// Synchronized accessors lock on the instance, so concurrent subscriptions do not lose
			// handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.actionHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.actionHandler -= value;
			}
		}
		[Description("Occurs before the host application begins the standard action of the built-in control.")]
		public event OBDELIXActionEx_EventHandler ActionEx
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.actionExHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.actionExHandler -= value;
			}
		}
		#endregion
	}


	#region OBDELIXBaseControlCollection
	/// <summary>
	/// Shared list logic for control collections. Subclasses supply the owner, typed creation, tag
	/// lookups and the owner-side uninstall step used by Remove.
	/// </summary>
	[ComVisible(false)]
	public abstract class OBDELIXBaseControlCollection : System.Collections.CollectionBase
	{
		public abstract object Owner {get;}
		public abstract OBDELIXCommandBarControl Add(System.Type controlType, string controlTag, int id, int before, bool temporary);
		public abstract OBDELIXCommandBarControl GetControlByTag(string tag, bool recursive);
		public abstract OBDELIXCommandBarControl GetControlByControlTag(string controlTag, bool recursive);
		protected abstract void RemoveControl(OBDELIXCommandBarControl control);
		public OBDELIXCommandBarControl this[int index]
		{
			get
			{
				return (OBDELIXCommandBarControl)(List[index]);
			}
		}

		/// <summary>
		/// A control already present is returned without a second entry. List.Add goes through
		/// CollectionBase, which calls OnInsertComplete.
		/// </summary>
		public OBDELIXCommandBarControl Add(OBDELIXCommandBarControl control)
		{
			if(List.Contains(control))
				return control;
			else if(List.Add(control) >= 0)
				return control;
			
			return null;
		}
		public OBDELIXCommandBarControl Add(System.Type controlType)
		{
			// Uses a new GUID tag, Id 1, Before 0 (no position) and a non-temporary control.
			return Add(controlType, System.Guid.NewGuid().ToString(), 1, 0, false);
		}
		public void Clear()
		{
			while( List.Count > 0 ) this[0].Dispose();
		}
		public void RemoveAt(int index)
		{
			// Out-of-range indexes are ignored without an exception.
			if (index >= 0 && index < Count)
				this[index].Dispose();
		}
		public int IndexOf(OBDELIXCommandBarControl control)
		{
			return List.IndexOf(control);
		}
		public bool Contains(Object control)
		{ 
			return List.Contains(control);
		}
		public void Remove(OBDELIXCommandBarControl control)
		{			
			// The owner's uninstall step runs while the control is still listed. The control is
			// then detached and finally dropped. A control that is not listed is a no-op.
			if(List.IndexOf(control) != -1)
			{
				RemoveControl(control);
				control.SetCollection(null);
				List.Remove(control);
			}
		}
		/// <summary>
		/// Lets subclass Dispose methods run their cleanup only once.
		/// </summary>
		protected bool disposed = false;
	}
	#endregion
	#region OBDELIXCommandBarControlCollection
	/// <summary>
	/// Controls placed on an OBDELIXCommandBar. Add creates or reuses the Office control on that
	/// bar.
	/// </summary>
	[ComVisible(false)]
	public sealed class OBDELIXCommandBarControlCollection : OBDELIXBaseControlCollection, System.IDisposable
	{
		private OBDELIXCommandBar owner = null;

		#region Constuctor
		public OBDELIXCommandBarControlCollection(OBDELIXCommandBar commandBar)
		{
			owner = commandBar;

		}
		/// <summary>
		/// The finalizer runs the same Dispose, so controls still listed are disposed if the
		/// collection was never disposed explicitly.
		/// </summary>
		~OBDELIXCommandBarControlCollection()
		{
			Dispose();
		}
		#endregion
	
		/// <summary>
		/// The first call disposes every listed control through Clear. Later calls only suppress
		/// finalization.
		/// </summary>
		public void Dispose()
		{
			if (!disposed)
			{
				this.disposed = true;
				Clear();
			}
			System.GC.SuppressFinalize(this);
		}
		public override object Owner
		{
			get
			{
				return owner;
			}
		}
		/// <summary>
		/// For example, Add(typeof(OBDELIXCommandBarButton), "t1", 1, 0, false) picks
		/// msoControlButton and reuses the wrapper registered as "t1" or makes a new button. It
		/// looks for an Office control tagged "t1" on this bar, then anywhere, and otherwise
		/// creates one with Id and Before omitted.
		/// </summary>
		public override OBDELIXCommandBarControl Add(System.Type controlType, string controlTag, int id, int before, bool temporary)
		{
			// The bar must be connected and its add-in module must have a container, because the
			// wrapper is added to that container below.
			if (!owner.IsConnected || owner.AddinModule == null || owner.AddinModule.GetContainer() == null)			
				throw new System.ApplicationException("The '" + owner.CommandBarName + "' command bar is not connected.");

			if (null == controlTag || String.Empty == controlTag)
				throw new System.ApplicationException("The 'ControlTag' field can not be empty.");

			if (id < 1)
				throw new System.ApplicationException("The 'Id' field can not be less than 1.");

			if (before < 0)
				throw new System.ApplicationException("The 'Before' field can not be less than 0.");

			// Stays a plain button type for the generic and advanced control cases, which do not
			// set a type.
			MsoControlType officeControlType = MsoControlType.msoControlButton; 
			// A wrapper already registered under this tag is reused instead of a new object being
			// created.
			OBDELIXCommandBarControl consumerControl = owner.AddinModule.GetControlTagList()[controlTag] as OBDELIXCommandBarControl;
			ICommandBar commandBarObj = owner.CommandBarObj as ICommandBar;
			// Types are matched by simple name only. The default case shows an error box but keeps
			// any wrapper found by tag, so processing can still continue.
			switch (controlType.Name)
			{
				case "OBDELIXCommandBarButton":
					officeControlType = MsoControlType.msoControlButton;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarButton();
					break;
				case "OBDELIXCommandBarComboBox":
					officeControlType = MsoControlType.msoControlComboBox;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarComboBox();
					break;
				case "OBDELIXCommandBarDropDownList":
					officeControlType = MsoControlType.msoControlDropdown;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarDropDownList();
					break;
				case "OBDELIXCommandBarEdit":
					officeControlType = MsoControlType.msoControlEdit;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarEdit();
					break;
				case "OBDELIXCommandBarPopup":
					officeControlType = MsoControlType.msoControlPopup;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarPopup();
					break;
				case "OBDELIXCommandBarControl":
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarControl();
					break;
				case "OBDELIXCommandBarAdvancedControl":
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarAdvancedControl();
					break;
				default:
					System.Windows.Forms.MessageBox.Show("Unsupported type.", @"ObroVik .NET",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
					break;
			}
			if (null != consumerControl)
			{
				ICommandBarControl officeControlObj = null;
				try
				{
					// A built-in popup (Id above 1) is located by Id, on this bar first and then
					// anywhere. It is never created here.
					if (consumerControl is OBDELIXCommandBarPopup && 1 < id)
					{
						officeControlObj = owner.AddinModule.FindControlObj(commandBarObj, MsoControlType.msoControlPopup, id) as ICommandBarControl;
						if (null == officeControlObj)
							officeControlObj = owner.AddinModule.FindControlObj(MsoControlType.msoControlPopup, id) as ICommandBarControl;
					}
					else
					{
						officeControlObj = owner.AddinModule.FindControlObj(commandBarObj, officeControlType, controlTag) as ICommandBarControl;

						if (null == officeControlObj)
						{
							officeControlObj = owner.AddinModule.FindControlObj(officeControlType, controlTag) as ICommandBarControl;
							// A control is created only when the owner reports an existing
							// Controls collection. An Id above 1 creates a copy of that built-in
							// control, and Before 0 appends at the end.
							if (null == officeControlObj && owner.IsCollectionExists)
							{
								officeControlObj = commandBarObj.Controls.Add(officeControlType,
									1 < id ? (object)id : System.Type.Missing, "",
									0 == before ? System.Type.Missing : (object)before,
									owner.Temporary || temporary);
							}
						}
					}

					if (null != officeControlObj)
					{
						// Module and tag are set before the wrapper joins the module's container.
						// The Office object is attached only after Before, Temporary and Id, and
						// the Office tag is pushed last.
						consumerControl.AddinModule = owner.AddinModule;
						consumerControl.ControlTag = controlTag;
						owner.AddinModule.AddToContainer(consumerControl);
						consumerControl.Before = before;
						consumerControl.Temporary = owner.Temporary || temporary;
						consumerControl.Id = id;
						consumerControl.ControlObj = officeControlObj;
						consumerControl.UpdateOfficeTag();
						// Goes through the base Add, so a wrapper already listed is returned as
						// is.
						return Add(consumerControl);
					}
					else
					{
						// With no Office control found or created, the wrapper is disposed and
						// null is returned, even when the wrapper came from the tag list.
						if (null != consumerControl)
							consumerControl.Dispose();
					}
				}
				catch (System.Exception ex)
				{
					// Any failure disposes the wrapper and rethrows. With Id 3 the message begins
					// "The built-in control with Id=3". With Id 1 it names the ControlTag instead.
					if (consumerControl != null)
						consumerControl.Dispose();
					if (1 < id)
						throw new System.ApplicationException("The built-in control with Id=" + id.ToString() + " can not be added to a command bar: " + ex.Message);
					else
						throw new System.ApplicationException("The control with ControlTag=" + controlTag + " can not be added to a command bar: " + ex.Message);
				}
			}
			return null;
		}
		protected override void RemoveControl(OBDELIXCommandBarControl control)
		{
			// The owning bar performs the Office-side removal before Remove detaches the control.
			owner.UninstallControl(control);
		}
		/// <summary>
		/// Linear scan in list order. With recursive true, each non-matching popup is searched
		/// depth-first before later siblings. Returns null when nothing matches.
		/// </summary>
		public override OBDELIXCommandBarControl GetControlByTag(string tag, bool recursive)
		{
			OBDELIXCommandBarControl aCtrl = null;
			for (int i = 0; i < Count; i++)
			{
				aCtrl = this[i];
				if (!Globals.CompareOBDELIXStrings(aCtrl.Tag, tag))
				{
					if (recursive && aCtrl is OBDELIXCommandBarPopup)
					{
						aCtrl = (aCtrl as OBDELIXCommandBarPopup).Controls.GetControlByTag(tag, true);
						if (aCtrl != null)
							return aCtrl;
					}
				}
				else
				{
					return this[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Same search order as GetControlByTag, compared on ControlTag instead of Tag.
		/// </summary>
		public override OBDELIXCommandBarControl GetControlByControlTag(string controlTag, bool recursive)
		{
			OBDELIXCommandBarControl aCtrl = null;
			for (int i = 0; i < Count; i++)
			{
				aCtrl = this[i];
				if (!Globals.CompareOBDELIXStrings(aCtrl.ControlTag, controlTag))
				{
					if (recursive && aCtrl is OBDELIXCommandBarPopup)
					{
						aCtrl = (aCtrl as OBDELIXCommandBarPopup).Controls.GetControlByControlTag(controlTag, true);
						if (aCtrl != null)
							return aCtrl;
					}
				}
				else
				{
					return this[i];
				}
			}
			return null;
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			// Values that are not OBDELIXCommandBarControl are listed but left unbound.
			OBDELIXCommandBarControl aCtrl = value as OBDELIXCommandBarControl;
			if (aCtrl != null)
			{
				aCtrl.SetCollection(this);
				aCtrl.AddinModule = owner.AddinModule;
			}
		}
		/// <summary>
		/// Shallow copy with the same owner. Each item is shared, and because insertion rebinds it,
		/// every item's collection now points at the copy.
		/// </summary>
		public OBDELIXCommandBarControlCollection Copy()
		{
			OBDELIXCommandBarControlCollection controls = new OBDELIXCommandBarControlCollection(owner);
			foreach (OBDELIXCommandBarControl item in List)
				controls.Add(item);
			return controls;
		}
	}
	#endregion
	#region OBDELIXCommandBarPopupControlCollection
	/// <summary>
	/// Controls inside an OBDELIXCommandBarPopup. Same flow as the command bar collection, but
	/// there is no advanced control type and new controls go into the popup's own Controls.
	/// </summary>
	[ComVisible(false)]
	[Editor(@"ObroVik.Design.OBDELIXCommandBarPopupControlCollectionEditor, ObroVik.Design", @"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[TypeConverter(@"ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
	public sealed class OBDELIXCommandBarPopupControlCollection : OBDELIXBaseControlCollection, System.IDisposable
	{
		private OBDELIXCommandBarPopup owner = null;

		#region Constuctor
		public OBDELIXCommandBarPopupControlCollection(OBDELIXCommandBarPopup commandBarPopup)
		{
			owner = commandBarPopup;

		}
		~OBDELIXCommandBarPopupControlCollection()
		{
			Dispose();
		}
		#endregion
	
		public void Dispose()
		{
			if (!disposed)
			{
				this.disposed = true;
				Clear();
			}
			System.GC.SuppressFinalize(this);
		}
		public override object Owner
		{
			get
			{
				return owner;
			}
		}
		/// <summary>
		/// Preconditions match the command bar version, except that the error message names the
		/// popup's Caption.
		/// </summary>
		public override OBDELIXCommandBarControl Add(System.Type controlType, string controlTag, int id, int before, bool temporary)
		{
			if (!owner.IsConnected || owner.AddinModule == null || owner.AddinModule.GetContainer() == null )
				throw new System.ApplicationException("The '" + owner.Caption + "' popup is not connected.");

			if (null == controlTag || String.Empty == controlTag)
				throw new System.ApplicationException("The 'ControlTag' field can not be empty.");

			if (id < 1)
				throw new System.ApplicationException("The 'Id' field can not be less than 1.");
			
			if (before < 0)
				throw new System.ApplicationException("The 'Before' field can not be less than 0.");

			MsoControlType officeControlType = MsoControlType.msoControlButton; 
			OBDELIXCommandBarControl consumerControl = owner.AddinModule.GetControlTagList()[controlTag] as OBDELIXCommandBarControl;
			// New controls are added to this popup object. The searches below use
			// owner.CommandBarObj instead.
			ICommandBarPopup commandBarObj = owner.ControlObj as ICommandBarPopup;
			switch (controlType.Name)
			{
				case "OBDELIXCommandBarButton":
					officeControlType = MsoControlType.msoControlButton;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarButton();
					break;
				case "OBDELIXCommandBarComboBox":
					officeControlType = MsoControlType.msoControlComboBox;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarComboBox();
					break;
				case "OBDELIXCommandBarDropDownList":
					officeControlType = MsoControlType.msoControlDropdown;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarDropDownList();
					break;
				case "OBDELIXCommandBarEdit":
					officeControlType = MsoControlType.msoControlEdit;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarEdit();
					break;
				case "OBDELIXCommandBarPopup":
					officeControlType = MsoControlType.msoControlPopup;
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarPopup();
					break;
				case "OBDELIXCommandBarControl":
					if (null == consumerControl)
						consumerControl = new OBDELIXCommandBarControl();
					break;
				default:
					System.Windows.Forms.MessageBox.Show("Unsupported type.", @"ObroVik .NET",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
					break;
			}
			if (null != consumerControl)
			{
				ICommandBarControl officeControlObj = null;
				try
				{
					if (consumerControl is OBDELIXCommandBarPopup && 1 < id)
					{
						officeControlObj = owner.AddinModule.FindControlObj(owner.CommandBarObj, MsoControlType.msoControlPopup, id) as ICommandBarControl;
						if (null == officeControlObj)
							officeControlObj = owner.AddinModule.FindControlObj(MsoControlType.msoControlPopup, id) as ICommandBarControl;
					}
					else
					{
						officeControlObj = owner.AddinModule.FindControlObj(owner.CommandBarObj, officeControlType, controlTag) as ICommandBarControl;

						if (null == officeControlObj)
						{
							officeControlObj = owner.AddinModule.FindControlObj(officeControlType, controlTag) as ICommandBarControl;
							if (null == officeControlObj && owner.IsCollectionExists)
							{
								officeControlObj = commandBarObj.Controls.Add(officeControlType,
									1 < id ? (object)id : System.Type.Missing, "",
									0 == before ? System.Type.Missing : (object)before,
									owner.Temporary || temporary);
							}
						}
					}

					if(null != officeControlObj)
					{
						consumerControl.AddinModule = owner.AddinModule;
						consumerControl.ControlTag = controlTag;
						owner.AddinModule.AddToContainer(consumerControl);
						consumerControl.Before = before;
						consumerControl.Temporary = owner.Temporary || temporary;
						consumerControl.Id = id;
						consumerControl.ControlObj = officeControlObj;
						consumerControl.UpdateOfficeTag();
						return Add(consumerControl);
					}
					else
					{
						if (null != consumerControl)
							consumerControl.Dispose();
					}
				}
				catch (System.Exception ex)
				{
					if (consumerControl != null)
						consumerControl.Dispose();
					if (1 < id)
						throw new System.ApplicationException("The built-in control with Id=" + id.ToString() + " can not be added to a command bar: " + ex.Message);
					else
						throw new System.ApplicationException("The control with ControlTag=" + controlTag + " can not be added to a command bar: " + ex.Message);
				}
			}
			return null;
		}
		protected override void RemoveControl(OBDELIXCommandBarControl control)
		{
			owner.UninstallControl(control);
		}
		public override OBDELIXCommandBarControl GetControlByTag(string tag, bool recursive)
		{
			OBDELIXCommandBarControl aCtrl = null;
			for (int i = 0; i < Count; i++)
			{
				aCtrl = this[i];
				if (!Globals.CompareOBDELIXStrings(aCtrl.Tag, tag))
				{
					if (recursive && aCtrl is OBDELIXCommandBarPopup)
					{
						aCtrl = (aCtrl as OBDELIXCommandBarPopup).Controls.GetControlByTag(tag, true);
						if (aCtrl != null)
							return aCtrl;
					}
				}
				else
				{
					return this[i];
				}
			}
			return null;
		}
		public override OBDELIXCommandBarControl GetControlByControlTag(string controlTag, bool recursive)
		{
			OBDELIXCommandBarControl aCtrl = null;
			for (int i = 0; i < Count; i++)
			{
				aCtrl = this[i];
				if (!Globals.CompareOBDELIXStrings(aCtrl.ControlTag, controlTag))
				{
					if (recursive && aCtrl is OBDELIXCommandBarPopup)
					{
						aCtrl = (aCtrl as OBDELIXCommandBarPopup).Controls.GetControlByControlTag(controlTag, true);
						if (aCtrl != null)
							return aCtrl;
					}
				}
				else
				{
					return this[i];
				}
			}
			return null;
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			OBDELIXCommandBarControl aCtrl = value as OBDELIXCommandBarControl;
			if (aCtrl != null)
			{
				aCtrl.SetCollection(this);
				aCtrl.AddinModule = owner.AddinModule;
			}
		}
		/// <summary>
		/// Shallow copy. Items are shared and become bound to the copy on insertion.
		/// </summary>
		public OBDELIXCommandBarPopupControlCollection Copy()
		{
			OBDELIXCommandBarPopupControlCollection controls = new OBDELIXCommandBarPopupControlCollection(owner);
			foreach (OBDELIXCommandBarControl item in List)
				controls.Add(item);
			return controls;
		}
	}
	#endregion
    
	#region OBDELIXStringCollection
	/// <summary>
	/// String list that notifies internal subscribers on insert and removal. The members are hidden
	/// with new rather than overridden, so calls through a StringCollection reference, or Remove
	/// and AddRange, raise no notification.
	/// </summary>
	[ComVisible(false)]
	[Editor(@"System.Windows.Forms.Design.StringCollectionEditor, System.Design", @"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[TypeConverter(@"ObroVik.Design.OBDELIXStringCollectionConverter, ObroVik.Design")]
	public sealed class OBDELIXStringCollection : System.Collections.Specialized.StringCollection
	{
		private OBDELIXOnInsertComplete_EventHandler insertCompleteHandler;
		private OBDELIXOnRemoveComplete_EventHandler removeCompleteHandler;

		#region Constuctor
		public OBDELIXStringCollection(object owner)
		{
			this.owner = owner;
		}
		/// <summary>
		/// Disposal only sets the flag, since the collection owns no other resources.
		/// </summary>
		~OBDELIXStringCollection()
		{
			Dispose();
		}
		#endregion
	
		public void Dispose()
		{
			if (!disposed)
			{
				this.disposed = true;
			}
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The notification carries the index returned by the base Add, which is the position
		/// appended at.
		/// </summary>
		new public int Add(string value)
		{
			int index = base.Add(value);
			if(index >= 0)
				this.InsertComplete(index, value);
			return index;
		}
		new public void Insert(int index, string value)
		{
			// Out-of-range indexes are clamped. With Count 3, index 7 becomes 3 (append) and -2
			// becomes 0, and the clamped index is the one reported.
			if (index < 0)
				index = 0;
			else if (index >= Count)
				index = Count;
			base.Insert(index, value);
			this.InsertComplete(index, value);
		}
		new public void Clear()
		{
			// Removes from the front one at a time, so each removal raises RemoveComplete with
			// index 0.
			while( Count > 0 )
				RemoveAt(0);
		}
		new public void RemoveAt(int index)
		{
			// An invalid index throws in the base call before any notification is raised.
			base.RemoveAt(index);
			this.RemoveComplete(index);
		}
		
		public object Owner
		{
			get
			{
				return owner;
			}
		}
		#region Event OnInsertComplete
		internal delegate void OBDELIXOnInsertComplete_EventHandler(int index, string value);

		internal event OBDELIXOnInsertComplete_EventHandler OnInsertComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.insertCompleteHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.insertCompleteHandler -= value;
			}
		}

		#endregion
		#region Event OnRemoveComplete
		internal delegate void OBDELIXOnRemoveComplete_EventHandler(int index);
		internal event OBDELIXOnRemoveComplete_EventHandler OnRemoveComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.removeCompleteHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.removeCompleteHandler -= value;
			}
		}

		#endregion
		/// <summary>
		/// Does nothing when there are no subscribers.
		/// </summary>
		private void InsertComplete(int index, string value)
		{
			if (insertCompleteHandler != null)
				insertCompleteHandler(index, value);
		}
		private void RemoveComplete(int index)
		{
			if (removeCompleteHandler != null)
				removeCompleteHandler(index);
		}
		/// <summary>
		/// Joins the entries with CRLF. For example, "a" and "b" give "a\r\nb", and an empty
		/// collection gives an empty string.
		/// </summary>
		public override string ToString()
		{
			string sRes = string.Empty;
			if (Count > 0)
			for (int i = 0; i < Count; i++)
			{
				if (i > 0)
					sRes += "\r\n";
				sRes += this[i];
			}
			return sRes;
		}
		private bool disposed = false;
		private object owner = null;
	}
	#endregion

	#region OBDELIXOlFolderPageCollection
	/// <summary>
	/// Folder pages owned by an add-in module. Uses the same duplicate-safe Add and dispose-based
	/// Clear as the control collections.
	/// </summary>
	[ComVisible(false)]
	[Editor(@"ObroVik.Design.OBDELIXOlFolderPageCollectionEditor, ObroVik.Design", @"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[TypeConverter(@"ObroVik.Design.OBDELIXOlFolderPageCollectionConverter, ObroVik.Design")]
	public class OBDELIXOlFolderPageCollection : System.Collections.CollectionBase, System.IDisposable
	{
		private bool disposed = false;
		private OBDELIXAddinModule owner = null;

		#region Constuctor
		public OBDELIXOlFolderPageCollection(OBDELIXAddinModule owner)
		{
			this.owner = owner;
		}
		~OBDELIXOlFolderPageCollection()
		{
			Dispose();
		}
		#endregion
		
		public void Dispose()
		{
			if (!disposed)
			{
				this.disposed = true;
				Clear();
			}
			System.GC.SuppressFinalize(this);
		}
		public OBDELIXAddinModule Owner
		{
			get
			{
				return owner;
			}
		}
		public OBDELIXOlFolderPage this[int index]
		{
			get
			{
				return (OBDELIXOlFolderPage)(List[index]);
			}
		}

		public OBDELIXOlFolderPage Add(OBDELIXOlFolderPage page)
		{
			if(List.Contains(page))
				return page;
			else if(List.Add(page) >= 0)
				return page;
			
			return null;
		}
		public void Clear()
		{
			while( List.Count > 0 ) this[0].Dispose();
		}
		public void RemoveAt(int index)
		{
			// Has no bounds check, so an invalid index throws from the list indexer.
			this[index].Dispose();
		}
		public int IndexOf(OBDELIXOlFolderPage page)
		{ 
			return List.IndexOf(page);
		}
		/// <summary>
		/// Returns the first page whose FolderName matches under CompareOBDELIXStrings, or -1 when
		/// none does.
		/// </summary>
		public int IndexOf(string pageName)
		{ 
			int idx = -1;
			for (int i = 0; i < Count; i++)
			{
				if (Globals.CompareOBDELIXStrings(this[i].FolderName, pageName))
				{
					idx = i;
					break;
				}
			}
			return idx;
		}
		public bool Contains(Object page)
		{ 
			return List.Contains(page);
		}
		public void Remove(OBDELIXOlFolderPage page)
		{			
			// Unlike the control collections there is no owner-side uninstall step: the page is
			// detached, then dropped.
			if(List.IndexOf(page) != -1)
			{
				page.SetCollection(null);
				List.Remove(page);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			OBDELIXOlFolderPage folderPage = value as OBDELIXOlFolderPage;
			// Binds each inserted page to this collection. Other value types are listed but not
			// bound.
			if (folderPage != null)
				folderPage.SetCollection(this);
		}
	}
	#endregion OBDELIXOlFolderPageCollection
}
