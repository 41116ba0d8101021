using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace ObroVik.Design
{
  /// <summary>
  /// Define this converter for String property that the design time tools don't need to check in IDE
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXForCheckingPurposesConverter2: OBDELIXForCheckingPurposesConverter
	{
    public OBDELIXForCheckingPurposesConverter2()
    {			
    }

    /// <summary>
    /// Refusing every source type leaves the string uneditable as text in the property grid.
    /// ConvertFrom and NewValue are still inherited unchanged.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
  }
}
