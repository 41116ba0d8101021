using System;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design{

	/// <summary>
	/// Supplies OBDELIXOlForm as the form type to the shared forms item designer.
	/// </summary>
	public class OBDELIXOlFormsItemDesigner : ADXXFormsItemDesigner{
		internal override Type FormType(){
			return typeof(OBDELIXOlForm);
		}
	}
}
