/*
 * Design-time support for a function-descriptor component, accepted only under an ADXXLLModule or
 * ADXXLLAdditionalModule root. Initialize throws for any other root. A new descriptor starts with
 * an empty FunctionName, which the module designer's rename check treats as nothing to validate.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.Design
{
	/// <summary>
	/// OBDELIX OBDELIXExcelFunctionDesigner  
	/// </summary>
	public class OBDELIXExcelFunctionDesigner: System.ComponentModel.Design.ComponentDesigner
	{
		// Designer members
		private IContainer		container;
		private ObroVik.MSO.OBDELIXExcelFunctionDescriptor descriptor;
		#region public constructors
		public OBDELIXExcelFunctionDesigner(): base() {}
		#endregion public constructors
		#region Initialize
		// Initialize member(s)
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			IDesignerHost host = (IDesignerHost)GetService (typeof (IDesignerHost));
			this.descriptor = component as ObroVik.MSO.OBDELIXExcelFunctionDescriptor;
			// The Container of the root is kept only for the two module types; any other root type
			// ends in the exception below.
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
				throw new System.Exception("It isn't possible to place the OBDELIXExcelFunctionDescriptor component here!");
			}
		}
		#endregion Initialize
		#region InitializeNewComponent
		/// <summary>
		/// Runs for newly created descriptors only, after Initialize has stored the descriptor.
		/// </summary>
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			// set default value for the FunctionName property
			this.descriptor.FunctionName = string.Empty;
			// The empty FunctionName is set before the base call applies the supplied
			// defaultValues.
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
