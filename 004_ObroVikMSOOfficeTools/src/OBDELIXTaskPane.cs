/*
 * Adapts late-bound Office task pane objects to the OBDELIXTaskPane base type, and defines a
 * code-group component with a designer collection converter. CastCustomTaskPane wraps a raw pane
 * in CustomTaskPane, which reads and writes it by reflection; CreateCustomTaskPaneInstance wraps
 * that in an instance adapter whose properties return fallback values when the pane fails.
 * AddEvents wires the raw pane's DockPositionChanged and VisibleChanged events to handlers that
 * update the instances dictionary and forward to subscribers. The AsCTP.LockUpdates flag is
 * shared: adapter setters raise it while writing, and the visible handler skips its bookkeeping
 * while it is set.
 */
namespace ObroVik.MSO.OfficeTools
{
#region usings
using System;
using System.ComponentModel;
using System.Windows.Forms;		
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
#endregion

	/// <summary>
	/// <para>A OBDELIXTaskPane object is the major element of the task pane manager subsystem. Each OBDELIXTaskPane object represents the definition of an Office task pane that will be added by a specific Add-in. In order to create a new OBDELIXTaskPane object to your Add-in component you must pop-up the task pane manager dialog window and add a new task pane* using the New Task Pane linkage button. You can also add a new task pane to your Add-in using the designed surface (drag and drop the OBDELIXTaskPane component). The custom task pane object supplies the task pane settings as follows: position, visibility, sizes and other attributes. </para>
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[ComVisible(false)]
	public sealed class OBDELIXTaskPane : ObroVik.MSO.OBDELIXTaskPane
	{

#region Fields
		/// <summary>
		/// Set once by the first disposing call; only guards against repeating that work,
		/// base.Dispose runs on every call.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Subscriber lists behind the two public events; both are invoked only from the handlers
		/// that AddEvents attaches to each raw pane.
		/// </summary>
		private OBDELIXCustomTaskPane_EventHandler dockPositionStateChangedEvent;
		private OBDELIXCustomTaskPane_EventHandler visibleStateChangedEvent;
		/// <summary>
		/// Shared by both event handlers, so while any subscriber is running, neither event is
		/// forwarded again, even a different one.
		/// </summary>
		private bool inUse = false;
#endregion

#region Custom Events
		/// <summary>
		/// Occurs after the value of the OBDELIXTaskPane.DockPositionState] property changes
		/// </summary>
		public override event OBDELIXCustomTaskPane_EventHandler DockPositionStateChange 
		{
			add
			{
				// Add and remove lock on this instance so concurrent subscriptions cannot lose a
				// delegate.
				lock(this)
					dockPositionStateChangedEvent += value;
			}
			remove
			{
				lock(this)
					dockPositionStateChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs after the value of the OBDELIXTaskPane.Visible property changes
		/// </summary>
		public override event OBDELIXCustomTaskPane_EventHandler VisibleStateChange 
		{
			add
			{
				lock(this)
					visibleStateChangedEvent += value;
			}
			remove
			{
				lock(this)
					visibleStateChangedEvent -= value;
			}
		}
#endregion

        #region Hidden

		/// <summary>
		/// Initializes a new instance of the <see cref="OBDELIXTaskPane"/> class.
		/// </summary>
		/// <param name="container"></param>
		public OBDELIXTaskPane(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		public OBDELIXTaskPane()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Releases the unmanaged resources used by the OBDELIXTaskPane and optionally releases the managed resources
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.></param>
		protected override void Dispose(bool disposing)
		{
			// The flag is only set when disposing is true; a finalizer-style call with false
			// leaves it unchanged.
			if (disposing && !this.disposed)
			{
				this.disposed= true;
			}

			base.Dispose(disposing );
		}
		private void InitializeComponent() 
		{

		}
        #endregion


		#region OBDELIXCustomTaskPane Adapters

		/// <summary>
		/// Wraps a late-bound pane object; every member is reached by reflection, so a missing or
		/// failing member surfaces as a reflection exception to the caller.
		/// </summary>
		[ComVisible(false)]
		private class CustomTaskPane : ObroVik.MSO.CustomTaskPane, IMSOCustomTaskPane, 
            CustomTaskPaneEvents_Event
		{
			private object paneObj;
			/// <summary>
			/// The pane collection used only by Delete to remove paneObj from it.
			/// </summary>
			private object panesObj;

            /// <summary>
            /// Backing fields for the two events; their synchronized accessors lock on this
            /// instance, matching the locking used by the outer class.
            /// </summary>
            private CustomTaskPaneEvents_DockPositionStateChangeEventHandler dockPositionStateChange;
            private CustomTaskPaneEvents_VisibleStateChangeEventHandler visibleStateChange;

            public event CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    dockPositionStateChange += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    dockPositionStateChange -= value;
                }
            }
            public event CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    visibleStateChange += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    visibleStateChange -= value;
                }
            }

