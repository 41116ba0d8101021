/*
 * Defines designer components for Outlook Explorer and Inspector command bars, their fixed main
 * menus, and folder property pages, holding the settings that choose which item types and folders
 * each one applies to. The Explorer and Inspector command bars extend OBDELIXCommandBar with an
 * item-type flag filter, one folder name and a folder-name collection, and they clear that
 * collection when disposed. Each main menu subclass sets its layout once, in its own private
 * InitializeComponent, through base calls. It then hides and freezes most inherited properties
 * with empty setters. The folder page keeps a page type or ProgID, a title and an item filter, and
 * creates its page control lazily from the add-in module's assembly, so SetCollection or SetModule
 * must run before PageControl is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	#region Outlook

	/// <summary>
	/// ObroVik Outlook Explorer Command Bar Component 
	/// </summary>
	[DesignTimeVisible(true)]
	[ToolboxItem(false)]
	[DesignerAttribute("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	[ToolboxBitmap(typeof(OBDELIXCommandBar), "OlExplorerCommandBar.bmp")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class OBDELIXOlExplorerCommandBar : OBDELIXCommandBar
	{
		#region Fields (5) 

		/// <summary>
		/// Guards the cleanup in Dispose so the folder list is cleared once, even when
		/// Dispose(true) is called more than once.
		/// </summary>
		private bool disposed = false;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Matches the DefaultValue on ItemTypes, so a new bar that keeps this value is not written
		/// out by the designer.
		/// </summary>
		private OBDELIXOlExplorerItemTypes itemTypes = OBDELIXOlExplorerItemTypes.olMailItem;
		/// <summary>
		/// Created in InitializeComponent with this bar as its owner and exposed read-only through
		/// FolderNames, so the same instance lives as long as the bar.
		/// </summary>
		private OBDELIXFolderNamesCollection folderNames = null;
		/// <summary>
		/// Matches DefaultValue("*") on FolderName; the setter keeps this field from ever holding
		/// null.
		/// </summary>
		private string folderName = "*";

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Each constructor runs the OBDELIXCommandBar constructor first and then this class's
		/// private InitializeComponent, which creates the folder list and sets ribbonSupport to
		/// true; a subclass's own InitializeComponent runs after this, so its values replace these
		/// defaults.
		/// </summary>
		public OBDELIXOlExplorerCommandBar(System.ComponentModel.IContainer container): base(container) { InitializeComponent(); }
		public OBDELIXOlExplorerCommandBar(): base() { InitializeComponent(); }

		#endregion Constructors 

		#region Methods (2) 

		// Private Methods (1) 

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.folderNames = new OBDELIXFolderNamesCollection(this);
			this.ribbonSupport = true;
		}

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			// Managed cleanup happens only when disposing is true, while base.Dispose below is
			// reached on every call.
			if(disposing)
			{
				if(!disposed)
				{
					// The flag is set before the list is cleared, so a nested or repeated
					// Dispose(true) skips straight to base.Dispose.
					disposed = true;
					if(this.folderNames != null)
						this.folderNames.Clear();
				}
			}
			// Called outside both checks so the base class always gets its own disposal, whatever
			// the flag says.
			base.Dispose(disposing);
		}

		#endregion Methods 

		#region Properties (6) 

		/// <summary>
		/// Hidden from the property grid, and its setter ignores every assignment, so the value
		/// always stays whatever the base class reports.
		/// </summary>
		[BrowsableAttribute(false)]
		public override OBDELIXOfficeHostApp SupportedApps
		{
			get { return base.SupportedApps; }
			set { }
		}

		/// <summary>
		/// Re-declared only to attach DefaultValue(true) and browsability; reads and writes go
		/// straight to the base class.
		/// </summary>
		[DefaultValue(true)]
		[BrowsableAttribute(true)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Returns or sets the item types that the command bar will be shown for.
		/// </summary>
		[DefaultValue(OBDELIXOlExplorerItemTypes.olMailItem)]
		[EditorAttribute("ObroVik.Design.OBDELIXOlExplorerItemTypesEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXOlExplorerItemTypesConvertor, ObroVik.Design")]
		[DescriptionAttribute("Returns or sets the item types that the command bar will be shown for.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual OBDELIXOlExplorerItemTypes ItemTypes
		{
			// Plain storage of a flag set; several item types are combined with |, as
			// OBDELIXOlExplorerMainMenu does.
			get { return itemTypes; }
			set { itemTypes = value; }
		}

		/// <summary>
		/// The name of the folder that the command bar will be shown for.
		/// </summary>
		[DefaultValue("*")]
		[DescriptionAttribute("The name of the folder that the command bar will be shown for.")]
		[LocalizableAttribute(true)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual string FolderName
		{
			get { return folderName; }
			set
			{
				// Null is stored as an empty string, so the getter returns either the text given
				// or "", never null.
				if(value == null) 
					folderName = String.Empty;
				else
					folderName = value;
			}
		}

		/// <summary>
		/// Content serialization makes the designer write out the collection's items rather than
		/// assign the property, which has no setter.
		/// </summary>
		[DescriptionAttribute("The names of the folders that the command bar will be shown for.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual OBDELIXFolderNamesCollection FolderNames
		{
			get { return folderNames; }
		}

		/// <summary>
		/// True if the command bar is shown in the Ribbon UI.
		/// </summary>
		[DefaultValue(true)]
		[DescriptionAttribute("True if the command bar is shown in the Ribbon UI.")]
		[BrowsableAttribute(true)]
		public override bool UseForRibbon
		{
			// Pass-through to the base value; it is re-declared to set DefaultValue(true) and a
			// description for the grid.
			get { return base.UseForRibbon; }
			set { base.UseForRibbon = value; }
		}
		#endregion Properties 
	}
	#endregion

	#region Outlook Explorer Main Menu

	/// <summary>
	/// ObroVik Outlook Explorer Main Menu Component
	/// </summary>
	[DesignTimeVisible(true)]
	[ToolboxItem(false)]
	[DesignerAttribute("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	[ToolboxBitmap(typeof(OBDELIXOlExplorerMainMenu), "OlExplorerMainMenu.bmp")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class OBDELIXOlExplorerMainMenu : OBDELIXOlExplorerCommandBar
	{
		#region Constructors (2) 

		/// <summary>
		/// The parent constructor runs the Explorer command bar's InitializeComponent first, then
		/// this one; both are private, so neither replaces the other and both run.
		/// </summary>
		public OBDELIXOlExplorerMainMenu(System.ComponentModel.IContainer container): 
			base(container){ InitializeComponent(); }
		/// <summary>
		/// This class's InitializeComponent assigns through base.ItemTypes and base.UseForRibbon,
		/// which call the parent setters directly and skip the empty setters below; that is the
		/// only place these values change. It combines the mail, appointment, contact, task,
		/// journal, note, post and distribution list flags and names the bar "Menu Bar".
		/// </summary>
		public OBDELIXOlExplorerMainMenu(): base(){ InitializeComponent(); }
		#endregion Constructors 

		#region Methods (1) 

		// Private Methods (1) 

		private void InitializeComponent()
		{
			base.ItemTypes = OBDELIXOlExplorerItemTypes.olMailItem |
				OBDELIXOlExplorerItemTypes.olAppointmentItem | OBDELIXOlExplorerItemTypes.olContactItem |
				OBDELIXOlExplorerItemTypes.olTaskItem | OBDELIXOlExplorerItemTypes.olJournalItem | OBDELIXOlExplorerItemTypes.olNoteItem |
				OBDELIXOlExplorerItemTypes.olPostItem|OBDELIXOlExplorerItemTypes.olDistributionListItem;
			base.UseForRibbon = true;
            base.CommandBarName = "Menu Bar";
		}
		#endregion Methods 

		#region Properties (16) 

		/// <summary>
		/// Frozen like the parent's SupportedApps: hidden, and assignments are dropped.
		/// </summary>
		[BrowsableAttribute(false)]
		public override OBDELIXOfficeHostApp SupportedApps
		{
			get { return base.SupportedApps; }
			set { }
		}

		/// <summary>
		/// Hidden, and its setter is empty, so the main menu's visibility cannot be changed through
		/// this component.
		/// </summary>
		[BrowsableAttribute(false)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { }
		}

		/// <summary>
		/// The DefaultValue repeats the exact combination set in InitializeComponent, so the
		/// designer treats the fixed value as the default and does not serialize it.
		/// </summary>
		[DefaultValue(OBDELIXOlExplorerItemTypes.olMailItem | OBDELIXOlExplorerItemTypes.olAppointmentItem 
				  | OBDELIXOlExplorerItemTypes.olContactItem | OBDELIXOlExplorerItemTypes.olTaskItem 
				  | OBDELIXOlExplorerItemTypes.olJournalItem | OBDELIXOlExplorerItemTypes.olNoteItem 
				  | OBDELIXOlExplorerItemTypes.olPostItem | OBDELIXOlExplorerItemTypes.olDistributionListItem)]
		[BrowsableAttribute(false)]
		public override OBDELIXOlExplorerItemTypes ItemTypes
		{
			// Any outside assignment is ignored; the value set by InitializeComponent is kept.
			get { return base.ItemTypes; }
			set { }
		}

		/// <summary>
		/// The parent field starts as "*" and only the parent setter could change it, so through
		/// this override the name always reads "*".
		/// </summary>
		[BrowsableAttribute(false)]
		public override string FolderName
		{
			get { return base.FolderName; }
			set { }
		}

		/// <summary>
		/// Hidden from the grid, but the parent's folder collection is still returned.
		/// </summary>
		[BrowsableAttribute(false)]
		public override OBDELIXFolderNamesCollection FolderNames
		{
			get { return base.FolderNames; }
		}

		/// <summary>
		/// The getter returns whatever InitializeComponent stored through the base setter;
		/// assignments made through this property are ignored.
		/// </summary>
		[DefaultValue(false)]
		[BrowsableAttribute(false)]
		public override bool UseForRibbon
		{
			get { return base.UseForRibbon; }
			set { }
		}

		/// <summary>
		/// Position-related values such as Left are hidden and their assignments discarded, as are
		/// Top, Enabled, Position, Protection, RowIndex and Description below.
		/// </summary>
		[BrowsableAttribute(false)]
		public override int Left
		{
			get { return base.Left; }
			set { }
		}

		/// <summary>
		/// The name by which the command bar is listed in the collection of command bars 
		/// (in VBA syntax, as accessed in the foo.CommandBars("Web") property).
		/// </summary>
		[BrowsableAttribute(false)]
		public override string CommandBarName
		{
			// Unlike its neighbours this setter still forwards to the base, so the "Menu Bar" name
			// set in InitializeComponent can be replaced.
			get { return base.CommandBarName; }
			set { base.CommandBarName = value; }
		}

		/// <summary>
		/// Gets a collection of objects that represent all of the 
		/// main menu items in an Outlook Explorer window.
		/// </summary>
		[BrowsableAttribute(true)]
		[DescriptionAttribute("Controls on the command bar.")]
		[EditorAttribute("ObroVik.Design.OBDELIXMainMenuCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override OBDELIXCommandBarControlCollection Controls
		{
			// Re-declared to attach the main menu collection editor and converter; Content
			// serialization has the designer write out each control in the collection.
			get { return base.Controls; }
		}

        [BrowsableAttribute(false)]
        public override int Top
        {
          get { return base.Top; }
          set { }
        }

		[BrowsableAttribute(false)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override OBDELIXMsoBarPosition Position
		{
			get { return base.Position; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override OBDELIXMsoBarProtection Protection
		{
			get { return base.Protection; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override int RowIndex
		{
			get { return base.RowIndex; }
			set {  }
		}

		[BrowsableAttribute(false)]
		public override string Description
		{
			get { return base.Description; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override bool BuiltIn
		{
			// Returns true regardless of the base implementation.
			get { return true; }
		}

		#endregion Properties 
	}
	#endregion

	#region OBDELIXOlFolderPage

	/// <summary>
	/// ObroVik Folder Page Component
	/// </summary>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public sealed class OBDELIXOlFolderPage : System.ComponentModel.Component 
	{
		#region Fields (10) 

		/// <summary>
		/// Makes Dispose run its cleanup once even if Dispose(true) is called repeatedly.
		/// </summary>
		private bool disposed = false;
		
		/// <summary>
		/// The setter stores the value as given, so unlike the command bars' FolderName, null is
		/// kept as null.
		/// </summary>
		private string folderName = "*";
		/// <summary>
		/// pageProgId and pageType are kept mutually exclusive by their setters: setting either to
		/// a non-empty value clears the other.
		/// </summary>
		private string pageProgId = "";
		private string pageTitle = "";
		private string pageType = "";
        /// <summary>
        /// Created on first read of PageControl when PageType is set, or assigned directly through
        /// the setter.
        /// </summary>
        private System.Windows.Forms.Control pageControl = null;
		/// <summary>
		/// Supplies the assembly in which PageType is looked up and receives creation errors
		/// through DoError; it is set by SetCollection or SetModule.
		/// </summary>
		private ObroVik.MSO.OBDELIXAddinModule addinModule = null;
		/// <summary>
		/// The collection that owns this page; Dispose asks it to remove this page.
		/// </summary>
		private OBDELIXOlFolderPageCollection collection = null;
		private OBDELIXFolderNamesCollection folderNames = null;
		private OBDELIXOlExplorerItemTypes itemTypes = OBDELIXOlExplorerItemTypes.olMailItem;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Both constructors only create the folder name collection; the module and the collection
		/// come later from the internal setters.
		/// </summary>
		public OBDELIXOlFolderPage(IContainer container)
		{
			InitializeComponent();
		}

		public OBDELIXOlFolderPage()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Methods (2) 

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(!disposed)
				{
					disposed = true;
					// Asks the owning collection to remove this page before the page control is
					// disposed.
					if(this.collection != null) this.collection.Remove(this);
					if(this.pageControl != null)
					{
						// Any exception from the control's Dispose is swallowed, so base.Dispose
						// below still runs.
						try { this.pageControl.Dispose(); }
						catch {}
					}
				}
			}
			base.Dispose(disposing);
		}

		// Private Methods (1) 

		private void InitializeComponent()
		{
			this.folderNames = new OBDELIXFolderNamesCollection(this);
		}

		#endregion Methods 

		#region Properties (8) 

		/// <summary>
		/// The folder that the property page will be shown for.
		/// </summary>
		[DefaultValue("*")]
		[DescriptionAttribute("The folder that the property page will be shown for.")]
		[BrowsableAttribute(true)]
		[LocalizableAttribute(true)]
		public string FolderName
		{
			get { return folderName; }
			// Stored without any null check, so null is kept as it is.
			set { folderName = value;  }
		}

		/// <summary>
		/// The folders that the property page will be shown for.
		/// </summary>
		[DescriptionAttribute("The folders that the property page will be shown for.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[BrowsableAttribute(true)]
		public OBDELIXFolderNamesCollection FolderNames
		{
			// Read-only; Content serialization on it makes the designer write the folder names as
			// items.
			get { return folderNames; }
		}

		/// <summary>
		/// The ProgID of the property page.
		/// </summary>
		[Obsolete("The 'PageProgID' property is deprecated in the current ObroVik version. Please use the PageType property instead.")]
		[DescriptionAttribute("The ProgID of the property page.")]
		[DefaultValue("")]
		[BrowsableAttribute(false)]
		public string PageProgID
		{
			get { return pageProgId; }
			set 
			{ 
				// Example: with PageType "MyAddin.Page", setting this to "X.Y" clears PageType to
				// ""; setting this to "" leaves PageType as it was; setting null also clears
				// PageType, since null differs from String.Empty.
				pageProgId = value; 
				if(pageProgId != String.Empty) 
				{
					pageType = String.Empty;
				}
			}
		}

		/// <summary>
		/// The type name of the property page.
		/// </summary>
		[DescriptionAttribute("The type name of the property page.")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXForCheckingPurposesConverter, ObroVik.Design")]
		[DefaultValue("")]
		[EditorAttribute("ObroVik.Design.OBDELIXProgIdEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[BrowsableAttribute(true)]
		public string PageType
		{
			get { return pageType; }
			set 
			{ 
				// Mirror of PageProgID: a non-empty type name clears pageProgId, while an empty
				// string leaves it in place; RefreshProperties.All makes the grid re-read both
				// values.
				pageType = value;
				if(pageType != String.Empty) 
				{
					pageProgId = String.Empty;
				}
			}
		}

		/// <summary>
		/// The title of the property page tab.
		/// </summary>
		[DefaultValue("")]
		[DescriptionAttribute("The title of the property page tab.")]
		[LocalizableAttribute(true)]
		[BrowsableAttribute(true)]
		public string PageTitle
		{
			get { return pageTitle; }
			// The new title is pushed into an already created page control only when PageType is
			// set, by writing a string property named "Caption" through reflection; a control
			// without such a property is left alone, and failures while setting it are ignored.
			set { pageTitle = value;
				  if(this.pageControl != null && this.pageType != String.Empty) 
				  {
					  System.Reflection.PropertyInfo pi = this.pageControl.GetType().GetProperty("Caption", typeof(string));
					  if(pi != null)
					  {
						try { pi.SetValue(this.pageControl, this.pageTitle, null); }
						catch {}
					  }
				  }
			}
		}

        /// <summary>
        /// Returns a control (System.Windows.Forms.Control) that represents the property Page.
        /// </summary>
		[DescriptionAttribute("Returns a control (System.Windows.Forms.Control) that represents the property Page.")]
		[BrowsableAttribute(false)]
		public System.Windows.Forms.Control PageControl
		{
            get
            {
				// Creation is attempted only while no control exists and PageType is non-empty; if
				// creation fails the field stays null, so the next read tries again.
				if(this.pageControl == null && this.PageType != String.Empty)
				{
					// The type is looked up by full name in the assembly that declares the add-in
					// module's runtime type; the false argument makes an unknown name return null
					// instead of throwing.
					System.Type type = this.addinModule.GetType().Assembly.GetType(this.PageType, false);
					if(type != null)
					{
						// The type's parameterless constructor is used, and the result is cast
						// with as, so a type that is not a Control leaves pageControl null;
						// exceptions are passed to the module's DoError.
						try { this.pageControl = System.Activator.CreateInstance(type) as System.Windows.Forms.Control; }
						catch(System.Exception ex) { this.addinModule.DoError(this, ex); }
						// The current title is copied into the new control's "Caption" property
						// the same way the PageTitle setter does it, so a title set before
						// creation still reaches the control.
						if(this.pageControl != null && this.PageTitle != String.Empty) 
						{
							System.Reflection.PropertyInfo pi = this.pageControl.GetType().GetProperty("Caption", typeof(string));
							if(pi != null)
							{
								try { pi.SetValue(this.pageControl, this.PageTitle, null); }
								catch {}
							}
						}
					}
				}
				return this.pageControl; 
			}
			// The given control is stored as is; later reads return it without creating another.
			set { this.pageControl = value; }
		}
		
		/// <summary>
		/// Item types for which the property page will be shown.
		/// </summary>
		[DefaultValue(OBDELIXOlExplorerItemTypes.olMailItem)]
		[DescriptionAttribute("Item types for which the property page will be shown.")]
		[EditorAttribute("ObroVik.Design.OBDELIXOlExplorerItemTypesEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXOlExplorerItemTypesConvertor, ObroVik.Design")]
		[BrowsableAttribute(true)]
		public OBDELIXOlExplorerItemTypes ItemTypes
		{
			// Plain storage of the item-type flags, defaulting to olMailItem as the DefaultValue
			// states.
			get { return itemTypes; }
			set { itemTypes = value; }
		}

		/// <summary>
		/// Returns the collection object containing the component.
		/// </summary>
		[BrowsableAttribute(false)]
		public OBDELIXOlFolderPageCollection Collection
		{
			// Null until SetCollection supplies a collection.
			get { return this.collection; }
		}
		
		#endregion Properties 

		#region Internals (2) 

		internal void SetCollection(OBDELIXOlFolderPageCollection collection)
		{
			// The collection is always stored, but the module is taken from its Owner only for a
			// non-null collection; passing null keeps the previous module.
			this.collection = collection;
			if(collection != null)
			{
				this.addinModule = collection.Owner;
			}
		}
		
		internal void SetModule(OBDELIXAddinModule module)
		{
			// Sets the module directly for pages not placed in a collection, which PageControl
			// needs before it can look up PageType.
			this.addinModule = module;
		}
		#endregion Internals
}
	#endregion

	#region OBDELIXOlInspectorCommandBar

	/// <summary>
	/// ObroVik Outlook Inspector Command Bar 
	/// </summary>
	[DesignTimeVisible(true)]
	[ToolboxItem(false)]
	[DesignerAttribute("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	[ToolboxBitmap(typeof(OBDELIXCommandBar), "OlInspectorCommandBar.bmp")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class OBDELIXOlInspectorCommandBar : OBDELIXCommandBar
	{
		#region Fields (5) 

		/// <summary>
		/// Guards Dispose so the folder list is cleared only once.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Holds the ItemTypes flags; its initial olMail matches the property's DefaultValue.
		/// </summary>
		private OBDELIXOlInspectorItemTypes objClass = OBDELIXOlInspectorItemTypes.olMail;
		private OBDELIXFolderNamesCollection folderNames = null;
		private string folderName = "*";


		private System.ComponentModel.Container components = null;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// As with the Explorer bar, the base constructor runs first, then this class's
		/// InitializeComponent creates the folder list; a subclass's own InitializeComponent runs
		/// after both.
		/// </summary>
		public OBDELIXOlInspectorCommandBar(System.ComponentModel.IContainer container): base(container){ InitializeComponent(); }
		public OBDELIXOlInspectorCommandBar(): base() { InitializeComponent(); }

		#endregion Constructors 

		#region Methods (2) 

		// Private Methods (1) 

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.folderNames = new OBDELIXFolderNamesCollection(this);
		}

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs only on an explicit dispose and only the first time; base.Dispose is
			// still called on every call.
			if(disposing)
			{
				if(!disposed)
				{
					disposed = true;
					if(this.folderNames != null)
						this.folderNames.Clear();
				}
			}
			base.Dispose(disposing);
		}

		#endregion Methods 

		#region Properties (5) 

		/// <summary>
		/// Hidden, and assignments are ignored, so the base value always stands.
		/// </summary>
		[BrowsableAttribute(false)]
		public override OBDELIXOfficeHostApp SupportedApps
		{
			get { return base.SupportedApps; }
			set { }
		}

		/// <summary>
		/// Re-declared only to set DefaultValue(true); it passes reads and writes to the base.
		/// </summary>
		[DefaultValue(true)]
		[BrowsableAttribute(true)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Returns or sets the item types that the command bar is be shown for.
		/// </summary>
		[DefaultValue(OBDELIXOlInspectorItemTypes.olMail)]
		[DescriptionAttribute("Returns or sets the item types that the command bar is be shown for.")]
		[EditorAttribute("ObroVik.Design.OBDELIXOlInspectorItemTypesEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXOlInspectorItemTypesConvertor, ObroVik.Design")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual OBDELIXOlInspectorItemTypes ItemTypes
		{
			// Plain storage of Inspector item-type flags, combined with | as the Inspector main
			// menu shows.
			get { return objClass; }
			set { objClass = value; }
		}

		/// <summary>
		/// The name of the folder that the command bar will be shown for.
		/// </summary>
		[DefaultValue("*")]
		[DescriptionAttribute("The name of the folder that the command bar will be shown for.")]
		[LocalizableAttribute(true)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual string FolderName
		{
			get { return folderName; }
			set
			{
				// Null becomes an empty string, so the getter never returns null.
				if(value == null) 
					folderName = String.Empty;
				else
					folderName = value;
			}
		}

		/// <summary>
		/// Content serialization writes out the folder names as items, since the property has no
		/// setter.
		/// </summary>
		[DescriptionAttribute("The names of the folders that the command bar will be shown for.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		[BrowsableAttribute(true)]
		public virtual OBDELIXFolderNamesCollection FolderNames
		{
			get { return folderNames; }
		}

		#endregion Properties 
	}
	#endregion

	#region OBDELIXOlInspectorMainMenu

	/// <summary>
	/// ObroVik Outlook Inspector Main Menu
	/// </summary>
	[DesignTimeVisible(true)]
	[ToolboxItem(false)]
	[DesignerAttribute("ObroVik.Design.OBDELIXCommandBarDesigner, ObroVik.Design")]
	[ToolboxBitmap(typeof(OBDELIXOlInspectorMainMenu), "OlInspectorMainMenu.bmp")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class OBDELIXOlInspectorMainMenu : OBDELIXOlInspectorCommandBar
	{
		#region Constructors (2) 

		/// <summary>
		/// Runs the Inspector command bar's constructor and InitializeComponent first, then this
		/// class's InitializeComponent, which sets the fixed values.
		/// </summary>
		public OBDELIXOlInspectorMainMenu(System.ComponentModel.IContainer container): base(container){ InitializeComponent(); }
		/// <summary>
		/// This class's InitializeComponent writes through base.ItemTypes and base.UseForRibbon,
		/// reaching the parent setters past the empty overrides below; it enables every listed
		/// Inspector item type from olRecipient to olReport, names the bar "Menu Bar" and turns
		/// ribbon use off.
		/// </summary>
		public OBDELIXOlInspectorMainMenu(): base(){ InitializeComponent(); }

		#endregion Constructors 

		#region Methods (1) 

		// Private Methods (1) 

		private void InitializeComponent()
		{
			base.ItemTypes = OBDELIXOlInspectorItemTypes.olRecipient |OBDELIXOlInspectorItemTypes.olAppointment 
				| OBDELIXOlInspectorItemTypes.olMeetingRequest | OBDELIXOlInspectorItemTypes.olMeetingCancellation 
				| OBDELIXOlInspectorItemTypes.olMeetingResponseNegative | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive 
				| OBDELIXOlInspectorItemTypes.olMeetingResponseTentative | OBDELIXOlInspectorItemTypes.olContact| OBDELIXOlInspectorItemTypes.olJournal 
				| OBDELIXOlInspectorItemTypes.olMail| OBDELIXOlInspectorItemTypes.olPost| OBDELIXOlInspectorItemTypes.olTask| OBDELIXOlInspectorItemTypes.olTaskRequest 
				| OBDELIXOlInspectorItemTypes.olTaskRequestUpdate| OBDELIXOlInspectorItemTypes.olTaskRequestAccept| OBDELIXOlInspectorItemTypes.olTaskRequestDecline 
				| OBDELIXOlInspectorItemTypes.olDistributionList| OBDELIXOlInspectorItemTypes.olReport;
			
			base.CommandBarName = "Menu Bar";
			base.UseForRibbon = false;
		}
		#endregion Methods 

		#region Properties (16) 

		/// <summary>
		/// Hidden and frozen: assignments are dropped.
		/// </summary>
		[BrowsableAttribute(false)]
		public override OBDELIXOfficeHostApp SupportedApps
		{
			get { return base.SupportedApps; }
			set { }
		}

		/// <summary>
		/// Visibility of this main menu cannot be changed through the component; the setter is
		/// empty.
		/// </summary>
		[BrowsableAttribute(false)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { }
		}

		/// <summary>
		/// The DefaultValue repeats the combination set in InitializeComponent, so the designer
		/// does not serialize the fixed value.
		/// </summary>
		[DefaultValue(OBDELIXOlInspectorItemTypes.olRecipient | OBDELIXOlInspectorItemTypes.olAppointment 
						| OBDELIXOlInspectorItemTypes.olMeetingRequest | OBDELIXOlInspectorItemTypes.olMeetingCancellation 
						| OBDELIXOlInspectorItemTypes.olMeetingResponseNegative | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive 
						| OBDELIXOlInspectorItemTypes.olMeetingResponseTentative | OBDELIXOlInspectorItemTypes.olContact| OBDELIXOlInspectorItemTypes.olJournal 
						| OBDELIXOlInspectorItemTypes.olMail| OBDELIXOlInspectorItemTypes.olPost| OBDELIXOlInspectorItemTypes.olTask| OBDELIXOlInspectorItemTypes.olTaskRequest 
						| OBDELIXOlInspectorItemTypes.olTaskRequestUpdate| OBDELIXOlInspectorItemTypes.olTaskRequestAccept| OBDELIXOlInspectorItemTypes.olTaskRequestDecline 
						| OBDELIXOlInspectorItemTypes.olDistributionList| OBDELIXOlInspectorItemTypes.olReport)]
		[BrowsableAttribute(false)]
		public override OBDELIXOlInspectorItemTypes ItemTypes
		{
			get { return base.ItemTypes; }
			// The empty setter keeps the flags from InitializeComponent.
			set { }
		}

		[BrowsableAttribute(false)]
		public override string FolderName
		{
			// Reads the parent value, which stays "*" because only the parent setter could change
			// it.
			get { return base.FolderName; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override OBDELIXFolderNamesCollection FolderNames
		{
			get { return base.FolderNames; }
		}

		[DefaultValue(false)]
		[BrowsableAttribute(false)]
		public override bool UseForRibbon
		{
			// Returns the false stored by InitializeComponent; the empty setter keeps it there.
			get { return base.UseForRibbon; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override int Left
		{
			// Left and the other layout values below are hidden, and their assignments are
			// discarded.
			get { return base.Left; }
			set { }
		}

		/// <summary>
		/// The name by which the command bar is listed in the collection of command bars 
		/// (in VBA syntax, as accessed in the foo.CommandBars("Web") property).
		/// </summary>
		[BrowsableAttribute(false)]
		public override string CommandBarName
		{
			get { return base.CommandBarName; }
			// Stays writable and forwards to the base, so the "Menu Bar" name can be replaced.
			set { base.CommandBarName = value; }
		}

		/// <summary>
		/// Gets a collection of objects that represent all of the 
		/// main menu items in an Outlook Inspector window.
		/// </summary>
		[BrowsableAttribute(true)]
		[DescriptionAttribute("Controls on the command bar.")]
		[EditorAttribute("ObroVik.Design.OBDELIXMainMenuCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverterAttribute("ObroVik.Design.OBDELIXCommandBarControlCollectionConverter, ObroVik.Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override OBDELIXCommandBarControlCollection Controls
		{
			// Re-declared to attach the main menu collection editor and converter; the designer
			// writes out each control.
			get { return base.Controls; }
		}

		[BrowsableAttribute(false)]
        public override int Top
        {
          get { return base.Top; }
          set { }
        }

		[BrowsableAttribute(false)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override OBDELIXMsoBarPosition Position
		{
			get { return base.Position; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override OBDELIXMsoBarProtection Protection
		{
			get { return base.Protection; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override int RowIndex
		{
			get { return base.RowIndex; }
			set {  }
		}

		[BrowsableAttribute(false)]
		public override string Description
		{
			get { return base.Description; }
			set { }
		}

		[BrowsableAttribute(false)]
		public override bool BuiltIn
		{
			// Always reports true, whatever the base class would return.
			get { return true; }
		}

		#endregion Properties 
	}
	#endregion
}
