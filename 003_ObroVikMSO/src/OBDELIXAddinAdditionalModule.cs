using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;

namespace ObroVik.MSO
{
	/// <summary>
	/// Represents the Generic Add-in additional module component.
	/// </summary>
	[Guid("987EF6B9-91B0-4717-B6D8-5EE5AC658FD1"), ToolboxItem(false), Designer("ObroVik.Design.AddinContainerDesigner, ObroVik.Design", "System.ComponentModel.Design.IRootDesigner, System")]
	public class OBDELIXAddinAdditionalModule : System.ComponentModel.Component
	{
		private System.ComponentModel.IContainer obdelixComponents;
		private System.Collections.SortedList cmdByName;
		private System.Collections.SortedList cmdByIndex;
		private OBDELIXAddinModule mainModule;
		private bool disposed = false;
		private string description = "";
		private string moduleName = "";
    private System.Collections.SortedList allRibbonControls = null;

		#region Component Designer generated code
		/// <summary>
		/// Required default constructor for the Component Designer support.
		/// </summary>
		public OBDELIXAddinAdditionalModule()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The finalizer calls Dispose(false), so the managed cleanup below does not run on the
		/// finalizer thread.
		/// </summary>
		~OBDELIXAddinAdditionalModule()
		{
			this.Dispose(false);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The flag makes repeated Dispose calls harmless; lookup tables are cleared before the
			// container's components are released.
			if (disposing)
				if(!this.disposed)
				{
					this.disposed = true;

					if (this.cmdByIndex != null)
						this.cmdByIndex.Clear();

					if (this.cmdByName != null)
						this.cmdByName.Clear();

          if (this.allRibbonControls != null)
            this.allRibbonControls.Clear();

					if (this.GetContainer() != null )
					{
						// Always takes element 0 and removes it, because the Components collection
						// shrinks as each item is removed.
						while (this.GetContainer().Components.Count > 0) 
						{
							try
							{
								// A component that fails to remove or dispose is skipped silently
								// so the rest are still released.
								System.ComponentModel.IComponent component = this.GetContainer().Components[0];
								this.GetContainer().Remove(component);
								component.Dispose();
							}
							catch {}
						}

						this.GetContainer().Dispose();
					}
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
		/// Builds the lookup tables from the container; must run before the CommandBars or
		/// FindRibbonControl members, whose tables are null until then.
		/// </summary>
		internal virtual void InitializeComponents()
		{
			this.obdelixComponents = this.GetContainer();
			this.cmdByName = new System.Collections.SortedList();
			this.cmdByIndex = new System.Collections.SortedList();
			this.allRibbonControls = new System.Collections.SortedList();

			if(this.obdelixComponents != null )
			{
				System.ComponentModel.IComponent comp;
        ObroVik.MSO.IADXRibbonComponent obdelixRibbonComp = null;

				for (int i = 0; i < this.obdelixComponents.Components.Count; i++)
				{
					comp = this.obdelixComponents.Components[i];
					if (comp is OBDELIXCommandBar)
					{
						// The key is the current count, so command bars get indices 0, 1, 2 in
						// container order; for example the third bar found gets index 2.
						this.cmdByIndex[this.cmdByIndex.Count] = comp;
						// Bars that share a name overwrite each other here, so the last one found
						// wins the lookup by name.
						this.cmdByName[(comp as OBDELIXCommandBar).CommandBarName] = comp;
					}
          else if (comp is ObroVik.MSO.IADXRibbonComponent)
          {
            obdelixRibbonComp = comp as ObroVik.MSO.IADXRibbonComponent;

            // The quick access toolbar, office menu and command components are left out of the id
            // lookup, as are controls with an empty id.
            if (!(obdelixRibbonComp is ObroVik.MSO.OBDELIXRibbonQuickAccessToolbar) && 
              !(obdelixRibbonComp is ObroVik.MSO.OBDELIXRibbonOfficeMenu) &&
              !(obdelixRibbonComp is ObroVik.MSO.OBDELIXRibbonCommand))
              if (obdelixRibbonComp.Id != string.Empty)
                allRibbonControls[obdelixRibbonComp.Id] = comp;
          }

				}
			}
		}

		/// <summary>
		/// Specifies the additional module description.
		/// </summary>
		[DefaultValue(""), Localizable(true), Description("Returns the additional module description."), Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
		public string Description
		{
			get {return this.description;} 
			set{this.description = value;}
		}

		/// <summary>
		/// Specifies the additional module name.
		/// </summary>
		[DefaultValue(""), Localizable(true), Description("Returns the additional module name."), Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
		public string ModuleName
		{
			get {return this.moduleName;} 
			// Null or empty values are ignored, so the previous name stays in place.
			set {if (value != string.Empty && value != null) this.moduleName = value;}
		}
		
		/// <summary>
		/// Returns the add-in module instance.
		/// </summary>
		[Browsable(false), Description("Returns the add-in module instance.")]
		public ObroVik.MSO.OBDELIXAddinModule MainModule
		{
			get {return this.mainModule;} 
		}

		/// <summary>
		/// Returns the container where the add-in additional module components were created.
		/// </summary>
		/// <returns>The container of the additional module.</returns>
		public virtual System.ComponentModel.IContainer GetContainer()
		{
			// Returns null in this base class, which leaves the lookup tables empty; derived
			// modules override it to supply their container.
			return null;
		}

		[Browsable(false)]
		/// <summary>
		/// Returns the number of command bars in the add-in additional module.
		/// </summary>
		public int CommandBarsCount
		{ get {return this.cmdByIndex.Count;} }

		/// <summary>
		/// Returns an OBDELIXCommandBar object by its index.
		/// </summary>
		/// <param name="index">The index of the command bar to return.
		/// The range of valid values is 0 to <see cref="CommandBarsCount"/> - 1.</param>
		public OBDELIXCommandBar CommandBars( int index )
		{
			// An index outside 0 to CommandBarsCount - 1, or a module with no container, gives
			// null instead of an exception.
			if (this.obdelixComponents != null  && index >= 0 && index < this.cmdByIndex.Count)
				return this.cmdByIndex[index] as OBDELIXCommandBar;

			return null;
		}

		/// <summary>
		/// Returns an OBDELIXCommandBar object by its name.
		/// </summary>
		/// <param name="commandBarName">The command bar name.</param>
		public OBDELIXCommandBar CommandBarByName( string commandBarName )
		{
			if (this.obdelixComponents != null && commandBarName != string.Empty)
				return this.cmdByName[commandBarName] as OBDELIXCommandBar;

			return null;
		}

		/// <summary>
		/// Returns index of the OBDELIXCommandBar object in the collection.
		/// </summary>
		/// <param name="commandBarName">The command bar name.</param>
		public int CommandBarIndexByName( string commandBarName )
		{
			if (this.obdelixComponents != null  && commandBarName != string.Empty)
				return this.CommandBarIndexOf(this.cmdByName[commandBarName] as OBDELIXCommandBar);

			return -1;
		}

		/// <summary>
		/// Returns index of the OBDELIXCommandBar object in the collection.
		/// </summary>
		/// <param name="commandBar">A command bar instance. Must be within the add-in's collection.</param>
		public int CommandBarIndexOf(OBDELIXCommandBar commandBar)
		{
			// Compares with Equals against each entry in index order and returns the first match;
			// returns -1 when the bar is not in this module.
			if (this.obdelixComponents != null && commandBar != null)
				for (int i = 0; i < this.cmdByIndex.Count; i++)
					if (this.cmdByIndex[i].Equals(commandBar))
						return i;

			return -1;
		}

    /// <summary>
    /// Find a registered control by specifying a string ID.
    /// </summary>
    /// <param name="id">Control ID string.</param>
    public object FindRibbonControl(string id)
    {
      // Returns null for an unknown id; a null id makes SortedList throw.
      return this.allRibbonControls[id];
    }

    /// <summary>
    /// Find a registered control by specifying an integer tag.
    /// </summary>
    /// <param name="tag">Control integer tag.</param>
    public object FindRibbonControl(int tag)
    {
      // A linear search that returns the first control with the given tag; tags are not required
      // to be unique.
      foreach (ObroVik.MSO.IADXRibbonComponent obdelixControl in this.allRibbonControls.GetValueList())
        if (obdelixControl.Tag == tag) return obdelixControl;

      return null;
    }

		internal virtual void SetMainModule(OBDELIXAddinModule module)
		{
			this.mainModule = module;
		}
	
	}
}
