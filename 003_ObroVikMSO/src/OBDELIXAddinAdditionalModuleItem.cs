using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
	/// <summary>
	/// Represents an item of the OBDELIXAddinAdditionalModulesCollection collection.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false), ComVisible(false)]
	public sealed class OBDELIXAddinAdditionalModuleItem : System.ComponentModel.Component
	{
		#region Component Designer generated code
		private bool disposed = false;

		private OBDELIXAddinAdditionalModuleCollection collection = null;
		private string moduleProgId = string.Empty;
		private bool enabled = true;
		private ObroVik.MSO.OBDELIXAddinAdditionalModule module = null;
		/// <summary>
		/// Required constructor for the Component Designer support.
		/// </summary>
		/// <param name="container">Container object.</param> 
		public OBDELIXAddinAdditionalModuleItem(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}
		/// <summary>
		/// Required default constructor for the Component Designer support.
		/// </summary>
		public OBDELIXAddinAdditionalModuleItem()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		///	Releases the unmanaged resources used by the <see cref="OBDELIXAddinAdditionalModuleItem"/> and optionally releases the managed resources.
		/// </summary> 
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources. </param>
		protected override void Dispose( bool disposing )
		{
			// Disposing the item detaches it from its collection and also disposes the module
			// instance it holds.
			if (disposing)
				if (!this.disposed)
				{
					this.disposed = true;
					// Removal happens after the flag is set, so a Remove that disposes the item
					// again does nothing a second time.
					if (this.collection != null) this.collection.Remove(this);
					if (this.module != null) this.module.Dispose();
				}
				base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion

		/// <summary>
		/// Gets or sets ProgID of the Add-in additional module to be instantiated by the add-in.
		/// </summary>
		[DefaultValue(""), TypeConverter("ObroVik.Design.OBDELIXForCheckingPurposesConverter, ObroVik.Design"), Editor("ObroVik.Design.OBDELIXProgIdEditor, ObroVik.Design", typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Description("Returns the ProgID of the additional module.")]
		public string ModuleProgID
		{
			get {return(this.moduleProgId);}
			set {this.moduleProgId = value;}
		}

		/// <summary>
		/// Returns or sets whether the module is used.
		/// </summary>
		[DefaultValue(true), Browsable(true), Description("Returns or sets whether the module is used.")]
		public bool Enabled
		{
			// When false, the module named by ModuleProgID is treated as unused.
			get {return(this.enabled);} 
			set {this.enabled = value;} 
		}

		/// <summary>
		/// An instance of the add-in additional module.
		/// </summary>
		[Browsable(false)]
		public ObroVik.MSO.OBDELIXAddinAdditionalModule Module
		{
			get {return(this.module);} 
		}

		/// <summary>
		/// Assigned by the owner once the module is instantiated; from then on the item owns the
		/// module and disposes it along with itself.
		/// </summary>
		internal void SetModule(ObroVik.MSO.OBDELIXAddinAdditionalModule module)
		{
			this.module = module;
		}

		/// <summary>
		/// The collection the item belongs to.
		/// </summary>
		[Browsable(false)]
		public ObroVik.MSO.OBDELIXAddinAdditionalModuleCollection Collection
		{
			get {return(this.collection);} 
		}

		/// <summary>
		/// Set by the owning collection so the item can remove itself from it when disposed.
		/// </summary>
		internal void SetCollection(OBDELIXAddinAdditionalModuleCollection collection)
		{
			this.collection = collection;
		}
	}
}
