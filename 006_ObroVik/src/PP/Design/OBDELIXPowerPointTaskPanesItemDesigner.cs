/*
 * Tells the item designer which form type it works with, and tells the ProgId editor the property
 * name TaskPaneClassName.
 */
using System;
using ObroVik.Extensions.Design;
using ObroVik.PP;

namespace ObroVik.PP.Design
{
	#region OBDELIXPowerPointTaskPanesItemDesigner
	public class OBDELIXPowerPointTaskPanesItemDesigner : ADXXFormsItemDesigner
	{
	    internal override Type FormType()
		{
			return typeof(OBDELIXPowerPointTaskPane);
		}
    }

	public class OBDELIXWdProgIdEditor : OBDELIXProgIdEditor
	{
		public override string PropertyName()
		{
			return "TaskPaneClassName";
		}
	}
	#endregion
}
