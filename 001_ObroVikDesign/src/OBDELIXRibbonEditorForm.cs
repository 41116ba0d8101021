/*
 * Provides a design-time editor for the tree of ribbon controls under a tab, office menu or quick
 * access toolbar. OnEditValueChanged builds a TreeView from the edited instance and its nested
 * Controls collections, and each node carries a ListItem that wraps its control. UpdateEnabled
 * decides which child types may be added under the selected node, and the toolbar, context menu,
 * drag and drop and move handlers then change both the tree and the matching control collections.
 * Each structural edit sets dirty and pushes changed child collections back through the
 * component's "Controls" property descriptor. Toolbar buttons and context menu items share index
 * positions, so handlers use one index for both.
 */
#region using

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using ObroVik.MSO;

#endregion

namespace ObroVik.Design
{
	#region OBDELIXRibbonEditorForm
	internal class OBDELIXRibbonEditorForm : OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm
	{
		#region Designer generated code
		/// <summary>
		/// Image positions 0 to 14 match the creatable control types and the toolbar button order;
		/// SetImage also uses positions 18 to 20 for the three top-level container types.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Its item indexes equal the topToolBar button indexes one for one, separators included.
		/// UpdateEnabled, menuItem_Click and menuItem_DrawItem all depend on that alignment.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem buttonMenuItem;
		private System.Windows.Forms.MenuItem comboMenuItem;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem upMenuItem;
		private System.Windows.Forms.MenuItem downMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Button positions are used as hard-coded indexes in UpdateEnabled: 0 group, 1 box, 2
		/// button group, 4 to 12 the simple controls through menu, 14 separator, 15 menu separator,
		/// 16 launcher, 18 delete, 20 and 21 move up and down.
		/// </summary>
		private System.Windows.Forms.ToolBar topToolBar;
		private System.Windows.Forms.ToolBarButton deleteButton;
		private System.Windows.Forms.MenuItem dropdownMenuItem;
		private System.Windows.Forms.MenuItem menuMenuItem;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton moveupButton;
		private System.Windows.Forms.ToolBarButton movedownButton;
		private System.Windows.Forms.ToolBarButton groupButton;
		private System.Windows.Forms.ToolBarButton boxButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton buttonButton;
		private System.Windows.Forms.ToolBarButton splitButton;
		private System.Windows.Forms.ToolBarButton labelButton;
		private System.Windows.Forms.ToolBarButton checkboxButton;
		private System.Windows.Forms.ToolBarButton editboxButton;
		private System.Windows.Forms.ToolBarButton comboboxButton;
		private System.Windows.Forms.ToolBarButton dropdownButton;
		private System.Windows.Forms.ToolBarButton galleryButton;
		private System.Windows.Forms.ToolBarButton menuButton;
		private System.Windows.Forms.ToolBarButton toolBarButton15;
		private System.Windows.Forms.ToolBarButton sepButton;
		private System.Windows.Forms.ToolBarButton menusepButton;
		private System.Windows.Forms.ToolBarButton launcherButton;
		private System.Windows.Forms.ToolBarButton toolBarButton19;
		private System.Windows.Forms.ToolBarButton buttonGroupButton;
		private System.Windows.Forms.MenuItem groupMenuItem;
		private System.Windows.Forms.MenuItem boxMenuItem;
		private System.Windows.Forms.MenuItem buttonGroupMenuItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem splitMenuItem;
		private System.Windows.Forms.MenuItem labelMenuItem;
		private System.Windows.Forms.MenuItem checkMenuItem;
		private System.Windows.Forms.MenuItem editMenuItem;
		private System.Windows.Forms.MenuItem galleryMenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem sepMenuItem;
		private System.Windows.Forms.MenuItem menusepMenuItem;
		private System.Windows.Forms.MenuItem launcherMenuItem;
		private System.Windows.Forms.ContextMenu styleContextMenu;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.ToolBarButton styleButton;
		private System.Windows.Forms.ToolBarButton styleSepButton;
		/// <summary>
		/// One-based position in styleContextMenu; the "style" toolbar branch cycles it through 1,
		/// 2 and 3.
		/// </summary>
		private int currentStyle = 1;

		#endregion		

		#region Constructor, Dispose

