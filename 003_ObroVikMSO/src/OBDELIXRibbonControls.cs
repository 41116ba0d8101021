/*
 * Builds the Office ribbon XML attributes and handles user actions for ribbon groups, buttons,
 * menus, edit boxes, combo boxes, dialog box launchers and list items. Most designer properties of
 * each control forward to AsRibbon. Each control overrides GetXmlType and GetAttributes to name
 * its element and to fill a SortedList of attributes, drawing on the shared helpers in
 * OBDELIXRibbonXml for the id, placement, common callbacks and built-in controls. A control with
 * IdMso set is written as a built-in control with literal values; a control without it is written
 * as a custom control whose label, image, tips and state are read back through named callbacks.
 * User actions arrive in DoInternalAction or DoInternalCreateMenu, which store the new state,
 * raise the user event and pass handler exceptions to the module's DoError.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	/// <summary>
	/// The attribute pieces that every custom ribbon control writes the same way (see
	/// OBDELIXRibbonCheckBox and OBDELIXRibbonSplitButton): the id, qualified with "default:" when the
	/// module has a namespace, and the one placement attribute that wins.
	/// </summary>
	internal static class OBDELIXRibbonXml
	{
		/// <summary>
		/// Six ribbon flags combined, named in the DefaultValue attribute of each Ribbons property
		/// in this file, so the designer treats exactly this set as the default value and does not
		/// serialize it.
		/// </summary>
		internal const OBDELIXRibbons DefaultRibbons = OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose |
			OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation;

		/// <summary>
		/// Writes the id under one of two keys, never both. With a module namespace the key is
		/// "idQ" and the value carries the "default:" prefix; otherwise the key is a plain "id".
		/// Example: Id "btnSave" with a non-empty namespace gives idQ = "default:btnSave", and with
		/// an empty namespace gives id = "btnSave". The suffix is appended after the id in either
		/// case; every caller in this file passes String.Empty.
		/// </summary>
		internal static void AddId(SortedList list, IADXRibbonComponent rib, string suffix)
		{
			if (rib.OBDELIXModule.Namespace != String.Empty)
				list["idQ"] = "default:" + rib.Id + suffix;
			else
				list["id"] = rib.Id + suffix;
		}

		/// <summary>
		/// Only one placement attribute is ever written, because the checks run in a fixed order
		/// and stop at the first non-empty value. Example: InsertAfterId "grpA" together with a
		/// non-empty InsertBeforeIdMso yields only insertAfterQ = "grpA", and the before value is
		/// dropped. When all four are empty, no placement attribute is written.
		/// </summary>
		internal static void AddPlacement(SortedList list, IADXRibbonComponent rib)
		{
			if (rib.InsertAfterIdMso != String.Empty)
				list["insertAfterMso"] = rib.InsertAfterIdMso;
			else if (rib.InsertAfterId != String.Empty)
				list["insertAfterQ"] = rib.InsertAfterId;
			else if (rib.InsertBeforeIdMso != String.Empty)
				list["insertBeforeMso"] = rib.InsertBeforeIdMso;
			else if (rib.InsertBeforeId != String.Empty)
				list["insertBeforeQ"] = rib.InsertBeforeId;
		}

		/// <summary>
		/// Image, label and tip callbacks of a custom control; showImage is "true" when a list image or
		/// a built-in image is set.
		/// </summary>
		internal static void AddCommon(SortedList list, IADXRibbonComponent rib)
		{
			// Image -1, the designer default, is below zero, so it writes no getImage callback.
			// Example: Image 2 with ImageMso "" gives getImage and showImage "true"; Image -1 with
			// ImageMso "" gives only showImage "false".
			if (rib.Image >= 0)
				list["getImage"] = "getImage_Callback";
			if (rib.ImageMso != String.Empty)
				list["imageMso"] = rib.ImageMso;
			list["showImage"] = (rib.ImageMso != String.Empty || rib.Image >= 0) ? "true" : "false";
			// These callbacks are written for every custom control whether or not a caption or
			// tips are set, so the values are supplied at run time through the callbacks rather
			// than written here.
			list["getLabel"] = "getLabel_Callback";
			list["getShowLabel"] = "getShowLabel_Callback";
			list["getEnabled"] = "getEnabled_Callback";
			list["getKeytip"] = "getKeytip_Callback";
			list["getSupertip"] = "getSuperTip_Callback";
			list["getScreentip"] = "getScreenTip_Callback";
		}

		/// <summary>
		/// The literal attributes of a built-in control (IdMso set); under a built-in owner only idMso
		/// is written. Returns false when nothing more may be added.
		/// </summary>
		internal static bool AddBuiltIn(SortedList list, IADXRibbonComponent rib)
		{
			// idMso is written before the owner check, so even when the method returns false the
			// list already names the built-in control.
			list["idMso"] = rib.IdMso;
			// Every caller returns the list at once on false, so a built-in child of a built-in
			// parent also gets no placement and no getVisible.
			if (rib.Collection.Owner.AsRibbon.IdMso != String.Empty)
				return false;
			// Text values are written literally and only when non-empty; an empty caption, tip or
			// keytip leaves that attribute out entirely.
			if (rib.KeyTip != String.Empty) list["keytip"] = rib.KeyTip;
			if (rib.Caption != String.Empty) list["label"] = rib.Caption;
			if (rib.SuperTip != String.Empty) list["supertip"] = rib.SuperTip;
			if (rib.ScreenTip != String.Empty) list["screentip"] = rib.ScreenTip;
			// showLabel and enabled are booleans with no empty state, so both are always written
			// as "true" or "false".
			list["showLabel"] = rib.ShowCaption ? "true" : "false";
			list["enabled"] = rib.Enabled ? "true" : "false";
			return true;
		}

		/// <summary>
		/// A size is not allowed inside a menu, a button group, a drop-down, a gallery or the Office
		/// menu.
		/// </summary>
		internal static bool HasSize(OBDELIXRibbonCustomControl c)
		{
			// Only the direct parent and the root are tested. Example: a button placed directly in
			// a group returns true and gets a size attribute; the same button moved into a menu
			// inside that group returns false and gets none.
			OBDELIXRibbonCustomControl owner = c.Collection.Owner;
			return !(owner is OBDELIXRibbonMenu) && !(owner is OBDELIXRibbonButtonGroup) && !(owner is OBDELIXRibbonCustomDropDown)
				&& !(c.AsRibbon.Root is OBDELIXRibbonOfficeMenu);
		}
	}

	#region OBDELIXRibbonGroup
	/// <summary>
	/// A group of controls on a ribbon tab. A dialog box launcher is kept last in it.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonGroup : OBDELIXRibbonCustomControl
	{
		/// <summary>
		/// Set on the first disposing call, so the controls collection is disposed only once even
		/// if Dispose runs again.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// The value 1000 is given to the controls collection's constructor and also reported by
		/// GetControlsRestricted; changing it here changes both.
		/// </summary>
		private int collectionRestricted = 1000;
		private OBDELIXRibbonControlCollection controls = null;
		/// <summary>
		/// Types accepted as direct children of a group, returned by GetAllowedTypes. The plain
		/// OBDELIXRibbonSeparator belongs here, while menus use OBDELIXRibbonMenuSeparator;
		/// OBDELIXRibbonItem is not in this array.
		/// </summary>
		private Type[] allowedTypes = new Type[] {typeof(OBDELIXRibbonBox), typeof(OBDELIXRibbonButtonGroup), typeof(OBDELIXRibbonButton),
			typeof(OBDELIXRibbonSplitButton), typeof(OBDELIXRibbonLabel), typeof(OBDELIXRibbonCheckBox), typeof(OBDELIXRibbonEditBox),
			typeof(OBDELIXRibbonComboBox), typeof(OBDELIXRibbonDropDown), typeof(OBDELIXRibbonGallery), typeof(OBDELIXRibbonMenu),
			typeof(OBDELIXRibbonSeparator), typeof(OBDELIXRibbonDialogBoxLauncher)};

		/// <summary>
		/// The container overload registers the group with the container first; both overloads then
		/// create the collection, so Controls is set after either constructor.
		/// </summary>
		public OBDELIXRibbonGroup(IContainer container) { container.Add(this); InitializeComponent(); }
		public OBDELIXRibbonGroup() { InitializeComponent(); }
		private void InitializeComponent() { controls = new OBDELIXRibbonControlCollection(this, collectionRestricted); }

		/// <summary>
		/// The child collection is disposed only on explicit disposal (disposing true). The method
		/// always chains to the base class afterwards, including on a repeated call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				controls.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This property and the ones below it forward to AsRibbon, so the group keeps no copy of
		/// these values; the attributes on them are designer metadata only.
		/// </summary>
		[Browsable(true), DefaultValue(OBDELIXRibbonXml.DefaultRibbons), Description("Ribbon types for which the Ribbon control will be shown.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbons Ribbons { get { return AsRibbon.Ribbons; } set { AsRibbon.Ribbons = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso { get { return AsRibbon.IdMso; } set { AsRibbon.IdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso { get { return AsRibbon.InsertAfterIdMso; } set { AsRibbon.InsertAfterIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId { get { return AsRibbon.InsertAfterId; } set { AsRibbon.InsertAfterId = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso { get { return AsRibbon.InsertBeforeIdMso; } set { AsRibbon.InsertBeforeIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId { get { return AsRibbon.InsertBeforeId; } set { AsRibbon.InsertBeforeId = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The caption string of the control.")]
		public string Caption { get { return AsRibbon.Caption; } set { AsRibbon.Caption = value; } }
		/// <summary>
		/// Image is an index into ImageList, and -1 means no list image; GetAttributes tests it as
		/// Image &gt;= 0.
		/// </summary>
		[Browsable(true), DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor)), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image { get { return AsRibbon.Image; } set { AsRibbon.Image = value; } }
		[Browsable(true)]
		public Color ImageTransparentColor { get { return AsRibbon.ImageTransparentColor; } set { AsRibbon.ImageTransparentColor = value; } }
		[Browsable(true), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList { get { return AsRibbon.ImageList; } set { AsRibbon.ImageList = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso { get { return AsRibbon.ImageMso; } set { AsRibbon.ImageMso = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is visible.")]
		public bool Visible { get { return AsRibbon.Visible; } set { AsRibbon.Visible = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string KeyTip { get { return AsRibbon.KeyTip; } set { AsRibbon.KeyTip = value; } }
		/// <summary>
		/// Because Controls has a setter, the collection can be replaced; Dispose disposes
		/// whichever collection is held at that time.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Controls of the ribbon group.")]
		public OBDELIXRibbonControlCollection Controls { get { return controls; } set { controls = value; } }

		protected override string GetXmlType() { return "group"; }
		/// <summary>
		/// A built-in group (IdMso set) writes only idMso and its visibility, as a built-in tab does.
		/// </summary>
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			// getVisible is added before the built-in check, so built-in and custom groups both
			// take their visibility from the callback.
			list["getVisible"] = "getVisible_Callback";
			// A built-in group returns here with exactly two attributes, idMso and getVisible,
			// with no id, placement, image or label.
			if (IdMso != String.Empty)
			{
				list["idMso"] = rib.IdMso;
				return list;
			}
			// The group writes its own image and tip attributes instead of calling AddCommon, so
			// it gets no showImage, getShowLabel or getEnabled.
			OBDELIXRibbonXml.AddId(list, rib, String.Empty);
			OBDELIXRibbonXml.AddPlacement(list, rib);
			if (rib.Image >= 0)
				list["getImage"] = "getImage_Callback";
			if (rib.ImageMso != String.Empty)
				list["imageMso"] = rib.ImageMso;
			list["getLabel"] = "getLabel_Callback";
			list["getKeytip"] = "getKeytip_Callback";
			list["getSupertip"] = "getSuperTip_Callback";
			list["getScreentip"] = "getScreenTip_Callback";
			return list;
		}
		/// <summary>
		/// The group's root is whatever its parent reports as its root.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return controls; }
		/// <summary>
		/// A group holds child controls, not list items, so it has no item collection.
		/// </summary>
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
		protected override int GetControlsRestricted() { return collectionRestricted; }
		protected override Type[] GetAllowedTypes() { return allowedTypes; }
	}
	#endregion

	#region OBDELIXRibbonButton
	/// <summary>
	/// A button, or a toggle button when ToggleButton is set.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonButton : OBDELIXRibbonCustomControl
	{
		[Description("Occurs when the user clicks the control.")]
		public event OBDELIXRibbonOnAction_EventHandler OnClick;
		/// <summary>
		/// Chooses between the toggleButton and button elements; it is kept on the component itself
		/// rather than on AsRibbon.
		/// </summary>
		private bool toggleButton = false;
		/// <summary>
		/// True only while an OnClick handler runs; it is reset in finally, so a throwing handler
		/// does not block later clicks.
		/// </summary>
		private bool inUse = false;

		public OBDELIXRibbonButton(IContainer container) { container.Add(this); }
		public OBDELIXRibbonButton() { }

		[Browsable(true), DefaultValue(OBDELIXRibbonXml.DefaultRibbons), Description("Ribbon types for which the Ribbon control will be shown.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbons Ribbons { get { return AsRibbon.Ribbons; } set { AsRibbon.Ribbons = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso { get { return AsRibbon.IdMso; } set { AsRibbon.IdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso { get { return AsRibbon.InsertAfterIdMso; } set { AsRibbon.InsertAfterIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId { get { return AsRibbon.InsertAfterId; } set { AsRibbon.InsertAfterId = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso { get { return AsRibbon.InsertBeforeIdMso; } set { AsRibbon.InsertBeforeIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId { get { return AsRibbon.InsertBeforeId; } set { AsRibbon.InsertBeforeId = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The caption string of the control.")]
		public string Caption { get { return AsRibbon.Caption; } set { AsRibbon.Caption = value; } }
		[Browsable(true), DefaultValue(true)]
		public bool ShowCaption { get { return AsRibbon.ShowCaption; } set { AsRibbon.ShowCaption = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string Description { get { return AsRibbon.Description; } set { AsRibbon.Description = value; } }
		[Browsable(true), DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor)), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image { get { return AsRibbon.Image; } set { AsRibbon.Image = value; } }
		[Browsable(true)]
		public Color ImageTransparentColor { get { return AsRibbon.ImageTransparentColor; } set { AsRibbon.ImageTransparentColor = value; } }
		[Browsable(true), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList { get { return AsRibbon.ImageList; } set { AsRibbon.ImageList = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso { get { return AsRibbon.ImageMso; } set { AsRibbon.ImageMso = value; } }
		/// <summary>
		/// Written only where HasSize allows: as a literal for a built-in button, or through
		/// getSize for a custom one.
		/// </summary>
		[Browsable(true), DefaultValue(OBDELIXRibbonXControlSize.Regular)]
		public OBDELIXRibbonXControlSize Size { get { return AsRibbon.Size; } set { AsRibbon.Size = value; } }
		[Browsable(true), DefaultValue(false), Description("Specifies if the control is a ToggleButton control.")]
		public bool ToggleButton { get { return toggleButton; } set { toggleButton = value; } }
		/// <summary>
		/// Setting Pressed refreshes the ribbon (through Invalidate), so a toggle button shows its new
		/// state.
		/// </summary>
		[Browsable(true), DefaultValue(false), Description("True if the control is pressed.")]
		public bool Pressed { get { return AsRibbon.Pressed; } set { AsRibbon.Pressed = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is enabled.")]
		public bool Enabled { get { return AsRibbon.Enabled; } set { AsRibbon.Enabled = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is visible.")]
		public bool Visible { get { return AsRibbon.Visible; } set { AsRibbon.Visible = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string KeyTip { get { return AsRibbon.KeyTip; } set { AsRibbon.KeyTip = value; } }

		/// <summary>
		/// As in OBDELIXRibbonSplitButton: the pressed state is stored first, a re-entrant click raises
		/// no second OnClick, and handler exceptions go to the module's DoError.
		/// </summary>
		protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
		{
			// Only a toggle button records the pressed value; for a plain button e.Pressed is
			// passed to the handler but not stored.
			if (toggleButton)
				pressed_ = e.Pressed;
			if (OnClick != null && !inUse)
			{
				inUse = true;
				// Any exception from a handler is wrapped and reported through DoError, so none
				// propagates back out of this method.
				try { OnClick(this, e.Control, e.Pressed); }
				catch (Exception ex) { AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
				finally { inUse = false; }
			}
		}
		protected override string GetXmlType()
		{
			// A built-in button always uses the generic control element, so ToggleButton has no
			// effect on it. Example: IdMso non-empty gives "control"; IdMso empty with
			// ToggleButton true gives "toggleButton".
			if (IdMso != String.Empty)
				return "control";
			return toggleButton ? "toggleButton" : "button";
		}
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			if (IdMso != String.Empty)
			{
				// False means the parent is built-in, and the list then holds only idMso.
				if (!OBDELIXRibbonXml.AddBuiltIn(list, rib))
					return list;
				// The built-in size is a literal: Large gives "large", and any other size gives
				// "normal".
				if (OBDELIXRibbonXml.HasSize(this))
					list["size"] = rib.Size == OBDELIXRibbonXControlSize.Large ? "large" : "normal";
			}
			else
			{
				OBDELIXRibbonXml.AddId(list, rib, String.Empty);
				OBDELIXRibbonXml.AddCommon(list, rib);
				list["getDescription"] = "getDescription_Callback";
				// A custom button reads its size through the getSize callback, and only where
				// HasSize allows a size.
				if (OBDELIXRibbonXml.HasSize(this))
					list["getSize"] = "getSize_Callback";
				// A toggle button needs getPressed to show its state, plus the action callback
				// that carries the state; a plain button uses the common action callback.
				if (toggleButton)
				{
					list["getPressed"] = "getPressed_Callback";
					list["onAction"] = "onActionState_Callback";
				}
				else
					list["onAction"] = "onActionCommon_Callback";
			}
			// Placement and getVisible are written for custom buttons and for built-in buttons
			// under a custom parent.
			OBDELIXRibbonXml.AddPlacement(list, rib);
			list["getVisible"] = "getVisible_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return null; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
	}
	#endregion

	#region OBDELIXRibbonMenu
	/// <summary>
	/// A menu. A static menu raises OnCreate before its controls are written; a dynamic menu is
	/// written empty and raises OnCreate each time Office asks for its content, which it then
	/// returns as menu XML.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonMenu : OBDELIXRibbonCustomControl
	{
		[Description("Occurs before the menu content is created.")]
		public event OBDELIXRibbonCreateMenu_EventHandler OnCreate;
		private bool disposed = false;
		/// <summary>
		/// Selects a dynamicMenu, which has a getContent callback, over a static menu that writes
		/// its controls in place.
		/// </summary>
		private bool dynamic = false;
		/// <summary>
		/// Used as the static menu's itemSize attribute and on the root element of generated
		/// dynamic content.
		/// </summary>
		private OBDELIXRibbonXItemSize itemSize = OBDELIXRibbonXItemSize.Normal;
		private int collectionRestricted = 1000;
		private OBDELIXRibbonControlCollection controls = null;
		/// <summary>
		/// Menus accept nested menus and galleries but not groups or boxes; their separators are
		/// OBDELIXRibbonMenuSeparator.
		/// </summary>
		private Type[] allowedTypes = new Type[] {typeof(OBDELIXRibbonButton), typeof(OBDELIXRibbonSplitButton), typeof(OBDELIXRibbonCheckBox),
			typeof(OBDELIXRibbonGallery), typeof(OBDELIXRibbonMenu), typeof(OBDELIXRibbonMenuSeparator)};

		public OBDELIXRibbonMenu(IContainer container) { container.Add(this); InitializeComponent(); }
		public OBDELIXRibbonMenu() { InitializeComponent(); }
		private void InitializeComponent() { controls = new OBDELIXRibbonControlCollection(this, collectionRestricted); }

		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				controls.Dispose();
			}
			base.Dispose(disposing);
		}

		[Browsable(true), DefaultValue(OBDELIXRibbonXml.DefaultRibbons), Description("Ribbon types for which the Ribbon control will be shown.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbons Ribbons { get { return AsRibbon.Ribbons; } set { AsRibbon.Ribbons = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso { get { return AsRibbon.IdMso; } set { AsRibbon.IdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso { get { return AsRibbon.InsertAfterIdMso; } set { AsRibbon.InsertAfterIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId { get { return AsRibbon.InsertAfterId; } set { AsRibbon.InsertAfterId = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso { get { return AsRibbon.InsertBeforeIdMso; } set { AsRibbon.InsertBeforeIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId { get { return AsRibbon.InsertBeforeId; } set { AsRibbon.InsertBeforeId = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The caption string of the control.")]
		public string Caption { get { return AsRibbon.Caption; } set { AsRibbon.Caption = value; } }
		[Browsable(true), DefaultValue(true)]
		public bool ShowCaption { get { return AsRibbon.ShowCaption; } set { AsRibbon.ShowCaption = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string Description { get { return AsRibbon.Description; } set { AsRibbon.Description = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The title of the menu.")]
		public string Title { get { return AsRibbon.Title; } set { AsRibbon.Title = value; } }
		[Browsable(true), DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor)), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image { get { return AsRibbon.Image; } set { AsRibbon.Image = value; } }
		[Browsable(true)]
		public Color ImageTransparentColor { get { return AsRibbon.ImageTransparentColor; } set { AsRibbon.ImageTransparentColor = value; } }
		[Browsable(true), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList { get { return AsRibbon.ImageList; } set { AsRibbon.ImageList = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso { get { return AsRibbon.ImageMso; } set { AsRibbon.ImageMso = value; } }
		[Browsable(true), DefaultValue(OBDELIXRibbonXControlSize.Regular)]
		public OBDELIXRibbonXControlSize Size { get { return AsRibbon.Size; } set { AsRibbon.Size = value; } }
		[Browsable(true), DefaultValue(OBDELIXRibbonXItemSize.Normal), Description("The size of the menu items.")]
		public OBDELIXRibbonXItemSize ItemSize { get { return itemSize; } set { itemSize = value; } }
		[Browsable(true), DefaultValue(false), Description("Specifies if the menu content is created at run time.")]
		public bool Dynamic { get { return dynamic; } set { dynamic = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is enabled.")]
		public bool Enabled { get { return AsRibbon.Enabled; } set { AsRibbon.Enabled = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is visible.")]
		public bool Visible { get { return AsRibbon.Visible; } set { AsRibbon.Visible = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string KeyTip { get { return AsRibbon.KeyTip; } set { AsRibbon.KeyTip = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Controls of the ribbon menu.")]
		public OBDELIXRibbonControlCollection Controls { get { return controls; } set { controls = value; } }

		/// <summary>
		/// OnCreate lets the handler fill Controls. For a dynamic menu the controls are then written
		/// as the menu XML Office asked for; their Ribbons are the menu's own (AddControl copies them),
		/// so no ribbon filter applies ("All").
		/// </summary>
		protected override void DoInternalCreateMenu(OBDELIXRibbonOnCreateMenuEventArgs e)
		{
			// Read once here and used both for error reporting and for the namespace declarations
			// below.
			OBDELIXAddinModule module = AsRibbon.OBDELIXModule;
			if (OnCreate != null)
			{
				// The handler receives the live controls collection, so whatever it adds or
				// removes is what the loop below writes. If the handler throws, the exception is
				// reported and generation continues with the collection as it stands.
				try { OnCreate(this, new OBDELIXRibbonCreateMenuEventArgs(controls)); }
				catch (Exception ex) { module.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
			// The request's own Dynamic flag decides, not the dynamic field; a static request only
			// raises OnCreate and sets no XmlContent.
			if (!e.Dynamic)
				return;
			StringWriter text = new StringWriter();
			XmlTextWriter xml = new XmlTextWriter(text);
			xml.WriteStartElement("menu");
			// The content is a standalone fragment, so it declares the customUI namespace on its
			// own root element.
			xml.WriteAttributeString("xmlns", "http://schemas.microsoft.com/office/2006/01/customui");
			// With a namespace, the default prefix maps to the ProgID, which matches the
			// "default:" ids that AddId writes, and the shared prefix maps to the module
			// namespace.
			if (module.Namespace != String.Empty)
			{
				xml.WriteAttributeString("xmlns:default", module.GetProgID());
				xml.WriteAttributeString("xmlns:shared", module.Namespace);
			}
			// Normal is left out here, whereas a static menu always writes itemSize.
			if (itemSize == OBDELIXRibbonXItemSize.Large)
				xml.WriteAttributeString("itemSize", "large");
			for (int i = 0; i < controls.Count; i++)
				module.ProcessChildren(xml, controls[i].AsRibbon, "All");
			xml.WriteEndElement();
			// Flush pushes the writer's buffered output into the StringWriter before it is read;
			// reading text first could lose the tail of the XML.
			xml.Flush();
			e.XmlContent = text.ToString();
		}
		protected override string GetXmlType() { return dynamic ? "dynamicMenu" : "menu"; }
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			if (IdMso != String.Empty)
			{
				if (!OBDELIXRibbonXml.AddBuiltIn(list, rib))
					return list;
			}
			else
			{
				OBDELIXRibbonXml.AddId(list, rib, String.Empty);
				OBDELIXRibbonXml.AddCommon(list, rib);
				list["getDescription"] = "getDescription_Callback";
				// A dynamic menu gets getContent instead of itemSize and getTitle; the item size
				// of its content comes from the root element built in DoInternalCreateMenu.
				if (dynamic)
					list["getContent"] = "getContent_Callback";
				else
				{
					// A static menu always writes itemSize. getTitle is written only for a
					// non-empty Title, so an empty title writes no title callback.
					list["itemSize"] = itemSize == OBDELIXRibbonXItemSize.Large ? "large" : "normal";
					if (rib.Title != String.Empty)
						list["getTitle"] = "getTitle_Callback";
				}
				if (OBDELIXRibbonXml.HasSize(this))
					list["getSize"] = "getSize_Callback";
			}
			OBDELIXRibbonXml.AddPlacement(list, rib);
			list["getVisible"] = "getVisible_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return controls; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
		protected override int GetControlsRestricted() { return collectionRestricted; }
		protected override Type[] GetAllowedTypes() { return allowedTypes; }
	}
	#endregion

	#region OBDELIXRibbonEditBox
	/// <summary>
	/// A text box; OnChange carries the text the user entered, which Text then returns.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonEditBox : OBDELIXRibbonCustomControl
	{
		[Description("Occurs when the user changes the text of the control.")]
		public event OBDELIXRibbonOnActionChange_EventHandler OnChange;
		/// <summary>
		/// Guards OnChange against re-entry and is reset in finally even when a handler throws.
		/// </summary>
		private bool inUse = false;
		/// <summary>
		/// Only values above 0 are written, so a negative MaxLength behaves like 0.
		/// </summary>
		private int maxLength = 0;
		/// <summary>
		/// Empty writes no sizeString attribute; otherwise the string is written as it is.
		/// </summary>
		private string sizeString = String.Empty;

		public OBDELIXRibbonEditBox(IContainer container) { container.Add(this); }
		public OBDELIXRibbonEditBox() { }

		[Browsable(true), DefaultValue(OBDELIXRibbonXml.DefaultRibbons), Description("Ribbon types for which the Ribbon control will be shown.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbons Ribbons { get { return AsRibbon.Ribbons; } set { AsRibbon.Ribbons = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso { get { return AsRibbon.IdMso; } set { AsRibbon.IdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso { get { return AsRibbon.InsertAfterIdMso; } set { AsRibbon.InsertAfterIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId { get { return AsRibbon.InsertAfterId; } set { AsRibbon.InsertAfterId = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso { get { return AsRibbon.InsertBeforeIdMso; } set { AsRibbon.InsertBeforeIdMso = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId { get { return AsRibbon.InsertBeforeId; } set { AsRibbon.InsertBeforeId = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The caption string of the control.")]
		public string Caption { get { return AsRibbon.Caption; } set { AsRibbon.Caption = value; } }
		[Browsable(true), DefaultValue(true)]
		public bool ShowCaption { get { return AsRibbon.ShowCaption; } set { AsRibbon.ShowCaption = value; } }
		[Browsable(true), DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor)), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image { get { return AsRibbon.Image; } set { AsRibbon.Image = value; } }
		[Browsable(true)]
		public Color ImageTransparentColor { get { return AsRibbon.ImageTransparentColor; } set { AsRibbon.ImageTransparentColor = value; } }
		[Browsable(true), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList { get { return AsRibbon.ImageList; } set { AsRibbon.ImageList = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso { get { return AsRibbon.ImageMso; } set { AsRibbon.ImageMso = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The text of the control.")]
		public string Text { get { return AsRibbon.Text; } set { AsRibbon.Text = value; } }
		/// <summary>
		/// 0 writes no maxLength, so the host's own limit applies.
		/// </summary>
		[Browsable(true), DefaultValue(0), Description("The maximum number of characters the user can enter.")]
		public int MaxLength { get { return maxLength; } set { maxLength = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("A string, such as 'wwwwwwwwww', that determines the size of the control.")]
		public string SizeString { get { return sizeString; } set { sizeString = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is enabled.")]
		public bool Enabled { get { return AsRibbon.Enabled; } set { AsRibbon.Enabled = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is visible.")]
		public bool Visible { get { return AsRibbon.Visible; } set { AsRibbon.Visible = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string KeyTip { get { return AsRibbon.KeyTip; } set { AsRibbon.KeyTip = value; } }

		/// <summary>
		/// The entered text is stored before the handlers run, so Text already returns it.
		/// </summary>
		protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
		{
			// The text is stored even when there is no handler or the call is re-entrant, so a
			// change that arrives while a handler runs still updates Text but raises no second
			// OnChange.
			textValue = e.Text;
			if (OnChange != null && !inUse)
			{
				inUse = true;
				try { OnChange(this, e.Control, e.Text); }
				catch (Exception ex) { AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
				finally { inUse = false; }
			}
		}
		/// <summary>
		/// A built-in edit box becomes the generic control element; a combo box overrides this with
		/// its own element name.
		/// </summary>
		protected override string GetXmlType() { return IdMso != String.Empty ? "control" : "editBox"; }
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			if (IdMso != String.Empty)
			{
				if (!OBDELIXRibbonXml.AddBuiltIn(list, rib))
					return list;
			}
			else
			{
				OBDELIXRibbonXml.AddId(list, rib, String.Empty);
				OBDELIXRibbonXml.AddCommon(list, rib);
				// Custom text is read through getText, and the user's edits come back through the
				// onChange callback named here.
				list["getText"] = "getText_Callback";
				list["onChange"] = "OnChange_Callback";
				// Example: MaxLength 20 writes maxLength="20", while 0 or -5 writes nothing.
				if (maxLength > 0)
					list["maxLength"] = maxLength.ToString();
				if (sizeString != String.Empty)
					list["sizeString"] = sizeString;
			}
			OBDELIXRibbonXml.AddPlacement(list, rib);
			list["getVisible"] = "getVisible_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return null; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
	}
	#endregion

	#region OBDELIXRibbonComboBox
	/// <summary>
	/// An edit box with a list of items to choose from; the items are read through the item
	/// callbacks, and any change to them refreshes the control.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonComboBox : OBDELIXRibbonEditBox
	{
		private bool disposed = false;
		private OBDELIXRibbonControlCollection items = null;
		/// <summary>
		/// Written as the literal showItemImage attribute, and only for a custom combo box.
		/// </summary>
		private bool showItemImage = true;
		/// <summary>
		/// Only list items are accepted in the Items collection.
		/// </summary>
		private Type[] allowedTypes = new Type[] {typeof(OBDELIXRibbonItem)};

		/// <summary>
		/// The container overload chains to the edit box constructor, which registers with the
		/// container; both overloads then build the item collection.
		/// </summary>
		public OBDELIXRibbonComboBox(IContainer container) : base(container) { InitializeComponent(); }
		public OBDELIXRibbonComboBox() { InitializeComponent(); }
		/// <summary>
		/// Both events call Invalidate, so a batched update that ends with OnEndUpdate refreshes
		/// the control as well as single changes do.
		/// </summary>
		private void InitializeComponent()
		{
			items = new OBDELIXRibbonControlCollection(this, 1000);
			items.OnCollectionChanged += delegate { this.Invalidate(); };
			items.OnEndUpdate += delegate { this.Invalidate(); };
		}

		/// <summary>
		/// Disposes the items once, then chains into the edit box's disposal through base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				items.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Items has no setter, so the collection instance stays fixed for the combo box's lifetime
		/// while its contents change.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Items of the ribbon combo box.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonItemCollectionConverter, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonItemCollectionEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbonControlCollection Items { get { return items; } }
		[Browsable(true), DefaultValue(true), Description("Indicates whether items should display images.")]
		public bool ShowItemImage { get { return showItemImage; } set { showItemImage = value; } }

		protected override string GetXmlType() { return IdMso != String.Empty ? "control" : "comboBox"; }
		protected override SortedList GetAttributes()
		{
			// Starts from the edit box's list, so a custom combo box also carries getText,
			// onChange, maxLength and sizeString; the item keys added below do not collide with
			// those keys.
			SortedList list = base.GetAttributes();
			// A built-in combo box adds nothing, so under a built-in parent the list stays as the
			// base left it, holding only idMso.
			if (IdMso == String.Empty)
			{
				list["getItemCount"] = "getItemCount_Callback";
				list["getItemID"] = "getItemID_Callback";
				list["getItemImage"] = "getItemImage_Callback";
				list["getItemLabel"] = "getItemLabel_Callback";
				list["getItemScreentip"] = "getItemScreenTip_Callback";
				list["getItemSupertip"] = "getItemSuperTip_Callback";
				list["showItemImage"] = showItemImage ? "true" : "false";
			}
			return list;
		}
		/// <summary>
		/// Unlike the edit box, which returns null, a combo box reports its item collection.
		/// </summary>
		protected override OBDELIXRibbonControlCollection GetItems() { return items; }
		protected override Type[] GetAllowedTypes() { return allowedTypes; }
	}
	#endregion

	#region OBDELIXRibbonDialogBoxLauncher
	/// <summary>
	/// The launcher button in the corner of a group. ProcessChildren writes its dialogBoxLauncher
	/// element around a button element, which carries the attributes.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonDialogBoxLauncher : OBDELIXRibbonCustomControl
	{
		[Description("Occurs when the user clicks the control.")]
		public event OBDELIXRibbonOnAction_EventHandler OnClick;
		/// <summary>
		/// Guards OnClick against re-entry and is reset in finally.
		/// </summary>
		private bool inUse = false;

		public OBDELIXRibbonDialogBoxLauncher(IContainer container) { container.Add(this); }
		public OBDELIXRibbonDialogBoxLauncher() { }

		[Browsable(true), DefaultValue(OBDELIXRibbonXml.DefaultRibbons), Description("Ribbon types for which the Ribbon control will be shown.")]
		[TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
		[Editor("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", typeof(UITypeEditor))]
		public OBDELIXRibbons Ribbons { get { return AsRibbon.Ribbons; } set { AsRibbon.Ribbons = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Description("A string value representing the Id of a built-in Ribbon control.")]
		public string IdMso { get { return AsRibbon.IdMso; } set { AsRibbon.IdMso = value; } }
		[Browsable(true), DefaultValue(true), Description("True if the control is enabled.")]
		public bool Enabled { get { return AsRibbon.Enabled; } set { AsRibbon.Enabled = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string KeyTip { get { return AsRibbon.KeyTip; } set { AsRibbon.KeyTip = value; } }

		/// <summary>
		/// No pressed state is stored for a launcher; only the click is passed on to the handler.
		/// </summary>
		protected override void DoInternalAction(OBDELIXRibbonOnActionEventArgs e)
		{
			if (OnClick != null && !inUse)
			{
				inUse = true;
				try { OnClick(this, e.Control, e.Pressed); }
				catch (Exception ex) { AsRibbon.OBDELIXModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
				finally { inUse = false; }
			}
		}
		protected override string GetXmlType() { return "dialogBoxLauncher"; }
		/// <summary>
		/// Names the inner element that carries the attributes from GetAttributes.
		/// </summary>
		protected override string GetWrappedXmlType() { return "button"; }
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			// A built-in launcher writes only idMso, with no getVisible and no placement.
			if (IdMso != String.Empty)
			{
				list["idMso"] = rib.IdMso;
				return list;
			}
			// A custom launcher writes no label, image, visibility or placement, only its id,
			// enabled state, tips and click action.
			OBDELIXRibbonXml.AddId(list, rib, String.Empty);
			list["getEnabled"] = "getEnabled_Callback";
			list["getKeytip"] = "getKeytip_Callback";
			list["getSupertip"] = "getSuperTip_Callback";
			list["getScreentip"] = "getScreenTip_Callback";
			list["onAction"] = "onActionCommon_Callback";
			return list;
		}
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return null; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
	}
	#endregion

	#region OBDELIXRibbonItem
	/// <summary>
	/// An item of a combo box, drop-down or gallery; the owner's item callbacks read its Id,
	/// Caption, images and tips.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
	public class OBDELIXRibbonItem : OBDELIXRibbonCustomControl
	{
		public OBDELIXRibbonItem(IContainer container) { container.Add(this); }
		public OBDELIXRibbonItem() { }

		[Browsable(true), DefaultValue(""), Description("A string value representing the control's Id.")]
		public string Id { get { return AsRibbon.Id; } set { AsRibbon.Id = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true), Description("The caption string of the control.")]
		public string Caption { get { return AsRibbon.Caption; } set { AsRibbon.Caption = value; } }
		[Browsable(true), DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", typeof(UITypeEditor)), TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image { get { return AsRibbon.Image; } set { AsRibbon.Image = value; } }
		[Browsable(true)]
		public Color ImageTransparentColor { get { return AsRibbon.ImageTransparentColor; } set { AsRibbon.ImageTransparentColor = value; } }
		[Browsable(true), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList { get { return AsRibbon.ImageList; } set { AsRibbon.ImageList = value; } }
		[Browsable(true), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso { get { return AsRibbon.ImageMso; } set { AsRibbon.ImageMso = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string SuperTip { get { return AsRibbon.SuperTip; } set { AsRibbon.SuperTip = value; } }
		[Browsable(true), DefaultValue(""), Localizable(true)]
		public string ScreenTip { get { return AsRibbon.ScreenTip; } set { AsRibbon.ScreenTip = value; } }

		protected override string GetXmlType() { return "item"; }
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent rib = AsRibbon;
			// The item id is written as a plain id and is never qualified with "default:",
			// whatever the module namespace; an empty Id still writes id with an empty value.
			list["id"] = rib.Id;
			// Text and built-in image values are written literally and only when non-empty; the
			// image index is not written in this list.
			if (rib.Caption != String.Empty) list["label"] = rib.Caption;
			if (rib.ImageMso != String.Empty) list["imageMso"] = rib.ImageMso;
			if (rib.ScreenTip != String.Empty) list["screentip"] = rib.ScreenTip;
			if (rib.SuperTip != String.Empty) list["supertip"] = rib.SuperTip;
			return list;
		}
		/// <summary>
		/// The item's root is whatever its owning combo box, drop-down or gallery reports as root.
		/// </summary>
		protected override OBDELIXRibbonCustomControl GetRoot() { return AsRibbon.Collection.Owner.AsRibbon.Root; }
		protected override OBDELIXRibbonControlCollection GetControls() { return null; }
		protected override OBDELIXRibbonControlCollection GetItems() { return null; }
	}
	#endregion
}
