/*
 * Edits the controls of a command bar as a tree: the bar is the root node, its controls are its
 * children, and popup controls carry their own nested controls. OnEditValueChanged builds the tree
 * from Context.Instance and Items. Each node's Tag is a ListItem that wraps the control, and each
 * loaded control is also recorded in originalItems. UpdateEnabled then decides which add, delete
 * and move commands are active for the selected node. Add, delete, move and drag-drop change the
 * live Controls collections directly. When the owning object is not the edited instance, its
 * Controls property is reassigned through TypeDescriptor with a Copy, and the old collection is
 * cleared and disposed. Context menu items are matched to toolbar buttons by position, so both
 * lists must keep the same order.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.Windows.Forms.Design;
using ObroVik.MSO;


namespace ObroVik.Design
{
	#region OBDELIXCommandBarEditorForm

	internal class OBDELIXCommandBarEditorForm : ObroVik.Design.OBDELIXCustomTreeViewCollectionEditor.OBDELIXCustomCollectionForm
	{
		/// <summary>
		/// Holds the icons for the toolbar, the tree and the owner-drawn menu. Indices 0 to 9 and
		/// 11 are used by toolbar buttons, and SetImage also uses 10 for the bar node.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Attached to the tree by the Load handler. Its twelve items line up one-to-one with the
		/// first twelve toolbar buttons, separators included, so menuItem_Click and
		/// menuItem_DrawItem can look a button up by the item's Index.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem buttonMenuItem;
		private System.Windows.Forms.MenuItem comboMenuItem;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem upMenuItem;
		private System.Windows.Forms.MenuItem downMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ToolBar topToolBar;
		private System.Windows.Forms.ToolBarButton buttonButton;
		private System.Windows.Forms.ToolBarButton comboButton;
		private System.Windows.Forms.ToolBarButton dropdownButton;
		private System.Windows.Forms.ToolBarButton textButton;
		private System.Windows.Forms.ToolBarButton popupButton;
		private System.Windows.Forms.ToolBarButton controlButton;
		private	System.Windows.Forms.ToolBarButton advancedButton;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.ToolBarButton deleteButton;
		private System.Windows.Forms.MenuItem dropdownMenuItem;
		private System.Windows.Forms.MenuItem textMenuItem;
		private System.Windows.Forms.MenuItem popupMenuItem;
		private System.Windows.Forms.MenuItem controlMenuItem;
		private System.Windows.Forms.MenuItem advMenuItem;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton moveupButton;
		private System.Windows.Forms.ToolBarButton movedownButton;
		private System.Windows.Forms.Timer timerSize;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton styleButton;
		private System.Windows.Forms.ContextMenu styleContextMenu;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// One-based position of the current entry in styleContextMenu. It cycles 1, 2, 3, 1 in
		/// topToolBar_ButtonClick and is always used as currentStyle - 1 to pick a menu item.
		/// </summary>
		private int currentStyle = 1;
		#region Designer Generated Code

		/// <summary>
		/// Owns imageList1 and timerSize, so Dispose releases both of them through this container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public OBDELIXCommandBarEditorForm()
		{
			InitializeComponent();

		}
		
		/// <summary>
		/// Moves the base form's labels, list and property grid down below topPanel, which holds
		/// the toolbar. The list and grid grow by the same amount that their top edge moves, so
		/// their bottom edges stay where they were. Example: with the list at 40 and the label at
		/// 24, diff is 16. If the label moves to 36, diff1 = 40 - 52 = -12, so the list moves to 52
		/// and loses 12 pixels of height.
		/// </summary>
		public OBDELIXCommandBarEditorForm(OBDELIXCustomTreeViewCollectionEditor editor) : base(editor)
		{
			InitializeComponent();

			int diff = listBox.Top - membersLabel.Top;
			membersLabel.Top = this.topPanel.Height + originalTableShift;
			propertiesLabel.Top = this.topPanel.Height + originalTableShift;
			int diff1 = listBox.Top - (membersLabel.Top + diff);
			listBox.Top = membersLabel.Top + diff;
			listBox.Height = listBox.Height + diff1;
			propertyBrowser.Top = membersLabel.Top + diff;
			propertyBrowser.Height = propertyBrowser.Height + diff1;

			// Keeps the up and down buttons beside the list and keeps the original gap between
			// them.
			diff = downButton.Top - upButton.Top;
			upButton.Top = listBox.Top;
			downButton.Top = upButton.Top + diff;

			// Overrides the Bottom docking set in InitializeComponent, but only for editor
			// instances built with this constructor.
			this.topToolBar.Dock = DockStyle.Top;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-generated setup. The base-class controls only get names here. topPanel receives
		/// the toolbar, and every owner-drawn context menu item shares the same Click, DrawItem and
		/// MeasureItem handlers. All the add, delete and move menu items start disabled until
		/// UpdateEnabled turns them on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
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
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.buttonMenuItem,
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
			this.topToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.buttonButton,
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
			//
			// dropdownButton
			//
			this.dropdownButton.ImageIndex = 2;
			this.dropdownButton.ToolTipText = "OBDELIXCommandBarDropDownList";
			//
			// textButton
			//
			this.textButton.ImageIndex = 3;
			this.textButton.ToolTipText = "OBDELIXCommandBarEdit";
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
			this.styleContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItem3,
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
			// OBDELIXCommandBarEditorForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OBDELIXCommandBarEditorForm";
			this.Load += new System.EventHandler(this.OBDELIXTreeViewEditorForm_Load);
			this.topPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		internal override void CreateDesigner()
		{
			// Shows the panel that hosts topToolBar. The constructor has already reserved space
			// for it.
			this.topPanel.Visible = true;
		}

		internal override void DestroyDesigner()
		{
		}

		internal override string DesignerID()
		{
			return "CommandBarControlsDesigner";
		}

		/// <summary>
		/// Adds one tree node per control in a popup's collection, depth first, and recurses into
		/// nested popups, so any depth of nesting is mirrored. Every control visited is also added
		/// to originalItems, which lets ComponentChanged recognise later edits to loaded controls.
		/// An empty collection adds nothing.
		/// </summary>
		private void ProcessSubNodes(TreeNode parent, OBDELIXCommandBarPopupControlCollection controls)
		{
			for (int i = 0; i < controls.Count; i++)
			{
				OBDELIXCommandBarControl control = controls[i];
				TreeNode newnode = new TreeNode();
				ListItem item = new ListItem(control);
				newnode.Tag = item;
				newnode.ImageIndex = SetImage(control);
				newnode.SelectedImageIndex = newnode.ImageIndex;
				// A control without a caption is shown by its Site name. This assumes the control
				// is sited.
				if (control.Caption != string.Empty)
				{
					newnode.Text = control.Caption;
				}
				else
				{
					newnode.Text = control.Site.Name;
				}
				parent.Nodes.Add(newnode);
				this.originalItems.Add(control);
				if (control is OBDELIXCommandBarPopup)
				{
					this.ProcessSubNodes(newnode, (control as OBDELIXCommandBarPopup).Controls);
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole tree from the current edit value. It first resets collectionUpdated
		/// and originalItems, so reopening the editor does not accumulate entries from an earlier
		/// session.
		/// </summary>
		protected override void OnEditValueChanged()
		{
			this.collectionUpdated = false;

			if (this.originalItems == null)
				this.originalItems = new System.Collections.ArrayList();

			this.originalItems.Clear();

			this.listBox.Nodes.Clear();

			// A null edit value leaves the tree empty. The item height is still adjusted below.
			if (this.EditValue != null)
			{
				TreeNode root;
				try
				{
					this.listBox.BeginUpdate();
				
					// Only the window title depends on which kind of bar is being edited.
					if (this.Context.Instance is OBDELIXOlExplorerCommandBar)
					{
						this.Text = "OBDELIXOlExplorerCommandBar Controls Collection";
					}
					else if (this.Context.Instance is OBDELIXOlInspectorCommandBar)
					{
						this.Text = "OBDELIXOlInspectorCommandBar Controls Collection";
					}
					else
					{
						this.Text = "OBDELIXCommandBar Controls Collection";
					}

					this.propertyBrowser.Site = new PropertyGridSite(this.Context, this.propertyBrowser);

					//root node
					root = new TreeNode();
					// Context.Instance is assumed to be an OBDELIXCommandBar. The explorer and
					// inspector bars only change the window title.
					OBDELIXCommandBar cmdbar = this.Context.Instance as OBDELIXCommandBar;
					ListItem item = new ListItem(cmdbar);
					root.Tag = item;
					root.ImageIndex = SetImage(cmdbar);
					root.SelectedImageIndex = root.ImageIndex;
					if (cmdbar.CommandBarName != string.Empty)
					{
						root.Text = cmdbar.CommandBarName;
					}
					else
					{
						root.Text = cmdbar.Site.Name;
					}
					listBox.Nodes.Add(root);

					TreeNode newnode;
					OBDELIXCommandBarControl control;

					// Items holds only the bar's top-level controls. Each one is cast to
					// OBDELIXCommandBarControl, and its nested controls are reached through
					// ProcessSubNodes.
					foreach (object o in this.Items)
					{
						control = o as OBDELIXCommandBarControl;

						newnode = new TreeNode();
						item = new ListItem(control);
						newnode.Tag = item;
						newnode.ImageIndex = SetImage(control);
						newnode.SelectedImageIndex = newnode.ImageIndex;
						if (control.Caption != string.Empty)
						{
							newnode.Text = control.Caption;
						}
						else
						{
							newnode.Text = control.Site.Name;
						}
						root.Nodes.Add(newnode);
						// Top-level controls are recorded here for the same reason as in
						// ProcessSubNodes.
						this.originalItems.Add(control);
						if (control is OBDELIXCommandBarPopup)
						{
							this.ProcessSubNodes(newnode,(control as OBDELIXCommandBarPopup).Controls);
						}
					}

				}
				finally
				{
					// Runs even if building a node throws, so that tree painting always resumes.
					this.listBox.EndUpdate();
				}

				// Selecting the root means UpdateEnabled sees the bar, so the add commands start
				// enabled and delete starts disabled.
				this.listBox.SelectedNode = root;

				this.listBox.ExpandAll();

				this.UpdateEnabled();
			}
			
			this.AdjustListBoxItemHeight();
		}

		private int SetImage(object component)
		{
			// The order of the checks matters. OBDELIXCommandBarControl is tested last so that its
			// subclasses get their own icons. The indices match the image list and the toolbar
			// buttons: 10 is the bar and 11 the style button.
			if (component is OBDELIXCommandBar)
			{
				return 10;
			}
			else if (component is OBDELIXCommandBarButton)
			{
				return 0;
			}
			else if (component is OBDELIXCommandBarComboBox)
			{
				return 1;
			}
			else if (component is OBDELIXCommandBarDropDownList)
			{
				return 2;
			}
			else if (component is OBDELIXCommandBarEdit)
			{
				return 3;
			}
			else if (component is OBDELIXCommandBarPopup)
			{
				return 4;
			}
			else if (component is OBDELIXCommandBarAdvancedControl)
			{
				return 6;
			}
            else if (component is OBDELIXCommandBarControl)
            {
                return 5;
            }
			// Any object that matches none of the checks above gets -1, so its node has no image
			// index of its own.
			return -1;
		}

		/// <summary>
		/// Follows the toolbar delete button, which UpdateEnabled enables only when a control is
		/// selected. The root bar therefore can never be removed through the base form.
		/// </summary>
		protected override Boolean IsRemoveItemAllowed()
		{
			return this.deleteButton.Enabled;
		}

		/// <summary>
		/// First disables every toolbar button, context menu item and the base up and down buttons,
		/// then enables only what fits the selected node. A bar enables all seven add types. A
		/// popup enables six add types, without the advanced control, plus the toolbar delete
		/// button. Any other control enables only delete. The hidden toolbar move buttons stay
		/// disabled, so moving happens through the base buttons and the menu items.
		/// </summary>
		protected override void UpdateEnabled()
		{
			bool editable = (listBox.SelectedNode != null) && this.CollectionEditable;
			
			this.propertyBrowser.Enabled = editable;

			for (int i = 0; i < this.topToolBar.Buttons.Count; i++)
			{
				this.topToolBar.Buttons[i].Enabled = false;
			}

			// The style button is re-enabled straight after the loop that disabled it, so style
			// switching stays available whatever is selected.
			this.styleButton.Enabled = true;
			for (int i = 0; i < this.contextMenu.MenuItems.Count; i++)
			{
				this.contextMenu.MenuItems[i].Enabled = false;
			}

			this.upButton.Enabled = false;
			this.downButton.Enabled = false;


			if (editable)
			{
				// Moving needs a sibling on the matching side. The root has no siblings, so it can
				// never be moved, and UpButtonClick and DownButtonClick rely on this because they
				// dereference the parent.
				if (this.listBox.SelectedNode.PrevNode != null)
				{
					this.upButton.Enabled = true;
					this.upMenuItem.Enabled = true;
				}
				if (this.listBox.SelectedNode.NextNode != null)
				{
					this.downButton.Enabled = true;
					this.downMenuItem.Enabled = true;
				}

				if (this.listBox.SelectedNode.Parent != null)
				{
					object value = ((ListItem)this.listBox.SelectedNode.Parent.Tag).Value;
				}

				object selValue;
				selValue = ((ListItem)this.listBox.SelectedNode.Tag).Value;

				if (selValue is OBDELIXCommandBar)
				{
					this.buttonButton.Enabled = this.CollectionEditable;
					this.comboButton.Enabled = this.CollectionEditable;
					this.dropdownButton.Enabled = this.CollectionEditable;
					this.textButton.Enabled = this.CollectionEditable;
					this.popupButton.Enabled = this.CollectionEditable;
					this.controlButton.Enabled = this.CollectionEditable;
					this.advancedButton.Enabled = this.CollectionEditable;
					this.buttonMenuItem.Enabled = this.CollectionEditable;
					this.comboMenuItem.Enabled = this.CollectionEditable;
					this.dropdownMenuItem.Enabled = this.CollectionEditable;
					this.textMenuItem.Enabled = this.CollectionEditable;
					this.popupMenuItem.Enabled = this.CollectionEditable;
					this.controlMenuItem.Enabled = this.CollectionEditable;
					this.advMenuItem.Enabled = this.CollectionEditable;

				}
				else if (selValue is OBDELIXCommandBarPopup) 	
				{
					this.buttonButton.Enabled = this.CollectionEditable;
					this.comboButton.Enabled = this.CollectionEditable;
					this.dropdownButton.Enabled = this.CollectionEditable;
					this.textButton.Enabled = this.CollectionEditable;
					this.popupButton.Enabled = this.CollectionEditable;
					this.controlButton.Enabled = this.CollectionEditable;
					this.deleteButton.Enabled = this.CollectionEditable;
					this.buttonMenuItem.Enabled = this.CollectionEditable;
					this.comboMenuItem.Enabled = this.CollectionEditable;
					this.dropdownMenuItem.Enabled = this.CollectionEditable;
					this.textMenuItem.Enabled = this.CollectionEditable;
					this.popupMenuItem.Enabled = this.CollectionEditable;
					this.controlMenuItem.Enabled = this.CollectionEditable;
				}
				else
				{
					this.deleteButton.Enabled = this.CollectionEditable;
					this.deleteMenuItem.Enabled = this.CollectionEditable;
				}

			}
			base.UpdateEnabled();
		}

		/// <summary>
		/// Runs once when the form loads. It attaches the image list and the context menu to the
		/// tree, then fills each toolbar button's Tag. The add buttons get the Type to create, and
		/// the command buttons get the strings that the click handlers compare against. Clicks that
		/// arrive before this point find no Tag and do nothing.
		/// </summary>
		private void OBDELIXTreeViewEditorForm_Load(object sender, System.EventArgs e)
		{
			listBox.ImageList = imageList1;
			listBox.ContextMenu = this.contextMenu;

			this.buttonButton.Tag = typeof(OBDELIXCommandBarButton);
			this.comboButton.Tag = typeof(OBDELIXCommandBarComboBox);
			this.dropdownButton.Tag = typeof(OBDELIXCommandBarDropDownList);
			this.textButton.Tag = typeof(OBDELIXCommandBarEdit);
			this.popupButton.Tag = typeof(OBDELIXCommandBarPopup);
			this.controlButton.Tag = typeof(OBDELIXCommandBarControl);
			this.advancedButton.Tag = typeof(OBDELIXCommandBarAdvancedControl);
            this.deleteButton.Tag = "remove";
            this.moveupButton.Tag = "up";
            this.movedownButton.Tag = "down";
			this.styleButton.Tag = "style";

			// With the initial currentStyle of 1, this passes menuItem3, the item at position 0,
			// to styleMenu_Click.
			this.styleMenu_Click(this.styleContextMenu.MenuItems[this.currentStyle - 1], System.EventArgs.Empty);
		}

		/// <summary>
		/// Turns a context menu click into the toolbar button at the same position. Example: Delete
		/// is menu item 8, which maps to deleteButton with Tag "remove". Move Up is item 10, which
		/// maps to moveupButton with Tag "up" and calls UpButtonClick with the base upButton as
		/// sender. The separators have no Click handler, so they never reach this method.
		/// </summary>
		private void menuItem_Click(object sender, System.EventArgs e)
		{
			MenuItem menu = (MenuItem) sender;
			ToolBarButton button = this.topToolBar.Buttons[menu.Index];
			if (button.Tag is string)
			{
                if (Globals.CompareOBDELIXStrings((string)button.Tag, "remove"))
                {
					this.RemoveButtonClick(button, System.EventArgs.Empty);
					return;
				}
                else if (Globals.CompareOBDELIXStrings((string)button.Tag, "up"))
				{
					this.UpButtonClick(this.upButton, System.EventArgs.Empty);
					return;
				}
                else if (Globals.CompareOBDELIXStrings((string)button.Tag, "down"))
				{
					this.DownButtonClick(this.downButton, System.EventArgs.Empty);
					return;
				}
			}
			else if (button.Tag is Type)
			{
				CreateAndAddInstance(button.Tag as Type);
			}
		}

		/// <summary>
		/// Owner-draws a context menu item through MenuHelper. The background is drawn first for
		/// every item, then either a separator line or the text with an icon.
		/// </summary>
		private void menuItem_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			MenuItem item = (MenuItem) sender;
			MenuHelper helper = new MenuHelper(item, e.Graphics, this.imageList1);

			bool selected = ((e.State & DrawItemState.Selected) > 0);

			helper.DrawBackground(e.Bounds, selected);

			if (helper.IsSeperator())
			{
				helper.DrawSeperator(e.Bounds);
				return;
			}

			int imageIndex = -1;

			// The icon comes from the toolbar button at the same position. Items past the end of
			// the button list are drawn with -1, meaning no icon.
			if (item.Index < this.topToolBar.Buttons.Count)
			{
				ToolBarButton button = this.topToolBar.Buttons[item.Index];
				imageIndex = button.ImageIndex;
			}

			helper.DrawMenu(e.Bounds,
				selected,
				imageIndex);
		}

		/// <summary>
		/// Lets MenuHelper size each owner-drawn item so that the sizes match what
		/// menuItem_DrawItem paints.
		/// </summary>
		private void menuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			MenuItem item = (MenuItem) sender;
			MenuHelper helper = new MenuHelper(item, e.Graphics, this.imageList1);
			e.ItemHeight = helper.CalcHeight();
			e.ItemWidth = helper.CalcWidth();
		}

		/// <summary>
		/// After the user confirms, deletes the selected control. A control added to the edited bar
		/// during this session, and found in createdItems, is destroyed and dropped from that list.
		/// Any other control must pass CanRemoveInstance first. If its parent is a popup, the
		/// popup's Controls property is then reassigned. Afterwards the selection moves to the
		/// previous sibling, else to the parent, else to the next visible node.
		/// </summary>
		protected override void RemoveButtonClick(object sender, System.EventArgs e)
		{
			TreeNode parentNode = null;
			TreeNode cmbNextNode = null;
			TreeNode cmbPrevNode = null;

			if (listBox.SelectedNode != null)
			{
				object parentControl = null;
				ListItem selItem = (ListItem)listBox.SelectedNode.Tag;
				if (MessageBox.Show("Would you like to delete the '" + this.GetDisplayShortText(selItem) + "' control?", "ObroVik .NET", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				this.dirty = true;
				parentNode = listBox.SelectedNode.Parent;
				if (parentNode != null)
				{
					parentControl = ((ListItem)parentNode.Tag).Value;
				}

				// The fallback nodes are captured here, before the selected node leaves the tree.
				cmbPrevNode = listBox.SelectedNode.PrevNode;
				cmbNextNode = listBox.SelectedNode.NextVisibleNode;

				try
				{
					this.listBox.BeginUpdate();

					// createdItems only receives controls that were added directly under the
					// edited bar (see CreateAndAddInstance).
					if (createdItems != null && createdItems.Contains(selItem.Value))
					{
						DestroyInstance(selItem.Value);
						createdItems.Remove(selItem.Value);
						listBox.SelectedNode.Remove();
						listBox.SelectedNode = null;
					}
					else
					{
						try
						{
							if (CanRemoveInstance(selItem.Value) == false)
							{
								throw new System.Exception("The collection editor can't remove the '" + GetDisplayText(selItem) + "' item.");
							}

							DestroyInstance(selItem.Value);

							if (parentControl is OBDELIXCommandBarPopup)
							{
								OBDELIXCommandBarPopupControlCollection col =
									(parentControl as OBDELIXCommandBarPopup).Controls;
								// The popup's Controls property is assigned a copy through its
								// property descriptor, so the change goes through the component
								// model rather than only mutating the list. The old collection is
								// then emptied and disposed.
								TypeDescriptor.GetProperties(parentControl)["Controls"].SetValue(parentControl, col.Copy());
								col.Clear();
								col.Dispose();
							}

							listBox.SelectedNode.Remove();
							listBox.SelectedNode = null;
							// Items is rebuilt from the root's direct children only, because
							// nested controls are held by their popups' own collections.
							object[] newItems = new object[listBox.Nodes[0].Nodes.Count];
							for (int i = 0; i < newItems.Length; ++i)
							{
								newItems[i] = ((ListItem)this.listBox.Nodes[0].Nodes[i].Tag).Value;
							}
							this.Items = newItems;
						}
						catch (System.Exception except)
						{
							// Errors are shown to the user instead of being rethrown, including
							// the one raised when CanRemoveInstance refuses.
							this.DisplayError(except);
						}
					}
				}
				finally
				{
					this.listBox.EndUpdate();
				}
			}

			if (cmbPrevNode != null)
			{
				listBox.SelectedNode = cmbPrevNode;
			}
			else if (parentNode != null)
			{
				listBox.SelectedNode = parentNode;
			}
			else if (cmbNextNode != null)
			{
				listBox.SelectedNode = cmbNextNode;
			}
			base.RemoveButtonClick(sender, e);
		}

		/// <summary>
		/// Swaps the selected node with its previous sibling, both in the tree and in the parent's
		/// Controls list. The node is cloned, the original is removed, and the clone is reinserted
		/// at the sibling's position, so the node's ListItem and children come along. Example: a
		/// list of [A, B, C] with C selected gives index 1 for B. Removing C leaves [A, B], and
		/// inserting C at 1 gives [A, C, B].
		/// </summary>
		protected override void UpButtonClick(object sender, System.EventArgs e)
		{
			TreeNode parentNode = listBox.SelectedNode.Parent;
			ListItem parentItem = (ListItem)parentNode.Tag;

			System.Collections.IList list = null;
			if (parentItem.Value is OBDELIXCommandBar)
			{
				list = (parentItem.Value as OBDELIXCommandBar).Controls;
			}
			else if (parentItem.Value is OBDELIXCommandBarPopup)
			{
				list = (parentItem.Value as OBDELIXCommandBarPopup).Controls;
			}

			if ((list != null))
			{
				if (listBox.SelectedNode.PrevNode != null)
				{
					TreeNode prevNode = listBox.SelectedNode.PrevNode;
					ListItem prevItem = (ListItem)prevNode.Tag;
					int index = list.IndexOf(prevItem.Value);
					if (index > -1)
					{
						object obj = null;
						this.dirty = true;

						bool nodeIsExpanded = listBox.SelectedNode.IsExpanded;
						TreeNode cmbCloneNode = listBox.SelectedNode.Clone() as TreeNode;
						ListItem cmbCloneItem = (ListItem)cmbCloneNode.Tag;
						obj = cmbCloneItem.Value;
						listBox.SelectedNode.Remove();
						listBox.SelectedNode = null;
						// Remove is invoked by reflection, so the collection's own Remove method
						// on its runtime type runs rather than IList.Remove.
						list.GetType().InvokeMember("Remove",
							BindingFlags.InvokeMethod,
							null,
							list, new object[] {obj});

						parentNode.Nodes.Insert(prevNode.Index, cmbCloneNode);
						list.Insert(index, obj);
						// When the parent is not the edited instance, its Controls property is
						// reassigned with a copy, as in the other edit paths.
						if (!this.Context.Instance.Equals(parentItem.Value))
						{
							if (parentItem.Value is OBDELIXCommandBar)
							{
								TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(parentItem.Value, ((OBDELIXCommandBarControlCollection)list).Copy());
								list.Clear();
								((OBDELIXCommandBarControlCollection)list).Dispose();
							}
							else if (parentItem.Value is OBDELIXCommandBarPopup)
							{
								TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(parentItem.Value, ((OBDELIXCommandBarPopupControlCollection)list).Copy());
								list.Clear();
								((OBDELIXCommandBarPopupControlCollection)list).Dispose();
							}
						}

						listBox.SelectedNode = cmbCloneNode;

						// Clone does not keep the expanded state, so it is restored here from the
						// value captured before removal.
						if (nodeIsExpanded)
						{
							listBox.SelectedNode.ExpandAll();
						}
					}
				}
			}
			base.UpButtonClick(sender, e);
		}

		/// <summary>
		/// Moves the selected node down by lifting its next sibling above it, rather than moving
		/// the selected node itself. Example: a list of [A, B, C] with A selected gives index 0.
		/// Removing B leaves [A, C], and inserting B at 0 gives [B, A, C]. The selected node stays
		/// in the tree, so only the moved sibling's expanded state needs restoring.
		/// </summary>
		protected override void DownButtonClick(object sender, System.EventArgs e)
		{
			TreeNode parentNode = listBox.SelectedNode.Parent;
			ListItem parentItem = (ListItem)parentNode.Tag;

			System.Collections.IList list = null;
			if (parentItem.Value is OBDELIXCommandBar)
			{
				list = (parentItem.Value as OBDELIXCommandBar).Controls;
			}
			else if (parentItem.Value is OBDELIXCommandBarPopup)
			{
				list = (parentItem.Value as OBDELIXCommandBarPopup).Controls;
			}

			if ((list != null))
			{
				if (listBox.SelectedNode.NextNode != null)
				{
					TreeNode cmbThisNode = listBox.SelectedNode;
					ListItem cmbThisItem = (ListItem)cmbThisNode.Tag;
					int index = list.IndexOf(cmbThisItem.Value);
					if (index > -1)
					{
						object obj = null;
						this.dirty = true;

						bool nodeIsExpanded = listBox.SelectedNode.NextNode.IsExpanded;
						TreeNode cmbCloneNode = listBox.SelectedNode.NextNode.Clone() as TreeNode;
						ListItem cmbCloneItem = (ListItem)cmbCloneNode.Tag;
						obj = cmbCloneItem.Value;
						listBox.SelectedNode.NextNode.Remove();
						listBox.SelectedNode = null;
						list.GetType().InvokeMember("Remove",
							BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
							null,						//binder
							list, new object[] {obj});

						parentNode.Nodes.Insert(cmbThisNode.Index, cmbCloneNode);
						list.Insert(index, obj);
						if (!this.Context.Instance.Equals(parentItem.Value))
						{
							if (parentItem.Value is OBDELIXCommandBar)
							{
								TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(parentItem.Value, ((OBDELIXCommandBarControlCollection)list).Copy());
								list.Clear();
								((OBDELIXCommandBarControlCollection)list).Dispose();
							}
							else if (parentItem.Value is OBDELIXCommandBarPopup)
							{
								TypeDescriptor.GetProperties(parentItem.Value)["Controls"].SetValue(parentItem.Value, ((OBDELIXCommandBarPopupControlCollection)list).Copy());
								list.Clear();
								((OBDELIXCommandBarPopupControlCollection)list).Dispose();
							}
						}
						listBox.SelectedNode = cmbThisNode;
						
						if (nodeIsExpanded)
						{
							cmbCloneNode.ExpandAll();
						}
					}
				}
			}
			base.DownButtonClick(sender, e);
		}

		/// <summary>
		/// Marks the edit as dirty when a component that was loaded at open is changed. It then
		/// relabels the selected node when a naming property of a bar or control changes. The node
		/// it updates is the current selection, not one looked up from e.Component.
		/// </summary>
		protected override void ComponentChanged(ComponentChangedEventArgs e)
		{
			if (!this.dirty)
			{
				foreach (object component in this.originalItems)
				{
					if (component == e.Component)
					{
						this.dirty = true;
						break;
					}
				}
			}

			if (e.Component is OBDELIXCommandBar)
			{
				// For a bar, both CommandBarName and Name affect the label, because an empty
				// CommandBarName falls back to the Site name.
				if (Globals.CompareOBDELIXStrings(e.Member.Name, "CommandBarName") || Globals.CompareOBDELIXStrings(e.Member.Name, "Name"))
				{
					if (listBox.SelectedNode != null)
					{
						OBDELIXCommandBar commandbar =
							((ListItem)listBox.SelectedNode.Tag).Value as OBDELIXCommandBar;
						if (commandbar.CommandBarName != string.Empty)
						{
							listBox.SelectedNode.Text = commandbar.CommandBarName;
						}
						else
						{
							listBox.SelectedNode.Text = commandbar.Site.Name;
						}
					}
				}
			}
			else if (e.Component is OBDELIXCommandBarControl)
			{
				if (Globals.CompareOBDELIXStrings(e.Member.Name, "Caption") || Globals.CompareOBDELIXStrings(e.Member.Name, "Name"))
				{
					if (listBox.SelectedNode != null)
					{
						OBDELIXCommandBarControl control = 
							((ListItem)listBox.SelectedNode.Tag).Value as OBDELIXCommandBarControl;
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
		/// Builds and appends a single node for a control, with the same Tag, image and text rules
		/// as ProcessSubNodes but without recursing. It returns the node so that the caller can
		/// select its parent.
		/// </summary>
		private TreeNode AddInstance(TreeNodeCollection nodes, OBDELIXCommandBarControl control, string parentTag)
		{
			ListItem item = new ListItem(control);
			TreeNode newNode = new TreeNode();
			newNode.Tag = item;
			newNode.ImageIndex = SetImage(control);
			newNode.SelectedImageIndex = newNode.ImageIndex;
			string s = control.Caption;
			if (s != string.Empty)
			{
				newNode.Text = s;
			}
			else
			{
				newNode.Text = control.Site.Name;
			}
			nodes.Add(newNode);
			return newNode;
		}

		/// <summary>
		/// Creates a control of the given type and appends it to the selected bar or popup, in both
		/// the Controls list and the tree. A created object that is not an OBDELIXCommandBarControl
		/// is ignored. Any exception is reported through DisplayError.
		/// </summary>
		private void CreateAndAddInstance(Type type)
		{
			System.Collections.IList list = null;
			object parentControl = null;
			object selectedControl = null;

			OBDELIXCommandBarControl control = null;
			TreeNode parentNode = null;
			TreeNode newNode = null;

			try
			{
				// The new control always goes under the selected node. The selected node's own
				// parent only decides whether a Controls reassignment is needed.
				if (this.listBox.SelectedNode != null)
				{
					parentNode = this.listBox.SelectedNode.Parent;
					if (parentNode != null)
					{
						parentControl = ((ListItem)parentNode.Tag).Value;
					}
					selectedControl = ((ListItem)this.listBox.SelectedNode.Tag).Value;
				}

				if (selectedControl != null)
				{
					control = this.CreateInstance(type) as OBDELIXCommandBarControl;
					if (control != null)
					{
						this.dirty = true;
						if (this.createdItems == null)
						{
							this.createdItems = new System.Collections.ArrayList();
						}

						string parentTag = string.Empty;
						if (selectedControl is OBDELIXCommandBar)
						{
							list = (selectedControl as OBDELIXCommandBar).Controls;
							parentTag = (selectedControl as OBDELIXCommandBar).CommandBarTag;
						}
						else if (selectedControl is OBDELIXCommandBarPopup)
						{
							list = (selectedControl as OBDELIXCommandBarPopup).Controls;
							parentTag = (selectedControl as OBDELIXCommandBarPopup).ControlTag;
						}

						if (list != null)
						{
							list.GetType().InvokeMember("Add",
								BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
								null,						//binder
								list, new object[] {control});
							// A non-null parentControl means the selection is not the root. So the
							// selection is a nested popup, and its Controls property is reassigned
							// with a copy.
							if (parentControl != null)
							{
								TypeDescriptor.GetProperties(selectedControl)["Controls"].SetValue(selectedControl, list.GetType().InvokeMember("Copy",
									BindingFlags.InvokeMethod
									| BindingFlags.Instance
									| BindingFlags.Public
									| BindingFlags.NonPublic,
									null,						//binder
									list, null));
								list.Clear();
								list.GetType().InvokeMember("Dispose",
									BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
									null,						//binder
									list, null);
							}

							try
							{
								this.listBox.BeginUpdate();
								newNode = this.AddInstance(this.listBox.SelectedNode.Nodes, control, parentTag);
								// Only controls added directly to the edited bar are tracked in
								// createdItems. RemoveButtonClick uses that list to destroy them
								// without the CanRemoveInstance check.
								if (this.Context.Instance.Equals(selectedControl))
								{
									this.createdItems.Add(control);
								}
							}
							finally
							{
								this.listBox.EndUpdate();
							}
						}

						// Relies on list having been found, which UpdateEnabled ensures by
						// offering the add commands only when a bar or popup is selected. The
						// parent node is selected again, so further adds go to the same place.
						newNode.Parent.Expand();
						listBox.SelectedNode = newNode.Parent;
						this.listBox.Invalidate();
						// Rebuilds Items from the root's top-level children, as RemoveButtonClick
						// does.
						object[] newItems = new object[listBox.Nodes[0].Nodes.Count];
						for (int i = 0; i < newItems.Length; ++i)
						{
							newItems[i] = ((ListItem)this.listBox.Nodes[0].Nodes[i].Tag).Value;
						}
						this.Items = newItems;
						this.UpdateEnabled();
					}
				}
			}
			catch (Exception e)
			{
				this.DisplayError(e);
			}
		}

		protected override System.Windows.Forms.ImageList GetImages()
		{
			return this.imageList1;
		}

		/// <summary>
		/// Decides whether dragNode may be dropped on dropNode. The bar itself can never be
		/// dragged. An advanced control may only be dropped on the bar or on a control whose
		/// collection is not owned by a popup, so it stays at bar level. Every other control may be
		/// dropped anywhere. When no rule allows the drop, the effect is left as it was.
		/// </summary>
		protected override void DragOverCondition(TreeNode dropNode, DragEventArgs e)
		{
			object dragObject = ((ListItem)this.dragNode.Tag).Value;

			if (!(dragObject is OBDELIXCommandBar))
			{
				object dropObject = ((ListItem)dropNode.Tag).Value;
				
				if (dragObject is OBDELIXCommandBarAdvancedControl)
				{
					if (!(dropObject is OBDELIXCommandBarPopup))
					{
						if (dropObject is OBDELIXCommandBar)
						{
							e.Effect = DragDropEffects.Move;
						}
						else
						{
							if (!((dropObject as OBDELIXCommandBarControl).Collection.Owner is OBDELIXCommandBarPopup))
							{
								e.Effect = DragDropEffects.Move;
							}
						}
					}
				}
				else
                {
					e.Effect = DragDropEffects.Move;
				}
			}
		}

		/// <summary>
		/// Moves dragNode and its control out of the old parent, then places it according to the
		/// drop target. Dropping on the bar appends it. Dropping a popup on a popup inserts it
		/// before that popup as a sibling, so popups are never nested by dragging. Dropping any
		/// other control on a popup appends it inside that popup. Dropping on a plain control
		/// inserts it before that control. Example: a parent list of [A, B, C] with X dropped on B
		/// gives index 1 and the result [A, X, B, C].
		/// </summary>
		protected override void DragDropCondition(TreeNode dropNode, DragEventArgs e)
		{
			this.dirty = true;

			object dragObject = ((ListItem)this.dragNode.Tag).Value;
			TreeNode dragParent = this.dragNode.Parent;
			// The parent is never null here, because DragOverCondition never allows the root bar
			// to be dragged.
			object oldParentObject = ((ListItem)dragParent.Tag).Value;

			System.Collections.IList oldParentControls = null;
			if (oldParentObject is OBDELIXCommandBar)
			{
				oldParentControls = (oldParentObject as OBDELIXCommandBar).Controls;
			}
			else if (oldParentObject is OBDELIXCommandBarPopup)
			{
				oldParentControls = (oldParentObject as OBDELIXCommandBarPopup).Controls;
			}

			dragParent.Nodes.Remove(this.dragNode);
			oldParentControls.GetType().InvokeMember("Remove",
				BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
				null,						//binder
				oldParentControls, new object[] {dragObject});
			// A popup that loses a child has its Controls property reassigned with a copy, as in
			// the other edit paths.
			if (oldParentObject is OBDELIXCommandBarPopup)
			{
				TypeDescriptor.GetProperties(oldParentObject)["Controls"].SetValue(oldParentObject, oldParentControls.GetType().InvokeMember("Copy",
					BindingFlags.InvokeMethod
					| BindingFlags.Instance
					| BindingFlags.Public
					| BindingFlags.NonPublic,
					null,						//binder
					oldParentControls, null));
				oldParentControls.Clear();
				oldParentControls.GetType().InvokeMember("Dispose",
					BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
					null,						//binder
					oldParentControls, null);
				oldParentControls = (oldParentObject as OBDELIXCommandBarPopup).Controls;
			}

			object dropObject = ((ListItem)dropNode.Tag).Value;
			// The bar's collection is appended to directly. The bar is the root, so no
			// reassignment is done.
			if (dropObject is OBDELIXCommandBar)
			{
				OBDELIXCommandBarControlCollection newParentControls = (dropObject as OBDELIXCommandBar).Controls;
				dropNode.Nodes.Add(this.dragNode);
				newParentControls.Add(dragObject as OBDELIXCommandBarControl);
			}
			else if (dropObject is OBDELIXCommandBarPopup)
			{
				if (dragObject is OBDELIXCommandBarPopup)
				{
					TreeNode dropParentNode = dropNode.Parent;
					object dropParentObject = ((ListItem)dropParentNode.Tag).Value;
					int index = -1;
					string tag = string.Empty;
					System.Collections.IList parentControls = null;

					if (dropParentObject is OBDELIXCommandBar)
					{
						tag = (dropParentObject as OBDELIXCommandBar).CommandBarTag;
						parentControls = (dropParentObject as OBDELIXCommandBar).Controls;
						index = ((OBDELIXCommandBarControlCollection)parentControls).IndexOf(dropObject as OBDELIXCommandBarControl);
					}
					else if (dropParentObject is OBDELIXCommandBarPopup)
					{
						tag = (dropParentObject as OBDELIXCommandBarPopup).ControlTag;
						parentControls = (dropParentObject as OBDELIXCommandBarPopup).Controls;
						index = ((OBDELIXCommandBarPopupControlCollection)parentControls).IndexOf(dropObject as OBDELIXCommandBarControl);
					}
					// Insertion only happens when the drop popup is found in its parent's list.
					// The Controls reassignment below still runs whenever that parent is not the
					// edited instance.
					if (index > -1)
					{
						dropParentNode.Nodes.Insert(dropNode.Index, this.dragNode);
						parentControls.Insert(index, dragObject);
					}
					if (!dropParentObject.Equals(this.Context.Instance))
					{
						TypeDescriptor.GetProperties(dropParentObject)["Controls"].SetValue(dropParentObject, parentControls.GetType().InvokeMember("Copy",
							BindingFlags.InvokeMethod
							| BindingFlags.Instance
							| BindingFlags.Public
							| BindingFlags.NonPublic,
							null,						//binder
							parentControls, null));
						parentControls.Clear();
						parentControls.GetType().InvokeMember("Dispose",
							BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
							null,						//binder
							parentControls, null);
					}
				}
				else
				{
					OBDELIXCommandBarPopupControlCollection newParentControls = (dropObject as OBDELIXCommandBarPopup).Controls;
					dropNode.Nodes.Add(this.dragNode);
					newParentControls.Add(dragObject as OBDELIXCommandBarControl);
					TypeDescriptor.GetProperties(dropObject)["Controls"].SetValue(dropObject, newParentControls.Copy());
					newParentControls.Clear();
					newParentControls.Dispose();
				}
			}
			else
			{
				TreeNode dropParentNode = dropNode.Parent;
				object dropParentObject = ((ListItem)dropParentNode.Tag).Value;
				int index = -1;
				string tag = string.Empty;
				System.Collections.IList parentControls = null;

				if (dropParentObject is OBDELIXCommandBar)
				{
					tag = (dropParentObject as OBDELIXCommandBar).CommandBarTag;
					parentControls = (dropParentObject as OBDELIXCommandBar).Controls;
					index = ((OBDELIXCommandBarControlCollection)parentControls).IndexOf(dropObject as OBDELIXCommandBarControl);
				}
				else if (dropParentObject is OBDELIXCommandBarPopup)
				{
					tag = (dropParentObject as OBDELIXCommandBarPopup).ControlTag;
					parentControls = (dropParentObject as OBDELIXCommandBarPopup).Controls;
					index = ((OBDELIXCommandBarPopupControlCollection)parentControls).IndexOf(dropObject as OBDELIXCommandBarControl);
				}
				// As in the popup-on-popup case, the dragged control takes the drop target's index
				// in the shared parent's list, which pushes the target one place down.
				if (index > -1)
				{
					dropParentNode.Nodes.Insert(dropNode.Index, this.dragNode);
					parentControls.Insert(index, dragObject);
					if (!dropParentObject.Equals(this.Context.Instance))
					{
                        TypeDescriptor.GetProperties(dropParentObject)["Controls"].SetValue(dropParentObject, parentControls.GetType().InvokeMember("Copy",
                            BindingFlags.InvokeMethod
                            | BindingFlags.Instance
                            | BindingFlags.Public
                            | BindingFlags.NonPublic,
                            null,						//binder
                            parentControls, null));
						parentControls.Clear();
						parentControls.GetType().InvokeMember("Dispose",
							BindingFlags.InvokeMethod,	//most derived, instance member functions (methods)
							null,						//binder
							parentControls, null);
					}
				}
			}
		}

		/// <summary>
		/// Handles toolbar clicks using the Tags set in the Load handler. Type tags create a
		/// control, "remove" deletes, and "style" advances currentStyle from 1 to 3 and back to 1,
		/// then passes the matching style menu item to styleMenu_Click. The "up" and "down" buttons
		/// are hidden, so their tags are not handled here.
		/// </summary>
		private void topToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag is string)
			{
                if (Globals.CompareOBDELIXStrings((string)e.Button.Tag, "remove"))
                {
					this.RemoveButtonClick(e.Button, System.EventArgs.Empty);
					return;
				}
                else if (Globals.CompareOBDELIXStrings((string)e.Button.Tag, "style"))
				{
					currentStyle++;
					if (currentStyle > 3)
					{
						currentStyle = 1;
					}
					this.styleMenu_Click(this.styleContextMenu.MenuItems[this.currentStyle - 1], System.EventArgs.Empty);
					return;
				}
			}
			else if (e.Button.Tag is Type)
			{
				CreateAndAddInstance(e.Button.Tag as Type);
			}
		}

		private void timerSize_Tick(object sender, System.EventArgs e)
		{
			// Disabling the timer inside its own Tick handler means each enabling produces a
			// single tick.
			this.timerSize.Enabled = false;
		}

		private void styleMenu_Click(object sender, System.EventArgs e)
		{
		}
	}
	#endregion

}