		/// <summary>
		/// Owns imageList1, so disposing it releases the image list with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OBDELIXRibbonEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        
		/// <summary>
		/// Runs the shared layout from InitializeComponent and then shifts the inherited controls
		/// down so that they sit below topPanel. The parameterless constructor skips this
		/// adjustment.
		/// </summary>
		public OBDELIXRibbonEditorForm(OBDELIXCustomTreeViewCollectionEditor editor) : base(editor)
		{
			InitializeComponent();
			
			// topShift is the vertical gap between the members label and the list, kept after the
			// labels move.
			int topShift = listBox.Top - membersLabel.Top;
			membersLabel.Top = this.topPanel.Height + originalTableShift;
			propertiesLabel.Top = this.topPanel.Height + originalTableShift;
			// resize is how far the list moves down, taken as a negative number. For example, if
			// the list was at 40 and the label at 24, the gap is 16; with labels moved to 36 the
			// list goes to 52, resize is -12, and the height shrinks by 12 so the bottom edge
			// stays put.
			int resize = listBox.Top - (membersLabel.Top + topShift); 
			listBox.Top = membersLabel.Top + topShift; 
			listBox.Height = listBox.Height + resize;
			
			// The property grid gets the same top and height change as the list, so the two panes
			// stay aligned.
			propertyBrowser.Top = membersLabel.Top + topShift; 
			propertyBrowser.Height = propertyBrowser.Height + resize;
			
			// The gap between the up and down buttons is measured before the up button moves, so
			// the down button keeps the same spacing below it.
			topShift = downButton.Top - upButton.Top;
			
			upButton.Top = listBox.Top;
			
			downButton.Top = upButton.Top + topShift;

			// InitializeComponent docks the toolbar to the bottom of topPanel; this constructor
			// changes that to the top.
			topToolBar.Dock = DockStyle.Top;
		}
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose and not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Builds the context menu and toolbar in the same order so that menu item N and toolbar
		/// button N stand for the same action. All add and command menu items start disabled until
		/// UpdateEnabled runs. Menu items are owner-drawn through menuItem_DrawItem and
		/// menuItem_MeasureItem, and their clicks are routed to the toolbar button at the same
		/// index.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OBDELIXRibbonEditorForm)); 
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.groupMenuItem = new System.Windows.Forms.MenuItem();
			this.boxMenuItem = new System.Windows.Forms.MenuItem();
			this.buttonGroupMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.buttonMenuItem = new System.Windows.Forms.MenuItem();
			this.splitMenuItem = new System.Windows.Forms.MenuItem();
			this.labelMenuItem = new System.Windows.Forms.MenuItem();
			this.checkMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuItem = new System.Windows.Forms.MenuItem();
			this.comboMenuItem = new System.Windows.Forms.MenuItem();
			this.dropdownMenuItem = new System.Windows.Forms.MenuItem();
			this.galleryMenuItem = new System.Windows.Forms.MenuItem();
			this.menuMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.sepMenuItem = new System.Windows.Forms.MenuItem();
			this.menusepMenuItem = new System.Windows.Forms.MenuItem();
			this.launcherMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.upMenuItem = new System.Windows.Forms.MenuItem();
			this.downMenuItem = new System.Windows.Forms.MenuItem();
			this.topToolBar = new System.Windows.Forms.ToolBar();
			this.groupButton = new System.Windows.Forms.ToolBarButton();
			this.boxButton = new System.Windows.Forms.ToolBarButton();
			this.buttonGroupButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.buttonButton = new System.Windows.Forms.ToolBarButton();
			this.splitButton = new System.Windows.Forms.ToolBarButton();
			this.labelButton = new System.Windows.Forms.ToolBarButton();
			this.checkboxButton = new System.Windows.Forms.ToolBarButton();
			this.editboxButton = new System.Windows.Forms.ToolBarButton();
			this.comboboxButton = new System.Windows.Forms.ToolBarButton();
			this.dropdownButton = new System.Windows.Forms.ToolBarButton();
			this.galleryButton = new System.Windows.Forms.ToolBarButton();
			this.menuButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton15 = new System.Windows.Forms.ToolBarButton();
			this.sepButton = new System.Windows.Forms.ToolBarButton();
			this.menusepButton = new System.Windows.Forms.ToolBarButton();
			this.launcherButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton19 = new System.Windows.Forms.ToolBarButton();
			this.deleteButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.moveupButton = new System.Windows.Forms.ToolBarButton();
			this.movedownButton = new System.Windows.Forms.ToolBarButton();
			this.styleSepButton = new System.Windows.Forms.ToolBarButton(); 
			this.styleButton = new System.Windows.Forms.ToolBarButton();
			this.styleContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.topPanel.SuspendLayout();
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
			// imagelist
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;

			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.groupMenuItem,
																						this.boxMenuItem,
																						this.buttonGroupMenuItem,
																						this.menuItem6,
																						this.buttonMenuItem,
																						this.splitMenuItem,
																						this.labelMenuItem,
																						this.checkMenuItem,
																						this.editMenuItem,
																						this.comboMenuItem,
																						this.dropdownMenuItem,
																						this.galleryMenuItem,
																						this.menuMenuItem,
																						this.menuItem5,
																						this.sepMenuItem,
																						this.menusepMenuItem,
																						this.launcherMenuItem,
																						this.menuItem1,
																						this.deleteMenuItem,
																						this.menuItem2,
																						this.upMenuItem,
																						this.downMenuItem});
			// 
			// groupMenuItem
			// 
			this.groupMenuItem.Enabled = false;
			this.groupMenuItem.Index = 0;
			this.groupMenuItem.OwnerDraw = true;
			this.groupMenuItem.Text = "Group";
			this.groupMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.groupMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.groupMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// boxMenuItem
			// 
			this.boxMenuItem.Enabled = false;
			this.boxMenuItem.Index = 1;
			this.boxMenuItem.OwnerDraw = true;
			this.boxMenuItem.Text = "Box";
			this.boxMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.boxMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.boxMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// buttonGroupMenuItem
			// 
			this.buttonGroupMenuItem.Enabled = false;
			this.buttonGroupMenuItem.Index = 2;
			this.buttonGroupMenuItem.OwnerDraw = true;
			this.buttonGroupMenuItem.Text = "Button Group";
			this.buttonGroupMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.buttonGroupMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.buttonGroupMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// buttonMenuItem
			// 
			this.buttonMenuItem.Enabled = false;
			this.buttonMenuItem.Index = 4;
			this.buttonMenuItem.OwnerDraw = true;
			this.buttonMenuItem.Text = "Button";
			this.buttonMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.buttonMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.buttonMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// splitMenuItem
			// 
			this.splitMenuItem.Enabled = false;
			this.splitMenuItem.Index = 5;
			this.splitMenuItem.OwnerDraw = true;
			this.splitMenuItem.Text = "Split Button";
			this.splitMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.splitMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.splitMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// labelMenuItem
			// 
			this.labelMenuItem.Enabled = false;
			this.labelMenuItem.Index = 6;
			this.labelMenuItem.OwnerDraw = true;
			this.labelMenuItem.Text = "Label";
			this.labelMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.labelMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.labelMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// checkMenuItem
			// 
			this.checkMenuItem.Enabled = false;
			this.checkMenuItem.Index = 7;
			this.checkMenuItem.OwnerDraw = true;
			this.checkMenuItem.Text = "Check Box";
			this.checkMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.checkMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.checkMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// editMenuItem
			// 
			this.editMenuItem.Enabled = false;
			this.editMenuItem.Index = 8;
			this.editMenuItem.OwnerDraw = true;
			this.editMenuItem.Text = "Edit Box";
			this.editMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.editMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.editMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// comboMenuItem
			// 
			this.comboMenuItem.Enabled = false;
			this.comboMenuItem.Index = 9;
			this.comboMenuItem.OwnerDraw = true;
			this.comboMenuItem.Text = "Combo Box";
			this.comboMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.comboMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.comboMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// dropdownMenuItem
			// 
			this.dropdownMenuItem.Enabled = false;
			this.dropdownMenuItem.Index = 10;
			this.dropdownMenuItem.OwnerDraw = true;
			this.dropdownMenuItem.Text = "Drop Down";
			this.dropdownMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.dropdownMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.dropdownMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// galleryMenuItem
			// 
			this.galleryMenuItem.Enabled = false;
			this.galleryMenuItem.Index = 11;
			this.galleryMenuItem.OwnerDraw = true;
			this.galleryMenuItem.Text = "Gallery";
			this.galleryMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.galleryMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.galleryMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menuMenuItem
			// 
			this.menuMenuItem.Enabled = false;
			this.menuMenuItem.Index = 12;
			this.menuMenuItem.OwnerDraw = true;
			this.menuMenuItem.Text = "Menu";
			this.menuMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.menuMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.menuMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 13;
			this.menuItem5.Text = "-";
			// 
			// sepMenuItem
			// 
			this.sepMenuItem.Enabled = false;
			this.sepMenuItem.Index = 14;
			this.sepMenuItem.OwnerDraw = true;
			this.sepMenuItem.Text = "Separator";
			this.sepMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.sepMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.sepMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menusepMenuItem
			// 
			this.menusepMenuItem.Enabled = false;
			this.menusepMenuItem.Index = 15;
			this.menusepMenuItem.OwnerDraw = true;
			this.menusepMenuItem.Text = "Menu Separator";
			this.menusepMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.menusepMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.menusepMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// launcherMenuItem
			// 
			this.launcherMenuItem.Enabled = false;
			this.launcherMenuItem.Index = 16;
			this.launcherMenuItem.OwnerDraw = true;
			this.launcherMenuItem.Text = "Dialog Box Launcher";
			this.launcherMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.launcherMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.launcherMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 17;
			this.menuItem1.Text = "-";
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Enabled = false;
			this.deleteMenuItem.Index = 18;
			this.deleteMenuItem.OwnerDraw = true;
			this.deleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.deleteMenuItem.Text = "Delete";
			this.deleteMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.deleteMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.deleteMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 19;
			this.menuItem2.Text = "-";
			// 
			// upMenuItem
			// 
			this.upMenuItem.Enabled = false;
			this.upMenuItem.Index = 20;
			this.upMenuItem.OwnerDraw = true;
			this.upMenuItem.Text = "Move Up";
			this.upMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.upMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.upMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// downMenuItem
			// 
			this.downMenuItem.Enabled = false;
			this.downMenuItem.Index = 21;
			this.downMenuItem.OwnerDraw = true;
			this.downMenuItem.Text = "Move Down";
			this.downMenuItem.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem_DrawItem);
			this.downMenuItem.Click += new System.EventHandler(this.menuItem_Click);
			this.downMenuItem.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItem_MeasureItem);
			// 
			// topToolBar
			// 
			this.topToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.topToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						  this.groupButton,
																						  this.boxButton,
																						  this.buttonGroupButton,
																						  this.toolBarButton4,
																						  this.buttonButton,
																						  this.splitButton,
																						  this.labelButton,
																						  this.checkboxButton,
																						  this.editboxButton,
																						  this.comboboxButton,
																						  this.dropdownButton,
																						  this.galleryButton,
																						  this.menuButton,
																						  this.toolBarButton15,
																						  this.sepButton,
																						  this.menusepButton,
																						  this.launcherButton,
																						  this.toolBarButton19,
																						  this.deleteButton,
																						  this.toolBarButton1,
																						  this.moveupButton,
																						  this.movedownButton,
																						  this.styleSepButton,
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
			// groupButton
			// 
			this.groupButton.ImageIndex = 0;
			this.groupButton.ToolTipText = "OBDELIXRibbonGroup";
			// 
			// boxButton
			// 
			this.boxButton.ImageIndex = 1;
			this.boxButton.ToolTipText = "OBDELIXRibbonBox";
			// 
			// buttonGroupButton
			// 
			this.buttonGroupButton.ImageIndex = 2;
			this.buttonGroupButton.ToolTipText = "OBDELIXRibbonButtonGroup";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// buttonButton
			// 
			this.buttonButton.ImageIndex = 3;
			this.buttonButton.ToolTipText = "OBDELIXRibbonButton";
			// 
			// splitButton
			// 
			this.splitButton.ImageIndex = 4;
			this.splitButton.ToolTipText = "OBDELIXRibbonSplitButton";
			// 
			// labelButton
			// 
			this.labelButton.ImageIndex = 5;
			this.labelButton.ToolTipText = "OBDELIXRibbonLabel";
			// 
			// checkboxButton
			// 
			this.checkboxButton.ImageIndex = 6;
			this.checkboxButton.ToolTipText = "OBDELIXRibbonCheckBox";
			// 
			// editboxButton
			// 
			this.editboxButton.ImageIndex = 7;
			this.editboxButton.ToolTipText = "OBDELIXRibbonEditBox";
			// 
			// comboboxButton
			// 
			this.comboboxButton.ImageIndex = 8;
			this.comboboxButton.ToolTipText = "OBDELIXRibbonComboBox";
			// 
			// dropdownButton
			// 
			this.dropdownButton.ImageIndex = 9;
			this.dropdownButton.ToolTipText = "OBDELIXRibbonDropDown";
			// 
			// galleryButton
			// 
			this.galleryButton.ImageIndex = 10;
			this.galleryButton.ToolTipText = "OBDELIXRibbonGallery";
			// 
			// menuButton
			// 
			this.menuButton.ImageIndex = 11;
			this.menuButton.ToolTipText = "OBDELIXRibbonMenu";
			// 
			// toolBarButton15
			// 
			this.toolBarButton15.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// sepButton
			// 
			this.sepButton.ImageIndex = 12;
			this.sepButton.ToolTipText = "OBDELIXRibbonSeparator";
			// 
			// menusepButton
			// 
			this.menusepButton.ImageIndex = 13;
			this.menusepButton.ToolTipText = "OBDELIXRibbonMenuSeparator";
			// 
			// launcherButton
			// 
			this.launcherButton.ImageIndex = 14;
			this.launcherButton.ToolTipText = "OBDELIXRibbonDialogBoxLauncher";
			// 
			// toolBarButton19
			// 
			this.toolBarButton19.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// deleteButton
			// 
			this.deleteButton.ImageIndex = 15;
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
			// styleSepButton
			// 
			this.styleSepButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			// 
			// styleButton
			// 
			this.styleButton.DropDownMenu = this.styleContextMenu;
			this.styleButton.ImageIndex = 21;
			this.styleButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.styleButton.ToolTipText = "Style";
			// 
			// styleContextMenu
			// 
			this.styleContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItem3,
																							 this.menuItem4,
																							 this.menuItem7});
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
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "Office 2000";
			this.menuItem7.Click += new System.EventHandler(this.styleMenu_Click);
			// 
			// OBDELIXRibbonEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OBDELIXRibbonEditorForm";
			this.Load += new System.EventHandler(this.OBDELIXTreeViewEditorForm_Load);
			this.topPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region CreateDesigner()
		internal override void CreateDesigner()
		{
			// Turns on the panel that hosts the type toolbar.
			this.topPanel.Visible = true;
		}
		#endregion

		#region DestroyDesigner()
		internal override void DestroyDesigner()
		{
		}
		#endregion

		#region DesignerID()
		internal override string DesignerID()
		{
			// Identifies this form's designer to the base collection form.
			return "RibbonControlsDesigner";
		}
		#endregion

		#region ProcessSubNodes()
		/// <summary>
		/// Adds one node per control under parent and recurses depth-first into any non-empty
		/// Controls collection, so the tree mirrors the full nesting. Every visited control is
		/// appended to originalItems, which ComponentChanged uses for dirty tracking.
		/// </summary>
		private void ProcessSubNodes( TreeNode parent, OBDELIXRibbonControlCollection children)
		{
			for(int count=0; count<children.Count; count++)
			{
				OBDELIXRibbonCustomControl control = children[count];
			
				TreeNode n = new TreeNode();
				
				ListItem li = new ListItem(control);
				n.Tag = li;
			
				n.ImageIndex = SetImage(control);
				n.SelectedImageIndex = n.ImageIndex;
			
				// The node label is the caption, or the site name when the caption is the empty
				// string.
				if(control.AsRibbon.Caption != string.Empty)
				{
					n.Text = control.AsRibbon.Caption;
				}
				else
				{
					n.Text = control.Site.Name;
				}
			
				parent.Nodes.Add(n); 
				
				originalItems.Add(control);

				if(control.AsRibbon.Controls != null && control.AsRibbon.Controls.Count > 0)
				{
					ProcessSubNodes( n, control.AsRibbon.Controls);
				}
			}
		}
		#endregion

		#region OnEditValueChanged()
		protected override void OnEditValueChanged()
		{
			// Rebuilds all editor state from scratch whenever a new value is edited. originalItems
			// and the tree are cleared first, so the tree never holds nodes from an earlier value.
			this.collectionUpdated = false;

			if(originalItems == null) originalItems = new ArrayList();
			originalItems.Clear();
			listBox.Nodes.Clear();
			
			OBDELIXRibbonCustomControl topLevelItem = null;   
			
			if(EditValue != null)
			{
				TreeNode top = null;

				try
				{
					this.listBox.BeginUpdate();

					// The window title follows the type of the edited instance; the quick access
					// toolbar check runs after the if/else chain.
					if(Context.Instance is OBDELIXRibbonTab)
					{
						this.Text = "OBDELIXRibbonTab Controls Collection";
					}
					else if(Context.Instance is OBDELIXRibbonOfficeMenu)
					{
						this.Text = "OBDELIXRibbonOfficeMenu Controls Collection";
					}
					
					if(Context.Instance is OBDELIXRibbonQuickAccessToolbar)
					{
						this.Text = "OBDELIXRibbonQuickAccessToolbar Controls Collection";
					}

					// Gives the property grid a site built from the editor context.
					this.propertyBrowser.Site = new PropertyGridSite(Context, this.propertyBrowser);                    

					top = new TreeNode();
					
					// The edited instance itself becomes the single root node. The Items entries
					// become its children, and their descendants come from ProcessSubNodes.
					topLevelItem = Context.Instance as OBDELIXRibbonCustomControl;
					
					ListItem li = new ListItem(topLevelItem);
					top.Tag = li;
					
					top.ImageIndex = SetImage(topLevelItem);              
					top.SelectedImageIndex = top.ImageIndex;
					
					if(topLevelItem.AsRibbon.Caption != string.Empty)
					{
						top.Text = topLevelItem.AsRibbon.Caption;
					}
					else
					{
						top.Text = topLevelItem.Site.Name;
					}
					
					listBox.Nodes.Add(top);

					// Only the root's direct children come from Items; deeper levels are read from
					// each control's own Controls collection.
					foreach(object value in Items)
					{
						OBDELIXRibbonCustomControl control = value as OBDELIXRibbonCustomControl;

						TreeNode n = new TreeNode();
						
						li = new ListItem(control);
						n.Tag = li;
						
						n.ImageIndex = SetImage(control);
						n.SelectedImageIndex = n.ImageIndex;
						
						if(control.AsRibbon.Caption != string.Empty)
						{
							n.Text = control.AsRibbon.Caption;
						}
						else
						{
							n.Text = control.Site.Name;
						}
						
						top.Nodes.Add(n); 
						originalItems.Add(control);

						if(control.AsRibbon.Controls != null && control.AsRibbon.Controls.Count > 0)
						{
							ProcessSubNodes( n, control.AsRibbon.Controls);
						}
					}
					
				}
				finally
				{
					// EndUpdate sits in finally so that the TreeView repaints even if building a
					// node throws.
					this.listBox.EndUpdate();
				}

				// Selecting the root and running UpdateEnabled makes the toolbar reflect what the
				// root may contain as soon as the editor opens.
				listBox.SelectedNode = top;
				listBox.ExpandAll();				   
					 
				UpdateEnabled();
			}

			// Runs even when EditValue is null, after the tree has been emptied.
			AdjustListBoxItemHeight();
		}
		#endregion

		#region SetImage()
		/// <summary>
		/// Maps a control's type to its image index. The checks run in order and the first matching
		/// type wins. Types 0 to 14 line up with the toolbar's creation buttons, tab, office menu
		/// and quick access toolbar get 18, 19 and 20, and any other object, including null, gets
		/// -1.
		/// </summary>
		private int SetImage(object control)
		{
			if(control is OBDELIXRibbonGroup)
				return 0;
			if(control is OBDELIXRibbonBox)
				return 1;
			if(control is OBDELIXRibbonButtonGroup)
				return 2;
			if(control is OBDELIXRibbonButton)
				return 3;
			if(control is OBDELIXRibbonSplitButton)
				return 4;
			if(control is OBDELIXRibbonLabel)
				return 5;
			if(control is OBDELIXRibbonCheckBox)
				return 6;
			if(control is OBDELIXRibbonEditBox)
				return 7;
			if(control is OBDELIXRibbonComboBox)
				return 8;
			if(control is OBDELIXRibbonDropDown)
				return 9;
			if(control is OBDELIXRibbonGallery)
				return 10;
			if(control is OBDELIXRibbonMenu)
				return 11;
			if(control is OBDELIXRibbonSeparator)
				return 12;
			if(control is OBDELIXRibbonMenuSeparator)
				return 13;
			if(control is OBDELIXRibbonDialogBoxLauncher)
				return 14;
			if(control is OBDELIXRibbonTab)
				return 18;
			if(control is OBDELIXRibbonOfficeMenu)
				return 19;
			if(control is OBDELIXRibbonQuickAccessToolbar)
				return 20;
			return -1;
		}
		#endregion

		#region IsRemoveItemAllowed()		
		/// <summary>
		/// The base class allows removal exactly when UpdateEnabled has enabled the delete button
		/// for the current selection.
		/// </summary>
		protected override bool IsRemoveItemAllowed()
		{
			return deleteButton.Enabled;
		}		
		#endregion

		#region UpdateEnabled()
		/// <summary>
		/// Resets every toolbar button and menu item to disabled, then enables only what the
		/// selected node's type allows. Nothing is enabled when there is no selection or the
		/// collection is read-only.
		/// </summary>
		protected override void UpdateEnabled()
		{
			bool enabled = (listBox.SelectedNode != null) && this.CollectionEditable;
			this.propertyBrowser.Enabled = enabled;

			for(int i=0; i<topToolBar.Buttons.Count; i++)
			{
				topToolBar.Buttons[i].Enabled = false;
			}

			// The style button is the only toolbar button kept enabled whatever is selected.
			styleButton.Enabled = true;

			for(int i=0; i<contextMenu.MenuItems.Count; i++)
			{
				contextMenu.MenuItems[i].Enabled = false;
			}
			
			upButton.Enabled = false;
			downButton.Enabled = false;
			
			if(enabled)
			{
				OBDELIXRibbonCustomControl parentItem = null;

				// The root has no parent, so parentItem stays null for it; the Menu branch relies
				// on that.
				if(listBox.SelectedNode.Parent != null)
				{
					parentItem = (listBox.SelectedNode.Parent.Tag as ListItem).Value as OBDELIXRibbonCustomControl;
				}

				// Move up and move down need a sibling on that side. Menu items 20 and 21 are
				// enabled here, while the inherited up and down buttons handle the visible
				// controls.
				if(listBox.SelectedNode.PrevNode != null)
				{
					upButton.Enabled = true;
					contextMenu.MenuItems[20].Enabled = true;
				}
            
				if(listBox.SelectedNode.NextNode != null)
				{
					downButton.Enabled = true;
					contextMenu.MenuItems[21].Enabled = true;
				}

				OBDELIXRibbonCustomControl selectedItem;

		        selectedItem = (listBox.SelectedNode.Tag as ListItem).Value as OBDELIXRibbonCustomControl;
				
				// Each branch enables the creation commands for the child types the selected
				// container accepts. A ControlsRestricted of 0 means no limit; otherwise adding is
				// allowed only while the child count is below it, for example 2 children with a
				// limit of 3 allow one more and 3 allow none.
				if(selectedItem is OBDELIXRibbonTab)
				{
					// A tab accepts only groups. Tabs, office menus and quick access toolbars are
					// never given the delete command.
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[0].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[0].Enabled = this.CollectionEditable;
					}
				}
				else if(selectedItem is OBDELIXRibbonOfficeMenu)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[5].Enabled = this.CollectionEditable;
						topToolBar.Buttons[7].Enabled = this.CollectionEditable;
						topToolBar.Buttons[11].Enabled = this.CollectionEditable;
						topToolBar.Buttons[12].Enabled = this.CollectionEditable;
						topToolBar.Buttons[15].Enabled = this.CollectionEditable;
						
						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[5].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[7].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[11].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[12].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[15].Enabled = this.CollectionEditable;
					}
				}
				else if(selectedItem is OBDELIXRibbonQuickAccessToolbar)
				{
					// A quick access toolbar accepts only buttons and separators.
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[14].Enabled = this.CollectionEditable;
						
						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[14].Enabled = this.CollectionEditable;
					}
				}
				else if(selectedItem is OBDELIXRibbonGroup)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[1].Enabled = this.CollectionEditable;
						topToolBar.Buttons[2].Enabled = this.CollectionEditable;
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[5].Enabled = this.CollectionEditable;
						topToolBar.Buttons[6].Enabled = this.CollectionEditable;
						topToolBar.Buttons[7].Enabled = this.CollectionEditable;
						topToolBar.Buttons[8].Enabled = this.CollectionEditable;
						topToolBar.Buttons[9].Enabled = this.CollectionEditable;
						topToolBar.Buttons[10].Enabled = this.CollectionEditable;
						topToolBar.Buttons[11].Enabled = this.CollectionEditable;
						topToolBar.Buttons[12].Enabled = this.CollectionEditable;
						topToolBar.Buttons[14].Enabled = this.CollectionEditable;
						
						contextMenu.MenuItems[1].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[2].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[5].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[6].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[7].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[8].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[9].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[10].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[11].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[12].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[14].Enabled = this.CollectionEditable;
						
						// A group may hold at most one dialog box launcher, so the launcher
						// command stays off once a launcher child exists.
						bool launcher = false;
                    
						for(int i=0; i<listBox.SelectedNode.Nodes.Count; i++)
						{
							OBDELIXRibbonCustomControl control = (listBox.SelectedNode.Nodes[i].Tag as ListItem).Value as OBDELIXRibbonCustomControl;
						    
							if(control is OBDELIXRibbonDialogBoxLauncher)
							{
								launcher = true;
								break;
							}
						}

						if(!launcher)
						{
							topToolBar.Buttons[16].Enabled = this.CollectionEditable;
							contextMenu.MenuItems[16].Enabled = this.CollectionEditable;
						}
					}

					topToolBar.Buttons[18].Enabled = this.CollectionEditable;
					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
				else if(selectedItem is OBDELIXRibbonMenu)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[5].Enabled = this.CollectionEditable;
						topToolBar.Buttons[7].Enabled = this.CollectionEditable;
						topToolBar.Buttons[11].Enabled = this.CollectionEditable;
						topToolBar.Buttons[12].Enabled = this.CollectionEditable;
						topToolBar.Buttons[15].Enabled = this.CollectionEditable;
						
						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[5].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[7].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[11].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[12].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[15].Enabled = this.CollectionEditable;
					}
				
					// A menu directly under a split button cannot be deleted; CreateAndAddInstance
					// creates that menu together with each split button.
					if(parentItem == null || !(parentItem is OBDELIXRibbonSplitButton))
					{
						topToolBar.Buttons[18].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
					}
				}
				else if(selectedItem is OBDELIXRibbonButtonGroup)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[5].Enabled = this.CollectionEditable;
						topToolBar.Buttons[11].Enabled = this.CollectionEditable;
						topToolBar.Buttons[12].Enabled = this.CollectionEditable;

						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[5].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[11].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[12].Enabled = this.CollectionEditable;
					}

					topToolBar.Buttons[18].Enabled = this.CollectionEditable;

					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
				else if(selectedItem is OBDELIXRibbonBox)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[1].Enabled = this.CollectionEditable;
						topToolBar.Buttons[2].Enabled = this.CollectionEditable;
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;
						topToolBar.Buttons[5].Enabled = this.CollectionEditable;
						topToolBar.Buttons[6].Enabled = this.CollectionEditable;
						topToolBar.Buttons[7].Enabled = this.CollectionEditable;
						topToolBar.Buttons[8].Enabled = this.CollectionEditable;
						topToolBar.Buttons[9].Enabled = this.CollectionEditable;
						topToolBar.Buttons[10].Enabled = this.CollectionEditable;
						topToolBar.Buttons[11].Enabled = this.CollectionEditable;
						topToolBar.Buttons[12].Enabled = this.CollectionEditable;
						
						contextMenu.MenuItems[1].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[2].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[5].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[6].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[7].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[8].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[9].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[10].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[11].Enabled = this.CollectionEditable;
						contextMenu.MenuItems[12].Enabled = this.CollectionEditable;
					}

					topToolBar.Buttons[18].Enabled = this.CollectionEditable;
					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
				else if(selectedItem is OBDELIXRibbonGallery || selectedItem is OBDELIXRibbonDropDown)
				{
					if(selectedItem.AsRibbon.ControlsRestricted == 0 ||
						listBox.SelectedNode.Nodes.Count < selectedItem.AsRibbon.ControlsRestricted)
					{
						topToolBar.Buttons[4].Enabled = this.CollectionEditable;

						contextMenu.MenuItems[4].Enabled = this.CollectionEditable;
					}

					topToolBar.Buttons[18].Enabled = this.CollectionEditable;
					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
				else if(selectedItem is OBDELIXRibbonSplitButton)
				{
					// A split button gets no creation commands here, only delete.
					if(selectedItem.AsRibbon.ControlsRestricted != 0)
					{
						int nodesCount = listBox.SelectedNode.Nodes.Count;
						int restriction =	selectedItem.AsRibbon.ControlsRestricted;
					}

					topToolBar.Buttons[18].Enabled = this.CollectionEditable;
					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
				else
				{
					topToolBar.Buttons[18].Enabled = this.CollectionEditable;
					contextMenu.MenuItems[18].Enabled = this.CollectionEditable;
				}
			}

			base.UpdateEnabled();
		}
		#endregion

		#region OBDELIXTreeViewEditorForm_Load()
		/// <summary>
		/// Runs on load because the Tags set here drive menuItem_Click and topToolBar_ButtonClick.
		/// A Type tag means "create this control", a string tag names a command, and untagged
		/// separators do nothing.
		/// </summary>
		private void OBDELIXTreeViewEditorForm_Load(object sender, System.EventArgs e)
		{
			this.listBox.ImageList = this.imageList1;
			listBox.ContextMenu = this.contextMenu;
        
			groupButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonGroup);
			boxButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonBox);
			buttonGroupButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonButtonGroup);
			buttonButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonButton);
			splitButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonSplitButton);
			labelButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonLabel);
			checkboxButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonCheckBox);
			editboxButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonEditBox);
			comboboxButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonComboBox);
			dropdownButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonDropDown);
			galleryButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonGallery);
			menuButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonMenu);
			sepButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonSeparator);
			menusepButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonMenuSeparator);
			launcherButton.Tag = typeof(ObroVik.MSO.OBDELIXRibbonDialogBoxLauncher);
        
			deleteButton.Tag = "remove";
			moveupButton.Tag = "up";
			movedownButton.Tag = "down";
			styleButton.Tag = "style";

			// Hides the style drop-down and its separator, so the style-cycling branch of
			// topToolBar_ButtonClick cannot be reached from the visible toolbar.
			styleButton.Visible = false;
			styleSepButton.Visible = false;
		}
	
		#endregion

		#region menuItem_Click
		/// <summary>
		/// Routes a context menu click to the toolbar button at the same index and acts on that
		/// button's Tag. Up and down are handled only on this path, because their toolbar buttons
		/// are hidden; this path passes the inherited upButton and downButton as senders.
		/// </summary>
		private void menuItem_Click(object sender, System.EventArgs e)
		{
			MenuItem menuItem = (MenuItem) sender;

			ToolBarButton toolBarButton = topToolBar.Buttons[menuItem.Index];
			
			if(toolBarButton.Tag is string)
			{
				if(Globals.CompareOBDELIXStrings((string)toolBarButton.Tag, "remove"))
				{
					RemoveButtonClick(toolBarButton, EventArgs.Empty);
				}
				else if(Globals.CompareOBDELIXStrings((string)toolBarButton.Tag, "up"))
				{
					UpButtonClick(upButton, EventArgs.Empty);
				}
				else if(Globals.CompareOBDELIXStrings((string)toolBarButton.Tag, "down"))
				{
					DownButtonClick(downButton, EventArgs.Empty);
				}
			}
			else if(toolBarButton.Tag is Type)
			{
				CreateAndAddInstance(toolBarButton.Tag as Type);
			}
		}
		#endregion

		#region menuItem_DrawItem()
		/// <summary>
		/// Every owner-drawn item paints its background first; separators stop there. Other items
		/// take their icon from the toolbar button at the same index, and -1 means no icon when the
		/// index is past the end of the toolbar.
		/// </summary>
		private void menuItem_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			MenuItem menuItem = (MenuItem)sender;

			MenuHelper helper = new MenuHelper(menuItem, e.Graphics, this.imageList1);

			// Selected is a flag bit within State, so it is masked out instead of compared for
			// equality.
			bool selected = ((e.State & DrawItemState.Selected) > 0);

			helper.DrawBackground(e.Bounds, selected);
				
			if(helper.IsSeperator())
			{
				helper.DrawSeperator(e.Bounds);
				return;
			}

			int imageIndex = -1;

			if(menuItem.Index < topToolBar.Buttons.Count)
			{
				ToolBarButton toolBarButton = topToolBar.Buttons[menuItem.Index];
				imageIndex = toolBarButton.ImageIndex;
			}
			
			helper.DrawMenu(e.Bounds, selected, imageIndex);
		}
		#endregion

		#region custom menuItem_MeasureItem()
		/// <summary>
		/// Item size comes from the same MenuHelper that paints the item, so measured and drawn
		/// sizes agree.
		/// </summary>
		private void menuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			MenuItem menuItem = (MenuItem)sender;

			MenuHelper helper = new MenuHelper(menuItem, e.Graphics, this.imageList1);

			e.ItemHeight = helper.CalcHeight();
			e.ItemWidth = helper.CalcWidth();
		}
		#endregion

		#region RemoveButtonClick/UpButtonClick/DownButtonClick
		/// <summary>
		/// Asks for confirmation, then removes the selected control from the tree and from the
		/// design surface. Afterward it selects the former previous sibling, or else the parent, or
		/// else the next visible node. The fallback nodes are captured before removal, because they
		/// cannot be read from a detached node.
		/// </summary>
		protected override void RemoveButtonClick(object sender, EventArgs e)
		{
			TreeNode newSelection = null;
			TreeNode newUpSelection = null;
			TreeNode newDownSelection = null;
        
			if(listBox.SelectedNode != null)
			{
				OBDELIXRibbonCustomControl selectedItem = null;

				ListItem li = (ListItem)listBox.SelectedNode.Tag;

				DialogResult result = MessageBox.Show("Would you like to delete the '" + 
					GetDisplayShortText(li) + "' control?", "ObroVik .NET",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            
				if(result == DialogResult.No)
				{
					return;
				}

				// dirty is set once the user confirms, before the removal runs.
				dirty = true;
			
				// selectedItem below holds the parent's control, which is the one whose collection
				// loses the item.
				newSelection = listBox.SelectedNode.Parent;

				if(newSelection != null)
				{
					selectedItem = (newSelection.Tag as ListItem).Value as OBDELIXRibbonCustomControl;
				}

				newUpSelection = listBox.SelectedNode.PrevNode;
				newDownSelection = listBox.SelectedNode.NextVisibleNode;
        
				try
				{
					listBox.BeginUpdate();

					// A control created in this editor session is destroyed and dropped from
					// createdItems and the tree only; Items is not rebuilt on this path.
					if(createdItems != null && createdItems.Contains(li.Value))
					{
						DestroyInstance(li.Value);
						createdItems.Remove(li.Value);

						listBox.SelectedNode.Remove();
						
						listBox.SelectedNode = null;
					}
					else
					{
						try
						{
							// Throwing sends the refusal through the catch below, so DisplayError
							// reports it like any other failure.
							if(!CanRemoveInstance(li.Value))
							{
								throw new Exception("The collection editor can't remove the '" +
									GetDisplayText(li) + "' item.");
							}

							DestroyInstance(li.Value);
							
							// For a parent other than the root, the new collection is assigned as
							// a copy through the "Controls" property descriptor rather than
							// changed in place. The old collection is then cleared and disposed.
							// The same pattern follows every structural edit in this form.
							if(selectedItem != null && 
								!selectedItem.AsRibbon.Root.Equals(selectedItem))
							{
								OBDELIXRibbonControlCollection controls = selectedItem.AsRibbon.Controls;
								
								TypeDescriptor.GetProperties(selectedItem)["Controls"].SetValue(
									selectedItem, controls.Copy());

								controls.Clear();
								controls.Dispose();
							}

							listBox.SelectedNode.Remove();
						
							listBox.SelectedNode = null;
						
							// Items is rebuilt from the root's direct children as they now stand
							// in the tree. This keeps it in step with the first tree level, which
							// OnEditValueChanged filled from it.
							object[] controlsCopy = new object[listBox.Nodes[0].Nodes.Count];
						
							for(int i=0; i<controlsCopy.Length; i++)
							{
								controlsCopy[i]
									= (listBox.Nodes[0].Nodes[i].Tag as ListItem).Value;
							}

							this.Items = controlsCopy;
						}
						catch(Exception ex)
						{
							DisplayError(ex);
						}
					}
				}
				finally
				{
					this.listBox.EndUpdate();
				}
			}

			if(newUpSelection != null)
			{
				listBox.SelectedNode = newUpSelection;
			}
			else if(newSelection != null)
			{
				listBox.SelectedNode = newSelection;
			}
			else if(newDownSelection != null)
			{
				listBox.SelectedNode = newDownSelection;
			}
			
			base.RemoveButtonClick(sender, e);
		}

		/// <summary>
		/// Swaps the selected node with its previous sibling in both the tree and the parent's
		/// collection. For children [A, B, C] with C selected, B's index 1 is found, C is removed
		/// to give [A, B], and a clone of C is inserted at 1 to give [A, C, B]. The selected node
		/// must have a parent; UpdateEnabled enables up only when a previous sibling exists, and
		/// the root has none.
		/// </summary>
		protected override void UpButtonClick(object sender, EventArgs e)
		{
			TreeNode parentNode = listBox.SelectedNode.Parent;
			
			ListItem parentItem = (ListItem)parentNode.Tag;
			
			OBDELIXRibbonControlCollection controls
				= (parentItem.Value as OBDELIXRibbonCustomControl).AsRibbon.Controls;
			
			if(controls != null && listBox.SelectedNode.PrevNode != null)
			{
				TreeNode newSelection = listBox.SelectedNode.PrevNode;
				
				ListItem li = (ListItem)newSelection.Tag;
				
				// The index is read before the selected control is removed. The previous sibling's
				// position does not change by that removal, so it is still the right insertion
				// point.
				int index = controls.IndexOf(li.Value as OBDELIXRibbonCustomControl);
				
				if(index > -1)
				{
					OBDELIXRibbonCustomControl control = null;
					
					dirty = true;
					
					// The expansion state is recorded before removal and reapplied to the clone
					// afterward.
					bool expanded = listBox.SelectedNode.IsExpanded;
					
					TreeNode node = listBox.SelectedNode.Clone() as TreeNode;
					
					ListItem currentli = (ListItem)node.Tag;

					control = currentli.Value as OBDELIXRibbonCustomControl;
					
					listBox.SelectedNode.Remove();
					
					listBox.SelectedNode = null;

					controls.Remove(control);
					
					parentNode.Nodes.Insert(newSelection.Index, node);
					((IList)controls).Insert(index, control);

					// The check is true only when the parent is the root. Other parents get their
					// collection reassigned through the property descriptor.
					if(!(li.Value as IADXRibbonComponent).Root.Equals(parentItem.Value))
					{
						TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(
							parentItem.Value, controls.Copy());

						controls.Clear();
						controls.Dispose();
					}
					
					listBox.SelectedNode = node;
					
					if(expanded)
					{
						listBox.SelectedNode.ExpandAll();
					}
				}
			}
			
			base.UpButtonClick (sender, e);
		}
		
		/// <summary>
		/// Moves the next sibling in front of the selected node, which has the effect of moving the
		/// selected node down. For [A, B, C] with A selected, A's index 0 is found, B is removed to
		/// give [A, C], and B is reinserted at 0 to give [B, A, C]. A stays selected.
		/// </summary>
		protected override void DownButtonClick(object sender, EventArgs e)
		{
			TreeNode parentNode = listBox.SelectedNode.Parent;
			
			ListItem parentItem = (ListItem)parentNode.Tag;
			
			OBDELIXRibbonControlCollection controls
				= (parentItem.Value as OBDELIXRibbonCustomControl).AsRibbon.Controls;
			
			if(controls != null && listBox.SelectedNode.NextNode != null)
			{
				TreeNode newSelection = listBox.SelectedNode;

				ListItem li = (ListItem)newSelection.Tag;
				
				int index = controls.IndexOf(li.Value as OBDELIXRibbonCustomControl);
				
				if(index > -1)
				{
					OBDELIXRibbonCustomControl control = null;
					
					dirty = true;
					
					// The expansion state reapplied at the end belongs to the moved sibling, not
					// to the selection.
					bool expanded = listBox.SelectedNode.NextNode.IsExpanded;
					
					TreeNode node = listBox.SelectedNode.NextNode.Clone() as TreeNode;
					
					ListItem currentli = (ListItem)node.Tag;

					control = currentli.Value as OBDELIXRibbonCustomControl;
					
					listBox.SelectedNode.NextNode.Remove();
					
					listBox.SelectedNode = null;

					controls.Remove(control);
					
					parentNode.Nodes.Insert(newSelection.Index, node);
					((IList)controls).Insert(index, control);

					if(!(li.Value as IADXRibbonComponent).Root.Equals(parentItem.Value))
					{
						TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(
							parentItem.Value, controls.Copy());
						
						controls.Clear();
						controls.Dispose();
					}
					
					listBox.SelectedNode = newSelection;
					
					if(expanded)
					{
						node.ExpandAll();
					}
				}
			}
			
			base.DownButtonClick (sender, e);
		}
		#endregion

		#region ComponentChanged
		/// <summary>
		/// Sets dirty when any control loaded into the tree is changed, then relabels the selected
		/// node after a Caption or Name edit. It relabels the selected node rather than looking up
		/// the node of e.Component.
		/// </summary>
		protected override void ComponentChanged(ComponentChangedEventArgs e)
		{
			if(!dirty)
			{
				// Items are compared by reference, so only objects loaded by OnEditValueChanged or
				// ProcessSubNodes count.
				foreach(object item in originalItems)
				{
					if(item == e.Component)
					{
						dirty = true;
						break;
					}
				}
			}
        
			if(e.Member != null)
			{
				if(e.Component as OBDELIXRibbonCustomControl != null)
				{
					if(Globals.CompareOBDELIXStrings(e.Member.Name, "Caption")
						|| Globals.CompareOBDELIXStrings(e.Member.Name, "Name"))
					{
						if(listBox.SelectedNode != null)
						{
							OBDELIXRibbonCustomControl control
								= (listBox.SelectedNode.Tag as ListItem).Value as OBDELIXRibbonCustomControl;

							// Boxes, button groups, launchers and separators are labeled by site
							// name here even when they have a caption; other types use the caption
							// unless it is empty.
							if(control is OBDELIXRibbonBox || control is OBDELIXRibbonButtonGroup 
								|| control is OBDELIXRibbonDialogBoxLauncher || control is OBDELIXRibbonSeparator)
							{
								listBox.SelectedNode.Text = control.Site.Name;
							}
							else
							{
								if(control.AsRibbon.Caption != string.Empty)
								{
									listBox.SelectedNode.Text = control.AsRibbon.Caption;
								}
								else
								{
									listBox.SelectedNode.Text = control.Site.Name;
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region AddInstance(), CreateAndAddInstance()
		/// <summary>
		/// Builds a node with the same tag, image and label rules as the tree-loading code, appends
		/// it to nodes and returns it, so callers can add children under it.
		/// </summary>
		private TreeNode AddInstance(TreeNodeCollection nodes, OBDELIXRibbonCustomControl control)
		{
			ListItem li = new ListItem(control);

			TreeNode node = new TreeNode();
			node.Tag = li;
            
			node.ImageIndex = SetImage(control);
			node.SelectedImageIndex = node.ImageIndex;

			if(control.AsRibbon.Caption != string.Empty)
			{
				node.Text = control.AsRibbon.Caption;
			}
			else
			{
				node.Text = control.Site.Name;
			}
			
			nodes.Add(node);

			return node;
		}

		/// <summary>
		/// Creates a control of the given type as the last child of the selected node, not as its
		/// sibling. The selection stays on that node afterward. Any exception, including a null
		/// Controls collection that leaves newNode null, goes to DisplayError.
		/// </summary>
		private void CreateAndAddInstance(Type type)
		{
			TreeNode newNode = null;
			TreeNode parentNode = null;

			OBDELIXRibbonCustomControl control = null;
			OBDELIXRibbonCustomControl parentItem = null;
			OBDELIXRibbonCustomControl selectedItem = null;
		    
			try
			{
				if(listBox.SelectedNode != null)
				{
					parentNode = listBox.SelectedNode.Parent;

					if(parentNode != null)
					{
						parentItem = (parentNode.Tag as ListItem).Value as OBDELIXRibbonCustomControl;
					}

					selectedItem = (listBox.SelectedNode.Tag as ListItem).Value as OBDELIXRibbonCustomControl;
				}
				
				if(selectedItem != null)
				{
					control = CreateInstance(type) as OBDELIXRibbonCustomControl;

					if(control != null)
					{
						this.dirty = true;

						if(createdItems == null) createdItems = new ArrayList();

						if(selectedItem.AsRibbon.Controls != null) 
						{
							// Creates the instance of the new item adding it to the collection
							selectedItem.AsRibbon.Controls.Add(control, selectedItem.AsRibbon.Ribbons);

							// A parent exists only when the selected node is not the root. In that
							// case the collection change is pushed through the property
							// descriptor.
							if(parentItem != null)
							{
								OBDELIXRibbonControlCollection controls = selectedItem.AsRibbon.Controls;
								
								TypeDescriptor.GetProperties(selectedItem)["Controls"].SetValue(
									selectedItem, controls.Copy());
								
								controls.Clear();
								controls.Dispose();
							}

							try
							{
								this.listBox.BeginUpdate();

								// Adds the new item to the TreeView
								newNode = AddInstance(listBox.SelectedNode.Nodes, control);

								// Each new split button immediately gets a menu child.
								// UpdateEnabled and DragOverCondition both rely on that menu,
								// which cannot be deleted or dragged.
								if(control is OBDELIXRibbonSplitButton)
								{
									OBDELIXRibbonCustomControl item = 
										CreateInstance(typeof(OBDELIXRibbonMenu)) as OBDELIXRibbonCustomControl;
								
									control.AsRibbon.Controls.Add(item, control.AsRibbon.Ribbons);

									OBDELIXRibbonControlCollection controls = control.AsRibbon.Controls;
								
									TypeDescriptor.GetProperties(control)["Controls"].SetValue(
										control, controls.Copy());
								
									controls.Clear();
									controls.Dispose();

									AddInstance(newNode.Nodes, item);

									newNode.Expand();
								}

								// Only controls added directly under the edited instance are
								// recorded in createdItems. RemoveButtonClick can discard those
								// without the CanRemoveInstance check.
								if(this.Context.Instance.Equals(selectedItem))
								{
									createdItems.Add(control);
								}
							}
							finally
							{
								this.listBox.EndUpdate();
							}
						}

						newNode.Parent.Expand();

						// newNode.Parent is the node that was selected, so this reselects it and
						// the toolbar state stays tied to the container being filled.
						listBox.SelectedNode = newNode.Parent;

						listBox.Invalidate();

						// Items is rebuilt from the root's direct children, as in
						// RemoveButtonClick.
						object[] ctrls = new object[listBox.Nodes[0].Nodes.Count];
						
						for(int i=0; i<ctrls.Length; i++)
						{
							ctrls[i] = (listBox.Nodes[0].Nodes[i].Tag as ListItem).Value;
						}

						this.Items = ctrls;

						UpdateEnabled();
					}
				}
			}
			catch(Exception ex)
			{
				DisplayError(ex);
			}
		}
		#endregion

		#region GetImages()
		/// <summary>
		/// Supplies the same images used by the tree and toolbar to the base form.
		/// </summary>
		protected override ImageList GetImages()
		{
			return imageList1;
		}
		#endregion
		
		#region DragOverCondition()
		/// <summary>
		/// Sets e.Effect to Move only for allowed drops and otherwise leaves it unchanged. The root
		/// and the menu under a split button can never be dragged.
		/// </summary>
		protected override void DragOverCondition(TreeNode dropNode, DragEventArgs e)
		{
			IADXRibbonComponent drag = (dragNode.Tag as ListItem).Value as IADXRibbonComponent;
			
			if(!drag.Root.Equals(drag))
			{
				IADXRibbonComponent dragParent = (dragNode.Parent.Tag as ListItem).Value as IADXRibbonComponent;

				if(dragParent is OBDELIXRibbonSplitButton)
				{
					return;
				}

				IADXRibbonComponent drop = (dropNode.Tag as ListItem).Value as IADXRibbonComponent;
				IADXRibbonComponent parent = null;
				
				if(dropNode.Parent != null)
				{
					parent = (dropNode.Parent.Tag as ListItem).Value as IADXRibbonComponent;
				}

				// Dropping on a container puts the item inside it. Dropping on a leaf inserts the
				// item into that leaf's parent instead.
				if(drop.Controls != null)
				{
					if(drop.IsControlAllowed(drag))
					{
						// Reordering within the same container passes the size check, because the
						// item count does not grow.
						if(drop.Equals(dragParent))
						{
							e.Effect = DragDropEffects.Move;
							return;
						}

						// A Restricted value of 0 means no limit; otherwise the target must have
						// room for one more child.
						if(drop.Controls.Restricted == 0 ||
							drop.Controls.Count < drop.Controls.Restricted)
						{
							e.Effect = DragDropEffects.Move;
							return;
						}
					}
				}
				else if(parent != null)
				{
					if(parent.IsControlAllowed(drag))
					{
						if(parent.Equals(dragParent))
						{
							e.Effect = DragDropEffects.Move;
							return;
						}
					
						if(parent.Controls.Restricted == 0 ||
							parent.Controls.Count < parent.Controls.Restricted)
						{
							e.Effect = DragDropEffects.Move;
						}
					}
				}
			}
		}
		#endregion

		#region DragDropCondition()
		/// <summary>
		/// Runs after DragOverCondition has approved the drop. The dragged control is detached from
		/// its old parent in both the tree and the collection before the new position is worked
		/// out. When it stays within the same parent, the insertion index is therefore read from
		/// the shortened list.
		/// </summary>
		protected override void DragDropCondition(TreeNode dropNode, DragEventArgs e)
		{
			this.dirty = true;
			
			IADXRibbonComponent drag = (dragNode.Tag as ListItem).Value as IADXRibbonComponent;
			
			TreeNode parentNode = dragNode.Parent;
			
			IADXRibbonComponent parent = (parentNode.Tag as ListItem).Value as IADXRibbonComponent;
			
			OBDELIXRibbonControlCollection parentCollection 
				= parent.Controls;

			parentNode.Nodes.Remove(dragNode);
			parentCollection.Remove(drag as OBDELIXRibbonCustomControl);

			if(!parent.Root.Equals(parent))
			{
				TypeDescriptor.GetProperties(parent)["Controls"].SetValue(
					parent, parentCollection.Copy());
				
				parentCollection.Clear();
				parentCollection.Dispose();

				parentCollection = parent.Controls;
			}

			IADXRibbonComponent drop = (dropNode.Tag as ListItem).Value as IADXRibbonComponent;
			// A container target receives the dragged control as its last child.
			if(drop.Controls != null)
			{
				OBDELIXRibbonControlCollection controls = drop.Controls;

				dropNode.Nodes.Add(dragNode);
				controls.Add(drag as OBDELIXRibbonCustomControl);

				if(!drop.Root.Equals(drop))
				{
					TypeDescriptor.GetProperties(drop)["Controls"].SetValue(
						drop, controls.Copy());

					controls.Clear();	
					controls.Dispose();
				}
			}
			else
			{
				TreeNode parentDropNode = dropNode.Parent;

				IADXRibbonComponent dropParent = (parentDropNode.Tag as ListItem).Value as IADXRibbonComponent;

				OBDELIXRibbonControlCollection dropParentCollection 
					= dropParent.Controls;

				// A leaf target places the dragged control just before it. With a parent list [X,
				// Y, Z] and a drop on Y, the index is 1 and the result is [X, dragged, Y, Z]. If
				// the drop control is not found, the dragged node stays detached from the tree.
				int index = dropParentCollection.IndexOf(drop as OBDELIXRibbonCustomControl);

				if(index > -1)
				{
					parentDropNode.Nodes.Insert(dropNode.Index, dragNode);
	            
					((IList)dropParentCollection).Insert(index, drag);
	            
					if(!dropParent.Root.Equals(dropParent))
					{
						TypeDescriptor.GetProperties(dropParent)["Controls"].SetValue(
							dropParent, dropParentCollection.Copy());

						dropParentCollection.Clear();
						dropParentCollection.Dispose();
					}
				}
			}
		}
		#endregion

		#region Toolbar Button Click
		/// <summary>
		/// Handles toolbar clicks. Only the "remove" and "style" string tags and the Type tags are
		/// acted on here; up and down reach the form through the context menu.
		/// </summary>
		private void topToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag is string)
			{
				if(Globals.CompareOBDELIXStrings((string)e.Button.Tag, "remove"))
				{
					RemoveButtonClick(e.Button, EventArgs.Empty);
				}
				else if(Globals.CompareOBDELIXStrings((string)e.Button.Tag, "style"))
				{
					// Cycles the style through 1, 2 and 3. For example, 3 becomes 4, wraps to 1,
					// and then menu item 0 is passed to styleMenu_Click.
					this.currentStyle++;

					if(this.currentStyle > 3)
						this.currentStyle = 1;
					
					this.styleMenu_Click(styleContextMenu.MenuItems[this.currentStyle-1], EventArgs.Empty);
				}
			}
			else if(e.Button.Tag is Type)
			{
				CreateAndAddInstance(e.Button.Tag as Type);
			}
		}

		private void styleMenu_Click(object sender, System.EventArgs e)
		{
		}

		#endregion
	}
	#endregion
}
