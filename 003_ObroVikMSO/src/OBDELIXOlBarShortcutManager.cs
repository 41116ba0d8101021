/*
 * Mirrors a set of shortcut groups and shortcuts onto the host application's shortcut bar through
 * late-bound COM calls made with InvokeMember. The manager's Connect takes the Groups collection
 * from the first pane of an explorer. Install then finds or adds one host group per local group by
 * caption, attaches it, pushes the stored properties, and adds each shortcut, resolving string
 * targets as folder paths in the MAPI namespace. Each wrapper keeps its own values while
 * disconnected and reads the live host object once attached. Attaching always releases the
 * previously held COM reference, and uninstalling removes shortcuts before their group, only when
 * DisconnectMode is obdelix_dm_UserClosed.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using ObroVik.MSO;

namespace ObroVik.MSO
{
	#region OBDELIXOlBarGroup

	/// <summary>
	/// Represents a group of Outlook shortcuts displayed on the Outlook pane (Outlook Bar).
	/// </summary>
	[ToolboxItem(false)]
	[ComVisible(false)]  
	[DesignTimeVisible(false)] 
	public sealed class OBDELIXOlBarGroup: System.ComponentModel.Component
	{
		#region fields

		/// <summary>
		/// Makes Dispose run its cleanup only once: disposing the shortcuts, leaving the owning
		/// collection and releasing the COM group.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Used when connecting or disconnecting to the OlBarGroup Component.
		/// </summary>
		private bool isConnectedGroup = false;

		/// <summary>
		/// Local caption, used while disconnected and pushed to the host group by SetProperties
		/// after attaching.
		/// </summary>
		private string caption = string.Empty;
		private OBDELIXOlBarShortcutCollection shortcuts;
		private OBDELIXOlBarShortcutViewType viewType = OBDELIXOlBarShortcutViewType.obdelixOlSmallIcon;
		/// <summary>
		/// Owning group collection, stored by SetCollection; Dispose removes this group from it,
		/// and AddShortcut reaches the add-in module through its Owner.
		/// </summary>
		private OBDELIXOlBarGroupCollection collection = null;
		/// <summary>
		/// Host COM group; it is non-null exactly when Connect has set isConnectedGroup to true.
		/// </summary>
		private object outlookGroup = null;
		#endregion

		#region Constructors

		public OBDELIXOlBarGroup(System.ComponentModel.IContainer container) 
		{
			container.Add(this);
			InitializeComponent();		
		}

		public OBDELIXOlBarGroup() 
		{
			InitializeComponent();
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Cleanup order is shortcuts first, then detaching from the owning collection, then
		/// releasing the COM group.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
				disposed = true;
				shortcuts.Dispose();
				if (collection != null)
				{
					collection.Remove(this);								
				}

				if (outlookGroup != null)
				{
					Globals.ReleaseComObject(outlookGroup);
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.shortcuts = new OBDELIXOlBarShortcutCollection(this);
		}

		#endregion

		#region perties

		/// <summary>
		/// Returns or sets the display name of the group of shortcuts. 
		/// </summary>
		[Localizable(true)]
		[Browsable(true)]
		[Description("Returns or sets the display name of the group of shortcuts. ")]
		[DefaultValue("")]		
		public string Caption
		{
			// While attached, the live host Name is returned; IsConnected probes that same Name
			// and detaches on failure, so a dead group falls back to the stored caption.
			get
			{
				if (this.IsConnected)
				{
					return Convert.ToString(outlookGroup.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, outlookGroup, null));	
				}
				else
					return this.caption;
			}
			// A null or empty value is ignored, so the stored caption is never emptied; a host
			// failure is swallowed after the local value has already changed.
			set
			{
				try
				{
					if (value != string.Empty && value != null)
					{
						caption = value;
						if (this.IsConnected)
						{
							outlookGroup.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, outlookGroup, new Object[1]{(object)value});	
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns the OBDELIXOlBarShortcutCollection collection of shortcuts contained within the group.
		/// </summary>	
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Returns the OBDELIXOlBarShortcutCollection collection of shortcuts contained within the group.")]
		public OBDELIXOlBarShortcutCollection Shortcuts
		{
			get
			{
				return this.shortcuts;						
			}
		}
		
		/// <summary>
		/// In Outlook 2000-2002, returns or sets the icon view displayed by the group.
		/// In Outlook 2003-2007, does not have any effect on the icons displayed in the Shortcuts pane (Outlook Bar).
		/// </summary>
		[Browsable(true)]
		[DefaultValue(OBDELIXOlBarShortcutViewType.obdelixOlSmallIcon)]
		[Description("In Outlook 2000-2002, returns or sets the icon view displayed by the group. In Outlook 2003-2007, does not have any effect on the icons displayed in the Shortcuts pane (Outlook Bar). ")]
		private OBDELIXOlBarShortcutViewType ViewType
		{
			// Reads the host ViewType while attached and casts the returned value to the enum;
			// otherwise it returns the stored value.
			get
			{
				if (this.IsConnected)
				{
					return (OBDELIXOlBarShortcutViewType)outlookGroup.GetType().InvokeMember("ViewType", BindingFlags.GetProperty, null, outlookGroup, null);	
				}
				else
					return viewType;					
			}
			set
			{
				try
				{
					// The local value is stored before the host call so that SetProperties can
					// reapply it after a later attach even if this call fails.
					this.viewType = value;
					if (this.IsConnected)
					{
						outlookGroup.GetType().InvokeMember("ViewType", BindingFlags.SetProperty, null, outlookGroup, new Object[1]{(object)value});	
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Returns a constant indicating the object's class.
		/// </summary>
		[Browsable(false)]
		[Description("Returns a constant indicating the object's class.")]
		public int Class
		{
			get
			{
				if (this.IsConnected)
				{
					// Zero is returned while no host group is attached.
					return Convert.ToInt32(outlookGroup.GetType().InvokeMember("Class", BindingFlags.GetProperty, null, outlookGroup, null));	
				}
				else
					return 0;
			}
		}
		/// <summary>
		/// Returns the NameSpace object (a COM object) for the current session. If not connected, returns null (Nothing in VB).
		/// </summary>
		[Browsable(false)]
		[Description("Returns the NameSpace object (a COM object) for the current session. If not connected, returns null (Nothing in VB).")]
		public object Session
		{
			get
			{
				if (this.IsConnected)
				{
					// Null is returned while no host group is attached.
					return outlookGroup.GetType().InvokeMember("Session", BindingFlags.GetProperty, null, outlookGroup, null);	
				}
				else
					return null;
			}
		}
		
		[Browsable(false)]
		public OBDELIXOlBarGroupCollection Collection
		{
			get
			{
				return this.collection;	
			}
		}		

		[Browsable(false)]
		public bool IsConnected
		{
			get
			{
				// A throwing probe of Name means the COM object is unusable; assigning null goes
				// through Connect, which releases it and clears the flag, so this and later calls
				// return false.
				if (isConnectedGroup)
				{
					try
					{
						Convert.ToString(outlookGroup.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, outlookGroup, null));
					}
					catch
					{
						GroupObj = null;
					}
				}
				return isConnectedGroup;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public object GroupObj
		{
			get
			{
				return this.outlookGroup;
			}
			set
			{
				// Going through Connect releases any previously attached COM group before the new
				// one is stored; assigning null detaches.
				this.Connect(value);
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Dispose and AddShortcut depend on this owner being set.
		/// </summary>
		internal void SetCollection(OBDELIXOlBarGroupCollection collection)
		{
			this.collection = collection;
		}

		/// <summary>
		/// The flag becomes true only when a non-null object is stored, so passing null leaves the
		/// group detached with nothing held.
		/// </summary>
		private void Connect(object outlookGroup)
		{
			// Connect - перед назначением должны отсоединить
			if (this.outlookGroup != null)
			{
				isConnectedGroup = false;
				Globals.ReleaseComObject(this.outlookGroup);
			}

			this.outlookGroup = outlookGroup;
			
			if (this.outlookGroup != null)
			{
				isConnectedGroup = true;
			}
		}

		/// <summary>
		/// Stored values are pushed to the newly attached host group: the caption only if
		/// non-empty, then the view type, each in its own try so one failure does not block the
		/// other.
		/// </summary>
		internal void SetProperties()
		{
			// Set first the name
			if (this.IsConnected)
			{
				if (caption != string.Empty)
				{
					try
					{
						outlookGroup.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, outlookGroup, new Object[1]{(object)this.caption});	
					}
					catch {}
				}
				
				//And the viewtype
				try
				{
					outlookGroup.GetType().InvokeMember("ViewType", BindingFlags.SetProperty, null, outlookGroup, new Object[1]{(object)this.viewType});	
				}
				catch {}
			}
		}

		/// <summary>
		/// Recursively resolves a backslash path below subFolders and returns the matching folder,
		/// which the caller then owns. For target "Inbox\\Projects" and a folder named "Inbox",
		/// rest becomes "\\Projects", the separator is dropped, and "Projects" is searched in
		/// Inbox.Folders. subFolders is always released in the outer finally.
		/// </summary>
		private object ScanNestedFolders(object subFolders, string target)
		{
			int subFolderCount;
			object folder;
			string folderName;
			object result = null;
			object[] index = new object[1];

			try
			{
				// A failure reading Count propagates to the caller, but only after the finally has
				// released subFolders.
				subFolderCount = Convert.ToInt32(subFolders.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, subFolders, null));
				if (subFolderCount > 0)
				{
					//ATTENTION: Note that collections under COM/OLEAut are indexed starting with one
					for (int i = 1; i <= subFolderCount; i++)
					{
						folder = null;
						try
						{
							// One argument array is reused for every 1-based Item call.
							index[0] = i;
							folder = subFolders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, subFolders, index);
						}
						catch {}

						if (folder != null)
						{	
							try
							{
								folderName = Convert.ToString(folder.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, folder, null));
								if (Globals.CompareOBDELIXStrings(folderName, target))
								{
									result = folder;
								}
									// if target starts with folderName
								else if (Globals.IndexOfOBDELIXString(target, folderName) == 0)
								{
									// Whatever follows the matched name, e.g. "\\Projects" for
									// "Inbox" in "Inbox\\Projects".
									string rest = target.Remove(0, folderName.Length);
									// A trailing separator alone, as in "Inbox\\", means the
									// folder itself is the target.
									if (rest == "\\")
									{
										result = folder;
									}
									else
									{
										try
										{
											// Drops the leading separator before the remainder is
											// searched one level deeper.
											rest = rest.Remove(0, 1);
											object nestedFolders = folder.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, folder, null);
											result = this.ScanNestedFolders(nestedFolders, rest);
										}
										finally
										{
											// Only the nested result is kept, so this folder is
											// released, and clearing it stops the inner finally
											// from releasing it a second time.
											Globals.ReleaseComObject(folder);
											folder = null;
										}
									}
								}

								// Returning here keeps the match alive, because the finally below
								// only releases the folder when no result was found.
								if (result != null)
								{
									return result;
								}
							}
							finally
							{
								// Folders that did not match are released on each iteration.
								if (result == null && folder != null)
									Globals.ReleaseComObject(folder);
							}
						}
					}
				}
			}
			finally
			{
				// subFolders is owned by this method, including the nested collection that each
				// recursive call receives.
				if (subFolders != null)
					Globals.ReleaseComObject(subFolders);
			}
			return null;
		}

		/// <summary>
		/// Returns the host shortcut for name, first trying Item(name) so an existing shortcut is
		/// reused rather than duplicated. Otherwise a string target is resolved as a folder path
		/// from the namespace's top-level folders and added as that folder, or as the raw string if
		/// no folder matches. A COM target is added directly, and any other target yields null. The
		/// caller owns the returned object.
		/// </summary>
		internal object AddShortcut(object outlookShortcuts, object targetObj, string name)
		{
			object result = null;
			try
			{
				result = outlookShortcuts.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, outlookShortcuts, new object[1]{name});
			}
			catch {}

			if (result == null)
			{	
				int folderCount;
				string target;
				object myNameSpace = null;
				object nsRoot = null;
				object subFolders = null;
				object shortcut = null;
				object[] index = new object[1];

				try
				{
					// The group must belong to a collection whose Owner has an add-in module;
					// failures here propagate, because this block has only a finally.
					OBDELIXAddinModule module = collection.Owner.AddinModule;
					if (targetObj is string)
					{
						target = (string) targetObj;

						// The path search starts at the top-level folders of the namespace
						// returned by GetNamespace("MAPI").
						myNameSpace = module.HostApplication.GetType().InvokeMember("GetNamespace",
							BindingFlags.InvokeMethod, null, module.HostApplication, new object[1]{"MAPI"});
						nsRoot = myNameSpace.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, myNameSpace, null);
						folderCount = Convert.ToInt32(nsRoot.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, nsRoot, null));
				
						//ATTENTION: Note that collections under COM/OLEAut are indexed starting with one
						for (int i = 1; i <= folderCount; i++)
						{
							object folder = null;
							try
							{
								index[0] = i;
								folder = nsRoot.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, nsRoot, index);
							}
							catch{}

							if (folder != null)
							{	
								try
								{
									string folderName = Convert.ToString(folder.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, folder, null));
									if (Globals.CompareOBDELIXStrings(folderName, target))
									{
										shortcut = folder;
									}								
									// if target starts with folderName
									else if (Globals.IndexOfOBDELIXString(target, folderName) == 0)
									{
										string rest = target.Remove(0, folderName.Length);
										if (rest == "\\")
										{
											shortcut = folder;
										}
										else
										{
											try
											{
												rest = rest.Remove(0, 1);
												// Ownership of subFolders passes to
												// ScanNestedFolders, which releases it; that is why
												// the finally below leaves it alone.
												subFolders = folder.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, folder, null);
												shortcut = this.ScanNestedFolders(subFolders, rest);
											}
											finally
											{
												// The top-level folder is released once the nested
												// search ends, because only the nested result is
												// kept.
												Globals.ReleaseComObject(folder);
												folder = null;
											}
										}
									}

									// Breaking with a match skips the release in the finally, so
									// the folder stays alive for Add.
									if (shortcut != null)
										break;
								}
								finally
								{
									if (shortcut == null && folder != null)
										Globals.ReleaseComObject(folder);
								}
							}
						}

						if (shortcut != null)
						{
							try
							{
								// Type.Missing leaves the optional third argument of Add omitted.
								result = outlookShortcuts.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, outlookShortcuts, new object[3]{shortcut, name, Type.Missing});
							}
							finally
							{
								// The resolved folder is released after Add, whether or not Add
								// succeeded.
								Globals.ReleaseComObject(shortcut);
							}
						}
						else
						{
							// When no folder matches the path, the string itself is passed to Add.
							result = outlookShortcuts.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, outlookShortcuts, new object[3]{targetObj, name, Type.Missing});
						}
					}
					else if (targetObj != null && targetObj.GetType().IsCOMObject)
					{
						result = outlookShortcuts.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, outlookShortcuts, new object[3]{targetObj, name, Type.Missing});
					}
				}
				finally
				{
					// Only the namespace objects are released here, since ScanNestedFolders
					// already released subFolders.
					if(nsRoot != null)
						Globals.ReleaseComObject(nsRoot);
					if(myNameSpace != null)
						Globals.ReleaseComObject(myNameSpace);
				}
			}	
			return result;
		}

		/// <summary>
		/// Needs GroupObj to be attached, which Install does first. It fetches the host Shortcuts
		/// collection once, adds each local shortcut in 0-based order, attaches the result and
		/// pushes its properties. Any exception propagates to Install's handler after the
		/// collection is released.
		/// </summary>
		internal void InstallShortcuts()
		{
			// After connecting add the shortcuts
			object shortcuts = null;
			if (outlookGroup == null)
				return;
			try
			{
				shortcuts = outlookGroup.GetType().InvokeMember("Shortcuts", BindingFlags.GetProperty, null, outlookGroup, null);
				for (int i = 0; i < this.Shortcuts.Count; i++)
				{
					// Target and Caption are read before ShortcutObj is replaced, so a shortcut
					// still attached from an earlier install passes its live host values; the
					// assignment releases the previous COM shortcut.
					this.Shortcuts[i].ShortcutObj = this.AddShortcut(shortcuts, this.Shortcuts[i].Target, this.Shortcuts[i].Caption);
					this.Shortcuts[i].SetProperties();
				}
			}
			finally
			{
				if (shortcuts != null)
					Globals.ReleaseComObject(shortcuts);
			}
		}
		#endregion
	}
	#endregion

	#region OBDELIXOlBarShortcut
	/// <summary>
	/// Wraps one shortcut in a group. It keeps the caption, icon path and target locally while
	/// detached, and once ShortcutObj is attached it reads Caption, Target, Class and Session from
	/// the host shortcut.
	/// </summary>
	[ToolboxItem(false)]
	[ComVisible(false)]  
	[DesignTimeVisible(false)] 
	public sealed class OBDELIXOlBarShortcut:System.ComponentModel.Component
	{
		#region fields
		/// <summary>
		/// Makes Dispose detach and release only once.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Used when connecting or disconnecting to the object Component.
		/// </summary>
		private bool isConnectedShortcut = false;

		/// <summary>
		/// Icon path, only ever written to the host through SetIcon; the getter never reads it back
		/// from the host.
		/// </summary>
		private string iconFileName = string.Empty;
		private string caption = string.Empty;
		/// <summary>
		/// Target used by AddShortcut at install time; while attached, the Target getter returns
		/// the host's target in its place.
		/// </summary>
		private object target = null;
		private OBDELIXOlBarShortcutCollection collection = null;
		/// <summary>
		/// Host COM shortcut; it is non-null exactly when isConnectedShortcut is true.
		/// </summary>
		private object shortcut = null;
		#endregion

		#region Constructors

		public OBDELIXOlBarShortcut(System.ComponentModel.IContainer container) 
		{
			container.Add(this);
			InitializeComponent();		
		}

		public OBDELIXOlBarShortcut() 
		{
			InitializeComponent();
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Detaching from the owning collection happens before the COM shortcut is released.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
				disposed = true;
				if (collection != null)
				{
					// Обязательно расстыковать коллекцию от shortcut
					collection.Remove(this);
				}

				if (shortcut != null)
				{
					Globals.ReleaseComObject(shortcut);
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			
		}
		#endregion

		#region perties

		/// <summary>
		/// The path of the icon for the shortcut.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]		
		[Description("The path of the icon for the shortcut.")]
		public string IconFileName
		{
			get
			{
				// The getter always returns the local value, even while attached.
				return this.iconFileName;
			}
			// A null or empty path is ignored; when attached, the path is applied at once through
			// SetIcon, and host errors are swallowed.
			set
			{
				try
				{
					if (value != string.Empty && value != null)
					{
						this.iconFileName = value;
						if (this.IsConnected)
						{
							shortcut.GetType().InvokeMember("SetIcon", BindingFlags.InvokeMethod, null, shortcut, new Object[1]{(object)value});	
						}
					}
				}
				catch
				{
				}
			}
		}			

		/// <summary>
		/// Returns or sets the display name of the shortcut.
		/// </summary>
		[Description("Returns or sets the display name of the shortcut.")]
		[DefaultValue("")]	
		[Localizable(true)]
		[Browsable(true)]
		public string Caption
		{
			// Returns the live host Name while attached, otherwise the stored caption.
			get
			{
				if (this.IsConnected)
				{
					return Convert.ToString(shortcut.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, shortcut, null));
				}
				else
					return this.caption;
			}
			// A null or empty value is ignored; otherwise it is stored and, when attached, written
			// to the host Name, with errors swallowed.
			set
			{
				try
				{
					if (value != string.Empty && value != null)
					{
						this.caption = value;
						if (this.IsConnected)
						{
							shortcut.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, shortcut, new Object[1]{(object)caption});	
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns an Object (probably a COM object) indicating the target of the shortcut.
		/// </summary>
		[Description("Returns an Object (probably a COM object) indicating the target of the shortcut.")]
		// support serialization
		[TypeConverterAttribute("ObroVik.Design.OBDELIXObjectToStringConvertor, ObroVik.Design")]
		[Browsable(true)]			
		[DefaultValue(null)]
		public object Target
		{
			// Returns the host shortcut's Target while attached, otherwise the stored target.
			get
			{
				if (this.IsConnected)
				{
					return shortcut.GetType().InvokeMember("Target", BindingFlags.GetProperty, null, shortcut, null);	
				}
				else
					return target;
			}
			// Only the local value changes; it reaches the host at the next InstallShortcuts
			// through AddShortcut.
			set
			{
				this.target = value;
			}
		}

		/// <summary>
		/// Returns a constant indicating the object's class. If isn't connected, returns zero.
		/// </summary>
		[Description("Returns a constant indicating the object's class. If isn't connected, returns zero.")]
		[Browsable(false)]
		public int Class
		{
			get
			{
				if (this.IsConnected)
				{
					return Convert.ToInt32(shortcut.GetType().InvokeMember("Class", BindingFlags.GetProperty, null, shortcut, null));	
				}
				else
					return 0;
			}
		}

		/// <summary>
		/// Returns a NameSpace object (a COM object) for the current session. If isn't connected, returns null (Nothing in VB).
		/// </summary>	
		[Browsable(false)]
		[Description("Returns a NameSpace object (a COM object) for the current session. If isn't connected, returns null (Nothing in VB).")]
		public object Session
		{
			get
			{
				if (this.IsConnected)
				{
					return shortcut.GetType().InvokeMember("Session", BindingFlags.GetProperty, null, shortcut, null);	
				}
				else
					return null;
			}
		}

		[Browsable(false)]
		public OBDELIXOlBarShortcutCollection Collection
		{
			get
			{
				return this.collection;	
			}
		}
		[Browsable(false)]
		public bool IsConnected
		{
			get
			{
				// Same probe as the group's IsConnected: if reading Name throws, the shortcut is
				// detached and its COM object released.
				if (isConnectedShortcut)
				{
					try
					{
						Convert.ToString(shortcut.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, shortcut, null));
					}
					catch
					{
						ShortcutObj = null;
					}
				}
				return isConnectedShortcut;
			}
		}
		[Browsable(false)]
		[DefaultValue(null)]
		public object ShortcutObj
		{
			get
			{
				return this.shortcut;
			}
			// Routed through Connect so the previous COM shortcut is released first.
			set
			{
				this.Connect(value);
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Same ownership rule as OBDELIXOlBarGroup.Connect: the previous COM shortcut is released
		/// before the new one is stored.
		/// </summary>
		private void Connect(object shortcut)
		{
			// отстыковываем прежний shortcut
			if (this.shortcut != null)
			{
				isConnectedShortcut = false;
				Globals.ReleaseComObject(this.shortcut);				
			}

			this.shortcut = shortcut;
			
			if (this.shortcut != null)
			{
				// Attached only when a non-null object was stored, so assigning null leaves the
				// shortcut detached.
				isConnectedShortcut = true;				
			}
		}

		/// <summary>
		/// Pushes the stored caption and icon path to the attached host shortcut, skipping empty
		/// values and swallowing each failure separately.
		/// </summary>
		internal void SetProperties()
		{
			if (this.IsConnected)
			{
				if (caption != string.Empty)
				{
					try
					{
						shortcut.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, shortcut, new Object[1]{(object)caption});	
					}
					catch{}
				}

				//And the icon
				if (iconFileName != string.Empty)
				{
					try
					{
						shortcut.GetType().InvokeMember("SetIcon", BindingFlags.InvokeMethod, null, shortcut, new Object[1]{(object)this.iconFileName});	
					}
					catch{}
				}	
			}
		}

		internal void SetCollection(OBDELIXOlBarShortcutCollection collection)
		{
			this.collection = collection;
		}

		#endregion
	}
	#endregion
 
	#region OBDELIXOlBarShortcutManager
	/// <summary>
	/// Represents Outlook shortcuts in Outlook pane (Outlook Bar). 
	/// </summary>
	[ToolboxItem(false)]
	[ComVisible(false)]  
	[DesignTimeVisible(true)] 
	[Designer("ObroVik.Design.OBDELIXShortcutsDesigner, ObroVik.Design")]
	[ToolboxBitmap(typeof(OBDELIXOlBarShortcutManager), "OlShortcutManager.bmp")]
	public sealed class OBDELIXOlBarShortcutManager:System.ComponentModel.Component
	{
		#region fields
		/// <summary>
		/// Makes Dispose run its cleanup only once.
		/// </summary>
		private bool disposed = false;
		private OBDELIXOlBarGroupCollection groups = null;
		/// <summary>
		/// Error reporting in Connect and Install goes through this module, and AddShortcut reaches
		/// it through group.Collection.Owner.
		/// </summary>
		private OBDELIXAddinModule addinModule = null;
		/// <summary>
		/// Host Groups collection owned by this manager; it is released when Connect runs again, in
		/// Uninstall and in Dispose.
		/// </summary>
		private object outlookGroups = null;
		#endregion
		
		#region Constructors

		public OBDELIXOlBarShortcutManager(System.ComponentModel.IContainer container) 
		{
			container.Add(this);
			InitializeComponent();		
		}

		public OBDELIXOlBarShortcutManager() 
		{
			InitializeComponent();
		}

		#endregion

		#region Dispose
		/// <summary>
		/// The groups are disposed before the host Groups collection is released.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed)
			{
				disposed = true;
				this.groups.Dispose();
				if (this.outlookGroups != null)
				{
					Globals.ReleaseComObject(this.outlookGroups);
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groups = new OBDELIXOlBarGroupCollection(this);
		}
		#endregion

		#region perties

		/// <summary>
		/// Returns the collection of Outlook shortcut groups.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXOlBarGroupCollection Groups
		{
			get
			{
				return this.groups;						
			}
		}

		[Browsable(false)]
		public object OutlookGroupsObj
		{
			get
			{
				return this.outlookGroups;
			}
		}

		[Browsable(false)]
		public bool IsConnected
		{
			// Probes Class on the held collection; a failure yields false but leaves the reference
			// in place.
			get
			{
				// true - если соединились с Outlook
				if (this.outlookGroups != null)
				{
					try
					{
						// when not connected throw 
						Convert.ToInt32(outlookGroups.GetType().InvokeMember("Class", BindingFlags.GetProperty, null, outlookGroups, null));
						return true;
					}
					catch
					{
					}
				}
				return false;
			}	
		}		
		
		internal OBDELIXAddinModule AddinModule
		{
			get
			{
				return this.addinModule;
			}
			set
			{
				this.addinModule = value;
			}
		}		

		#endregion

		#region methods
		/// <summary>
		/// Takes the first pane that Item returns (1-based), then its Contents, then its Groups.
		/// Only Groups is returned, and the caller owns it. Null is returned when the explorer is
		/// null or no pane can be fetched.
		/// </summary>
		private object GetGroups(object explorer)
		{
			int paneCount;
			object pane = null;
			object contents = null;
			object activePane = null;
			object[] index = new object[1];

			try
			{
				if (explorer != null)
				{
					contents = explorer.GetType().InvokeMember("Panes", BindingFlags.GetProperty, null, explorer, null);

					//find the first available pane
					paneCount = Convert.ToInt32(contents.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, contents, null));
					
					//ATTENTION: Note that collections under COM/OLEAut are indexed starting with one
					for (int i = 1; i <= paneCount; i++)
					{
						index[0] = i;
						try
						{
							pane = contents.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, contents, index);
						}
						catch
						{
						}
						// Stops at the first pane that could be fetched.
						if (pane != null)
							break;
					}
					
					if (pane != null)
					{
						try
						{
							activePane = pane.GetType().InvokeMember("Contents", BindingFlags.GetProperty, null, pane, null);
							// The finally blocks release pane, Contents and the Panes collection
							// before the Groups object reaches the caller.
							return activePane.GetType().InvokeMember("Groups", BindingFlags.GetProperty, null, activePane, null);
						}
						finally
						{
							Globals.ReleaseComObject(pane);

							if (activePane != null)
								Globals.ReleaseComObject(activePane);
						}
					}
				}
			}
			finally
			{
				if (contents != null)
					Globals.ReleaseComObject(contents);
			}
			return null;
		}

		/// <summary>
		/// Releasing any held collection first means repeated connects never hold two Groups
		/// objects. Errors go to DoError, and the result is true only when a Groups collection was
		/// obtained.
		/// </summary>
		internal bool Connect(object activeExplorer)
		{
			// Gets Microsoft Outlook Shortcut Manager object
			// ActiveExplorer must not be null
			try
			{
				if (outlookGroups != null)
				{
					Globals.ReleaseComObject(outlookGroups);
					outlookGroups = null;
				}
				
				outlookGroups = GetGroups(activeExplorer);
				return (outlookGroups != null);
			}
			catch(System.Exception e)
			{
				this.addinModule.DoError(this, e);
				return false;
			}
		}

		internal void Install()
		{
			// Nothing happens when there are no local groups or Connect has not produced a Groups
			// collection.
			if (this.groups.Count > 0)
			{
				if (outlookGroups == null)
					return;

				try
				{
					object outlookGroup;

					//Add groups and shortcuts
					for (int groupIndex = 0; groupIndex < this.groups.Count; groupIndex++)
					{	
						outlookGroup = null;

						// Check if group already exists
						try
						{
							// Looks up an existing host group by caption, with a thrown error
							// treated as not found. If host groups "A" exists and local groups are
							// "A" and "B", "A" is reused and only "B" is added.
							outlookGroup = outlookGroups.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, outlookGroups, new object[1]{this.groups[groupIndex].Caption});
						}
						catch
						{
						}

						if (outlookGroup == null)
						{
							// Create it
							outlookGroup = outlookGroups.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, outlookGroups, new object[2]{this.groups[groupIndex].Caption, Type.Missing});
						}

						// Attaching must come before SetProperties and InstallShortcuts, which
						// both act on GroupObj; any exception ends the loop for the remaining
						// groups.
						this.groups[groupIndex].GroupObj = outlookGroup;
						// And Set properties
						this.groups[groupIndex].SetProperties();
						//Install the shortcuts on this group
						this.groups[groupIndex].InstallShortcuts();
						
					}
				}
				catch(System.Exception e)
				{
					this.addinModule.DoError(this, e);
				}
			}
		}

		/// <summary>
		/// Scans the group's host shortcuts for shortcutName and sets index to the match's 1-based
		/// position for use with Remove. index is left unchanged when nothing matches, and the
		/// returned shortcut is owned by the caller.
		/// </summary>
		private object GetShortcut(OBDELIXOlBarGroup group, string shortcutName, ref int index)
		{
			int shortcutsCount;
			string name;
			object shortcut = null;
			object shortcuts = null;
			object result = null;
			object[] intIndex = new object[1];

			try
			{
				shortcuts = group.GroupObj.GetType().InvokeMember("Shortcuts", BindingFlags.GetProperty, null, group.GroupObj, null);
				shortcutsCount = Convert.ToInt32(shortcuts.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, shortcuts, null));
				
				//ATTENTION: Note that collections under COM/OLEAut are indexed starting with one
				for (int i = 1; i <= shortcutsCount; i++)
				{
					intIndex[0] = i;

					try
					{
						shortcut = shortcuts.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, shortcuts, intIndex);
						name = Convert.ToString(shortcut.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, shortcut, null));
						
						if (Globals.CompareOBDELIXStrings(name, shortcutName))
						{
							index = i;
							result = shortcut;
							break;
						}
					}
					finally
					{
						// Non-matching shortcuts are released each time round; the match is kept.
						if (shortcut != null && result == null)
							Globals.ReleaseComObject(shortcut);
					}
				}
			}
			finally
			{
				if (shortcuts != null)
				{
					Globals.ReleaseComObject(shortcuts);
				}
			}
			return result;
		}

		/// <summary>
		/// Removes the shortcut from the host only when the add-in was closed by the user
		/// (DisconnectMode obdelix_dm_UserClosed). Group and shortcut are found again by caption,
		/// and the shortcut is removed by its 1-based index from a freshly fetched Shortcuts
		/// collection.
		/// </summary>
		internal void UninstallShortcut(OBDELIXOlBarShortcut shortcut)
		{
			if (this.addinModule != null && this.addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
			{
				if (outlookGroups == null)
					return;
			
				int groupIndex = -1;
				int shortcutIndex = -1;

				// Get group
				OBDELIXOlBarGroup group = shortcut.Collection.Owner;
				// Assigning through GroupObj releases whatever group object was attached before.
				group.GroupObj = GetGroup(group.Caption, ref groupIndex);
				
				if (group.GroupObj != null)
				{
					shortcut.ShortcutObj = GetShortcut(group, shortcut.Caption, ref shortcutIndex);
					
					if (shortcut.ShortcutObj != null)
					{
						object shortcuts = null;
						try
						{
							shortcuts = group.GroupObj.GetType().InvokeMember("Shortcuts", BindingFlags.GetProperty, null, group.GroupObj, null);
							shortcuts.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, shortcuts, new Object[1]{shortcutIndex});
						}
						finally
						{
							// Clearing ShortcutObj releases the host shortcut even when Remove
							// throws.
							shortcut.ShortcutObj = null;
							if (shortcuts != null)
							{
								Globals.ReleaseComObject(shortcuts);
							}
						}
					}
				}
			}			
		}


		/// <summary>
		/// Linear 1-based scan of the held Groups collection by name, with the same ownership rule
		/// as GetShortcut; a failure reading Count propagates.
		/// </summary>
		private object GetGroup(string groupName, ref int index)
		{
			object outlookGroup = null;
			object result = null;
			int count = Convert.ToInt32(outlookGroups.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, outlookGroups, null));
			
			//ATTENTION: Note that collections under COM/OLEAut are indexed starting with one
			for (int i = 1; i <= count; i++)
			{	
				object[] intIndex = new object[1];
				intIndex[0] = (Int32) i;					
				try
				{
					outlookGroup = outlookGroups.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, outlookGroups, intIndex);
					string name = Convert.ToString(outlookGroup.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, outlookGroup, null));
					
					if (Globals.CompareOBDELIXStrings(name, groupName))
					{
						index = i;
						result = outlookGroup;
						break;
					}
				}
				finally
				{
					if (outlookGroup != null && result == null)
						Globals.ReleaseComObject(outlookGroup);
				}
			}
			return result;
		}

		/// <summary>
		/// Under the same user-closed condition, removes every shortcut of the group and then the
		/// host group itself. For host groups "X" and "Y", uninstalling "Y" removes index 2.
		/// </summary>
		internal void UninstallGroup(OBDELIXOlBarGroup group)
		{
			if (this.addinModule != null && this.addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelix_dm_UserClosed)
			{
				if (outlookGroups == null)
					return;
			
				int oIndex = -1;

				// Get group
				group.GroupObj = GetGroup(group.Caption, ref oIndex);
				
				if (group.GroupObj != null)
				{
					try
					{
						//Uninstall shortcuts first
						for (int i = 0; i < group.Shortcuts.Count; i++)
						{
							this.UninstallShortcut(group.Shortcuts[i]);
						}
						// oIndex comes from the lookup made before the shortcuts were removed;
						// removing shortcuts does not change the group's position.
						outlookGroups.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, outlookGroups, new Object[1]{oIndex});
					}
					finally
					{
						// Clearing GroupObj releases the host group even if a removal threw.
						group.GroupObj = null;
					}
				}
			}			
		}

		/// <summary>
		/// Runs only with local groups, a held Groups collection and an add-in module;
		/// UninstallGroup then applies its own disconnect-mode check. The finally releases and
		/// clears outlookGroups, so later Install or Uninstall calls return early until Connect
		/// runs again.
		/// </summary>
		internal void Uninstall()
		{
			if (this.groups.Count > 0)
			{
				if (outlookGroups == null)
					return;
			
				if (this.addinModule != null)
				{
					// Uninstall groups
					// Note: the order were chosen to avoid "Error receiving from Outlook" messages
					//
					try
					{
						for (int i = 0; i < this.groups.Count; i++)
						{
							this.UninstallGroup(this.groups[i]);
						}
					}
					finally
					{	
						if (outlookGroups != null)
						{
							Globals.ReleaseComObject(outlookGroups);
							outlookGroups = null;
						}
					}
				}
			}
		}
		#endregion

	}
	#endregion
}