			public CustomTaskPane(object paneObj, object panesObj)
			{
				this.paneObj = paneObj;
				this.panesObj = panesObj;
			}

			public object Application
			{
				// Returns the host application's COM object as the pane reports it.
				get { return paneObj.GetType().InvokeMember("Application", BindingFlags.GetProperty, null, paneObj, null); }
			}
			
			/// <summary>
			/// Returns the raw pane object itself; callers compare it against event senders and
			/// call event accessors on it.
			/// </summary>
			public object CTP
			{
				get { return this.paneObj; }
			}

			public string Title
			{
				get	{ return Convert.ToString(paneObj.GetType().InvokeMember("Title", BindingFlags.GetProperty, null, paneObj, null)); }
			}

			public object Window
			{
				get { return paneObj.GetType().InvokeMember("Window", BindingFlags.GetProperty, null, paneObj, null); }
			}

			public bool Visible
			{
				get { return Convert.ToBoolean(paneObj.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null, paneObj, null)); }
				set { paneObj.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, paneObj, new object[] { value }); }
			}

			public object ContentControl
			{
				// Reads the pane's Control member; the instance adapter requires it to be a
				// UserControl.
				get { return paneObj.GetType().InvokeMember("Control", BindingFlags.GetProperty, null, paneObj, null); }
			}

			public int Height
			{
				get { return Convert.ToInt32(paneObj.GetType().InvokeMember("Height", BindingFlags.GetProperty, null, paneObj, null)); }
				set { paneObj.GetType().InvokeMember("Height", BindingFlags.SetProperty, null, paneObj, new object[]{value}); }
			}

			public int Width
			{
				get { return Convert.ToInt32(paneObj.GetType().InvokeMember("Width", BindingFlags.GetProperty, null, paneObj, null)); }
				set { paneObj.GetType().InvokeMember("Width", BindingFlags.SetProperty, null, paneObj, new object[] { value }); }
			}

			public ADXCTPDockPosition DockPosition
			{
				get 
				{
					// The dock position is read through the get_ accessor method and cast from its
					// integer value to the enum.
					MethodInfo mi = paneObj.GetType().GetMethod("get_DockPosition");
					return (ADXCTPDockPosition)Convert.ToInt32(mi.Invoke(paneObj, null));
				}
				set
				{
					MethodInfo mi = paneObj.GetType().GetMethod("set_DockPosition");
					// The enum is passed as its integer value, the form the accessor is invoked
					// with here.
					mi.Invoke(paneObj, new object[]{(int)value});
				}
			}

			public ADXCTPDockPositionRestrict DockPositionRestrict
			{
				get 
				{
					MethodInfo mi = paneObj.GetType().GetMethod("get_DockPositionRestrict");
					return (ADXCTPDockPositionRestrict)Convert.ToInt32(mi.Invoke(paneObj, null));
				}
				set
				{
					MethodInfo mi = paneObj.GetType().GetMethod("set_DockPositionRestrict");
					mi.Invoke(paneObj, new object[]{(int)value});
				}
			}

			public void Delete()
			{
				// Removes this pane by calling Remove on the collection object with paneObj as the
				// argument.
				panesObj.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, panesObj, new object[] { paneObj });
			}

		}

		/// <summary>
		/// Pairs one CustomTaskPane with its owning OBDELIXTaskPane and keeps a stored visibility
		/// value that can differ from the pane's live Visible until ApplyVisibility or
		/// VisibleRuntime brings them together.
		/// </summary>
		private class OBDELIXCustomTaskPaneInstanceAdapter : ObroVik.MSO.OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance, IADXCustomTaskPaneInstanceAdapter, System.IDisposable
		{
			private bool disposed;
			private bool disposedControl = false;
			private OBDELIXTaskPane parent;
			private CustomTaskPane pane;
			private bool visibility;

			internal OBDELIXCustomTaskPaneInstanceAdapter(OBDELIXTaskPane parent, CustomTaskPane pane, bool visibility)
			{
				this.parent = parent;
				this.pane = pane;
				this.visibility = visibility;

				// Any content that is not a UserControl stops construction with a COMException
				// naming the pane's title; otherwise its Disposed event is hooked so disposing the
				// control notifies the parent.
				if (pane.ContentControl is UserControl)
					(pane.ContentControl as UserControl).Disposed += new EventHandler(this.DisposeContentControl);
				else
					throw new COMException("The 'ContentControl' of the '" + pane.Title + "' task pane doesn't inherit the UserControl class.");
			}

            #region IDisposable Members and Finalize

			void IDisposable.Dispose()
			{
				try
				{
					// The disposed flag makes the pane removal run at most once; SuppressFinalize
					// runs even when Delete throws.
					if (!(disposed))
					{
						disposed = true;
						this.AsPaneAdapter.Delete();
					}
				}
				finally
				{
					GC.SuppressFinalize(this)	;	
				}
			}
            #endregion

			void IADXCustomTaskPaneInstanceAdapter.AddEvents(object dockPositionStateChange, object visibleStateChange)
			{
				// Subscribes by calling the raw pane's add_ accessors directly by name, so the
				// handlers receive the raw pane object as sender.
				pane.CTP.GetType().InvokeMember("add_DockPositionChanged", BindingFlags.InvokeMethod, null, pane.CTP, new object[]{dockPositionStateChange});
				pane.CTP.GetType().InvokeMember("add_VisibleChanged", BindingFlags.InvokeMethod, null, pane.CTP, new object[] { visibleStateChange });
			}

			private void DisposeContentControl(object sender, EventArgs e)
			{
				// The guard keeps DoDisposeContentControl to one call per adapter even if Disposed
				// is raised again.
				if (!(disposedControl))
				{
					this.disposedControl = true;
					parent.DoDisposeContentControl(this);
				}
			}

			IDisposable IADXCustomTaskPaneInstanceAdapter.AsDisposable
			{
				get	{ return this; }
			}

			object IADXCustomTaskPaneInstanceAdapter.CTP
			{
				get
				{
					return pane.CTP;
				}
			}

			public override ObroVik.MSO.OBDELIXTaskPane Parent
			{
				get { return parent; }
			}

			public override object Window
			{
				get 
				{
					// This getter and the ones below swallow every exception and return a
					// fallback: null here and for Control, ctpDockPositionRestrictNone, -1 for
					// Height and Width, an empty Title and false for Visible.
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

			/// <summary>
			/// Unlike Window, this reads the pane directly and lets exceptions reach the caller.
			/// </summary>
			internal object _Window
			{
				get	{ return pane.Window; }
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
						return null;
					}
				}
			}

			public override ADXCTPDockPosition DockPosition
			{
				get	{  return pane.DockPosition; }
				set
				{
					// The write happens only when no other update holds the lock; if LockUpdates
					// is already true the new value is dropped without error.
					if (!parent.AsCTP.LockUpdates)
					{
						parent.AsCTP.LockUpdates = true;
						// The finally releases the lock even when the pane rejects the value.
						try{ pane.DockPosition = value; }finally{ parent.AsCTP.LockUpdates = false; }
					}
				}
			}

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
					try{ pane.DockPositionRestrict = value; }
					catch { }
				}
			}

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
					try{ pane.Height = value; }
					catch { }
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
						return string.Empty;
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
					}
					return false;
				}
				set
				{
					// While the lock is held, OnVisibleStateChange skips its bookkeeping, so a
					// visibility change made through this setter does not also rewrite the stored
					// value or remove the registration.
					if (!(parent.AsCTP.LockUpdates))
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
								/// we still set up the pane visibility so we can let the Office RegFree COM handle the pane correctly
							}
						}
						finally
						{		
						    // Stored visibility is updated even when the pane write threw, as the
						    // existing note explains.
						    visibility = value;
							parent.AsCTP.LockUpdates = false;
						}
					}
				}
			}

			/// <summary>
			/// Writes the live pane only; the stored visibility is untouched and no lock is taken.
			/// </summary>
			bool IADXCustomTaskPaneInstanceAdapter.VisibleInternal
			{
				get	{ return pane.Visible; }
				set	{ pane.Visible = value; }
			}

			bool IADXCustomTaskPaneInstanceAdapter.VisibleRuntime
			{
				get	{ return pane.Visible; }
				// Writes both the live pane and the stored value, again without taking the lock.
				set
				{
					pane.Visible = value;
					visibility = value;
				}
			}

			bool IADXCustomTaskPaneInstanceAdapter.Visibility
			{
				get { return visibility; }
				set { visibility = value; }
			}

			/// <summary>
			/// Pushes the stored visibility to the live pane; a failure is ignored and the stored
			/// value is kept.
			/// </summary>
			void IADXCustomTaskPaneInstanceAdapter.ApplyVisibility()
			{
				try
				{
					this.AsPaneAdapter.VisibleInternal = visibility;
				}
				catch { }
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
					try{ pane.Width = value; }
					catch { }
				}
			}

			void IADXCustomTaskPaneInstanceAdapter.ReleasePane()
			{
				// empty
			}

			void IADXCustomTaskPaneInstanceAdapter.Delete()
			{
				// pane is cleared in finally, so after one call, even one that threw, later calls
				// do nothing.
				if (pane != null)
				{
					try
					{ pane.Delete(); }
					finally
					{ pane = null; }					
				}
			}
			
			/// <summary>
			/// Returns this typed as the interface so its explicitly implemented members, such as
			/// Delete and VisibleInternal, can be called from within the class.
			/// </summary>
			internal IADXCustomTaskPaneInstanceAdapter AsPaneAdapter
			{
				get
				{
					return this;
				}
			}

		}
		#endregion

