using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	/// <summary>
	/// A keyboard shortcut of the add-in. The module lists it, by ShortcutText, with the command bar
	/// buttons' shortcuts; when the key is pressed (HandleShortcuts set) the module calls DoAction,
	/// which raises Action.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false)]
	public class OBDELIXKeyboardShortcut : Component
	{
		[Description("Occurs when the user presses the shortcut key combination.")]
		public event OBDELIXAction_EventHandler Action;
		private string shortcutText = String.Empty;
		private bool enabled = true;
		private bool inUse = false;
		private OBDELIXAddinModule addinModule = null;

		public OBDELIXKeyboardShortcut(IContainer container) { container.Add(this); }
		public OBDELIXKeyboardShortcut() { }

		/// <summary>
		/// Normalized as OBDELIXCommandBarButton.ShortcutText is, so both kinds of shortcut match the
		/// same keys: " shift ctrl x " becomes "Ctrl+Shift+X".
		/// </summary>
		[DefaultValue(""), Browsable(true), Description("The shortcut key combination, e.g. Ctrl+Shift+X.")]
		[Editor("ObroVik.Design.OBDELIXShortcutEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string ShortcutText
		{
			get { return shortcutText; }
			set
			{
				string text = (value == null) ? String.Empty : value.Trim();
				string result = String.Empty;
				if (text != String.Empty)
				{
					string[] modifiers = { "CTRL", "Ctrl+", "SHIFT", "Shift+", "ALT", "Alt+" };
					for (int m = 0; m < modifiers.Length; m += 2)
					{
						int index = Globals.IndexOfOBDELIXString(text, modifiers[m]);
						if (index >= 0)
						{
							result += modifiers[m + 1];
							text = text.Remove(index, modifiers[m].Length);
						}
					}
					text = Globals.ToUpperOBDELIXString(text);
					for (int i = 0; i < text.Length; i++)
						if (Char.IsLetterOrDigit(text[i]))
							result += text[i];
				}
				shortcutText = result;
			}
		}

		[DefaultValue(true), Browsable(true), Description("True if the shortcut is handled.")]
		public bool Enabled { get { return enabled; } set { enabled = value; } }

		internal OBDELIXAddinModule AddinModule { get { return addinModule; } set { addinModule = value; } }

		/// <summary>
		/// A disabled shortcut does nothing; a handler that presses the key again raises no second
		/// Action; handler exceptions go to the module's DoError.
		/// </summary>
		internal void DoAction()
		{
			if (enabled && Action != null && !inUse)
			{
				inUse = true;
				try { Action(this); }
				catch (Exception e) { addinModule.DoError(this, OBDELIXExternalException.Wrap(e)); }
				finally { inUse = false; }
			}
		}
	}

	/// <summary>
	/// The host's main menu bar (e.g. "Worksheet Menu Bar" in Excel, "Menu Bar" in Word), an
	/// existing bar of one host to which the add-in's controls are added.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXMainMenu), "MainMenu.bmp")]
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false)]
	[Designer("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	public class OBDELIXMainMenu : OBDELIXCommandBar
	{
		public OBDELIXMainMenu(IContainer container) : base(container) { InitializeComponent(); }
		public OBDELIXMainMenu() { InitializeComponent(); }
		private void InitializeComponent() { base.SupportedApps = OBDELIXOfficeHostApp.ohaUnknown; }

		[Description("The host application supported by the component."), DefaultValue(OBDELIXOfficeHostApp.ohaUnknown), Browsable(true)]
		[TypeConverter("ObroVik.Design.OBDELIXSupportedAppConverter, ObroVik.Design"), RefreshProperties(RefreshProperties.Repaint)]
		public OBDELIXOfficeHostApp SupportedApp { get { return base.SupportedApps; } set { base.SupportedApps = value; } }

		/// <summary>
		/// Set only through SupportedApp; a main menu belongs to one host.
		/// </summary>
		[Browsable(false)]
		public override OBDELIXOfficeHostApp SupportedApps { get { return base.SupportedApps; } set { } }

		[Description("The command bar name."), DefaultValue(""), Browsable(true)]
		[Editor("ObroVik.Design.OBDELIXMainMenuEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public override string CommandBarName { get { return base.CommandBarName; } set { base.CommandBarName = value; } }

		[Description("Controls on the command bar."), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("ObroVik.Design.OBDELIXMainMenuCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverter("ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
		public override OBDELIXCommandBarControlCollection Controls { get { return base.Controls; } }

		/// <summary>
		/// The host's own bar: it is found by name, never created or deleted by the add-in.
		/// </summary>
		[Browsable(false)]
		public override bool BuiltIn { get { return true; } }
	}

	/// <summary>
	/// Gives an Outlook add-in the session's MAPI object. The module calls the non-public
	/// Initialize when it runs in Outlook.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false)]
	public class ADXMAPIManager : Component
	{
		private OBDELIXAddinModule addinModule = null;
		private object mapiObject = null;

		public ADXMAPIManager(IContainer container) { container.Add(this); }
		public ADXMAPIManager() { }

		/// <summary>
		/// Reads Session.MAPIOBJECT from the host; a host that refuses it leaves the manager without
		/// a session, and the error goes to the module's DoError.
		/// </summary>
		internal void Initialize(OBDELIXAddinModule module)
		{
			addinModule = module;
			object session = null;
			try
			{
				session = module.HostApplication.GetType().InvokeMember("Session", BindingFlags.GetProperty, null, module.HostApplication, null);
				mapiObject = session.GetType().InvokeMember("MAPIOBJECT", BindingFlags.GetProperty, null, session, null);
			}
			catch (Exception e) { module.DoError(this, e); }
			finally { if (session != null) Globals.ReleaseComObject(session); }
		}

		[Browsable(false)]
		public object MAPIObject { get { return mapiObject; } }

		protected override void Dispose(bool disposing)
		{
			if (disposing && mapiObject != null)
			{
				Globals.ReleaseComObject(mapiObject);
				mapiObject = null;
			}
			base.Dispose(disposing);
		}
	}
}
