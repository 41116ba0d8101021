using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
	/// <summary>
	/// Represents a base class for the OBDELIXAccessAppEvents component.
	/// </summary>
	[ToolboxItem(false), ComVisible(false), DesignTimeVisible(false)]
	public abstract class OBDELIXBaseAppEvents : Component
	{
		#region Component Designer generated code
		private System.ComponentModel.Container components = null;

		private bool disposed = false;

		private OBDELIXAddinModule addinModule = null;

		/// <summary>
		/// Required constructor for the Component Designer support.
		/// </summary>
		/// <param name="container">Container object.</param> 
		public OBDELIXBaseAppEvents(System.ComponentModel.IContainer container)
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
		public OBDELIXBaseAppEvents()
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
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the disposed flag is tracked here; the components container is not disposed by
			// this class.
			if (disposing)
				if (!disposed)
				{
					disposed = true;
				}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Set by the owning add-in module; the Do* raisers in derived classes route handler
		/// exceptions through it, so it must be assigned before any event is raised.
		/// </summary>
		internal OBDELIXAddinModule AddinModule
		{
			get{return addinModule;}
			set{addinModule = value;}
		}

		/// <summary>
		/// Returns the OBDELIXBaseAppEvents class name.
		/// </summary>
		public abstract string ClassName { get;}
	}
}
