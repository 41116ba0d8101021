/*
 * Design-time support for a parameter-descriptor component, accepted only under an ADXXLLModule or
 * ADXXLLAdditionalModule root. Initialize throws for any other root. A new descriptor starts with
 * an empty ParameterName. The module designer's rename check later matches ParameterName against
 * the parameters of the owning function.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.Design
{
	/// <summary>
	/// OBDELIX OBDELIXExcelParameterDesigner  
	/// </summary>
	public class OBDELIXExcelParameterDesigner: System.ComponentModel.Design.ComponentDesigner
	{
		// Designer members
		private IContainer		container;
		private ObroVik.MSO.OBDELIXExcelParameterDescriptor descriptor;
		#region public constructors
		public OBDELIXExcelParameterDesigner(): base() {}
		#endregion public constructors
		#region Initialize
		// Initialize member(s)
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			IDesignerHost host = (IDesignerHost)GetService (typeof (IDesignerHost));
			this.descriptor = component as ObroVik.MSO.OBDELIXExcelParameterDescriptor;
			// Only these two root types provide a Container here; every other root reaches the
			// exception below.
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
				throw new System.Exception("It isn't possible to place the OBDELIXExcelParameterDescriptor component here!");
			}
		}
		#endregion Initialize
		#region InitializeNewComponent
		/// <summary>
		/// Runs for newly created descriptors only, so the empty name does not overwrite a value
		/// loaded from existing code.
		/// </summary>
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			// set default value for the ParameterName property
			this.descriptor.ParameterName = string.Empty;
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
