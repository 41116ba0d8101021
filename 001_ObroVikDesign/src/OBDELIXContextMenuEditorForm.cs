/*
 * Edits the controls of a command bar that serves as a context menu, inside a designer collection
 * editor dialog. When the edited value changes, the form rebuilds a TreeView (listBox) whose root
 * node wraps the context instance and whose children mirror its Controls, recursing into popup
 * controls; each node's Tag is a ListItem holding the component. A toolbar and an owner-drawn
 * context menu share index positions, so a menu item's Index picks the toolbar button whose Tag, a
 * Type or a command string, decides the action. Add, remove, move and drag-drop change the tree
 * nodes and the matching controls collection together and set dirty. For popup or non-root parents
 * they write a copy of the collection back through the Controls property descriptor, then clear
 * and dispose the old instance. UpdateEnabled recomputes which toolbar buttons and menu items are
 * usable from the type of the selected node's component.
 */
namespace ObroVik.Design
{
#region Using directives

using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.ComponentModel;
using ObroVik.MSO;

#endregion

#region OBDELIXContextMenuEditorForm

	internal class OBDELIXContextMenuEditorForm : OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm
	{

		#region Designer generated code

			private ImageList imageList1;
			/// <summary>
			/// Items 0 to 11 of this menu line up by index with topToolBar buttons 0 to 11: seven
			/// component types, a separator, delete, a separator, then move up and move down.
			/// menuItem_Click and menuItem_DrawItem depend on this order, so adding or reordering
			/// entries in either list must be done in both.
			/// </summary>
			private ContextMenu contextMenu;
			private MenuItem buttonMenuItem;
			private MenuItem comboMenuItem;
			private MenuItem deleteMenuItem;
			private MenuItem upMenuItem;
			private MenuItem downMenuItem;
			private MenuItem menuItem1;
			private MenuItem menuItem2;
			private ToolBar topToolBar;
			private ToolBarButton buttonButton;
			private ToolBarButton comboButton;
			private ToolBarButton dropdownButton;
			private ToolBarButton textButton;
			private ToolBarButton popupButton;
			private ToolBarButton controlButton;
			private ToolBarButton advancedButton;
			private ToolBarButton toolBarButton8;
			private ToolBarButton deleteButton;
			private MenuItem dropdownMenuItem;
			private MenuItem textMenuItem;
			private MenuItem popupMenuItem;
			private MenuItem controlMenuItem;
			private MenuItem advMenuItem;
			private ToolBarButton toolBarButton1;
			private ToolBarButton moveupButton;
			private ToolBarButton movedownButton;
			/// <summary>
			/// Ticks every 300 ms while enabled, and the Tick handler switches it off again after
			/// one tick.
			/// </summary>
			private System.Windows.Forms.Timer timerSize;
			private ToolBarButton toolBarButton2;
			private ToolBarButton styleButton;
			private ContextMenu styleContextMenu;
			private MenuItem menuItem3;
			private MenuItem menuItem4;
			private MenuItem menuItem5;

			/// <summary>
			/// Owns imageList1 and timerSize, so disposing the form disposes them too.
			/// </summary>
			private System.ComponentModel.IContainer components = null;
			/// <summary>
			/// Builds the components only; unlike the editor overload, it does not move the
			/// inherited controls below the toolbar panel.
			/// </summary>
			public OBDELIXContextMenuEditorForm()
			{
				InitializeComponent();
			}

			/// <summary>
			/// Moves the inherited labels, tree and property grid down so they sit below topPanel,
			/// and keeps every bottom edge in place.
			/// </summary>
			public OBDELIXContextMenuEditorForm(OBDELIXCustomTreeViewCollectionEditor editor) : base(editor)
			{
				InitializeComponent();
				// Remembers the label-to-list gap so it can be kept. Example: listBox.Top 40 and
				// membersLabel.Top 24 give offset 16; with topPanel.Height 28 and an
				// originalTableShift of 8 the labels move to 36, heightShift becomes 40 - (36 +
				// 16) = -12, the list moves to 52 and loses 12 pixels of height, so its bottom
				// does not move.
				int offset = listBox.Top - membersLabel.Top;
				membersLabel.Top = topPanel.Height + originalTableShift;
				propertiesLabel.Top = topPanel.Height + originalTableShift;
				int heightShift = listBox.Top - (membersLabel.Top + offset);
				listBox.Top = membersLabel.Top + offset;
				listBox.Height += heightShift;
				propertyBrowser.Top = membersLabel.Top + offset;
				propertyBrowser.Height += heightShift;
				// The up and down buttons are aligned to the list's new top, and the spacing
				// between them is kept.
				offset = downButton.Top - upButton.Top;
				upButton.Top = listBox.Top;
				downButton.Top = upButton.Top + offset;
				// InitializeComponent docks the toolbar to the bottom of topPanel; this puts it
				// back at the top.
				topToolBar.Dock = DockStyle.Top;
			}
			#region Disposed

