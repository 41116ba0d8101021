/*
 * Manages one custom task pane design across the host's windows. The design-time settings live in
 * fields, and each window's live CustomTaskPane is wrapped in an adapter stored in the sorted
 * instances list. That list is keyed by a 32-bit key cut from the window's IUnknown pointer.
 * Connect creates and configures one adapter per window, and the public setters push changed
 * settings to every connected adapter. Update, IsTaskPaneAdded and the pane event handlers keep
 * each adapter's recorded visibility and the pane's actual visibility in step as windows change or
 * close. The lockUpdates flag, shared with the adapters through AsCTP, marks changes made by this
 * code, so OnVisibleStateChange records only changes made in the host; each UnknownKey call is
 * paired with a ReleaseKey, usually in a finally block.
 */
using System;
using Extensibility;
using System.Drawing.Design;

using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Configuration.Install;

namespace ObroVik.MSO
{
	/// <summary>
	/// Custom Task Pane component.
	/// </summary>
	[ComVisible(false)]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class OBDELIXTaskPane: Component, ICustomTaskPane 
	{
		/// <summary>
		/// Raised through OnDockPositionStateChange when the dock position of a connected pane
		/// changes, with that pane as the second argument.
		/// </summary>
		public virtual event OBDELIXCustomTaskPane_EventHandler DockPositionStateChange;
		/// <summary>
		/// Raised through OnVisibleStateChange for every visibility change of a connected pane,
		/// including changes this code makes under the lock.
		/// </summary>
		public virtual event OBDELIXCustomTaskPane_EventHandler VisibleStateChange;

		// The instances are keyed by their window's IUnknown pointer cut to 32 bits; each key keeps
		// its full pointer and the references taken on it, so that releasing a key releases one
		// reference taken (a 64-bit process has pointers that don't fit the key).
		private static readonly Dictionary<int, KeyValuePair<IntPtr, int>> unknownByKey = new Dictionary<int, KeyValuePair<IntPtr, int>>();
		/// <summary>
		/// Takes a COM reference on the object's IUnknown and counts it under the key, which is the
		/// pointer's low 32 bits: a pointer of 0x1_0000_0010 gives key 16. A repeat call for the
		/// same object raises the count by one.
		/// </summary>
		internal static int UnknownKey(object o)
		{
			IntPtr p = Marshal.GetIUnknownForObject(o);
			// unchecked keeps the narrowing from throwing in a checked build; the high 32 bits are
			// simply dropped.
			int key = unchecked((int)p.ToInt64());
			KeyValuePair<IntPtr, int> taken;
			lock (unknownByKey)
				unknownByKey[key] = new KeyValuePair<IntPtr, int>(p, unknownByKey.TryGetValue(key, out taken) ? taken.Value + 1 : 1);
			return key;
		}
		/// <summary>
		/// Gives back one reference counted by UnknownKey under this key. An unknown key or a count
		/// already at 0 is ignored, so an extra call releases nothing; Marshal.Release runs outside
		/// the lock on the pointer read under it.
		/// </summary>
		internal static void ReleaseKey(int key)
		{
			KeyValuePair<IntPtr, int> taken;
			lock (unknownByKey)
			{
				if (!unknownByKey.TryGetValue(key, out taken) || taken.Value == 0) return;
				unknownByKey[key] = new KeyValuePair<IntPtr, int>(taken.Key, taken.Value - 1);
			}
			Marshal.Release(taken.Key);
		}

		/// <summary>
		/// Public view of one window's pane: its window, its content control and its live size,
		/// dock and visibility, as opposed to the design-time values held by Parent.
		/// </summary>
		[ComVisible(false)]
		public abstract class OBDELIXCustomTaskPaneInstance
		{
			public abstract OBDELIXTaskPane Parent 
			{
				get;
			}
			public abstract object Window 
			{
				get;
			}
			public abstract object Control 
			{
				get;
			}
			public abstract ADXCTPDockPosition DockPosition
			{
				get;
				set;
			}
			/// <summary>
			/// Gets or sets a value that indicates in a document window which edges a custom task pane (CustomTaskPane object) can be docked.
			/// </summary>
			public abstract ADXCTPDockPositionRestrict DockPositionRestrict
			{
				get;
				set;
			}
			public abstract int Height
			{
				get;
				set;
			}
			public abstract string Title 
			{
				get;
			}
			public abstract bool Visible 
			{
				get;
				set;
			}
			public abstract int Width
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Wraps one CustomTaskPane together with a recorded visibility kept apart from the pane's
		/// actual Visible, so a pane hidden while its window is inactive can be shown again when
		/// that window returns. Most getters turn a COM failure into a fallback value (-1 size,
		/// empty title, false, None, null), and most setters swallow failures.
		/// </summary>
		[ComVisible(false)]
		private class OBDELIXCustomTaskPaneInstanceAdapter: OBDELIXCustomTaskPaneInstance, IADXCustomTaskPaneInstanceAdapter, IDisposable
		{
			private bool disposed = false;
			private bool disposedControl = false;
			private OBDELIXTaskPane parent = null;
			private CustomTaskPane pane = null;

			/// <summary>
			/// The visibility the pane should have while its window is active; written by Visible,
			/// VisibleRuntime and Visibility and pushed to the pane by ApplyVisibility.
			/// </summary>
			private bool visibility = false;

			/// <summary>
			/// Stores the fields first, then throws a COMException when the content is not a
			/// UserControl; otherwise hooks the control's Disposed event so the parent learns when
			/// the content goes away.
			/// </summary>
			internal OBDELIXCustomTaskPaneInstanceAdapter(OBDELIXTaskPane parent, CustomTaskPane pane, bool visibility)
			{
				this.parent = parent;
				this.pane = pane;
				this.visibility = visibility;
				if (pane.ContentControl is UserControl)
				{
					((UserControl)pane.ContentControl).Disposed += new EventHandler(this.DisposeContentControl);
				}
				else
				{
					throw new System.Runtime.InteropServices.COMException("The 'ContentControl' of the '" + pane.Title + "' task pane doesn't inherit the UserControl class.");
				}
			}

			#region IDisposable
			/// <summary>
			/// Only the first call deletes and releases the pane; later calls do nothing but
			/// suppress finalization. If ReleasePane ran before, pane is null and Delete skips it.
			/// </summary>
			void IDisposable.Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					AsPaneAdapter.Delete();
				}
				GC.SuppressFinalize(this);
			}
			#endregion

			#region IADXCustomTaskPaneInstanceAdapter Members
			/// <summary>
			/// The handlers arrive as object and are cast here, so a delegate of another type
			/// throws InvalidCastException.
			/// </summary>
			void IADXCustomTaskPaneInstanceAdapter.AddEvents(object dockPositionStateChange, object visibleStateChange)
			{
				pane.DockPositionStateChange += (CustomTaskPaneEvents_DockPositionStateChangeEventHandler)dockPositionStateChange;
				pane.VisibleStateChange += (CustomTaskPaneEvents_VisibleStateChangeEventHandler)visibleStateChange;
			}
			/// <summary>
			/// The disposedControl flag passes the notice to the parent at most once, even if
			/// Disposed is raised again.
			/// </summary>
			private void DisposeContentControl(object sender, EventArgs e)
			{
				if (!this.disposedControl)
				{
					this.disposedControl = true;
					parent.DoDisposeContentControl(this);
				}
			}
            System.IDisposable IADXCustomTaskPaneInstanceAdapter.AsDisposable
			{
				get
				{
					return this;
				}
			}
            object IADXCustomTaskPaneInstanceAdapter.CTP
			{
				get
				{
					return pane;
				}
			}
			#endregion

			#region OBDELIXCustomTaskPane Members
			public override OBDELIXTaskPane Parent
			{
				get
				{
					return parent;
				}
			}
			/// <summary>
			/// Returns null when the pane is released or the call fails, rather than throwing.
			/// </summary>
			public override object Window
			{
				get
				{
					try
					{
						return pane.Window;
					}
					catch
					{
						return null;
					}
				}
			}
			public override object Control
			{
				get
				{
					try
					{
						return pane.ContentControl;
					}
					catch
					{
					}
					return null;
				}
			}
			/// <summary>
			/// Unlike the other getters this one lets a COM failure propagate; the parent's loops
			/// wrap it in their own try.
			/// </summary>
			public override ADXCTPDockPosition DockPosition
			{
				get
				{
					return pane.DockPosition;
				}
				set
				{
					// When an outer caller already holds the lock, the value is applied under that
					// lock, without taking or clearing it here.
					if (!parent.AsCTP.LockUpdates)
					{
						parent.AsCTP.LockUpdates = true;
						try
						{
							pane.DockPosition = value;
						}
						finally
						{
							parent.AsCTP.LockUpdates = false;
						}
					}
					else
						pane.DockPosition = value;
				}
			}
			/// <summary>
			/// Gets or sets a value that indicates in a document window which edges a custom task pane (CustomTaskPane object) can be docked.
			/// </summary>
			public override ADXCTPDockPositionRestrict DockPositionRestrict
			{
				get
				{
					try
					{
						return pane.DockPositionRestrict;
					}
					catch
					{
						return ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone;
					}
				}
				set
				{
					try
					{
						pane.DockPositionRestrict = value;
					}
					catch
					{
					}
				}
			}
			/// <summary>
			/// A height that cannot be read comes back as -1.
			/// </summary>
			public override int Height
			{
				get
				{
					try
					{
						return pane.Height;
					}
					catch
					{
						return -1;
					}
				}
				set
				{
					try
					{
						pane.Height = value;
					}
					catch
					{
					}
				}
			}
			public override string Title
			{
				get
				{
					try
					{
						return pane.Title;
					}
					catch
					{
						return String.Empty;
					}
				}
			}
			public override bool Visible
			{
				get
				{
					try
					{
						return pane.Visible;
					}
					catch
					{
						return false;
					}
				}
				// Unlike DockPosition, a set made while the lock is already held is ignored
				// entirely, pane and record alike. Otherwise the record takes the new value even
				// when the pane set fails, so a later ApplyVisibility tries it again.
				set
				{
					if (!parent.AsCTP.LockUpdates)
					{
						parent.AsCTP.LockUpdates = true;
						try
						{
							try
							{
								pane.Visible = value;
							}
							catch
							{
							}
						}
						finally
						{
							this.visibility = value;
							parent.AsCTP.LockUpdates = false;
						}
					}
				}
			}
            /// <summary>
            /// Changes the pane only and leaves the record alone, so a pane can be hidden without
            /// forgetting whether it should be shown; failures reach the caller.
            /// </summary>
            bool IADXCustomTaskPaneInstanceAdapter.VisibleInternal
			{
				get
				{
					return pane.Visible;
				}
				set
				{
					pane.Visible = value;
				}
			}
            /// <summary>
            /// Changes the pane and then the record; if the pane set throws, the record keeps its
            /// old value.
            /// </summary>
            bool IADXCustomTaskPaneInstanceAdapter.VisibleRuntime
			{
				get
				{
					return pane.Visible;
				}
				set
				{
                    pane.Visible = value;
					visibility = value;
				}
			}
            /// <summary>
            /// Changes the record only; the pane is untouched until ApplyVisibility or Update
            /// pushes it.
            /// </summary>
            bool IADXCustomTaskPaneInstanceAdapter.Visibility
			{
				get
				{
					return visibility;
				}
				set
				{
					visibility = value;
				}
			}
            /// <summary>
            /// Pushes the record to the pane through VisibleInternal, leaving the record as it is;
            /// errors are swallowed.
            /// </summary>
            void IADXCustomTaskPaneInstanceAdapter.ApplyVisibility()
			{
				try
				{
					AsPaneAdapter.VisibleInternal = visibility;
				}
				catch
				{
				}
			}
			public override int Width
			{
				get
				{
					try
					{
						return pane.Width;
					}
					catch
					{
						return -1;
					}
				}
				set
				{
					try
					{
						pane.Width = value;
					}
					catch
					{
					}
				}
			}
            /// <summary>
            /// Releases the COM reference without deleting the pane from the host, then nulls it so
            /// a later Delete or Dispose skips the pane.
            /// </summary>
            void IADXCustomTaskPaneInstanceAdapter.ReleasePane()
			{
				try
				{
					if (pane != null)
					{
						Globals.ReleaseComObject(pane);
						pane = null;
					}
				}
				catch
				{
				}
			}
			/// <summary>
			/// The finally releases and nulls the pane even when pane.Delete throws; that exception
			/// then reaches the caller.
			/// </summary>
			void IADXCustomTaskPaneInstanceAdapter.Delete()
			{
				if (pane != null)
				{
					try
					{
						pane.Delete();
					}
					finally
					{
						Globals.ReleaseComObject(pane);
						pane = null;
					}
				}
			}
			#endregion

			/// <summary>
			/// Reaches the explicitly implemented interface members from inside the class.
			/// </summary>
			internal IADXCustomTaskPaneInstanceAdapter AsPaneAdapter
			{
				get
				{
					return this;
				}
			}
		}