#region OBDELIXTaskPane subclasses
		/// <summary>
		/// The as-cast gives the adapter a null pane for any object other than a CustomTaskPane.
		/// </summary>
		protected override OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance CreateCustomTaskPaneInstance(object pane, bool state)
		{
			return new OBDELIXCustomTaskPaneInstanceAdapter(this, pane as CustomTaskPane, state);
		}

		protected override void AddEvents(IADXCustomTaskPaneInstanceAdapter instance)
		{
			// Plain EventHandler delegates are handed to the raw pane, so both handlers get the
			// raw pane as sender and an EventArgs.
			instance.AddEvents(new System.EventHandler(this.OnDockPositionStateChange), new System.EventHandler(this.OnVisibleStateChange));
		}

		protected override ObroVik.MSO.CustomTaskPane CastCustomTaskPane(object paneObj)
		{
			// The add-in module's CTPFactory becomes the collection that CustomTaskPane.Delete
			// removes the pane from.
			return new CustomTaskPane(paneObj, (AsCTP.AddinModule as OBDELIXAddin).CTPFactory);
		}
#endregion
		
#region Event Handlers
		private void OnDockPositionStateChange(object sender, System.EventArgs e)
		{
			if ((dockPositionStateChangedEvent != null) && (!inUse))
			{
				inUse = true;
				try 
				{
					// A subscriber exception is wrapped and passed to the add-in's DoError instead
					// of propagating into the host's event.
					try{ dockPositionStateChangedEvent(this, sender); }
					catch(Exception ex)
					{ (AsCTP.AddinModule as OBDELIXAddin).DoError(this, OBDELIXExternalException.Wrap(ex)); }
				} 
				finally 
				{
					inUse = false;
				}
			}
		}

		private void RemovePaneRegistration(object pane)
		{
			int paneHash = -1;
			try
			{
				// Linear search: the first instance whose raw pane equals the sender wins;
				// paneHash stays -1 when nothing matches and nothing is removed.
				foreach(int Key in AsCTP.InstancesList)
				{
					if (((IADXCustomTaskPaneInstanceAdapter)instances[Key]).CTP.Equals(pane))
					{
						paneHash = Key;
						break;
					}
				}

				if (paneHash >= 0)
				{
					IADXCustomTaskPaneInstanceAdapter k = instances[paneHash] as IADXCustomTaskPaneInstanceAdapter;
					// Disposal deletes the pane from its collection before the entry leaves the
					// dictionary.
					k.AsDisposable.Dispose();
					// Key 0 gets no release; every other key releases the window reference taken
					// for it before it leaves the dictionary.
					if (paneHash != 0)
					{
						ObroVik.MSO.OBDELIXTaskPane.ReleaseKey(paneHash);
					}
					instances.Remove(paneHash);
				}
			}
			catch{}
		}

		private void ChangePaneVisibility(object pane)
		{
			int paneHash = -1;
			try
			{
				foreach(int Key in AsCTP.InstancesList)
				{
					if (((IADXCustomTaskPaneInstanceAdapter)instances[Key]).CTP.Equals(pane))
					{
						paneHash = Key;
						break;
					}
				}

				if (paneHash >= 0)
				{
					((IADXCustomTaskPaneInstanceAdapter)instances[paneHash]).Visibility = Convert.ToBoolean(pane.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null, pane, null));
				}

			}
			catch{}
		}

		private void OnVisibleStateChange(object sender, System.EventArgs e)
		{
			if (!(AsCTP.LockUpdates))
			{
				// In Word or Visio, or whenever the pane still reports a Window, the change is
				// recorded as a visibility change; otherwise, for example an Excel pane whose
				// Window reads null, it is treated as the pane going away.
				if ((AsCTP.AddinModule.HostType == OBDELIXOfficeHostApp.ohaWord) || (AsCTP.AddinModule.HostType == OBDELIXOfficeHostApp.ohaVisio) 
					|| (sender.GetType().InvokeMember("Window", BindingFlags.GetProperty, null, sender, null) != null))
				{
					ChangePaneVisibility(sender);
				}
				else
				{
					// Removal is skipped whenever key 0 is present in the instances dictionary.
					if (!(instances.ContainsKey(0)))
						RemovePaneRegistration(sender);
				}
			}

			// Subscribers are notified whether or not LockUpdates was set, so changes made through
			// the adapter setters still raise VisibleStateChange.
			if ((visibleStateChangedEvent != null) && (!(inUse)))
			{
				inUse = true;
				try
				{
					try { visibleStateChangedEvent(this, sender); }
					catch(Exception ex)
					{ (AsCTP.AddinModule as OBDELIXAddin).DoError(this, OBDELIXExternalException.Wrap(ex)); }
				} 
				finally 
				{
					this.inUse = false;
				}
			}
		}