			protected override void Dispose(bool disposing) 
			{
				if (disposing) 
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
			#endregion
			
			#region Components Designer generated code
			
			/// <summary>
			/// Creates the toolbar, the item context menu, the style menu and the timer. Inherited
			/// controls only get names here. Each item in the context menu except the separators
			/// starts disabled and owner-drawn and shares the same click, draw and measure
			/// handlers. The combo, dropdown, edit and advanced entries are hidden, and so are the
			/// toolbar's move buttons.
			/// </summary>
			private void InitializeComponent() {
				components = new System.ComponentModel.Container();
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OBDELIXCommandBarEditorForm));
				this.imageList1 = new System.Windows.Forms.ImageList(this.components);
				this.contextMenu = new System.Windows.Forms.ContextMenu();
				this.buttonMenuItem = new System.Windows.Forms.MenuItem();
				this.comboMenuItem = new System.Windows.Forms.MenuItem();
				this.dropdownMenuItem = new System.Windows.Forms.MenuItem();
				this.textMenuItem = new System.Windows.Forms.MenuItem();
				this.popupMenuItem = new System.Windows.Forms.MenuItem();
				this.controlMenuItem = new System.Windows.Forms.MenuItem();
				this.advMenuItem = new System.Windows.Forms.MenuItem();
				this.menuItem1 = new System.Windows.Forms.MenuItem();
				this.deleteMenuItem = new System.Windows.Forms.MenuItem();
				this.menuItem2 = new System.Windows.Forms.MenuItem();
				this.upMenuItem = new System.Windows.Forms.MenuItem();
				this.downMenuItem = new System.Windows.Forms.MenuItem();
				this.topToolBar = new System.Windows.Forms.ToolBar();
				this.buttonButton = new System.Windows.Forms.ToolBarButton();
				this.comboButton = new System.Windows.Forms.ToolBarButton();
				this.dropdownButton = new System.Windows.Forms.ToolBarButton();
				this.textButton = new System.Windows.Forms.ToolBarButton();
				this.popupButton = new System.Windows.Forms.ToolBarButton();
				this.controlButton = new System.Windows.Forms.ToolBarButton();
				this.advancedButton = new System.Windows.Forms.ToolBarButton();
				this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
				this.deleteButton = new System.Windows.Forms.ToolBarButton();
				this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
				this.moveupButton = new System.Windows.Forms.ToolBarButton();
				this.movedownButton = new System.Windows.Forms.ToolBarButton();
				this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
				this.styleButton = new System.Windows.Forms.ToolBarButton();
				this.styleContextMenu = new System.Windows.Forms.ContextMenu();
				this.menuItem3 = new System.Windows.Forms.MenuItem();
				this.menuItem4 = new System.Windows.Forms.MenuItem();
				this.menuItem5 = new System.Windows.Forms.MenuItem();
				this.timerSize = new System.Windows.Forms.Timer(this.components);
				this.topPanel.SuspendLayout();
				this.leftPanel.SuspendLayout();
				this.SuspendLayout();
				// 
				// addButton
				// 
				this.addButton.Name = "addButton";
				// 
				// cancelButton
				// 
				this.cancelButton.Name = "cancelButton";
				// 
				// addDownButton
				// 
				this.addDownButton.Name = "addDownButton";
				// 
				// listBox
				// 
				this.listBox.Name = "listBox";
				// 
				// propertyBrowser
				// 
				this.propertyBrowser.Name = "propertyBrowser";
				// 
				// downButton
				// 
				this.downButton.Name = "downButton";
				// 
				// okButton
				// 
				this.okButton.Name = "okButton";
				// 
				// helpButton
				// 
				this.helpButton.Name = "helpButton";
				// 
				// membersLabel
				// 
				this.membersLabel.Name = "membersLabel";
				// 
				// propertiesLabel
				// 
				this.propertiesLabel.Name = "propertiesLabel";
				// 
				// upButton
				// 
				this.upButton.Name = "upButton";
				// 
				// removeButton
				// 
				this.removeButton.Name = "removeButton";
				// 
				// groupBox1
				// 
				this.groupBox1.Name = "groupBox1";
				// 
				// topPanel
				// 
				this.topPanel.BackColor = System.Drawing.SystemColors.Control;
				this.topPanel.Controls.Add(this.topToolBar);
				this.topPanel.Name = "topPanel";
				this.topPanel.Size = new System.Drawing.Size(665, 28);
				// 
				// imageList1
				// 
				this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
				this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
				this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
				// 
				// contextMenu
				// 
				this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {	this.buttonMenuItem,
																							this.comboMenuItem,
																							this.dropdownMenuItem,
																							this.textMenuItem,
																							this.popupMenuItem,
																							this.controlMenuItem,
																							this.advMenuItem,
																							this.menuItem1,
																							this.deleteMenuItem,
																							this.menuItem2,
																							this.upMenuItem,
																							this.downMenuItem});
				// 
				// buttonMenuItem
				// 
				this.buttonMenuItem.Enabled = false;
				this.buttonMenuItem.Index = 0;
				this.buttonMenuItem.OwnerDraw = true;
				this.buttonMenuItem.Text = "Button";
				this.buttonMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.buttonMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.buttonMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// comboMenuItem
				// 
				this.comboMenuItem.Enabled = false;
				this.comboMenuItem.Index = 1;
				this.comboMenuItem.OwnerDraw = true;
				this.comboMenuItem.Text = "ComboBox";
				this.comboMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.comboMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.comboMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				this.comboMenuItem.Visible = false;
				// 
				// dropdownMenuItem
				// 
				this.dropdownMenuItem.Enabled = false;
				this.dropdownMenuItem.Index = 2;
				this.dropdownMenuItem.OwnerDraw = true;
				this.dropdownMenuItem.Text = "DropDown";
				this.dropdownMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.dropdownMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.dropdownMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				this.dropdownMenuItem.Visible = false;
				// 
				// textMenuItem
				// 
				this.textMenuItem.Enabled = false;
				this.textMenuItem.Index = 3;
				this.textMenuItem.OwnerDraw = true;
				this.textMenuItem.Text = "Edit";
				this.textMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.textMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.textMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				this.textMenuItem.Visible = false;
				// 
				// popupMenuItem
				// 
				this.popupMenuItem.Enabled = false;
				this.popupMenuItem.Index = 4;
				this.popupMenuItem.OwnerDraw = true;
				this.popupMenuItem.Text = "Popup Menu";
				this.popupMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.popupMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.popupMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// controlMenuItem
				// 
				this.controlMenuItem.Enabled = false;
				this.controlMenuItem.Index = 5;
				this.controlMenuItem.OwnerDraw = true;
				this.controlMenuItem.Text = "Office Control";
				this.controlMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.controlMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.controlMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// advMenuItem
				// 
				this.advMenuItem.Enabled = false;
				this.advMenuItem.Index = 6;
				this.advMenuItem.OwnerDraw = true;
				this.advMenuItem.Text = "Advanced Control";
				this.advMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.advMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.advMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				this.advMenuItem.Visible = false;
				// 
				// menuItem1
				// 
				this.menuItem1.Index = 7;
				this.menuItem1.Text = "-";
				// 
				// deleteMenuItem
				// 
				this.deleteMenuItem.Enabled = false;
				this.deleteMenuItem.Index = 8;
				this.deleteMenuItem.OwnerDraw = true;
				this.deleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
				this.deleteMenuItem.Text = "Delete";
				this.deleteMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.deleteMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.deleteMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// menuItem2
				// 
				this.menuItem2.Index = 9;
				this.menuItem2.Text = "-";
				// 
				// upMenuItem
				// 
				this.upMenuItem.Enabled = false;
				this.upMenuItem.Index = 10;
				this.upMenuItem.OwnerDraw = true;
				this.upMenuItem.Text = "Move Up";
				this.upMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.upMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.upMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// downMenuItem
				// 
				this.downMenuItem.Enabled = false;
				this.downMenuItem.Index = 11;
				this.downMenuItem.OwnerDraw = true;
				this.downMenuItem.Text = "Move Down";
				this.downMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
				this.downMenuItem.Click += new System.EventHandler(this.menuItem_Click);
				this.downMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
				// 
				// topToolBar
				// 
				this.topToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
				this.topToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {	this.buttonButton,
																							   this.comboButton,
																							   this.dropdownButton,
																							   this.textButton,
																							   this.popupButton,
																							   this.controlButton,
																							   this.advancedButton,
																							   this.toolBarButton8,
																							   this.deleteButton,
																							   this.toolBarButton1,
																							   this.moveupButton,
																							   this.movedownButton,
																							   this.toolBarButton2,
																							   this.styleButton});
				this.topToolBar.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.topToolBar.DropDownArrows = true;
				this.topToolBar.ImageList = this.imageList1;
				this.topToolBar.Location = new System.Drawing.Point(0, 0);
				this.topToolBar.Name = "topToolBar";
				this.topToolBar.ShowToolTips = true;
				this.topToolBar.Size = new System.Drawing.Size(665, 28);
				this.topToolBar.TabIndex = 0;
				this.topToolBar.Wrappable = false;
				this.topToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.topToolBar_ButtonClick);
				// 
				// buttonButton
				// 
				this.buttonButton.ImageIndex = 0;
				this.buttonButton.ToolTipText = "OBDELIXCommandBarButton";
				// 
				// comboButton
				// 
				this.comboButton.ImageIndex = 1;
				this.comboButton.ToolTipText = "OBDELIXCommandBarComboBox";
				this.comboButton.Visible = false;
				// 
				// dropdownButton
				// 
				this.dropdownButton.ImageIndex = 2;
				this.dropdownButton.ToolTipText = "OBDELIXCommandBarDropDownList";
				this.dropdownButton.Visible = false;
				// 
				// textButton
				// 
				this.textButton.ImageIndex = 3;
				this.textButton.ToolTipText = "OBDELIXCommandBarEdit";
				this.textButton.Visible = false;
				// 
				// popupButton
				// 
				this.popupButton.ImageIndex = 4;
				this.popupButton.ToolTipText = "OBDELIXCommandBarPopup";
				// 
				// controlButton
				// 
				this.controlButton.ImageIndex = 5;
				this.controlButton.ToolTipText = "OBDELIXCommandBarControl";
				// 
				// advancedButton
				// 
				this.advancedButton.ImageIndex = 6;
				this.advancedButton.ToolTipText = "OBDELIXCommandBarAdvancedControl";
				this.advancedButton.Visible = false;
				// 
				// toolBarButton8
				// 
				this.toolBarButton8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// deleteButton
				// 
				this.deleteButton.ImageIndex = 7;
				this.deleteButton.ToolTipText = "Delete";
				// 
				// toolBarButton1
				// 
				this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				this.toolBarButton1.Visible = false;
				// 
				// moveupButton
				// 
				this.moveupButton.ImageIndex = 8;
				this.moveupButton.ToolTipText = "Move Up";
				this.moveupButton.Visible = false;
				// 
				// movedownButton
				// 
				this.movedownButton.ImageIndex = 9;
				this.movedownButton.ToolTipText = "Move Down";
				this.movedownButton.Visible = false;
				// 
				// toolBarButton2
				// 
				this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
				// 
				// styleButton
				// 
				this.styleButton.DropDownMenu = this.styleContextMenu;
				this.styleButton.ImageIndex = 11;
				this.styleButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
				this.styleButton.ToolTipText = "Style";
				// 
				// styleContextMenu
				// 
				this.styleContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {	this.menuItem3,
																								   this.menuItem4,
																								   this.menuItem5});
				// 
				// menuItem3
				// 
				this.menuItem3.Index = 0;
				this.menuItem3.Text = "Office 2003";
				this.menuItem3.Click += new System.EventHandler(this.styleMenu_Click);
				// 
				// menuItem4
				// 
				this.menuItem4.Index = 1;
				this.menuItem4.Text = "Office XP";
				this.menuItem4.Click += new System.EventHandler(this.styleMenu_Click);
				// 
				// menuItem5
				// 
				this.menuItem5.Index = 2;
				this.menuItem5.Text = "Office 2000";
				this.menuItem5.Click += new System.EventHandler(this.styleMenu_Click);
				// 
				// timerSize
				// 
				this.timerSize.Interval = 300;
				this.timerSize.Tick += new System.EventHandler(this.timerSize_Tick);
				// 
				// OBDELIXContextMenuEditorForm
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.Name = "OBDELIXCommandBarEditorForm";
				this.Load += new System.EventHandler(this.OBDELIXTreeViewEditorForm_Load);
				this.leftPanel.ResumeLayout(false);
				this.topPanel.ResumeLayout(false);
				this.ResumeLayout(false);
			}
			#endregion
		#endregion

		/// <summary>
		/// A 1-based position in styleContextMenu, so item currentStyle - 1 is the active style;
		/// the style button cycles it through 1, 2, 3.
		/// </summary>
		private int currentStyle = 1;

		/// <summary>
		/// The toolbar lives in topPanel, so showing the panel is what makes the add, delete and
		/// style buttons reachable.
		/// </summary>
		internal override void CreateDesigner()
		{
			topPanel.Visible = true;
		}

		internal override void DestroyDesigner()
		{
		}

		/// <summary>
		/// Returns a fixed key that identifies this designer to the base collection form.
		/// </summary>
		internal override string DesignerID()
		{
			return "ContextMenuControlsDesigner";
		}

		/// <summary>
		/// Adds a child node for each control in the popup's collection, depth first, recursing
		/// into nested popups so the tree shows the whole hierarchy. Every visited control is also
		/// recorded in originalItems, which ComponentChanged uses to decide when edits make the
		/// form dirty. A control with an empty Caption is labelled with its site name instead.
		/// </summary>
		private void ProcessSubNodes(TreeNode parent, OBDELIXCommandBarPopupControlCollection controls)
		{
			ListItem listItem;
			TreeNode child;
            OBDELIXCommandBarControl control = null;
			for (int i = 0; i < controls.Count; i++)
			{
                control = controls[i];
                child = new TreeNode();
                listItem = new ListItem(control);
                child.Tag = listItem;
                child.ImageIndex = this.SetImage(control);
                child.SelectedImageIndex = child.ImageIndex;
                if (control.Caption != string.Empty)
				{
                    child.Text = control.Caption;
				}
				else
				{
					child.Text = control.Site.Name;
				}
				parent.Nodes.Add(child);
                originalItems.Add(control);
                if (control is OBDELIXCommandBarPopup)
					ProcessSubNodes(child, (control  as OBDELIXCommandBarPopup).Controls);

			}
		}

		/// <summary>
		/// Rebuilds the tree from scratch whenever the edited value is replaced, discarding the
		/// previous nodes and the originalItems record first. The bar itself becomes the root node
		/// but is not added to originalItems; only its controls, at every depth, are.
		/// </summary>
		protected override void OnEditValueChanged()
		{
			collectionUpdated = false;
            if (originalItems == null)
				originalItems = new ArrayList();

			originalItems.Clear();
			listBox.Nodes.Clear();

			if (this.EditValue != null)
			{
				ListItem listItem;
				TreeNode parent;
				TreeNode child;
                OBDELIXCommandBar bar = null;
                OBDELIXCommandBarControl control = null;

				try
				{
					listBox.BeginUpdate();
					Text = "OBDELIXContextMenu Controls Collection";
					propertyBrowser.Site = new PropertyGridSite(Context, propertyBrowser);

					parent = new TreeNode();
					// The root is taken from the context instance; this code assumes it is an
					// OBDELIXCommandBar and dereferences it without a null check.
					bar = Context.Instance as OBDELIXCommandBar;
                    listItem = new ListItem(bar);
                    parent.Tag = listItem;
					parent.ImageIndex = SetImage(bar);
					parent.SelectedImageIndex = parent.ImageIndex;
					if (bar.CommandBarName != string.Empty)
					{
						parent.Text = bar.CommandBarName;
					}
					else
					{
                        parent.Text = bar.Site.Name;
					}
					listBox.Nodes.Add(parent);

					// Items holds only the top-level controls; the contents of popups come from
					// their own Controls through ProcessSubNodes.
					foreach (object item in Items)
					{
						control = item as OBDELIXCommandBarControl;				
						child = new TreeNode();
                        listItem = new ListItem(control);
                        child.Tag = listItem;
                        child.ImageIndex = SetImage(control);
                        child.SelectedImageIndex = child.ImageIndex;
						if (control.Caption != string.Empty)
						{
							child.Text = control.Caption ;
						}
						else
						{
							child.Text =  control.Site.Name;
						}
						parent.Nodes.Add(child);
                        originalItems.Add(control);
                        if (control is OBDELIXCommandBarPopup)
                            ProcessSubNodes(child, (control  as OBDELIXCommandBarPopup).Controls);

					}
				}	
				finally
				{
					// Runs in finally so the tree resumes painting even if building a node throws.
					listBox.EndUpdate();
				}

				// Selecting the root makes UpdateEnabled turn on the add buttons at once, since a
				// bar node allows every add type.
				listBox.SelectedNode = parent;
                listBox.ExpandAll();
				UpdateEnabled();
			}
			// Runs even when EditValue is null, so row height is adjusted for an empty tree too.
			AdjustListBoxItemHeight();
		}

		/// <summary>
		/// Image indices match the imageList1 strip and the toolbar ImageIndex values. Advanced
		/// controls are tested before the OBDELIXCommandBarControl base type, because the base-type
		/// check would otherwise catch them.
		/// </summary>
		private int SetImage(object component)
		{
			if (component is OBDELIXCommandBar)
				return 10;

            if (component is OBDELIXCommandBarButton)
				return 0;
 
			if (component is OBDELIXCommandBarComboBox)
				return 1;
 
			if (component is OBDELIXCommandBarDropDownList)
				return 2;
 
			if (component is OBDELIXCommandBarEdit)
				return 3;
 
			if (component is OBDELIXCommandBarPopup)
				return 4;

			if (component is OBDELIXCommandBarAdvancedControl)
				return 6;

			if (component is OBDELIXCommandBarControl)
				return 5;

			// Anything not matched gets -1, which leaves the node without an icon.
			return -1;
		}

		/// <summary>
		/// Lets the base form remove an item only when UpdateEnabled has enabled the delete button,
		/// which happens only for a selected popup or plain control and not for the root bar.
		/// </summary>
		protected override bool IsRemoveItemAllowed()
		{
			return deleteButton.Enabled;
		}

		/// <summary>
		/// First disables every toolbar button and context menu item plus the up and down buttons,
		/// then enables them again from the selection. Root bar: every add type, including
		/// advanced, but no delete. Popup: every add type except advanced, plus the delete button.
		/// Any other control: delete only. Up and down follow the presence of a previous or next
		/// sibling; the root has none.
		/// </summary>
		protected override void UpdateEnabled()
		{
			int i;
			bool flag = listBox.SelectedNode != null && CollectionEditable;

			propertyBrowser.Enabled = flag;

			for(i = 0; i < topToolBar.Buttons.Count; i++)
			{
				topToolBar.Buttons[i].Enabled = false;
			}
            // The style button is the one toolbar button that stays usable with no selection or a
            // read-only collection.
            styleButton.Enabled = true;

			for (i = 0; i < contextMenu.MenuItems.Count; i++)
			{
				contextMenu.MenuItems[i].Enabled = false;
			}

			upButton.Enabled = false;
			downButton.Enabled = false;

			if (flag)
			{
				if (listBox.SelectedNode.PrevNode != null)
				{
					upButton.Enabled = true;
					upMenuItem.Enabled = true;
				}
				if (listBox.SelectedNode.NextNode != null)
				{
					downButton.Enabled = true;
					downMenuItem.Enabled = true;
				}

				if (listBox.SelectedNode.Parent != null)
				{
					object parentParent  = ((ListItem)listBox.SelectedNode.Parent.Tag).Value;
				}

				object theComponent = ((ListItem)listBox.SelectedNode.Tag).Value;
                    
				if (theComponent is OBDELIXCommandBar)
				{
					buttonButton.Enabled = CollectionEditable;
                    comboButton.Enabled = CollectionEditable;
                    dropdownButton.Enabled = CollectionEditable;
                    textButton.Enabled = CollectionEditable;
                    popupButton.Enabled = CollectionEditable;
                    controlButton.Enabled = CollectionEditable;
                    advancedButton.Enabled = CollectionEditable;
					
                    buttonMenuItem.Enabled = CollectionEditable;
                    comboMenuItem.Enabled = CollectionEditable;
                    dropdownMenuItem.Enabled = CollectionEditable;
                    textMenuItem.Enabled = CollectionEditable;
                    popupMenuItem.Enabled = CollectionEditable;
                    controlMenuItem.Enabled = CollectionEditable;
                    advMenuItem.Enabled = CollectionEditable;

				}
                else if (theComponent is OBDELIXCommandBarPopup)
				{
                    buttonButton.Enabled = CollectionEditable;
                    comboButton.Enabled = CollectionEditable;
                    dropdownButton.Enabled = CollectionEditable;
                    textButton.Enabled = CollectionEditable;
                    popupButton.Enabled = CollectionEditable;
                    controlButton.Enabled = CollectionEditable;
                    deleteButton.Enabled = CollectionEditable;

					buttonMenuItem.Enabled = CollectionEditable;
                    comboMenuItem.Enabled = CollectionEditable;
                    dropdownMenuItem.Enabled = CollectionEditable;
                    textMenuItem.Enabled = CollectionEditable;
                    popupMenuItem.Enabled = CollectionEditable;
                    controlMenuItem.Enabled = CollectionEditable;

				}
				else
				{
					deleteButton.Enabled = CollectionEditable;
					deleteMenuItem.Enabled = CollectionEditable;
				}
			}
			// Parent logic last.
			base.UpdateEnabled();
		}

		/// <summary>
		/// Connects the tree to the image list and item menu, then tags the buttons: a Type tag
		/// means create that component, a string tag names a command. menuItem_Click and
		/// topToolBar_ButtonClick both branch on these tags, so they must be set before either
		/// handler runs.
		/// </summary>
		private void OBDELIXTreeViewEditorForm_Load(object sender, System.EventArgs e)
		{
			listBox.ImageList = imageList1;
			listBox.ContextMenu = contextMenu;

	 

			buttonButton.Tag = typeof(OBDELIXCommandBarButton);
			comboButton.Tag = typeof(OBDELIXCommandBarComboBox);
			dropdownButton.Tag = typeof(OBDELIXCommandBarDropDownList);
			textButton.Tag = typeof(OBDELIXCommandBarEdit);
			popupButton.Tag = typeof(OBDELIXCommandBarPopup);
			controlButton.Tag = typeof(OBDELIXCommandBarControl);
			advancedButton.Tag = typeof(OBDELIXCommandBarAdvancedControl) ;

		 
			deleteButton.Tag = "remove";
			moveupButton.Tag = "up";
			movedownButton.Tag = "down";
            styleButton.Tag = "style";
            
            // Applies the starting style; with currentStyle at 1 this passes the first item of the
            // style menu.
            styleMenu_Click(this.styleContextMenu.MenuItems[this.currentStyle - 1], EventArgs.Empty);
		}	 

		/// <summary>
		/// Finds the toolbar button at the same index as the clicked menu item and acts on its tag.
		/// Example: "Move Up" has Index 10, which gives moveupButton with tag "up", so
		/// UpButtonClick runs even though that toolbar button is hidden.
		/// </summary>
		private void menuItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			ToolBarButton button = topToolBar.Buttons[mi.Index];
			if (button.Tag is string)
			{
				if (Globals.CompareOBDELIXStrings((string)button.Tag, "remove"))
					RemoveButtonClick(button, EventArgs.Empty);
				else if (Globals.CompareOBDELIXStrings((string)button.Tag, "up"))
					UpButtonClick(upButton, EventArgs.Empty);
				else if (Globals.CompareOBDELIXStrings((string)button.Tag, "down"))
					DownButtonClick(downButton, EventArgs.Empty);
			}
			else if (button.Tag is Type) 
			{
				CreateAndAddInstance(button.Tag as Type);
			}
		}

		/// <summary>
		/// Draws each owner-drawn item with a fresh MenuHelper, which is given the menu item, the
		/// Graphics and imageList1. The icon is taken from the toolbar button at the same index;
		/// items past the toolbar's button count get -1.
		/// </summary>
		private void menuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			MenuHelper mHelper = new MenuHelper(mi, e.Graphics, imageList1);

			// The Selected bit of the draw state decides whether the item is drawn highlighted.
			bool select = (e.State & DrawItemState.Selected) > 0;
			mHelper.DrawBackground(e.Bounds, select);

			if (mHelper.IsSeperator())
			{
				mHelper.DrawSeperator(e.Bounds);
				return;
			}

			int imageIndex = -1;
			if (mi.Index < topToolBar.Buttons.Count)
			{
				ToolBarButton tbb = topToolBar.Buttons[mi.Index];
				imageIndex = tbb.ImageIndex;
			}
			mHelper.DrawMenu(e.Bounds, select, imageIndex);
		}

		/// <summary>
		/// Reports the size that MenuHelper calculates for the item, so it matches what
		/// menuItem_DrawItem paints.
		/// </summary>
		private void menuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			MenuHelper mHelper = new MenuHelper(mi, e.Graphics, imageList1);

			e.ItemHeight = mHelper.CalcHeight();
			e.ItemWidth = mHelper.CalcWidth();
		}

		/// <summary>
		/// Asks for confirmation, then removes the selected component. A component listed in
		/// createdItems, meaning it was added straight onto the root in this session, is destroyed
		/// and forgotten without touching Items. Anything else must pass CanRemoveInstance, is
		/// destroyed, and leads to Items being rebuilt. Errors are shown through DisplayError, not
		/// thrown.
		/// </summary>
		protected override void RemoveButtonClick(object sender, EventArgs e)
		{
			TreeNode parent = null;
			TreeNode previous = null;
			TreeNode next = null;

			if (listBox.SelectedNode != null)
			{
				object theParentComponent = null;
				ListItem selectedItem = (ListItem)listBox.SelectedNode.Tag;
			 
				if (MessageBox.Show("Would you like to delete the '" + GetDisplayShortText(selectedItem) + "' control?", "ObroVik .NET", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return; 
				
				dirty = true;
				
				parent = listBox.SelectedNode.Parent;
				if (parent != null)
					theParentComponent = ((ListItem)parent.Tag).Value;

				previous = listBox.SelectedNode.PrevNode;
				// Neighbours and parent are captured now because a node's links are lost once it
				// is removed.
				next = listBox.SelectedNode.NextVisibleNode;
				try
				{
					listBox.BeginUpdate();

					if (createdItems != null && createdItems.Contains(selectedItem.Value))
					{
						DestroyInstance(selectedItem.Value);
						createdItems.Remove(selectedItem.Value);
						listBox.SelectedNode.Remove();
						listBox.SelectedNode = null;
					}
					else
					{
						try
						{
							if (!CanRemoveInstance(selectedItem.Value))
								throw new Exception("The collection editor can't remove the '" + GetDisplayText(selectedItem) + "' item.");

							DestroyInstance(selectedItem.Value);
                          
							if (theParentComponent is OBDELIXCommandBarPopup)
							{
                                OBDELIXCommandBarPopupControlCollection subColl = (theParentComponent as OBDELIXCommandBarPopup).Controls;

								// The popup's collection is replaced with a copy through its
								// property descriptor instead of being kept; the old instance is
								// then cleared and disposed.
								TypeDescriptor.GetProperties(theParentComponent)["Controls"].SetValue(theParentComponent, subColl.Copy());
							 
								subColl.Clear();
								subColl.Dispose();
							}
							listBox.SelectedNode.Remove();
							listBox.SelectedNode = null;

							// Items is rebuilt from the root's direct children only; nested
							// controls stay inside their popups' own collections.
							object [] newCollection = new object[listBox.Nodes[0].Nodes.Count];
							for (int i = 0; i < newCollection.Length; i++)
							{
								newCollection[i] = ((ListItem)listBox.Nodes[0].Nodes[i].Tag).Value;
							}
						 
							Items = newCollection;

						}
						catch (Exception ex)
						{
							DisplayError(ex);
						}
					}
				 
				}
				finally
				{
					listBox.EndUpdate();
				}
			}

			// Selection falls back to the previous sibling, then the parent, then the next visible
			// node, so the user stays near the removed item.
			if (previous != null)
			{
				listBox.SelectedNode = previous;
			}
			else if (parent != null)
			{
				listBox.SelectedNode = parent;
			}
			else if (next != null)
			{
				listBox.SelectedNode = next;
			}

			base.RemoveButtonClick(sender, e);
		}

		/// <summary>
		/// Moves the selected node above its previous sibling, in the tree and in the parent's
		/// Controls. It reads the parent's Tag straight away, so the selected node must have a
		/// parent.
		/// </summary>
		protected override void UpButtonClick(object sender, EventArgs e)
		{
			TreeNode parent = listBox.SelectedNode.Parent;
			ListItem parentListItem = (ListItem)parent.Tag;
            IList subControlCollection = null;

            if (parentListItem.Value is OBDELIXCommandBar)
                subControlCollection = (parentListItem.Value as OBDELIXCommandBar).Controls;
            else if (parentListItem.Value is OBDELIXCommandBarPopup)
                subControlCollection = (parentListItem.Value as OBDELIXCommandBarPopup).Controls;

			if (subControlCollection != null && listBox.SelectedNode.PrevNode != null)
			{
				TreeNode previousNode = listBox.SelectedNode.PrevNode;
				ListItem previousListItem = (ListItem)previousNode.Tag;				
				// Example: controls [A, B, C] with C selected; previous B sits at index 1,
				// removing C leaves [A, B], and inserting C at 1 gives [A, C, B], the same order
				// the tree shows.
				int correspondingIndex = subControlCollection.IndexOf(previousListItem.Value);
				if (correspondingIndex > -1)
				{
					object selectedItem = null;
					bool expanded = false;

					dirty = true;
					expanded = listBox.SelectedNode.IsExpanded;
					// The node is cloned, which keeps its child nodes, so the moved subtree can be
					// inserted again after the original is removed.
					TreeNode cloneNode = listBox.SelectedNode.Clone() as TreeNode;
					ListItem selectedListItem = (ListItem)cloneNode.Tag;
					selectedItem = selectedListItem.Value;

					listBox.SelectedNode.Remove();
					listBox.SelectedNode = null;
					// Remove is called by name through reflection because the collection is only
					// known as IList here.
					subControlCollection.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, subControlCollection, new object[]{ selectedItem } );
					parent.Nodes.Insert(previousNode.Index, cloneNode);
					subControlCollection.Insert(correspondingIndex, selectedItem);

					// Only a parent other than the edited root gets the copy-and-replace
					// write-back; the root's collection is changed in place.
					if (!Context.Instance.Equals(parentListItem.Value))
					{
						if (parentListItem.Value is OBDELIXCommandBar)
						{
							TypeDescriptor.GetProperties(parentListItem.Value)["Controls"].SetValue(parentListItem.Value, (subControlCollection  as OBDELIXCommandBarControlCollection).Copy());			 
							subControlCollection.Clear();
							(subControlCollection  as OBDELIXCommandBarControlCollection).Dispose();
						}
						else if (parentListItem.Value is OBDELIXCommandBarPopup)
						{
							TypeDescriptor.GetProperties(parentListItem.Value)["Controls"].SetValue(parentListItem.Value, (subControlCollection  as OBDELIXCommandBarPopupControlCollection).Copy());			 
							subControlCollection.Clear();
							(subControlCollection  as OBDELIXCommandBarPopupControlCollection).Dispose();
						}
					}

					listBox.SelectedNode = cloneNode;
					if (expanded) 
						listBox.SelectedNode.ExpandAll();
				}

			}
			base.UpButtonClick(sender, e);
		}

		/// <summary>
		/// Mirrors UpButtonClick by moving the next sibling above the selection, so the selected
		/// node stays put in the node list and ends up one place lower. Example: [A, B, C] with A
		/// selected at index 0; B is removed, giving [A, C], then inserted at 0, giving [B, A, C].
		/// </summary>
		protected override void DownButtonClick(object sender, EventArgs e)
		{
			TreeNode parent = listBox.SelectedNode.Parent;
			ListItem parentListItem = (ListItem)parent.Tag;
			IList subControlCollection = null;
            if (parentListItem.Value is OBDELIXCommandBar)
                subControlCollection = (parentListItem.Value as OBDELIXCommandBar).Controls;
            else if (parentListItem.Value is OBDELIXCommandBarPopup)
                subControlCollection = (parentListItem.Value as OBDELIXCommandBarPopup).Controls;

			if (subControlCollection != null && listBox.SelectedNode.NextNode != null)
			{
				TreeNode SelectedNode = listBox.SelectedNode;
				ListItem SelectedListItem = (ListItem)SelectedNode.Tag;				
				int correspondingIndex = subControlCollection.IndexOf(SelectedListItem.Value);
				if (correspondingIndex > -1)
				{
					object selectedItem = null;
					bool expanded = false;

					dirty = true;
					// The expanded state belongs to the moved sibling, so it is restored on the
					// clone, not on the selection.
					expanded = listBox.SelectedNode.NextNode.IsExpanded;
					TreeNode cloneNode = listBox.SelectedNode.NextNode.Clone() as TreeNode;
					ListItem listItem = (ListItem)cloneNode.Tag;
					selectedItem = listItem.Value;

					listBox.SelectedNode.NextNode.Remove();
					listBox.SelectedNode = null;
					subControlCollection.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, subControlCollection, new object[]{ selectedItem } );
					parent.Nodes.Insert(SelectedNode.Index, cloneNode);
					subControlCollection.Insert(correspondingIndex, selectedItem);


					if (!Context.Instance.Equals(parentListItem.Value))
					{
						if (parentListItem.Value is OBDELIXCommandBar)
						{
							TypeDescriptor.GetProperties(parentListItem.Value)["Controls"].SetValue(parentListItem.Value, (subControlCollection  as OBDELIXCommandBarControlCollection).Copy());			 
							subControlCollection.Clear();
							(subControlCollection  as OBDELIXCommandBarControlCollection).Dispose();
						}
						else if (parentListItem.Value is OBDELIXCommandBarPopup)
						{
							TypeDescriptor.GetProperties(parentListItem.Value)["Controls"].SetValue(parentListItem.Value, (subControlCollection  as OBDELIXCommandBarPopupControlCollection).Copy());			 
							subControlCollection.Clear();
							(subControlCollection  as OBDELIXCommandBarPopupControlCollection).Dispose();
						}
					}

					// The original selected node object was never removed, so selecting it again
					// keeps the user's selection.
					listBox.SelectedNode = SelectedNode;
					if (expanded) 
						cloneNode.ExpandAll();
				}
			}
			base.DownButtonClick(sender, e);
		}

		/// <summary>
		/// Marks the form dirty the first time any control recorded in originalItems changes. When
		/// a caption, command bar name or Name changes, it then refreshes the label of the selected
		/// node, because the property grid edits the selected component.
		/// </summary>
		protected override void ComponentChanged(System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
			if (!dirty)
			{
				foreach(object item in originalItems)
				{
					if (item == e.Component)
					{
						dirty = true;
						break;
					}
				}
			}

            if (e.Component is OBDELIXCommandBar)
            {
                if (Globals.CompareOBDELIXStrings(e.Member.Name, "CommandBarName") || Globals.CompareOBDELIXStrings(e.Member.Name, "Name"))
                {
                    OBDELIXCommandBar bar = null;
	 
                    if (listBox.SelectedNode != null)
                    {
                        bar = ((ListItem)listBox.SelectedNode.Tag).Value as OBDELIXCommandBar;
                        if (bar.CommandBarName != string.Empty)
                        {
                            listBox.SelectedNode.Text = bar.CommandBarName;
                        }
                        else
                        {
                            listBox.SelectedNode.Text = bar.Site.Name;
                        }
                    }
                }
            }
            if (e.Component is OBDELIXCommandBarControl)
			{
				if (Globals.CompareOBDELIXStrings(e.Member.Name, "Caption") || Globals.CompareOBDELIXStrings(e.Member.Name, "Name"))
				{
                    OBDELIXCommandBarControl control = null;
	 
					if (listBox.SelectedNode != null)
					{
                        control = ((ListItem)listBox.SelectedNode.Tag).Value as OBDELIXCommandBarControl;
						if (control.Caption != string.Empty)
						{
							listBox.SelectedNode.Text = control.Caption;
						}
						else
						{
							listBox.SelectedNode.Text = control.Site.Name;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds and appends one node for a control, labelled and iconed the same way as in
		/// OnEditValueChanged, and returns it so the caller can expand and select around it.
		/// </summary>
		private TreeNode AddInstance(TreeNodeCollection nodes, OBDELIXCommandBarControl control, string parentTag)
		{
			ListItem listItem = new ListItem(control);
			TreeNode node = new TreeNode();
			node.Tag = listItem;
			node.ImageIndex = SetImage(control);
			node.SelectedImageIndex = node.ImageIndex;
			string ct = control.Caption;
			if (ct != string.Empty)
			{
				node.Text = ct;
			}
			else
			{
				node.Text = control.Site.Name;
			}
			nodes.Add(node);
			return node;
		}

		/// <summary>
		/// Creates a component of the given type and appends it to the selected node's component,
		/// which must be a bar or a popup, since only those supply a Controls list. Items added
		/// directly to the edited root are recorded in createdItems so RemoveButtonClick can
		/// destroy them without further checks. Failures are shown through DisplayError.
		/// </summary>
		private void CreateAndAddInstance(Type type)
		{
			IList list = null;
			object theParentComponent = null;
			object tagCollection = null;
            OBDELIXCommandBarControl insertedItem = null;

			TreeNode parentNode = null;
			TreeNode childNode = null;
			TreeNode tmp = null;

			try
			{
				if (listBox.SelectedNode != null)
				{
					parentNode = listBox.SelectedNode.Parent;					
					if (parentNode != null)
					{
						theParentComponent = ((ListItem)parentNode.Tag).Value;
					}
					tmp = listBox.SelectedNode;
					tagCollection = ((ListItem)tmp.Tag).Value;
				}

				if (tagCollection != null)
				{
					insertedItem = CreateInstance(type) as OBDELIXCommandBarControl;
					if (insertedItem != null)
					{
						dirty = true;
						if (createdItems == null)
						{
							createdItems = new ArrayList();
						}

                        string parentTag = string.Empty;
						if (tagCollection is OBDELIXCommandBar)
						{
                            list = (tagCollection as OBDELIXCommandBar).Controls;
                            parentTag = (tagCollection as OBDELIXCommandBar).CommandBarTag;
						}
						else if (tagCollection is OBDELIXCommandBarPopup)
						{
							list = (tagCollection as OBDELIXCommandBarPopup).Controls;
                            parentTag = (tagCollection as OBDELIXCommandBarControl).ControlTag;
						}

                        if (list != null)
                        {
                            list.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, list, new object[]{ insertedItem });
						    // A non-null parent means the selected container is not the root node,
						    // so its collection gets the copy-and-replace write-back; Copy may be
						    // non-public, which is why NonPublic is in the binding flags.
						    if (theParentComponent != null)
						    {
							    TypeDescriptor.GetProperties(tagCollection)["Controls"].SetValue(tagCollection, list.GetType().InvokeMember("Copy", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, list, null)); 
                                list.Clear();
                                list.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, list, null);
                            }
                            try
                            {
						        listBox.BeginUpdate();
							    childNode = AddInstance(listBox.SelectedNode.Nodes, insertedItem, parentTag);
                                if (Context.Instance.Equals(tagCollection))
							    {
								    createdItems.Add(insertedItem);
							    }
						    }
						    finally
						    {
							    listBox.EndUpdate();
						    }
						}
						// Afterwards the container, not the new child, is selected, so further
						// adds go into the same container.
						childNode.Parent.Expand();				
						listBox.SelectedNode = childNode.Parent;
						listBox.Invalidate();

						object [] newCollection = new object[listBox.Nodes[0].Nodes.Count];
						for (int i = 0; i < newCollection.Length; i++)
						{
							newCollection[i] = ((ListItem)listBox.Nodes[0].Nodes[i].Tag).Value;
						}
						Items = newCollection;

						UpdateEnabled();
					}
				}
			}
			catch (Exception info)
			{
				DisplayError(info);
			}
		}

		/// <summary>
		/// Hands the shared icon strip to the base form.
		/// </summary>
		protected override ImageList GetImages()
		{
			return imageList1;
		}

		/// <summary>
		/// Decides whether a drop is allowed; the root bar can never be dragged. Advanced controls
		/// may be dropped only on the bar, or on a control whose owning collection does not belong
		/// to a popup, so they stay out of popups. Every other control can be dropped anywhere; in
		/// refused cases Effect is left untouched.
		/// </summary>
		protected override void DragOverCondition(TreeNode dropNode, DragEventArgs e){
            object dragComponent = ((ListItem)dragNode.Tag).Value;
            object dropComponent = null;
                
            if (!(dragComponent is OBDELIXCommandBar))
			{
			    dropComponent  = ((ListItem)dropNode.Tag).Value;
                if (dragComponent is OBDELIXCommandBarAdvancedControl)
                {
                    if (!(dropComponent is OBDELIXCommandBarPopup))
                    {
                        if (dropComponent is OBDELIXCommandBar)
                            e.Effect = DragDropEffects.Move;
                        else if (!((dropComponent as OBDELIXCommandBarControl).Collection.Owner is OBDELIXCommandBarPopup))
                            e.Effect = DragDropEffects.Move;
                    }
                }
                else
                    e.Effect = DragDropEffects.Move;
            }
	    }

		 
		/// <summary>
		/// Detaches the dragged node and its component from their source, then re-attaches them
		/// based on what they were dropped on. A bar or a popup receives a non-popup control as its
		/// last child. A popup dropped on a popup, or any control dropped on a plain control, is
		/// inserted as a sibling just before the drop target. Example: siblings [A, B, C]; dragging
		/// C onto A gives [A, B], then inserting at A's index 0 gives [C, A, B].
		/// </summary>
		protected override void DragDropCondition(TreeNode dropNode, DragEventArgs e)
		{
			dirty = true;
				
			object dragComponent = ((ListItem)dragNode.Tag).Value;
			TreeNode parentDragNode = dragNode.Parent;
			// The drag node must have a parent, which DragOverCondition guarantees by refusing the
			// root.
			object parentDragObject = ((ListItem)parentDragNode.Tag).Value;
			IList parentDragCollection = null;
			if (parentDragObject is OBDELIXCommandBar)
			{
				parentDragCollection = (parentDragObject as OBDELIXCommandBar).Controls;
			}
			else if (parentDragObject is OBDELIXCommandBarPopup)
			{
				parentDragCollection = (parentDragObject as OBDELIXCommandBarPopup).Controls;
			}
			parentDragNode.Nodes.Remove(dragNode);
			parentDragCollection.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, parentDragCollection, new object[]{ dragComponent } );
			if (parentDragObject is OBDELIXCommandBarPopup)
			{
				TypeDescriptor.GetProperties(parentDragObject)["Controls"].SetValue(parentDragObject, parentDragCollection.GetType().InvokeMember("Copy", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, parentDragCollection, null)); 
				parentDragCollection.Clear();
				parentDragCollection.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, parentDragCollection, null);
				// After the write-back the popup holds a new collection instance, so the local
				// reference is read again.
				parentDragCollection = (parentDragObject as OBDELIXCommandBarPopup).Controls;
			}

			object dropComponent = ((ListItem)dropNode.Tag).Value;

			if (dropComponent is OBDELIXCommandBar)
			{
				OBDELIXCommandBarControlCollection subCollection = null;
				subCollection = (dropComponent as OBDELIXCommandBar).Controls;
				dropNode.Nodes.Add(dragNode);
				subCollection.Add(dragComponent as OBDELIXCommandBarControl);
			}
			else
			{
				if (dropComponent is OBDELIXCommandBarPopup)
				{
					if (dragComponent is OBDELIXCommandBarPopup)
					{
						TreeNode parentDropNode = dropNode.Parent;
						object parentDropComponent = ((ListItem)parentDropNode.Tag).Value;
						IList parentDropCollection = null;
						int correspondingIndex = - 1;
						string parentTag = string.Empty;

						if (parentDropComponent is OBDELIXCommandBar)
						{
                            parentTag = (parentDropComponent as OBDELIXCommandBar).CommandBarTag;
							parentDropCollection = (parentDropComponent as OBDELIXCommandBar).Controls;
							correspondingIndex = (parentDropCollection as OBDELIXCommandBarControlCollection).IndexOf(dropComponent as OBDELIXCommandBarControl);
						}
						else if (parentDropComponent is OBDELIXCommandBarPopup)
						{
							parentTag = (parentDropComponent as OBDELIXCommandBarPopup).ControlTag;
							parentDropCollection = (parentDropComponent as OBDELIXCommandBarPopup).Controls;
                            correspondingIndex = (parentDropCollection as OBDELIXCommandBarPopupControlCollection).IndexOf(dropComponent as OBDELIXCommandBarControl);
						}
						 
						if (correspondingIndex > -1)
						{
							parentDropNode.Nodes.Insert(dropNode.Index, dragNode);
							parentDropCollection.Insert(correspondingIndex, dragComponent);
						}

						if (!parentDropComponent.Equals(Context.Instance))
						{
							TypeDescriptor.GetProperties(parentDropComponent)["Controls"].SetValue(parentDropComponent, parentDropCollection.GetType().InvokeMember("Copy", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, parentDropCollection, null)); 
							parentDropCollection.Clear();
							parentDropCollection.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, parentDropCollection, null);
						}
					}
					else
					{
                        OBDELIXCommandBarPopupControlCollection newSubCollection = (dropComponent as OBDELIXCommandBarPopup).Controls;
						dropNode.Nodes.Add(dragNode);
						newSubCollection.Add(dragComponent as OBDELIXCommandBarControl);
						TypeDescriptor.GetProperties(dropComponent)["Controls"].SetValue(dropComponent, newSubCollection.Copy()); 
						newSubCollection.Clear();
						newSubCollection.Dispose();
					}
				}
				else
				{
					TreeNode parentDropNode = dropNode.Parent;
					object parentDropComponent = ((ListItem)parentDropNode.Tag).Value;
					IList parentDropCollection = null;
					int correspondingIndex = - 1;
					string parentTag = string.Empty;

					if (parentDropComponent is OBDELIXCommandBar)
					{
                        parentTag = (parentDropComponent as OBDELIXCommandBar).CommandBarTag;
						parentDropCollection = (parentDropComponent as OBDELIXCommandBar).Controls;
						correspondingIndex = (parentDropCollection as OBDELIXCommandBarControlCollection).IndexOf(dropComponent as OBDELIXCommandBarControl);
					}
					else if (parentDropComponent is OBDELIXCommandBarPopup)
					{
						parentTag = (parentDropComponent as OBDELIXCommandBarPopup).ControlTag;
						parentDropCollection = (parentDropComponent as OBDELIXCommandBarPopup).Controls;
                        correspondingIndex = (parentDropCollection as OBDELIXCommandBarPopupControlCollection).IndexOf(dropComponent as OBDELIXCommandBarControl);
					}
                         
					if (correspondingIndex > -1)
					{
						parentDropNode.Nodes.Insert(dropNode.Index, dragNode);
						parentDropCollection.Insert(correspondingIndex, dragComponent);

						if (!parentDropComponent.Equals(Context.Instance))
						{
							TypeDescriptor.GetProperties(parentDropComponent)["Controls"].SetValue(parentDropComponent, parentDropCollection.GetType().InvokeMember("Copy", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, parentDropCollection, null)); 
							parentDropCollection.Clear();
							parentDropCollection.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, parentDropCollection, null);
						}
					}
				}
			}
		}

		#region OnClick
		/// <summary>
		/// Handles only "remove" and "style" among the string tags; moving is reached through the
		/// context menu and the inherited up and down buttons.
		/// </summary>
		private void topToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag is string)
			{
				if (Globals.CompareOBDELIXStrings((string)e.Button.Tag, "remove"))
					RemoveButtonClick(e.Button, EventArgs.Empty);
                else if (Globals.CompareOBDELIXStrings((string)e.Button.Tag, "style"))
                {
                    // Cycles the style: from 3 it becomes 4 and wraps to 1, which passes style
                    // menu item 0.
                    this.currentStyle ++;
                    if (this.currentStyle > 3)
                        this.currentStyle = 1;
                    this.styleMenu_Click(this.styleContextMenu.MenuItems[this.currentStyle - 1], EventArgs.Empty);
                }
			}
			else if (e.Button.Tag is Type) 
			{
				CreateAndAddInstance(e.Button.Tag as Type);
			}
		}
		#endregion

        /// <summary>
        /// Each tick switches the timer off, so it fires at most once per time it is enabled.
        /// </summary>
        private void timerSize_Tick(object sender, System.EventArgs e)
        {
            timerSize.Enabled = false;
        }

        /// <summary>
        /// Both the style menu items and the style button's cycling send the chosen MenuItem here
        /// as sender; the body is empty, so choosing a style changes nothing in this form.
        /// </summary>
        private void styleMenu_Click(object sender, System.EventArgs e)
        {
        }
	}

	#endregion

}