		/// <summary>
		/// Members the parent uses on each stored instance: wiring events, disposing, reaching the
		/// raw pane, and three visibility members that differ in whether they touch the pane, the
		/// recorded flag or both.
		/// </summary>
		[ComVisible(false)]
		public interface IADXCustomTaskPaneInstanceAdapter
		{
			void AddEvents(object dockPositionStateChange, object visibleStateChange);
            System.IDisposable AsDisposable
            { 
                get; 
            }
			object CTP
			{
				get;
			}
			bool VisibleInternal
			{
				get;
				set;
			}
			bool VisibleRuntime
			{
				get;
				set;
			}
			bool Visibility
			{
				get;
				set;
			}
			void ApplyVisibility();
			void ReleasePane();
			void Delete();
		}

		#region Constructors
		public OBDELIXTaskPane(IContainer container)
		{
			InitializeComponent();
		}
		public OBDELIXTaskPane()
		{
			InitializeComponent();
		}
		#endregion
		#region Dispose pattern
		bool disposed = false;
		private bool isConnectedPane = false;

		/// <summary>
		/// On the first disposing call the component removes itself from the collection set through
		/// SetCollection; connected instances are not deleted here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				if (collection != null)
				{
					collection.Remove(this);
				}
			}
			base.Dispose (disposing);
		}
		#endregion
		#region InitializeComponent()
		/// <summary>
		/// Both constructors create the instances list here, and every member that reads instances
		/// needs it.
		/// </summary>
		private void InitializeComponent()
		{
			this.instances = new System.Collections.SortedList();
		}
		#endregion

		#region DesignTime properties
		/// <summary>
		/// Once Connect sets the flag, the first read that finds no instances clears it, and only
		/// Connect sets it again. Example: after Delete empties the list, the next read returns
		/// false and later reads stay false until another Connect.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		public bool IsConnected
		{
			get
			{
				if (isConnectedPane)
				{
					isConnectedPane = (instances.Count > 0);
				}
				return isConnectedPane;
			}
		}
		[Browsable(false)]
		public OBDELIXCustomTaskPaneCollection Collection
		{
			get
			{
				return collection;
			}
		}
		internal void SetCollection(OBDELIXCustomTaskPaneCollection collection)
		{
			this.collection = collection;
		}
		[Description("Specifies what host applications will be supported by the task pane.")]
		[Editor("ObroVik.Design.OBDELIXSupportedAppsEditor, ObroVik.Design", typeof(UITypeEditor))]
		[TypeConverter("ObroVik.Design.OBDELIXHostAppSetConvertor, ObroVik.Design")]
		[DefaultValue(OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaOutlook | OBDELIXOfficeHostApp.ohaPowerPoint | OBDELIXOfficeHostApp.ohaAccess | OBDELIXOfficeHostApp.ohaInfoPath)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public OBDELIXOfficeHostApp SupportedApps
		{
			get
			{
				return supportedApps;
			}
			set
			{
				supportedApps = value;
			}
		}
		#endregion

		#region Outlook window types supported by the task pane.
		/// <summary>
		/// Returns or sets the Outlook window types supported by the task pane.
		/// </summary>
		[Editor("ObroVik.Design.ADXCTPOutlookWindowsEditor, ObroVik.Design", typeof(UITypeEditor))]
		[TypeConverter("ObroVik.Design.ADXCTPOutlookWindowsConvertor, ObroVik.Design")]
		[Description("Returns or sets the Outlook window types supported by the task pane.")]
		[DefaultValue(ADXCTPOutlookWindow.olExplorers | ADXCTPOutlookWindow.olInspectors)]
		[Browsable(true)]
		public ADXCTPOutlookWindow OutlookWindows
		{
			get
			{
				return outlookWindows;
			}
			set
			{
				outlookWindows = value;
			}
		}
		#endregion
		#region Title property
		/// <summary>
		/// Returns or sets the title of the task pane.
		/// </summary>
		[Localizable(true)]
		[Description("Returns or sets the title of the task pane.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		#endregion
		#region Visible property
		[DefaultValue(true)]
		[Description("Returns or sets a boolean value specifying if the task pane is visible.")]
		[Browsable(true)]
		public bool Visible
		{
			get
			{
				return visible;
			}
			// Stores the design value first; the push runs only when connected and not already
			// inside a locked update. In taskbar mode every instance gets the value through
			// VisibleRuntime. Otherwise every instance but the active window's is hidden and
			// records the value for later, and the active window's instance is set through
			// VisibleRuntime.
			set
			{
				object activeWindow = null;
				try
				{
					visible = value;
					if (IsConnected && !lockUpdates)
					{
						lockUpdates = true;
                        if (AsCTP.AddinModule.ShowWindowsInTaskbar)
						{
							foreach(int key in instances.GetKeyList())
							{
								IADXCustomTaskPaneInstanceAdapter instance = instances[key] as IADXCustomTaskPaneInstanceAdapter;
								try
								{
									if (instance.VisibleRuntime != value)
									{
										instance.VisibleRuntime = value;
									}
								}
								catch
								{
								}
							}
						}
						else
						{	
							// ActiveWindow is read by late binding, by name, on the host
							// application object.
							activeWindow = AsCTP.AddinModule.HostApplication.GetType().InvokeMember("ActiveWindow", System.Reflection.BindingFlags.GetProperty, null, AsCTP.AddinModule.HostApplication, null);
							int activeKey = UnknownKey(activeWindow);
							try
							{
								foreach(int key in instances.GetKeyList())
								{
									try
									{
										if (activeKey != key)
										{
											(instances[key] as IADXCustomTaskPaneInstanceAdapter).VisibleInternal = false;
											(instances[key] as IADXCustomTaskPaneInstanceAdapter).Visibility = value;
										}
									}
									catch
									{
									}
								}
								try
								{
									if (instances.ContainsKey(activeKey))
									{
										(instances[activeKey] as IADXCustomTaskPaneInstanceAdapter).VisibleRuntime = value;
									}
								}
								catch
								{
								}
							}
							finally
							{
								// A key of 0 is the marker for no key taken, so ReleaseKey is
								// skipped; the same test guards the other ReleaseKey calls below.
								if (activeKey != 0)
								{
									ReleaseKey(activeKey);
								}
							}
						}
					}
				}
				finally
				{
					// The lock is cleared and the active window's COM object released on every
					// exit, including failures.
					lockUpdates = false;
					if (activeWindow != null)
					{
						Globals.ReleaseComObject(activeWindow);
					}
				}
			}
		}
		#endregion

		#region ControleProgID property
		/// <summary>
		/// Specifies a UserControl that is shown as a task pane.
		/// </summary>
		[Editor("ObroVik.Design.OBDELIXProgIdEditor, ObroVik.Design", typeof(UITypeEditor))]
		[DefaultValue(null)]
		[Description("Specifies a UserControl that is shown as a task pane.")]
		[Browsable(true)]
		public string ControlProgID
		{
			get
			{
				return controlProgID;
			}
			set
			{
				controlProgID = value;
			}
		}
		#endregion

		#region Height property
		/// <summary>
		/// Returns the initial height of a custom task pane (as set at design-time) or sets the height of all task pane instances at run-time. 
		/// </summary>
		[Description("Returns the initial height of a custom task pane (as set at design-time) or sets the height of all task pane instances at run-time. ")]
		[DefaultValue(0)]
		[Browsable(true)]
		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				// A negative value is ignored, leaving the field and all instances unchanged. Zero
				// is stored and pushed, but Connect applies only positive sizes. Example: Height =
				// -5 does nothing; Height = 200 sets every connected pane whose height differs.
				if (value >= 0)
				{
					height = value;
					if (IsConnected)
					{
						foreach(int key in instances.GetKeyList())
						{
							OBDELIXCustomTaskPaneInstance instance = instances[key] as OBDELIXCustomTaskPaneInstance;
							try
							{
								if (instance.Height != value)
								{
									instance.Height = value;
								}
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		#endregion
		#region this[object window] property
		/// <summary>
		/// Returns the OBDELIXCustomTaskPaneInstance for the specified window.
		/// </summary>
		[Description("Returns the OBDELIXCustomTaskPaneInstance for the specified window.")]
		[Browsable(false)]
		public OBDELIXCustomTaskPaneInstance this[object window]
		{
			// Keys the window only when it is a COM object, so a null or managed window keeps key
			// 0 and matches only an instance stored under 0. With no match, the first instance in
			// ascending key order is returned, and null only when none is connected; the key's
			// reference is released before returning.
			get
			{
				int key = 0;
				try
				{
					try
					{
						if (window != null && window.GetType().IsCOMObject)
						{
							key = UnknownKey(window);
                        }
                    }
                    catch {}
					if (instances.ContainsKey(key))
					{	
						return instances[key] as OBDELIXCustomTaskPaneInstance;
					}
					else if (instances.Count > 0)
					{
						return instances.GetValueList()[0] as OBDELIXCustomTaskPaneInstance;
					}
				}
				finally
				{
					if (key != 0)
					{
						ReleaseKey(key);
					}
				}
				return null;
            }
        }
        #endregion
        #region Width property
        /// <summary>
        /// Returns the initial width of a custom task pane (as set at design-time) or sets the width of all task pane instances at run-time.
        /// </summary>
		[DefaultValue(0)]
		[Description("Returns the initial width of a custom task pane (as set at design-time) or sets the width of all task pane instances at run-time.")]
		[Browsable(true)]
		public int Width
		{
			get
			{
				return width;
			}
			// Same rules as Height: negative values are ignored, and zero is stored but not
			// applied to new panes by Connect.
			set
			{
				if (value >= 0)
				{
					width = value;
					if (IsConnected)
					{
						foreach(int key in instances.GetKeyList())
						{
							OBDELIXCustomTaskPaneInstance instance = instances[key] as OBDELIXCustomTaskPaneInstance;
							try
							{
								if (instance.Width != value)
								{
									instance.Width = value;
								}
							}
							catch
							{
							}
						}
					}
				}
            }
        }
        #endregion
        #region DockPosition property
        /// <summary>
        /// Returns the initial dock position of a custom task pane (as set at design-time) or sets the dock position of all task pane instances at run-time.
        /// </summary>
		[DefaultValue(ADXCTPDockPosition.ctpDockPositionRight)]
		[Description("Returns the initial dock position of a custom task pane (as set at design-time) or sets the dock position of all task pane instances at run-time.")]
		[Browsable(true)]
		public ADXCTPDockPosition DockPosition
		{
			get
			{
				return dockPosition;
			}
			// Holding the lock across the loop makes each adapter's setter apply the value without
			// taking the lock itself. It also stops OnVisibleStateChange from recording visibility
			// events raised meanwhile. The finally clears the lock even when not connected.
			set
			{
				try
				{
					dockPosition = value;
					if (IsConnected)
					{
						lockUpdates = true;
						foreach(int key in instances.GetKeyList())
						{
							OBDELIXCustomTaskPaneInstance instance = instances[key] as OBDELIXCustomTaskPaneInstance;
							try
							{
								if (instance.DockPosition != value)
								{
									instance.DockPosition = value;
								}
							}
							catch
							{
							}
						}
					}
				}
				finally
				{
					lockUpdates = false;
				}
			}
		}
		#endregion
		#region DockPositionRestrict property
		/// <summary>
		/// Returns the initial dock position restriction of a custom task pane (as set at design-time) or sets the dock position restriction of all task pane instances at run-time.
		/// </summary>
		[DefaultValue(ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone)]
		[Description("Returns the initial dock position restriction of a custom task pane (as set at design-time) or sets the dock position restriction of all task pane instances at run-time.")]
		[Browsable(true)]
		public ADXCTPDockPositionRestrict DockPositionRestrict
		{
			get
			{
				return dockPositionRestrict;
			}
			// Pushed without taking the lock; each adapter swallows its own set failure.
			set
			{
				dockPositionRestrict = value;
				if (IsConnected)
				{
					foreach(int key in instances.GetKeyList())
					{
						OBDELIXCustomTaskPaneInstance instance = instances[key] as OBDELIXCustomTaskPaneInstance;
						try
						{
							if (instance.DockPositionRestrict != value)
							{
								instance.DockPositionRestrict = value;
							}
						}
						catch
						{
						}
					}
				}
			}
		}
		#endregion

		#region Internals
		/// <summary>
		/// Disposes every instance, which deletes its pane, and calls ReleaseKey on its key; the
		/// finally empties the list even if the loop throws. Reading the live key view is fine here
		/// because nothing is removed before Clear.
		/// </summary>
		internal void Delete()
		{
			try
			{
				if (IsConnected)
				{
					foreach(int key in instances.GetKeyList())
					{
						try
						{
							(instances[key] as IADXCustomTaskPaneInstanceAdapter).AsDisposable.Dispose();
						}
						catch
						{
						}
						if (key != 0)
						{
							ReleaseKey(key);
						}
					}
				}
			}
			finally
			{
				instances.Clear();
			}
		}
		/// <summary>
		/// Disposes the instance under the given key, if any, and removes it. A missing key is a
		/// no-op, and a failing dispose is swallowed with the entry still removed.
		/// </summary>
		internal void DeleteByKey(int hwnd)
		{
			try
			{
				if (instances.Contains(hwnd))
				{
					try
					{
						(instances[hwnd] as IADXCustomTaskPaneInstanceAdapter).AsDisposable.Dispose();
					}
					catch
					{
					}
				}
				instances.Remove(hwnd);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Overridable factory; state becomes the new adapter's recorded visibility.
		/// </summary>
		protected virtual OBDELIXCustomTaskPaneInstance CreateCustomTaskPaneInstance(object pane, bool state)
		{
			return new OBDELIXCustomTaskPaneInstanceAdapter(this, pane as CustomTaskPane, state);
		}
		protected virtual CustomTaskPane CastCustomTaskPane(object paneObj)
		{
			return paneObj as CustomTaskPane;
		}
		/// <summary>
		/// Returns null without connecting when paneObj is not a CustomTaskPane. The key comes from
		/// the given window or, when none is given, from the pane's own window; with neither, the
		/// instance is stored under 0. If the adapter cannot be built, the pane is deleted and the
		/// wrapping exception ends in the outer catch, so null is returned, and IsConnected later
		/// clears the flag if the list is empty.
		/// </summary>
		internal OBDELIXCustomTaskPaneInstance Connect(object paneObj, object window)
		{
			OBDELIXCustomTaskPaneInstance instance = null;
			CustomTaskPane pane = this.CastCustomTaskPane(paneObj);
			if (pane != null)
			{
				int hwnd = 0;
				try
				{
					try
					{
						if (window != null)
						{
							hwnd = UnknownKey(window);
						}
						else
						{
							window = pane.Window;
							if (window != null)
							{
								hwnd = UnknownKey(window);
								// The window object fetched here is released at once; the
								// reference counted by UnknownKey is held until the finally.
								Globals.ReleaseComObject(window);
							}
						}
						try
						{
							instance = this.CreateCustomTaskPaneInstance(pane, this.visible);
						}
						catch (Exception ex)
						{
							try
							{
								pane.Delete();
							}
							catch
							{
							}
							throw new Exception("Invalid type.", ex);
						}
						// An entry already stored under the same key is replaced.
						instances[hwnd] = instance;
						instance.DockPosition = dockPosition;
						instance.DockPositionRestrict = dockPositionRestrict;
						// A size of 0 means unset, so the host's own size is kept.
						if (height > 0)
						{
							instance.Height = height;
						}
						if (width > 0)
						{
							instance.Width = width;
						}
						this.AddEvents((instance as IADXCustomTaskPaneInstanceAdapter));
					}
					catch
					{
					}
				}
				finally
				{
					if (hwnd != 0)
					{
						ReleaseKey(hwnd);
					}
				}
				isConnectedPane = true;
			}
			return instance;
		}
		protected virtual void AddEvents(IADXCustomTaskPaneInstanceAdapter instance)
		{
			instance.AddEvents(new CustomTaskPaneEvents_DockPositionStateChangeEventHandler(OnDockPositionStateChange), new CustomTaskPaneEvents_VisibleStateChangeEventHandler(OnVisibleStateChange));
		}

		/// <summary>
		/// Answers whether parent already has a live pane, pruning a stale entry on the way. An
		/// entry counts only if its pane's window has the same key as parent; it is then kept and
		/// true returned. A pane without a window is removed undisposed; a different window, or a
		/// failure while reading it, disposes the instance (deleting its pane) and removes it, and
		/// every removal returns false.
		/// </summary>
		internal bool IsTaskPaneAdded(object parent)
		{
			if (parent != null)
			{
				int key = 0;
				try
				{
					key = UnknownKey(parent);
					bool contains = instances.ContainsKey(key);
					if (contains)
					{
						bool needToDispose = false;
						bool proceed = true;
						OBDELIXCustomTaskPaneInstance instance = instances[key] as OBDELIXCustomTaskPaneInstance;
						try
						{
							// Window returns null instead of throwing, so the catch below sees
							// only failures of the pointer comparison and release.
							object instancePane = instance.Window;
							if (instancePane != null)
							{
								IntPtr instancePtr = Marshal.GetIUnknownForObject(instancePane);
								if (instancePtr.ToInt32() != key)
								{
									needToDispose = true;
								}
								else
								{
									proceed = false;
								}
								if (instancePtr != IntPtr.Zero)
								{
									Marshal.Release(instancePtr);
								}
								Globals.ReleaseComObject(instancePane);
							}
						}
						catch
						{
							needToDispose = true;
						}
						if (proceed)
						{
							try
							{
								if (needToDispose)
								{
									(instance as IADXCustomTaskPaneInstanceAdapter).AsDisposable.Dispose();
								}
							}
							catch
							{
							}
							instances.Remove(key);
							if (key != 0)
							{
								ReleaseKey(key);
								// Zeroing the key stops the finally from releasing it a second
								// time.
								key = 0;
							}
						}
						// proceed is false only when the entry was kept, so the result is true
						// just in that case.
						contains = !proceed;
					}
					return contains;
				}
				finally
				{
					if (key != 0)
					{
						ReleaseKey(key);
					}
				}
			}
			return false;
		}
		#endregion

		#region ICustomTaskPane Members
		/// <summary>
		/// Resyncs panes after a window change; a null window reapplies every instance's recorded
		/// visibility. In taskbar mode each pane whose actual state differs from its record is
		/// corrected. Otherwise panes of all other windows are hidden and the given window's pane
		/// gets its record. An instance whose pane fails is released, disposed and dropped.
		/// </summary>
		internal void Update(object window)
		{
			int key = 0;
			try
			{
				if (window == null)
				{
					lockUpdates = true;
					foreach(int instanceKey in instances.GetKeyList())
					{
						(instances[instanceKey] as IADXCustomTaskPaneInstanceAdapter).ApplyVisibility();
					}
				}
				else
				{
                    if (AsCTP.AddinModule.ShowWindowsInTaskbar)
					{
						lockUpdates = true;
						key = UnknownKey(window);
						// InstancesList is an array copy, so removing entries inside the loop does
						// not disturb the iteration.
						foreach(int instanceKey in AsCTP.InstancesList)
						{
							IADXCustomTaskPaneInstanceAdapter instance = instances[instanceKey] as IADXCustomTaskPaneInstanceAdapter;
							try
							{
								bool state = instance.VisibleInternal;
								if (state != instance.Visibility)
								{
									instance.VisibleInternal = instance.Visibility;
								}
							}
							catch
							{
								// ReleasePane runs before Dispose, so the failing pane is released
								// without pane.Delete being called on it.
								instance.ReleasePane();
								instance.AsDisposable.Dispose();
								instances.Remove(instanceKey);
							}
						}
					}
					else
					{
						lockUpdates = true;
						key = UnknownKey(window);
						foreach(int instanceKey in AsCTP.InstancesList)
						{
							if (key != instanceKey)
							{
								IADXCustomTaskPaneInstanceAdapter instance = instances[instanceKey] as IADXCustomTaskPaneInstanceAdapter;
								try
								{
									instance.VisibleInternal = false;
								}
								catch
								{
									instance.ReleasePane();
									instance.AsDisposable.Dispose();
									instances.Remove(instanceKey);
								}
							}
						}
						if (instances.ContainsKey(key))
						{
							(instances[key] as IADXCustomTaskPaneInstanceAdapter).ApplyVisibility();
						}
					}
				}
			}
			finally
			{
				lockUpdates = false;
				if (key != 0)
				{
					ReleaseKey(key);
				}
			}
		}

		/// <summary>
		/// Supplies ShowWindowsInTaskbar, HostApplication, HostType and DoError to the visibility
		/// paths and the event forwarding.
		/// </summary>
		OBDELIXAddinModule ICustomTaskPane.AddinModule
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
		/// Copies the current keys into a new array, in ascending key order.
		/// </summary>
		int[] ICustomTaskPane.InstancesList
		{
			get
			{
				int[] result = new int[instances.GetKeyList().Count];
				instances.GetKeyList().CopyTo(result, 0);
				return result;
			}
		}

		/// <summary>
		/// Sets only the recorded visibility of the window's instance, leaving the pane as it is;
		/// an unknown window or any failure is ignored.
		/// </summary>
		internal void ChangeVisibilityFlag(object window, bool state)
		{
			int hwnd = 0;
			try
			{
				hwnd = UnknownKey(window);
				if (instances.ContainsKey(hwnd))
				{
					(instances[hwnd] as IADXCustomTaskPaneInstanceAdapter).Visibility = state;
				}
			}
			catch
			{
			}
			finally
			{
				if (hwnd != 0)
				{
					ReleaseKey(hwnd);
				}
			}
		}
		/// <summary>
		/// The adapters read and set this flag through AsCTP, so one lock covers the parent's loops
		/// and each adapter's own setters.
		/// </summary>
		bool ICustomTaskPane.LockUpdates
		{
			get
			{
				return lockUpdates;
			}
			set
			{
				lockUpdates = value;
			}
		}
		#endregion

		/// <summary>
		/// inUse, shared with OnVisibleStateChange, blocks re-entry: an event raised while either
		/// forwarding runs is not forwarded. Handler exceptions are wrapped and passed to the
		/// add-in module's DoError, not rethrown.
		/// </summary>
		private void OnDockPositionStateChange(CustomTaskPane taskPane)
		{
			if (this.DockPositionStateChange != null && !inUse)
			{
				inUse = true;
				try
				{
					this.DockPositionStateChange(this, taskPane);
				}
				catch(Exception ex)
				{
					AsCTP.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally
				{
					inUse = false;
				}
			}
		}

		/// <summary>
		/// Scans every entry for the one whose pane has the same IUnknown key as pane, since
		/// entries are keyed by window, not by pane. A match has its pane released, is disposed and
		/// removed; with no match keyToRemove stays -1 and nothing changes.
		/// </summary>
		internal void RemovePaneRegistration(CustomTaskPane pane)
		{
			int key;
			int keyToRemove = -1;
			int paneKey = 0;
			try
			{
				paneKey = UnknownKey(pane);
				foreach(int instanceKey in AsCTP.InstancesList)
				{
					key = 0;
					try
					{
						key = UnknownKey((instances[instanceKey] as IADXCustomTaskPaneInstanceAdapter).CTP);
						if (paneKey == key)
						{
							keyToRemove = instanceKey;
							break;
						}
					}
					finally
					{
						if (key != 0)
						{
							ReleaseKey(key);
						}
					}
				}
				if (keyToRemove >= 0)
				{
					IADXCustomTaskPaneInstanceAdapter pane1 = instances[keyToRemove] as IADXCustomTaskPaneInstanceAdapter;
					pane1.ReleasePane();
					pane1.AsDisposable.Dispose();
					instances.Remove(keyToRemove);
				}
			}
			catch
			{
			}
			finally
			{
				if (paneKey != 0)
				{
					ReleaseKey(paneKey);
				}
			}
		}

		/// <summary>
		/// Same search as RemovePaneRegistration; a match records the pane's current Visible, so a
		/// change made in the host is kept by later calls to Update.
		/// </summary>
		private void ChangePaneVisibility(CustomTaskPane pane)
		{
			int key;
			int keyToChange = -1;
			int paneKey = 0;
			try
			{
				paneKey = UnknownKey(pane);
				foreach(int instanceKey in AsCTP.InstancesList)
				{
					key = 0;
					try
					{
						key = UnknownKey((instances[instanceKey] as IADXCustomTaskPaneInstanceAdapter).CTP);
						if (paneKey == key)
						{
							keyToChange = instanceKey;
							break;
						}
					}
					finally
					{
						if (key != 0)
						{
							ReleaseKey(key);
						}
					}
				}
				if (keyToChange >= 0)
				{
					(instances[keyToChange] as IADXCustomTaskPaneInstanceAdapter).Visibility = pane.Visible;
				}
			}
			catch
			{
			}
			finally
			{
				if (paneKey != 0)
				{
					ReleaseKey(paneKey);
				}
			}
		}
		
		/// <summary>
		/// Changes made under lockUpdates come from this code and are not recorded. A host change
		/// on a pane that still has a window, or on any pane in Excel or PowerPoint, is recorded; a
		/// windowless pane in other hosts is treated as closed and dropped. Subscribers are
		/// notified either way.
		/// </summary>
		private void OnVisibleStateChange(CustomTaskPane taskPane)
		{
			if (!lockUpdates)
			{
				object paneWindow = taskPane.Window;
				if (paneWindow != null || AsCTP.AddinModule.HostType == OBDELIXOfficeHostApp.ohaExcel || AsCTP.AddinModule.HostType == OBDELIXOfficeHostApp.ohaPowerPoint)
				{
					ChangePaneVisibility(taskPane);
				}
				else
				{
					RemovePaneRegistration(taskPane);
				}

				if (paneWindow != null)
				{
					Globals.ReleaseComObject(paneWindow);
				}
			}
			if (this.VisibleStateChange != null && !inUse)
			{
				inUse = true;
				try
				{
					this.VisibleStateChange(this, taskPane);
				}
				catch(Exception ex)
				{
					AsCTP.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
				finally
				{
					inUse = false;
				}
			}
		}

		private bool inUse = false;
		/// <summary>
		/// Called at most once per adapter when its content control is disposed; does nothing while
		/// no add-in module is set.
		/// </summary>
		protected void DoDisposeContentControl(OBDELIXCustomTaskPaneInstance instance)
		{
			if (this.addinModule != null)
			{
				this.addinModule.DoDisposeContentControl(this, instance);
			}
		}

		private OBDELIXAddinModule addinModule = null;
		private ADXCTPDockPositionRestrict dockPositionRestrict = ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone;
		private ADXCTPDockPosition dockPosition = ADXCTPDockPosition.ctpDockPositionRight;

		/// <summary>
		/// Maps window key to adapter; SortedList keeps the keys ascending, which decides the
		/// fallback instance the indexer returns.
		/// </summary>
		protected System.Collections.SortedList instances = null;
		private OBDELIXOfficeHostApp supportedApps = OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaOutlook |
			OBDELIXOfficeHostApp.ohaPowerPoint | OBDELIXOfficeHostApp.ohaAccess | OBDELIXOfficeHostApp.ohaInfoPath;
		/// <summary>
		/// True while this code changes panes, so the visibility events those changes raise are not
		/// taken as host changes.
		/// </summary>
		private bool lockUpdates = false;
		private ADXCTPOutlookWindow outlookWindows = ADXCTPOutlookWindow.olExplorers | ADXCTPOutlookWindow.olInspectors;

		private int width = 0;
		private int height = 0;
		/// <summary>
		/// Design value, also passed as the recorded visibility of each new instance.
		/// </summary>
		private bool visible = true;
		private string controlProgID = String.Empty;
		private string title = String.Empty;

		private OBDELIXCustomTaskPaneCollection collection = null;

		/// <summary>
		/// Reaches the explicitly implemented ICustomTaskPane members, such as LockUpdates,
		/// AddinModule and InstancesList.
		/// </summary>
		[BrowsableAttribute(false)]
		public ICustomTaskPane AsCTP
		{
			get
			{
				return this;
			}
		}
	}
}
