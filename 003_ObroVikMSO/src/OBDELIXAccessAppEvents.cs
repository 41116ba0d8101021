using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;

namespace ObroVik.MSO
{
	/// <summary>
	/// Represents the Access application events.
	/// </summary>
	[ToolboxItem(false), ToolboxBitmap(typeof(ObroVik.MSO.OBDELIXAccessAppEvents), "Access.bmp"), ComVisible(false), DesignTimeVisible(true)]
	public class OBDELIXAccessAppEvents : OBDELIXBaseAppEvents
	{
		/// <summary>
		/// Backing delegates for the explicit add/remove accessors below; null means no handler is
		/// attached.
		/// </summary>
		private System.EventHandler OpenDatabaseEvent;
		private System.EventHandler CloseDatabaseEvent;
		private OBDELIXAccessObjectChanged_EventHandler CurrentObjectChangedEvent;
		private System.EventHandler AccessIdleEvent;

		/// <summary>
		/// Occurs when a database is opened.
		/// </summary>
		[Description("Occurs when a database is opened."), Category("Application")]
		public event System.EventHandler OpenDatabase
		{
			add 
			{
				this.OpenDatabaseEvent += value;
			}
			remove 
			{
				this.OpenDatabaseEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when a database is closed.
		/// </summary>
		[Description("Occurs when a database is closed."), Category("Application")]
		public event System.EventHandler CloseDatabase
		{
			add 
			{
				this.CloseDatabaseEvent += value;
			}
			remove 
			{
				this.CloseDatabaseEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the user manipulates the UI.
		/// </summary>
		[Category("Application"), Description("Occurs when the user manipulates the UI.")]
		public event OBDELIXAccessObjectChanged_EventHandler CurrentObjectChanged
		{
			add {this.CurrentObjectChangedEvent += value;}
			remove {this.CurrentObjectChangedEvent -= value;}
		}

		/// <summary>
		/// Occurs when the internal timer interval has elapsed.
		/// </summary>
		[Category("Application"), Description("Occurs when the internal timer interval has elapsed.")]
		public event System.EventHandler AccessIdle
		{
			add {this.AccessIdleEvent += value;}
			remove {this.AccessIdleEvent -= value;}
		}

		#region Component Designer generated code
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required constructor for the Component Designer support.
		/// </summary>
		/// <param name="container">Container object.</param> 
		public OBDELIXAccessAppEvents(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// Required default constructor for the Component Designer support.
		/// </summary>
		public OBDELIXAccessAppEvents()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Returns the OBDELIXAccessAppEvents class name.
		/// </summary>
		[Browsable(false)] 
		public override string ClassName  {get {return("Microsoft Access Events");}}

		/// <summary>
		/// Raises OpenDatabase only when at least one handler is attached; with none, nothing
		/// happens and AddinModule is not touched.
		/// </summary>
		internal void DoOpenDatabase() 
		{
			if (this.OpenDatabaseEvent != null) 
			{
				// A handler exception is wrapped and passed to the main module's DoError instead
				// of propagating back into the host application's event call.
				try	{this.OpenDatabaseEvent(this, System.EventArgs.Empty);}
					catch (System.Exception ex) {AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));}
			}
		}
		internal void DoCloseDatabase() 
		{
			if (this.CloseDatabaseEvent != null) 
			{
				try	{this.CloseDatabaseEvent(this, System.EventArgs.Empty);}
					catch (System.Exception ex) {AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));}
			}
		}
		/// <summary>
		/// Forwards the object name, type and state unchanged to the handlers; errors go to the
		/// main module the same way as for the other events.
		/// </summary>
		internal void DoCurrentObjectChanged(string name, OBDELIXAcObjectType objType, OBDELIXAcObjectState objState) 
		{
			if (CurrentObjectChangedEvent != null) 
			{
				try 
				{
					CurrentObjectChangedEvent(this, name, objType, objState);
				}
				catch (System.Exception ex) 
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raised on each idle tick, so handlers here run repeatedly; an exception in one tick is
		/// reported and the next tick still fires.
		/// </summary>
		internal void DoAccessIdle() 
		{
			if (AccessIdleEvent != null) 
			{
				try	{AccessIdleEvent(this, System.EventArgs.Empty);}
					catch (System.Exception ex) {AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));}
			}
		}
	}
}
