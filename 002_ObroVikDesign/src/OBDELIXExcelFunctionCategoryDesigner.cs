/*
 * Design-time support for a function-category component placed in an Excel XLL module designer.
 * Initialize accepts the component only when the host's root is an ADXXLLModule or
 * ADXXLLAdditionalModule, and throws otherwise. The "Edit Functions" verb opens the editor for the
 * category's FunctionDescriptors property. A newly created category takes its site name as its
 * CategoryName.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.Design
{
	/// <summary>
	/// OBDELIX OBDELIXExcelFunctionCategoryDesigner  
	/// </summary>
	public class OBDELIXExcelFunctionCategoryDesigner: System.ComponentModel.Design.ComponentDesigner
	{
		// Designer members
		private IContainer		container;
		/// <summary>
		/// Built on the first read of Verbs and then reused, so the designer host always gets the
		/// same collection instance.
		/// </summary>
		private DesignerVerbCollection verbCollection;
		private ObroVik.MSO.OBDELIXExcelFunctionCategory category;
		#region public constructors
		public OBDELIXExcelFunctionCategoryDesigner():base(){}
		#endregion public constructors

		#region Verbs
		// verbs support
		// Controls verb
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The single verb is created on first access only; later reads skip this block and
				// return the cached collection.
				if (this.verbCollection == null) 
				{
					DesignerVerb[] verbs = 
					{
						new DesignerVerb ("Edit Functions", new EventHandler (this.OnVerbControls))
					};
					this.verbCollection = new DesignerVerbCollection (verbs);
				}
				return this.verbCollection;
			}
		}
		#endregion Verbs
		#region Initialize
		// Initialize member(s)
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			IDesignerHost host = (IDesignerHost)GetService (typeof (IDesignerHost));
			this.category = component as ObroVik.MSO.OBDELIXExcelFunctionCategory;
			// The root component decides where this category may live; its Container is kept from
			// whichever of the two module types the root is.
			if (host.RootComponent is ObroVik.MSO.ADXXLLModule)
			{
				this.container = (host.RootComponent as ObroVik.MSO.ADXXLLModule).Container;
			}
			else if (host.RootComponent is ObroVik.MSO.ADXXLLAdditionalModule)
			{
				this.container = (host.RootComponent as ObroVik.MSO.ADXXLLAdditionalModule).Container;
			}
			else
			{
				// Throwing here stops the designer from attaching, so the category cannot sit on
				// any other root.
				throw new System.Exception("It isn't possible to place the OBDELIXExcelFunctionCategory component here!");
			}
		}
		#endregion Initialize
		#region Verbs processing
		// Fired by Controls verb
		protected void OnVerbControls (object sender, EventArgs e)
		{
			// Opens the property editor registered for FunctionDescriptors on the category held
			// since Initialize.
			EditorServiceContext.EditValue (this, this.category, "FunctionDescriptors");
		}
		#endregion Verbs processing
		#region InitializeNewComponent
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			// The display name defaults to the component's site name; a category sited as
			// "category1" gets CategoryName "category1".
			this.category.CategoryName = this.category.Site.Name;
			base.InitializeNewComponent(defaultValues);
		}
		#endregion InitializeNewComponent
		/// <summary>
		/// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