#endregion

	}

#region OBDELIXCodeGroup classes
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[ComVisible(false)]
	public sealed class OBDELIXCodeGroup : System.ComponentModel.Component
	{
		private bool disposed = false;
		private OBDELIXCodeGroupCollection collection = null;
		private OBDELIXAddin addinModule = null;
		private string assemblyName = string.Empty;
		/// <summary>
		/// Starts at FullTrust to match the DefaultValue attribute below, so the designer treats
		/// that value as the default.
		/// </summary>
		private string permissionSet = "FullTrust";
		private string description = string.Empty;

		#region Hidden
		/// <summary>
		/// Initializes a new instance of the <see cref="OBDELIXCodeGroup"/> class.
		/// </summary>
		public OBDELIXCodeGroup()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="OBDELIXCodeGroup"/> class.
		/// </summary>
		/// <param name="container"></param>
		public OBDELIXCodeGroup(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			/// 
			InitializeComponent();
		}

		/// <summary>
		/// Releases all resources used by this <see cref="OBDELIXCodeGroup"/> object
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Removes itself from its collection once, the first time it is disposed with
			// disposing true.
			if (disposing && !this.disposed)
			{
				this.disposed = true;
				if (this.collection != null)
					this.collection.Remove(this);
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent() 
		{

		}
		#endregion
		#region public properties
		[DefaultValue("")]
		[Browsable(true)]
		[Editor(typeof(OBDELIXReferencesEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Gets or sets the name of the assembly that is covered by the specified code group")]
		public string AssemblyName 
		{
			get	{ return this.assemblyName; }
			set	{ this.assemblyName = value; }
		}

		[Editor(typeof(OBDELIXPermissionSetEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("Gets or sets the named permission set to be granted to code in this code group"),
		Browsable(true), DefaultValue("FullTrust")]
		public string PermissionSet 
		{
			get	{ return this.permissionSet; }
			set	{ this.permissionSet = value; }
		}
		/// <summary>
		/// Gets or sets an optional description that will be associated with the code group
		/// </summary>
		[DefaultValue("")]
		[Browsable(true)]
		[Description("Gets or sets an optional description that will be associated with the code group")]
		public string Description 
		{
			get	{ return this.description; }
			set	{ this.description = value; }
		}
		#endregion
		#region internal methods & properties

		internal void SetCollection(OBDELIXCodeGroupCollection collection)
		{
			// A non-null collection also supplies the add-in module through its Owner; passing
			// null clears the collection but leaves the module as it was.
			this.collection = collection;
			if (this.collection != null)
				this.addinModule = this.collection.Owner;
		}
		internal void SetModule(OBDELIXAddin module)
		{
			// Sets the module directly without touching the collection.
			this.addinModule = module;
		}
		#endregion
	}
#endregion

	internal class OBDELIXCodeGroupCollectionConverter : CollectionConverter
	{
		public OBDELIXCodeGroupCollectionConverter() : base()
		{
		}
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Any ICollection converted to string shows the fixed "(Code Groups)" label; every
			// other conversion goes to CollectionConverter.
			if ((destinationType == typeof(string)) && (value is System.Collections.ICollection))
			{
				return "(Code Groups)";
			}
			return base.ConvertTo (context,culture,value,destinationType);
		}
	}
}
